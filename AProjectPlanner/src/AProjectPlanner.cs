namespace AProjectPlanner
{
  using Elrevia.Eco.ObjectImplementation;
  using Elrevia.Eco.ObjectRepresentation;
  using Elrevia.Eco.Subscription;
  using Elrevia.Eco.UmlCodeAttributes;
  using Elrevia.Eco.UmlRt;
  using System;
  using System.Collections;
  
  
  /// <summary>
  /// Wrapper interface representing a collection of IProject objects.
  /// </summary>
  public interface IProjectList : IList
  {
    
    /// <summary>
    /// Provides access to the IProject at the given index.
    /// </summary>
    new AProjectPlanner.Project this[int index]
    {
      get;
      set;
    }
    
    /// <summary>
    /// Adds the given IProject object to the list.
    /// </summary>
    int Add(AProjectPlanner.Project value);
    
    /// <summary>
    /// Returns whether the the given IProject object is in the list.
    /// </summary>
    bool Contains(AProjectPlanner.Project value);
    
    /// <summary>
    /// Returns the list index of the given IProject object, or -1 if not in the list.
    /// </summary>
    int IndexOf(AProjectPlanner.Project value);
    
    /// <summary>
    /// Inserts the given IProject object to the list at the given list position.  Objects stored beyond that position are moved to make room.
    /// </summary>
    void Insert(int index, AProjectPlanner.Project value);
    
    /// <summary>
    /// Removes the given IProject object from the list.
    /// </summary>
    void Remove(AProjectPlanner.Project value);
  }
  
  /// <summary>
  /// Wrapper interface representing a collection of IResource objects.
  /// </summary>
  public interface IResourceList : System.Collections.IList
  {
    
    /// <summary>
    /// Provides access to the IResource at the given index.
    /// </summary>
    new AProjectPlanner.Resource this[int index]
    {
      get;
      set;
    }
    
    /// <summary>
    /// Adds the given IResource object to the list.
    /// </summary>
    int Add(AProjectPlanner.Resource value);
    
    /// <summary>
    /// Returns whether the the given IResource object is in the list.
    /// </summary>
    bool Contains(AProjectPlanner.Resource value);
    
    /// <summary>
    /// Returns the list index of the given IResource object, or -1 if not in the list.
    /// </summary>
    int IndexOf(AProjectPlanner.Resource value);
    
    /// <summary>
    /// Inserts the given IResource object to the list at the given list position.  Objects stored beyond that position are moved to make room.
    /// </summary>
    void Insert(int index, AProjectPlanner.Resource value);
    
    /// <summary>
    /// Removes the given IResource object from the list.
    /// </summary>
    void Remove(AProjectPlanner.Resource value);
  }
  
  /// <summary>
  /// Wrapper interface representing a collection of ITaskTime objects.
  /// </summary>
  public interface ITaskTimeList : System.Collections.IList
  {
    
    /// <summary>
    /// Provides access to the ITaskTime at the given index.
    /// </summary>
    new AProjectPlanner.TaskTime this[int index]
    {
      get;
      set;
    }
    
    /// <summary>
    /// Adds the given ITaskTime object to the list.
    /// </summary>
    int Add(AProjectPlanner.TaskTime value);
    
    /// <summary>
    /// Returns whether the the given ITaskTime object is in the list.
    /// </summary>
    bool Contains(AProjectPlanner.TaskTime value);
    
    /// <summary>
    /// Returns the list index of the given ITaskTime object, or -1 if not in the list.
    /// </summary>
    int IndexOf(AProjectPlanner.TaskTime value);
    
    /// <summary>
    /// Inserts the given ITaskTime object to the list at the given list position.  Objects stored beyond that position are moved to make room.
    /// </summary>
    void Insert(int index, AProjectPlanner.TaskTime value);
    
    /// <summary>
    /// Removes the given ITaskTime object from the list.
    /// </summary>
    void Remove(AProjectPlanner.TaskTime value);
  }

  /// <summary>
  /// Wrapper interface representing a collection of IAbstractTask objects.
  /// </summary>
  public interface IAbstractTaskList : System.Collections.IList
  {
    
    /// <summary>
    /// Provides access to the IAbstractTask at the given index.
    /// </summary>
    new AProjectPlanner.AbstractTask this[int index]
    {
      get;
      set;
    }
    
    /// <summary>
    /// Adds the given IAbstractTask object to the list.
    /// </summary>
    int Add(AProjectPlanner.AbstractTask value);
    
    /// <summary>
    /// Returns whether the the given IAbstractTask object is in the list.
    /// </summary>
    bool Contains(AProjectPlanner.AbstractTask value);
    
    /// <summary>
    /// Returns the list index of the given IAbstractTask object, or -1 if not in the list.
    /// </summary>
    int IndexOf(AProjectPlanner.AbstractTask value);
    
    /// <summary>
    /// Inserts the given IAbstractTask object to the list at the given list position.  Objects stored beyond that position are moved to make room.
    /// </summary>
    void Insert(int index, AProjectPlanner.AbstractTask value);
    
    /// <summary>
    /// Removes the given IAbstractTask object from the list.
    /// </summary>
    void Remove(AProjectPlanner.AbstractTask value);
  }
  /// <summary>
  /// General package for core classes
  /// </summary>
  [EcoCodeGenVersion("1.0")]
  [UmlMetaAttribute("ownedElement", typeof(Task))]
  [UmlMetaAttribute("ownedElement", typeof(Resource))]
  [UmlMetaAttribute("ownedElement", typeof(Project))]
  [UmlMetaAttribute("ownedElement", typeof(TaskTime))]
  [UmlMetaAttribute("ownedElement", typeof(AbstractTask))]
  [UmlMetaAttribute("ownedElement", typeof(TaskCollection))]
  [UmlElement("Package")]
  public abstract class CoreClassesPackage
  {
    
    /// <summary>
    /// The package class is abstract and carries only attributes listing the model's classes and
    /// associations; it holds no data.
    /// </summary>
    protected CoreClassesPackage()
    {
    }
    
    #region Association Pointer Classes
		
    /// <summary>
    /// These empty nested classes exist only as type markers that the association attributes on the
    /// properties refer to.
    /// </summary>
    [UmlElement("Association")]
    [UmlTaggedValue("derived", "False")]
    public class ProjectTasks
    {
      
      public ProjectTasks()
      {
      }
    }
    
    [UmlElement("Association")]
    [UmlTaggedValue("derived", "False")]
    public class TaskTimesPerTask
    {
      
      public TaskTimesPerTask()
      {
      }
    }
    
    [UmlElement("Association")]
    [UmlTaggedValue("derived", "False")]
    public class TaskTimeRules
    {
      
      public TaskTimeRules()
      {
      }
    }

    [UmlElement("Association")]
    [UmlTaggedValue("derived", "False")]
    public class Bookings
    {
      
      public Bookings()
      {
      }
    }

    [UmlElement("Association")]
    [UmlTaggedValue("derived", "False")]
    public class TaskNesting
    {
      
      public TaskNesting()
      {
      }
    }
    #endregion
  }
  
  /// <summary>
  /// A project with its top level tasks.
  /// </summary>
  [UmlElement]
  public class Project : ILoopBack, IObjectProvider
  {
    [EcoAutoGenerated()]
    protected internal const int ProjectFirstMember = 0;

    [EcoAutoGenerated()]
    protected internal const int ProjectMemberCount = 2;

    /// <summary>
    /// Marshaller object to interface the persistence mechanisms.
    /// </summary>
    [EcoAutoGenerated()]
    protected IContent _content;

    /// <summary>
    /// Gets the IObject that represents this Eco-enabled object.
    /// </summary>
    [EcoAutoGenerated()]
    public IObject AsIObject()
    {
      // Throws NullReferenceException if the content was released by Deinitialize.
      return _content.AsIObject();
    }

    [EcoAutoGenerated()]
    public Project(IContent content)
    {
      _content = content;
    }

    [EcoAutoGenerated()]
    protected string _Name
    {
      get
      {
        // Member slot 0 holds the name; the slot numbers used by these underscore accessors must
        // stay in step with the Index values on the public properties and with the switch cases
        // below.
        return ((string)(_content.get_MemberByIndex(0)));
      }
      set
      {
        _content.set_MemberByIndex(0, value);
      }
    }

    [EcoAutoGenerated()]
    protected IList _RootTasks
    {
      get
      {
        // Slot 1 is the ordered task list owned by the content object; only a getter exists, so
        // callers change the list in place.
        return ((IList)(_content.get_MemberByIndex(1)));
      }
    }

    [EcoAutoGenerated()]
    public virtual object get_MemberByIndex(int index)
    {
      switch (index)
      {
        case 0:
            return Name;
        case 1:
            return RootTasks;
        default:
            // Indexes outside the members listed above fail here rather than returning null, so a
            // bad index surfaces at once as an exception.
            throw new IndexOutOfRangeException();
      }
    }

    [EcoAutoGenerated()]
    public virtual void set_MemberByIndex(int index, object value)
    {
      switch (index)
      {
        case 0:
            Name = ((string)(value));
            break;
        default:
            // Index 1 (RootTasks) has no case here: the task list is reached through its getter
            // and changed by adding and removing items, never replaced as a whole, so setting it
            // by index throws like any unknown index.
            throw new IndexOutOfRangeException();
      }
    }

    [EcoAutoGenerated()]
    protected void Initialize(IEcoServiceProvider serviceProvider)
    {
      // Content is created only when the content-taking constructor has not already supplied it,
      // so calling Initialize twice creates no second content object.
      if (_content == null)
      {
        IInternalObjectContentFactory factory;
        // The factory is looked up each time from the service provider; if the provider lacks it,
        // the cast gets null and the next line throws.
        factory = ((IInternalObjectContentFactory)(serviceProvider.GetEcoService(typeof(IInternalObjectContentFactory))));
        _content = factory.CreateContent(this);
      }
    }

    /// <summary>
    /// This method is called when an constructor for this object was called
    /// and the factory has succeeded in creating its content object.  This allows
    /// the content to destroy itself safely, in the event of the constructor failing
    /// after the content was created.  This method will not be called if there is some
    /// sort of serious runtime error, such as running out of memory.
    /// </summary>
    [EcoAutoGenerated()]
    protected void Deinitialize(IEcoServiceProvider serviceProvider)
    {
      // The null check keeps a second call from reporting the same failed content twice, since
      // _content is cleared afterwards.
      if (_content != null)
      {
        IInternalObjectContentFactory factory;
        factory = ((IInternalObjectContentFactory)(serviceProvider.GetEcoService(typeof(IInternalObjectContentFactory))));
        // Tells the factory that creating this object failed, so the content made in Initialize is
        // released before the exception goes on.
        factory.CreateContentFailed(_content, this);
        _content = null;
      }
    }

    /// <summary>
    /// This constructor is not normally called directly from eco enabled objects,
    /// since they are created using a factory.
    /// </summary>
    [EcoAutoMaintained()]
    public Project(IEcoServiceProvider serviceProvider)
    {
      // Content must exist before the user section runs, since every property reads through
      // _content.
      Initialize(serviceProvider);
      try
      {
        // Begin user section Project.Constructor
        // End   user section Project.Constructor
      }
      catch (Exception)
      {
        // Releases the content created above if the user section throws, then rethrows the
        // original exception unchanged.
        Deinitialize(serviceProvider);
        throw;
      }
    }
		
    /// <summary>
    /// The ordered top level tasks of the project.
    /// </summary>
    [UmlElement("AssociationEnd", Index=1)]
    [UmlMetaAttribute("association", typeof(CoreClassesPackage.ProjectTasks), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..n")]
    [UmlMetaAttribute("aggregation", AggregationKind.Aggregate)]
    [UmlTaggedValue("Eco.Ordered", "True")]
    [EcoAutoMaintained()]
    public IAbstractTaskList RootTasks
    {
      get
      {
        // A new adapter is built on every read; it holds no state of its own and only casts items
        // of the underlying list, so two reads see the same contents.
        return new AbstractTask.AbstractTaskListAdapter(_RootTasks);
      }
    }
		
    /// <summary>
    /// &lt;&lt;Auto generated documentation&gt;&gt;
    /// </summary>
    [UmlElement(Index=0)]
    [UmlTaggedValue("derived", "False")]
    [EcoAutoMaintained()]
    public string Name
    {
      get
      {
        return _Name;
      }
      set
      {
        _Name = value;
      }
    }
		
    /// <summary>
    /// Wrapper class representing a collection of IProject objects.
    /// </summary>
    [EcoAutoGenerated()]
    public class ProjectListAdapter : ObjectListAdapter, IProjectList
    {
      
      #region Accessors
			
      /// <summary>
      /// Provides indexed access to the IProject objects.
      /// </summary>
      public Project this[int index]
      {
        get
        {
          // The cast throws if the list holds an object of another type; null entries come back as
          // null.
          return ((Project)(Adaptee[index]));
        }
        set
        {
          Adaptee[index] = value;
        }
      }
			
      public ProjectListAdapter(IList source) : 
              base(source)
      {
      }
      #endregion
			
      /// <summary>
      /// Adds the given IProject object to the list.
      /// </summary>
      public int Add(Project value)
      {
        // Returns the index the underlying list gives for the added item.
        return Adaptee.Add(value);
      }
			
      /// <summary>
      /// Returns whether the the given IProject object is in the list.
      /// </summary>
      public bool Contains(Project value)
      {
        return Adaptee.Contains(value);
      }
			
      /// <summary>
      /// Returns the list index of the given IProject object, or -1 if not in the list.
      /// </summary>
      public int IndexOf(Project value)
      {
        return Adaptee.IndexOf(value);
      }
			
      /// <summary>
      /// Inserts the given IProject object to the list at the given index.  Objects stored beyond that index are moved to make room.
      /// </summary>
      public void Insert(int index, Project value)
      {
        Adaptee.Insert(index, value);
      }
			
      /// <summary>
      /// Removes the given IProject object from the list.
      /// </summary>
      public void Remove(Project value)
      {
        Adaptee.Remove(value);
      }
    }
  }
  
  /// <summary>
  /// A description of what execution time there is for a task.
  /// </summary>
  [UmlElement]
  public class TaskTime : ILoopBack, IObjectProvider
  {
    [EcoAutoGenerated()]
    protected internal const int TaskTimeFirstMember = 0;

    [EcoAutoGenerated()]
    protected internal const int TaskTimeMemberCount = 7;

    /// <summary>
    /// Marshaller object to interface the persistence mechanisms.
    /// </summary>
    [EcoAutoGenerated()]
    protected IContent _content;

    /// <summary>
    /// Gets the IObject that represents this Eco-enabled object.
    /// </summary>
    [EcoAutoGenerated()]
    public IObject AsIObject()
    {
      return _content.AsIObject();
    }

    [EcoAutoGenerated()]
    public TaskTime(IContent content)
    {
      _content = content;
    }

    [EcoAutoGenerated()]
    protected System.DateTime _Start
    {
      get
      {
        // The cast unboxes the stored value, so the slot must hold a DateTime; a null or other
        // type stored there makes this read throw.
        return ((System.DateTime)(_content.get_MemberByIndex(0)));
      }
      set
      {
        _content.set_MemberByIndex(0, value);
      }
    }

    [EcoAutoGenerated()]
    protected System.DateTime _Stop
    {
      get
      {
        return ((System.DateTime)(_content.get_MemberByIndex(1)));
      }
      set
      {
        _content.set_MemberByIndex(1, value);
      }
    }

    [EcoAutoGenerated()]
    protected double _PercentPerformed
    {
      get
      {
        // Unboxing to double needs the slot to hold a boxed double exactly; a boxed int or float
        // would make the cast throw.
        return ((double)(_content.get_MemberByIndex(2)));
      }
      set
      {
        _content.set_MemberByIndex(2, value);
      }
    }

    [EcoAutoGenerated()]
    protected Task _OwningTask
    {
      get
      {
        return ((Task)(_content.get_MemberByIndex(3)));
      }
      set
      {
        _content.set_MemberByIndex(3, value);
      }
    }

    [EcoAutoGenerated()]
    protected IList _DependsOn
    {
      get
      {
        // Slot 4 holds the list of task times this one depends on; it has no setter, matching the
        // missing case in set_MemberByIndex.
        return ((IList)(_content.get_MemberByIndex(4)));
      }
    }

    [EcoAutoGenerated()]
    protected TaskTime _ProduceBefore
    {
      get
      {
        // DependsOn and ProduceBefore are the two ends of the same TaskTimeRules association, so
        // setting ProduceBefore on one slot is expected to show this slot in the other one's
        // DependsOn.
        return ((TaskTime)(_content.get_MemberByIndex(5)));
      }
      set
      {
        _content.set_MemberByIndex(5, value);
      }
    }

    [EcoAutoGenerated()]
    protected Resource _Resource
    {
      get
      {
        return ((Resource)(_content.get_MemberByIndex(6)));
      }
      set
      {
        // Resource is one end of the Bookings association, whose other end is Resource.TaskTimes,
        // so a booking is seen from both sides.
        _content.set_MemberByIndex(6, value);
      }
    }

    [EcoAutoGenerated()]
    public virtual object get_MemberByIndex(int index)
    {
      switch (index)
      {
        case 0:
            return Start;
        case 1:
            return Stop;
        case 2:
            return PercentPerformed;
        case 3:
            return OwningTask;
        case 4:
            return DependsOn;
        case 5:
            return ProduceBefore;
        case 6:
            return Resource;
        default:
            // Indexes 0 to 6 match TaskTimeMemberCount of 7; any value outside that range throws
            // instead of returning a default.
            throw new IndexOutOfRangeException();
      }
    }

    [EcoAutoGenerated()]
    public virtual void set_MemberByIndex(int index, object value)
    {
      switch (index)
      {
        case 0:
            Start = ((System.DateTime)(value));
            break;
        case 1:
            Stop = ((System.DateTime)(value));
            break;
        case 2:
            PercentPerformed = ((double)(value));
            break;
        case 3:
            OwningTask = ((Task)(value));
            break;
        // Index 4 (DependsOn) is skipped on purpose: it is a list member and, like other list
        // members, is changed through its contents, never by assignment, so index 4 falls through
        // to the exception.
        case 5:
            ProduceBefore = ((TaskTime)(value));
            break;
        case 6:
            Resource = ((Resource)(value));
            break;
        default:
            throw new IndexOutOfRangeException();
      }
    }

    [EcoAutoGenerated()]
    protected void Initialize(IEcoServiceProvider serviceProvider)
    {
      if (_content == null)
      {
        IInternalObjectContentFactory factory;
        factory = ((IInternalObjectContentFactory)(serviceProvider.GetEcoService(typeof(IInternalObjectContentFactory))));
        _content = factory.CreateContent(this);
      }
    }

    /// <summary>
    /// This method is called when an constructor for this object was called
    /// and the factory has succeeded in creating its content object.  This allows
    /// the content to destroy itself safely, in the event of the constructor failing
    /// after the content was created.  This method will not be called if there is some
    /// sort of serious runtime error, such as running out of memory.
    /// </summary>
    [EcoAutoGenerated()]
    protected void Deinitialize(IEcoServiceProvider serviceProvider)
    {
      if (_content != null)
      {
        IInternalObjectContentFactory factory;
        factory = ((IInternalObjectContentFactory)(serviceProvider.GetEcoService(typeof(IInternalObjectContentFactory))));
        factory.CreateContentFailed(_content, this);
        _content = null;
      }
    }

    /// <summary>
    /// This constructor is not normally called directly from eco enabled objects,
    /// since they are created using a factory.
    /// </summary>
    [EcoAutoMaintained()]
    public TaskTime(IEcoServiceProvider serviceProvider)
    {
      // Same pattern as Project: content first, then user code, with the content released if that
      // code throws.
      Initialize(serviceProvider);
      try
      {
        // Begin user section TaskTime.Constructor
        // End   user section TaskTime.Constructor
      }
      catch (Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }
		
    /// <summary>
    /// The connection to the Task this is a time for
    /// </summary>
    [UmlElement("AssociationEnd", Index=3)]
    [UmlMetaAttribute("association", typeof(CoreClassesPackage.TaskTimesPerTask), Index=1)]
    [EcoAutoMaintained()]
    [UmlMetaAttribute("multiplicity", "0..1")]
    public Task OwningTask
    {
      get
      {
        return _OwningTask;
      }
      set
      {
        _OwningTask = value;
      }
    }
		
    /// <summary>
    /// &lt;&lt;Auto generated documentation&gt;&gt;
    /// </summary>
    [UmlElement("AssociationEnd", Index=4)]
    [UmlMetaAttribute("association", typeof(CoreClassesPackage.TaskTimeRules), Index=0)]
    [EcoAutoMaintained()]
    [UmlMetaAttribute("multiplicity", "0..*")]
    public ITaskTimeList DependsOn
    {
      get
      {
        // Each read wraps the live list again; items added through the adapter go straight into
        // the persisted association.
        return new TaskTime.TaskTimeListAdapter(_DependsOn);
      }
    }
		
    /// <summary>
    /// The task time this one has to be finished before.
    /// </summary>
    [UmlElement("AssociationEnd", Index=5)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [EcoAutoMaintained()]
    [UmlMetaAttribute("association", typeof(CoreClassesPackage.TaskTimeRules), Index=1)]
    public TaskTime ProduceBefore
    {
      get
      {
        return _ProduceBefore;
      }
      set
      {
        _ProduceBefore = value;
      }
    }
		
    /// <summary>
    /// Resource that is handling this task time
    /// </summary>
    [UmlElement("AssociationEnd", Index=6)]
    [UmlMetaAttribute("association", typeof(CoreClassesPackage.Bookings), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [EcoAutoMaintained()]
    public Resource Resource
    {
      get
      {
        return _Resource;
      }
      set
      {
        _Resource = value;
      }
    }
		
    /// <summary>
    /// Default documentation from UML: (source as TaskTime).start
    /// </summary>
    [UmlElement(Index=0)]
    [UmlTaggedValue("derived", "False")]
    [EcoAutoMaintained()]
    public System.DateTime Start
    {
      get
      {
        return _Start;
      }
      set
      {
        _Start = value;
      }
    }

    /// <summary>
    /// Default documentation from UML: (source as TaskTime).stop
    /// </summary>
    [UmlElement(Index=1)]
    [EcoAutoMaintained()]
    [UmlTaggedValue("derived", "False")]
    public System.DateTime Stop
    {
      get
      {
        return _Stop;
      }
      set
      {
        _Stop = value;
      }
    }
		
    /// <summary>
    /// Default documentation from UML: (source as TaskTime).percentPerformed
    /// </summary>
    [UmlElement(Index=2)]
    [EcoAutoMaintained()]
    [UmlTaggedValue("derived", "False")]
    public double PercentPerformed
    {
      get
      {
        return _PercentPerformed;
      }
      set
      {
        _PercentPerformed = value;
      }
    }
		
    /// <summary>
    /// Wrapper class representing a collection of ITaskTime objects.
    /// </summary>
    [EcoAutoGenerated()]
    public class TaskTimeListAdapter : ObjectListAdapter, ITaskTimeList
    {
      
      #region Accessors
			
      /// <summary>
      /// Provides indexed access to the ITaskTime objects.
      /// </summary>
      public TaskTime this[int index]
      {
        get
        {
          return ((TaskTime)(Adaptee[index]));
        }
        set
        {
          Adaptee[index] = value;
        }
      }
			
      public TaskTimeListAdapter(IList source) : 
              base(source)
      {
      }
      #endregion
			
      /// <summary>
      /// Adds the given ITaskTime object to the list.
      /// </summary>
      public int Add(TaskTime value)
      {
        return Adaptee.Add(value);
      }
			
      /// <summary>
      /// Returns whether the the given ITaskTime object is in the list.
      /// </summary>
      public bool Contains(TaskTime value)
      {
        return Adaptee.Contains(value);
      }
			
      /// <summary>
      /// Returns the list index of the given ITaskTime object, or -1 if not in the list.
      /// </summary>
      public int IndexOf(TaskTime value)
      {
        return Adaptee.IndexOf(value);
      }
			
      /// <summary>
      /// Inserts the given ITaskTime object to the list at the given index.  Objects stored beyond that index are moved to make room.
      /// </summary>
      public void Insert(int index, TaskTime value)
      {
        Adaptee.Insert(index, value);
      }
			
      /// <summary>
      /// Removes the given ITaskTime object from the list.
      /// </summary>
      public void Remove(TaskTime value)
      {
        Adaptee.Remove(value);
      }
    }
  }
  
  /// <summary>
  /// A resource that task times are booked on.
  /// </summary>
  [UmlElement]
  public class Resource : ILoopBack, IObjectProvider
  {
    [EcoAutoGenerated()]
    protected internal const int ResourceFirstMember = 0;

    [EcoAutoGenerated()]
    protected internal const int ResourceMemberCount = 2;

    /// <summary>
    /// Marshaller object to interface the persistence mechanisms.
    /// </summary>
    [EcoAutoGenerated()]
    protected IContent _content;

    /// <summary>
    /// Gets the IObject that represents this Eco-enabled object.
    /// </summary>
    [EcoAutoGenerated()]
    public IObject AsIObject()
    {
      return _content.AsIObject();
    }

    [EcoAutoGenerated()]
    public Resource(IContent content)
    {
      _content = content;
    }

    [EcoAutoGenerated()]
    protected string _Name
    {
      get
      {
        return ((string)(_content.get_MemberByIndex(0)));
      }
      set
      {
        _content.set_MemberByIndex(0, value);
      }
    }

    [EcoAutoGenerated()]
    protected IList _TaskTimes
    {
      get
      {
        // Slot 1 holds the task times booked on this resource, the other end of TaskTime.Resource.
        return ((IList)(_content.get_MemberByIndex(1)));
      }
    }

    [EcoAutoGenerated()]
    public virtual object get_MemberByIndex(int index)
    {
      switch (index)
      {
        case 0:
            return Name;
        case 1:
            return TaskTimes;
        default:
            // Valid indexes are 0 and 1, matching ResourceMemberCount of 2.
            throw new IndexOutOfRangeException();
      }
    }

    [EcoAutoGenerated()]
    public virtual void set_MemberByIndex(int index, object value)
    {
      switch (index)
      {
        case 0:
            Name = ((string)(value));
            break;
        // Index 1 (TaskTimes) is read-only through this method; bookings are added to the list
        // itself, so assigning index 1 throws.
        default:
            throw new IndexOutOfRangeException();
      }
    }

    [EcoAutoGenerated()]
    protected void Initialize(IEcoServiceProvider serviceProvider)
    {
      if (_content == null)
      {
        IInternalObjectContentFactory factory;
        factory = ((IInternalObjectContentFactory)(serviceProvider.GetEcoService(typeof(IInternalObjectContentFactory))));
        _content = factory.CreateContent(this);
      }
    }

    /// <summary>
    /// This method is called when an constructor for this object was called
    /// and the factory has succeeded in creating its content object.  This allows
    /// the content to destroy itself safely, in the event of the constructor failing
    /// after the content was created.  This method will not be called if there is some
    /// sort of serious runtime error, such as running out of memory.
    /// </summary>
    [EcoAutoGenerated()]
    protected void Deinitialize(IEcoServiceProvider serviceProvider)
    {
      if (_content != null)
      {
        IInternalObjectContentFactory factory;
        factory = ((IInternalObjectContentFactory)(serviceProvider.GetEcoService(typeof(IInternalObjectContentFactory))));
        factory.CreateContentFailed(_content, this);
        _content = null;
      }
    }

    /// <summary>
    /// This constructor is not normally called directly from eco enabled objects,
    /// since they are created using a factory.
    /// </summary>
    [EcoAutoMaintained()]
    public Resource(IEcoServiceProvider serviceProvider)
    {
      // Same pattern as Project: content first, then user code, with the content released if that
      // code throws.
      Initialize(serviceProvider);
      try
      {
        // Begin user section Resource.Constructor
        // End   user section Resource.Constructor
      }
      catch (Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }
		
    /// <summary>
    /// &lt;&lt;Auto generated documentation&gt;&gt;
    /// </summary>
    [UmlElement(Index=0)]
    [UmlTaggedValue("derived", "False")]
    [EcoAutoMaintained()]
    public string Name
    {
      get
      {
        return _Name;
      }
      set
      {
        _Name = value;
      }
    }
		
    /// <summary>
    /// &lt;&lt;Auto generated documentation&gt;&gt;
    /// </summary>
    [UmlElement("AssociationEnd", Index=1)]
    [UmlMetaAttribute("association", typeof(CoreClassesPackage.Bookings), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [EcoAutoMaintained()]
    public ITaskTimeList TaskTimes
    {
      get
      {
        return new TaskTime.TaskTimeListAdapter(_TaskTimes);
      }
    }
		
    /// <summary>
    /// Wrapper class representing a collection of IResource objects.
    /// </summary>
    [EcoAutoGenerated()]
    public class ResourceListAdapter : ObjectListAdapter, IResourceList
    {
      
      #region Accessors
			
      /// <summary>
      /// Provides indexed access to the IResource objects.
      /// </summary>
      public Resource this[int index]
      {
        get
        {
          return ((Resource)(Adaptee[index]));
        }
        set
        {
          Adaptee[index] = value;
        }
      }
			
      public ResourceListAdapter(IList source) : 
              base(source)
      {
      }
      #endregion
			
      /// <summary>
      /// Adds the given IResource object to the list.
      /// </summary>
      public int Add(Resource value)
      {
        return Adaptee.Add(value);
      }
			
      /// <summary>
      /// Returns whether the the given IResource object is in the list.
      /// </summary>
      public bool Contains(Resource value)
      {
        return Adaptee.Contains(value);
      }
			
      /// <summary>
      /// Returns the list index of the given IResource object, or -1 if not in the list.
      /// </summary>
      public int IndexOf(Resource value)
      {
        return Adaptee.IndexOf(value);
      }
			
      /// <summary>
      /// Inserts the given IResource object to the list at the given index.  Objects stored beyond that index are moved to make room.
      /// </summary>
      public void Insert(int index, Resource value)
      {
        Adaptee.Insert(index, value);
      }
			
      /// <summary>
      /// Removes the given IResource object from the list.
      /// </summary>
      public void Remove(Resource value)
      {
        Adaptee.Remove(value);
      }
    }
  }
  
  /// <summary>
  /// A task of a project: either a Task, which has task times of its own, or a TaskCollection,
  /// whose time span comes from the tasks below it. Tasks nest through ParentTask and SubTasks.
  /// </summary>
  [UmlElement]
  public abstract class AbstractTask : ILoopBack, IObjectProvider
  {
    [EcoAutoGenerated()]
    protected internal const int AbstractTaskFirstMember = 0;

    [EcoAutoGenerated()]
    protected internal const int AbstractTaskMemberCount = 5;

    /// <summary>
    /// Marshaller object to interface the persistence mechanisms.
    /// </summary>
    [EcoAutoGenerated()]
    protected IContent _content;

    /// <summary>
    /// Gets the IObject that represents this Eco-enabled object.
    /// </summary>
    [EcoAutoGenerated()]
    public IObject AsIObject()
    {
      return _content.AsIObject();
    }

    [EcoAutoGenerated()]
    public AbstractTask(IContent content)
    {
      _content = content;
    }

    [EcoAutoGenerated()]
    protected string _ShortDescription
    {
      get
      {
        return ((string)(_content.get_MemberByIndex(0)));
      }
      set
      {
        _content.set_MemberByIndex(0, value);
      }
    }

    [EcoAutoGenerated()]
    protected string _Identity
    {
      get
      {
        // Slot 1 is derived (see IdentityDeriveAndSubscribe), so it has no setter.
        return ((string)(_content.get_MemberByIndex(1)));
      }
    }

    [EcoAutoGenerated()]
    protected Project _Project
    {
      get
      {
        return ((Project)(_content.get_MemberByIndex(2)));
      }
      set
      {
        // Project is the other end of Project.RootTasks (association ProjectTasks).
        _content.set_MemberByIndex(2, value);
      }
    }

    [EcoAutoGenerated()]
    protected AbstractTask _ParentTask
    {
      get
      {
        return ((AbstractTask)(_content.get_MemberByIndex(3)));
      }
      set
      {
        // ParentTask is the other end of SubTasks (association TaskNesting).
        _content.set_MemberByIndex(3, value);
      }
    }

    [EcoAutoGenerated()]
    protected IList _SubTasks
    {
      get
      {
        return ((IList)(_content.get_MemberByIndex(4)));
      }
    }

    [EcoAutoGenerated()]
    public virtual object get_MemberByIndex(int index)
    {
      switch (index)
      {
        case 0:
            return ShortDescription;
        case 1:
            return Identity;
        case 2:
            return Project;
        case 3:
            return ParentTask;
        case 4:
            return SubTasks;
        default:
            throw new IndexOutOfRangeException();
      }
    }

    [EcoAutoGenerated()]
    public virtual void set_MemberByIndex(int index, object value)
    {
      switch (index)
      {
        case 0:
            ShortDescription = ((string)(value));
            break;
        // Index 1 (Identity) is derived and index 4 (SubTasks) is a list, so both throw.
        case 2:
            Project = ((Project)(value));
            break;
        case 3:
            ParentTask = ((AbstractTask)(value));
            break;
        default:
            throw new IndexOutOfRangeException();
      }
    }

    [EcoAutoGenerated()]
    protected void Initialize(IEcoServiceProvider serviceProvider)
    {
      if (_content == null)
      {
        IInternalObjectContentFactory factory;
        factory = ((IInternalObjectContentFactory)(serviceProvider.GetEcoService(typeof(IInternalObjectContentFactory))));
        _content = factory.CreateContent(this);
      }
    }

    /// <summary>
    /// This method is called when an constructor for this object was called
    /// and the factory has succeeded in creating its content object.  This allows
    /// the content to destroy itself safely, in the event of the constructor failing
    /// after the content was created.  This method will not be called if there is some
    /// sort of serious runtime error, such as running out of memory.
    /// </summary>
    [EcoAutoGenerated()]
    protected void Deinitialize(IEcoServiceProvider serviceProvider)
    {
      if (_content != null)
      {
        IInternalObjectContentFactory factory;
        factory = ((IInternalObjectContentFactory)(serviceProvider.GetEcoService(typeof(IInternalObjectContentFactory))));
        factory.CreateContentFailed(_content, this);
        _content = null;
      }
    }

    /// <summary>
    /// This constructor is not normally called directly from eco enabled objects,
    /// since they are created using a factory.
    /// </summary>
    [EcoAutoMaintained()]
    public AbstractTask(IEcoServiceProvider serviceProvider)
    {
      Initialize(serviceProvider);
      try
      {
        // Begin user section AbstractTask.Constructor
        // End   user section AbstractTask.Constructor
      }
      catch (Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }
		
    /// <summary>
    /// &lt;&lt;Auto generated documentation&gt;&gt;
    /// </summary>
    [UmlElement(Index=0)]
    [UmlTaggedValue("derived", "False")]
    [EcoAutoMaintained()]
    public string ShortDescription
    {
      get
      {
        return _ShortDescription;
      }
      set
      {
        _ShortDescription = value;
      }
    }
		
    /// <summary>
    /// The task's outline number: its place among the project's root tasks ("2"), or its parent's
    /// number and its place among the parent's sub tasks ("2.1").
    /// </summary>
    [UmlElement(Index=1)]
    [UmlTaggedValue("derived", "True")]
    [EcoAutoMaintained()]
    public string Identity
    {
      get
      {
        return _Identity;
      }
    }

    /// <summary>
    /// Derives Identity. The owner links are watched for a new place in the tree, the parent's
    /// number and the owning list for a new value.
    /// </summary>
    public object IdentityDeriveAndSubscribe(ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber)
    {
      IPropertyCollection properties = AsIObject().Properties;
      properties["ParentTask"].SubscribeToValue(resubscribeSubscriber);
      properties["Project"].SubscribeToValue(resubscribeSubscriber);
      if (ParentTask != null)
      {
        properties = ParentTask.AsIObject().Properties;
        properties["Identity"].SubscribeToValue(reevaluateSubscriber);
        properties["SubTasks"].SubscribeToValue(reevaluateSubscriber);
        return ParentTask.Identity + "." + (ParentTask.SubTasks.IndexOf(this) + 1).ToString();
      }
      if (Project != null)
      {
        Project.AsIObject().Properties["RootTasks"].SubscribeToValue(reevaluateSubscriber);
        return (Project.RootTasks.IndexOf(this) + 1).ToString();
      }
      return "";
    }
		
    /// <summary>
    /// The project this is a root task of; sub tasks have none.
    /// </summary>
    [UmlElement("AssociationEnd", Index=2)]
    [UmlMetaAttribute("association", typeof(CoreClassesPackage.ProjectTasks), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [EcoAutoMaintained()]
    public Project Project
    {
      get
      {
        return _Project;
      }
      set
      {
        _Project = value;
      }
    }
		
    /// <summary>
    /// The task this is a sub task of.
    /// </summary>
    [UmlElement("AssociationEnd", Index=3)]
    [UmlMetaAttribute("association", typeof(CoreClassesPackage.TaskNesting), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [EcoAutoMaintained()]
    public AbstractTask ParentTask
    {
      get
      {
        return _ParentTask;
      }
      set
      {
        _ParentTask = value;
      }
    }
		
    /// <summary>
    /// The ordered sub tasks of this task.
    /// </summary>
    [UmlElement("AssociationEnd", Index=4)]
    [UmlMetaAttribute("association", typeof(CoreClassesPackage.TaskNesting), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlMetaAttribute("aggregation", AggregationKind.Aggregate)]
    [UmlTaggedValue("Eco.Ordered", "True")]
    [EcoAutoMaintained()]
    public IAbstractTaskList SubTasks
    {
      get
      {
        return new AbstractTask.AbstractTaskListAdapter(_SubTasks);
      }
    }
		
    /// <summary>
    /// Wrapper class representing a collection of IAbstractTask objects.
    /// </summary>
    [EcoAutoGenerated()]
    public class AbstractTaskListAdapter : ObjectListAdapter, IAbstractTaskList
    {
      
      #region Accessors
			
      /// <summary>
      /// Provides indexed access to the IAbstractTask objects.
      /// </summary>
      public AbstractTask this[int index]
      {
        get
        {
          return ((AbstractTask)(Adaptee[index]));
        }
        set
        {
          Adaptee[index] = value;
        }
      }
			
      public AbstractTaskListAdapter(IList source) : 
              base(source)
      {
      }
      #endregion
			
      /// <summary>
      /// Adds the given IAbstractTask object to the list.
      /// </summary>
      public int Add(AbstractTask value)
      {
        return Adaptee.Add(value);
      }
			
      /// <summary>
      /// Returns whether the the given IAbstractTask object is in the list.
      /// </summary>
      public bool Contains(AbstractTask value)
      {
        return Adaptee.Contains(value);
      }
			
      /// <summary>
      /// Returns the list index of the given IAbstractTask object, or -1 if not in the list.
      /// </summary>
      public int IndexOf(AbstractTask value)
      {
        return Adaptee.IndexOf(value);
      }
			
      /// <summary>
      /// Inserts the given IAbstractTask object to the list at the given index.  Objects stored beyond that index are moved to make room.
      /// </summary>
      public void Insert(int index, AbstractTask value)
      {
        Adaptee.Insert(index, value);
      }
			
      /// <summary>
      /// Removes the given IAbstractTask object from the list.
      /// </summary>
      public void Remove(AbstractTask value)
      {
        Adaptee.Remove(value);
      }
    }
  }
  
  /// <summary>
  /// A task that is carried out in task times.
  /// </summary>
  [UmlElement]
  public class Task : AbstractTask
  {
    [EcoAutoGenerated()]
    protected internal const int TaskFirstMember = (AbstractTaskFirstMember + AbstractTaskMemberCount);

    [EcoAutoGenerated()]
    protected internal const int TaskMemberCount = 1;

    [EcoAutoGenerated()]
    public Task(IContent content) : 
            base(content)
    {
    }

    [EcoAutoGenerated()]
    protected IList _TaskTimes
    {
      get
      {
        // The task times of this task, the other end of TaskTime.OwningTask.
        return ((IList)(_content.get_MemberByIndex((TaskFirstMember + 0))));
      }
    }

    [EcoAutoGenerated()]
    public override object get_MemberByIndex(int index)
    {
      switch (index)
      {
        case (TaskFirstMember + 0):
            return TaskTimes;
        default:
            return base.get_MemberByIndex(index);
      }
    }

    /// <summary>
    /// This constructor is not normally called directly from eco enabled objects,
    /// since they are created using a factory.
    /// </summary>
    [EcoAutoMaintained()]
    public Task(IEcoServiceProvider serviceProvider) : 
            base(serviceProvider)
    {
      try
      {
        // Begin user section Task.Constructor
        // End   user section Task.Constructor
      }
      catch (Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }
		
    /// <summary>
    /// The times set aside for this task.
    /// </summary>
    [UmlElement("AssociationEnd", Index=(TaskFirstMember + 0))]
    [UmlMetaAttribute("association", typeof(CoreClassesPackage.TaskTimesPerTask), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [EcoAutoMaintained()]
    public ITaskTimeList TaskTimes
    {
      get
      {
        return new TaskTime.TaskTimeListAdapter(_TaskTimes);
      }
    }
  }
  
  /// <summary>
  /// A task that gathers sub tasks; its time span is that of the task times below it.
  /// </summary>
  [UmlElement]
  public class TaskCollection : AbstractTask
  {
    [EcoAutoGenerated()]
    protected internal const int TaskCollectionFirstMember = (AbstractTaskFirstMember + AbstractTaskMemberCount);

    [EcoAutoGenerated()]
    protected internal const int TaskCollectionMemberCount = 2;

    [EcoAutoGenerated()]
    public TaskCollection(IContent content) : 
            base(content)
    {
    }

    [EcoAutoGenerated()]
    protected System.DateTime _Start
    {
      get
      {
        return ((System.DateTime)(_content.get_MemberByIndex((TaskCollectionFirstMember + 0))));
      }
    }

    [EcoAutoGenerated()]
    protected System.DateTime _Stop
    {
      get
      {
        return ((System.DateTime)(_content.get_MemberByIndex((TaskCollectionFirstMember + 1))));
      }
    }

    [EcoAutoGenerated()]
    public override object get_MemberByIndex(int index)
    {
      switch (index)
      {
        case (TaskCollectionFirstMember + 0):
            return Start;
        case (TaskCollectionFirstMember + 1):
            return Stop;
        default:
            return base.get_MemberByIndex(index);
      }
    }

    /// <summary>
    /// This constructor is not normally called directly from eco enabled objects,
    /// since they are created using a factory.
    /// </summary>
    [EcoAutoMaintained()]
    public TaskCollection(IEcoServiceProvider serviceProvider) : 
            base(serviceProvider)
    {
      try
      {
        // Begin user section TaskCollection.Constructor
        // End   user section TaskCollection.Constructor
      }
      catch (Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }
		
    /// <summary>
    /// The earliest Start of the task times below this collection; DateTime.MinValue when there
    /// are none.
    /// </summary>
    [UmlElement(Index=(TaskCollectionFirstMember + 0))]
    [UmlTaggedValue("derived", "True")]
    [EcoAutoMaintained()]
    public System.DateTime Start
    {
      get
      {
        return _Start;
      }
    }
		
    /// <summary>
    /// The latest Stop of the task times below this collection; DateTime.MinValue when there are
    /// none.
    /// </summary>
    [UmlElement(Index=(TaskCollectionFirstMember + 1))]
    [UmlTaggedValue("derived", "True")]
    [EcoAutoMaintained()]
    public System.DateTime Stop
    {
      get
      {
        return _Stop;
      }
    }

    public object StartDeriveAndSubscribe(ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber)
    {
      return DeriveBound("Start", true, reevaluateSubscriber, resubscribeSubscriber);
    }

    public object StopDeriveAndSubscribe(ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber)
    {
      return DeriveBound("Stop", false, reevaluateSubscriber, resubscribeSubscriber);
    }

    /// <summary>
    /// The earliest (or latest) value of the named DateTime member over the task times below
    /// this collection. The lists walked are watched for a new set of task times, the values read
    /// for a new bound.
    /// </summary>
    private object DeriveBound(string memberName, bool earliest, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber)
    {
      ArrayList taskTimes = new ArrayList();
      CollectTaskTimes(this, taskTimes, resubscribeSubscriber);
      System.DateTime result = System.DateTime.MinValue;
      for (int i = 0; i < taskTimes.Count; i++)
      {
        IProperty time = ((TaskTime)(taskTimes[i])).AsIObject().Properties[memberName];
        time.SubscribeToValue(reevaluateSubscriber);
        System.DateTime value = ((System.DateTime)(time.AsObject));
        if (i == 0 || (earliest ? value < result : value > result))
          result = value;
      }
      return result;
    }

    /// <summary>
    /// Adds the task times of every task below the given one, at any depth, to taskTimes; with a
    /// subscriber, also subscribes it to each SubTasks and TaskTimes list walked.
    /// </summary>
    private static void CollectTaskTimes(AbstractTask task, IList taskTimes, ISubscriber subscriber)
    {
      if (subscriber != null)
        task.AsIObject().Properties["SubTasks"].SubscribeToValue(subscriber);
      foreach (AbstractTask subTask in task.SubTasks)
      {
        if (subTask is Task)
        {
          if (subscriber != null)
            subTask.AsIObject().Properties["TaskTimes"].SubscribeToValue(subscriber);
          foreach (TaskTime taskTime in ((Task)(subTask)).TaskTimes)
            taskTimes.Add(taskTime);
        }
        CollectTaskTimes(subTask, taskTimes, subscriber);
      }
    }

    /// <summary>
    /// Moves every task time below this collection by ts, so Start and Stop move by ts too.
    /// </summary>
    public void MoveThisMuch(TimeSpan ts)
    {
      ArrayList taskTimes = new ArrayList();
      CollectTaskTimes(this, taskTimes, null);
      foreach (TaskTime taskTime in taskTimes)
      {
        taskTime.Start = taskTime.Start + ts;
        taskTime.Stop = taskTime.Stop + ts;
      }
    }
  }
}
