/*
 * Two small interfaces: a singleton flag, and a way to report a registration base type.
 */
using System;

interface ISingletonMonoBehaviour
{
    bool isSingletonObject { get; }
}

public interface IRegisteredComponent
{
    Type GetRegisteredComponentBaseClassType();
}
