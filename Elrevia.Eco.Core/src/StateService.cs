/*
 * Answers dirty and new questions about domain objects and their properties. Each object is mapped
 * to its cache locator through the representation provider, and the flags of the TBoldObject
 * behind that locator are read. The provider arrives through the constructor and is the only state
 * the service keeps. The remaining members forward class-reference and runtime queries to
 * TObjectHelper.
 */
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
			// An object with no TBoldObject behind its locator counts as clean. The null test
			// comes first, so BoldDirty is read only on an object that exists.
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
			// Only properties owned by an object are checked. For any other owner content type the
			// answer is false.
			if ((prop.Owner.ContentType == ContentType.Object))
			{
				// The owner is cast to IObject on the strength of the ContentType test above.
				// Dirtiness is kept per structural feature on the owning TBoldObject, so the
				// property's feature is the lookup key.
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
			// The result is true only when the object exists and its persistence state is
			// Modified. A missing TBoldObject, any other existence state or any other persistence
			// state gives false.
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
		
		/// <summary>
		/// The class-reference type taken as Self by the static class methods below.
		/// </summary>
		public class StateServiceCreator : ClassReference {}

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
		public static string ClassName(StateServiceCreator Self)
		{
			return TObjectHelper.ClassName((ClassReference)(Self));
		}
		
		[TMethodAttribute(4u)]
		public static bool ClassNameIs(StateServiceCreator Self, [In()] string Name)
		{
			return TObjectHelper.ClassNameIs((ClassReference)(Self), Name);
		}

		[TMethodAttribute(4u)]
		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public static ClassReference ClassParent(StateServiceCreator Self)
		{
			return TObjectHelper.ClassParent((ClassReference)(Self));
		}
		
		[TMethodAttribute(4u)]
		public static Type ClassInfo(StateServiceCreator Self)
		{
			return TObjectHelper.ClassInfo((ClassReference)(Self));
		}
		
		[TMethodAttribute(4u)]
		public static bool InheritsFrom(StateServiceCreator Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom((ClassReference)(Self), AClass);
		}
		
		[TMethodAttribute(4u)]
		public static MemberInfo MethodAddress(StateServiceCreator Self, [In()] string AName)
		{
			return TObjectHelper.MethodAddress((ClassReference)(Self), AName);
		}
		
		[TMethodAttribute(4u)]
		public static string MethodName(StateServiceCreator Self, MemberInfo ACode)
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
		
		static StateService()
		{
			// Makes BoldSystem's type initializer run before this class is used.
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystem).TypeHandle);
		}
	}
}
