using System;

namespace MindFusion.DataViews.Silverlight
{
/// <summary>
/// Activates instances of the type that match the specified Type object.
/// </summary>
public class TypeActivator : IActivator
{
	/// <summary>
	/// Initializes a new instance of the TypeActivator class.
	/// </summary>
	/// <param name="type">Type object to activate.</param>
	public TypeActivator(Type type)
	{
		this.type = type;
	}

	/// <summary>
	/// Creates an instance of the specified type.
	/// </summary>
	/// <returns>A new instance of the specified type.</returns>
	public object CreateInstance()
	{
		// Activator.CreateInstance needs an accessible parameterless constructor on the type,
		// otherwise it throws.
		return Activator.CreateInstance(type);
	}
		
	/// <summary>
	/// Set once in the constructor; every call creates a new instance of this same type.
	/// </summary>
	private Type type;
}
}
