/*
 * Holds the pieces used to map persistent classes to SQL: type conditions, typed lists of type
 * conditions and of constant columns, constant columns, and key join pairs. A type condition is
 * found by its Value string, because GetHashKey returns that string. A constant column adds a
 * fixed string value and an attribute mapper to an alias-and-column reference. A key join pair
 * reads alias names and key columns from its two keys and appends SQL equality strings to a list
 * the caller supplies. The Free, class-reference and Dispatch members pass straight through to
 * TObjectHelper.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco.Collections;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	#region TTypeCondition
	[TUnitName("Elrevia.Eco.Internal.BoldPMapperElements")]
	public partial class TTypeCondition : IHashBaseElement
	{
			/// <summary>
			/// The condition's value string, which is also its hash key through GetHashKey.
			/// </summary>
			internal string conditionValue;
			internal bool isFinal;
			internal TTypeDiscriminator typeDiscriminator;
			/// <summary>
			/// Stored exactly as passed to the constructor and returned by TopSortedIndex; nothing
			/// in this class computes or changes it.
			/// </summary>
			internal int sortedIndex;
			#region IHashBaseElement Members

			/// <summary>
			/// Returns Value, so conditions with equal value strings produce equal keys in a hash
			/// index, and a null value produces a null key.
			/// </summary>
			public object GetHashKey()
			{
				return Value;
			}

			#endregion
		/// <summary>
		/// Stores the arguments without checking them, so null discriminators or values are
		/// accepted as given.
		/// </summary>
		public TTypeCondition(TTypeDiscriminator TypeDisc, string Value, bool IsFinal, int TopSortedIndex)
		{
			typeDiscriminator = TypeDisc;
			conditionValue = Value;
			isFinal = IsFinal;
			sortedIndex = TopSortedIndex;
		}
	
		#region Properties
		[System.ComponentModel.Browsable(false)]
		public TTypeDiscriminator TypeDisc
		{
			get
			{
				return typeDiscriminator;
			}
		}
	
		[System.ComponentModel.Browsable(false)]
		public string Value
		{
			get
			{
				return conditionValue;
			}
		}
	
		[System.ComponentModel.Browsable(false)]
		public bool IsFinal
		{
			get
			{
				return isFinal;
			}
		}
	
		[System.ComponentModel.Browsable(false)]
		public int TopSortedIndex
		{
			get
			{
				return sortedIndex;
			}
		}
		#endregion
	
		#region Methods
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		
		/// <summary>
		/// Serves as the Self type for the static class-level methods below, so they take a class
		/// reference instead of an instance.
		/// </summary>
		public class TypeConditionClassRef : ClassReference {}

		[return: TAliasType(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		
		/// <summary>
		/// Each static method here passes its class reference straight to the matching
		/// TObjectHelper method.
		/// </summary>
		[TMethod(4u)]
		public static string ClassName(TTypeCondition.TypeConditionClassRef Self)
		{
			return TObjectHelper.ClassName(Self);
		}
		
		[TMethod(4u)]
		public static bool ClassNameIs(TTypeCondition.TypeConditionClassRef Self, [In]string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}
		
		[TMethod(4u)]
		[return: TAliasType(typeof(ClassReference))]
		public static ClassReference ClassParent(TTypeCondition.TypeConditionClassRef Self)
		{
			return TObjectHelper.ClassParent(Self);
		}
		
		[TMethod(4u)]
		public static Type ClassInfo(TTypeCondition.TypeConditionClassRef Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}
		
		[TMethod(4u)]
		public static bool InheritsFrom(TTypeCondition.TypeConditionClassRef Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}
		
		[TMethod(4u)]
		public static System.Reflection.MemberInfo MethodAddress(TTypeCondition.TypeConditionClassRef Self, [In]string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}
		
		[TMethod(4u)]
		public static string MethodName(TTypeCondition.TypeConditionClassRef Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}
		
		public object FieldAddress([In]string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		#endregion
	}

	#endregion

	#region TTypeConditionList
	/// <summary>
	/// Keeps its items in CollectionBase's InternalList, which skips the OnInsert and OnValidate
	/// hooks, so nothing checks items as they are stored. The indexer casts on read, so a stored
	/// item that is not a TTypeCondition fails there and not when it is stored.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldPMapperElements")]
	public class TTypeConditionList : CollectionBase
	{
		#region Properties
		[System.Runtime.CompilerServices.IndexerName("Items")]
		[System.ComponentModel.Browsable(false)]
		public Elrevia.Eco.Internal.TTypeCondition this[int index] 
		{
			get
			{
				return (TTypeCondition)InternalList[index];
			}
			
			[param: In]
			set
			{
				InternalList[index] = value;
			}
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// Appends without a duplicate or null check and, unlike TConstantColumnCollection.Add,
		/// does not return the new position.
		/// </summary>
		public void Add(TTypeCondition Value)
		{
			InternalList.Add(Value);
		}
		#endregion
	}

	#endregion

	#region TConstantColumnCollection
	/// <summary>
	/// Offers only read access by position, so items can enter only through Add.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldPMapperElements")]
	public class TConstantColumnCollection : CollectionBase
	{
		#region Properties
		[System.Runtime.CompilerServices.IndexerName("Items")]
		[System.ComponentModel.Browsable(false)]
		public Elrevia.Eco.Internal.TConstantColumn this[int index] 
		{
			get
			{
				return (TConstantColumn)InternalList[index];
			}
		}
		#endregion
		
		#region Methods
		/// <summary>
		/// Returns the position that the underlying ArrayList assigns, for example 0 for the first
		/// column added.
		/// </summary>
		public int Add(TConstantColumn value)
		{
			return InternalList.Add(value);
		}
		#endregion
	}

	#endregion

	#region TConstantColumn
	/// <summary>
	/// The base class receives the alias and column, and this class adds a fixed value and an
	/// attribute mapper, both stored unchanged.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldPMapperElements")]
	public class TConstantColumn : TColumnReference
	{
			internal string constantValue;
			internal ISingleColumnAttributemapping attributeMapper;
		public TConstantColumn(TAliasDefinition Alias, TBoldSQLColumnDescription Column, string Value, ISingleColumnAttributemapping Mapper) : 
				base(Alias, Column)
		{
			constantValue = Value;
			attributeMapper = Mapper;
		}
	
		#region Properties
		[System.ComponentModel.Browsable(false)]
		public string Value
		{
			get
			{
				return constantValue;
			}
		}
	
		[System.ComponentModel.Browsable(false)]
		public ISingleColumnAttributemapping Mapper
		{
			get
			{
				return attributeMapper;
			}
		}
		#endregion
	}

	#endregion

	#region TKeyJoinPair
	[TUnitName("Elrevia.Eco.Internal.BoldPMapperElements")]
	public partial class TKeyJoinPair
	{
			internal TKeyImplementation firstKey;
			internal TKeyImplementation secondKey;
		public TKeyJoinPair(TKeyImplementation key1, TKeyImplementation key2)
		{
			firstKey = key1;
			secondKey = key2;
		}
	
		#region Methods
		/// <summary>
		/// Pairs key columns by position: it loops over Key1's columns and reads Key2's column at
		/// the same index, so Key2 needs at least as many key columns as Key1. For example, aliases
		/// A (ID, KIND) and B (OID, TYPE) give "A.ID = B.OID" and "A.KIND = B.TYPE". The method
		/// appends to the list and never clears it, and if Key1 has no key columns only the
		/// timestamp step can add anything.
		/// </summary>
		public void GenerateJoinConditions(StringCollection list)
		{
			for (int i = 0; i <= Key1.KeyColumns.Count - 1; i++)
				list.Add(string.Format("{0}.{1} = {2}.{3}", new object[] {Key1.Alias.Name, Key1.KeyColumns[i].Column.SQLName, Key2.Alias.Name, Key2.KeyColumns[i].Column.SQLName}));
			// The start-time equality is added only when both aliases contain the start-time
			// column; if only one does, the join gets no time condition.
			if (Key1.Alias.ContainsStartTime && Key2.Alias.ContainsStartTime)
				list.Add(string.Format("{0}.{1} = {2}.{3}", new object[] {Key1.Alias.Name, BoldPMDefs.TIMESTAMPSTARTCOLUMNNAME, Key2.Alias.Name, BoldPMDefs.TIMESTAMPSTARTCOLUMNNAME}));
		}
		#endregion
	
		#region Properties
		[System.ComponentModel.Browsable(false)]
		public TKeyImplementation Key1
		{
			get
			{
				return firstKey;
			}
		}
	
		[System.ComponentModel.Browsable(false)]
		public TKeyImplementation Key2
		{
			get
			{
				return secondKey;
			}
		}
		#endregion
	
		#region Methods
		/// <summary>
		/// Passes straight to TObjectHelper.Free, like the other TObjectHelper members below.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		
		public class KeyJoinPairClassRef : ClassReference {}

		[return: TAliasType(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		
		[TMethod(4u)]
		public static string ClassName(TKeyJoinPair.KeyJoinPairClassRef Self)
		{
			return TObjectHelper.ClassName(Self);
		}
		
		[TMethod(4u)]
		public static bool ClassNameIs(TKeyJoinPair.KeyJoinPairClassRef Self, [In]string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}
		
		[TMethod(4u)]
		[return: TAliasType(typeof(ClassReference))]
		public static ClassReference ClassParent(TKeyJoinPair.KeyJoinPairClassRef Self)
		{
			return TObjectHelper.ClassParent(Self);
		}
		
		[TMethod(4u)]
		public static Type ClassInfo(TKeyJoinPair.KeyJoinPairClassRef Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}
		
		[TMethod(4u)]
		public static bool InheritsFrom(TKeyJoinPair.KeyJoinPairClassRef Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}
		
		[TMethod(4u)]
		public static System.Reflection.MemberInfo MethodAddress(TKeyJoinPair.KeyJoinPairClassRef Self, [In]string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}
		
		[TMethod(4u)]
		public static string MethodName(TKeyJoinPair.KeyJoinPairClassRef Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}
		
		public object FieldAddress([In]string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		#endregion
	}

	#endregion
}
