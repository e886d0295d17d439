/*
 * Base for member controllers that handle an association end. It keeps the end passed to the
 * constructor, reports it as the structural feature, and refuses direct value assignment by
 * throwing.
 */
using Elrevia.Delphi;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Internal.CoreGate;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.UmlRt;
using System;
using System.Runtime.CompilerServices;

namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldLinks")]
	public abstract class TBoldAbstractLinkController : MemberCacheController
	{
		private IAssociationEnd linkEnd;

		// PROTECTED METHODS
		protected override IStructuralFeature get_StructralFeature()
		{
			return linkEnd;
		}
		public override void SetCurrentAndFetchedValue(object value, TBoldObject OwningObject)
		{
			throw new Exception(BORepresentationConst.sCannotSetAssociationEndDirectly);
		}

		// PROTECTED PROPERTIES
		protected IAssociationEnd AssociationEnd
		{
			get
			{
				return linkEnd;
			}
		}

		// PUBLIC METHODS
		public TBoldAbstractLinkController(ClassCachePolicy Owner, IAssociationEnd AssociationEnd)
			: base(Owner)
		{
			linkEnd = AssociationEnd;
		}

		// STATIC CONSTRUCTOR
		static TBoldAbstractLinkController()
		{
			// Runs the static constructor of BoldLinks before this type is first used, so that
			// unit's static setup has already happened.
			RuntimeHelpers.RunClassConstructor(typeof(BoldLinks).TypeHandle);
		}
	}
}
