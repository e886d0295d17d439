/*
 * Static helpers that read a cache locator's system, object id and loaded object by casting its
 * untyped members to the concrete TBoldSystem, ObjectId and TBoldObject types. Type and
 * cache-policy lookups index the system's tables by the id's ClassId. Other helpers build new
 * locators and add them to the system's Locators list, unload an object by marking each of its
 * class's structural features Invalid, or move a locator to another timestamp.
 */
using System;
using Elrevia.Delphi;
using Elrevia.Eco.Cache;
using Elrevia.Eco.Internal.CoreGate;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal 
{
	[TUnitName("Elrevia.Eco.Internal.BoldSystem")]
	public class TLocatorHelper {
		public static bool GetObjectIsPersistent(IDefaultCacheLocatorInternal Locator) {
			// A locator with no loaded object counts as persistent; otherwise the object's own
			// BoldPersistent flag decides.
			return (GetBoldObject(Locator) == null || GetBoldObject(Locator).BoldPersistent);
		}

		public static IClass GetExactBoldType(IDefaultCacheLocatorInternal Locator) {
			return (IClass)GetBoldSystem(Locator).TypeSystem.AllClasses[GetBoldObjectId(Locator).ClassId];
        }

		public static ClassCachePolicy GetClassCachePolicy(IDefaultCacheLocatorInternal Locator) {
			return GetBoldSystem(Locator).ClassCachePolicies[GetBoldObjectId(Locator).ClassId];
		}

		public static TBoldSystem GetBoldSystem(IDefaultCacheLocatorInternal Locator) {
			return (TBoldSystem)Locator.System;
		}

		public static Elrevia.Eco.DataRepresentation.ObjectId GetBoldObjectId(IDefaultCacheLocatorInternal Locator) {
			return (Elrevia.Eco.DataRepresentation.ObjectId)Locator.ObjectId;
		}

		public static TBoldObject GetBoldObject(IDefaultCacheLocatorInternal Locator) {
			return (TBoldObject)Locator.Object_;		
		}

		public static void UnloadBoldObject(IDefaultCacheLocatorInternal Locator) {
			if (GetBoldObject(Locator) != null) {
				IClass exactClass = GetExactBoldType(Locator);

				// A dirty object makes the call throw before any feature is touched, so a refused
				// unload leaves every member's persistence state as it was.
				if (GetBoldObject(Locator).BoldDirty) {
					throw new InvalidOperationException(Elrevia.Eco.Internal.Units.BORepresentationConst.sObjectIsDirty);
				}					

				IStructuralFeatureCollection features = exactClass.EcoClass.AllStructuralFeatures;
				for (int i = 0; i <= features.Count - 1; i++) {
					GetBoldObject(Locator).SetMemberPersistenceState(features[i], PersistenceState.Invalid);
				}
			}
		}

		public static TBoldObject GetEnsuredBoldObjectWithoutFetching(IDefaultCacheLocatorInternal Locator) {
			if (GetBoldObject(Locator) != null) {
				return GetBoldObject(Locator);
			} else {
				return TBoldObject.ReCreateByTypeInfo(GetClassCachePolicy(Locator), Locator);
			}
		}

		public static IDefaultCacheLocatorInternal AtTime(IDefaultCacheLocatorInternal Locator, int Time) {
			Elrevia.Eco.DataRepresentation.ObjectId BoldObjectId;
		
			// A matching timestamp returns the same locator; only a DefaultId can be cloned to
			// another timestamp and looked up in the system, so any other id kind yields null.
			if (Time == GetBoldObjectId(Locator).Timestamp) {
				return Locator;
			} else if (GetBoldObjectId(Locator) is Elrevia.Eco.DataRepresentation.DefaultId) {
				BoldObjectId = ((Elrevia.Eco.DataRepresentation.DefaultId)GetBoldObjectId(Locator)).CloneWithTimestamp(Time);
				return GetBoldSystem(Locator)[BoldObjectId];
			}
			return null;
		}

		public static IDefaultCacheLocatorInternal CreateWithClassId(TBoldSystem BoldSystem, int TopSortedIndex) {
			IDefaultCacheLocatorInternal Locator;
		
			Locator = BoldSystem.LocatorFactory.CreateLocator();
			Locator.System = BoldSystem;
			// Each new locator takes the system's current nextLocatorId, and the counter is then
			// bumped so the next call gets a distinct id, e.g. 7 here leaves 8 for the next
			// locator.
			Locator.ObjectId = new Elrevia.Eco.DataRepresentation.InternalObjectId(BoldSystem.nextLocatorId, TopSortedIndex);
			BoldSystem.nextLocatorId = BoldSystem.nextLocatorId + 1;
			BoldSystem.Locators.Add(Locator);
			return Locator;
		}

		public static IDefaultCacheLocatorInternal CreateWithObjectId(TBoldSystem BoldSystem, Elrevia.Eco.DataRepresentation.ObjectId BoldObjectID) {
			IDefaultCacheLocatorInternal Locator;
		
			Locator = BoldSystem.LocatorFactory.CreateLocator();
			Locator.System = BoldSystem;
			// Unlike CreateWithClassId, the given id is used as is and nextLocatorId is left
			// unchanged.
			Locator.ObjectId = BoldObjectID;
			BoldSystem.Locators.Add(Locator);
			return Locator;
		}
	}
}
