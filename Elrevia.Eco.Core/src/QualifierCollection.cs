using Elrevia.Delphi;
using Elrevia.Eco;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.UmlRt;
using System;
using System.Reflection;

namespace Elrevia.Eco.Internal
{
	internal partial class QualifierCollection : IQualifierCollection
	{
		// Interface members over the get_/set_ methods of this class.
		IQualifier IQualifierCollection.this[int Index] { get => get_Item(Index); }
		int IQualifierCollection.Count { get => get_Count(); }
		/// <summary>
		/// Qualifier members are wrapped on demand against the owning association end instead of
		/// being stored as qualifier objects.
		/// </summary>
		private TBoldMemberRTInfoList qualifiers;
		private IAssociationEnd owningRole;

		#region Property getters

		/// <summary>
		/// Creates a new wrapper on each access, so two reads at the same index do not give the
		/// same instance; an index out of range fails in the underlying list.
		/// </summary>
		public IQualifier get_Item(int Index)
		{
			IQualifier result;
			result = new Qualifier2(this.qualifiers[Index], this.owningRole);
			return result;
		}

		public int get_Count()
		{
			int result;
			result = this.qualifiers.Count;
			return result;
		}

		#endregion

		#region Constructors and initializers

		/// <summary>
		/// Both references are kept as given; the count and items follow later changes to the
		/// member list.
		/// </summary>
		public QualifierCollection(TBoldMemberRTInfoList Qualifiers, IAssociationEnd OwningRole)
			: base()
		{
			this.qualifiers = Qualifiers;
			this.owningRole = OwningRole;
		}

		#endregion Constructors and initializers

		#region Methods

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		public class QualifierCollectionFactory : ClassReference {}

		[return: TAliasType(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			ClassReference result;
			result = TObjectHelper.ClassType(this);
			return result;
		}

		[TMethod(4u)]
		public static string ClassName(QualifierCollectionFactory Self)
		{
			string result;
			result = TObjectHelper.ClassName(Self);
			return result;
		}

		[TMethod(4u)]
		public static bool ClassNameIs(QualifierCollectionFactory Self,
			[System.Runtime.InteropServices.In] string Name)
		{
			bool result;
			result = TObjectHelper.ClassNameIs(Self, Name);
			return result;
		}

		[TMethod(4u)]
		[return: TAliasType(typeof(ClassReference))]
		public static ClassReference ClassParent(QualifierCollectionFactory Self)
		{
			ClassReference result;
			result = TObjectHelper.ClassParent(Self);
			return result;
		}

		[TMethod(4u)]
		public static global::System.Type ClassInfo(QualifierCollectionFactory Self)
		{
			global::System.Type result;
			result = TObjectHelper.ClassInfo(Self);
			return result;
		}

		[TMethod(4u)]
		public static bool InheritsFrom(QualifierCollectionFactory Self, ClassReference AClass)
		{
			bool result;
			result = TObjectHelper.InheritsFrom(Self, AClass);
			return result;
		}

		[TMethod(4u)]
		public static System.Reflection.MemberInfo MethodAddress(
			 QualifierCollectionFactory Self,
			[System.Runtime.InteropServices.In] string AName)
		{
			System.Reflection.MemberInfo result;
			result = TObjectHelper.MethodAddress(Self, AName);
			return result;
		}

		[TMethod(4u)]
		public static string MethodName(
			 QualifierCollectionFactory Self, System.Reflection.MemberInfo ACode)
		{
			string result;
			result = TObjectHelper.MethodName(Self, ACode);
			return result;
		}

		public object FieldAddress([System.Runtime.InteropServices.In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		#endregion Methods

		/// <summary>
		/// Forces the unit's class constructor to run first, so unit-level state is set up before
		/// this collection is used.
		/// </summary>
		static QualifierCollection()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}
	}
}
