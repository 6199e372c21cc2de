/// <summary>
/// A context maps each BindingDataType to a provider; each provider exposes a value, accepts new
/// ones and raises a change event.
/// </summary>
public interface IDataContext
{
    IDataProvider GetData(BindingDataType type);
    void SetData(BindingDataType type, object value);
}

public interface IDataProvider
{
    event DataContext.ValueChangedDelegate onValueChanged;
    object Value { get; }
    void SetValue(object value);
}

public interface IDataProvider<T> : IDataProvider
{
    new T Value { get; }
    void SetValue(T value);

}
