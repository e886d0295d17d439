using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlCodeAttributes;

namespace Elrevia.Eco.Cache
{
	/// <summary>
	/// This class has the nasty habit of not beeing thread safe.
	/// </summary>
	public class CanDestroyResult
	{
    /// <summary>
    /// Starts true; callers only ever need to clear it.
    /// </summary>
    private bool result = true;

		public bool Result
		{
			set { result = value;	}
			get { return result; }
		}

	}
}
