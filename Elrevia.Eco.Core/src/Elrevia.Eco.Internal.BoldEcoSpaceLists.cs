/*
 * Keeps an ordered list of cache locators in an ArrayList, with an optional Hashtable keyed by
 * locator. When the table is present, adds, inserts, removals and replacements update it as well,
 * so Contains can use a hash lookup instead of a linear scan. Move, Exchange and Resort only
 * reorder the list, so they leave the table alone. The remaining members forward class-reference
 * and message calls to TObjectHelper, and the static constructor runs the unit's class constructor
 * first.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.CoreGate;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldEcoSpaceLists")]
	public partial class TBoldObjectLocatorList
	{
		/// <summary>
		/// Holds the locators in order; the indexer, Move, Exchange and Resort work on these
		/// positions.
		/// </summary>
		private ArrayList locators;
		/// <summary>
		/// Optional membership index; while it is null, Contains falls back to a linear scan of the
		/// list.
		/// </summary>
		private Hashtable locatorTable;
		public TBoldObjectLocatorList()
		{
			this.locators = new ArrayList();
			this.locatorTable = null;
		}
		public void Add(IDefaultCacheLocatorInternal NewLocator)
		{
			this.locators.Add(NewLocator);
			if (this.locatorTable != null)
			{
				// Hashtable.Add throws on a key already present, so while the table is set a
				// duplicate locator cannot be added; Ensure checks membership first.
				this.locatorTable.Add(NewLocator, NewLocator);
			}
		}
		public void Clear()
		{
			// Drops the table as well, so the emptied list starts unindexed again.
			this.locators = new ArrayList();
			this.locatorTable = null;
		}
		public void Insert(int Index, IDefaultCacheLocatorInternal NewLocator)
		{
			this.locators.Insert(Index, NewLocator);
			if (this.locatorTable != null)
			{
				this.locatorTable.Add(NewLocator, NewLocator);
			}
		}
		public int IndexOf(IDefaultCacheLocatorInternal Locator)
		{
			return this.locators.IndexOf(Locator);
		}
		public void Remove(IDefaultCacheLocatorInternal Locator)
		{
			// Only the first occurrence is removed; a locator not in the list is ignored.
			int index = this.IndexOf(Locator);
			if (index != -1)
			{
				this.locators.RemoveAt(index);
				if (this.locatorTable != null)
				{
					this.locatorTable.Remove(Locator);
				}
			}
		}
		public void RemoveAt(int index)
		{
			// The table entry is removed before the list entry because its key is read from the
			// list at that index.
			if (this.locatorTable != null)
			{
				this.locatorTable.Remove(this.locators[index]);
			}
			this.locators.RemoveAt(index);
		}
		public void Ensure(IDefaultCacheLocatorInternal NewLocator)
		{
			// Prevents the same locator from being listed twice.
			if (!this.Contains(NewLocator))
			{
				this.Add(NewLocator);
			}
		}
		public void Move(int CurIndex, int NewIndex)
		{
			// Moving index 0 to 2 in [A,B,C] first removes A to give [B,C], then inserts it at 2
			// to give [B,C,A]; membership is unchanged, so the table needs no update.
			if (CurIndex != NewIndex)
			{
				object locator = this.locators[CurIndex];
				this.locators.RemoveAt(CurIndex);
				this.locators.Insert(NewIndex, locator);
			}
		}
		public void Exchange(int CurIndex, int NewIndex)
		{
			if (CurIndex != NewIndex)
			{
				object temp = this.locators[CurIndex];
				this.locators[CurIndex] = this.locators[NewIndex];
				this.locators[NewIndex] = temp;
			}
		}
		public bool Contains(IDefaultCacheLocatorInternal Locator)
		{
			bool result;
			if (this.locatorTable != null)
			{
				result = this.locatorTable.ContainsKey(Locator);
			}
			else
			{
				result = this.locators.Contains(Locator);
			}
			return result;
		}
		[IndexerName("Locators"), System.ComponentModel.Browsable(false)]
		public IDefaultCacheLocatorInternal this[int index]
		{
			get
			{
				return (IDefaultCacheLocatorInternal)this.locators[index];
			}
			set
			{
				IDefaultCacheLocatorInternal oldLocator = (IDefaultCacheLocatorInternal)this.locators[index];
				// The comparison is by reference, so assigning the locator already at that index
				// changes neither the list nor the table.
				if (oldLocator != value)
				{
					this.locators[index] = value;
					if (this.locatorTable != null)
					{
						this.locatorTable.Remove(oldLocator);
						this.locatorTable.Add(value, value);
					}
				}
			}
		}
		[System.ComponentModel.Browsable(false)]
		public int Count
		{
			get
			{
				return this.locators.Count;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public bool HasMembersIndex
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Sorts the keys and reorders the locators with them, where keys[i] pairs with the locator
		/// at position i. For keys [3,1,2] and locators [A,B,C], the keys become [1,2,3] and the
		/// list becomes [B,C,A]. The caller's keys array is sorted in place.
		/// </summary>
		public void Resort(int[] keys)
		{
			IDefaultCacheLocatorInternal[] array = default(IDefaultCacheLocatorInternal[]);
			IDefaultCacheLocatorInternal[] src = array;
			int num = this.Count;
			IDefaultCacheLocatorInternal[] array2 = src;
			int num2 = num;
			if (num < 0)
			{
				num2 = 0;
			}
			IDefaultCacheLocatorInternal[] array3 = new IDefaultCacheLocatorInternal[num2];
			IDefaultCacheLocatorInternal[] array4 = array3;
			// array2 is null here, so this copy is skipped and the new array is filled by CopyTo
			// below.
			if (num > 0 && array2 != null)
			{
				int num3;
				if ((num3 = array2.Length) > num)
				{
					num3 = num;
				}
				if (num3 > 0)
				{
					Array.Copy(array2, array4, num3);
				}
			}
			array = array3;
			this.locators.CopyTo(array);
			Array.Sort(keys, array);
			// Replacing the list does not touch the table, since the same locators remain.
			this.locators = new ArrayList(array);
		}
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		public class ObjectLocatorListCreator : ClassReference {}
		[return: TAliasType(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		/// <summary>
		/// These static members take the class reference as Self and forward to TObjectHelper.
		/// </summary>
		[TMethod(4u)]
		public static string ClassName(ObjectLocatorListCreator Self)
		{
			return TObjectHelper.ClassName(Self);
		}
		[TMethod(4u)]
		public static bool ClassNameIs(ObjectLocatorListCreator Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}
		[TMethod(4u)]
		[return: TAliasType(typeof(ClassReference))]
		public static ClassReference ClassParent(ObjectLocatorListCreator Self)
		{
			return TObjectHelper.ClassParent(Self);
		}
		[TMethod(4u)]
		public static Type ClassInfo(ObjectLocatorListCreator Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}
		[TMethod(4u)]
		public static bool InheritsFrom(ObjectLocatorListCreator Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}
		[TMethod(4u)]
		public static MemberInfo MethodAddress(ObjectLocatorListCreator Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}
		[TMethod(4u)]
		public static string MethodName(ObjectLocatorListCreator Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}
		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		static TBoldObjectLocatorList()
		{
			// Runs the BoldEcoSpaceLists unit's static initialization before this class is first
			// used.
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldEcoSpaceLists).TypeHandle);
		}
	}
}
