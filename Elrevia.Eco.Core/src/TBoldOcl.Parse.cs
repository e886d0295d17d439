using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{
	public partial class TBoldOcl
	{
		/// <summary>
		/// Gives the parsed entry for an expression. An entry kept in entryTable and not in use by
		/// another evaluation is handed out again (marked in use); otherwise the expression is
		/// parsed into a new entry. Entries parsed with external-variable semantics only (no
		/// caller variables, so the same text always means the same) are kept in entryTable when
		/// none is kept yet; the others belong to the caller, which frees them.
		/// </summary>
		internal void ParseEntry(string Expression, bool ExternalVariableSemanticsOnly, ref TBoldOclEntry Entry, IClassifier Context)
		{
			TBoldOclEntry kept = (TBoldOclEntry) entryTable[Expression];
			if ((kept != null) && !kept.UsedByOtherEvaluation)
			{
				kept.UsedByOtherEvaluation = true;
				Entry = kept;
				return;
			}
			TBoldOclNode root = new TBoldOclParserCoreBackend(Expression).Parse();
			Entry = new TBoldOclEntry(Expression, root);
			Entry.SelfVar = new TBoldOclVariableBinding();
			Entry.SelfVar.VariableName = "self";
			if (ExternalVariableSemanticsOnly && (kept == null))
			{
				Entry.OwnedByDictionary = true;
				Entry.UsedByOtherEvaluation = true;
				entryTable[Expression] = Entry;
			}
		}
	}
}
