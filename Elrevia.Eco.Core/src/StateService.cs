namespace Elrevia.Eco.Internal
{
	using Elrevia.Delphi;
	using System;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using Elrevia.Eco.Cache;
	using ExistenceState = Elrevia.Eco.Cache.ExistenceState;
	using Elrevia.Eco.DataRepresentation;
	using Elrevia.Eco.Framework;
	using Elrevia.Eco.ObjectRepresentation;
	using Elrevia.Eco.Services;
	using Elrevia.Eco.UmlRt;
	using Elrevia.Eco.Internal.CoreGate;
	using Elrevia.Eco.Internal.Units;
	
	internal sealed partial class StateService : IStateService
	{
		
		private IObjectRepresentationProvider representationProvider;
		
		public bool IsDirty(IObject obj)
		{
			bool Result;
			IDefaultCacheLocatorInternal locator;
			int flag;
			locator = (IDefaultCacheLocatorInternal)(representationProvider.LocatorForIObject(obj));
			if (((TLocatorHelper.GetBoldObject(locator) != null)  && TLocatorHelper.GetBoldObject(locator).BoldDirty))
			{
				flag = 1;
			}
			else
			{
				flag = 0;
			}
			Result = (flag != 0);
			return Result;
		}
		
		public bool IsDirty(IProperty prop)
		{
			bool Result;
			if ((prop.Owner.ContentType == ContentType.Object))
			{
				TBoldObject boldObject = TLocatorHelper.GetBoldObject((IDefaultCacheLocatorInternal)(representationProvider.LocatorForIObject((IObject)(prop.Owner))));
				Result = boldObject.GetMemberDirty(prop.StructuralFeature);
			}
			else
			{
				Result = false;
			}
			return Result;
		}
		
		public bool IsNew(IObject obj)
		{
			TBoldObject boldObject;
			bool Result;
			int flag;
			IDefaultCacheLocatorInternal locator;
			locator = (IDefaultCacheLocatorInternal)(representationProvider.LocatorForIObject(obj));
			boldObject = TLocatorHelper.GetBoldObject(locator);
			if (((boldObject == null)  
						|| ((boldObject.BoldExistenceState != ExistenceState.Existing)  
						|| (boldObject.BoldPersistenceState != PersistenceState.Modified))))
			{
				flag = 0;
			}
			else
			{
				flag = 1;
			}
			Result = (flag != 0);
			return Result;
		}
		
		public StateService(IObjectRepresentationProvider ObjectRepresentationProvider)
		{
			representationProvider = ObjectRepresentationProvider;
		}
		
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		
		public class StateServiceCreator : ClassReference {}

		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			ClassReference Result;
			Result = TObjectHelper.ClassType(this);
			return Result;
		}
		
		[TMethodAttribute(4u)]
		public static string ClassName(StateServiceCreator Self)
		{
			string Result;
			Result = TObjectHelper.ClassName((ClassReference)(Self));
			return Result;
		}
		
		[TMethodAttribute(4u)]
		public static bool ClassNameIs(StateServiceCreator Self, [In()] string Name)
		{
			bool Result;
			Result = TObjectHelper.ClassNameIs((ClassReference)(Self), Name);
			return Result;
		}

		[TMethodAttribute(4u)]
		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public static ClassReference ClassParent(StateServiceCreator Self)
		{
			ClassReference Result;
			Result = TObjectHelper.ClassParent((ClassReference)(Self));
			return Result;
		}
		
		[TMethodAttribute(4u)]
		public static Type ClassInfo(StateServiceCreator Self)
		{
			Type Result;
			Result = TObjectHelper.ClassInfo((ClassReference)(Self));
			return Result;
		}
		
		[TMethodAttribute(4u)]
		public static bool InheritsFrom(StateServiceCreator Self, ClassReference AClass)
		{
			bool Result;
			Result = TObjectHelper.InheritsFrom((ClassReference)(Self), AClass);
			return Result;
		}
		
		[TMethodAttribute(4u)]
		public static MemberInfo MethodAddress(StateServiceCreator Self, [In()] string AName)
		{
			MemberInfo Result;
			Result = TObjectHelper.MethodAddress((ClassReference)(Self), AName);
			return Result;
		}
		
		[TMethodAttribute(4u)]
		public static string MethodName(StateServiceCreator Self, MemberInfo ACode)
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
		
		static StateService()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystem).TypeHandle);
		}
	}
}
