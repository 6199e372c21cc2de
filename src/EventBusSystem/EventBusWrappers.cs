namespace EventBusSystem
{
    /// <summary>
    /// What EventBusInternal keeps per subscriber: the subscriber's callback with the event cast
    /// back to its type.
    /// </summary>
    public delegate void OnEventWrapper(object e);

    /// <summary>
    /// The same for subscribers that also take the dispatched parameter.
    /// </summary>
    public delegate void OnEventWithParamWrapper(object e, object param);
}
