/*
 * Maps multi-valued association ends between stored id lists and in-memory member values. The
 * multi-link base takes its ordering flag from the role's EffectiveOrdered once, at construction.
 * The indirect variant handles associations that run through a link class. Its constructor
 * resolves the link class's sorted index and the member positions of both far ends, and it refuses
 * child-mapped link classes. Loaded values are two parallel id lists, one for the closest end and
 * one for the remote end, wrapped in one IndirectMultiAssociationEnd. Comparison translates the
 * stored ids before matching them against freshly read lists.
 */
using System;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Exceptions;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.DataRepresentation;

namespace Elrevia.Eco.Internal
{
	#region Types

	public abstract class TBoldMultiLinkDefaultMapper : TBoldNonEmbeddedLinkDefaultMapper
	{
		/// <summary>
		/// Set once in the constructor and returned by GetIsOrdered.
		/// </summary>
		internal bool isOrdered;
		protected internal override bool GetIsOrdered()
		{
			return isOrdered;
		}

		#region .ctor

		public TBoldMultiLinkDefaultMapper(TMoldMember moldMember, TMoldClass moldClass, TBoldObjectPersistenceMapper Owner, int MemberIndex, IStructuralFeature StructuralFeature) :
				base(moldMember, moldClass, Owner, MemberIndex, StructuralFeature)
		{
			// The cast requires moldMember to be a TMoldRole; any other member type throws
			// InvalidCastException here.
			isOrdered = ((TMoldRole) moldMember).EffectiveOrdered;
		}

		#endregion
	}

	public class TBoldIndirectMultiLinkDefaultMapper : TBoldMultiLinkDefaultMapper
	{
		protected internal override void StuffValuesFromLists(ObjectContents ObjContents, int MemberIndex, ObjectIdList ListOfClosestEnd, ObjectIdList ListOfRemoteEnd)
		{
			ObjContents.SetMember(MemberIndex, new IndirectMultiAssociationEnd(ListOfClosestEnd, ListOfRemoteEnd));
		}

		/// <summary>
		/// Returns true only when the stored closest-end list has the same count as
		/// ListOfClosestEnd and every stored pair, after TranslateToNewId, matches. For example,
		/// stored [a,b] against read [b,a] fails when ordered but passes when unordered.
		/// </summary>
		protected internal override bool CompareValuesToLists(ObjectId OwningId, AssociationEnd MemberInterface, ObjectIdList ListOfClosestEnd, ObjectIdList ListOfRemoteEnd, IdTranslationList TranslationList)
		{
			IndirectMultiAssociationEnd IndirectMultiAssociationEnd;
			int I;
			bool result;
			bool tmpA;
			IndirectMultiAssociationEnd = (IndirectMultiAssociationEnd) MemberInterface;
			tmpA = IndirectMultiAssociationEnd.List1.Count == ListOfClosestEnd.Count;
			if (tmpA)
			{
				int tmpStep;
				int tmpTo;
				int tmpFor;
				tmpFor = IndirectMultiAssociationEnd.List1.Count - 1;
				I = 0;
				tmpTo = tmpFor;
				// With zero stored entries the loop is skipped, so two empty lists compare equal.
				if ((I <= tmpTo))
				{
					tmpTo++;
					do
					{
						// Ordered requires a match at the same position in both lists. Unordered
						// only requires that each translated id appears somewhere in the matching
						// list.
						if (Ordered)
						{
							tmpA = (tmpA && ListOfClosestEnd[I].Equals(TranslationList.TranslateToNewId(IndirectMultiAssociationEnd.List1[I])) && ListOfRemoteEnd[I].Equals(TranslationList.TranslateToNewId(IndirectMultiAssociationEnd.List2[I])));
						}
						else
						{
							tmpA = (tmpA && ListOfClosestEnd.Contains(TranslationList.TranslateToNewId(IndirectMultiAssociationEnd.List1[I])) && ListOfRemoteEnd.Contains(TranslationList.TranslateToNewId(IndirectMultiAssociationEnd.List2[I])));
						}
						I++;
					}
					while (I != tmpTo);
				}
			}
			result = tmpA;
			return result;
		}

		protected internal override TBoldObjectPersistenceMapper GetLinkClassObjectMapper()
		{
			TBoldObjectPersistenceMapper result;
			// The constructor sets ownerClassIndex to the link class's TopSortedIndex, so this
			// lookup yields the link class's mapper rather than the declaring class's mapper.
			result = this[GetOwnerClassIndex()];
			return result;
		}

		#region .ctor

		public TBoldIndirectMultiLinkDefaultMapper(TMoldMember moldMember, TMoldClass moldClass, TBoldObjectPersistenceMapper Owner, int MemberIndex, IStructuralFeature StructuralFeature) :
				base(moldMember, moldClass, Owner, MemberIndex, StructuralFeature)
		{
			TMoldRole moldRole;
			TMoldClass LinkClass;
			moldRole = (TMoldRole) moldMember;
			isIndirectLink = true;
			LinkClass = moldRole.Association.LinkClass;
			ownerClassIndex = LinkClass.TopSortedIndex;
			// These are positions within the link class's AllBoldMembers list. IndexOf returns -1
			// if the member is absent.
			closestOtherEndIndex = LinkClass.AllBoldMembers.IndexOf(moldRole.LinkRole.OtherEnd);
			otherEndObjectIndex = moldRole.OtherEnd.MoldClass.TopSortedIndex;
			remoteMemberIndex = LinkClass.AllBoldMembers.IndexOf(moldRole.OtherEnd.LinkRole.OtherEnd);
			// Child-mapped link classes are rejected at construction with NotImplementedException.
			// The message names the owning class, the role and the link class.
			if (LinkClass.TableMapping == TTableMapping.tmChildren)
			{
				throw new NotImplementedException(BoldUtils.Format(BoldPMConsts.sChildMappedLinkObjectsNotSupported, new object[]{moldClass.Name, moldRole.Name, LinkClass.Name}));
			}
		}

		#endregion
	}

	#endregion
}
