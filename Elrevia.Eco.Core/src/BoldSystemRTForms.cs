/*
 * Gives the runtime model a qualifier element and a set of ITypeConverter classes that turn boxed
 * values from one type into another. Qualifier2 wraps a structural feature and the association end
 * that owns it. It reads its name and type from that feature, and it bases identity on name plus
 * owning role. The converters move values between platform types and Delphi-style types
 * (ShortString, ByteBool, WordBool, LongBool) or widen and narrow boxed numbers. Each class that
 * has a static constructor uses it to run BoldSystemRT's class constructor before the class is
 * first used.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.UmlRt.Impl;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal {

  internal partial class Qualifier2 : IQualifier, IModelElement {

    /// <summary>
    /// The feature this qualifier stands for. Name and Type_ read from it on every call, with
    /// nothing cached.
    /// </summary>
    private IStructuralFeature structuralFeature;
    /// <summary>
    /// The association end that owns the qualifier. It takes part in identity through IsSame and
    /// GetIsSameHashCode.
    /// </summary>
    private IAssociationEnd owningRole;

    /// <summary>
    /// Two qualifiers count as the same when the object behind Value is a Qualifier2 with an
    /// ordinally equal (case-sensitive) name and an owning role that its own IsSame accepts.
    /// Identity therefore follows owner and name, not reference.
    /// </summary>
    public bool IsSame(IModelElement Value) {

      Qualifier2 Member;
      bool tmpResult = false;
      // If Value is not backed by a Qualifier2, this branch is skipped and the initial false is
      // returned.
      if (BoldBase.ObjectForInterface(Value) is Qualifier2) {
        Member = ((Qualifier2)(BoldBase.ObjectForInterface(Value)));
        // Both parts must hold: the same name on a different association end is a different
        // qualifier. CompareOrdinal returns 0 for two nulls and nonzero for null against text, so
        // a null name matches only another null name.
        if (((System.String.CompareOrdinal(Member.Name, Name) == 0) && (Member.owningRole.IsSame(owningRole)))) {
          tmpResult = true;
        } else {
          tmpResult = false;
        }
      }
      return tmpResult;
    }
    /// <summary>
    /// Combines the owning role's IsSame hash with the name's hash by XOR. Qualifiers that IsSame
    /// treats as equal get equal hashes as long as the role's GetIsSameHashCode agrees with its
    /// IsSame. Name must be non-null here, because GetHashCode on a null string throws.
    /// </summary>
    public int GetIsSameHashCode() {

      return owningRole.GetIsSameHashCode() ^ Name.GetHashCode();
    }
    /// <summary>
    /// Forwarded from the structural feature on each read, so it changes whenever the feature's
    /// name does.
    /// </summary>
    public string Name {
      get {
        return structuralFeature.Name;
      }
    }
    /// <summary>
    /// Qualifiers carry no constraints or tagged values of their own. This property and
    /// TaggedValues return shared empty collections rather than new ones.
    /// </summary>
    public IConstraintCollection Constraints {
      get {
        return TBoldConstraintRTInfoList.Empty;
      }
    }
    public ITaggedValueCollection TaggedValues {
      get {
        return TaggedValueCollectionImpl.Empty;
      }
    }
    /// <summary>
    /// The qualifier's type is simply the type of the wrapped feature.
    /// </summary>
    public IClassifier Type_ {
      get {
        return structuralFeature.Type_;
      }
    }

    /// <summary>
    /// Stores both references as given, with no checks. IsSame and GetIsSameHashCode call into the
    /// owning role, so callers are expected to pass a non-null one.
    /// </summary>
    public Qualifier2 (IStructuralFeature Qualifier, IAssociationEnd OwningRole) {

      structuralFeature = Qualifier;
      owningRole = OwningRole;
    }

    /// <summary>
    /// Hands this instance to TObjectHelper.Free; the class has no release logic of its own.
    /// </summary>
    public void Free() {

      TObjectHelper.Free(this);
    }

    /// <summary>
    /// Class-reference type for Qualifier2. The static helpers below take it as Self, so they
    /// answer questions about the class rather than an instance, each by passing Self straight to
    /// the matching TObjectHelper method.
    /// </summary>
    public class QualifierFactory : ClassReference {}

    /// <summary>
    /// Returns this instance's runtime class as a ClassReference; the attribute marks the return
    /// value with the ClassReference alias type.
    /// </summary>
    [return: TAliasType(typeof(ClassReference))]
    public ClassReference ClassType() {

      return TObjectHelper.ClassType(this);
    }
    [TMethod(0x4)]
    public static string ClassName(QualifierFactory Self) {

      return TObjectHelper.ClassName(Self);
    }
    /// <summary>
    /// Compares Name with the class name of Self by way of TObjectHelper.
    /// </summary>
    [TMethod(0x4)]
    public static bool ClassNameIs(QualifierFactory Self, [In] string Name) {

      return TObjectHelper.ClassNameIs(Self, Name);
    }
    /// <summary>
    /// Returns the parent class reference, again typed through the ClassReference alias.
    /// </summary>
    [TMethod(0x4)]
    [return: TAliasType(typeof(ClassReference))]
    public static ClassReference ClassParent(QualifierFactory Self) {

      return TObjectHelper.ClassParent(Self);
    }
    [TMethod(0x4)]
    public static Type ClassInfo(QualifierFactory Self) {

      return TObjectHelper.ClassInfo(Self);
    }
    [TMethod(0x4)]
    public static bool InheritsFrom(QualifierFactory Self, ClassReference AClass) {

      return TObjectHelper.InheritsFrom(Self, AClass);
    }
    /// <summary>
    /// Looks up a method of the class by name and returns it as MemberInfo; MethodName below maps a
    /// MemberInfo back to its name.
    /// </summary>
    [TMethod(0x4)]
    public static MemberInfo MethodAddress(QualifierFactory Self, [In] string AName) {

      return TObjectHelper.MethodAddress(Self, AName);
    }
    [TMethod(0x4)]
    public static string MethodName(QualifierFactory Self, MemberInfo ACode) {

      return TObjectHelper.MethodName(Self, ACode);
    }

    /// <summary>
    /// Looks up a field of this instance by name. The result is typed object, so callers must know
    /// what kind of value they get back.
    /// </summary>
    public object FieldAddress([In] string AName) {

      return TObjectHelper.FieldAddress(this, AName);
    }

    /// <summary>
    /// Message is passed by ref, so the handler that TObjectHelper chooses can replace it and the
    /// caller sees the change.
    /// </summary>
    public void Dispatch(ref object Message) {

      TObjectHelper.Dispatch(this, ref Message);
    }

    #region static constructor
    /// <summary>
    /// Runs BoldSystemRT's class constructor before Qualifier2 is first used. RunClassConstructor
    /// does nothing if that constructor has already run, so repeated or competing type
    /// initializations are harmless.
    /// </summary>
    static Qualifier2() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSystemRT).TypeHandle);
    }
    #endregion

  }

  internal partial class EmptyTypeConverter : ITypeConverter {

    /// <summary>
    /// Turns a boxed ShortString back into a managed string: the length byte first, then that many
    /// bytes in the system's default encoding, the reverse of StringToShortStringConverter.
    /// </summary>
    public object Convert(object value) {

      // The cast unboxes, so value must be a boxed ShortString. A null or a differently typed box
      // throws here instead of giving an empty string.
      ShortString Member = (ShortString)(value);
      // A ShortString with no buffer has no length byte to read, so it decodes to the empty
      // string.
      if (Member.Data == null || Member.Data.Length == 0)
        return string.Empty;
      // The length byte is clamped to the bytes that follow it. With 256 bytes and Data[0] = 5,
      // bytes 1 to 5 are decoded. With a 4-byte array claiming 200, only the 3 bytes after the
      // length byte are read. Encoding.Default differs between platforms, so non-ASCII bytes may
      // decode differently.
      return System.Text.Encoding.Default.GetString(Member.Data, 1, Math.Min((int)Member.Data[0], Member.Data.Length - 1));
    }

    public void Free() {

      TObjectHelper.Free(this);
    }

    /// <summary>
    /// Class-reference type for EmptyTypeConverter, used as Self by the static helpers that follow,
    /// the same pattern as in Qualifier2.
    /// </summary>
    public class EmptyTypeConverterClassRef : ClassReference {}

    [return: TAliasType(typeof(ClassReference))]
    public ClassReference ClassType() {

      return TObjectHelper.ClassType(this);
    }
    [TMethod(0x4)]
    public static string ClassName(EmptyTypeConverterClassRef Self) {

      return TObjectHelper.ClassName(Self);
    }
    [TMethod(0x4)]
    public static bool ClassNameIs(EmptyTypeConverterClassRef Self, [In] string Name) {

      return TObjectHelper.ClassNameIs(Self, Name);
    }
    [TMethod(0x4)]
    [return: TAliasType(typeof(ClassReference))]
    public static ClassReference ClassParent(EmptyTypeConverterClassRef Self) {

      return TObjectHelper.ClassParent(Self);
    }
    [TMethod(0x4)]
    public static Type ClassInfo(EmptyTypeConverterClassRef Self) {

      return TObjectHelper.ClassInfo(Self);
    }
    [TMethod(0x4)]
    public static bool InheritsFrom(EmptyTypeConverterClassRef Self, ClassReference AClass) {

      return TObjectHelper.InheritsFrom(Self, AClass);
    }
    [TMethod(0x4)]
    public static MemberInfo MethodAddress(EmptyTypeConverterClassRef Self, [In] string AName) {

      return TObjectHelper.MethodAddress(Self, AName);
    }
    [TMethod(0x4)]
    public static string MethodName(EmptyTypeConverterClassRef Self, MemberInfo ACode) {

      return TObjectHelper.MethodName(Self, ACode);
    }

    public object FieldAddress([In] string AName) {

      return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message) {

      TObjectHelper.Dispatch(this, ref Message);
    }

    #region static constructor
    /// <summary>
    /// Makes sure BoldSystemRT's type initialization has run before this converter is first
    /// touched.
    /// </summary>
    static EmptyTypeConverter() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSystemRT).TypeHandle);
    }
    #endregion

  }

  internal partial class StringToShortStringConverter : ITypeConverter {

    /// <summary>
    /// Builds a ShortString in two steps. The text is first written into a 256-byte scratch buffer
    /// with 255 as the limit, then that buffer is assigned into a fresh 256-byte Data array, and
    /// the struct is boxed as the result.
    /// </summary>
    public object Convert(object value) {

      object tmpResult;
      ShortString Member;
      // Member is a local struct, so Data must be given an array before AssignShortString receives
      // it by ref. 256 bytes give room for a length byte plus 255 bytes of text, the layout
      // EmptyTypeConverter reads.
      Member.Data = new Byte[256];
      byte[] Buffer = new byte[256];
      // value as string gives null for a non-string instead of throwing, and that null is what
      // StringToShortString receives.
      Elrevia.Delphi.Units.System.StringToShortString(ref Buffer, 255, value as string);
      Elrevia.Delphi.Units.System.AssignShortString(ref Member.Data, Buffer);
      tmpResult = Member;
      return tmpResult;
    }

    public void Free() {

      TObjectHelper.Free(this);
    }

    /// <summary>
    /// Class-reference type for StringToShortStringConverter, the Self of its static helpers.
    /// </summary>
    public class StringToShortStringConverterClassRef : ClassReference {}

    [return: TAliasType(typeof(ClassReference))]
    public ClassReference ClassType() {

      return TObjectHelper.ClassType(this);
    }
    [TMethod(0x4)]
    public static string ClassName(StringToShortStringConverterClassRef Self) {

      return TObjectHelper.ClassName(Self);
    }
    [TMethod(0x4)]
    public static bool ClassNameIs(StringToShortStringConverterClassRef Self, [In] string Name) {

      return TObjectHelper.ClassNameIs(Self, Name);
    }
    [TMethod(0x4)]
    [return: TAliasType(typeof(ClassReference))]
    public static ClassReference ClassParent(StringToShortStringConverterClassRef Self) {

      return TObjectHelper.ClassParent(Self);
    }
    [TMethod(0x4)]
    public static Type ClassInfo(StringToShortStringConverterClassRef Self) {

      return TObjectHelper.ClassInfo(Self);
    }
    [TMethod(0x4)]
    public static bool InheritsFrom(StringToShortStringConverterClassRef Self, ClassReference AClass) {

      return TObjectHelper.InheritsFrom(Self, AClass);
    }
    [TMethod(0x4)]
    public static MemberInfo MethodAddress(StringToShortStringConverterClassRef Self, [In] string AName) {

      return TObjectHelper.MethodAddress(Self, AName);
    }
    [TMethod(0x4)]
    public static string MethodName(StringToShortStringConverterClassRef Self, MemberInfo ACode) {

      return TObjectHelper.MethodName(Self, ACode);
    }

    public object FieldAddress([In] string AName) {

      return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message) {

      TObjectHelper.Dispatch(this, ref Message);
    }

    #region static constructor
    /// <summary>
    /// Runs BoldSystemRT's class constructor first, as the other converters do.
    /// </summary>
    static StringToShortStringConverter() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSystemRT).TypeHandle);
    }
    #endregion

  }

  internal partial class ByteBoolToBoolConverter : ITypeConverter {

    public object Convert(object value) {

      object tmpResult;
      bool Member;
      // Any nonzero byte counts as true, not only 1 or -1: 2 gives true, 0 gives false. value must
      // be a boxed ByteBool, or the unboxing throws.
      Member = ((sbyte)((ByteBool)(value))) != 0;
      tmpResult = Member;
      return tmpResult;
    }

    public void Free() {

      TObjectHelper.Free(this);
    }

    /// <summary>
    /// Class-reference type for ByteBoolToBoolConverter, used as Self below.
    /// </summary>
    public class ByteBoolToBoolConverterClassRef : ClassReference {}

    [return: TAliasType(typeof(ClassReference))]
    public ClassReference ClassType() {

      return TObjectHelper.ClassType(this);
    }
    [TMethod(0x4)]
    public static string ClassName(ByteBoolToBoolConverterClassRef Self) {

      return TObjectHelper.ClassName(Self);
    }
    [TMethod(0x4)]
    public static bool ClassNameIs(ByteBoolToBoolConverterClassRef Self, [In] string Name) {

      return TObjectHelper.ClassNameIs(Self, Name);
    }
    [TMethod(0x4)]
    [return: TAliasType(typeof(ClassReference))]
    public static ClassReference ClassParent(ByteBoolToBoolConverterClassRef Self) {

      return TObjectHelper.ClassParent(Self);
    }
    [TMethod(0x4)]
    public static Type ClassInfo(ByteBoolToBoolConverterClassRef Self) {

      return TObjectHelper.ClassInfo(Self);
    }
    [TMethod(0x4)]
    public static bool InheritsFrom(ByteBoolToBoolConverterClassRef Self, ClassReference AClass) {

      return TObjectHelper.InheritsFrom(Self, AClass);
    }
    [TMethod(0x4)]
    public static MemberInfo MethodAddress(ByteBoolToBoolConverterClassRef Self, [In] string AName) {

      return TObjectHelper.MethodAddress(Self, AName);
    }
    [TMethod(0x4)]
    public static string MethodName(ByteBoolToBoolConverterClassRef Self, MemberInfo ACode) {

      return TObjectHelper.MethodName(Self, ACode);
    }

    public object FieldAddress([In] string AName) {

      return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message) {

      TObjectHelper.Dispatch(this, ref Message);
    }

    #region static constructor
    /// <summary>
    /// Triggers BoldSystemRT's class constructor before this converter is first used.
    /// </summary>
    static ByteBoolToBoolConverter() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSystemRT).TypeHandle);
    }
    #endregion

  }

  internal partial class BoolToByteBoolConverter : ITypeConverter {

    public object Convert(object value) {

      object tmpResult;
      ByteBool Member;
      // Convert.ToSByte gives 1 for true and 0 for false, and negation turns true into -1, with
      // all bits set. A round trip through ByteBoolToBoolConverter gives back the same bool, since
      // -1 is nonzero.
      Member = ((ByteBool)((sbyte)(-System.Convert.ToSByte(((bool)(value))))));
      tmpResult = Member;
      return tmpResult;
    }

    public void Free() {

      TObjectHelper.Free(this);
    }

    /// <summary>
    /// Class-reference type for BoolToByteBoolConverter, used as Self below.
    /// </summary>
    public class BoolToByteBoolConverterClassRef : ClassReference {}

    [return: TAliasType(typeof(ClassReference))]
    public ClassReference ClassType() {

      return TObjectHelper.ClassType(this);
    }
    [TMethod(0x4)]
    public static string ClassName(BoolToByteBoolConverterClassRef Self) {

      return TObjectHelper.ClassName(Self);
    }
    [TMethod(0x4)]
    public static bool ClassNameIs(BoolToByteBoolConverterClassRef Self, [In] string Name) {

      return TObjectHelper.ClassNameIs(Self, Name);
    }
    [TMethod(0x4)]
    [return: TAliasType(typeof(ClassReference))]
    public static ClassReference ClassParent(BoolToByteBoolConverterClassRef Self) {

      return TObjectHelper.ClassParent(Self);
    }
    [TMethod(0x4)]
    public static Type ClassInfo(BoolToByteBoolConverterClassRef Self) {

      return TObjectHelper.ClassInfo(Self);
    }
    [TMethod(0x4)]
    public static bool InheritsFrom(BoolToByteBoolConverterClassRef Self, ClassReference AClass) {

      return TObjectHelper.InheritsFrom(Self, AClass);
    }
    [TMethod(0x4)]
    public static MemberInfo MethodAddress(BoolToByteBoolConverterClassRef Self, [In] string AName) {

      return TObjectHelper.MethodAddress(Self, AName);
    }
    [TMethod(0x4)]
    public static string MethodName(BoolToByteBoolConverterClassRef Self, MemberInfo ACode) {

      return TObjectHelper.MethodName(Self, ACode);
    }

    public object FieldAddress([In] string AName) {

      return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message) {

      TObjectHelper.Dispatch(this, ref Message);
    }

    #region static constructor
    /// <summary>
    /// Triggers BoldSystemRT's class constructor before this converter is first used.
    /// </summary>
    static BoolToByteBoolConverter() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSystemRT).TypeHandle);
    }
    #endregion

  }

  internal partial class TypeConverter05 : ITypeConverter {

    public object Convert(object value) {

      object tmpResult;
      bool Member;
      // The whole 16-bit value is tested, so 0x0100 gives true even though its low byte is zero;
      // only 0 gives false.
      Member = ((short)((WordBool)(value))) != 0;
      tmpResult = Member;
      return tmpResult;
    }

    public void Free() {

      TObjectHelper.Free(this);
    }

    /// <summary>
    /// Class-reference type for TypeConverter05, the Self of its static helpers.
    /// </summary>
    public class TypeConverter05Factory : ClassReference {}

    [return: TAliasType(typeof(ClassReference))]
    public ClassReference ClassType() {

      return TObjectHelper.ClassType(this);
    }
    [TMethod(0x4)]
    public static string ClassName(TypeConverter05Factory Self) {

      return TObjectHelper.ClassName(Self);
    }
    [TMethod(0x4)]
    public static bool ClassNameIs(TypeConverter05Factory Self, [In] string Name) {

      return TObjectHelper.ClassNameIs(Self, Name);
    }
    [TMethod(0x4)]
    [return: TAliasType(typeof(ClassReference))]
    public static ClassReference ClassParent(TypeConverter05Factory Self) {

      return TObjectHelper.ClassParent(Self);
    }
    [TMethod(0x4)]
    public static Type ClassInfo(TypeConverter05Factory Self) {

      return TObjectHelper.ClassInfo(Self);
    }
    [TMethod(0x4)]
    public static bool InheritsFrom(TypeConverter05Factory Self, ClassReference AClass) {

      return TObjectHelper.InheritsFrom(Self, AClass);
    }
    [TMethod(0x4)]
    public static MemberInfo MethodAddress(TypeConverter05Factory Self, [In] string AName) {

      return TObjectHelper.MethodAddress(Self, AName);
    }
    [TMethod(0x4)]
    public static string MethodName(TypeConverter05Factory Self, MemberInfo ACode) {

      return TObjectHelper.MethodName(Self, ACode);
    }

    public object FieldAddress([In] string AName) {

      return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message) {

      TObjectHelper.Dispatch(this, ref Message);
    }

    #region static constructor
    /// <summary>
    /// Triggers BoldSystemRT's class constructor before this converter is first used.
    /// </summary>
    static TypeConverter05() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSystemRT).TypeHandle);
    }
    #endregion

  }

  internal partial class BoolToWordBoolConverter : ITypeConverter {

    public object Convert(object value) {

      object tmpResult;
      WordBool Member;
      // Convert.ToInt16 gives 1 for true and 0 for false; negation makes true -1 (0xFFFF), which
      // TypeConverter05 reads back as true.
      Member = ((WordBool)((short)(-System.Convert.ToInt16(((bool)(value))))));
      tmpResult = Member;
      return tmpResult;
    }

    public void Free() {

      TObjectHelper.Free(this);
    }

    /// <summary>
    /// Class-reference type for BoolToWordBoolConverter, used as Self below.
    /// </summary>
    public class BoolToWordBoolConverterClassRef : ClassReference {}

    [return: TAliasType(typeof(ClassReference))]
    public ClassReference ClassType() {

      return TObjectHelper.ClassType(this);
    }
    [TMethod(0x4)]
    public static string ClassName(BoolToWordBoolConverterClassRef Self) {

      return TObjectHelper.ClassName(Self);
    }
    [TMethod(0x4)]
    public static bool ClassNameIs(BoolToWordBoolConverterClassRef Self, [In] string Name) {

      return TObjectHelper.ClassNameIs(Self, Name);
    }
    [TMethod(0x4)]
    [return: TAliasType(typeof(ClassReference))]
    public static ClassReference ClassParent(BoolToWordBoolConverterClassRef Self) {

      return TObjectHelper.ClassParent(Self);
    }
    [TMethod(0x4)]
    public static Type ClassInfo(BoolToWordBoolConverterClassRef Self) {

      return TObjectHelper.ClassInfo(Self);
    }
    [TMethod(0x4)]
    public static bool InheritsFrom(BoolToWordBoolConverterClassRef Self, ClassReference AClass) {

      return TObjectHelper.InheritsFrom(Self, AClass);
    }
    [TMethod(0x4)]
    public static MemberInfo MethodAddress(BoolToWordBoolConverterClassRef Self, [In] string AName) {

      return TObjectHelper.MethodAddress(Self, AName);
    }
    [TMethod(0x4)]
    public static string MethodName(BoolToWordBoolConverterClassRef Self, MemberInfo ACode) {

      return TObjectHelper.MethodName(Self, ACode);
    }

    public object FieldAddress([In] string AName) {

      return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message) {

      TObjectHelper.Dispatch(this, ref Message);
    }

    #region static constructor
    /// <summary>
    /// Triggers BoldSystemRT's class constructor before this converter is first used.
    /// </summary>
    static BoolToWordBoolConverter() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSystemRT).TypeHandle);
    }
    #endregion

  }

  internal partial class LongBoolToBoolConverter : ITypeConverter {

    public object Convert(object value) {

      object tmpResult;
      bool Member;
      // The full 32-bit value is tested: 0x10000 gives true although its low 16 bits are zero, and
      // only 0 gives false.
      Member = ((int)((LongBool)(value))) != 0;
      tmpResult = Member;
      return tmpResult;
    }

    public void Free() {

      TObjectHelper.Free(this);
    }

    /// <summary>
    /// Class-reference type for LongBoolToBoolConverter, used as Self below.
    /// </summary>
    public class LongBoolToBoolConverterClassRef : ClassReference {}

    [return: TAliasType(typeof(ClassReference))]
    public ClassReference ClassType() {

      return TObjectHelper.ClassType(this);
    }
    [TMethod(0x4)]
    public static string ClassName(LongBoolToBoolConverterClassRef Self) {

      return TObjectHelper.ClassName(Self);
    }
    [TMethod(0x4)]
    public static bool ClassNameIs(LongBoolToBoolConverterClassRef Self, [In] string Name) {

      return TObjectHelper.ClassNameIs(Self, Name);
    }
    [TMethod(0x4)]
    [return: TAliasType(typeof(ClassReference))]
    public static ClassReference ClassParent(LongBoolToBoolConverterClassRef Self) {

      return TObjectHelper.ClassParent(Self);
    }
    [TMethod(0x4)]
    public static Type ClassInfo(LongBoolToBoolConverterClassRef Self) {

      return TObjectHelper.ClassInfo(Self);
    }
    [TMethod(0x4)]
    public static bool InheritsFrom(LongBoolToBoolConverterClassRef Self, ClassReference AClass) {

      return TObjectHelper.InheritsFrom(Self, AClass);
    }
    [TMethod(0x4)]
    public static MemberInfo MethodAddress(LongBoolToBoolConverterClassRef Self, [In] string AName) {

      return TObjectHelper.MethodAddress(Self, AName);
    }
    [TMethod(0x4)]
    public static string MethodName(LongBoolToBoolConverterClassRef Self, MemberInfo ACode) {

      return TObjectHelper.MethodName(Self, ACode);
    }

    public object FieldAddress([In] string AName) {

      return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message) {

      TObjectHelper.Dispatch(this, ref Message);
    }

    #region static constructor
    /// <summary>
    /// Triggers BoldSystemRT's class constructor before this converter is first used.
    /// </summary>
    static LongBoolToBoolConverter() {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldSystemRT).TypeHandle);
    }
    #endregion

  }

  /// <summary>Turns a boxed bool into a LongBool: false becomes 0 and true -1, as in the byte and word forms.</summary>
  internal partial class TypeConverter08 : ITypeConverter {
    /// <summary>
    /// Round-trips with LongBoolToBoolConverter: true becomes -1, which that converter reads back
    /// as true, and false stays 0.
    /// </summary>
    public object Convert(object value) { return (LongBool)(-System.Convert.ToInt32((bool)(value))); }
  }

  /// <summary>Widens a boxed byte to int.</summary>
  internal partial class TypeConverter09 : ITypeConverter {
    /// <summary>
    /// The inner cast unboxes and needs exactly a boxed byte. A boxed int or short throws
    /// InvalidCastException even when its value would fit; the same holds for each converter below.
    /// </summary>
    public object Convert(object value) { return (int)(byte)(value); }
  }

  /// <summary>Widens a boxed byte to double.</summary>
  internal partial class TypeConverter10 : ITypeConverter {
    public object Convert(object value) { return (double)(byte)(value); }
  }

  /// <summary>Widens a boxed sbyte to int.</summary>
  internal partial class TypeConverter11 : ITypeConverter {
    /// <summary>
    /// The sign is kept: -5 becomes -5, not 251.
    /// </summary>
    public object Convert(object value) { return (int)(sbyte)(value); }
  }

  /// <summary>Widens a boxed sbyte to double.</summary>
  internal partial class TypeConverter12 : ITypeConverter {
    public object Convert(object value) { return (double)(sbyte)(value); }
  }

  /// <summary>Widens a boxed short to int.</summary>
  internal partial class TypeConverter13 : ITypeConverter {
    /// <summary>
    /// Every short value fits in int, so the result is exact, for example -32768 stays -32768.
    /// </summary>
    public object Convert(object value) { return (int)(short)(value); }
  }

  /// <summary>Widens a boxed short to double.</summary>
  internal partial class TypeConverter14 : ITypeConverter {
    public object Convert(object value) { return (double)(short)(value); }
  }

  /// <summary>Widens a boxed ushort to int.</summary>
  internal partial class TypeConverter15 : ITypeConverter {
    /// <summary>
    /// No sign is involved: 65535 stays 65535, never -1.
    /// </summary>
    public object Convert(object value) { return (int)(ushort)(value); }
  }

  /// <summary>Widens a boxed ushort to double.</summary>
  internal partial class TypeConverter16 : ITypeConverter {
    /// <summary>
    /// Every ushort value fits exactly in a double.
    /// </summary>
    public object Convert(object value) { return (double)(ushort)(value); }
  }

  /// <summary>Widens a boxed int to double.</summary>
  internal partial class TypeConverter17 : ITypeConverter {
    /// <summary>
    /// Every int value fits exactly in a double's 53-bit mantissa, so nothing is rounded.
    /// </summary>
    public object Convert(object value) { return (double)(int)(value); }
  }

  /// <summary>Widens a boxed int to long.</summary>
  internal partial class TypeConverter18 : ITypeConverter {
    /// <summary>
    /// Exact for every int; negative values keep their sign.
    /// </summary>
    public object Convert(object value) { return (long)(int)(value); }
  }

  /// <summary>Widens a boxed uint to long.</summary>
  internal partial class TypeConverter19 : ITypeConverter {
    /// <summary>
    /// long holds every uint, so 4294967295 stays 4294967295 and never turns negative.
    /// </summary>
    public object Convert(object value) { return (long)(uint)(value); }
  }

  /// <summary>Widens a boxed uint to double.</summary>
  internal partial class TypeConverter20 : ITypeConverter {
    /// <summary>
    /// Every uint value fits exactly in a double, so 4294967295 stays 4294967295.0.
    /// </summary>
    public object Convert(object value) { return (double)(uint)(value); }
  }

  /// <summary>Widens a boxed long to double.</summary>
  internal partial class TypeConverter21 : ITypeConverter {
    /// <summary>
    /// Values beyond 2^53 in size may round to the nearest double: 9007199254740993 becomes
    /// 9007199254740992.
    /// </summary>
    public object Convert(object value) { return (double)(long)(value); }
  }

  /// <summary>Widens a boxed int to float.</summary>
  internal partial class TypeConverter22 : ITypeConverter {
    /// <summary>
    /// float has a 24-bit mantissa, so ints larger than 2^24 in size may round: 16777217 becomes
    /// 16777216.
    /// </summary>
    public object Convert(object value) { return (float)(int)(value); }
  }

  /// <summary>Widens a boxed float to double.</summary>
  internal partial class TypeConverter23 : ITypeConverter {
    /// <summary>
    /// Every float value is exactly representable as a double, so nothing is lost.
    /// </summary>
    public object Convert(object value) { return (double)(float)(value); }
  }

  /// <summary>Narrows a boxed int to sbyte (assign conversion; unchecked, so out-of-range values wrap).</summary>
  internal partial class TypeConverter24 : ITypeConverter {
    /// <summary>
    /// Only the low 8 bits survive: 200 becomes -56, and 128 becomes -128.
    /// </summary>
    public object Convert(object value) { return (sbyte)(int)(value); }
  }

  /// <summary>Narrows a boxed int to byte (assign conversion; unchecked, so out-of-range values wrap).</summary>
  internal partial class TypeConverter25 : ITypeConverter {
    /// <summary>
    /// Only the low 8 bits survive: 300 becomes 44, and -1 becomes 255.
    /// </summary>
    public object Convert(object value) { return (byte)(int)(value); }
  }

}
