/*
 * Keeps old member values in its own Datablock, keyed by the owning object's ObjectId, with one
 * slot per feature at IndexInAllStructuralFeatures. The first entry made for an object also
 * records an existence state taken from the object: Deleted or Existing when the object is
 * Modified, and New otherwise. MemberValuePreChange takes a snapshot of a member's current content
 * only once per member. SetOldValue overwrites the slot unconditionally.
 * MemberPersistenceStatePreChange removes a slot when a modified member is about to become
 * Invalid.
 */
using Elrevia.Delphi;
using Elrevia.Eco;
using Elrevia.Eco.Cache;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldSystemOldValuehandler")]
	public class TBoldOldValueHandler : TBoldAbstractOldValueHandler
	{
		private Datablock oldValues;

		public TBoldOldValueHandler() => oldValues = new Datablock();

		protected override Datablock GetOldValues() { Datablock b = oldValues; return b; }

		public override void SetOldValue(TBoldObject OwningObject, IStructuralFeature StructuralFeature, object NewValue)
		{
			ObjectContents content;
			TBoldObject obj = OwningObject;
			ObjectId objectId = TLocatorHelper.GetBoldObjectId(obj.BoldObjectLocator);
			content = OldValues.GetObjectContents(objectId);
			int indexInAllStructuralFeatures = StructuralFeature.EcoStructuralFeature.IndexInAllStructuralFeatures;
			// Object contents are created lazily, so an object with no recorded old values has no
			// entry in the block.
			if (content is null)
			{
				content = OldValues.GetEnsuredObjectContents(objectId);
				if (obj.BoldPersistenceState == PersistenceState.Modified)
				{
					if (obj.BoldExistenceState == Elrevia.Eco.Cache.ExistenceState.Deleted)
						content.ExistenceState = DataRepresentation.ExistenceState.Deleted;
					else
						content.ExistenceState = DataRepresentation.ExistenceState.Existing;
				}
				else
					content.ExistenceState = DataRepresentation.ExistenceState.New;
			}
			content.SetMember(indexInAllStructuralFeatures, NewValue);
		}

		public override void MemberValuePreChange(TBoldObject OwningObject, IStructuralFeature StructuralFeature)
		{
			// New objects, members that are not Current, and features that cannot have old values
			// are skipped, so nothing is captured for them.
			if (!OwningObject.BoldObjectIsNew && OwningObject.GetMemberPersistenceState(StructuralFeature) == PersistenceState.Current && StructuralFeature.EcoStructuralFeature.CanHaveOldValue)
			{
				ObjectContents content;
				ObjectId objectId = TLocatorHelper.GetBoldObjectId(OwningObject.BoldObjectLocator);
				content = OldValues.GetObjectContents(objectId);
				int indexInAllStructuralFeatures = StructuralFeature.EcoStructuralFeature.IndexInAllStructuralFeatures;
				if (content is null)
				{
					content = OldValues.GetEnsuredObjectContents(objectId);
					if (OwningObject.BoldPersistenceState == PersistenceState.Modified)
					{
						if (OwningObject.BoldExistenceState == Elrevia.Eco.Cache.ExistenceState.Deleted)
							content.ExistenceState = DataRepresentation.ExistenceState.Deleted;
						else
							content.ExistenceState = DataRepresentation.ExistenceState.Existing;
					}
					else
						content.ExistenceState = DataRepresentation.ExistenceState.New;
				}
				// Only the first change is kept. If a value of 5 is edited to 6 and then to 7, the
				// first call stores 5; the second call finds the slot already assigned and leaves
				// it alone.
				if (!content.IsMemberAssigned(indexInAllStructuralFeatures))
					content.SetMember(indexInAllStructuralFeatures, OwningObject.GetMemberBoxedContent(StructuralFeature));
			}
		}

		public override void MemberPersistenceStatePreChange(TBoldObject OwningObject, IStructuralFeature StructuralFeature, PersistenceState NewState)
		{
			// Only a Modified member that is moving to Invalid has its slot dropped. If the object
			// has no entry, nothing is done.
			if (OwningObject.GetMemberPersistenceState(StructuralFeature) == PersistenceState.Modified && (NewState == PersistenceState.Invalid || NewState == PersistenceState.Invalid))
			{
				ObjectContents contents = oldValues.GetObjectContents(TLocatorHelper.GetBoldObjectId(OwningObject.BoldObjectLocator));
				if (contents != null)
					contents.RemoveMember(StructuralFeature.EcoStructuralFeature.IndexInAllStructuralFeatures);
			}
		}
	}
}
