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
	/// <summary>
	/// Base for class members. Derived settings are read from tagged values through the element
	/// indexer.
	/// </summary>
	public abstract class TMoldMember : TMoldElement 
	{
		private TMoldClass moldClass = null;
		private VisibilityKind visibility;
		private int loopbackIndex;
		private ChangeableKind changeability;

		private string ReadDerivationOCL()
		{
			string result = this["DerivationOCL"];
			return result;
		}

		private string ReadColumnName()
		{
			string result = this["ColumnName"];
			return result;
		}

		protected virtual bool GetMemberExists()
		{
			bool result = true;
			return result;
		}

		protected virtual bool GetEffectiveDelayedFetch()
		{
			bool result = BoldDefaultTaggedValues.TVIsTrue(this["DelayedFetch"]);
			return result;
		}

		/// <summary>
		/// Throws when MoldClass is null; TMoldRole overrides this to go through its association
		/// first.
		/// </summary>
		protected override TMoldModel GetModel()
		{
			TMoldModel result = MoldClass.Model;
			return result;
		}

		protected TMoldClass GetMoldClass()
		{
			TMoldClass result = moldClass;
			return result;
		}

		/// <summary>
		/// Manually derived means derived with no OCL expression, so an empty or null DerivationOCL
		/// both count.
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
			bool result = flag != 0;
			return result;
		}

		protected abstract bool GetDerived();

		protected abstract bool GetReverseDerived();

		protected abstract bool GetEffectivePersistent();

		protected abstract Type GetBoxedType();

		public TMoldMember(string Name) : base(Name) 
		{
			// -1 means no loopback index until one is assigned.
			loopbackIndex = -1;
		}

		public virtual void SetMoldClass(TMoldClass NewMoldClass)
		{
			moldClass = NewMoldClass;
		}

		[Browsable(false)] public TMoldClass MoldClass
		{
			get
			{
				TMoldClass result = GetMoldClass();
				return result;
			}
		}

		[Browsable(false)] public ChangeableKind Changeability
		{
			get
			{
				ChangeableKind result = changeability;
				return result;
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
				string result = ReadColumnName();
				return result;
			}
		}

		[Browsable(false)] public bool EffectiveDelayedFetch
		{
			get
			{
				bool result = GetEffectiveDelayedFetch();
				return result;
			}
		}

		[Browsable(false)] public VisibilityKind Visibility
		{
			get
			{
				VisibilityKind result = visibility;
				return result;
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
				bool result = GetDerived();
				return result;
			}
		}

		[Browsable(false)] public bool ManuallyDerived
		{
			get
			{
				bool result = GetManuallyDerived();
				return result;
			}
		}

		[Browsable(false)] public bool ReverseDerived
		{
			get
			{
				bool result = GetReverseDerived();
				return result;
			}
		}

		[Browsable(false)] public string DerivationOCL
		{
			get
			{
				string result = ReadDerivationOCL();
				return result;
			}
		}

		[Browsable(false)] public bool MemberExists
		{
			get
			{
				bool result = GetMemberExists();
				return result;
			}
		}

		[Browsable(false)] public bool EffectivePersistent
		{
			get
			{
				bool result = GetEffectivePersistent();
				return result;
			}
		}

		[Browsable(false)] public string FormerNames
		{
			get
			{
				string result = GetFormerNames();
				return result;
			}
		}

		[Browsable(false)] public int LoopbackIndex
		{
			get
			{
				int result = loopbackIndex;
				return result;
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
				Type result = GetBoxedType();
				return result;
			}
		}
		static TMoldMember()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldMeta).TypeHandle);
		}
	}
}
