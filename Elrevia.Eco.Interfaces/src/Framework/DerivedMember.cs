/*
 * Caches a derived value for one member of rootObj. Value calls EnsureCurrent before returning
 * val, and an out-of-date notification makes the manager send an event for that member's property
 * on rootObj.
 */
using System;

using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Support.Deriver;


namespace Elrevia.Eco.Framework
{
	public abstract class DerivedMember : AbstractDeriver
	{
		// members

		protected IObject rootObj;
		protected IStructuralFeature member;
		protected object val;
		private DerivedMemberManager manager;


		protected override void DoNotifyOutOfDate()
		{
			manager.SendEvent(rootObj.Properties[member], EventArgs.Empty);
		}

		public DerivedMember(DerivedMemberManager manager, IObject obj, IStructuralFeature member)
		{
			this.rootObj  = obj;
			this.member   = member;
			this.manager  = manager;
		}

		public object Value
		{
			get
			{
				EnsureCurrent();
				return this.val;
			}
		}
	}

}
