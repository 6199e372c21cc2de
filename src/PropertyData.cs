/// <summary>
/// Observable value holder: setting Value raises onValueChanged with the new and old values, but
/// only when they differ. PropertyData&lt;T&gt; hides Value with a typed view of the same stored
/// object.
/// </summary>
public class PropertyData : IDataProvider
{
    private object value;

    public PropertyData(){}

    public PropertyData(object value)
    {
        this.Value = value;
    }

    public event DataContext.ValueChangedDelegate onValueChanged;

    public object Value
    {
        get
        {
            return this.value;
        }
        set
        {
            // object.Equals handles null on either side and compares boxed values by content, so
            // setting 5 twice raises one event.
            bool isChanged = !object.Equals(this.value, value);
            if(!isChanged) return;

            object oldValue = this.value;
            this.value = value;

            // Notify observers
            DataContext.ValueChangedDelegate _event = this.onValueChanged;
            if(_event != null)
                _event(value, oldValue);
        }
    }

    public void SetValue(object value)
    {
        this.Value = value;
    }
}

public sealed class PropertyData<T> : PropertyData
{
    public PropertyData(){}

    public PropertyData(T value) : base(value)
    {
        // The base constructor has already stored this value, so this equal assignment raises no
        // event.
        this.Value = value;
    }

    public new T Value
    {
        get
        {
            var v = base.Value;
            // A stored null gives default(T), such as 0 for int, instead of failing to unbox.
            return (v != null) ? (T)v : default(T);
        }
        set
        {
            base.Value = value;
        }
    }

    public void SetValue(T value)
    {
        this.Value = value;
    }
}
