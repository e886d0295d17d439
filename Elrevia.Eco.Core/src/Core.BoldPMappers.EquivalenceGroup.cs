/*
 * Tracks groups in a dependency graph, where each group lists the groups it depends on (subGroups)
 * and the groups that depend on it (dependents). AddDependency keeps both lists in step.
 * Generation gives a group's depth: zero with no subgroups, otherwise one more than its highest
 * subgroup. The depth is computed on first read and then kept, so AddDependency or Merge calls
 * made after a read do not change the value already returned. Merge folds another group into this
 * one by moving that group's edges here and appending its name.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal {

  #region StaticDependencyEquivalenceGroup
  [TUnitNameAttribute("Elrevia.Eco.Internal.BoldPMappers")]
  public partial class StaticDependencyEquivalenceGroup {
    /// <summary>
    /// True only while CalculateGeneration is reading the generations of this group's subgroups.
    /// </summary>
    internal bool isResolving;
    /// <summary>
    /// Holds -1 until CalculateGeneration first runs, from the constructor on; after that it holds
    /// the cached depth.
    /// </summary>
    internal int generation;
    internal ArrayList subGroups;
    internal ArrayList dependents;
    internal bool hasCycles;
    internal System.String groupName;
    /// <summary>
    /// Example: with subgroups of generation 0 and 2, the loop raises generation to 1 and then 3,
    /// so 3 is returned. With no subgroups, _to is -1, the loop is skipped and the result is 0.
    /// </summary>
    internal int CalculateGeneration() {
      int result_local;
      if (generation == -1) {
        isResolving = true;
        // Setting 0 before the loop stops a cycle that leads back here from recursing without end,
        // because a re-entrant call sees a value other than -1 and returns the partial value.
        generation = 0;
        int i = 0;
        int _to = subGroups.Count - 1;
        if (i <= _to) {
          do {
            StaticDependencyEquivalenceGroup SubGroup = (StaticDependencyEquivalenceGroup) subGroups[i];
            if (SubGroup.Generation + 1 > generation) {
              generation = SubGroup.Generation + 1;
            } 
            i += 1;
          } while (!(i == _to + 1));
        } 

        isResolving = false;
      } 
      result_local = generation;
      return result_local;
    }
    public StaticDependencyEquivalenceGroup(System.String GroupName) {
      subGroups = new System.Collections.ArrayList();
      dependents = new System.Collections.ArrayList();
      generation = -1;
      groupName = GroupName;
    }
    /// <summary>
    /// The edge is stored on both groups so that Merge can rewire it starting from either end.
    /// </summary>
    public void AddDependency(StaticDependencyEquivalenceGroup SubGroup) {
      subGroups.Add(SubGroup);
      SubGroup.dependents.Add(this);
    }
    /// <summary>
    /// After the merge, Group's subgroups are subgroups of this group and Group's dependents depend
    /// on this group. Group's own two lists are left as they were.
    /// </summary>
    public void Merge(StaticDependencyEquivalenceGroup Group) {
      groupName += ", " + Group.GroupName;
      System.Collections.IEnumerator E = Group.subGroups.GetEnumerator();
      try {
        while (E.MoveNext()) {
          StaticDependencyEquivalenceGroup OtherGroup = E.Current as StaticDependencyEquivalenceGroup;
          // ArrayList.Remove drops only the first reference to Group, before AddDependency links
          // the subgroup to this group instead.
          OtherGroup.dependents.Remove(Group);
          AddDependency(OtherGroup);
        }
      } finally { if (E is IDisposable) ((IDisposable) E).Dispose();}

      E = Group.dependents.GetEnumerator();
      try {
        while (E.MoveNext()) {
          StaticDependencyEquivalenceGroup OtherGroup = E.Current as StaticDependencyEquivalenceGroup;
          // Each dependent swaps its edge to Group for an edge to this group, and AddDependency
          // also records that dependent in this group's dependents.
          OtherGroup.subGroups.Remove(Group);
          OtherGroup.AddDependency(this);
        }
      } finally { if (E is IDisposable) ((IDisposable) E).Dispose();}

      // Any group that has absorbed another one reports ContainsCycles as true from then on.
      hasCycles = true;
    }
    [System.ComponentModel.Browsable(false)]
    public int Generation {
      get {
        return CalculateGeneration();
      }
    }
    [System.ComponentModel.Browsable(false)]
    public bool ContainsCycles {
      get {
        return hasCycles;
      }
    }
    [System.ComponentModel.Browsable(false)]
    public System.String GroupName {
      get {
        return groupName;
      }
    }
    #region object compatibility
    /// <summary>
    /// The members in this region forward to TObjectHelper with this instance, or with the class
    /// reference, as the subject.
    /// </summary>
    public void Free() {
	TObjectHelper.Free(this);
    }
    public class EquivalenceGroupClassRef : ClassReference {}
   [return:TAliasType(typeof(ClassReference))]
    public ClassReference ClassType() {
	return TObjectHelper.ClassType(this);
    }

    [TMethodAttribute(MethodInfoAttribute.miClassMethod)]
    public static System.String ClassName(EquivalenceGroupClassRef Self){
      return TObjectHelper.ClassName(Self);
    }
    [TMethodAttribute(MethodInfoAttribute.miClassMethod)]
    public static System.Boolean ClassNameIs(EquivalenceGroupClassRef Self, [In] System.String Name){
      return TObjectHelper.ClassNameIs(Self, Name);
    }
    [TMethodAttribute(MethodInfoAttribute.miClassMethod)]
   [return:TAliasType(typeof(ClassReference))]
    public static ClassReference ClassParent(EquivalenceGroupClassRef Self){
      return TObjectHelper.ClassParent(Self);
    }
    [TMethodAttribute(MethodInfoAttribute.miClassMethod)]
    public static System.Type ClassInfo(EquivalenceGroupClassRef Self){
      return TObjectHelper.ClassInfo(Self);
    }
    [TMethodAttribute(MethodInfoAttribute.miClassMethod)]
    public static System.Boolean InheritsFrom(EquivalenceGroupClassRef Self, ClassReference AClass){
      return TObjectHelper.InheritsFrom(Self, AClass);
    }
    [TMethodAttribute(MethodInfoAttribute.miClassMethod)]
    public static System.Reflection.MemberInfo MethodAddress(EquivalenceGroupClassRef Self, [In] System.String AName){
      return TObjectHelper.MethodAddress(Self, AName);
    }
    [TMethodAttribute(MethodInfoAttribute.miClassMethod)]
    public static System.String MethodName(EquivalenceGroupClassRef Self, System.Reflection.MemberInfo ACode){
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
  #endregion StaticDependencyEquivalenceGroup
}
