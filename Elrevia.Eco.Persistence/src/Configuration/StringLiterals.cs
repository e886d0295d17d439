/*
 * Declares an empty internal class with only a public parameterless constructor.
 */
namespace Elrevia.Eco.Persistence.Configuration
{
	internal sealed class StringLiterals
	{
		public StringLiterals()
		{
		}
	}
}
