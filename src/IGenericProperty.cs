/// <summary>
/// a property interface
/// </summary>
public interface IGenericProperty
{
	/// <summary>
	/// The name the property is identified by.
	/// </summary>
	string propertyName { get; }
}
