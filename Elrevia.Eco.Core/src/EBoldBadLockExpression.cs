using Elrevia.Eco;
using System;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Raised when the model's region definitions do not parse; the message lists the parse
	/// errors.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldLockRegions"), Serializable()]
	public class EBoldBadLockExpression : EcoException
	{
		public EBoldBadLockExpression(string msg) : base(msg)
		{
		}
	}
}
