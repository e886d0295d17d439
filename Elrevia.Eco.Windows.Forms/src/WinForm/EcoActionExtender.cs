/*
 * Lets Buttons on a form carry an EcoAction, such as database update, undo, redo, checkpoint,
 * toggling activation, or schema creation and evolution, and runs that action on click against the
 * EcoSpace reached through RootHandle. SetEcoAction records each button in m_ExtendedComponents
 * and hooks OnClick, which dispatches on the stored action. Setting RootHandle subscribes to the
 * handle's active changes. ActiveChanged then subscribes to the dirty list, so enabled states and
 * the toggle caption follow activation and dirty state. The caption properties rename buttons
 * whose text still shows the previous caption, leaving user-edited text alone.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Elrevia.Eco.Exceptions;
using Elrevia.Eco.Handles;
using Elrevia.Eco.Globalization;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Services;
using Elrevia.Eco.Subscription;

namespace Elrevia.Eco.WinForm
{
  [
  ProvideProperty("EcoAction", typeof(Control)),
  ToolboxItem(true),
  ToolboxItemFilter("System.Windows.Forms"),
  ToolboxBitmap(typeof(EcoActionExtender), "Elrevia.Eco.WinForm.EcoActionExtender.bmp"),
  Designer("Elrevia.Eco.Handles.Design.EcoActionExtenderDesigner, Elrevia.Eco.Handles.Design")
  ]
  public class EcoActionExtender : Component, IExtenderProvider
  {
    /// <summary>
    /// Forwards the handle's active-state notifications to the extender's ActiveChanged.
    /// </summary>
    private sealed class ActiveChangedAdapter : SubscriberAdapterBase
    {
      public ActiveChangedAdapter(object subscriber) : base(subscriber)
      {}
      protected override void DoReceive(object sender, EventArgs e, object actualSubscriber)
      {
        (actualSubscriber as EcoActionExtender).ActiveChanged();
      }
    }
    /// <summary>
    /// Forwards dirty-list notifications to the extender's DirtyChanged.
    /// </summary>
    private sealed class DirtyChangedAdapter : SubscriberAdapterBase
    {
      public DirtyChangedAdapter(object subscriber) : base(subscriber)
      {}
      protected override void DoReceive(object sender, EventArgs e, object actualSubscriber)
      {
        (actualSubscriber as EcoActionExtender).DirtyChanged();
      }
    }

    #region Behaviour

    /// <summary>
    /// Maps each extended control to its EcoAction; controls set to EcoAction.None are removed, so
    /// every key carries a real action.
    /// </summary>
    private Hashtable m_ExtendedComponents = new Hashtable();
    private ActiveChangedAdapter m_ActiveChangedAdapter = null;
    private DirtyChangedAdapter m_DirtyChangedAdapter = null;

    /// <summary>
    /// Only Buttons get the EcoAction property in the designer, although the get and set methods
    /// accept any Control.
    /// </summary>
    bool IExtenderProvider.CanExtend(object target)
    {
      return target is Button;
    }

    [
    DefaultValue(EcoAction.None),
    LocalizableCategory("sCategoryECOGUI"),
    LocalizableDescription("sPropertyEcoListAction")
    ]
    public EcoAction GetEcoAction(Control control)
    {
      // An unregistered control yields null from the Hashtable and is reported as None.
      if (m_ExtendedComponents[control] == null)
        return EcoAction.None;
      return (EcoAction)m_ExtendedComponents[control];
    }

    /// <summary>
    /// The text is replaced only while it is the control's name or one of the current action
    /// captions, so text typed by the user survives an action change.
    /// </summary>
    private bool MaySetCaption(Control control)
    {
      return (control.Text == control.Name ||
             control.Text == CaptionUpdateDatabase ||
             control.Text == CaptionUndo ||
             control.Text == CaptionRedo ||
        control.Text == CaptionSetCheckPoint ||
        control.Text == CaptionToggleActive ||
        control.Text == CaptionToggleDeactivate ||
        control.Text == CaptionCreateSchema ||
        control.Text == CaptionEvolveSchema);
    }

    /// <summary>
    /// Reads the property named "Caption" plus the enum name; for example EcoAction.Undo reads
    /// CaptionUndo. The enum value must have a matching Caption property.
    /// </summary>
    private string ActionCaption(EcoAction value)
    {
      PropertyInfo LocalProperty = this.GetType().GetProperty("Caption" + value.ToString());
      return (string)LocalProperty.GetValue(this,null);
    }

    public void SetEcoAction(Control control, EcoAction value)
    {
      // Clearing the action unregisters the control, unhooks the click handler and resets the text
      // to the control's name.
      if (value == EcoAction.None)
      {
        m_ExtendedComponents.Remove(control);
        control.Click -= new System.EventHandler(this.OnClick);
        control.Text = control.Name;
      }

      else
      {
        m_ExtendedComponents[control] = value;
        // Click is unhooked before it is added, so OnClick stays hooked once however often an
        // action is set.
        control.Click -= new System.EventHandler(this.OnClick);
        control.Click += new System.EventHandler(this.OnClick);

        if (MaySetCaption(control))
          control.Text = ActionCaption(value);
      }
    }

    #endregion

    #region Data acces

    /// <summary>
    /// Dereferences EffectiveEcoSpace without a null check; OnClick only reaches its callers after
    /// EffectiveEnabled has confirmed a connected EcoSpace.
    /// </summary>
    private IPersistenceService PersistenceService
    {
      get
      {
        return (IPersistenceService)EffectiveEcoSpace.GetEcoService(typeof(IPersistenceService));
      }
    }

    /// <summary>
    /// Unlike the other service accessors, this one returns null when no EcoSpace is connected,
    /// because ActiveChanged and DirtyChanged also run without one.
    /// </summary>
    private IDirtyListService DirtyListService
    {
      get
      {
        if (EffectiveEcoSpace == null)
          return null;
        return (IDirtyListService)EffectiveEcoSpace.GetEcoService(typeof(IDirtyListService));
      }
    }

    private IUndoService UndoService
    {
      get
      {
        return (IUndoService)EffectiveEcoSpace.GetEcoService(typeof(IUndoService));
      }
    }

    #endregion

    #region Service activation / deactivation event handling

    /// <summary>
    /// ActiveChanged is called directly so captions and enabled states refresh at once after the
    /// flip.
    /// </summary>
    private void ToggleActive(Control sender)
    {
      if (EffectiveEcoSpace != null)
        EffectiveEcoSpace.Active = !EffectiveEcoSpace.Active;
      ActiveChanged();
    }

    #endregion

    #region Service manipulation (through Eco services)

    private void UpdateDatabase()
    {
      if (PersistenceService != null && DirtyListService != null)
        PersistenceService.UpdateDatabaseWithList(DirtyListService.AllDirtyObjects());
    }

    /// <summary>
    /// Undo, Redo and SetCheckPoint use UndoService directly, relying on OnClick having checked for
    /// a connected EcoSpace.
    /// </summary>
    private void Undo()
    {
      UndoService.UndoLatest();
    }

    private void Redo()
    {
      UndoService.RedoLatest();
    }

    private void SetCheckPoint()
    {
      UndoService.StartUndoBlock();
    }

    /// <summary>
    /// Non-null only for a DefaultEcoSpace whose persistence mapper is a PersistenceMapperDb;
    /// otherwise the schema actions return without doing anything.
    /// </summary>
    private PersistenceMapperDb PersistenceMapperDb
    {
      get
      {
        if (EffectiveEcoSpace == null || !(EffectiveEcoSpace is DefaultEcoSpace))
          return null;
        return ((DefaultEcoSpace)EffectiveEcoSpace).PersistenceMapper as PersistenceMapperDb;
      }
    }

    private void CreateSchema()
    {
      try
      {
        if (PersistenceMapperDb == null)
          return;
        // Schema work is refused while the EcoSpace is active; the exception is caught below and
        // shown to the user.
        if (EffectiveEcoSpace.Active)
          throw new EcoException(ResManager.GetString(this, "sErrorSystemActive"));
        PersistenceMapperDb.CreateDataBaseSchema((ITypeSystemService)EffectiveEcoSpace.GetEcoService(typeof(ITypeSystemService)), new FormBasedConfigureCleanPS());
      }
      catch (Exception Ex)
      {
        // One level of wrapping is peeled off so the message box shows the underlying cause when
        // there is one.
        Exception InnerEx = Ex.InnerException;
        if (InnerEx == null)
          InnerEx = Ex;
        MessageBox.Show(InnerEx.Message, ResManager.GetString(this, "sCreationAborted"));
      }
    }

    private void EvolveSchema()
    {
      try
      {
        if (PersistenceMapperDb == null)
          return;
        // Same guard as CreateSchema: evolution runs only on an inactive EcoSpace, and the error
        // is shown in a message box.
        if (EffectiveEcoSpace.Active)
          throw new EcoException(ResManager.GetString(this, "sErrorSystemActive"));
        DBEvolutionForm.EvolveDB(PersistenceMapperDb, (ITypeSystemService)EffectiveEcoSpace.GetEcoService(typeof(ITypeSystemService)), false);
      }
      catch (Exception Ex)
      {
        Exception InnerEx = Ex.InnerException;
        if (InnerEx == null)
          InnerEx = Ex;
        MessageBox.Show(InnerEx.Message, ResManager.GetString(this, "sEvolutionCaption"));
      }
    }
    #endregion

    #region ActionExtender event handling

    private void OnClick(object sender, EventArgs e)
    {
      // Disabled extenders, or those without a connected EcoSpace, ignore clicks.
      if (!EffectiveEnabled)
        return;

      // Actions without a case here, such as None, do nothing.
      switch(GetEcoAction(((Control)sender)))
      {
          case EcoAction.UpdateDatabase:
            UpdateDatabase();
            break;
          case EcoAction.Undo:
            Undo();
            break;
          case EcoAction.Redo:
            Redo();
            break;
          case EcoAction.SetCheckPoint:
            SetCheckPoint();
            break;
          case EcoAction.ToggleActive:
            ToggleActive((Control)sender);
            break;
          case EcoAction.CreateSchema:
            CreateSchema();
            break;
          case EcoAction.EvolveSchema:
            EvolveSchema();
            break;
      }
    }

    #endregion

    #region Service subscription event handling


    private void DirtyChanged()
    {
      // UpdateDatabase buttons are enabled only when a dirty list exists and holds dirty objects;
      // buttons with other actions are left as they are.
      bool LocalCanUpdateDatabase = DirtyListService != null && DirtyListService.HasDirtyObjects();
      foreach(Control ExtenderControl in m_ExtendedComponents.Keys)
      {
        switch((EcoAction)m_ExtendedComponents[ExtenderControl])
        {
          case EcoAction.UpdateDatabase :
            ExtenderControl.Enabled = LocalCanUpdateDatabase;
            break;
        }
      }
    }

    private void ActiveChanged()
    {
      // The dirty-list subscription is made lazily, once an EcoSpace provides the service, and at
      // most once until RootHandle clears the adapter.
      if (m_DirtyChangedAdapter == null && DirtyListService != null)
      {
        m_DirtyChangedAdapter = new DirtyChangedAdapter(this);
        DirtyListService.Subscribe(m_DirtyChangedAdapter);
      }
      DirtyChanged();

      bool LocalActive = EffectiveEcoSpace != null && EffectiveEcoSpace.Active;
      // When active, buttons still showing the activate caption switch to the deactivate caption,
      // and the reverse when inactive; custom texts stay untouched.
      if (LocalActive)
        UpdateConnectedComponents(EcoAction.ToggleActive, m_CaptionToggleActive, m_CaptionToggleDeactivate);
      else
        UpdateConnectedComponents(EcoAction.ToggleActive, m_CaptionToggleDeactivate, m_CaptionToggleActive);

      foreach(Control ExtenderControl in m_ExtendedComponents.Keys)
      {
        switch((EcoAction)m_ExtendedComponents[ExtenderControl])
        {
          // Schema buttons are enabled only while the EcoSpace is inactive, matching the guard in
          // CreateSchema and EvolveSchema.
          case EcoAction.CreateSchema:
          case EcoAction.EvolveSchema:
            ExtenderControl.Enabled = !LocalActive;
            break;
        }
      }
    }
    #endregion

    #region Caption manipulation

    /// <summary>
    /// Renames only controls bound to the given action whose text equals oldText exactly.
    /// </summary>
    private void UpdateConnectedComponents(EcoAction action, string oldText, string newText)
    {
      foreach(Control ExtenderControl in m_ExtendedComponents.Keys)
      {
        if((EcoAction)m_ExtendedComponents[ExtenderControl] == action)
          if(ExtenderControl.Text == oldText)
            ExtenderControl.Text = newText;
      }
    }

    string m_CaptionUpdateDatabase =  ResManager.GetString(typeof(EcoActionExtender), "sUpdateDatabase");
    [
    LocalizableCategory("sCategoryECOGUI"),
    LocalizableDescription("sPropertyCaptionUpdateDatabase"),
    DefaultValue("Update DB")
    ]
    public string CaptionUpdateDatabase
    {
      get
      {
        return m_CaptionUpdateDatabase;
      }
      set
      {
        // Buttons still showing the old caption are renamed before the field changes, because the
        // comparison needs the old value.
        UpdateConnectedComponents(EcoAction.UpdateDatabase, m_CaptionUpdateDatabase, value);
        m_CaptionUpdateDatabase = value;
      }
    }

    string m_CaptionUndo =  ResManager.GetString(typeof(EcoActionExtender), "sCaptionUndo");
    [
    LocalizableCategory("sCategoryECOGUI"),
    LocalizableDescription("sPropertyCaptionUndo"),
    DefaultValue("Undo")
    ]
    public string CaptionUndo
    {
      get
      {
        return m_CaptionUndo;
      }
      set
      {
        UpdateConnectedComponents(EcoAction.Undo, m_CaptionUndo, value);
        m_CaptionUndo = value;
      }
    }

    string m_CaptionRedo =  ResManager.GetString(typeof(EcoActionExtender), "sCaptionRedo");
    [
    LocalizableCategory("sCategoryECOGUI"),
    LocalizableDescription("sPropertyCaptionRedo"),
    DefaultValue("Redo")
    ]
    public string CaptionRedo
    {
      get
      {
        return m_CaptionRedo;
      }
      set
      {
        UpdateConnectedComponents(EcoAction.Redo, m_CaptionRedo, value);
        m_CaptionRedo = value;
      }
    }

    string m_CaptionSetCheckPoint =  ResManager.GetString(typeof(EcoActionExtender), "sCaptionSetCheckPoint");
    [
    LocalizableCategory("sCategoryECOGUI"),
    LocalizableDescription("sPropertyCaptionSetCheckPoint"),
    DefaultValue("Set Checkpoint")
    ]
    public string CaptionSetCheckPoint
    {
      get
      {
        return m_CaptionSetCheckPoint;
      }
      set
      {
        UpdateConnectedComponents(EcoAction.SetCheckPoint, m_CaptionSetCheckPoint, value);
        m_CaptionSetCheckPoint = value;
      }
    }

    string m_CaptionToggleActive =  ResManager.GetString(typeof(EcoActionExtender), "sCaptionToggleActive");
    [
    LocalizableCategory("sCategoryECOGUI"),
    LocalizableDescription("sPropertyCaptionToggleActive"),
    DefaultValue("Activate")
    ]
    public string CaptionToggleActive
    {
      get
      {
        return m_CaptionToggleActive;
      }
      set
      {
        UpdateConnectedComponents(EcoAction.ToggleActive, m_CaptionToggleActive, value);
        m_CaptionToggleActive = value;
      }
    }

    string m_CaptionToggleDeactivate =  ResManager.GetString(typeof(EcoActionExtender), "sCaptionToggleDeactivate");
    [
    LocalizableCategory("sCategoryECOGUI"),
    LocalizableDescription("sPropertyCaptionToggleDeactivate"),
    DefaultValue("Deactivate")
    ]
    public string CaptionToggleDeactivate
    {
      get
      {
        return m_CaptionToggleDeactivate;
      }
      set
      {
        // Uses ToggleActive because both toggle captions belong to the same button and alternate
        // with the active state.
        UpdateConnectedComponents(EcoAction.ToggleActive, m_CaptionToggleDeactivate, value);
        m_CaptionToggleDeactivate = value;
      }
    }

    string m_CaptionCreateSchema =  ResManager.GetString(typeof(EcoActionExtender), "sCaptionCreateSchema");
    [
    LocalizableCategory("sCategoryECOGUI"),
    LocalizableDescription("sPropertyCaptionCreateSchema"),
    DefaultValue("Create Schema")
    ]
    public string CaptionCreateSchema
    {
      get
      {
        return m_CaptionCreateSchema;
      }
      set
      {
        UpdateConnectedComponents(EcoAction.CreateSchema, m_CaptionCreateSchema, value);
        m_CaptionCreateSchema = value;
      }
    }

    string m_CaptionEvolveSchema =  ResManager.GetString(typeof(EcoActionExtender), "sCaptionEvolveSchema");
    [
    LocalizableCategory("sCategoryECOGUI"),
    LocalizableDescription("sPropertyCaptionEvolveSchema"),
    DefaultValue("Evolve Schema")
    ]
    public string CaptionEvolveSchema
    {
      get
      {
        return m_CaptionEvolveSchema;
      }
      set
      {
        UpdateConnectedComponents(EcoAction.EvolveSchema, m_CaptionEvolveSchema, value);
        m_CaptionEvolveSchema = value;
      }
    }

    #endregion

    #region Extender options

    private bool enabled = true;
    [
    Browsable(true),
    LocalizableCategory("sCategoryBehaviour"),
    LocalizableDescription("sPropertyExtenderEnabled"),
    DefaultValue(true)
    ]
    public bool Enabled
    {
      set
      {
        enabled = value;
      }
      get
      {
        return enabled;
      }
    }

    /// <summary>
    /// Clicks are acted on only when Enabled is set and RootHandle leads to an EcoSpace.
    /// </summary>
    private bool EffectiveEnabled
    {
      get
      {
        return Enabled && EffectiveEcoSpace != null;
      }
    }
    #endregion

    #region Root handle

    private ElementHandle m_ElementHandle = null;

    [
    Browsable(true),
    DefaultValue(null),EditorAttribute("Elrevia.Eco.Handles.Design.RootHandleEditor, Elrevia.Eco.Handles.Design", typeof(UITypeEditor)),
    LocalizableCategory("sCategoryConnections"),
    LocalizableDescription("sPropertyActionExtenderElementHandle")
    ]
    public ElementHandle RootHandle
    {
      set
      {
        // Both adapters from the previous handle are deactivated first, so its notifications stop
        // reaching this extender.
        if (m_ActiveChangedAdapter != null)
          m_ActiveChangedAdapter.Deactivate();
        m_ActiveChangedAdapter = null;

        if (m_DirtyChangedAdapter != null)
          m_DirtyChangedAdapter.Deactivate();
        // Clearing the dirty adapter lets ActiveChanged subscribe again to the dirty list of the
        // newly connected EcoSpace.
        m_DirtyChangedAdapter = null;

        m_ElementHandle = value;

        if (value != null)
        {
          m_ActiveChangedAdapter = new ActiveChangedAdapter(this);
          m_ElementHandle.SubscribeToActive(m_ActiveChangedAdapter);
        }
        // Runs even when value is null, so the button states and captions reflect the disconnected
        // state.
        ActiveChanged();
      }
      get
      {
        return m_ElementHandle;
      }
    }

    private EcoSpace EffectiveEcoSpace
    {
      get
      {
        // Computed on each access from RootHandle, so a change in the handle's connection is
        // picked up without caching.
        return EcoWinFormHelper.ConnectedEcoSpace(RootHandle);
      }
    }
    #endregion

    [Browsable(false),
    ObsoleteAttribute("Connect the Extender to a handle using the RootHandle property. Do not use this property."),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
    ]
    public EcoSpace EcoSpace
    {
      // Assignments are ignored; RootHandle is the only connection to an EcoSpace, and the
      // property is hidden from the designer and its serialization.
      set
      {
      }
    }
  }
}
