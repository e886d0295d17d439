using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco;
using Elrevia.Eco.Cache;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal {
  /// <summary>
  /// An simple adapter that enables fronded retrievel of the Contents. The only motivation for
  /// it's existence is that List is an IList.
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.FrontsidePolicy")]
  public partial class FrontsideDerivedMultilinkAdapter : IList
  {
    /// <summary>
    /// Holds only the locator and policy; every read computes the derived list again, so results
    /// can change between calls.
    /// </summary>
    Locator locator;
    DerivedMemberFrontsidePolicy derivedPolicy;

    public FrontsideDerivedMultilinkAdapter(Locator locator, DerivedMemberFrontsidePolicy policy)
    {
      this.locator = locator;
      derivedPolicy = policy;
    }

    public int Add(object value)
    {
      throw new InvalidOperationException(BORepresentationConst.sDerivedAssociationIsReadOnly);
    }

    public void Clear()
    {
      throw new InvalidOperationException(BORepresentationConst.sDerivedAssociationIsReadOnly);
    }

    public IEnumerator GetEnumerator()
    {
      // An enumerator over the list current at this call; later changes to the derived value are
      // not seen by it.
      return ((IList)derivedPolicy.GetDerivedValue(locator)).GetEnumerator();
    }

    public bool Contains(object value)
    {
      return
        ((IList)derivedPolicy.GetDerivedValue(locator)).Contains(value);
    }

    public int IndexOf(object value)
    {
      return  ((IList)derivedPolicy.GetDerivedValue(locator)).IndexOf(value);
    }

    public void Insert(int index, object value)
    {
      throw new InvalidOperationException(BORepresentationConst.sDerivedAssociationIsReadOnly);
    }

    public void Remove(object value)
    {
      throw new InvalidOperationException(BORepresentationConst.sDerivedAssociationIsReadOnly);
    }

    public void CopyTo(Array arr,int index) {
      // CopyTo is not supported, so callers that copy through ICollection fail here.
      throw new NotImplementedException(BoldUtils.Format(BoldCommonConst.sNotImplemented,GetType().Name,"CopyTo"));
    }

    public void RemoveAt(int index)
    {
      throw new InvalidOperationException(BORepresentationConst.sDerivedAssociationIsReadOnly);
    }
     
    /// <summary>
    /// Reports false even though every size-changing call throws; IsReadOnly is the flag to check.
    /// </summary>
    public bool IsFixedSize
    {
      get { return false; }
    }
    
    public bool IsReadOnly
    {
      get { return true; }
    }
    
    public object this[int index]
    {
      // Items come straight from the derived list, without any locator conversion.
      get { return ((IList)derivedPolicy.GetDerivedValue(locator))[index]; }
      set { throw new InvalidOperationException(BORepresentationConst.sDerivedAssociationIsReadOnly); }
    }
    
    public int Count {
      get { return ((IList)derivedPolicy.GetDerivedValue(locator)).Count; }
    }
    
    public object SyncRoot {
      // Throws, so this list cannot be used with code that locks on SyncRoot.
      get { throw new NotImplementedException(BoldUtils.Format(BoldCommonConst.sNotImplemented,GetType().Name,"get_SyncRoot")); }
    }

    public bool IsSynchronized {
      get { return false; }
    }

    public void Free()
    {
      TObjectHelper.Free(this);
    }

    public class AdapterClassRef : ClassReference {}

    [return: TAliasType(typeof(ClassReference))]
    public ClassReference ClassType()
    {
        return TObjectHelper.ClassType(this);
    }

    /// <Summary>Tells you the type name of any Delphi class type.</Summary>
    [TMethod(4u)]
    public static string ClassName(AdapterClassRef Self)
    {
        return TObjectHelper.ClassName((ClassReference) Self);
    }

    /// <Summary> returns True if AClass is the same as type of Self, or is parent type of Self</Summary>
    [TMethod(4u)]
    public static bool ClassNameIs(AdapterClassRef Self, [In] string Name)
    {
        return TObjectHelper.ClassNameIs((ClassReference) Self, Name);
    }

    /// <Summary>Parent class of a class. System.TObject objects have a parent class of nilClass. Statically identical to system.#parentof, but requires less memory.</Summary>
    [TMethod(4u)]
    [return: TAliasType(typeof(ClassReference))]
    public static ClassReference ClassParent(AdapterClassRef Self)
    {
        return TObjectHelper.ClassParent((ClassReference) Self);
    }

    /// <Summary>Provides run-time type information for .NET objects.</Summary>
    [TMethod(4u)]
    public static Type ClassInfo(AdapterClassRef Self)
    {
        return TObjectHelper.ClassInfo((ClassReference) Self);
    }

    /// <Summary> Returns True if Self is AClass or an object of class AClass.</Summary>
    [TMethod(4u)]
    public static bool InheritsFrom(AdapterClassRef Self, ClassReference AClass)
    {
        return TObjectHelper.InheritsFrom((ClassReference) Self, AClass);
    }

    /// <Summary>Returns the code address of a named virtual method.</Summary>
    [TMethod(4u)]
    public static MemberInfo MethodAddress(AdapterClassRef Self, [In] string AName)
    {
        return TObjectHelper.MethodAddress((ClassReference) Self, AName);
    }

    /// <Summary>returns the name of the virtual method or dynamic method located at the specified code address.</Summary>
    [TMethod(4u)]
    public static string MethodName(AdapterClassRef Self, MemberInfo ACode)
    {
        return TObjectHelper.MethodName((ClassReference) Self, ACode);
    }

    /// <Summary>Returns the address of the specified field.</Summary>
    public object FieldAddress([In] string AName)
    {
        return TObjectHelper.FieldAddress(this, AName);
    }

    public void Dispatch(ref object Message)
    {
        TObjectHelper.Dispatch(this, ref Message);
    }

    static FrontsideDerivedMultilinkAdapter()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.FrontsidePolicy).TypeHandle);
    }
  }
}
