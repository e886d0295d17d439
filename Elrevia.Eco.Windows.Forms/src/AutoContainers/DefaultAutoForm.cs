using System;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Eco.Handles;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.AutoContainers
{
  /// <summary>
  /// Form that shows an element in a grid: one row for an object, one row per item for a
  /// list. The columns are the members of the item class that the member visibility allows.
  /// </summary>
  public class DefaultAutoForm : Form, IAutoContainer
  {
    private System.ComponentModel.IContainer components = new System.ComponentModel.Container();
    private ReferenceHandle rhElement;
    private DataGrid dgElement;
    private AutoContainerArgs args;

    public DefaultAutoForm()
    {
      rhElement = new ReferenceHandle();
      components.Add(rhElement);
      dgElement = new DataGrid();
      dgElement.Dock = DockStyle.Fill;
      dgElement.CaptionVisible = false;
      dgElement.MouseDown += new MouseEventHandler(dgElement_MouseDown);
      ClientSize = new Size(400, 240);
      Controls.Add(dgElement);
      Name = "DefaultAutoForm";
    }

    /// <summary>
    /// The handle goes with the form, so a closed form no longer follows its element.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// A list member's cell shows only that it holds a collection; a click on it opens the list in
    /// a container of its own, which the list factory makes one row per item.
    /// </summary>
    private void dgElement_MouseDown(object sender, MouseEventArgs e)
    {
      DataGrid.HitTestInfo hit = dgElement.HitTest(e.X, e.Y);
      if (hit.Type != DataGrid.HitTestType.Cell)
        return;
      IObject o = ((RenderedTuple)rhElement.GetList()[hit.Row]).Element as IObject;
      IElement member = o == null ? null : o.Properties[BindingContext[rhElement].GetItemProperties()[hit.Column].Name];
      if (member != null && member.UmlType is ICollectionType)
        ((Control)AutoContainerService.Instance.RetrieveContainer(member, args)).Show();
    }

    private static bool IsVisible(IFeature feature, AutoContainerMemberVisibility memberVisibility)
    {
      switch (memberVisibility)
      {
        case AutoContainerMemberVisibility.PublicOnly:
          return feature.Visibility == VisibilityKind.Public_;
        case AutoContainerMemberVisibility.ProtectedOrHigher:
          return feature.Visibility != VisibilityKind.Private_;
        default:
          return true;
      }
    }

    #region IAutoContainer Members

    public void BuildControls(IElement element, AutoContainerArgs autoContainerArgs)
    {
      Text = element.UmlType.Name;
      rhElement.StaticValueTypeName = element.UmlType.Name;
      rhElement.AddDefaultProperties = false;
      rhElement.Columns.Clear();
      IClass cls = HandleUtils.ItemType(element.UmlType) as IClass;
      if (cls != null)
      {
        for (int i = 0; i < cls.EcoClass.AllStructuralFeatures.Count; i++)
        {
          IStructuralFeature sf = cls.EcoClass.AllStructuralFeatures[i];
          if (!IsVisible(sf, autoContainerArgs.MemberVisibility))
            continue;
          if (sf is IAssociationEnd && (sf.Name.Length == 0 || !((IAssociationEnd)sf).IsNavigable))
            continue;
          OclColumn column = new OclColumn();
          column.Expression = "self." + sf.Name;
          column.Name = sf.Name;
          column.Nested = sf is IAssociationEnd;
          rhElement.Columns.Add(column);
        }
      }
      dgElement.ReadOnly = autoContainerArgs.ForceReadOnly;
      args = autoContainerArgs;
    }

    public void HookUpGUI(EcoSpace ecoSpace, IElement element)
    {
      rhElement.EcoSpace = ecoSpace;
      rhElement.SetElement(element);
      dgElement.DataSource = rhElement;
    }

    public EcoSpace EcoSpace
    {
      set { rhElement.EcoSpace = value; }
    }

    #endregion
  }
}
