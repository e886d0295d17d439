/*
 * Indexes locators by object id in a Hashtable, so the list holds at most one locator per id. Add,
 * Remove and UpdateID all key on the locator's ObjectId property. UpdateID re-keys an entry by
 * removing the old key, assigning the new id and storing the locator again. Contains looks up the
 * id reported by TLocatorHelper and compares references, so it is true only when that exact
 * instance is the one stored.
 */
using Elrevia.Delphi;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Internal.CoreGate;
using Elrevia.Eco.Internal.Units;
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldSystem")]
	public sealed partial class TBoldSystemLocatorList
	{
		private Hashtable locators;
		private IDefaultCacheLocatorInternal FindLocator(ObjectId objectId)
		{
			// A missing key gives null from the Hashtable, and the as cast also gives null for a
			// value of another type, so callers get null rather than an exception.
			return locators[objectId] as IDefaultCacheLocatorInternal;
		}
		public TBoldSystemLocatorList()
			: base()
		{
			locators = new Hashtable();
		}
		public void Remove(IDefaultCacheLocatorInternal Locator)
		{
			// Removes whatever is stored under this id, even if it is a different locator
			// instance.
			locators.Remove(Locator.ObjectId);
		}
		public void Add(IDefaultCacheLocatorInternal Locator)
		{
			// Uses indexer assignment instead of Hashtable.Add, so a second locator with the same
			// id replaces the first instead of throwing.
			locators[Locator.ObjectId] = Locator;
		}
		public ICollection GetLocators()
		{
			// Returns the Hashtable's own value collection, so later Add or Remove calls are
			// reflected in it.
			return locators.Values;
		}
		public bool Contains(IDefaultCacheLocatorInternal Locator)
		{
			IDefaultCacheLocatorInternal registered = FindLocator(TLocatorHelper.GetBoldObjectId(Locator));
			return (object)registered == (object)Locator;
		}
		public void UpdateID(IDefaultCacheLocatorInternal Locator, ObjectId NewObjectID, [Optional, DefaultParameterValue(false)] bool AllowInternal)
		{
			// A non-storable id is accepted only when AllowInternal is true; otherwise the entry
			// is left untouched and an exception is thrown.
			if (NewObjectID.IsStorable | AllowInternal)
			{
				// The old key must be removed before ObjectId is reassigned, because it is read
				// from the locator; in the other order the entry under the old id would be left
				// behind.
				locators.Remove(Locator.ObjectId);
				Locator.ObjectId = NewObjectID;
				locators[NewObjectID] = Locator;
			}
			else
			{
				// The %s placeholder is filled with the runtime type name of this list, taken in
				// the next line.
				string message = "%s.UpdateId: Tried to update ID to an internal ID";
				object[] args = new object[] { ((MemberInfo)GetType()).Name };
				throw new EBoldInternal(message, args, ExceptionOptions.Default);
			}
		}

		// PUBLIC PROPERTIES
		[IndexerName("LocatorByID")]
		[BrowsableAttribute(false)]
		public IDefaultCacheLocatorInternal this[ObjectId ObjectID]
		{
			get
			{
				return FindLocator(ObjectID);
			}
		}
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		public class LocatorListCreator : ClassReference {}
		[return: TAliasType(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		[TMethod(0x00000004)]
		public static string ClassName(LocatorListCreator Self)
		{
			return TObjectHelper.ClassName((ClassReference)Self);
		}
		[TMethod(0x00000004)]
		public static bool ClassNameIs(LocatorListCreator Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs((ClassReference)Self, Name);
		}
		[TMethod(0x00000004)]
		[return: TAliasType(typeof(ClassReference))]
		public static ClassReference ClassParent(LocatorListCreator Self)
		{
			return TObjectHelper.ClassParent((ClassReference)Self);
		}
		[TMethod(0x00000004)]
		public static Type ClassInfo(LocatorListCreator Self)
		{
			return TObjectHelper.ClassInfo((ClassReference)Self);
		}
		[TMethod(0x00000004)]
		public static bool InheritsFrom(LocatorListCreator Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom((ClassReference)Self, AClass);
		}
		[TMethod(0x00000004)]
		public static MemberInfo MethodAddress(LocatorListCreator Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress((ClassReference)Self, AName);
		}
		[TMethod(0x00000004)]
		public static string MethodName(LocatorListCreator Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName((ClassReference)Self, ACode);
		}
		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		// STATIC CONSTRUCTOR
		static TBoldSystemLocatorList()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystem).TypeHandle);
		}
	}
}
