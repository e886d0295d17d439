using System;
using Elrevia.Eco.Services;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Internal interface for the framework
	/// </summary>
	public interface IHasEditableExpression
	{
		/// <summary>
		/// The static context of the expression
		/// </summary>
		IStaticContext StaticContext { get; }

		/// <summary>
		/// String representation of the Expression
		/// </summary>
		string Expression { get; set; }
	}
}
