/*
 * Abstract component that holds an element together with the static context it is typed by, and
 * presents it to data binding as a list. Every IList, ITypedList and IBindingList member forwards
 * to the list of a HandleAdapter that is created on first use. That adapter is set up from
 * Columns, Nestings and the three Add flags, and any change to these sets it up again. Three
 * publishers tell subscribers about element, static context and active changes. Setting Variables
 * subscribes to the variable collection, so its changes reach StaticContextChanged, which in turn
 * raises ElementChanged. Subclasses supply the type system, the services, the static type and
 * Active.
 */
namespace Elrevia.Eco.Handles
{
  using System;
  using System.Collections;
  using System.ComponentModel;

  using Elrevia.Eco.Exceptions;
  using Elrevia.Eco.Globalization;
  using Elrevia.Eco.ObjectRepresentation;
  using Elrevia.Eco.Services;
  using Elrevia.Eco.Subscription;
  using Elrevia.Eco.UmlRt;

  public abstract class ElementHandle :
    Component, IStaticContext
    , IEcoServiceProvider
    , ISubscribableElementProvider
    , ITypedList
    , IBindingList
  {
    /// <summary>
    /// Receives change notifications from the OCL variable collection and turns them into
    /// StaticContextChanged on the handle it was made for.
    /// </summary>
    private class VariablesChangedAdapter : SubscriberAdapterBase
    {
      protected override void DoReceive(Object sender, EventArgs e, Object actualSubscriber)
      {
        ((ElementHandle) actualSubscriber).StaticContextChanged();
      }

      public VariablesChangedAdapter(Object subscriber)
        : base(subscriber)
      {
      }
    }

    protected abstract IEcoTypeSystem GetTypeSystem();

    protected abstract IOclTypeService GetOclTypeService();

    protected abstract IClassifier GetStaticUmlType();

    protected abstract Object GetEcoService(Type serviceType);

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public abstract bool Active
    {
      get;
    }

    /// <summary>
    /// Setting Enabled to false raises ActiveChanged if the handle was enabled, and this happens
    /// before the element and variables are dropped.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        Enabled = false;
        m_InternalElement = null;
        m_Variables = null;
      }
      base.Dispose(disposing);
    }

    #region Implementation of IList

    public IList GetList()
    {
      return RenderedListDescriptor.List;
    }

    /// <summary>
    /// The adapter is created on first access. m_ListDescriptor is assigned before SetupProperties,
    /// so the nested use of this property inside the getter returns the new adapter instead of
    /// creating another.
    /// </summary>
    private HandleAdapter RenderedListDescriptor
    {
      get
      {
        if (m_ListDescriptor == null)
        {
          m_ListDescriptor = new HandleAdapter(this);
          RenderedListDescriptor.SetupProperties(Columns, AddDefaultProperties, AddDefaultNestings, 
            AddExternalId, Nestings, DesignMode);
        }
        return m_ListDescriptor;
      }
    }

    /// <summary>
    /// The comparison ignores case through ToLower, so a column "Name" counts as existing when
    /// "name" is requested.
    /// </summary>
    private bool ColumnNameExists(String name)
    {
      for (int i = 0;i<Columns.Count;i++)
      {
        if (name.ToLower() == Columns[i].Name.ToLower())
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// The column gets the feature's name and a "self.&lt;name&gt;" expression. It is marked Nested
    /// only when the feature is an association end.
    /// </summary>
    private AbstractColumn MakeNewColumn(IStructuralFeature sf)
    {
      Column col = new Column();
      col.Expression = "self." + sf.Name;
      col.Name = sf.Name;
      col.Nested = sf is IAssociationEnd;
      return col;
    }

    /// <summary>
    /// Fills Columns from the item type of the static type. For a class it adds a column for each
    /// attribute and each named, navigable association end whose name is not already a column. For
    /// a primitive type it adds one column with the expression "self". Any other type adds nothing.
    /// </summary>
    public void CreateDefaultColumns()
    {
      IClassifier itemType = HandleUtils.ItemType(((IStaticContext) this).StaticUmlType);
      if (itemType is IClass)
      {
        IClass cls = itemType as IClass;
        for (int i = 0;i<=cls.EcoClass.AllStructuralFeatures.Count-1;i++)
        {
          IStructuralFeature sf = cls.EcoClass.AllStructuralFeatures[i];
          if (sf is IAttribute)
          {
            if (!ColumnNameExists(sf.Name))
              Columns.Add(MakeNewColumn(sf));
          }
          else if (sf is IAssociationEnd)
          {
            IAssociationEnd ae = (IAssociationEnd) sf;
            // Association ends with an empty name or that cannot be navigated get no column.
            if (ae.Name.Length > 0 && ae.IsNavigable && !ColumnNameExists(ae.Name))
              Columns.Add(MakeNewColumn(sf));
          }
        }
      }
      else if (itemType is IPrimitiveType)
      {
        Column col = new Column();
        col.Expression = "self";
        Columns.Add(col);
      }
    }

    [LocalizableCategory("sCategoryPresentation"), LocalizableDescription("sPropertyColumns"),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public ColumnCollection Columns
    {
      get
      {
        if (m_Columns == null)
        {
          // The collection is created on first access with an ItemStaticContext over this handle,
          // and is wired so that its changes set the adapter up again.
          m_Columns = new ColumnCollection(new ItemStaticContext(this));
          m_Columns.OnChange += ColumnsOrNestingsChanged;
        }
        return m_Columns;
      }
    }

    [LocalizableCategory("sCategoryPresentation"), LocalizableDescription("sPropertyNestings"),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
     Editor("CollectionEditor", "UITypeEditor")]
    public NestingCollection Nestings
    {
      get
      {
        if (m_Nestings == null)
        {
          m_Nestings = new NestingCollection(this);
          m_Nestings.OnChange += ColumnsOrNestingsChanged;
        }
        return m_Nestings;
      }
    }

    [LocalizableCategory("sCategoryPresentation"), LocalizableDescription("sPropertyAddDefaultProperties"), DefaultValue(true)]
    public bool AddDefaultProperties
    {
      get { return m_AddDefaultProperties; }
      set
      {
        // Setting the same value is a no-op; a real change sets the adapter up again through
        // ColumnsOrNestingsChanged.
        if (value != m_AddDefaultProperties)
        {
          m_AddDefaultProperties = value;
          ColumnsOrNestingsChanged(this, EventArgs.Empty);
        }
      }
    }

    [LocalizableCategory("sCategoryPresentation"), LocalizableDescription("sPropertyAddExternalId"), DefaultValue(false)]
    public bool AddExternalId
    {
      get { return m_AddExternalId; }
      set
      {
        if (value != m_AddExternalId)
        {
          m_AddExternalId = value;
          ColumnsOrNestingsChanged(this, EventArgs.Empty);
        }
      }
    }

    [LocalizableCategory("sCategoryPresentation"), LocalizableDescription("sPropertyAddDefaultNestings"), DefaultValue(false)]
    public bool AddDefaultNestings
    {
      get { return m_AddDefaultNestings; }
      set
      {
        if (value != m_AddDefaultNestings)
        {
          m_AddDefaultNestings = value;
          ColumnsOrNestingsChanged(this, EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Does nothing until the adapter exists, because creating the adapter runs SetupProperties
    /// with the current settings anyway.
    /// </summary>
    private void ColumnsOrNestingsChanged(Object dummy1, EventArgs dummy2)
    {
      if (m_ListDescriptor != null)
      {
        RenderedListDescriptor.SetupProperties(Columns, AddDefaultProperties, AddDefaultNestings, AddExternalId, Nestings, DesignMode);
      }
    }

    [LocalizableCategory("sCategoryPresentation"), LocalizableDescription("sPropertyDeriveValue")]
    public event DeriveEventHandler DeriveValue
    {
      // Adding or removing a handler creates the adapter if it does not exist yet, and the handler
      // is attached to the adapter's TupleDescriptor.
      add { RenderedListDescriptor.TupleDescriptor.DeriveValue += value; }
      remove { RenderedListDescriptor.TupleDescriptor.DeriveValue -= value; }
    }

    [LocalizableCategory("sCategoryPresentation"), LocalizableDescription("sPropertyDeriveValue")]
    public event ReverseDeriveEventHandler ReverseDeriveValue
    {
      add { RenderedListDescriptor.TupleDescriptor.ReverseDeriveValue += value; }
      remove { RenderedListDescriptor.TupleDescriptor.ReverseDeriveValue -= value; }
    }

    #endregion

    public Object RenderElement(IElement element)
    {
      return RenderedListDescriptor.GetRenderedTupleForElement(element);
    }

    /// <summary>
    /// The property is found by name among the typed-list item properties. With autoConvert the
    /// value first goes through that property's TypeConverter.ConvertFrom, and is then written to
    /// the item.
    /// </summary>
    public void SetRenderedElementProperty(Object item, String propertyName, Object value, bool autoConvert)
    {
      PropertyDescriptor property = ((ITypedList) this).GetItemProperties(null)[propertyName];
      if (autoConvert)
      {
        value = property.Converter.ConvertFrom(value);
      }
      property.SetValue(item, value);
    }

    #region Implementation of IStaticContext

    IEcoTypeSystem IStaticContext.TypeSystem
    {
      get { return GetTypeSystem(); }
    }

    IOclTypeService IStaticContext.OclTypeService
    {
      get { return GetOclTypeService(); }
    }

    IExternalVariableList IStaticContext.VariableList
    {
      // Uses the overridable EffectiveVariables; in this base class that is null when no Variables
      // are set.
      get { return EffectiveVariables(); }
    }

    IClassifier IStaticContext.StaticUmlType
    {
      get { return GetStaticUmlType(); }
    }

    #endregion

    #region Implementation of IEcoServiceProvider

    Object IEcoServiceProvider.GetEcoService(Type serviceType)
    {
      return GetEcoService(serviceType);
    }

    #endregion

    public void SubscribeToStaticContext(ISubscriber subscriber)
    {
      m_StaticContextChangedPublisher.AddSubscription(subscriber);
    }

    /// <summary>
    /// Hook that Element calls before reading InternalElement, letting a subclass fill it lazily;
    /// the base version does nothing.
    /// </summary>
    protected virtual void EnsureInternalElement()
    {
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IElement Element
    {
      // An inactive handle returns null without calling EnsureInternalElement.
      get
      {
        if (Active)
        {
          EnsureInternalElement();
          return InternalElement;
        }
        return null;
      }
    }

    #region Implementation of ISubscribableElementProvider

    public void SubscribeToElement(ISubscriber subscriber)
    {
      m_ElementChangedPublisher.AddSubscription(subscriber);
    }

    #endregion

    /// <summary>
    /// Drains the shared DisplayQueue synchronously, for every handle and not only this one.
    /// </summary>
    public static void EnsureAllBindingLists()
    {
      DisplayQueue.DisplayAll();
    }

    public void EnsureBindingList()
    {
      RenderedListDescriptor.EnsureCurrent();
    }

    protected void ElementChanged()
    {
      m_ElementChangedPublisher.Send(this, EventArgs.Empty);
    }

    protected virtual IExternalVariableList EffectiveVariables()
    {
      if (Variables == null)
        return null;
      return Variables.OclVariableCollection;
    }

    /// <summary>
    /// Static-context subscribers are told first, then the adapter (if one exists) is set up again
    /// for the new context, and last the element subscribers are told.
    /// </summary>
    protected virtual void StaticContextChanged()
    {
      m_StaticContextChangedPublisher.Send(this, EventArgs.Empty);
      if (m_ListDescriptor != null)
      {
        RenderedListDescriptor.SetupProperties(Columns, AddDefaultProperties, AddDefaultNestings, AddExternalId, Nestings, DesignMode);
      }
      ElementChanged();
    }

    /// <summary>
    /// Throws when the current element's type is not IsA the static type; there is no check when
    /// the element or the static type is null.
    /// </summary>
    protected void CheckType()
    {
      IElement element = Element;
      if (element != null)
      {
        if ((GetStaticUmlType()) != null
            && !element.UmlType.EcoClassifier.IsA(GetStaticUmlType()))
        {
          throw new EcoException(
            ResManager.GetString(this, "sTypeMismatchInHandle", element.UmlType.Name, GetStaticUmlType().Name));
        }
      }
    }

    protected IElement InternalElement
    {
      get { return m_InternalElement; }
      set
      {
        // The same type check as CheckType, applied when the value is assigned; null is always
        // accepted, and so is any element when there is no static type.
        if ((value != null) && (GetStaticUmlType() != null) && !value.UmlType.EcoClassifier.IsA(GetStaticUmlType()))
        {
          throw new EcoException(ResManager.GetString(this, "sStaticTypeNotMatching",
            value.UmlType.Name, GetStaticUmlType().Name));
        }
        m_InternalElement = value;
      }
    }

    protected virtual bool RefersToComponent(Object component)
    {
      return false;
    }

    protected virtual void ActiveChanged()
    {
      m_ActiveChangedPublisher.Send(this, EventArgs.Empty);
    }

    public void SubscribeToActive(ISubscriber subscriber)
    {
      m_ActiveChangedPublisher.AddSubscription(subscriber);
    }

    [LocalizableCategory("sCategoryPresentation"), LocalizableDescription("sPropertyEnabled"), DefaultValue(true)]
    public bool Enabled
    {
      get { return m_Enabled; }
      set
      {
        // Compares against the current value, so assigning the same value raises no ActiveChanged.
        if (Enabled != value)
        {
          m_Enabled = value;
          ActiveChanged();
        }
      }
    }

    [LocalizableCategory("sCategoryOCL"), LocalizableDescription("sPropertyVariables"), DefaultValue(null),
    Browsable(true)]
    public OclVariables Variables
    {
      get
      {
        return m_Variables;
      }

      set
      {
        if (value != Variables)
        {
          if (value != null)
          {
            // A variables object that links back to this handle is rejected before anything is
            // changed.
            if (value.LinksToHandle(this))
            {
              throw new EcoException(ResManager.GetString(this, "sCircularReference"));
            }
          }

          m_Variables = value;
          // The static context change is raised before the subscription to the new variable
          // collection is made.
          StaticContextChanged();

          // The previous adapter is deactivated so the old collection's notifications stop
          // reaching this handle; a fresh adapter is created even when the new value is null.
          if (m_VariablesChangedAdapter != null)
            m_VariablesChangedAdapter.Deactivate();

          m_VariablesChangedAdapter = new VariablesChangedAdapter(this);
          if (value != null)
            ((IExternalVariableList) value.OclVariableCollection).Subscribe(m_VariablesChangedAdapter);
        }
      }
    }

    #region Implementation of IList - extra methods

    #region Implementation of IEnumerable

    IEnumerator IEnumerable.GetEnumerator()
    {
      // The enumerator comes from the adapter's list, so enumerating also creates the adapter if
      // it does not exist yet.
      return GetList().GetEnumerator();
    }

    #endregion

    #region Implementation of ICollection

    bool ICollection.IsSynchronized
    {
      get { return GetList().IsSynchronized; }
    }

    int ICollection.Count
    {
      get { return GetList().Count; }
    }

    void ICollection.CopyTo(Array array, int index)
    {
      GetList().CopyTo(array, index);
    }

    Object ICollection.SyncRoot
    {
      get { return GetList().SyncRoot; }
    }

    #endregion

    #region Implementation of IList

    bool IList.IsReadOnly
    {
      get { return GetList().IsReadOnly; }
    }

    Object IList.this[int index]
    {
      get { return GetList()[index]; }
      set { GetList()[index] = value; }
    }

    void IList.RemoveAt(int index)
    {
      GetList().RemoveAt(index);
    }

    void IList.Insert(int index, Object value)
    {
      GetList().Insert(index, value);
    }

    void IList.Remove(Object value)
    {
      GetList().Remove(value);
    }

    bool IList.Contains(Object value)
    {
      return GetList().Contains(value);
    }

    void IList.Clear()
    {
      GetList().Clear();
    }

    int IList.IndexOf(Object value)
    {
      return GetList().IndexOf(value);
    }

    int IList.Add(Object value)
    {
      return GetList().Add(value);
    }

    bool IList.IsFixedSize
    {
      get { return GetList().IsFixedSize; }
    }

    #endregion

    #region Implementation of ITypedList

    /// <summary>
    /// Casts the adapter's list with as; both this and GetBindingList return whatever that list
    /// implements.
    /// </summary>
    private ITypedList GetTypedList()
    {
      return GetList() as ITypedList;
    }

    PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
    {
      return GetTypedList().GetItemProperties(listAccessors);
    }

    String ITypedList.GetListName(PropertyDescriptor[] listAccessors)
    {
      return GetTypedList().GetListName(listAccessors);
    }

    #endregion

    #region Implementation of IBindingList

    private IBindingList GetBindingList()
    {
      return GetList() as IBindingList;
    }

    bool IBindingList.AllowEdit
    {
      get { return GetBindingList().AllowEdit; }
    }

    bool IBindingList.AllowNew
    {
      get { return GetBindingList().AllowNew; }
    }

    bool IBindingList.AllowRemove
    {
      get { return GetBindingList().AllowRemove; }
    }

    bool IBindingList.IsSorted
    {
      get { return GetBindingList().IsSorted; }
    }

    ListSortDirection IBindingList.SortDirection
    {
      get { return GetBindingList().SortDirection; }
    }

    PropertyDescriptor IBindingList.SortProperty
    {
      get { return GetBindingList().SortProperty; }
    }

    bool IBindingList.SupportsChangeNotification
    {
      get { return GetBindingList().SupportsChangeNotification; }
    }

    bool IBindingList.SupportsSearching
    {
      get { return GetBindingList().SupportsSearching; }
    }

    bool IBindingList.SupportsSorting
    {
      get { return GetBindingList().SupportsSorting; }
    }

    void IBindingList.AddIndex(PropertyDescriptor prop)
    {
      GetBindingList().AddIndex(prop);
    }

    Object IBindingList.AddNew()
    {
      return GetBindingList().AddNew();
    }

    void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
    {
      GetBindingList().ApplySort(property, direction);
    }

    int IBindingList.Find(PropertyDescriptor prop, Object key)
    {
      return GetBindingList().Find(prop, key);
    }

    void IBindingList.RemoveIndex(PropertyDescriptor prop)
    {
      GetBindingList().RemoveIndex(prop);
    }

    void IBindingList.RemoveSort()
    {
      GetBindingList().RemoveSort();
    }

    /// <summary>
    /// Handlers are attached to the adapter's list, so they receive that list's change events
    /// directly.
    /// </summary>
    event ListChangedEventHandler IBindingList.ListChanged
    {
      add { GetBindingList().ListChanged += value; }
      remove { GetBindingList().ListChanged -= value; }
    }

    #endregion

    #endregion

    /// <summary>
    /// Null until first needed; ColumnsOrNestingsChanged and StaticContextChanged check it so that
    /// changes made earlier do not create it.
    /// </summary>
    private HandleAdapter m_ListDescriptor;
    private bool m_AddDefaultProperties = true;
    private ColumnCollection m_Columns;
    private NestingCollection m_Nestings;
    private IElement m_InternalElement;
    private bool m_AddExternalId = false;
    private bool m_AddDefaultNestings = false;
    private VariablesChangedAdapter m_VariablesChangedAdapter;
    private OclVariables m_Variables;
    private readonly Publisher m_ElementChangedPublisher = new Publisher();
    private readonly Publisher m_StaticContextChangedPublisher = new Publisher();
    private readonly Publisher m_ActiveChangedPublisher = new Publisher();
    private bool m_Enabled = true;
  }
}
