using System;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// A handle whose element is the item at a position in the list of its root handle. Its
	/// static type is therefore the item type of the root's type.
	/// </summary>
	public abstract class AbstractCursorHandle : RootedHandle
	{
		protected AbstractCursorHandle()
			: base()
		{
		}

		/// <summary>
		/// The index of the current item in the root's list; -1 when there is none.
		/// </summary>
		public abstract int Position { get; set; }

		protected override IClassifier GetStaticUmlType()
		{
			if (EffectiveRootStaticContext == null)
				return null;
			return HandleUtils.ItemType(EffectiveRootStaticContext.StaticUmlType);
		}
	}
}
