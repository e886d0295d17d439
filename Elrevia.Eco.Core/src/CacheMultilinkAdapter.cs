/*
 * Exposes one owner's link to a list controller through the non-generic IList interface, as a
 * read-only list of locators. Count, the indexer, Contains and IndexOf each hand the stored owning
 * object to the controller, so an adapter always answers for the owner it was built with. Every
 * mutating member throws NotSupportedException, which matches IsReadOnly returning true.
 * CacheMultilinkEnumerator walks the adapter by index and reads Count and the indexer again on
 * every step instead of taking a snapshot, so changes to the link during a loop show up in what it
 * yields. The remaining members pass class-reference queries on to TObjectHelper.
 */
namespace Elrevia.Eco.Internal
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;
    
    using Elrevia.Delphi;
    using Elrevia.Eco.Internal;
    using Elrevia.Eco.Internal.CoreGate;
    using Elrevia.Eco.Internal.Units;

	[TUnitName("Elrevia.Eco.Internal.BoldLinks")]
	public sealed partial class CacheMultilinkAdapter : IList
	{
		/// <summary>
		/// Answers every count, index and lookup query, always together with owningObject; the
		/// adapter also returns it as SyncRoot.
		/// </summary>
		private TBoldAbstractObjectListController listController;
		private TBoldObject owningObject;
		
		public CacheMultilinkAdapter(TBoldObject OwningObject, TBoldAbstractObjectListController ListController)
		{
			listController = ListController;
			owningObject = OwningObject;
		}
		
		/// <summary>
		/// Add, Clear, Insert, Remove, RemoveAt and the indexer setter all throw
		/// NotSupportedException and never reach the controller.
		/// </summary>
		public int Add(object value)
		{
			throw new System.NotSupportedException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sListIsReadOnly"));
		}

		public void Clear()
		{
			throw new System.NotSupportedException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sListIsReadOnly"));
		}

		public IEnumerator GetEnumerator()
		{
			return new CacheMultilinkEnumerator(this);
		}

		/// <summary>
		/// The value is cast to IDefaultCacheLocatorInternal, so any other object type raises
		/// InvalidCastException instead of returning false, while null passes the cast and reaches
		/// the controller unchanged.
		/// </summary>
		public bool Contains(object value)
		{
			return listController.IncludesLocator((IDefaultCacheLocatorInternal)value, owningObject);
		}

		/// <summary>
		/// The same cast rule applies as in Contains, and the position comes straight from the
		/// controller's IndexOfLocator for this owner.
		/// </summary>
		public int IndexOf(object value)
		{
			return listController.IndexOfLocator((IDefaultCacheLocatorInternal)value, owningObject);
		}

		public void Insert(int index, object value)
		{
			throw new System.NotSupportedException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sListIsReadOnly"));
		}

		public void Remove(object value)
		{
			throw new System.NotSupportedException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sListIsReadOnly"));
		}

		/// <summary>
		/// Writes the locators into arr from arr[index] on, going through the array's IList
		/// indexer, so that indexer does the bounds and element-type checks. With Count 3 and index
		/// 2 it sets arr[2], arr[3] and arr[4]. With Count 0 the guard skips the loop and nothing
		/// is written.
		/// </summary>
		public void CopyTo(Array arr, int index)
		{
			int i;
			int stop;
			
			IList list = arr;
			// Count is read once, and stop is then raised to Count so that the do-while loop runs
			// i from 0 through Count - 1.
			stop = Count - 1;
			i = 0;
			if (stop >= i)
			{
				stop++;
				do 
				{
					list[i + index] = this[i];
					i++;
				} while (i != stop);
			}
		}

		public void RemoveAt(int index)
		{
			throw new System.NotSupportedException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sListIsReadOnly"));
		}

		public bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Reads go to the controller's GetLocator for this owner, so any range check on index is
		/// left to the controller.
		/// </summary>
		public object this[int index]
		{
			get
			{
				return listController.GetLocator(index, owningObject);
			}
	
			set
			{
				throw new System.NotSupportedException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sListIsReadOnly"));
			}
		}

		public int Count
		{
			get
			{
				return listController.GetCount(owningObject);
			}
		}

		/// <summary>
		/// Returns the controller rather than the adapter, so all adapters built on the same
		/// controller share one lock object.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return listController;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}
		
		public class CacheMultilinkAdapterClassRef : ClassReference {}

		[return: TAliasType(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
	
		[TMethod(4u)]
		public static string ClassName(CacheMultilinkAdapterClassRef Self)
		{
			return TObjectHelper.ClassName((ClassReference)Self);
		}
		
		[TMethod(4u)]
		public static bool ClassNameIs(CacheMultilinkAdapterClassRef Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs((ClassReference)Self, Name);
		}
		
		[TMethod(4u)]
		[return: TAliasType(typeof(ClassReference))]
		public static ClassReference ClassParent(CacheMultilinkAdapterClassRef Self)
		{
			return TObjectHelper.ClassParent((ClassReference)Self);
		}
		
		[TMethod(4u)]
		public static Type ClassInfo(CacheMultilinkAdapterClassRef Self)
		{
			return TObjectHelper.ClassInfo((ClassReference)Self);
		}
		
		[TMethod(4u)]
		public static bool InheritsFrom(CacheMultilinkAdapterClassRef Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom((ClassReference)Self, AClass);
		}
		
		[TMethod(4u)]
		public static MemberInfo MethodAddress(CacheMultilinkAdapterClassRef Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress((ClassReference)Self, AName);
		}
		
		[TMethod(4u)]
		public static string MethodName(CacheMultilinkAdapterClassRef Self, MemberInfo ACode)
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
	}
	
	[TUnitName("Elrevia.Eco.Internal.BoldLinks")]
	public sealed partial class CacheMultilinkEnumerator : IEnumerator
	{
		/// <summary>
		/// The enumerator reads through this adapter and never copies its items.
		/// </summary>
		private CacheMultilinkAdapter adapter;
		/// <summary>
		/// Starts at -1 so that the first MoveNext lands on index 0.
		/// </summary>
		private int currentIndex;
		
		public object Current
		{
			get
			{
				return adapter[currentIndex];
			}
		}

		/// <summary>
		/// Advances first and then compares against the current Count. With Count 2, successive
		/// calls move to 0 and 1 and return true, then move to 2 and return false. Any later call
		/// keeps raising the index and keeps returning false.
		/// </summary>
		public bool MoveNext()
		{
			currentIndex++;
			return currentIndex < adapter.Count;
		}

		/// <summary>
		/// Puts the position back before the first item, the same state the constructor sets.
		/// </summary>
		public void Reset()
		{
			currentIndex = -1;
		}

		public CacheMultilinkEnumerator(CacheMultilinkAdapter adapter)
		{
			this.adapter = adapter;
			currentIndex = -1;
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}
		
		public class CacheMultilinkEnumeratorClassRef : ClassReference {}

		[return: TAliasType(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
	
		[TMethod(4u)]
		public static string ClassName(CacheMultilinkEnumeratorClassRef Self)
		{
			return TObjectHelper.ClassName((ClassReference)Self);
		}
		
		[TMethod(4u)]
		public static bool ClassNameIs(CacheMultilinkEnumeratorClassRef Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs((ClassReference)Self, Name);
		}
		
		[TMethod(4u)]
		[return: TAliasType(typeof(ClassReference))]
		public static ClassReference ClassParent(CacheMultilinkEnumeratorClassRef Self)
		{
			return TObjectHelper.ClassParent((ClassReference)Self);
		}
		
		[TMethod(4u)]
		public static Type ClassInfo(CacheMultilinkEnumeratorClassRef Self)
		{
			return TObjectHelper.ClassInfo((ClassReference)Self);
		}
		
		[TMethod(4u)]
		public static bool InheritsFrom(CacheMultilinkEnumeratorClassRef Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom((ClassReference)Self, AClass);
		}
		
		[TMethod(4u)]
		public static MemberInfo MethodAddress(CacheMultilinkEnumeratorClassRef Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress((ClassReference)Self, AName);
		}
		
		[TMethod(4u)]
		public static string MethodName(CacheMultilinkEnumeratorClassRef Self, MemberInfo ACode)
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
	}
}
