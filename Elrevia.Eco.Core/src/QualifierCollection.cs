/*
 * Presents a TBoldMemberRTInfoList of qualifiers, with the association end that owns them, as an
 * IQualifierCollection. Count comes straight from the list. Indexing wraps the list entry and the
 * owning role in a new Qualifier2 on each access. The constructor sets both references once. The
 * other members pass object-model queries to TObjectHelper, either for the instance or through a
 * QualifierCollectionFactory class reference.
 */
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
		private TBoldMemberRTInfoList qualifiers;
		/// <summary>
		/// Handed to every Qualifier2 that get_Item creates, so each qualifier carries the role it
		/// belongs to.
		/// </summary>
		private IAssociationEnd owningRole;

		#region Property getters

		public IQualifier get_Item(int Index)
		{
			// A new wrapper is built on each call, so two reads of the same index give distinct
			// objects. Checking Index against the range is left to the underlying list.
			return new Qualifier2(this.qualifiers[Index], this.owningRole);
		}

		public int get_Count()
		{
			// Reports the list's own count, so the collection's size follows the list.
			return this.qualifiers.Count;
		}

		#endregion

		#region Constructors and initializers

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

		/// <summary>
		/// Class-reference type that serves as the Self parameter of the static class-level methods
		/// below.
		/// </summary>
		public class QualifierCollectionFactory : ClassReference {}

		[return: TAliasType(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethod(4u)]
		public static string ClassName(QualifierCollectionFactory Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethod(4u)]
		public static bool ClassNameIs(QualifierCollectionFactory Self,
			[System.Runtime.InteropServices.In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethod(4u)]
		[return: TAliasType(typeof(ClassReference))]
		public static ClassReference ClassParent(QualifierCollectionFactory Self)
		{
			return TObjectHelper.ClassParent(Self);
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
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethod(4u)]
		public static System.Reflection.MemberInfo MethodAddress(
			 QualifierCollectionFactory Self,
			[System.Runtime.InteropServices.In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethod(4u)]
		public static string MethodName(
			 QualifierCollectionFactory Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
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
		/// Runs BoldSystemRT's static constructor before this type is first used.
		/// </summary>
		static QualifierCollection()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldSystemRT).TypeHandle);
		}
	}
}
