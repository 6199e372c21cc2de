/*
 * Holds a table of data providers keyed by BindingDataType, plus a static context that DataSetter
 * reads. DataContext<T>.instance creates its singleton lazily and publishes it as that context.
 */
using System.Collections.Generic;

public abstract class DataContext
{
    public delegate void ValueChangedDelegate(object newValue, object oldValue);

    public static DataContext context {get;protected set;}

    protected Dictionary<BindingDataType, object> data = new Dictionary<BindingDataType, object>();

    protected DataContext()
    {
        // Init runs from the base constructor, before a subclass constructor's body has run, so
        // subclasses fill data there.
        this.Init();
    }

    protected virtual void Init()
    {
    }

    public virtual IDataProvider GetData(BindingDataType type)
    {
        // An unregistered type returns null, and SetData ignores it.
        if(!data.ContainsKey(type))
            return null;

        return (data[type] as IDataProvider);
    }

    public virtual void SetData(BindingDataType type, object value)
    {
        if(!data.ContainsKey(type))
            return;

        (data[type] as IDataProvider).SetValue(value);
    }
}

public abstract class DataContext<T> : DataContext where T : DataContext
{
    private static T _instance;
    public static T instance
    {
        get
        {
            if(DataContext<T>._instance == null)
            {
                // Passing true lets Activator use a non-public constructor.
                DataContext<T>._instance = System.Activator.CreateInstance(typeof(T), true) as T;
                DataContext.context = DataContext<T>._instance;
            }
            return DataContext<T>._instance;
        }
    }
}
