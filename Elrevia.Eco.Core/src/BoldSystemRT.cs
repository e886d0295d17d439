/*
 * Builds runtime model metadata objects. TBoldMultiplicityAdapter parses a multiplicity string
 * once, through BoldUtils, into fixed lower and upper bounds and flags. TModelElementImpl holds a
 * name, tagged values and a constraint list that is created only when needed. InitFromMoldElement
 * fills it from a TMoldElement by splitting each constraint string at its first '='.
 * TBoldMetaElementList stores elements both by position and by a case-insensitive name, and
 * TBoldConstraintRTInfoList is a typed view over it. Each type's static constructor runs the
 * BoldSystemRT class constructor before the type is used.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.UmlRt.Impl;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal {
    [Elrevia.Delphi.TUnitNameAttribute("Elrevia.Eco.Internal.BoldSystemRT")]
    public partial class TBoldMultiplicityAdapter : Elrevia.Eco.UmlRt.IMultiplicity {
        /// <summary>
        /// The raw string is kept as given, and the four derived fields are computed once in the
        /// constructor. There are no setters, so an adapter never changes after it is built.
        /// </summary>
        string multiplicity;
        int lower;
        int upper;
        bool isUnbounded;
        bool isSingle;
        public int Lower {
            get {
                return lower;
            }
        }
        public int Upper {
            get {
                return upper;
            }
        }
        public bool IsUnbounded {
            get {
                return isUnbounded;
            }
        }
        public bool IsSingle {
            get {
                return isSingle;
            }
        }
        public string Multiplicity {
            get {
                return this.multiplicity;
            }
        }
        public TBoldMultiplicityAdapter(string multiplicity) {
            this.multiplicity = multiplicity;
            lower = Elrevia.Eco.Internal.Units.BoldUtils.GetLowerLimitForMultiplicity(multiplicity);
            upper = Elrevia.Eco.Internal.Units.BoldUtils.GetUpperLimitForMultiplicity(multiplicity);
            // Unbounded is recognised only by an upper limit of exactly int.MaxValue. For example,
            // a string whose upper limit comes back as int.MaxValue gives IsUnbounded true and
            // IsSingle false.
            isUnbounded = (upper == int.MaxValue);
            // IsSingle looks only at the upper bound, so lower bounds of 0 and 1 with an upper
            // bound of 1 both count as single.
            isSingle = (upper == 1);
        }
        public void Free() {
            Elrevia.Delphi.TObjectHelper.Free(this);
        }
        /// <summary>
        /// The static helpers below take this nested class-reference type as Self and forward to
        /// TObjectHelper, so they act on a class reference rather than on an instance.
        /// </summary>
        public class MultiplicityAdapterFactory : ClassReference {}
        [return: Elrevia.Delphi.TAliasTypeAttribute(typeof(Elrevia.Delphi.ClassReference))]public Elrevia.Delphi.ClassReference ClassType() {
            return Elrevia.Delphi.TObjectHelper.ClassType(this);
        }
        [TMethodAttribute(4)]public static string ClassName(MultiplicityAdapterFactory Self) {
            return Elrevia.Delphi.TObjectHelper.ClassName(Self);
        }
        [TMethodAttribute(4)]public static bool ClassNameIs(MultiplicityAdapterFactory Self,[System.Runtime.InteropServices.In] string Name) {
            return Elrevia.Delphi.TObjectHelper.ClassNameIs(Self, Name);
        }
        [TMethodAttribute(4)][return: Elrevia.Delphi.TAliasTypeAttribute(typeof(Elrevia.Delphi.ClassReference))]public static Elrevia.Delphi.ClassReference ClassParent(MultiplicityAdapterFactory Self) {
            return Elrevia.Delphi.TObjectHelper.ClassParent(Self);
        }
        [TMethodAttribute(4)]public static System.Type ClassInfo(MultiplicityAdapterFactory Self) {
            return Elrevia.Delphi.TObjectHelper.ClassInfo(Self);
        }
        [TMethodAttribute(4)]public static bool InheritsFrom(MultiplicityAdapterFactory Self, Elrevia.Delphi.ClassReference AClass) {
            return Elrevia.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
        }
        [TMethodAttribute(4)]public static System.Reflection.MemberInfo MethodAddress(MultiplicityAdapterFactory Self,[System.Runtime.InteropServices.In] string AName) {
            return Elrevia.Delphi.TObjectHelper.MethodAddress(Self, AName);
        }
        [TMethodAttribute(4)]public static string MethodName(MultiplicityAdapterFactory Self, System.Reflection.MemberInfo ACode) {
            return Elrevia.Delphi.TObjectHelper.MethodName(Self, ACode);
        }
        public object FieldAddress([System.Runtime.InteropServices.In] string AName) {
            return Elrevia.Delphi.TObjectHelper.FieldAddress(this, AName);
        }
        public void Dispatch(ref object Message) {
            Elrevia.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }
        /// <summary>
        /// RunClassConstructor runs the BoldSystemRT type initializer at most once, so whichever of
        /// these types is touched first triggers it.
        /// </summary>
        static TBoldMultiplicityAdapter() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSystemRT).TypeHandle);
        }
    }


    [Elrevia.Delphi.TUnitNameAttribute("Elrevia.Eco.Internal.BoldSystemRT")]
    public class TModelElementImpl : TBoldFlaggedObject, Elrevia.Eco.UmlRt.IModelElement {
        string name;
        /// <summary>
        /// Stays null until the first AddConstraint, so elements without constraints never allocate
        /// a list.
        /// </summary>
        TBoldConstraintRTInfoList constraints;
        Elrevia.Eco.UmlRt.ITaggedValueCollection taggedValues;
        public Elrevia.Eco.UmlRt.IConstraintCollection Constraints {
            get {
                Elrevia.Eco.UmlRt.IConstraintCollection result;
                // When no list exists yet, the shared Empty instance is returned so callers never
                // receive null. That instance is shared by all elements, so nothing may be added
                // to it.
                if (constraints == null) {
                    result = TBoldConstraintRTInfoList.Empty;
                }
                else {
                    result = constraints;
                }
                return result;
            }
        }
        public Elrevia.Eco.UmlRt.ITaggedValueCollection TaggedValues {
            get {
                return taggedValues;
            }
        }
        public bool IsSame(Elrevia.Eco.UmlRt.IModelElement Value) {
            // ObjectForInterface gets the object behind the interface, and object.Equals compares
            // it with this instance. GetIsSameHashCode pairs with this comparison by using the
            // same GetHashCode.
            return object.Equals(this, Elrevia.Eco.Internal.Units.BoldBase.ObjectForInterface(Value));
        }
        public int GetIsSameHashCode() {
            return GetHashCode();
        }
        public string Name {
            get {
                return name;
            }
        }
        /// <summary>
        /// Requires a non-null element. It replaces the tagged values and appends, but never
        /// clears, constraints, so a second call adds duplicates to the list.
        /// </summary>
        protected void InitFromMoldElement(TMoldElement MoldElement, TBoldSystemTypeInfo SystemTypeInfo) {
            int i;
            int last;
            TBoldConstraintRTInfo constraint;
            string constraintName;
            string expression;
            string[] parts;
            char[] separators = new char[1];
            if (MoldElement == null) {
                throw new System.ArgumentNullException();
            }
            taggedValues = MoldElement.GetTaggedValues();
            if (MoldElement.Constraints.Count > 0) {
                separators[0] = '=';
                last = MoldElement.Constraints.Count - 1;
                for (i = 0; i <= last; i++) {
                    // Trim('"') removes every leading and trailing double quote, and Split with a
                    // count of 2 splits only at the first '='. For example, "Limit=a=b" gives the
                    // name "Limit" and the expression "a=b".
                    parts = MoldElement.@Constraints[i].Trim('"').Split(separators, 2);
                    constraintName = parts[0];
                    // Split never returns null, so this check only tells apart input that had an
                    // '=' from input that did not. Without an '=', the whole trimmed string
                    // becomes the name and the expression is empty.
                    if ((parts != null ? parts.Length : 0) == 2) {
                        expression = parts[1];
                    }
                    else {
                        expression = "";
                    }
                    constraint = new TBoldConstraintRTInfo(constraintName, expression, "");
                    AddConstraint(constraint);
                }
            }
        }
        /// <summary>
        /// The element starts with no constraint list and the shared empty tagged-value collection;
        /// InitFromMoldElement fills these later.
        /// </summary>
        protected TModelElementImpl(string ExpressionName) : base() {
            name = ExpressionName;
            constraints = null;
            taggedValues = Elrevia.Eco.UmlRt.Impl.TaggedValueCollectionImpl.Empty;
        }
        /// <summary>
        /// Adding a second constraint with the same name, in any letter case, keeps both in
        /// positional order. Only the later one is found by name lookup.
        /// </summary>
        public void AddConstraint(TBoldConstraintRTInfo Constraint) {
            if (constraints == null) {
                constraints = new TBoldConstraintRTInfoList();
            }
            constraints.Add(Constraint);
        }
        /// <summary>
        /// The list keys its name table on Item.Name, so lookups by ExpressionName and by Name
        /// agree.
        /// </summary>
        [System.ComponentModel.Browsable(false)]public string ExpressionName {
            get {
                return Name;
            }
        }
        static TModelElementImpl() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSystemRT).TypeHandle);
        }
    }


    [Elrevia.Delphi.TUnitNameAttribute("Elrevia.Eco.Internal.BoldSystemRT")]
    public class TBoldConstraintRTInfoList : TBoldMetaElementList, Elrevia.Eco.UmlRt.IConstraintCollection {
        /// <summary>
        /// Created in the static constructor after the unit initializer has run, and then shared as
        /// the empty result for every element.
        /// </summary>
        static Elrevia.Eco.UmlRt.IConstraintCollection emptyInstance;
        /// <summary>
        /// Hides the base indexer so it can return IConstraint. The base Add accepts any
        /// IModelElement, so the cast throws InvalidCastException if a non-constraint element was
        /// stored.
        /// </summary>
        public new Elrevia.Eco.UmlRt.IConstraint this[int Index] {
            get {
                return (Elrevia.Eco.UmlRt.IConstraint) BaseGetItem(Index);
            }
        }
        public new Elrevia.Eco.UmlRt.IConstraint GetItemByName(string Name) {
            // A missing name gives null from the hashtable, and casting null succeeds, so callers
            // get null rather than an exception.
            return (Elrevia.Eco.UmlRt.IConstraint) BaseGetItemByExpressionName(Name);
        }
        static TBoldConstraintRTInfoList() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSystemRT).TypeHandle);
            emptyInstance = new TBoldConstraintRTInfoList();
        }
        [System.ComponentModel.Browsable(false)]public static Elrevia.Eco.UmlRt.IConstraintCollection Empty {
            get {
                return emptyInstance;
            }
        }
        public TBoldConstraintRTInfoList() : base() {
        }
        public new int Count {
            get {
                return base.Count;
            }
        }
    }


    [Elrevia.Delphi.TUnitNameAttribute("Elrevia.Eco.Internal.BoldSystemRT")]
    public partial class TBoldMetaElementList : Elrevia.Eco.UmlRt.IModelElementCollection {
        /// <summary>
        /// The two stores are kept in step only by Add. items holds every entry, and itemsByName
        /// holds the last entry added for each name.
        /// </summary>
        internal System.Collections.ArrayList items;
        internal System.Collections.Hashtable itemsByName;
        public Elrevia.Eco.UmlRt.IModelElement this[int Index] {
            get {
                return (Elrevia.Eco.UmlRt.IModelElement) BaseGetItem(Index);
            }
        }
        public Elrevia.Eco.UmlRt.IModelElement GetItemByName(string Name) {
            return (Elrevia.Eco.UmlRt.IModelElement) BaseGetItemByExpressionName(Name);
        }
        public int Count {
            get {
                // Counts positional entries, so duplicate names are counted more than once.
                return items.Count;
            }
        }
        protected internal object BaseGetItem(int index) {
            // The ArrayList indexer throws ArgumentOutOfRangeException for an index below 0 or at
            // least Count.
            return items[index];
        }
        protected internal object BaseGetItemByExpressionName(string ExpressionName) {
            // The Hashtable indexer returns null for an unknown name and throws
            // ArgumentNullException for a null name.
            return itemsByName[ExpressionName];
        }
        public TBoldMetaElementList() : base() {
            items = new System.Collections.ArrayList();
            // Using the invariant-culture case-insensitive hash provider and comparer together
            // makes "Foo" and "FOO" the same key, independent of the current culture.
            itemsByName = new System.Collections.Hashtable(System.Collections.CaseInsensitiveHashCodeProvider.DefaultInvariant, System.Collections.CaseInsensitiveComparer.DefaultInvariant);
        }
        public void Add(Elrevia.Eco.UmlRt.IModelElement Item) {
            items.Add(Item);
            // Assigning through the indexer overwrites any earlier entry with an equal name
            // instead of throwing, as Hashtable.Add would.
            itemsByName[Item.Name] = Item;
        }
        public void Free() {
            Elrevia.Delphi.TObjectHelper.Free(this);
        }
        public class MetaElementListFactory : ClassReference {}
        [return: Elrevia.Delphi.TAliasTypeAttribute(typeof(Elrevia.Delphi.ClassReference))]public Elrevia.Delphi.ClassReference ClassType() {
            return Elrevia.Delphi.TObjectHelper.ClassType(this);
        }
        [TMethodAttribute(4)]public static string ClassName(MetaElementListFactory Self) {
            return Elrevia.Delphi.TObjectHelper.ClassName(Self);
        }
        [TMethodAttribute(4)]public static bool ClassNameIs(MetaElementListFactory Self,[System.Runtime.InteropServices.In] string Name) {
            return Elrevia.Delphi.TObjectHelper.ClassNameIs(Self, Name);
        }
        [TMethodAttribute(4)][return: Elrevia.Delphi.TAliasTypeAttribute(typeof(Elrevia.Delphi.ClassReference))]public static Elrevia.Delphi.ClassReference ClassParent(MetaElementListFactory Self) {
            return Elrevia.Delphi.TObjectHelper.ClassParent(Self);
        }
        [TMethodAttribute(4)]public static System.Type ClassInfo(MetaElementListFactory Self) {
            return Elrevia.Delphi.TObjectHelper.ClassInfo(Self);
        }
        [TMethodAttribute(4)]public static bool InheritsFrom(MetaElementListFactory Self, Elrevia.Delphi.ClassReference AClass) {
            return Elrevia.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
        }
        [TMethodAttribute(4)]public static System.Reflection.MemberInfo MethodAddress(MetaElementListFactory Self,[System.Runtime.InteropServices.In] string AName) {
            return Elrevia.Delphi.TObjectHelper.MethodAddress(Self, AName);
        }
        [TMethodAttribute(4)]public static string MethodName(MetaElementListFactory Self, System.Reflection.MemberInfo ACode) {
            return Elrevia.Delphi.TObjectHelper.MethodName(Self, ACode);
        }
        public object FieldAddress([System.Runtime.InteropServices.In] string AName) {
            return Elrevia.Delphi.TObjectHelper.FieldAddress(this, AName);
        }
        public void Dispatch(ref object Message) {
            Elrevia.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }
        static TBoldMetaElementList() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSystemRT).TypeHandle);
        }
    }
}
