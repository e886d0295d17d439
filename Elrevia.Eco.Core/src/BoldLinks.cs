/*
 * Defines two small holder classes: TBoldSingleLinkContents pairs a cache locator with an integer
 * order number, and TBoldTimeStampHolder carries one integer time stamp that starts at -1. Neither
 * class has logic beyond its constructor. The rest of each class is the same set of runtime-type
 * members, and each of them forwards to TObjectHelper: instance members pass this, and static
 * members pass the class reference given as Self. Each static constructor runs a unit class's
 * static constructor first (BoldLinks for the link holder, BoldSystem for the stamp holder), so
 * that unit's static state is ready before either type is used.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Elrevia.Delphi;
using Elrevia.Delphi.Old;
using Elrevia.Delphi.Units;
using Elrevia.Eco;
using Elrevia.Eco.Cache;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Internal.CoreGate;
using Elrevia.Eco.Internal;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.Ocl;
using Elrevia.Eco.UmlRt;
using System.Reflection;
namespace Elrevia.Eco.Internal
{
	[TUnitNameAttribute("Elrevia.Eco.Internal.BoldLinks")]
	public sealed partial class TBoldSingleLinkContents
	{
		/// <summary>
		/// Order number kept with the link. Only the constructor sets it here, but the field is
		/// public, so any caller can overwrite it later.
		/// </summary>
		public int FOrdernox;
		/// <summary>
		/// Locator of the object at the other end of the single link. It is stored exactly as
		/// passed, so a null locator stays null.
		/// </summary>
		public IDefaultCacheLocatorInternal fLocatorx;
		/// <summary>
		/// Copies both arguments into the fields without checking for null or for range, so a
		/// negative order number is kept as given.
		/// </summary>
		public TBoldSingleLinkContents(IDefaultCacheLocatorInternal Locatorx, int Ordernox)
		{
			fLocatorx = Locatorx;
			FOrdernox = Ordernox;
		}

		/// <summary>
		/// Release is left entirely to TObjectHelper, because this class defines no cleanup of its
		/// own.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		
		/// <summary>
		/// Empty class-reference type used as the Self parameter of the static members below. It
		/// ties those members to this class's metaclass instead of accepting any ClassReference.
		/// </summary>
		public class SingleLinkContentsClassRef : ClassReference {}

		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		/// <summary>
		/// Each static member from here on takes the class reference as Self and returns what the
		/// TObjectHelper member of the same name returns for it.
		/// </summary>
		[TMethodAttribute(4)]
		public static string ClassName(TBoldSingleLinkContents.SingleLinkContentsClassRef Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethodAttribute(4)]
		public static bool ClassNameIs(TBoldSingleLinkContents.SingleLinkContentsClassRef Self, [In]string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethodAttribute(4)]
		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public static ClassReference ClassParent(TBoldSingleLinkContents.SingleLinkContentsClassRef Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethodAttribute(4)]
		public static Type ClassInfo(TBoldSingleLinkContents.SingleLinkContentsClassRef Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethodAttribute(4)]
		public static bool InheritsFrom(TBoldSingleLinkContents.SingleLinkContentsClassRef Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethodAttribute(4)]
		public static MemberInfo MethodAddress(TBoldSingleLinkContents.SingleLinkContentsClassRef Self, [In]string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethodAttribute(4)]
		public static string MethodName(TBoldSingleLinkContents.SingleLinkContentsClassRef Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		/// <summary>
		/// Looks up a field of this instance by name through TObjectHelper.
		/// </summary>
		public object FieldAddress([In]string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		/// <summary>
		/// Message is passed by reference, so a handler reached through TObjectHelper.Dispatch can
		/// replace the caller's object.
		/// </summary>
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		/// <summary>
		/// Forcing the BoldLinks unit constructor to run here means that unit's statics are
		/// initialised even when this class is the first thing touched. Without this call, they
		/// could still be unset on first use.
		/// </summary>
		static TBoldSingleLinkContents()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Units.BoldLinks).TypeHandle);
		}

	}
	[TUnitNameAttribute("Elrevia.Eco.Internal.BoldSystem")]
	public sealed partial class TBoldTimeStampHolder
	{
		/// <summary>
		/// The constructor sets this to -1, so a holder that has never been given a stamp reads -1
		/// instead of 0. Any code that compares stamps has to allow for that starting value.
		/// </summary>
		public int TimeStamp;
		public TBoldTimeStampHolder()
		{
			TimeStamp = -1;
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}
		
		/// <summary>
		/// Class-reference type for the static members of TBoldTimeStampHolder; it plays the same
		/// role as the one in the link holder.
		/// </summary>
		public class TimeStampHolderClassRef : ClassReference {}

		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethodAttribute(4)]
		public static string ClassName(TBoldTimeStampHolder.TimeStampHolderClassRef Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethodAttribute(4)]
		public static bool ClassNameIs(TBoldTimeStampHolder.TimeStampHolderClassRef Self, [In]string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethodAttribute(4)]
		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public static ClassReference ClassParent(TBoldTimeStampHolder.TimeStampHolderClassRef Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethodAttribute(4)]
		public static Type ClassInfo(TBoldTimeStampHolder.TimeStampHolderClassRef Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethodAttribute(4)]
		public static bool InheritsFrom(TBoldTimeStampHolder.TimeStampHolderClassRef Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethodAttribute(4)]
		public static MemberInfo MethodAddress(TBoldTimeStampHolder.TimeStampHolderClassRef Self, [In]string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethodAttribute(4)]
		public static string MethodName(TBoldTimeStampHolder.TimeStampHolderClassRef Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		/// <summary>
		/// Looks up a field of this holder by name through TObjectHelper.
		/// </summary>
		public object FieldAddress([In]string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		/// <summary>
		/// Runs the BoldSystem unit constructor before this type is first used, so that unit's
		/// static state exists.
		/// </summary>
		static TBoldTimeStampHolder()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Units.BoldSystem).TypeHandle);
		}

	}
}
