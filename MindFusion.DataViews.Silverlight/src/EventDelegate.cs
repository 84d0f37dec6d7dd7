using System;

/// <summary>
/// A static event handler.
/// </summary>
public delegate void EventDelegate<F>(object sender, F args) where F : EventArgs;

/// <summary>
/// An event handler as an open instance method: the target comes first.
/// </summary>
public delegate void EventDelegate<T, F>(T target, object sender, F args) where F : EventArgs;
