namespace Elrevia.Eco.Cache
{
	/// <summary>
	/// Base class for locators.
	/// </summary>
	public abstract class Locator
	{
	}


}
