/*
 * Decides whether a structural feature's values are kept in undo data. The other members forward
 * TBoldMember's class-reference and runtime queries to TObjectHelper, with static methods taking a
 * MemberCreator as Self.
 */
namespace Elrevia.Eco.Internal
{
	using Elrevia.Delphi;
	using System;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using Elrevia.Eco.Cache;
	using Elrevia.Eco.DataRepresentation;
	using Elrevia.Eco.Framework;
	using Elrevia.Eco.ObjectRepresentation;
	using Elrevia.Eco.Services;
	using Elrevia.Eco.UmlRt;
	using Elrevia.Eco.Internal.Units;
	
	[TUnitNameAttribute("Elrevia.Eco.Internal.BoldSystem")]
	public partial class TBoldMember
	{
		
		/// <summary>
		/// Attributes are always stored. Any other feature is cast to IAssociationEnd, so a
		/// non-attribute feature must be one. It is stored when it is a normal end held in the
		/// object, or an inner link. A normal end that is not stored in the object returns false,
		/// as does any other end kind.
		/// </summary>
		public static bool StoreInUndo(IStructuralFeature StructuralFeature)
		{
			bool Result;
			int flag;
			IAssociationEnd associationEnd;
			if ((StructuralFeature.FeatureType == FeatureType.Attribute))
			{
				Result = true;
			}
			else
			{
				associationEnd = ((IAssociationEnd)(StructuralFeature));
				if ((((associationEnd.AssociationEndKind == AssociationEndKind.Normal)  
								&& associationEnd.EcoAssociationEnd.IsStoredInObject)  
								|| (associationEnd.AssociationEndKind == AssociationEndKind.InnerLink)))
				{
					flag = 1;
				}
				else
				{
					flag = 0;
				}
				Result = (flag != 0);
			}
			return Result;
		}
		
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		
		/// <summary>
		/// The class-reference type taken as Self by the static class methods below.
		/// </summary>
		public class MemberCreator : ClassReference {}

		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		
		/// <summary>
		/// Each static class method casts Self to ClassReference and hands it to the matching
		/// TObjectHelper method.
		/// </summary>
		[TMethodAttribute(4u)]
		public static string ClassName(MemberCreator Self)
		{
			return TObjectHelper.ClassName((ClassReference)(Self));
		}
		
		[TMethodAttribute(4u)]
		public static bool ClassNameIs(MemberCreator Self, [In()] string Name)
		{
			return TObjectHelper.ClassNameIs((ClassReference)(Self), Name);
		}

		[TMethodAttribute(4u)]
		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public static ClassReference ClassParent(MemberCreator Self)
		{
			return TObjectHelper.ClassParent((ClassReference)(Self));
		}
		
		[TMethodAttribute(4u)]
		public static Type ClassInfo(MemberCreator Self)
		{
			return TObjectHelper.ClassInfo((ClassReference)(Self));
		}
		
		[TMethodAttribute(4u)]
		public static bool InheritsFrom(MemberCreator Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom((ClassReference)(Self), AClass);
		}
		
		[TMethodAttribute(4u)]
		public static MemberInfo MethodAddress(MemberCreator Self, [In()] string AName)
		{
			return TObjectHelper.MethodAddress((ClassReference)(Self), AName);
		}
		
		[TMethodAttribute(4u)]
		public static string MethodName(MemberCreator Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName((ClassReference)(Self), ACode);
		}
		
		/// <summary>
		/// FieldAddress and Dispatch pass the instance itself to TObjectHelper.
		/// </summary>
		public object FieldAddress([In()] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		
		static TBoldMember()
		{
			// Makes BoldSystem's type initializer run before this class is used.
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystem).TypeHandle);
		}
	}
}
