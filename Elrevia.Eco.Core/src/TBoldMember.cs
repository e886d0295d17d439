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
		
		public class MemberCreator : ClassReference {}

		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			ClassReference Result;
			Result = TObjectHelper.ClassType(this);
			return Result;
		}
		
		[TMethodAttribute(4u)]
		public static string ClassName(MemberCreator Self)
		{
			string Result;
			Result = TObjectHelper.ClassName((ClassReference)(Self));
			return Result;
		}
		
		[TMethodAttribute(4u)]
		public static bool ClassNameIs(MemberCreator Self, [In()] string Name)
		{
			bool Result;
			Result = TObjectHelper.ClassNameIs((ClassReference)(Self), Name);
			return Result;
		}

		[TMethodAttribute(4u)]
		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public static ClassReference ClassParent(MemberCreator Self)
		{
			ClassReference Result;
			Result = TObjectHelper.ClassParent((ClassReference)(Self));
			return Result;
		}
		
		[TMethodAttribute(4u)]
		public static Type ClassInfo(MemberCreator Self)
		{
			Type Result;
			Result = TObjectHelper.ClassInfo((ClassReference)(Self));
			return Result;
		}
		
		[TMethodAttribute(4u)]
		public static bool InheritsFrom(MemberCreator Self, ClassReference AClass)
		{
			bool Result;
			Result = TObjectHelper.InheritsFrom((ClassReference)(Self), AClass);
			return Result;
		}
		
		[TMethodAttribute(4u)]
		public static MemberInfo MethodAddress(MemberCreator Self, [In()] string AName)
		{
			MemberInfo Result;
			Result = TObjectHelper.MethodAddress((ClassReference)(Self), AName);
			return Result;
		}
		
		[TMethodAttribute(4u)]
		public static string MethodName(MemberCreator Self, MemberInfo ACode)
		{
			string Result;
			Result = TObjectHelper.MethodName((ClassReference)(Self), ACode);
			return Result;
		}
		
		public object FieldAddress([In()] string AName)
		{
			object Result;
			Result = TObjectHelper.FieldAddress(this, AName);
			return Result;
		}
		
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		
		static TBoldMember()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystem).TypeHandle);
		}
	}
}
