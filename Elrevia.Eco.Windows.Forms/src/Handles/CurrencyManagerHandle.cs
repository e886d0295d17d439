using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Subscription;
using System.ComponentModel.Design;
using Elrevia.Eco.Services;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Cursor handle whose position follows the <see cref="System.Windows.Forms.CurrencyManager"/>
	/// that a control's BindingContext holds for the root handle.
	/// </summary>
    [ToolboxItem(true)]
    [ToolboxItemFilter("System.Windows.Forms")]
    [Designer("Elrevia.Eco.Handles.Design.CurrencyManagerHandleDesigner, Elrevia.Eco.Handles.Design", typeof (IDesigner))]
    [ToolboxBitmap(typeof(CurrencyManagerHandle), "Elrevia.Eco.Handles.CurrencyManagerHandle.bmp")]
    public sealed class CurrencyManagerHandle: AbstractCursorHandle, IDisposable
    {
		private CurrencyManager m_currencyManager;

		public event EventHandler BindingContextChanged;

		private void OnBindingContextChanged()
		{
			if(BindingContextChanged != null)
				BindingContextChanged(this, EventArgs.Empty);
		}
		/// <summary>
		/// The IContainerControl that this handle should use to set the BindingContext when using the WindowSource
		/// </summary>
		[LocalizableCategory("sCategoryConnections")]
		[DefaultValue(null)]
		[LocalizableDescription("sBindingContextControl")]
		public System.Windows.Forms.Control BindingContext
		{
			get{ return bindingContext; }
			// ElementChanged is raised after the event so the element is derived again against the
			// new control.
			set
			{
				bindingContext = value;
				StopListeningToCurrencyManager();
				OnBindingContextChanged(); base.ElementChanged();
			}
		}

		/// <summary>
		/// Gets the current read-only <see cref="IElement"/> for a binding between a
		/// <see cref="ElementHandle"/> and a <see cref="Control"/>.
		/// </summary>
		/// <param name="handle">
		/// The ElementHandle that should get its CurrentElement. If not 
		/// initialized, the result will be a <see langword="null"/> reference.
		/// </param>
		/// <param name="control">The control on which the ElementHandle lives.</param>
		/// <returns>The read-only result.</returns>
		public static IElement CurrentElement(ElementHandle handle, Control control)
		{
			// If there is an exception here it is probably a fault in the user's code.
			// We declared that the BindingContext must be initalized first.
			if (handle == null)
				throw new ArgumentNullException("handle");

			if (control == null)
				throw new ArgumentNullException("control");

			// The list must already be registered with the control's BindingContext under this
			// handle, otherwise no CurrencyManager is found.
			CurrencyManager currencyManager = control.BindingContext[handle] as CurrencyManager;
			if (currencyManager == null)
				throw new Exception(ResManager.GetString(typeof(CurrencyManagerHandle),
					"sCannotFindBindingContext"));

			IElement handleElement = handle.Element;

			// A collection element maps the position to an index; a position below zero or at or
			// past Count gives null.
			if ((handleElement is IElementCollection) && (currencyManager.Position >= 0) 
				&& (currencyManager.Position < ((IElementCollection)handle.Element).Count)) 
				return ((IElementCollection)handleElement)[currencyManager.Position];
			else if ((!(handleElement is IElementCollection)) && (currencyManager.Position == 0))
				return handleElement;
			else
				return null;
		}

		private Control bindingContext = null;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public CurrencyManagerHandle()
			: base()
		{
		}


		// Find the CurrencyManager we should be listening to.
		private void FindAndListenToCurrencyManager()
		{
			// The old manager is captured first so the finally block can compare it with whatever
			// was found, even when the lookup throws.
			CurrencyManager oldManager = m_currencyManager;
			CurrencyManager manager = null;

			try
			{
				if (bindingContext == null)
					throw new Exception(ResManager.GetString(this, "sCannotFindBindingContext") );

				// A null RootHandle or missing BindingContext leaves manager null, which
				// unsubscribes from any previous manager.
				if (RootHandle != null && bindingContext.BindingContext != null)
					manager = bindingContext.BindingContext[RootHandle] as CurrencyManager;
			}
			finally
			{
				// Runs even when no BindingContext control is set: the handlers are then removed
				// from the old manager and the field is cleared before the exception propagates.
				if (oldManager != manager)
				{
					// Removing works with a freshly created delegate because delegates with the
					// same target and method compare equal.
					EventHandler positionChangedEvent = new EventHandler(PositionChanged);
					ItemChangedEventHandler itemChangedEvent = new ItemChangedEventHandler(ItemChanged);

					if (oldManager != null)
					{
						oldManager.PositionChanged -= positionChangedEvent;
						oldManager.ItemChanged -= itemChangedEvent;
					}

					if (manager != null)
					{
						manager.PositionChanged += positionChangedEvent;
						manager.ItemChanged += itemChangedEvent;
					}

					m_currencyManager = manager;
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="System.Windows.Forms.CurrencyManager"/>. This is only
		/// for internal use.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CurrencyManager CurrencyManager
		{
			get 
			{
				// The lookup is repeated on every read while no manager has been found, so each
				// read can throw if no BindingContext control is set.
				if (m_currencyManager == null)
					FindAndListenToCurrencyManager();

				return m_currencyManager;
			}
		}

		private void PositionChanged(Object sender, EventArgs e)
		{
			// Position and item changes only mark the subscription out of date; the element is
			// derived again later.
			MarkSubscriptionOutOfDate();
		}

		private void ItemChanged(object sender, ItemChangedEventArgs e)
		{
			MarkSubscriptionOutOfDate();
		}

		// Implementation of the IDisposable interface.
		void IDisposable.Dispose()
		{
			StopListeningToCurrencyManager();

			// Cleanup then continues with the base Dispose.
			Dispose();
		}

		private void StopListeningToCurrencyManager()
		{
			if (m_currencyManager != null)
			{
				// These removals mirror the subscriptions made when the manager was found, so the
				// manager no longer refers to this handle.
				m_currencyManager.PositionChanged -= new EventHandler(PositionChanged);
				m_currencyManager.ItemChanged -= new ItemChangedEventHandler(ItemChanged);
				m_currencyManager = null;
			}
		}
		
		/// <summary>
		/// The current position. Replaces <see cref="ICollectionHandle.AwayPosition"/>
		/// when using a CurrencyManager.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override int Position
		{
			get
			{
				// In design mode, or with no manager, the position is -1, which leaves the element
				// null in DeriveAndSubscribe.
				if (! DesignMode && CurrencyManager != null)
					return CurrencyManager.Position;
				else
					return -1;
			}
			set
			{
				// Setting the position in design mode or without a manager is ignored; a manager
				// raises PositionChanged, which refreshes the element.
				if (! DesignMode && CurrencyManager != null)
					CurrencyManager.Position = value;
			}
		}

		//
		// Activation methods
		//
		/// <summary>
		/// Derives the new root value and puts it in the <see cref="Value"/>
		/// field. Also subscribes to the changes to this value if such change should
		/// require a new derivation of the entire composite value.
		/// </summary>
		/// <param name="valueChangeSubscriber">
		/// The <see cref="ChangeHandler"/> that should be subscribing to the
		/// changes on the eventual root value and on the OCL value (if an OCL
		/// is founded).
		/// </param>
		/// <param name="resubscribeSubscriber">
		/// The <see cref="ResubscribeHandler"/> that should be subscribing to the
		/// <see cref="DisplayString"/>.
		/// </param>
		/// <exception cref="ECOException">
		/// Is thrown if something in the OCL evaluation fails.
		/// </exception>
		protected override void DeriveAndSubscribe(
			ISubscriber valueChangeSubscriber, 
			ISubscriber resubscribeSubscriber
			)
		{
			if (! Active)
				InternalElement = null;
			else
			{
				IElement newRootValue = EffectiveRootValue();

				// Ok, now get the Value.
				try
				{
					IOclService oclService =
						(IOclService) GetEcoService(typeof (IOclService));

					// The element is chosen whether or not an OCL service exists, so without the
					// service the selection still works but nothing is subscribed.
					if (oclService != null)
						oclService.EvaluateAndSubscribe(newRootValue,
													 EffectiveVariables(),
													 "", 
													 valueChangeSubscriber, 
													 resubscribeSubscriber);

					// Position -1 means either no current row or no manager, so no element is
					// selected.
					if ((newRootValue != null) && (this.Position != -1))
					{
						IElementCollection collection = RootHandle.Element.GetAsCollection();
						// Example: with 3 items and position 3, the count check fails and the
						// element becomes null instead of indexing past the end.
						if (collection.Count > CurrencyManager.Position)
							InternalElement = RootHandle.Element.GetAsCollection()[Position];
						else
							InternalElement = null;
					}
					else
						InternalElement = null;
				}
				catch(Exception e)
				{
					throw e;
				}
			}
		}
    }
}
