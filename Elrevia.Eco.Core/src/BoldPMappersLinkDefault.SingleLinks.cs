/*
 * Persistence mappers for single-valued association ends, one for a direct link and one for a link
 * held through a link class. Each constructor derives indices from the model role: the class
 * owning the link rows, the member there pointing back, the class at the other end and, for the
 * indirect case, the member pointing to the far object. StuffValuesFromLists turns fetched ID
 * lists into an association end on the object contents. CompareValuesToLists checks an end against
 * such lists after translating its IDs to new IDs.
 */
using System;
using System.Runtime.CompilerServices;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.UmlRt;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal
{
	public abstract class TBoldSingleLinkDefaultMapper: TBoldNonEmbeddedLinkDefaultMapper
	{
		protected internal override bool GetIsOrdered()
		{
			return false;
		}

		/// <summary>
		/// Returns null for an empty list, otherwise the first ID; any extra IDs are ignored.
		/// </summary>
		protected internal ObjectId FirstIdInList(ObjectIdList List)
		{
			ObjectId Result;
			if (List.Count == 0)
				Result = null;
			else
				Result = List[0];
			return Result;
		}

    static TBoldSingleLinkDefaultMapper()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMappersLinkDefault).TypeHandle);
    }

		public TBoldSingleLinkDefaultMapper(TMoldMember moldMember, TMoldClass moldClass, TBoldObjectPersistenceMapper Owner, int MemberIndex, IStructuralFeature StructuralFeature) : base(moldMember, moldClass, Owner, MemberIndex, StructuralFeature)
		{
		}
	}
	public class TBoldDirectSingleLinkDefaultMapper: TBoldSingleLinkDefaultMapper
	{
		protected internal override void StuffValuesFromLists(ObjectContents ObjContents, int MemberIndex, ObjectIdList ListOfClosestEnd, ObjectIdList ListOfRemoteEnd)
		{
			ObjContents.SetMember(MemberIndex, new SingleAssociationEnd(FirstIdInList(ListOfClosestEnd), -1));
		}
		/// <summary>
		/// With an ID set, the list must hold exactly that ID after translation. For example, [X]
		/// matches when the end's ID translates to X, while [] and [X, Y] do not. With no ID, the
		/// list must be empty. ListOfRemoteEnd is not consulted.
		/// </summary>
		protected internal override bool CompareValuesToLists(ObjectId OwningId, AssociationEnd MemberInterface, ObjectIdList ListOfClosestEnd, ObjectIdList ListOfRemoteEnd, IdTranslationList TranslationList)
		{
			bool Result = true;
			ObjectId objId = ((SingleAssociationEnd) MemberInterface).Id;
			if (objId != null)
			{
				if (ListOfClosestEnd.Count != 1)
					Result = false;
				else if (!ListOfClosestEnd[0].Equals(TranslationList.TranslateToNewId(objId)))
					Result = false;
			}
			else
			{
				// Association is null, check there are no links (3.0)
				if (ListOfClosestEnd.Count != 0)
					Result = false;
			}
			return Result;
		}
		protected internal override TBoldObjectPersistenceMapper GetLinkClassObjectMapper()
		{
			return null;
		}
		/// <summary>
		/// The link rows belong to the other end's class, so ownerClassIndex and
		/// otherEndObjectIndex are both its TopSortedIndex. closestOtherEndIndex is the other end's
		/// position among that class's members. remoteMemberIndex is -1 because no second member is
		/// read.
		/// </summary>
		public TBoldDirectSingleLinkDefaultMapper(TMoldMember moldMember, TMoldClass moldClass, TBoldObjectPersistenceMapper Owner, int MemberIndex, IStructuralFeature StructuralFeature) : base(moldMember, moldClass, Owner, MemberIndex, StructuralFeature)
		{
			TMoldRole moldRole = (TMoldRole) moldMember;
			TMoldClass IndMoldClass = moldRole.OtherEnd.MoldClass;
			ownerClassIndex = IndMoldClass.TopSortedIndex;
			closestOtherEndIndex = IndMoldClass.AllBoldMembers.IndexOf(moldRole.OtherEnd);
			otherEndObjectIndex = ownerClassIndex;
			remoteMemberIndex = -1;
		}

    static TBoldDirectSingleLinkDefaultMapper()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMappersLinkDefault).TypeHandle);
    }

  }
	public class TBoldIndirectSingleLinkDefaultMapper : TBoldSingleLinkDefaultMapper
	{
		protected internal override void StuffValuesFromLists(ObjectContents ObjContents, int MemberIndex, ObjectIdList ListOfClosestEnd, ObjectIdList ListOfRemoteEnd)
		{
			ObjContents.SetMember(MemberIndex, new IndirectSingleAssociationEnd(FirstIdInList(ListOfClosestEnd), FirstIdInList(ListOfRemoteEnd)));
		}
		protected internal override bool CompareValuesToLists(ObjectId OwningId, AssociationEnd MemberInterface, ObjectIdList ListOfClosestEnd, ObjectIdList ListOfRemoteEnd, IdTranslationList TranslationList)
		{
			bool Result = true;
			IndirectSingleAssociationEnd isae = (IndirectSingleAssociationEnd) MemberInterface;
			if (isae.Id1 != null)
			{
				// Both lists must match: the closest list must be exactly [translated Id1] and the
				// remote list exactly [translated Id2]. With Id1 null, only the closest list is
				// checked for emptiness.
				if (ListOfClosestEnd.Count != 1 || !ListOfClosestEnd[0].Equals(TranslationList.TranslateToNewId(isae.Id1)))
					Result = false;
				else if (ListOfRemoteEnd.Count != 1 || !ListOfRemoteEnd[0].Equals(TranslationList.TranslateToNewId(isae.Id2)))
					Result = false;
			}
			else
			{
				// Association is null, check there are no links (3.0)
				if (ListOfClosestEnd.Count != 0)
					Result = false;
			}
			return Result;
		
		}
		protected internal override TBoldObjectPersistenceMapper GetLinkClassObjectMapper()
		{
			// Returns the mapper indexed by GetOwnerClassIndex(); the direct mapper returns null
			// here instead.
			return this[GetOwnerClassIndex()];
		}
		public TBoldIndirectSingleLinkDefaultMapper(TMoldMember moldMember, TMoldClass moldClass, TBoldObjectPersistenceMapper Owner, int MemberIndex, IStructuralFeature StructuralFeature) : base(moldMember, moldClass, Owner, MemberIndex, StructuralFeature)
		{
			TMoldRole moldRole = (TMoldRole) moldMember;
			// The owner is the link class. closestOtherEndIndex locates the link role's other end
			// within it. otherEndObjectIndex is the far class. remoteMemberIndex is the link class
			// member reached from the opposite role's link role.
			isIndirectLink = true;
			TMoldClass IndMoldLinkClass = moldRole.Association.LinkClass;
			ownerClassIndex = IndMoldLinkClass.TopSortedIndex;
			closestOtherEndIndex = IndMoldLinkClass.AllBoldMembers.IndexOf(moldRole.LinkRole.OtherEnd);
			otherEndObjectIndex = moldRole.OtherEnd.MoldClass.TopSortedIndex;
			remoteMemberIndex = IndMoldLinkClass.AllBoldMembers.IndexOf(moldRole.OtherEnd.LinkRole.OtherEnd);

			// A link class mapped with tmChildren raises NotImplementedException naming the class,
			// the member and the link class.
			if (IndMoldLinkClass.TableMapping == TTableMapping.tmChildren)
          throw new System.NotImplementedException(
        	  Elrevia.Eco.Internal.Units.BoldUtils.Format(Elrevia.Eco.Internal.Units.BoldPMConsts.sChildMappedLinkObjectsNotSupported, 
              new object[]{moldClass.Name, moldMember.Name, IndMoldLinkClass.Name}));
		}

    static TBoldIndirectSingleLinkDefaultMapper()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMappersLinkDefault).TypeHandle);
    }

  }
}
