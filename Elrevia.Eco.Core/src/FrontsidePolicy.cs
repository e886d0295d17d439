/*
 * Exposes a multi-valued association end of a cached object as an IList and defines the policies
 * that read and write association ends through the cache. FrontsideMultilinkAdapter pairs one
 * cache locator with a MultilinkFrontsidePolicy and forwards each list call to it, while
 * AdapterEnumerator walks the adapter by index. The single-link policies read a linked locator and
 * return its LoopBack, or write a new locator into the cache. IndirectMultiFrontsidePolicy handles
 * ends that run through an association class: each link is its own link object, kept in a cached
 * list parallel to the list of targets, so adding, removing and reordering create, delete or
 * renumber those link objects. Every mutating path first calls EnsureContentsCurrent and wraps its
 * cache changes in StartModify and EndModify on the ends it touches.
 */
namespace Elrevia.Eco.Internal
{
	using System;
	using System.Runtime.InteropServices;
	using System.Collections;
	using Elrevia.Delphi;
	using Elrevia.Eco.Cache;
	using Elrevia.Eco.UmlRt;
	using Elrevia.Eco.Internal.Units;
	
	[TUnitNameAttribute(@"Elrevia.Eco.Internal.FrontsidePolicy")]
	public partial class FrontsideMultilinkAdapter : System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable
	{
		/// <summary>
		/// Identifies the object whose multilink this adapter presents; it is passed to every
		/// policy call.
		/// </summary>
		private Elrevia.Eco.Cache.Locator cacheLocator;
		/// <summary>
		/// Holds the logic for reading and changing the link list; the adapter keeps no items of
		/// its own, so each call reads the current cache state through this policy.
		/// </summary>
		private MultilinkFrontsidePolicy multilinkPolicy;
		
		public FrontsideMultilinkAdapter(Elrevia.Eco.Cache.Locator locator, MultilinkFrontsidePolicy policy)
		{
			cacheLocator = locator;
			multilinkPolicy = policy;
		}
		
		/// <summary>
		/// Returns whatever index the policy reports for the added value, as IList.Add requires.
		/// </summary>
		public int Add(object value)
		{
			return multilinkPolicy.Add(cacheLocator, value);
		}
		
		public void Clear()
		{
			multilinkPolicy.Clear(cacheLocator);
		}
		
		/// <summary>
		/// The enumerator reads items through this adapter's indexer and Count, so it sees the list
		/// as it is at each step rather than a snapshot.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return new AdapterEnumerator(this);
		}
		
		public bool Contains(object value)
		{
			return multilinkPolicy.Contains(cacheLocator, value);
		}
		
		public int IndexOf(object value)
		{
			return multilinkPolicy.IndexOf(cacheLocator, value);
		}
		
		public void Insert(int index, object value)
		{
			multilinkPolicy.Insert(cacheLocator, index, value);
		}
		
		public void Remove(object value)
		{
			multilinkPolicy.Remove(cacheLocator, value);
		}
		
		/// <summary>
		/// Not supported: it builds a message from the sNotImplemented text, filling in this
		/// object's runtime type name and "CopyTo", and throws NotImplementedException. Callers
		/// that copy an IList into an array, such as the ArrayList copy constructor, cannot be
		/// given this adapter.
		/// </summary>
		public void CopyTo(System.Array arr, int index)
		{
			string format = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldCommonConst), "Elrevia.Eco.Internal.BoldCommonConst:sNotImplemented");
			object[] args = new object[2];
			args[0] = ((System.Reflection.MemberInfo) this.GetType()).Name;
			args[1] = "CopyTo";
			throw new System.NotImplementedException(Elrevia.Eco.Internal.Units.BoldUtils.Format(format, args));
		}
		
		public void RemoveAt(int index)
		{
			multilinkPolicy.RemoveAt(cacheLocator, index);
		}
		
		/// <summary>
		/// Both IsFixedSize and IsReadOnly are false, so callers may add, insert and remove;
		/// whether the change succeeds is decided by the policy.
		/// </summary>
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
				return false;
			}
		}
		
		public object this[int index]
		{
			get
			{
				return multilinkPolicy.GetItem(cacheLocator, index);
			}
			set
			{
				multilinkPolicy.SetItem(cacheLocator, index, value);
			}
		}
		
		public int Count
		{
			get
			{
				return multilinkPolicy.GetCount(cacheLocator);
			}
		}
		
		/// <summary>
		/// Not supported, like CopyTo: reading it throws NotImplementedException naming
		/// get_SyncRoot, so callers must not lock on this collection's SyncRoot.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				string format = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldCommonConst), "Elrevia.Eco.Internal.BoldCommonConst:sNotImplemented");
				object[] args = new object[2];
				args[0] = ((System.Reflection.MemberInfo) this.GetType()).Name;
				args[1] = "get_SyncRoot";
				throw new System.NotImplementedException(Elrevia.Eco.Internal.Units.BoldUtils.Format(format, args));
			}
		}
		
		/// <summary>
		/// Reports that access is not synchronized; the adapter does no locking of its own.
		/// </summary>
		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// The members from here to the end of the class forward to TObjectHelper, passing either
		/// this instance or the class reference given as Self.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		
		public class AdapterHandle : ClassReference {}

		[return:TAliasTypeAttribute(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		
		[TMethodAttribute((uint) 4)]
		public static string ClassName(FrontsideMultilinkAdapter.AdapterHandle Self)
		{
			return TObjectHelper.ClassName((ClassReference) Self);
		}
		
		[TMethodAttribute((uint) 4)]
		public static bool ClassNameIs(FrontsideMultilinkAdapter.AdapterHandle Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs((ClassReference) Self, Name);
		}
		
		[return:TAliasTypeAttribute(typeof(ClassReference))]
		[TMethodAttribute((uint) 4)]
		public static ClassReference ClassParent(FrontsideMultilinkAdapter.AdapterHandle Self)
		{
			return TObjectHelper.ClassParent((ClassReference) Self);
		}
		
		[TMethodAttribute((uint) 4)]
		public static System.Type ClassInfo(FrontsideMultilinkAdapter.AdapterHandle Self)
		{
			return TObjectHelper.ClassInfo((ClassReference) Self);
		}
		
		[TMethodAttribute((uint) 4)]
		public static bool InheritsFrom(FrontsideMultilinkAdapter.AdapterHandle Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom((ClassReference) Self, AClass);
		}
		
		[TMethodAttribute((uint) 4)]
		public static System.Reflection.MemberInfo MethodAddress(FrontsideMultilinkAdapter.AdapterHandle Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress((ClassReference) Self, AName);
		}
		
		[TMethodAttribute((uint) 4)]
		public static string MethodName(FrontsideMultilinkAdapter.AdapterHandle Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName((ClassReference) Self, ACode);
		}
		
		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		
		/// <summary>
		/// Forces the static constructor of the FrontsidePolicy unit type to run before this class
		/// is first used; every class in this file repeats this step.
		/// </summary>
		static FrontsideMultilinkAdapter()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.FrontsidePolicy).TypeHandle);
		}
	}
	
	internal partial class AdapterEnumerator : System.Collections.IEnumerator
	{
		/// <summary>
		/// The adapter being walked; its Count is read again on each MoveNext and each Current.
		/// </summary>
		internal FrontsideMultilinkAdapter adapter;
		/// <summary>
		/// Index of the current item; -1 means before the first item, which is both the starting
		/// state and the state after Reset.
		/// </summary>
		internal int position;
		
		public AdapterEnumerator(FrontsideMultilinkAdapter Adapter)
		{
			adapter = Adapter;
			position = -1;
		}
		
		/// <summary>
		/// Checks both ends before reading: position -1 gives the "before first element" error, and
		/// a position past Count - 1 gives the "after last element" error. That second case can
		/// only come about if the list shrank after the last MoveNext.
		/// </summary>
		public object Current
		{
			get
			{
				if (position < 0)
				{
					throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sEnumeratorIsPositionedBeforeFirstElement"));
				}
				if (position > adapter.Count - 1)
				{
					throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sEnumeratorIsPositionedAfterLastElement"));
				}
				return adapter[position];
			}
		}
		
		/// <summary>
		/// Advances only while a next index exists. With Count 3 the position goes -1, 0, 1, 2 and
		/// the fourth call returns false with position left at 2. An empty list returns false at
		/// once, because -1 &lt; -1 fails. There is no version check, so changes to the list during
		/// enumeration are not reported.
		/// </summary>
		public bool MoveNext()
		{
			bool result;
			if (position < adapter.Count - 1)
			{
				position++;
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
		
		public void Reset()
		{
			position = -1;
		}
		
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		
		public class AdapterEnumeratorCreator : ClassReference {}

		[return:TAliasTypeAttribute(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		
		[TMethodAttribute((uint) 4)]
		public static string ClassName(AdapterEnumerator.AdapterEnumeratorCreator Self)
		{
			return TObjectHelper.ClassName((ClassReference) Self);
		}
		
		[TMethodAttribute((uint) 4)]
		public static bool ClassNameIs(AdapterEnumerator.AdapterEnumeratorCreator Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs((ClassReference) Self, Name);
		}
		
		[return:TAliasTypeAttribute(typeof(ClassReference))]
		[TMethodAttribute((uint) 4)]
		public static ClassReference ClassParent(AdapterEnumerator.AdapterEnumeratorCreator Self)
		{
			return TObjectHelper.ClassParent((ClassReference) Self);
		}
		
		[TMethodAttribute((uint) 4)]
		public static System.Type ClassInfo(AdapterEnumerator.AdapterEnumeratorCreator Self)
		{
			return TObjectHelper.ClassInfo((ClassReference) Self);
		}
		
		[TMethodAttribute((uint) 4)]
		public static bool InheritsFrom(AdapterEnumerator.AdapterEnumeratorCreator Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom((ClassReference) Self, AClass);
		}
		
		[TMethodAttribute((uint) 4)]
		public static System.Reflection.MemberInfo MethodAddress(AdapterEnumerator.AdapterEnumeratorCreator Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress((ClassReference) Self, AName);
		}
		
		[TMethodAttribute((uint) 4)]
		public static string MethodName(AdapterEnumerator.AdapterEnumeratorCreator Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName((ClassReference) Self, ACode);
		}
		
		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		
		static AdapterEnumerator()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.FrontsidePolicy).TypeHandle);
		}
	}
	
	/// <summary>
	/// An association end that cannot be set from this side.
	/// </summary>
	[TUnitNameAttribute(@"Elrevia.Eco.Internal.FrontsidePolicy")]
	public class ToInnerSingleFrontsidePolicy : SingleLinkFrontsidePolicy
	{
		/// <summary>
		/// Always throws InvalidOperationException with the sEndOfLinkObjectIsReadOnly message; no
		/// cache state is changed.
		/// </summary>
		public override void ApplyMemberValue(Elrevia.Eco.Cache.Locator locator, object value)
		{
			throw new System.InvalidOperationException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sEndOfLinkObjectIsReadOnly"));
		}
		
		static ToInnerSingleFrontsidePolicy()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.FrontsidePolicy).TypeHandle);
		}
		
		public ToInnerSingleFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner) : 
				base(assocEnd, owner)
		{
		}
	}
	
	/// <summary>
	/// Base for ends that hold at most one linked object; it provides reading, and subclasses
	/// decide how writing works.
	/// </summary>
	[TUnitNameAttribute(@"Elrevia.Eco.Internal.FrontsidePolicy")]
	public abstract class SingleLinkFrontsidePolicy : LinkFrontsidePolicy
	{
		/// <summary>
		/// Refreshes the cached contents, then reads the stored locator for this member. A stored
		/// locator is cast to DefaultFrontsideLocator and its LoopBack is returned; a null entry
		/// gives null.
		/// </summary>
		public override object RetrieveMemberValue(Elrevia.Eco.Cache.Locator locator)
		{
			object currentValue, result;
			ICache cache = base.GetCache();
			base.EnsureContentsCurrent(locator);
			currentValue = cache.GetCurrentValue(locator, MemberIndex);
			if (currentValue != null)
			{
				result = ((DefaultFrontsideLocator) currentValue).LoopBack;
			}
			else
			{
				result = null;
			}
			return result;
		}
		
		static SingleLinkFrontsidePolicy()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.FrontsidePolicy).TypeHandle);
		}
		
		public SingleLinkFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner) : 
				base(assocEnd, owner)
		{
		}
	}
	
	/// <summary>
	/// A single-valued end whose value can be assigned directly in the cache.
	/// </summary>
	[TUnitNameAttribute(@"Elrevia.Eco.Internal.FrontsidePolicy")]
	public class InnerLinkFrontsidePolicy : SingleLinkFrontsidePolicy
	{
		/// <summary>
		/// Converts the incoming object to a locator and writes it only if it differs from the
		/// cached one, using object.Equals, so assigning the current value does nothing and calls
		/// neither StartModify nor EndModify. If StartModify returns false, the operation name
		/// "ApplyMemberValue" is handed to ThrowException before the write.
		/// </summary>
		public override void ApplyMemberValue(Elrevia.Eco.Cache.Locator locator, object value)
		{
			Elrevia.Eco.Cache.Locator newLocator = base.Owner.Owner.GetLocatorFromFrontendObject(value);
			ICache cache = base.GetCache();
			base.EnsureContentsCurrent(locator);
			if (!object.Equals(newLocator, cache.GetCurrentValue(locator, MemberIndex)))
			{
				if (!base.StartModify(locator))
				{
					base.ThrowException("ApplyMemberValue");
				}
				cache.SetCurrentValue(locator, MemberIndex, newLocator);
				base.EndModify(locator);
			}
		}
		
		static InnerLinkFrontsidePolicy()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.FrontsidePolicy).TypeHandle);
		}
		
		public InnerLinkFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner) : 
				base(assocEnd, owner)
		{
		}
	}
	
	/// <summary>
	/// Adds no behaviour of its own; it takes all link handling from IndirectMultiFrontsidePolicy.
	/// </summary>
	[TUnitNameAttribute(@"Elrevia.Eco.Internal.FrontsidePolicy")]
	public class MultiMultiFrontsidePolicy : IndirectMultiFrontsidePolicy
	{
		static MultiMultiFrontsidePolicy()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.FrontsidePolicy).TypeHandle);
		}
		
		public MultiMultiFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner) : 
				base(assocEnd, owner)
		{
		}
	}
	
	/// <summary>
	/// A multi-valued end whose links are objects of an association class. The target list at
	/// MemberIndex and the link-object list at EndPointingToAssociationClassIndex are parallel:
	/// entry i in one belongs to entry i in the other, and every method here relies on that
	/// pairing.
	/// </summary>
	[TUnitNameAttribute(@"Elrevia.Eco.Internal.FrontsidePolicy")]
	public class IndirectMultiFrontsidePolicy : MultilinkFrontsidePolicy
	{
		/// <summary>
		/// Index of the member that holds the list of link objects for the owning object.
		/// </summary>
		private int associationClassEndIndex;
		private IAssociationEnd associationClassEndHere;
		private IAssociationEnd associationClassEndAway;
		private IClass associationClass;
		/// <summary>
		/// Index, inside the association class, of the end that points back at the owning object;
		/// the order numbers of link objects are kept on this member.
		/// </summary>
		private int hereEndIndex;
		
		/// <summary>
		/// Looks up the policy of the association class through the shared owner, so link objects
		/// are created and renumbered by that class's rules.
		/// </summary>
		protected ClassFrontsidePolicy GetAssociationClassPolicy()
		{
			return base.Owner.Owner.GetClassPolicy(AssociationClass);
		}
		
		protected MemberFrontsidePolicy GetEndPointingHerePolicy()
		{
			return GetAssociationClassPolicy().GetMemberPolicy(EndPointingHereIndex);
		}
		
		protected int EndPointingToAssociationClassIndex
		{
			get
			{
				return associationClassEndIndex;
			}
		}
		
		protected IAssociationEnd AssociationClassEndPointingHere
		{
			get
			{
				return associationClassEndHere;
			}
		}
		
		protected IAssociationEnd AssociationClassEndPointingAway
		{
			get
			{
				return associationClassEndAway;
			}
		}
		
		protected IClass AssociationClass
		{
			get
			{
				return associationClass;
			}
		}
		
		protected int EndPointingHereIndex
		{
			get
			{
				return hereEndIndex;
			}
		}
		
		/// <summary>
		/// Resolves all association-class metadata once, when the policy is built, so later list
		/// operations only read cached fields.
		/// </summary>
		public IndirectMultiFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner) : 
				base(assocEnd, owner)
		{
			associationClassEndIndex = ((IEcoStructuralFeature) assocEnd.EcoAssociationEnd.EndPointingToAssociationClass.EcoAssociationEnd).IndexInAllStructuralFeatures;
			associationClassEndHere = AssociationEnd.EcoAssociationEnd.AssociationClassEndPointingHere;
			associationClassEndAway = AssociationEnd.EcoAssociationEnd.AssociationClassEndPointingAway;
			// The association class is taken as the owner of the end that points here.
			associationClass = (IClass) ((IFeature) associationClassEndHere).Owner;
			hereEndIndex = ((IStructuralFeature) associationClassEndHere).EcoStructuralFeature.IndexInAllStructuralFeatures;
		}
		
		/// <summary>
		/// Does nothing if the target is already linked and returns its existing index, so
		/// duplicates are never added. Otherwise it starts the change on this end, detaches the
		/// target from any previous partner when the opposite end is single-valued, starts the
		/// change on the opposite end, creates the link object, then ends the two changes in
		/// reverse order. The result is read from the cached target list after the link has been
		/// created.
		/// </summary>
		public override int Add(Elrevia.Eco.Cache.Locator locator, object value)
		{
			Elrevia.Eco.Cache.Locator targetLocator = base.Owner.Owner.GetLocatorFromFrontendObject(value);
			// Checks that both objects belong to the same space before any list is read or
			// changed.
			base.Owner.Owner.EnsureSameEcoSpace(locator, targetLocator);
			MemberFrontsidePolicy oppositePolicy = GetOppositeEndPolicy();
			int result;
			Elrevia.Eco.Cache.Locator linkObject;
			System.Collections.IList items;
			ICache cache = base.GetCache();
			base.EnsureContentsCurrent(locator);
			items = (System.Collections.IList) cache.GetCurrentValue(locator, MemberIndex);
			if (!items.Contains(targetLocator))
			{
				if (!base.StartModify(locator))
				{
					base.ThrowException("Add");
				}
				// When the opposite end holds one value, it is cleared first so the target leaves
				// its old association before joining this one.
				if (oppositePolicy is SingleLinkFrontsidePolicy)
				{
					oppositePolicy.ApplyMemberValue(targetLocator, null);
				}
				if (!oppositePolicy.StartModify(targetLocator))
				{
					base.ThrowException("Add");
				}
				linkObject = GetAssociationClassPolicy().CreateNewLinkObject(locator, AssociationClassEndPointingHere, targetLocator, AssociationClassEndPointingAway);
				oppositePolicy.EndModify(targetLocator);
				base.EndModify(locator);
			}
			result = items.IndexOf(targetLocator);
			return result;
		}
		
		/// <summary>
		/// Deletes every link inside one undo transaction, so a failure part-way through rolls back
		/// the links already deleted.
		/// </summary>
		public override void Clear(Elrevia.Eco.Cache.Locator locator)
		{
			Elrevia.Eco.Cache.Locator targetLocator;
			int lastIndex;
			MemberFrontsidePolicy oppositePolicy = GetOppositeEndPolicy();
			Elrevia.Eco.Cache.Locator linkObject;
			System.Collections.IList items;
			ICache cache = base.GetCache();
			base.EnsureContentsCurrent(locator);
			base.Owner.Owner.UndoService.StartTransaction();
			try
			{
				if (!base.StartModify(locator))
				{
					base.ThrowException("Clear");
				}
				items = (System.Collections.IList) cache.GetCurrentValue(locator, MemberIndex);
				System.Collections.IList linkObjects = (System.Collections.IList) cache.GetCurrentValue(locator, EndPointingToAssociationClassIndex);
				// Works from the last entry back to the first so the remaining pairs keep their
				// indexes. The loop ends only as items shrinks, so each Delete must take its pair
				// out of both cached lists.
				while (items.Count > 0)
				{
					lastIndex = items.Count - 1;
					linkObject = (Elrevia.Eco.Cache.Locator) linkObjects[lastIndex];
					targetLocator = (Elrevia.Eco.Cache.Locator) items[lastIndex];
					if (!oppositePolicy.StartModify(targetLocator))
					{
						base.ThrowException("Clear");
					}
					((DefaultFrontsideLocator) linkObject).Delete();
					oppositePolicy.EndModify(targetLocator);
				}
				base.EndModify(locator);
				base.Owner.Owner.UndoService.CommitTransaction();
			}
			catch (System.Exception ex)
			{
				// A thrown non-Exception value arrives wrapped in RuntimeWrappedException; the
				// wrapped value is stored as CurrentException before rollback, and the original
				// exception is rethrown unchanged.
				object exceptionObject = ex is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException) ex).WrappedException : ex;
				Elrevia.Delphi.Units.System.CurrentException = exceptionObject;
				base.Owner.Owner.UndoService.RollbackTransaction();
				throw;
			}
		}
		
		/// <summary>
		/// Adds the target if it is absent, in the same way as Add, or reuses its existing link
		/// object if present, and then moves that link object to index by rewriting order numbers.
		/// </summary>
		public override void Insert(Elrevia.Eco.Cache.Locator locator, int index, object value)
		{
			Elrevia.Eco.Cache.Locator orderedLinkObject;
			Elrevia.Eco.Cache.Locator targetLocator = base.Owner.Owner.GetLocatorFromFrontendObject(value);
			base.Owner.Owner.EnsureSameEcoSpace(locator, targetLocator);
			Elrevia.Eco.Cache.Locator linkObject;
			System.Collections.IList items, linkObjects;
			MemberFrontsidePolicy oppositePolicy = GetOppositeEndPolicy();
			ICache cache = base.GetCache();
			base.EnsureContentsCurrent(locator);
			items = (System.Collections.IList) cache.GetCurrentValue(locator, MemberIndex);
			linkObjects = (System.Collections.IList) cache.GetCurrentValue(locator, EndPointingToAssociationClassIndex);
			if (!items.Contains(targetLocator))
			{
				if (!base.StartModify(locator))
				{
					base.ThrowException("Insert");
				}
				if (oppositePolicy is SingleLinkFrontsidePolicy)
				{
					oppositePolicy.ApplyMemberValue(targetLocator, null);
				}
				if (!oppositePolicy.StartModify(targetLocator))
				{
					base.ThrowException("Insert");
				}
				linkObject = GetAssociationClassPolicy().CreateNewLinkObject(locator, AssociationClassEndPointingHere, targetLocator, AssociationClassEndPointingAway);
				oppositePolicy.EndModify(targetLocator);
				base.EndModify(locator);
			}
			else
			{
				// For a target already in the list, the matching link object is found at the same
				// index in the parallel list.
				linkObject = (Elrevia.Eco.Cache.Locator) linkObjects[items.IndexOf(targetLocator)];
			}
			MemberFrontsidePolicy endPointingHerePolicy = GetEndPointingHerePolicy();
			// Works on a copy, so reordering does not change the cached list while it is being
			// read. If the link object is not in the copy, Remove does nothing and Insert simply
			// adds it. Example: link objects [A, B, C] and C inserted at 0 give [C, A, B], so C
			// becomes order 0, A becomes 1 and B becomes 2. An index greater than the count left
			// after removal makes ArrayList.Insert throw ArgumentOutOfRangeException.
			items = new System.Collections.ArrayList(linkObjects);
			items.Remove(linkObject);
			items.Insert(index, linkObject);
			int count = items.Count;
			for (int orderNo = 0; orderNo < count; orderNo++)
			{
				orderedLinkObject = (Elrevia.Eco.Cache.Locator) items[orderNo];
				// Only link objects whose stored order number differs are rewritten, so the ones
				// already in place get no modify calls.
				if (cache.GetCurrentOrderNo(orderedLinkObject, EndPointingHereIndex) != orderNo)
				{
					endPointingHerePolicy.StartModify(orderedLinkObject);
					cache.SetCurrentOrderNo(orderedLinkObject, EndPointingHereIndex, orderNo);
					endPointingHerePolicy.EndModify(orderedLinkObject);
				}
			}
		}
		
		/// <summary>
		/// Does nothing when the target is not in the list, with no StartModify calls and no
		/// exception.
		/// </summary>
		public override void Remove(Elrevia.Eco.Cache.Locator locator, object value)
		{
			Elrevia.Eco.Cache.Locator targetLocator = base.Owner.Owner.GetLocatorFromFrontendObject(value);
			int itemIndex;
			MemberFrontsidePolicy oppositePolicy = GetOppositeEndPolicy();
			Elrevia.Eco.Cache.Locator linkObject;
			System.Collections.IList items;
			ICache cache = base.GetCache();
			base.EnsureContentsCurrent(locator);
			items = (System.Collections.IList) cache.GetCurrentValue(locator, MemberIndex);
			itemIndex = items.IndexOf(targetLocator);
			if (itemIndex != -1)
			{
				System.Collections.IList linkObjects = (System.Collections.IList) cache.GetCurrentValue(locator, EndPointingToAssociationClassIndex);
				// The index found in the target list selects the link object to delete.
				linkObject = (Elrevia.Eco.Cache.Locator) linkObjects[itemIndex];
				if (!base.StartModify(locator))
				{
					base.ThrowException("Remove");
				}
				if (!oppositePolicy.StartModify(targetLocator))
				{
					base.ThrowException("Remove");
				}
				((DefaultFrontsideLocator) linkObject).Delete();
				oppositePolicy.EndModify(targetLocator);
				base.EndModify(locator);
			}
		}
		
		/// <summary>
		/// An index out of range makes the list indexer throw before any StartModify is called, so
		/// no change has been started.
		/// </summary>
		public override void RemoveAt(Elrevia.Eco.Cache.Locator locator, int index)
		{
			Elrevia.Eco.Cache.Locator targetLocator;
			MemberFrontsidePolicy oppositePolicy = GetOppositeEndPolicy();
			Elrevia.Eco.Cache.Locator linkObject;
			System.Collections.IList items;
			ICache cache = base.GetCache();
			base.EnsureContentsCurrent(locator);
			items = (System.Collections.IList) cache.GetCurrentValue(locator, MemberIndex);
			targetLocator = (Elrevia.Eco.Cache.Locator) items[index];
			System.Collections.IList linkObjects = (System.Collections.IList) cache.GetCurrentValue(locator, EndPointingToAssociationClassIndex);
			linkObject = (Elrevia.Eco.Cache.Locator) linkObjects[index];
			if (!base.StartModify(locator))
			{
				base.ThrowException("RemoveAt");
			}
			if (!oppositePolicy.StartModify(targetLocator))
			{
				base.ThrowException("RemoveAt");
			}
			((DefaultFrontsideLocator) linkObject).Delete();
			oppositePolicy.EndModify(targetLocator);
			base.EndModify(locator);
		}
		
		/// <summary>
		/// Replaces the target at index. A value equal to the current one changes nothing.
		/// Otherwise the old link object is deleted, a link to the new target is created or its
		/// existing link object reused, and that link object is moved to index with the same
		/// renumbering as Insert.
		/// </summary>
		public override void SetItem(Elrevia.Eco.Cache.Locator locator, int index, object value)
		{
			Elrevia.Eco.Cache.Locator orderedLinkObject;
			Elrevia.Eco.Cache.Locator newLocator = base.Owner.Owner.GetLocatorFromFrontendObject(value);
			base.Owner.Owner.EnsureSameEcoSpace(locator, newLocator);
			Elrevia.Eco.Cache.Locator oldLocator, oldLinkObject, newLinkObject;
			System.Collections.IList items, linkObjects;
			ICache cache;
			MemberFrontsidePolicy oppositePolicy = GetOppositeEndPolicy();
			cache = base.GetCache();
			// EnsureContentsCurrent is called here before the cached lists are read.
			base.EnsureContentsCurrent(locator);
			items = (System.Collections.IList) cache.GetCurrentValue(locator, MemberIndex);
			linkObjects = (System.Collections.IList) cache.GetCurrentValue(locator, EndPointingToAssociationClassIndex);
			oldLocator = (Elrevia.Eco.Cache.Locator) items[index];
			oldLinkObject = (Elrevia.Eco.Cache.Locator) linkObjects[index];
			if (!object.Equals(newLocator, oldLocator))
			{
				// As in Add, the new target is first detached from any single-valued partner on
				// the opposite end.
				if (oppositePolicy is SingleLinkFrontsidePolicy)
				{
					oppositePolicy.ApplyMemberValue(newLocator, null);
				}
				// Changes are started on both old and new targets and on this end before the
				// delete, and ended after the new link is in place.
				oppositePolicy.StartModify(oldLocator);
				oppositePolicy.StartModify(newLocator);
				base.StartModify(locator);
				((DefaultFrontsideLocator) oldLinkObject).Delete();
				// items and linkObjects here are the lists read before the delete, so the new
				// target is found in them only if it was already linked at another position.
				if (!items.Contains(newLocator))
				{
					newLinkObject = GetAssociationClassPolicy().CreateNewLinkObject(locator, AssociationClassEndPointingHere, newLocator, AssociationClassEndPointingAway);
				}
				else
				{
					newLinkObject = (Elrevia.Eco.Cache.Locator) linkObjects[items.IndexOf(newLocator)];
				}
				oppositePolicy.EndModify(oldLocator);
				oppositePolicy.EndModify(newLocator);
				base.EndModify(locator);
				MemberFrontsidePolicy endPointingHerePolicy = GetEndPointingHerePolicy();
				// Reorders a copy of the link objects with the new link object at index; the loop
				// below writes only order numbers that differ, as in Insert.
				items = new System.Collections.ArrayList(linkObjects);
				items.Remove(newLinkObject);
				items.Insert(index, newLinkObject);
				int count = items.Count;
				for (int orderNo = 0; orderNo < count; orderNo++)
				{
					orderedLinkObject = (Elrevia.Eco.Cache.Locator) items[orderNo];
					if (cache.GetCurrentOrderNo(orderedLinkObject, EndPointingHereIndex) != orderNo)
					{
						endPointingHerePolicy.StartModify(orderedLinkObject);
						cache.SetCurrentOrderNo(orderedLinkObject, EndPointingHereIndex, orderNo);
						endPointingHerePolicy.EndModify(orderedLinkObject);
					}
				}
			}
		}
		
		static IndirectMultiFrontsidePolicy()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.FrontsidePolicy).TypeHandle);
		}
	}
	
	/// <summary>
	/// Adds no behaviour of its own; it takes all link handling from IndirectMultiFrontsidePolicy.
	/// </summary>
	[TUnitNameAttribute(@"Elrevia.Eco.Internal.FrontsidePolicy")]
	public class IndirectMultiSingleFrontsidePolicy : IndirectMultiFrontsidePolicy
	{
		static IndirectMultiSingleFrontsidePolicy()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.FrontsidePolicy).TypeHandle);
		}
		
		public IndirectMultiSingleFrontsidePolicy(IAssociationEnd assocEnd, ClassFrontsidePolicy owner) : 
				base(assocEnd, owner)
		{
		}
	}
}
