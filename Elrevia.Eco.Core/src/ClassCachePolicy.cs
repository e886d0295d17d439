/*
 * Builds, for one model class, the table of cache controllers that handle its structural features,
 * and passes the owning system's old-value handler on to them. The constructor walks
 * AllStructuralFeatures once and fills a controller array of the same length, so position i holds
 * the controller for the feature at position i. Derived features get no controller and attributes
 * get AttributeCacheController. Association ends get one of the link controllers, chosen by
 * multiplicity, by end kind and by whether an association class points at the end. Controllers
 * reach OldValueHandler through their policy, which reads it from the owning system on each
 * access.
 */
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{

	[TUnitName("Elrevia.Eco.Internal.BoldSystem")]
	public sealed partial class ClassCachePolicy
	{
		private MemberCacheController[] controllers;
		private TBoldSystem owner;
		private IClass umlClass;

		[System.ComponentModel.Browsable(false)]
		public IClass UmlClass { get { IClass b = umlClass; return b; } }

		[System.ComponentModel.Browsable(false)]
		public MemberCacheController[] Members { get { MemberCacheController[] b = controllers; return b; } }

		[System.ComponentModel.Browsable(false)]
		public TBoldSystem Owner { get { TBoldSystem b = owner; return b; } }

		[System.ComponentModel.Browsable(false)]
		public TBoldAbstractOldValueHandler OldValueHandler { get { TBoldAbstractOldValueHandler b = owner.OldValueHandler; return b; } }

		public ClassCachePolicy(IClass class_, TBoldSystem owner)
		{
			this.owner = owner;
			this.umlClass = class_;
			// The array is sized to the feature count. A class with zero features yields an empty
			// array, and the loop below does nothing.
			this.controllers = new MemberCacheController[class_.EcoClass.AllStructuralFeatures.Count];
			for (int i = 0; i <= (class_.EcoClass.AllStructuralFeatures.Count - 1); ++i)
			{
				IStructuralFeature structuralFeature = class_.EcoClass.AllStructuralFeatures[i];
				// Derived features leave a null slot, so any code that indexes Members must expect
				// null.
				if (structuralFeature.EcoStructuralFeature.IsDerived)
					this.controllers[i] = null;
				else if (structuralFeature.FeatureType == FeatureType.Attribute)
					this.controllers[i] = new AttributeCacheController(this, (IAttribute)structuralFeature);
				else
				{
					IAssociationEnd iAssociationEnd = (IAssociationEnd)structuralFeature;
					// End kind is tested before the association-class check. An InnerLink or
					// ToLinkObject end therefore keeps its link-object controller even when
					// AssociationClassEndPointingHere is set.
					if (iAssociationEnd.Multiplicity.IsSingle)
					{
						if (iAssociationEnd.AssociationEndKind == AssociationEndKind.InnerLink)
							this.controllers[i] = new TBoldLinkObjectSingleLinkController(this, iAssociationEnd);
						else if (iAssociationEnd.AssociationEndKind == AssociationEndKind.ToLinkObject)
							this.controllers[i] = new TBoldLinkObjectReferenceController(this, iAssociationEnd);
						else if (iAssociationEnd.EcoAssociationEnd.AssociationClassEndPointingHere != null)
							this.controllers[i] = new TBoldIndirectSingleLinkController(this, iAssociationEnd);
						else
							this.controllers[i] = new TBoldDirectSingleLinkController(this, iAssociationEnd);
					}
					else if (iAssociationEnd.AssociationEndKind == AssociationEndKind.ToLinkObject)
						this.controllers[i] = new TBoldLinkObjectListController(this, iAssociationEnd);
					else if (iAssociationEnd.EcoAssociationEnd.AssociationClassEndPointingHere != null)
						this.controllers[i] = new TBoldIndirectMultiLinkController(this, iAssociationEnd);
					else
						this.controllers[i] = new TBoldDirectMultiLinkController(this, iAssociationEnd);
				}
			}
		}

		/// <summary>
		/// Free and the members below forward to TObjectHelper, passing either this instance or the
		/// class reference cast to ClassReference.
		/// </summary>
		public void Free() => global::Elrevia.Delphi.TObjectHelper.Free((object)this);

		public class ClassCachePolicyClassRef : ClassReference {}

		[return: TAliasType(typeof(ClassReference))]
		public ClassReference ClassType() => global::Elrevia.Delphi.TObjectHelper.ClassType((object)this);

		[TMethod(4u)]
		public static string ClassName(ClassCachePolicyClassRef Self) => global::Elrevia.Delphi.TObjectHelper.ClassName((ClassReference)Self);

		[TMethod(4u)]
		public static bool ClassNameIs(ClassCachePolicyClassRef Self, [In] string Name) => global::Elrevia.Delphi.TObjectHelper.ClassNameIs((ClassReference)Self, Name);

		[TMethod(4u)]
		[return: TAliasType(typeof(ClassReference))]
		public static ClassReference ClassParent(ClassCachePolicyClassRef Self) => global::Elrevia.Delphi.TObjectHelper.ClassParent((ClassReference)Self);

		[TMethod(4u)]
		public static global::System.Type ClassInfo(ClassCachePolicyClassRef Self) => global::Elrevia.Delphi.TObjectHelper.ClassInfo((ClassReference)Self);

		[TMethod(4u)]
		public static bool InheritsFrom(ClassCachePolicyClassRef Self, ClassReference AClass) => global::Elrevia.Delphi.TObjectHelper.InheritsFrom((ClassReference)Self, AClass);

		[TMethod(4u)]
		public static global::System.Reflection.MemberInfo MethodAddress(ClassCachePolicyClassRef Self, [In] string AName) => global::Elrevia.Delphi.TObjectHelper.MethodAddress((ClassReference)Self, AName);

		[TMethod(4u)]
		public static string MethodName(ClassCachePolicyClassRef Self, global::System.Reflection.MemberInfo ACode) => global::Elrevia.Delphi.TObjectHelper.MethodName((ClassReference)Self, ACode);

		public object FieldAddress([In] string AName) => global::Elrevia.Delphi.TObjectHelper.FieldAddress((object)this, AName);

		public void Dispatch(ref object Message) => global::Elrevia.Delphi.TObjectHelper.Dispatch((object)this, ref Message);
	}
}
