/*
 * Extender component that gives ListBox and DataGrid controls two designer properties. When
 * EcoAutoForm is on for a control, double-clicking it opens an auto container for the object in
 * the current row. Per-control settings live in two hashtables keyed by the control. A mouse-down
 * handler records whether a DataGrid click hit a cell or row header. The double-click handler then
 * reads that flag, reads the control's DataSource, and finds an EcoSpace, either the one set on
 * the extender or one derived from the handle. It asks AutoContainerService for a container using
 * the extender's read-only, visibility and reusage settings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using Elrevia.Eco.AutoContainers;

using Elrevia.Eco.Handles;

namespace Elrevia.Eco.WinForm
{

	[
		ProvideProperty("EcoAutoForm", typeof(Control)),
		ProvideProperty("EcoAutoFormReadOnly", typeof(Control)),
		ToolboxItem(true),
		ToolboxItemFilter("System.Windows.Forms"),
		ToolboxBitmap(typeof(EcoAutoFormExtender), "Elrevia.Eco.WinForm.EcoAutoFormExtender.bmp")
	]
	public class EcoAutoFormExtender : System.ComponentModel.Component, IExtenderProvider
	{
		private Elrevia.Eco.Handles.EcoSpace ecoSpace;

		#region IExtenderProvider Members

		/// <summary>
		/// The designer offers the EcoAutoForm properties only on these two control types.
		/// </summary>
		bool IExtenderProvider.CanExtend(object target)
		{
			return (target is ListBox || target is DataGrid);
		}

		#endregion

		/// <summary>
		/// Holds only true entries, because the setters remove a control when given false. A
		/// missing key therefore reads as false.
		/// </summary>
		private Hashtable controlledComponents = new Hashtable();
		private Hashtable readOnlyComponents = new Hashtable();
		private bool m_Enabled = true;
		private Elrevia.Eco.AutoContainers.AutoContainerMemberVisibility m_MemberVisibility = Elrevia.Eco.AutoContainers.AutoContainerMemberVisibility.AllMembers;
		private Elrevia.Eco.AutoContainers.ContainerReusage m_ContainerReusage = Elrevia.Eco.AutoContainers.ContainerReusage.NeverReuse;

		[
			LocalizableDescription("sPropertyEcoAutoForm"),
			LocalizableCategory("sCategoryECOGUI"),
			System.ComponentModel.DefaultValue(false)
		]
		public bool GetEcoAutoForm(Control control)
		{
			// A missing entry returns false, which matches DefaultValue(false).
			if (controlledComponents[control] == null)
				return false;
			else
				return (bool)controlledComponents[control];
		}

		public void SetEcoAutoForm(System.Windows.Forms.Control control, bool value)
		{
			// Removing handlers that were never added does nothing, so turning the property off
			// twice is harmless; turning it on removes them first, so they are attached once.
			if (!value)
			{ //Remove handler if any such
				controlledComponents.Remove(control);
				control.DoubleClick -= new System.EventHandler(this.OnDoubleClick);
				control.MouseDown -= new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			}
			else
			{ //Add handler
				controlledComponents[control] = value;
				control.DoubleClick -= new EventHandler(OnDoubleClick);
				control.MouseDown -= new System.Windows.Forms.MouseEventHandler(OnMouseDown);
				control.DoubleClick += new EventHandler(OnDoubleClick);
				control.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
			}
		}

		[
			System.ComponentModel.DefaultValue(false),
			LocalizableDescription("sPropertyEcoAutoFormReadOnly"),
			LocalizableCategory("sCategoryECOGUI")
		]
		public bool GetEcoAutoFormReadOnly(Control control)
		{
			if (readOnlyComponents[control] == null)
				return false;
			else
				return (bool)readOnlyComponents[control];
		}

		public void SetEcoAutoFormReadOnly(System.Windows.Forms.Control control, bool value)
		{
			if (!value)
			{
				readOnlyComponents.Remove(control);
			}
			else
			{
				readOnlyComponents[control] = value;
			}
		}


		[
			LocalizableDescription("sPropertyExtenderEnabled"),
			LocalizableCategory("sCategoryBehaviour"),
			Browsable(true),
			DefaultValue(true)
		]
		public bool Enabled
		{
			get{ return this.m_Enabled; }
			set{ this.m_Enabled = value; }
		}

		private bool EffectiveEnabled()
		{
			return Enabled;
		}

		[
			LocalizableDescription("sPropertyExtenderMemberVisibility"),
			LocalizableCategory("sCategoryBehaviour"),
			Browsable(true),
			DefaultValue(AutoContainerMemberVisibility.AllMembers)
		]
		public AutoContainerMemberVisibility MemberVisibility
		{
			get { return this.m_MemberVisibility; }
			set { this.m_MemberVisibility = value; }
		}

		[
			LocalizableDescription("sPropertyExtenderContainerReusage"),
			LocalizableCategory("sCategoryBehaviour"),
			Browsable(true),
			System.ComponentModel.DefaultValue(ContainerReusage.NeverReuse)
		]
		public ContainerReusage ContainerReusage
		{
			get { return this.m_ContainerReusage; }
			set { this.m_ContainerReusage = value; }
		}

		/// <summary>
		/// One flag is shared by all extended controls. Each mouse-down overwrites it, and the next
		/// double-click reads it. A mouse-down on a ListBox always resets it to true.
		/// </summary>
		private bool m_LegalMousePosition = true;
		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			m_LegalMousePosition = true;
			if (sender is DataGrid)
			{
				DataGrid grid = (DataGrid)sender;
				DataGrid.HitTestInfo myHitTest = grid.HitTest(e.X, e.Y);
				
				// A click on a column header, caption or empty area leaves the flag false, so a
				// double-click there does nothing.
				m_LegalMousePosition = (myHitTest.Type == DataGrid.HitTestType.Cell) || (myHitTest.Type == DataGrid.HitTestType.RowHeader)
					;

			}
		}

		private void OnDoubleClick(object sender, EventArgs e)
		{
			if (!EffectiveEnabled() || m_LegalMousePosition == false)
				return;
			// Reflection lets one code path read DataSource from both ListBox and DataGrid.
			// Neither is typed here through a base that declares DataSource.
			System.Reflection.PropertyInfo DataProperty = sender.GetType().GetProperty("DataSource");
			object dataSource = DataProperty.GetValue(sender, null);
			ElementHandle handle = dataSource as ElementHandle;
			if (handle != null)
			{
				// An EcoSpace set on the extender takes precedence. When none is set, it is
				// derived from the handle, and if the handle passes both type checks, the
				// RootedHandle result wins because it is assigned last.
				EcoSpace ecoSpace = this.ecoSpace;
				if (ecoSpace == null)
				{
					if (handle is RootHandle)
						ecoSpace = ((RootHandle)handle).EcoSpace;
					if (handle is RootedHandle)
						ecoSpace = EcoWinFormHelper.ConnectedEcoSpace((RootedHandle)handle);
				}
				
				if (handle.Element == null || ecoSpace == null)
					return;
				Elrevia.Eco.ObjectRepresentation.IElementCollection ec = handle.Element.GetAsCollection();
				// A negative index means there is no current row, so nothing opens. Nothing opens
				// either for rows whose element is not an IObject.
				int currentIndex = EcoWinFormHelper.GetCurrentIndex((Control)sender);

				if (currentIndex >= 0 && ec[currentIndex] is Elrevia.Eco.ObjectRepresentation.IObject)
				{
					
					// Any entry counts as read-only, since the table stores only true values.
					bool readOnly = readOnlyComponents[sender] != null;

					Elrevia.Eco.AutoContainers.IAutoContainer container = AutoContainerService.Instance.RetrieveContainer((Elrevia.Eco.ObjectRepresentation.IObject)ec[currentIndex], 
						new AutoContainerArgs(ecoSpace, readOnly, 
						this.MemberVisibility, this.ContainerReusage));

					// A container that is not a Control is still retrieved but is not shown here.
					if (container is Control)
					{
						(container as Control).Show();
						(container as Control).BringToFront();
					}
				}
			}
		}


		/// <summary>
		/// Hidden from the property grid and not serialized by the designer, so it can only be
		/// assigned in code. While it is null, each double-click derives the space from the handle.
		/// </summary>
		[Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public EcoSpace EcoSpace
		{
			get { return this.ecoSpace; }
			set { this.ecoSpace = value; }
		}
	}
}
