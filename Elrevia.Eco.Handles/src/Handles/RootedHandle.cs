using System;
using System.ComponentModel;
using Elrevia.Eco.Exceptions;
using Elrevia.Eco.Globalization;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Services;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.Support.Deriver;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// A handle whose element is derived from the element of another handle, its root. Type
	/// system, services and activity all come from the root. The element is derived again when
	/// the root's element changes or when something the derivation read changes.
	/// </summary>
	public abstract class RootedHandle : ElementHandle
	{
		private ElementHandle m_RootHandle;
		private RootChangedAdapter[] m_RootAdapters = new RootChangedAdapter[0];
		private readonly HandleDeriver m_Deriver;

		private enum RootChange { Element, StaticContext, Active }

		private sealed class RootChangedAdapter : SubscriberAdapterBase
		{
			private readonly RootChange m_Change;

			public RootChangedAdapter(object subscriber, RootChange change) : base(subscriber)
			{
				m_Change = change;
			}

			protected override void DoReceive(object sender, EventArgs e, object actualSubscriber)
			{
				RootedHandle lHandle = (RootedHandle)actualSubscriber;
				switch (m_Change)
				{
					case RootChange.Element:
						lHandle.MarkSubscriptionOutOfDate();
						break;
					case RootChange.StaticContext:
						lHandle.StaticContextChanged();
						break;
					case RootChange.Active:
						lHandle.ActiveChanged();
						break;
				}
			}
		}

		private sealed class HandleDeriver : AbstractDeriver
		{
			private readonly RootedHandle m_Owner;

			public HandleDeriver(RootedHandle owner)
			{
				m_Owner = owner;
			}

			protected override void DoDeriveAndSubscribe(bool subscribe)
			{
				if (subscribe)
					m_Owner.DeriveAndSubscribe(ReevaluateSubscriber, ResubscribeSubscriber);
				else
					m_Owner.DeriveAndSubscribe(null, null);
			}

			protected override void DoNotifyOutOfDate()
			{
				m_Owner.ElementChanged();
			}
		}

		protected RootedHandle()
			: base()
		{
			m_Deriver = new HandleDeriver(this);
		}

		/// <summary>
		/// Sets InternalElement from the root value; subscribes the first subscriber to what the
		/// value was read from and the second to what the subscriptions depend on. Both are null
		/// when no subscription is wanted.
		/// </summary>
		protected abstract void DeriveAndSubscribe(ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber);

		/// <summary>
		/// The handle the element is derived from. A root that leads back to this handle is
		/// refused.
		/// </summary>
		[LocalizableCategory("sCategoryConnections")]
		[LocalizableDescription("sPropertyRootHandle")]
		[DefaultValue(null)]
		[TypeConverter(typeof(RootHandleConverter))]
		public ElementHandle RootHandle
		{
			get { return m_RootHandle; }
			set
			{
				if (value == m_RootHandle)
					return;
				if (value == this || (value is RootedHandle && ((RootedHandle)value).IsRootLinkedTo(this)))
					throw new EcoException(ResManager.GetString(this, "sCircularReference"));
				foreach (RootChangedAdapter lAdapter in m_RootAdapters)
					lAdapter.Deactivate();
				m_RootAdapters = new RootChangedAdapter[0];
				m_RootHandle = value;
				if (value != null)
				{
					m_RootAdapters = new RootChangedAdapter[] {
						new RootChangedAdapter(this, RootChange.Element),
						new RootChangedAdapter(this, RootChange.StaticContext),
						new RootChangedAdapter(this, RootChange.Active) };
					value.SubscribeToElement(m_RootAdapters[0]);
					value.SubscribeToStaticContext(m_RootAdapters[1]);
					value.SubscribeToActive(m_RootAdapters[2]);
				}
				StaticContextChanged();
				ActiveChanged();
			}
		}

		/// <summary>
		/// True if the root, or a root further up the chain, is the given handle.
		/// </summary>
		internal bool IsRootLinkedTo(ElementHandle handle)
		{
			if (RootHandle == null)
				return false;
			if (RootHandle == handle)
				return true;
			return RootHandle is RootedHandle && ((RootedHandle)RootHandle).IsRootLinkedTo(handle);
		}

		protected IElement EffectiveRootValue()
		{
			return RootHandle == null ? null : RootHandle.Element;
		}

		protected IStaticContext EffectiveRootStaticContext
		{
			get { return RootHandle; }
		}

		/// <summary>
		/// Makes the element be derived and subscribed again when it is next read.
		/// </summary>
		protected void MarkSubscriptionOutOfDate()
		{
			m_Deriver.MarkSubscriptionOutOfDate();
		}

		protected override void EnsureInternalElement()
		{
			m_Deriver.EnsureCurrent();
		}

		public override bool Active
		{
			get { return Enabled && RootHandle != null && RootHandle.Active; }
		}

		protected override void ActiveChanged()
		{
			base.ActiveChanged();
			MarkSubscriptionOutOfDate();
			ElementChanged();
		}

		protected override IEcoTypeSystem GetTypeSystem()
		{
			return RootHandle == null ? null : ((IStaticContext)RootHandle).TypeSystem;
		}

		protected override IOclTypeService GetOclTypeService()
		{
			return RootHandle == null ? null : ((IStaticContext)RootHandle).OclTypeService;
		}

		protected override object GetEcoService(Type serviceType)
		{
			return RootHandle == null ? null : ((IEcoServiceProvider)RootHandle).GetEcoService(serviceType);
		}
	}
}
