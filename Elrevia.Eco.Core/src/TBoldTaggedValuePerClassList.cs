/*
 * Keeps one tagged-value list per class name and creates an empty list the first time a name is
 * asked for, so the indexer never returns null for a name it has not seen before.
 */
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Elrevia.Eco;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Internal;
using Elrevia.Eco.Internal.Units;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal
{
	public class TBoldTaggedValuePerClassList 
	{
		internal Hashtable listsByClass;

		/// <summary>
		/// A missing key, or a stored value that is not a TBoldTaggedValueList, gives null through
		/// "as"; a new list then replaces it under that name, and later calls return that same
		/// instance.
		/// </summary>
		internal TBoldTaggedValueList GetOrCreateList(string className)
		{
			TBoldTaggedValueList list = listsByClass[(object)className] as TBoldTaggedValueList;
			if (list == null)
			{
				list = new TBoldTaggedValueList();
				listsByClass[(object)className] = list;
			}
			return list;
		}

		public TBoldTaggedValuePerClassList()
		{
			listsByClass = new Hashtable();
		}

		[Browsable(false)][IndexerName("ListForClassName")] public TBoldTaggedValueList this[string ClassName] 
		{
			get
			{
				return GetOrCreateList(ClassName);
			}
		}
		static TBoldTaggedValuePerClassList()
		{
			// Forces BoldTaggedValueList's static constructor to run before this type is first
			// used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldTaggedValueList).TypeHandle);
		}
	}
}
