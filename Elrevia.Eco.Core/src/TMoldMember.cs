/*
 * Abstract base for a model member that belongs to one owning class and reads several of its
 * settings by tag name, such as DerivationOCL, ColumnName and DelayedFetch, through the element's
 * string indexer. Subclasses decide whether the member is derived, reverse derived or effectively
 * persistent, and what its boxed type is. The base combines Derived with DerivationOCL to give
 * ManuallyDerived. The owning class is set through the virtual SetMoldClass, and GetModel reaches
 * the model through that class, so a member must have a class before its model is asked for.
 */
using System;
using System.ComponentModel;
using Elrevia.Eco;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Ocl;
using Elrevia.Eco.Internal;
using Elrevia.Eco.Internal.Units;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal
{
	public abstract class TMoldMember : TMoldElement 
	{
		private TMoldClass moldClass = null;
		private VisibilityKind visibility;
		private int loopbackIndex;
		private ChangeableKind changeability;

		private string ReadDerivationOCL()
		{
			return this["DerivationOCL"];
		}

		private string ReadColumnName()
		{
			return this["ColumnName"];
		}

		protected virtual bool GetMemberExists()
		{
			return true;
		}

		/// <summary>
		/// The base result depends only on the DelayedFetch tag; subclasses override it to add
		/// conditions of their own.
		/// </summary>
		protected virtual bool GetEffectiveDelayedFetch()
		{
			return BoldDefaultTaggedValues.TVIsTrue(this["DelayedFetch"]);
		}

		/// <summary>
		/// MoldClass stays null until SetMoldClass is given a class, so calling this before then
		/// throws NullReferenceException.
		/// </summary>
		protected override TMoldModel GetModel()
		{
			return MoldClass.Model;
		}

		protected TMoldClass GetMoldClass()
		{
			return moldClass;
		}

		/// <summary>
		/// True only when the member is derived and its DerivationOCL is null or empty. For
		/// example, Derived with DerivationOCL "" gives true; Derived with any non-empty
		/// expression, or a member that is not derived, gives false.
		/// </summary>
		protected bool GetManuallyDerived()
		{
			int flag;
			if (!Derived || !string.IsNullOrEmpty(DerivationOCL))
			{
				flag = 0;
			}
			else
			{
				flag = 1;
			}
			return flag != 0;
		}

		protected abstract bool GetDerived();

		protected abstract bool GetReverseDerived();

		protected abstract bool GetEffectivePersistent();

		protected abstract Type GetBoxedType();

		public TMoldMember(string Name) : base(Name) 
		{
			// -1 is the starting value; TMoldRole.CreateLinkRole also assigns -1 or this index
			// plus one to link roles.
			loopbackIndex = -1;
		}

		/// <summary>
		/// Only records the owner here; TMoldRole's override also adds Normal ends to the class's
		/// Roles list.
		/// </summary>
		public virtual void SetMoldClass(TMoldClass NewMoldClass)
		{
			moldClass = NewMoldClass;
		}

		[Browsable(false)] public TMoldClass MoldClass
		{
			get
			{
				return GetMoldClass();
			}
		}

		[Browsable(false)] public ChangeableKind Changeability
		{
			get
			{
				return changeability;
			}
			set
			{
				changeability = value;
			}
		}

		[Browsable(false)] public string ColumnName
		{
			get
			{
				return ReadColumnName();
			}
		}

		[Browsable(false)] public bool EffectiveDelayedFetch
		{
			get
			{
				return GetEffectiveDelayedFetch();
			}
		}

		[Browsable(false)] public VisibilityKind Visibility
		{
			get
			{
				return visibility;
			}
			set
			{
				visibility = value;
			}
		}

		[Browsable(false)] public bool Derived
		{
			get
			{
				return GetDerived();
			}
		}

		[Browsable(false)] public bool ManuallyDerived
		{
			get
			{
				return GetManuallyDerived();
			}
		}

		[Browsable(false)] public bool ReverseDerived
		{
			get
			{
				return GetReverseDerived();
			}
		}

		[Browsable(false)] public string DerivationOCL
		{
			get
			{
				return ReadDerivationOCL();
			}
		}

		[Browsable(false)] public bool MemberExists
		{
			get
			{
				return GetMemberExists();
			}
		}

		[Browsable(false)] public bool EffectivePersistent
		{
			get
			{
				return GetEffectivePersistent();
			}
		}

		[Browsable(false)] public string FormerNames
		{
			get
			{
				return GetFormerNames();
			}
		}

		[Browsable(false)] public int LoopbackIndex
		{
			get
			{
				return loopbackIndex;
			}
			set
			{
				loopbackIndex = value;
			}
		}

		[Browsable(false)] public Type BoxedType
		{
			get
			{
				return GetBoxedType();
			}
		}
		static TMoldMember()
		{
			// Forces BoldMeta's static constructor to run before this type is first used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldMeta).TypeHandle);
		}
	}
}
