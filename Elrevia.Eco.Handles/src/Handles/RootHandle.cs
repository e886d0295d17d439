/*
 * Base for handles at the start of a handle chain, which get ECO services from an assigned
 * EcoSpace. When no space is assigned, type system and OCL type lookups fall back to a public
 * static GetTypeSystemService method on EcoSpaceType, so static types can be resolved without a
 * running space. GetEcoService, by contrast, returns services only while the handle is active.
 * Assigning a space, changing EcoSpaceType or changing StaticValueTypeName each lead to
 * StaticContextChanged, and activity changes of the space arrive through ActiveChangedAdapter and
 * end in ElementChanged.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Elrevia.Eco.Services;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Exceptions;
using Elrevia.Eco.Globalization;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Handles
{
	[Designer("Elrevia.Eco.Handles.Design.RootHandleDesigner, Elrevia.Eco.Handles.Design", typeof(IDesigner))]
	public abstract class RootHandle : ElementHandle, IHasTypeSystem
	{
		private ActiveChangedAdapter m_ActiveChangedAdapter;
		private Type m_EcoSpaceType;
		private EcoSpace m_EcoSpace = null;
		private string m_StaticValueTypeName = "";

		/// <summary>
		/// Forwards the space's active notifications to the owning handle's ActiveChanged.
		/// </summary>
		private sealed class ActiveChangedAdapter: SubscriberAdapterBase
		{
			protected override void DoReceive(object sender, System.EventArgs e, object actualSubscriber)
			{
				(actualSubscriber as RootHandle).ActiveChanged();
			}

			public ActiveChangedAdapter(object subscriber) :base(subscriber) 
			{
			}
		}

		protected RootHandle()
			:base()
		{
			m_ActiveChangedAdapter = new ActiveChangedAdapter(this);
		}

		/// <summary>
		/// Uses the internal lookup rather than GetEcoService, so the type system is found even
		/// while the handle is inactive. If there is no type system service, the result is null.
		/// </summary>
		protected sealed override IEcoTypeSystem GetTypeSystem()
		{
			ITypeSystemService lService = (ITypeSystemService)this.InternalGetEcoService(typeof(ITypeSystemService));
			if (lService == null)
				return null;
			return lService.TypeSystem;
		}

		protected sealed override IOclTypeService GetOclTypeService()
		{
			return (IOclTypeService)this.InternalGetEcoService(typeof(IOclTypeService));
		}

		private void EcoSpaceChanged()
		{
			this.CheckType();
			this.StaticContextChanged();
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public EcoSpace EcoSpace
		{
			get { return m_EcoSpace; }
			set 
			{
				// Order matters here. The field is updated first, then the old adapter is
				// deactivated and a fresh one is subscribed to the new space. ActiveChanged and
				// the static context update run only after that, so they see the new space.
				if (this.EcoSpace != value)
				{
					EcoSpace lOldEcoSpace = this.EcoSpace;
					m_EcoSpace = value;
					m_ActiveChangedAdapter.Deactivate();
					m_ActiveChangedAdapter = new ActiveChangedAdapter(this);
					if (this.EcoSpace != null)
						this.EcoSpace.SubscribeToActive(m_ActiveChangedAdapter);
					// Active state is raised directly when going to or from no space at all,
					// or when switching between two spaces whose active states differ.
					if (lOldEcoSpace == null || value == null || lOldEcoSpace.Active != value.Active)
						ActiveChanged();
					this.EcoSpaceChanged();
				}
			}
		}

		IEcoTypeSystem IHasTypeSystem.TypeSystem
		{
			get
			{
				return GetTypeSystem();
			}
		}

		[LocalizableCategory("sCategoryTypes")]
		[DefaultValue("")]
		[LocalizableDescription("sPropertyStaticValueTypeName")]
		[Editor("Elrevia.Eco.Handles.Design.AnyTypeNameSelectorEditor, Elrevia.Eco.Handles.Design", typeof(UITypeEditor))]
		public string StaticValueTypeName
		{
			get { return m_StaticValueTypeName; }
			set
			{
				// Null is stored as the empty string, so null and "" count as the same value and
				// switching between them raises nothing.
				if (value == null)
					value = "";
			
				if (value != m_StaticValueTypeName)
				{
					m_StaticValueTypeName = value;
					this.StaticContextChanged();
				}
			}
		}

		/// <summary>
		/// If a space was assigned, clearing EcoSpace on dispose deactivates the subscription to it
		/// and, because the new value is null, raises ActiveChanged.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				this.EcoSpace = null;
			base.Dispose (disposing);
		}

		protected sealed override IClassifier GetStaticUmlType()
		{
			if (this.GetTypeSystem() != null)
				return this.GetTypeSystem().GetClassifierByName(this.StaticValueTypeName);
			return null;
		}

		protected sealed override object GetEcoService(Type serviceType)
		{
			if (this.Active)
				return InternalGetEcoService(serviceType);
			else
				return null;
		}

		/// <summary>
		/// An assigned space always wins. Otherwise, GetTypeSystemService on EcoSpaceType is
		/// invoked with no arguments and must return an IEcoServiceProvider. A missing method or
		/// any other return type throws EcoException, while having no EcoSpaceType at all gives
		/// null.
		/// </summary>
		private object InternalGetEcoService(Type serviceType)
		{
			if (EcoSpace != null)
				return EcoSpace.GetEcoService(serviceType);

			Type lEcoSpaceType = this.EcoSpaceType;
			if (lEcoSpaceType == null)
				return null;
			System.Reflection.MethodInfo lMethod = lEcoSpaceType.GetMethod("GetTypeSystemService", 
				System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
			if (lMethod == null)
				throw new EcoException(string.Format("sGetTypeSystemServiceMissing", this.ToString()));
			object lService = lMethod.Invoke(null, null);

			if (! (lService is IEcoServiceProvider))
				throw new EcoException(string.Format("sNotAServiceProvider", this.ToString()));

			return ((IEcoServiceProvider)lService).GetEcoService(serviceType);
		}

		public override bool Active
		{
			// Requires Enabled, an assigned space, and that space being active. If any one of
			// these is false, the handle is inactive.
			get { return Enabled && this.EcoSpace != null && this.EcoSpace.Active; }
		}

		protected override void ActiveChanged()
		{
			base.ActiveChanged ();
			ElementChanged();
		}

		[TypeConverter("Elrevia.Eco.Handles.Design.EcoSpaceTypeTypeConverter, Elrevia.Eco.Handles.Design")]
		[DefaultValue(null)]
		[LocalizableDescription("sPropertyEcoSpaceType")]
		[LocalizableCategory("sCategoryTypes")]
		public Type EcoSpaceType
		{
			get { return m_EcoSpaceType; }
			set
			{
				if (value != this.m_EcoSpaceType)
				{
					this.m_EcoSpaceType = value;
					StaticContextChanged();
				}
			}
		}
	}
}
