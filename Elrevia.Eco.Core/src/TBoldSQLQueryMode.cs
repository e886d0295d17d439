using Elrevia.Delphi;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// The kind of statement a TBoldSQLQuery builds; queries are only built to select.
	/// </summary>
	public enum TBoldSQLQueryMode
	{
		qmSelect
	}
}
