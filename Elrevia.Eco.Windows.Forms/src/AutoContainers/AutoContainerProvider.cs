/*
 * Walks a host control's tree once, at construction, and hooks a double-click handler on every
 * control that exposes a DataSource property. On double-click it reads that DataSource by
 * reflection. When it is an ElementHandle with an element, the handler takes the entry at the
 * control's current row and opens a fresh auto container for it through AutoContainerService, with
 * reuse turned off.
 */
using System;
using System.Windows.Forms;
using Elrevia.Eco.Handles;
using System.Reflection;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.WinForm;

namespace Elrevia.Eco.AutoContainers
{
  public class AutoContainerProvider
  {
    private Control host;
    public Control Host
    {
      get { return host; }
    }

    private EcoSpace ecoSpace;

    public AutoContainerProvider(Control host, EcoSpace ecoSpace)
    {
      EcoSpace = ecoSpace;
      this.host = host;
      // Only controls already in the tree at this point get hooked.
      TraverseControls(host.Controls);
    }

    #region Double click event handling

    private void DoubleClickHandler(object sender, EventArgs e)
    {
      if (EcoSpace == null)
        return;

      // Hooked controls passed IsHookable, so the DataSource property is present here.
      PropertyInfo property = sender.GetType().GetProperty("DataSource");
      Object obj = property.GetValue(sender, null);
      if (obj is ElementHandle)
      {
        if (((ElementHandle)obj).Element == null)
          return;
        IElementCollection collection = ((ElementHandle)obj).Element.GetAsCollection();
        int row = EcoWinFormHelper.GetCurrentIndex((Control)sender);
        // A negative row index, or an entry that is not an IObject, opens nothing.
        if ((row >= 0) && (collection[row] is IObject))
        {
          IAutoContainer autoContainer = AutoContainerService.Instance.CreateContainer((IObject)collection[row],
            new AutoContainerArgs(ecoSpace, false, AutoContainerMemberVisibility.AllMembers, ContainerReusage.NeverReuse));
          (autoContainer as Control).Show();
        }
      }

    }
    #endregion


    private void HookupControl(Control control)
    {
      control.DoubleClick += new EventHandler(DoubleClickHandler);
    }

    /// <summary>
    /// Any control type with a public DataSource property qualifies; subclasses can override this
    /// to narrow the choice.
    /// </summary>
    protected virtual bool IsHookable(Control control)
    {
      return !(((object)control).GetType().GetProperty("DataSource") == null);
    }

    /// <summary>
    /// Recurses into each control's children, so controls nested inside panels or other containers
    /// are hooked too.
    /// </summary>
    private void TraverseControls(Control.ControlCollection controls)
    {
      foreach (Control control in controls)
      {
        if (IsHookable(control))
          HookupControl(control);
        TraverseControls(control.Controls);
      }
    }


    public EcoSpace EcoSpace
    {
      get
      {
        return ecoSpace;
      }
      set
      {
        ecoSpace = value;
      }
    }
  }
}
