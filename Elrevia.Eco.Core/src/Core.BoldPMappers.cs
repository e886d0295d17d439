/*
 * Gives object ids an equality that tolerates an inexact class. Two TInexactId values match when
 * their key definitions, keys and timestamps agree, and when the persistence mappers of their two
 * classes are related by inheritance in either direction. The hash code uses only the key and the
 * timestamp, so ids that differ only by class share a bucket and are settled by Equals. The file
 * also provides an index of object persistence mappers keyed by their expression name.
 */
using System;
using System.Runtime.InteropServices;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal {

  #region TInexactId
  [TUnitNameAttribute("Elrevia.Eco.Internal.BoldPMappers")]
  public partial class TInexactId {
    /// <summary>
    /// Used only by Equals, to find the mapper for each id's ClassId.
    /// </summary>
    private TBoldSystemPersistenceMapper systemMapper;
    private TKeyDefinition keyDefinition;
    private global::Elrevia.Eco.DataRepresentation.ObjectId innerId;
    public TInexactId(global::Elrevia.Eco.DataRepresentation.ObjectId InnerId, TKeyDefinition KeyDefinition, TBoldSystemPersistenceMapper SystemMapper) {
      systemMapper = SystemMapper;
      innerId = InnerId;
      keyDefinition = KeyDefinition;
    }
    /// <summary>
    /// Example: an id of class A and an id of its subclass B, with equal key and timestamp, are
    /// equal because B's mapper BoldIsA A's mapper. Two sibling classes under A are not equal.
    /// </summary>
    public override bool Equals(System.Object obj) {
      TInexactId Other = obj as TInexactId;
      bool result_local = Other != null;
      if (result_local) {
        // object.Equals treats two null key definitions as equal, and one null definition as
        // unequal.
        result_local = object.Equals(Other.KeyDefinition, KeyDefinition);
        if (result_local) {
          // Both keys are cast to object so that the comparison goes through the key's own Equals
          // override.
          result_local = ((object) Other.InnerId.Key).Equals((object) InnerId.Key);
        } 
        if (result_local) {
          result_local = Other.InnerId.Timestamp == InnerId.Timestamp;
        } 
        if (result_local) {
          // The mapper lookups run only after the keys and timestamps already match.
          TBoldObjectPersistenceMapper ThisMapper = systemMapper.ObjectPersistenceMappers[InnerId.ClassId];
          TBoldObjectPersistenceMapper OtherMapper = systemMapper.ObjectPersistenceMappers[Other.InnerId.ClassId];
          result_local = ((ThisMapper.BoldIsA(OtherMapper))||(OtherMapper.BoldIsA(ThisMapper)));
        } 
      } 
      else {
        result_local = false;
      }
      return result_local;
    }
    public override int GetHashCode() {
      // The class id is left out of the hash on purpose: ids that Equals accepts can carry
      // different class ids, and including it would split them into different buckets.
      return ((object) InnerId.Key).GetHashCode() ^ InnerId.Timestamp;
    }
    [System.ComponentModel.Browsable(false)]
    public global::Elrevia.Eco.DataRepresentation.ObjectId InnerId {
      get {
        global::Elrevia.Eco.DataRepresentation.ObjectId result_local = innerId;
        return result_local;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public TKeyDefinition KeyDefinition {
      get {
        return keyDefinition;
      }
    }
    #region object compatibility
    /// <summary>
    /// The members in this region forward to TObjectHelper, as the equivalent members of the other
    /// classes do.
    /// </summary>
    public void Free() {
	TObjectHelper.Free(this);
    }
    public class InexactIdClassRef : ClassReference {}
   [return:TAliasType(typeof(ClassReference))]
    public ClassReference ClassType() {
	return TObjectHelper.ClassType(this);
    }

    [TMethodAttribute(MethodInfoAttribute.miClassMethod)]
    public static System.String ClassName(InexactIdClassRef Self){
      return TObjectHelper.ClassName(Self);
    }
    [TMethodAttribute(MethodInfoAttribute.miClassMethod)]
    public static System.Boolean ClassNameIs(InexactIdClassRef Self, [In] System.String Name){
      return TObjectHelper.ClassNameIs(Self, Name);
    }
    [TMethodAttribute(MethodInfoAttribute.miClassMethod)]
   [return:TAliasType(typeof(ClassReference))]
    public static ClassReference ClassParent(InexactIdClassRef Self){
      return TObjectHelper.ClassParent(Self);
    }
    [TMethodAttribute(MethodInfoAttribute.miClassMethod)]
    public static System.Type ClassInfo(InexactIdClassRef Self){
      return TObjectHelper.ClassInfo(Self);
    }
    [TMethodAttribute(MethodInfoAttribute.miClassMethod)]
    public static System.Boolean InheritsFrom(InexactIdClassRef Self, ClassReference AClass){
      return TObjectHelper.InheritsFrom(Self, AClass);
    }
    [TMethodAttribute(MethodInfoAttribute.miClassMethod)]
    public static System.Reflection.MemberInfo MethodAddress(InexactIdClassRef Self, [In] System.String AName){
      return TObjectHelper.MethodAddress(Self, AName);
    }
    [TMethodAttribute(MethodInfoAttribute.miClassMethod)]
    public static System.String MethodName(InexactIdClassRef Self, System.Reflection.MemberInfo ACode){
      return TObjectHelper.MethodName(Self, ACode);
    }
    public System.Object FieldAddress([In] System.String AName) {
      return TObjectHelper.FieldAddress(this, AName);
    }
    public void Dispatch(ref System.Object Message) {
      TObjectHelper.Dispatch(this, ref Message);
    }
    #endregion object compatibility
  }
  #endregion TInexactId

  #region TBoldObjectMapperIndex
  [TUnitNameAttribute("Elrevia.Eco.Internal.BoldPMappers")]
  public class TBoldObjectMapperIndex : TBoldStringHashIndex {
    /// <summary>
    /// Each mapper is indexed under its ExpressionName, so the index is searched by that string.
    /// </summary>
    protected internal override System.String ItemAsKeyString(System.Object Item) {
      return (Item as TBoldObjectPersistenceMapper).ExpressionName;
    }
  }
  #endregion TBoldObjectMapperIndex
}
