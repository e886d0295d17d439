/*
 * Lets buttons act on a list shown through an ECO element handle. In the designer, each button
 * gets an action, a root handle and, optionally, a control whose binding context to use, and the
 * extender keeps these in three tables keyed by the button. Setting an action hooks the button's
 * Click to OnClick and fills in a default caption. When the button uses the shared image list, it
 * also picks the image whose index equals the action's enum value. On a click, OnClick finds the
 * currency manager for the root handle, reads the current row and its element, and runs the chosen
 * action. Changing a caption property relabels buttons that still show the old caption, and an
 * empty question string turns off that confirmation.
 */
using System;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Handles;
using Elrevia.Eco.Services;
using Elrevia.Eco.AutoContainers;

using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.WinForm
{
	/// <summary>
	/// Only buttons are extended (see CanExtend), and each of the three provided properties is
	/// backed by its own table below; a button with no entry in a table reads as that property's
	/// default.
	/// </summary>
	[ProvidePropertyAttribute("EcoListAction",typeof(Control))]
	[ProvidePropertyAttribute("BindingContext",typeof(Control))]
	[ProvidePropertyAttribute("RootHandle",typeof(Control))]
	[ToolboxBitmap(typeof(EcoListActionExtender), "Elrevia.Eco.WinForm.EcoListActionExtender.bmp")]
	[ToolboxItemFilter("System.Windows.Forms")]
	[ToolboxItem(true)]
	public sealed class EcoListActionExtender : Component, IExtenderProvider
	{
		#region Fields
		/// <summary>
		/// Maps a button to its ListAction. Only buttons with an action other than None are kept,
		/// so the keys are exactly the buttons whose Click is hooked to OnClick.
		/// </summary>
		readonly Hashtable m_ExtendedComponents = new Hashtable();
		/// <summary>
		/// Maps a button to the ElementHandle its clicks work on; OnClick throws when a clicked
		/// button has no entry.
		/// </summary>
		readonly Hashtable m_RootHandles = new Hashtable();
		/// <summary>
		/// Maps a button to the control whose BindingContext supplies the currency manager; with no
		/// entry, the button's own binding context is used.
		/// </summary>
		readonly Hashtable m_BindingContexts = new Hashtable();
		bool m_Enabled = true;
		/// <summary>
		/// Image list used by every button that has none of its own; the ImageList setter moves
		/// those buttons to a new list.
		/// </summary>
		ImageList m_imageList = null;

		/// <summary>
		/// Captions and questions start from localized resources. MaySetCaption compares button
		/// text with the current captions to tell a default label from one typed by hand.
		/// </summary>
		string m_CaptionAdd = ResManager.GetString(typeof(EcoListActionExtender), "sCaptionAdd");
		string m_CaptionDelete = ResManager.GetString(typeof(EcoListActionExtender), "sCaptionDelete");
		string m_CaptionMovePrev = ResManager.GetString(typeof(EcoListActionExtender), "sCaptionMovePrev");
		string m_CaptionMoveNext = ResManager.GetString(typeof(EcoListActionExtender), "sCaptionMoveNext");
		string m_CaptionMoveFirst = ResManager.GetString(typeof(EcoListActionExtender), "sCaptionMoveFirst");
		string m_CaptionMoveLast = ResManager.GetString(typeof(EcoListActionExtender), "sCaptionMoveLast");
		string m_CaptionUnlink = ResManager.GetString(typeof(EcoListActionExtender), "sCaptionUnlink");
		string m_CaptionReload = ResManager.GetString(typeof(EcoListActionExtender), "sCaptionReload");
		string m_CaptionShowAutoForm = ResManager.GetString(typeof(EcoListActionExtender), "sCaptionShowAutoForm");
		string m_CaptionMoveUp = ResManager.GetString(typeof(EcoListActionExtender), "sCaptionMoveUp");
		string m_CaptionMoveDown = ResManager.GetString(typeof(EcoListActionExtender), "sCaptionMoveDown");
		string m_UnlinkQuestion = ResManager.GetString(typeof(EcoListActionExtender), "sUnlinkQuestion");
		string m_DeleteQuestion = ResManager.GetString(typeof(EcoListActionExtender), "sDeleteQuestion");
		#endregion
		#region IExtenderProvider implementation following
		bool IExtenderProvider.CanExtend(object target)
		{
			// Only buttons receive the properties, and SetEcoListAction and the ImageList setter
			// cast their controls to Button.
			return (target is System.Windows.Forms.Button);
		}

		[DefaultValue(ListAction.None)]
		[LocalizableCategoryAttribute("sCategoryECOListAction")]
		[LocalizableDescriptionAttribute("sPropertyEcoListAction")]
		public ListAction GetEcoListAction(Control control)
		{
			// A button never given an action has no entry and reads as None.
			if (m_ExtendedComponents[control] == null)
				return ListAction.None;
			else
				return (ListAction)m_ExtendedComponents[control];
		}

		private string ActionCaption(ListAction value)
		{
			// Finds the caption property by name, e.g. MoveUp reads CaptionMoveUp. Only
			// SetEcoListAction calls this, and only for actions other than None.
			PropertyInfo CaptionProperty = this.GetType().GetProperty("Caption" + value.ToString());
			return (string)CaptionProperty.GetValue(this,null);
		}

		private bool MaySetCaption(Control control)
		{
			// Text may be replaced only while it still equals the control's name or any current
			// caption, so switching a button from Add to Delete relabels it but a hand-written
			// caption survives.
			return 
				control.Text == control.Name || 
				control.Text == this.CaptionAdd ||
				control.Text == this.CaptionDelete ||
				control.Text == this.CaptionMovePrev ||
				control.Text == this.CaptionMoveNext ||
				control.Text == this.CaptionMoveFirst ||
				control.Text == this.CaptionMoveLast ||
				control.Text == this.CaptionUnlink ||
				control.Text == this.CaptionReload ||
				control.Text == this.CaptionShowAutoForm ||
				control.Text == this.CaptionMoveUp ||
				control.Text == this.CaptionMoveDown;
		}

		/// <summary>
		/// Choosing None unhooks Click, resets the text to the control name and detaches the shared
		/// image list. Any other action hooks Click once; assigning a new action to a button that
		/// already has one keeps a single handler for the click.
		/// </summary>
		public void SetEcoListAction(Control control, ListAction value)
		{
			Button button = (Button)control;

			// None is the removal case: the entry and the handler are removed, and the image list
			// is detached only if it is the shared one, so a button's own list stays.
			if (value == ListAction.None)
			{
				this.m_ExtendedComponents.Remove(control);
				control.Click -= new EventHandler(this.OnClick);
				control.Text = control.Name;
				if(button.ImageList == m_imageList)
				{
					button.ImageList = null;
					button.ImageIndex = 0;
				}
			}
			else
			{
				this.m_ExtendedComponents[control] = value;
				// Removing a delegate that is not attached does nothing, so this pair works for a
				// first assignment and for a reassignment alike.
				control.Click -= new EventHandler(this.OnClick);
				control.Click += new EventHandler(this.OnClick);
				if (MaySetCaption(control))
					control.Text = ActionCaption(value);

				// A button with no list takes the shared one; a button with its own list keeps
				// both the list and its image index.
				if(button.ImageList == null)
				{
					button.ImageList = m_imageList;
				}
				if(button.ImageList == m_imageList)
				{
					// The action's enum value is the image index, so the shared list must hold its
					// images in ListAction order; e.g. a value of 3 picks the fourth image.
					button.ImageIndex = (int)value;
				}
			}

		}

		[LocalizableCategoryAttribute("sCategoryECOListAction")]
		[Editor("Elrevia.Eco.Handles.Design.RootHandleEditor, Elrevia.Eco.Handles.Design",typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizableDescriptionAttribute("sPropertyRootHandle")]
		[DefaultValue(null)]
		public ElementHandle GetRootHandle(Control control)
		{
			return this.m_RootHandles[control] as ElementHandle;
		}

		public void SetRootHandle(Control control, ElementHandle value)
		{
			// Null clears the entry, so the getter returns its default of null again.
			if(value == null)
				this.m_RootHandles.Remove(control);	
			else
				this.m_RootHandles[control] = value;
		}
		
		[LocalizableCategoryAttribute("sCategoryECOListAction")]
		[LocalizableDescriptionAttribute("sBindingContextControl")]
		[DefaultValue(null)]
		public Control GetBindingContext(Control control)
		{
			return this.m_BindingContexts[control] as Control;
		}

		public void SetBindingContext(Control control, Control value)
		{
			if(value == null)
				this.m_BindingContexts.Remove(control);
			else
				this.m_BindingContexts[control] = value;
		}

		private EcoSpace GetEffectiveEcoSpace(ElementHandle elementHandle)
		{
			// Follows rooted handles up to their root handle's EcoSpace. Both a missing space and
			// an inactive one throw, so ShowAutoForm only runs against an active space.
			EcoSpace ecoSpace = EcoWinFormHelper.ConnectedEcoSpace(elementHandle);
			if (ecoSpace == null)
				throw new InvalidOperationException(ResManager.GetString(this,"sErrorEcoSpaceNotSet"));
			else if (!ecoSpace.Active)
				throw new InvalidOperationException(ResManager.GetString(this,"sErrorSystemInactive"));
			else
				return ecoSpace;
		}

		private void DeleteObject(IObject o)
		{
			if (o != null)
			{
				// A null or empty question skips the dialog and deletes at once; otherwise the
				// object is deleted only when the user clicks OK.
				if (DeleteQuestion == null || 
					DeleteQuestion.Length == 0 ||
					MessageBox.Show(DeleteQuestion,"",MessageBoxButtons.OKCancel,MessageBoxIcon.Asterisk) == DialogResult.OK) 
				{
					o.Delete();
				}
			}
		}
	
		private void Remove(IList list, object o)
		{
			if (o != null)
			{
				// Removes the row object from the bound list without deleting it, and uses the
				// same confirmation rule as DeleteObject.
				if (UnlinkQuestion == null || 
					UnlinkQuestion.Length == 0 ||
					MessageBox.Show(UnlinkQuestion,"",MessageBoxButtons.OKCancel,MessageBoxIcon.Asterisk) == DialogResult.OK) 
				{
					list.Remove(o);
				}
			}
		}

		private void Reload(IObject o)
		{ 
			if (o == null) return;

			// Passes the object to the persistence service's Unload; if the space offers no such
			// service, nothing happens.
			IPersistenceService persistence = (IPersistenceService)o.ServiceProvider.GetEcoService(typeof(IPersistenceService));
			if (persistence != null) 
			{
				persistence.Unload(o);
			}
		}

		private void ShowAutoForm(EcoSpace effectiveEcoSpace, IElement o)
		{
			// The container is requested for the element with the handle's EcoSpace, ReuseForClass
			// and ProtectedOrHigher. A null result shows nothing, and a non-null result is cast to
			// Control.
			IAutoContainer autoFormContainer = 
				AutoContainerService.Instance.RetrieveContainer(
				o, new AutoContainerArgs(
				effectiveEcoSpace,false,
				AutoContainerMemberVisibility.ProtectedOrHigher,
				ContainerReusage.ReuseForClass));
			
			if (autoFormContainer != null) ((Control)autoFormContainer).Show();
		}
	
		private IElementCollection GetCollectionFromCurrencyManager(CurrencyManager cm)
		{
			IElementCollection result = null;
			// The currency manager's list must provide an element that is a collection; anything
			// else throws sHandleHasNoList.
			IElementProvider provider = cm.List as IElementProvider;

			if (provider != null) 
			{
				result = provider.Element as IElementCollection;
			}

			if (result == null) 
			{
				throw new InvalidOperationException(ResManager.GetString(this, "sHandleHasNoList"));
			}
			return result;
		}

		private void MoveObject(CurrencyManager cm, IElement o, int delta)
		{
			IElementCollection list = GetCollectionFromCurrencyManager(cm);
			// Example: with the cursor at 3, delta -1 gives 2, the element is inserted there and
			// the cursor follows. At row 0, -1 gives -1, and on the last row +1 gives Count, so
			// both are ignored.
			int newPosition = cm.Position + delta;
			if ((newPosition>= 0) && (newPosition < cm.Count))
			{
				list.Insert(newPosition, o);
				// Setting the cursor to the same index keeps the moved element as the current row.
				cm.Position = newPosition; 
			}
		}

		private void OnClick(object sender, EventArgs e) 
		{		
			// A disabled extender ignores every click.
			if (!EffectiveEnabled()) return;

			// Using the named control's BindingContext makes the button share that control's
			// currency manager, and so its current row; otherwise the button's own context is
			// used.
			Control targetControl = m_BindingContexts[sender] != null ? (Control)m_BindingContexts[sender] : (Control)sender;	
			object handle = this.m_RootHandles[sender];

			if (handle == null)
			{
				throw new InvalidOperationException(ResManager.GetString(this, "sHandleNotSet"));
			}
			// The handle object itself is the binding key, so the lookup matches controls bound to
			// that same handle.
			CurrencyManager currencyManager = targetControl.BindingContext[handle] as CurrencyManager;
			if (currencyManager == null)
			{
				throw new Exception(ResManager.GetString(this, "sCannotFindBindingContext"));
			}

			IElement o = null;
			object current = null;
			// Position -1 means there is no current row. Then o and current stay null, and the
			// actions below either do nothing or pass null on.
			if (currencyManager.Position >-1)
			{
				current = currencyManager.Current;
				// current is the row object, and its Element is the ECO element behind that row.
				IElementProvider provider = (IElementProvider)current;
				if (provider != null)
				{
					o = provider.Element;
				}
			}

			switch(GetEcoListAction((Control)sender))
			{
				case ListAction.Add :
					// Add asks the collection for a new element only when it supports AddNew;
					// otherwise the click is ignored.
					IElementCollection list = GetCollectionFromCurrencyManager(currencyManager);
					if (list.SupportsAddNew)
						list.AddNew();
					break;
				case ListAction.Delete : 
					if (o is IObject)
						DeleteObject((IObject)o);
					break;
				case ListAction.MovePrev :
					currencyManager.Position -= 1;
					break;
				case ListAction.MoveNext :
					currencyManager.Position += 1;
					break;
				case ListAction.MoveFirst : 
					currencyManager.Position = 0;
					break;
				case ListAction.MoveLast :
					// Count is one past the last index; the Position setter clamps it, so the
					// cursor lands on the last row.
					currencyManager.Position = currencyManager.Count;
					break;
				case ListAction.Unlink : 
					// Unlink passes the row object, not its element, because the object is removed
					// from the currency manager's own list.
					Remove(currencyManager.List, current);
					break;
				case ListAction.Reload : 
					if (o is IObject)
					{
						// A dirty object is not unloaded; the user gets a message instead.
						if ((((IStateService)((IObject)o).ServiceProvider.GetEcoService(typeof(IStateService))).IsDirty((IObject)o)))
						{
							MessageBox.Show(ResManager.GetString(this, "sCannotReloadDirtyObject"));
						}
						else
						{
							Reload(o as IObject);
						}
					}
					break;
				case ListAction.ShowAutoForm:
					// The space comes from the clicked button's root handle, so a handle that is
					// not connected to an active EcoSpace throws here.
					ShowAutoForm(
						GetEffectiveEcoSpace(this.m_RootHandles[sender] as ElementHandle),
						o);
					break;
				case ListAction.MoveUp :
					MoveObject((CurrencyManager)currencyManager, o, -1);
					break;
				case ListAction.MoveDown :
					MoveObject((CurrencyManager)currencyManager, o, +1);
					break;
			}
		}
		#endregion

		#region Properties
		[LocalizableCategoryAttribute("sCategoryBehaviour")]
		[DefaultValue(true)]
		[LocalizableDescriptionAttribute("sPropertyExtenderEnabled")]
		[Browsable(true)]
		public bool Enabled
		{
			get 
			{
				return m_Enabled;
			}
			set 
			{
				m_Enabled = value;
			}
		}

		private bool EffectiveEnabled()
		{
			return this.Enabled;
		}

		[LocalizableCategoryAttribute("sCategoryBehaviour")]
		[DefaultValue(null)]
		[LocalizableDescriptionAttribute("sPropertyExtenderEnabled")]
		[Browsable(true)]
		public ImageList ImageList
		{
			get
			{
				return m_imageList;
			}
			set
			{
				// Buttons still on the old shared list move to the new one and get their image
				// index back from their action; buttons with their own list are left alone.
				// m_imageList is assigned last because the loop compares against the old value.
				ICollection keys = m_ExtendedComponents.Keys;
				foreach(Button button in keys)
				{
					if(button.ImageList == m_imageList)
					{
						button.ImageList = value;
						button.ImageIndex = (int)((ListAction)m_ExtendedComponents[button]);
					}
				}
				m_imageList = value;
			}
		}


		private void UpdateConnectedComponents(ListAction action,string oldText,string newText)
		{
			// Only buttons with this action whose text still equals the old caption are
			// relabelled.
			ICollection keys = m_ExtendedComponents.Keys;
			foreach(Control control in keys)
			{
				if((ListAction)m_ExtendedComponents[control] == action &&
					control.Text == oldText)
				{
					control.Text = newText;
				}
			}
		}

		[LocalizableCategoryAttribute("sCategoryECOGUI")]
		[DefaultValue("Add")]
		[LocalizableDescriptionAttribute("sPropertyCaptionAdd")]
		public string CaptionAdd
		{
			get 
			{
				return this.m_CaptionAdd;
			}
			set 
			{
				// The caption is stored only after this call, so oldText is still the previous
				// caption; every caption setter below follows the same order.
				UpdateConnectedComponents(ListAction.Add,this.m_CaptionAdd,value);
				this.m_CaptionAdd = value;
			}
		}
		[LocalizableCategoryAttribute("sCategoryECOGUI")]
		[DefaultValue("Delete")]
		[LocalizableDescriptionAttribute("sPropertyCaptionDelete")]
		public string CaptionDelete
		{
			get 
			{
				return this.m_CaptionDelete;
			}
			set 
			{
				UpdateConnectedComponents(ListAction.Delete,this.m_CaptionDelete,value);
				this.m_CaptionDelete = value;
			}
		}
		[LocalizableCategoryAttribute("sCategoryECOGUI")]
		[DefaultValue("Prev")]
		[LocalizableDescriptionAttribute("sPropertyCaptionMovePrev")]
		public string CaptionMovePrev
		{
			get 
			{
				return this.m_CaptionMovePrev;
			}
			set 
			{
				UpdateConnectedComponents(ListAction.MovePrev,this.m_CaptionMovePrev,value);
				this.m_CaptionMovePrev = value;
			}
		}
		[LocalizableCategoryAttribute("sCategoryECOGUI")]
		[DefaultValue("Next")]
		[LocalizableDescriptionAttribute("sPropertyCaptionMoveNext")]
		public string CaptionMoveNext
		{
			get 
			{
				return this.m_CaptionMoveNext;
			}
			set 
			{
				UpdateConnectedComponents(ListAction.MoveNext,this.m_CaptionMoveNext,value);
				this.m_CaptionMoveNext = value;
			}
		}
		[LocalizableCategoryAttribute("sCategoryECOGUI")]
		[DefaultValue("First")]
		[LocalizableDescriptionAttribute("sPropertyCaptionMoveFirst")]
		public string CaptionMoveFirst
		{
			get 
			{
				return this.m_CaptionMoveFirst;
			}
			set 
			{
				UpdateConnectedComponents(ListAction.MoveFirst,this.m_CaptionMoveFirst,value);
				this.m_CaptionMoveFirst = value;
			}
		}
		[LocalizableCategoryAttribute("sCategoryECOGUI")]
		[DefaultValue("Last")]
		[LocalizableDescriptionAttribute("sPropertyCaptionMoveLast")]
		public string CaptionMoveLast
		{
			get 
			{
				return this.m_CaptionMoveLast;
			}
			set 
			{
				UpdateConnectedComponents(ListAction.MoveLast,this.m_CaptionMoveLast,value);
				this.m_CaptionMoveLast = value;
			}
		}
		[LocalizableCategoryAttribute("sCategoryECOGUI")]
		[DefaultValue("Unlink")]
		[LocalizableDescriptionAttribute("sPropertyCaptionUnlink")]
		public string CaptionUnlink
		{
			get 
			{
				return this.m_CaptionUnlink;
			}
			set 
			{
				UpdateConnectedComponents(ListAction.Unlink,this.m_CaptionUnlink,value);
				this.m_CaptionUnlink = value;
			}

		}
		[LocalizableCategoryAttribute("sCategoryECOGUI")]
		[DefaultValue("Reload")]
		[LocalizableDescriptionAttribute("sPropertyCaptionReload")]
		public string CaptionReload
		{
			get 
			{
				return this.m_CaptionReload;
			}
			set 
			{
				UpdateConnectedComponents(ListAction.Reload,this.m_CaptionReload,value);
				this.m_CaptionReload = value;
			}
		}
		[LocalizableCategoryAttribute("sCategoryECOGUI")]
		[DefaultValue("Show Autoform")]
		[LocalizableDescriptionAttribute("sPropertyCaptionShowAutoForm")]
		public string CaptionShowAutoForm
		{
			get 
			{
				return this.m_CaptionShowAutoForm;
			}
			set 
			{
				UpdateConnectedComponents(ListAction.ShowAutoForm,this.m_CaptionShowAutoForm,value);
				this.m_CaptionShowAutoForm = value;
			}
		}
		[LocalizableCategoryAttribute("sCategoryECOGUI")]
		[DefaultValue("Up")]
		[LocalizableDescriptionAttribute("sPropertyCaptionMoveUp")]
		public string CaptionMoveUp
		{
			get 
			{
				return this.m_CaptionMoveUp;
			}
			set 
			{
				UpdateConnectedComponents(ListAction.MoveUp,this.m_CaptionMoveUp,value);
				this.m_CaptionMoveUp = value;
			}
		}
		[LocalizableCategoryAttribute("sCategoryECOGUI")]
		[DefaultValue("Down")]
		[LocalizableDescriptionAttribute("sPropertyCaptionMoveDown")]
		public string CaptionMoveDown
		{
			get 
			{
				return this.m_CaptionMoveDown;
			}
			set 
			{
				UpdateConnectedComponents(ListAction.MoveDown,this.m_CaptionMoveDown,value);
				this.m_CaptionMoveDown = value;
			}
		}
		
		/// <summary>
		/// A null or empty value turns off the confirmation before Unlink.
		/// </summary>
		[LocalizableCategoryAttribute("sCategoryECOGUI")]
		[DefaultValue("Unlink object?")]
		[LocalizableDescriptionAttribute("sPropertyUnlinkQuestion")]
		public string UnlinkQuestion
		{
			get 
			{
				return this.m_UnlinkQuestion;
			}
			set 
			{
				this.m_UnlinkQuestion = value;
			}
		}
		/// <summary>
		/// A null or empty value turns off the confirmation before Delete.
		/// </summary>
		[LocalizableCategoryAttribute("sCategoryECOGUI")]
		[DefaultValue("Delete object?")]
		[LocalizableDescriptionAttribute("sPropertyDeleteQuestion")]
		public string DeleteQuestion
		{
			get 
			{
				return this.m_DeleteQuestion;
			}
			set 
			{
				this.m_DeleteQuestion = value;
			}
		}

		[Browsable(false)]
		[ObsoleteAttribute("Connect the Extender to a handle using the extendee's RootHandle property. Do not use this property.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public EcoSpace EcoSpace
		{
			set 
			{
			}
		}
		#endregion
	}
}
