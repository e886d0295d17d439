using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.Reflection;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal {
/// <summary> Implements an item list (a value in the hash with the same hash as the item) </summary>
[Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldIndex")]
public partial class TBoldHashIndexItemEntry {
	internal object ItemValue;
	public TBoldHashIndexItemEntry Next;
	public TBoldHashIndexItemEntry(object Item) {
		ItemValue = Item;
	}
	[System.ComponentModel.Browsable(false)]
	public object Item { get {
			return ItemValue;
		}
	}
	public void Free() {
		TObjectHelper.Free(this);
	}
	public class HashEntrySelf : ClassReference {}
	public ClassReference ClassType() {
		return TObjectHelper.ClassType(this);
	}
	[TMethod(4u)]
	public static string ClassName(HashEntrySelf Self) {
		return TObjectHelper.ClassName((ClassReference)Self);
	}
	[TMethod(4u)]
	public static bool ClassNameIs(HashEntrySelf Self, [System.Runtime.InteropServices.InAttribute()] string Name) {
		return TObjectHelper.ClassNameIs((ClassReference)Self, Name);
	}
	[TMethod(4u)]
	public static ClassReference ClassParent(HashEntrySelf Self) {
		return TObjectHelper.ClassParent((ClassReference)Self);
	}
	[TMethod(4u)]
	public static System.Type ClassInfo(HashEntrySelf Self) {
		return TObjectHelper.ClassInfo((ClassReference)Self);
	}
	[TMethod(4u)]
	public static bool InheritsFrom(HashEntrySelf Self, ClassReference AClass) {
		return TObjectHelper.InheritsFrom((ClassReference)Self, AClass);
	}
	[TMethod(4u)]
	public static System.Reflection.MemberInfo MethodAddress(HashEntrySelf Self, [System.Runtime.InteropServices.InAttribute()] string AName) {
		return TObjectHelper.MethodAddress((ClassReference)Self, AName);
	}
	[TMethod(4u)]
	public static string MethodName(HashEntrySelf Self, System.Reflection.MemberInfo ACode) {
		return TObjectHelper.MethodName((ClassReference)Self, ACode);
	}
	public object FieldAddress([System.Runtime.InteropServices.InAttribute()] string AName) {
		return TObjectHelper.FieldAddress(this, AName);
	}
	public void Dispatch(ref object Message) {
		TObjectHelper.Dispatch(this, ref Message);
	}
}
/// <summary> An abstract class for traversing a list of objects
/// </summary>
[Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldIndex")]
public abstract partial class TBoldIndexTraverser {
	/// <summary> Gets the current item. 
	/// </summary>
	protected internal abstract object GetItem();
	/// <summary> Returns true if we are at the end of the list, which is the only way to detect if the current item is nil (not present). 
	/// </summary>
	protected internal abstract bool GetEol();
	/// <summary> Goes to the next item. 
	/// </summary>
	public abstract void Next();
	/// <summary> Gets the current item 
	/// </summary>
	[System.ComponentModel.Browsable(false)]
	public object Item { get {
			return GetItem();
		}
	}
	/// <summary> Returns true if we are at the end of the list, which is the only way to detect if the current item is nil (not present). 
	/// </summary>
	[System.ComponentModel.Browsable(false)]
	public bool EndOfList { get {
			return GetEol();
		}
	}
	public void Free() {
		TObjectHelper.Free(this);
	}
	public class IndexTraverserFactory : ClassReference {}
	public ClassReference ClassType() {
		return TObjectHelper.ClassType(this);
	}
	[TMethod(4u)]
	public static string ClassName(IndexTraverserFactory Self) {
		return TObjectHelper.ClassName((ClassReference)Self);
	}
	[TMethod(4u)]
	public static bool ClassNameIs(IndexTraverserFactory Self, [System.Runtime.InteropServices.InAttribute()] string Name) {
		return TObjectHelper.ClassNameIs((ClassReference)Self, Name);
	}
	[TMethod(4u)]
	public static ClassReference ClassParent(IndexTraverserFactory Self) {
		return TObjectHelper.ClassParent((ClassReference)Self);
	}
	[TMethod(4u)]
	public static System.Type ClassInfo(IndexTraverserFactory Self) {
		return TObjectHelper.ClassInfo((ClassReference)Self);
	}
	[TMethod(4u)]
	public static bool InheritsFrom(IndexTraverserFactory Self, ClassReference AClass) {
		return TObjectHelper.InheritsFrom((ClassReference)Self, AClass);
	}
	[TMethod(4u)]
	public static System.Reflection.MemberInfo MethodAddress(IndexTraverserFactory Self, [System.Runtime.InteropServices.InAttribute()] string AName) {
		return TObjectHelper.MethodAddress((ClassReference)Self, AName);
	}
	[TMethod(4u)]
	public static string MethodName(IndexTraverserFactory Self, System.Reflection.MemberInfo ACode) {
		return TObjectHelper.MethodName((ClassReference)Self, ACode);
	}
	public object FieldAddress([System.Runtime.InteropServices.InAttribute()] string AName) {
		return TObjectHelper.FieldAddress(this, AName);
	}
	public void Dispatch(ref object Message) {
		TObjectHelper.Dispatch(this, ref Message);
	}
}
/// <summary> An abstract class for implementing indices. The specific subclasses defines the concrete 
/// mechanism of the index
/// </summary>
[Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldIndex")]
public abstract partial class TBoldIndex {
	/// <summary> Gets a random item
	/// </summary>
	protected internal abstract object GetAny();
	/// <summary> Gets the number of individual entries
	/// </summary>
	protected internal abstract int GetCount();
	/// <summary> Returns true if a given object matches a key value
	/// </summary>
	protected internal abstract bool Match(object Key, object Item);
	/// <summary> Fills an index with data from this index. Should only be used for an empty index. 
	/// </summary>
	public abstract void FillEmptyIndex(TBoldIndex BoldIndex);
	/// <summary> Adds an object to the index. Should be made with hash on some value of the object
	/// </summary>
	public abstract void Add(object Item);
	/// <summary> Removes all objects from the index, freeing them when DestroyObjects is set
	/// </summary>
	public abstract void Clear([System.Runtime.InteropServices.DefaultParameterValue(false)] bool DestroyObjects);
	/// <summary> Finds an object in the list
	/// </summary>
	public abstract object Find(object Key);
	/// <summary> Returns true if the indexed value of the object is correct
	/// </summary>
	public abstract bool IsCorrectlyIndexed(object Item);
	/// <summary> Removes an object 
	/// </summary>
	public abstract void Remove(object Item);
	/// <summary> Removes an object which has changed so the indexed value is no longer correct. This means that the index doesn't have the old value in any of its data structures. 
	/// </summary>
	public abstract void RemoveChanged(object Item);
	/// <summary> Flags if the index supports traverser creation
	/// </summary>
	protected internal virtual bool GetSupportsTraverser() {
		return false;
	}
	/// <summary> Flags if the index supports hash entries for nil (null) items
	/// </summary>
	protected internal virtual bool GetSupportsNilItems() {
		return false;
	}
	/// <summary> Signals that the indexed value of an object has changed, and that the object should be checked for
	/// movement to another index position.
	/// </summary>
	public virtual void ItemChanged(object Item) {
		// RemoveChanged runs before Add, so the item is never held twice. An item whose indexed
		// value is still correct is left untouched.
		if (!IsCorrectlyIndexed(Item)) {
			RemoveChanged(Item);
			Add(Item);
		}
	}
	/// <summary> Creates an item traverser. This is used for traversing the items in the hash list one by one.
	/// </summary>
	/// <returns>
	/// Returns null if no traverser creation is supported.
	/// </returns>
	public virtual TBoldIndexTraverser CreateTraverser() {
		return null;
	}
	/// <summary> Returns the number of stored objects
	/// </summary>
	[System.ComponentModel.Browsable(false)]
	public int Count { get {
			return GetCount();
		}
	}
	/// <summary> Gets any random single item in the index
	/// </summary>
	[System.ComponentModel.Browsable(false)]
	public object Any { get {
			return GetAny();
		}
	}
	/// <summary> Flags if the index supports traverser creation
	/// </summary>
	[System.ComponentModel.Browsable(false)]
	public bool SupportsTraverser { get {
			return GetSupportsTraverser();
		}
	}
	/// <summary> Flags if the index supports hash entries for nil (null) items
	/// </summary>
	[System.ComponentModel.Browsable(false)]
	public bool SupportsNilItems { get {
			return GetSupportsNilItems();
		}
	}
	public void Free() {
		TObjectHelper.Free(this);
	}
	public class IndexFactory : ClassReference {}
	public ClassReference ClassType() {
		return TObjectHelper.ClassType(this);
	}
	[TMethod(4u)]
	public static string ClassName(IndexFactory Self) {
		return TObjectHelper.ClassName((ClassReference)Self);
	}
	[TMethod(4u)]
	public static bool ClassNameIs(IndexFactory Self, [System.Runtime.InteropServices.InAttribute()] string Name) {
		return TObjectHelper.ClassNameIs((ClassReference)Self, Name);
	}
	[TMethod(4u)]
	public static ClassReference ClassParent(IndexFactory Self) {
		return TObjectHelper.ClassParent((ClassReference)Self);
	}
	[TMethod(4u)]
	public static System.Type ClassInfo(IndexFactory Self) {
		return TObjectHelper.ClassInfo((ClassReference)Self);
	}
	[TMethod(4u)]
	public static bool InheritsFrom(IndexFactory Self, ClassReference AClass) {
		return TObjectHelper.InheritsFrom((ClassReference)Self, AClass);
	}
	[TMethod(4u)]
	public static System.Reflection.MemberInfo MethodAddress(IndexFactory Self, [System.Runtime.InteropServices.InAttribute()] string AName) {
		return TObjectHelper.MethodAddress((ClassReference)Self, AName);
	}
	[TMethod(4u)]
	public static string MethodName(IndexFactory Self, System.Reflection.MemberInfo ACode) {
		return TObjectHelper.MethodName((ClassReference)Self, ACode);
	}
	public object FieldAddress([System.Runtime.InteropServices.InAttribute()] string AName) {
		return TObjectHelper.FieldAddress(this, AName);
	}
	public void Dispatch(ref object Message) {
		TObjectHelper.Dispatch(this, ref Message);
	}
}
/// <summary> Implements an index that keeps objects in a list; keys are boxed [Cardinal] index positions.
/// Nil items are supported.
/// </summary>
[Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldIndex")]
public class TBoldIntegerIndex : TBoldIndex {
	internal ArrayList Entries;
	internal object ItemAt(int Index) {
		return Entries[Index];
	}
	internal void SetItemAt(int Index, [System.Runtime.InteropServices.InAttribute()] object Item) {
		Entries[Index] = Item;
	}
	protected internal override object GetAny() {
		object tempResult;
		// This returns the item at position 0. It returns null for an empty index, which is
		// indistinguishable from a stored null item.
		if (Count > 0) {
			tempResult = Entries[0];
		}
		else {
			tempResult = null;
		}
		return tempResult;
	}
	protected internal override int GetCount() {
		return Entries.Count;
	}
	protected internal override bool Match(object Key, object Item) {
		// The key must be a boxed uint. Any other boxed type makes the unboxing cast throw
		// InvalidCastException, and so does a boxed int.
		uint tempResult = TBoxedCardinal.UnBox(Key);
		bool tempResult2;
		// Out-of-range positions give false rather than throwing. For example, key 5 with Count 3
		// gives false.
		if (tempResult < Count) {
			tempResult2 = object.Equals(Item, Entries[(int)tempResult]);
		}
		else {
			tempResult2 = false;
		}
		return tempResult2;
	}
	protected internal override bool GetSupportsNilItems() {
		return true;
	}
	public TBoldIntegerIndex() : base() {
		Entries = new ArrayList();
	}
	public override void FillEmptyIndex(TBoldIndex BoldIndex) {
		// Items are copied in position order, so a list-based target keeps the same positions.
		int ItemCount = Count;
		for (int i = 0; i < ItemCount; i++) {
			BoldIndex.Add(this[i]);
		}
	}
	public override void Add(object Item) {
		// Duplicates and null items are accepted.
		Entries.Add(Item);
	}
	public override void Clear([System.Runtime.InteropServices.DefaultParameterValue(false)] bool DestroyObjects) {
		// Each slot is set to null before its item is freed, so the list never refers to an item
		// while it is being freed. Without DestroyObjects, items are only dropped from the list.
		if (DestroyObjects) {
			int ItemCount = Count;
			for (int i = 0; i < ItemCount; i++) {
				object Item = Entries[i];
				Entries[i] = null;
				TObjectHelper.Free(Item);
			}
		}
		Entries.Clear();
	}
	/// <summary>
	/// Positions in this index do not depend on item values, so a changed item never needs to move.
	/// This matches IsCorrectlyIndexed, which always returns true here.
	/// </summary>
	public override void ItemChanged(object Item) {
	}
	public override object Find(object Key) {
		// The key must be a boxed uint, as in Match. A position at or beyond Count returns null,
		// so a null result cannot tell a missing position apart from a stored null item.
		uint tempResult = TBoxedCardinal.UnBox(Key);
		object tempResult2;
		if (tempResult < Count) {
			tempResult2 = Entries[(int)tempResult];
		}
		else {
			tempResult2 = null;
		}
		return tempResult2;
	}
	public override bool IsCorrectlyIndexed(object Item) {
		return true;
	}
	public override void Remove(object Item) {
		// Only the first item equal to Item is removed. If it is absent, nothing happens.
		Entries.Remove(Item);
	}
	public override void RemoveChanged(object Item) {
		Entries.Remove(Item);
	}
	/// <summary> Moves a single item within the index list
	/// </summary>
	public void Move(int CurIndex, int NewIndex) {
		// The item is removed before it is inserted, so NewIndex counts positions in the shortened
		// list. For example, A B C with Move(0, 2) gives B C A. Both indexes must be valid, or
		// ArrayList throws ArgumentOutOfRangeException.
		if (CurIndex != NewIndex) {
			object Item = Entries[CurIndex];
			Entries.RemoveAt(CurIndex);
			Entries.Insert(NewIndex, Item);
		}
	}
	/// <summary> Sorts the index. The compare function determines the internal sort order.
	/// </summary>
	public void Sort(IComparer Compare) {
		// ArrayList.Sort is not stable, so items that compare equal may change their relative
		// order.
		Entries.Sort(Compare);
	}
	/// <summary> Inserts an item at a specific position
	/// </summary>
	public void Insert(int Index, object Item) {
		Entries.Insert(Index, Item);
	}
	/// <summary> Exchanges the order of two items in the list
	/// </summary>
	public void Exchange(int Index1, int Index2) {
		// The same index for both arguments leaves the list unchanged.
		object Item = Entries[Index1];
		Entries[Index1] = Entries[Index2];
		Entries[Index2] = Item;
	}
	/// <summary> Removes an item by its index
	/// </summary>
	public void RemoveByIndex(int Index) {
		Entries.RemoveAt(Index);
	}
	/// <summary> Finds the index position of an item
	/// </summary>
	public int IndexOf(object Item) {
		return Entries.IndexOf(Item);
	}
	[System.Runtime.CompilerServices.IndexerName("Items")]
	[System.ComponentModel.Browsable(false)]
	public object this[int index] { get {
			return ItemAt(index);
		}
		[param: System.Runtime.InteropServices.InAttribute()]
		set {
			SetItemAt(index, value);
		}
	}
}
[Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldPortTemp")]
public class TBoxedCardinal : TBoxed {
	public static object Box(uint Value) {
		return Value;
	}
	public static uint UnBox(object Boxed) {
		// This throws InvalidCastException unless Boxed is a boxed uint, and
		// NullReferenceException when Boxed is null.
		return (uint)Boxed;
	}
	public static Type MetaType() {
		return typeof(UInt32);
	}
}
[Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldPortTemp")]
public partial class TBoxed {
	public static object CreateBoxedFromString(System.Type objectType, string value, bool invariantCulture) {
		MethodInfo methodInfo;
		object result = null;
		Type[] paramTypes;
		// A string value is returned as is, with no parsing.
		if (object.Equals(objectType, typeof(string))) {
			result = value;
		}
		else {
			methodInfo = null;
			// With invariantCulture set, a static Parse(string, IFormatProvider) is tried first
			// with the invariant culture. If the type has one, neither of the fallbacks below
			// runs.
			if (invariantCulture) {
				paramTypes = new Type[] { typeof(string), typeof(IFormatProvider) };
				methodInfo = objectType.GetMethod("Parse", paramTypes);
				if (methodInfo != null) {
					result = methodInfo.Invoke(null, new object[] { value, CultureInfo.InvariantCulture });
				}
			}
			// Otherwise a static Parse(string) is used, and the type's TypeConverter is the last
			// resort. Errors raised inside Parse reach the caller wrapped in
			// TargetInvocationException.
			if (methodInfo == null) {
				paramTypes = new Type[] { typeof(string) };
				methodInfo = objectType.GetMethod("Parse", paramTypes);
				if (methodInfo != null) {
					result = methodInfo.Invoke(null, new object[] { value });
				}
				else {
					result = TypeDescriptor.GetConverter(objectType).ConvertFrom(value);
				}
			}
		}
		return result;
	}
	public static string BoxedAsString(object value, bool invariantCulture) {
		string tempResult;
		if (value is string) {
			tempResult = TBoxedString.UnBox(value);
		}
		else {
			// IFormattable values use the general format (""), with the invariant culture when
			// invariantCulture is set (so 1.5 rather than 1,5) and the current culture otherwise.
			if (value is IFormattable) {
				tempResult = ((IFormattable)value).ToString("", invariantCulture ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture);
			}
			else {
				// A null value throws NullReferenceException here.
				tempResult = value.ToString();
			}
		}
		return tempResult;
	}
	public static object CreateEmpty(System.Type objectType) {
		object tempResult;
		// Arrays get zero elements and strings become "". Any other type needs a public
		// parameterless constructor, or Activator.CreateInstance throws. Value types get their
		// default value.
		if (objectType.IsArray) {
			tempResult = Array.CreateInstance(objectType.GetElementType(), 0);
		}
		else {
			if (object.Equals(objectType, typeof(string))) {
				tempResult = "";
			}
			else {
				tempResult = System.Activator.CreateInstance(objectType);
			}
		}
		return tempResult;
	}
	public void Free() {
		TObjectHelper.Free(this);
	}
	public class BoxedFactory : ClassReference {}
	public ClassReference ClassType() {
		return TObjectHelper.ClassType(this);
	}
	[TMethod(4u)]
	public static string ClassName(BoxedFactory Self) {
		return TObjectHelper.ClassName((ClassReference)Self);
	}
	[TMethod(4u)]
	public static bool ClassNameIs(BoxedFactory Self, [System.Runtime.InteropServices.InAttribute()] string Name) {
		return TObjectHelper.ClassNameIs((ClassReference)Self, Name);
	}
	[TMethod(4u)]
	public static ClassReference ClassParent(BoxedFactory Self) {
		return TObjectHelper.ClassParent((ClassReference)Self);
	}
	[TMethod(4u)]
	public static System.Type ClassInfo(BoxedFactory Self) {
		return TObjectHelper.ClassInfo((ClassReference)Self);
	}
	[TMethod(4u)]
	public static bool InheritsFrom(BoxedFactory Self, ClassReference AClass) {
		return TObjectHelper.InheritsFrom((ClassReference)Self, AClass);
	}
	[TMethod(4u)]
	public static System.Reflection.MemberInfo MethodAddress(BoxedFactory Self, [System.Runtime.InteropServices.InAttribute()] string AName) {
		return TObjectHelper.MethodAddress((ClassReference)Self, AName);
	}
	[TMethod(4u)]
	public static string MethodName(BoxedFactory Self, System.Reflection.MemberInfo ACode) {
		return TObjectHelper.MethodName((ClassReference)Self, ACode);
	}
	public object FieldAddress([System.Runtime.InteropServices.InAttribute()] string AName) {
		return TObjectHelper.FieldAddress(this, AName);
	}
	public void Dispatch(ref object Message) {
		TObjectHelper.Dispatch(this, ref Message);
	}
}
[Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldPortTemp")]
public class TBoxedString : TBoxed {
	public static object Box(string Value) {
		// Null is stored as "", so a boxed string is never null.
		if ((Value == null) || (Value.Length == 0)) {
			Value = "";
		}
		return Value;
	}
	public static string UnBox(object Boxed) {
		// A value that is not a string, including null, gives null rather than throwing.
		return Boxed as string;
	}
	public static Type MetaType() {
		return typeof(String);
	}
}
/// <summary> Traverses the entries of a hash index, bucket by bucket
/// </summary>
[Elrevia.Delphi.TUnitName("Elrevia.Eco.Internal.BoldIndex")]
public class TBoldHashIndexTraverser : TBoldIndexTraverser, System.IDisposable {
	internal TBoldHashIndex HashIndex;
	internal TBoldHashIndexItemEntry CurrentEntry;
	internal TBoldHashIndexItemEntry NextEntry;
	internal int BucketIndex;
	protected internal bool Disposed_;
	internal TBoldHashIndexItemEntry FindNextEntry() {
		TBoldHashIndexItemEntry tempResult = null;
		// Each pass advances BucketIndex first and then reads HashIndex.buckets at that position, so
		// the first call after the constructor sets BucketIndex to -1 reads position 0. The loop
		// stops at the first non-null entry, or once BucketIndex reaches HashIndex.bucketCount - 1, and
		// then returns null.
		while ((tempResult == null) && (BucketIndex < HashIndex.bucketCount - 1)) {
			BucketIndex++;
			tempResult = HashIndex.buckets[BucketIndex];
		}
		return tempResult;
	}
	protected internal override object GetItem() {
		// This throws when CurrentEntry is null, so it is only valid while EndOfList is false.
		return CurrentEntry.Item;
	}
	protected internal override bool GetEol() {
		return CurrentEntry == null;
	}
	/// <summary>
	/// After construction, CurrentEntry already holds the first entry. If there are no entries,
	/// EndOfList is true at once, so callers test EndOfList before reading Item.
	/// </summary>
	public TBoldHashIndexTraverser(TBoldHashIndex HashIndex) : base() {
		this.HashIndex = HashIndex;
		// This is -1 so that the pre-increment in FindNextEntry starts the scan at position 0.
		BucketIndex = -1;
		// NextEntry is primed first, and then Next moves it into CurrentEntry and looks one entry
		// further ahead.
		NextEntry = FindNextEntry();
		Next();
	}
	public virtual void Dispose() {
		// The Disposed_ flag makes HashIndex.ReleaseTraverser run at most once, even if Dispose is called
		// repeatedly.
		if (!Disposed_) {
			HashIndex.ReleaseTraverser();
			Disposed_ = true;
		}
	}
	public override void Next() {
		// The traverser keeps one entry of lookahead: CurrentEntry is what Item returns, and
		// NextEntry is the following one.
		CurrentEntry = NextEntry;
		// The rest of the chain in the current bucket is followed before the scan moves on to the
		// next non-empty bucket. When every bucket is exhausted, NextEntry becomes null, and the
		// following Next makes EndOfList true.
		if ((NextEntry != null) && (NextEntry.Next != null)) {
			NextEntry = NextEntry.Next;
		}
		else {
			NextEntry = FindNextEntry();
		}
	}
}
}
