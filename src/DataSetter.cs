/*
 * MonoBehaviour base that finds its provider by dataType in DataContext.context, listens for
 * changes while enabled, and pushes the current value to the subclass each time it is enabled.
 * DataSetter<T> converts the untyped value to T before the typed override runs.
 */
using System;
using System.Collections;

using UnityEngine;

public abstract class DataSetter : MonoBehaviour
{
    [SerializeField] protected BindingDataType dataType = BindingDataType.NONE;
    private bool IsDataInitialized = false;
    protected IDataProvider data;

    void Awake()
    {
        if(DataContext.context == null)
        {
            // Unity calls OnEnable right after Awake; with data still null it returns at once, so
            // the coroutine fetches the provider at end of frame and calls OnEnable itself.
            this.WaitDataContextReady();
            return;
        }

        data = DataContext.context.GetData(this.dataType);
    }

    void OnDisable()
    {
        if(data == null) return;
        data.onValueChanged -= this.OnValueChanged;
    }

    void OnEnable()
    {
        if(data == null) return;
        data.onValueChanged += this.OnValueChanged;

        // The first enable only marks the setter as initialized; each later enable goes through
        // OnVisible. Both paths push the current value with a null old value.
        if(IsDataInitialized)
        {
            this.OnVisible();
        }
        else
        {
            IsDataInitialized = true;
            this.OnValueChanged(data.Value, null);
        }
    }

    protected void OnVisible()
    {
        this.OnValueChanged(data.Value, null);
    }

    protected virtual void OnValueChanged(object newValue, object oldValue){}

    private void WaitDataContextReady()
    {
        this.StartCoroutine("DoWaitDataContextReady");
    }

    private IEnumerator DoWaitDataContextReady()
    {
        yield return CoroutineUtil.waitForEndOfFrame;

        data = DataContext.context.GetData(this.dataType);
        this.OnEnable();
    }
}

public abstract class DataSetter<T> : DataSetter
{
    protected override void OnValueChanged(object newValue, object oldValue)
    {
        T value;

        // A value already of type T is cast directly. Otherwise ReflectionUtil converts it, and
        // any exception logs a warning and falls back to default(T), such as 0 or null.
        if(newValue is T)
        {
            value = (T)newValue;
        }
        else
        {
            try
            {
                value = ReflectionUtil.GetValue<T>(newValue);
            }
            catch(Exception ex)
            {
                Debug.LogWarning(string.Format("[QUALETRO::DataSetter<T>] {0}:: Couldn't convert new value '{1}' to type '{2}', using default value: {3}", "OnValueChanged", newValue, typeof(T), ex.Message));
                value = default(T);
            }
        }

        this.OnValueChanged(value);
    }

    protected abstract void OnValueChanged(T newValue);
}
