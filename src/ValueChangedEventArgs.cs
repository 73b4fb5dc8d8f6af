using UnityEngine;

/// <summary>
/// Untyped old and new value pair for change notifications. Either value may be left null.
/// </summary>
public class ValueChangedEventArgs
{
    public ValueChangedEventArgs()
    {
    }

    public ValueChangedEventArgs(object newValue)
    {
        NewValue = newValue;
    }

    public ValueChangedEventArgs(object newValue, object oldValue)
    {
        NewValue = newValue;
        OldValue = oldValue;
    }

    public object NewValue { get; set; }

    public object OldValue { get; set; }

}

/// <summary>
/// The typed properties hide the base ones; the constructors set both, so code holding the base
/// type reads the same values.
/// </summary>
public class ValueChangedEventArgs<T> : ValueChangedEventArgs
{
    public ValueChangedEventArgs()
    {
    }

    public ValueChangedEventArgs(T newValue) : base(newValue)
    {
        NewValue = newValue;
    }

    public ValueChangedEventArgs(T newValue, T oldValue) : base(newValue, oldValue)
    {
        NewValue = newValue;
        OldValue = oldValue;
    }
    public new T NewValue { get; set; }
    public new T OldValue { get; set; }


}
