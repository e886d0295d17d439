using System;
using System.Diagnostics;

namespace Elrevia.Eco.Logging
{
	/// <summary>
	/// Contains all the standard category names used by Eco. 
	/// </summary>
	public sealed class EcoTraceCategories
	{
    /// <summary>
    /// The Ocl category
    /// </summary>
		public static readonly string Ocl = "Eco.Ocl";
    /// <summary>
    /// The Sql category
    /// </summary>
		public static readonly string Sql = "Eco.Sql";
    /// <summary>
    /// The SqlMeta category
    /// </summary>
		public static readonly string SqlMeta = "Eco.SqlMeta";
    /// <summary>
    /// The PMapper category
    /// </summary>
		public static readonly string PMapper = "Eco.PMapper";
    /// <summary>
    /// The Regions category
    /// </summary>
		public static readonly string Regions = "Eco.Regions";
    /// <summary>
    /// The Validation category
    /// </summary>
    public static readonly string Validation= "Eco.Validation";

    /// <summary>
    /// Static and settable, so changing Separator affects every user in the application domain.
    /// </summary>
    private static string c_Separator = "===";

    /// <summary>
    /// Constructor
    /// </summary>
		public EcoTraceCategories() { ; }

		/// <summary>
		/// Checks whether a given category is an Eco category.
		/// </summary>
		/// <param name="category">The category to check</param>
		/// <returns>Whether the category is an Eco category</returns>
		public static bool IsEcoCategory(string category)
		{
			// Exact, case-sensitive comparison against the six names; any other category,
			// including null, is not an Eco category.
			return
				category == Ocl ||
				category == Sql ||
				category == PMapper ||
        category == Regions ||
        category == SqlMeta ||
        category == Validation
        ;
		}

    /// <summary>
    /// Separator used in messaging. Is "===" currently (used for separating several string values in a single string)
    /// </summary>
    public static string Separator
    {
      get { return c_Separator; }
      set { c_Separator = value; }
    }

	}

  /// <summary>
  /// Represents a collection of log switches for a given application at runtime.
  /// </summary>
  public class EcoLogSwitches
  {
    private static OclTraceSwitch c_OclTraceSwitch;
    private static SqlTraceSwitch c_SqlTraceSwitch;
    private static SqlMetaTraceSwitch c_SqlMetaTraceSwitch;
    private static PMapperTraceSwitch c_PMapperTraceSwitch;
    private static RegionTraceSwitch c_RegionTraceSwitch;
    private static ValidationTraceSwitch c_ValidationTraceSwitch;

    /// <summary>
    /// Each switch is named after its Eco category, and all start enabled, whatever the
    /// configuration says.
    /// </summary>
    static EcoLogSwitches()
    {
      c_OclTraceSwitch = new OclTraceSwitch(EcoTraceCategories.Ocl, "OCL invocations");
      c_SqlTraceSwitch = new SqlTraceSwitch(EcoTraceCategories.Sql, "SQL invocations");
      c_SqlMetaTraceSwitch = new SqlMetaTraceSwitch(EcoTraceCategories.SqlMeta, "SQL meta manipulations");
      c_PMapperTraceSwitch = new PMapperTraceSwitch(EcoTraceCategories.PMapper, "PMapper activities");
      c_RegionTraceSwitch = new RegionTraceSwitch( EcoTraceCategories.Regions, "Region expansion");
      c_ValidationTraceSwitch = new ValidationTraceSwitch( EcoTraceCategories.Validation, "Validation");

      c_OclTraceSwitch.Enabled = true;
      c_SqlTraceSwitch.Enabled = true;
      c_SqlMetaTraceSwitch.Enabled = true;
      c_PMapperTraceSwitch.Enabled = true;
      c_RegionTraceSwitch.Enabled = true;
      c_ValidationTraceSwitch.Enabled = true;
    }

    /// <summary>
    /// Ocl switch
    /// </summary>
    public static bool LogOcl
    {
      get { return c_OclTraceSwitch.Enabled; }
      set { c_OclTraceSwitch.Enabled = value; }
    }

    /// <summary>
    /// Sql switch
    /// </summary>
    public static bool LogSql
    {
      get { return c_SqlTraceSwitch.Enabled; }
      set { c_SqlTraceSwitch.Enabled = value; }
    }

    /// <summary>
    /// SqlMeta switch
    /// </summary>
    public static bool LogSqlMeta
    {
      get { return c_SqlMetaTraceSwitch.Enabled; }
      set { c_SqlMetaTraceSwitch.Enabled = value; }
    }

    /// <summary>
    /// PMapper switch
    /// </summary>
    public static bool LogPMapper
    {
      get { return c_PMapperTraceSwitch.Enabled; }
      set { c_PMapperTraceSwitch.Enabled = value; }
    }

    /// <summary>
    /// Region switch
    /// </summary>
    public static bool LogRegions
    {
      get { return c_RegionTraceSwitch.Enabled; }
      set { c_RegionTraceSwitch.Enabled = value; }
    }

    /// <summary>
    /// Validation switch
    /// </summary>
    public static bool LogValidation
    {
      get { return c_ValidationTraceSwitch.Enabled; }
      set { c_ValidationTraceSwitch.Enabled = value; }
    }
  }

	/// <summary>
	/// Represents the Eco ocl trace switch. It's just a boolean trace switch with a certain name.
	/// </summary>
	public class OclTraceSwitch: BooleanSwitch
	{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="displayName">the display name</param>
    /// <param name="description">the description</param>
		public OclTraceSwitch(string displayName, string description): base(displayName, description) {;}
	}

	/// <summary>
	/// Represents the Eco sql trace switch. It's just a boolean trace switch with a certain name.
	/// </summary>
	public class SqlTraceSwitch: BooleanSwitch
	{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="displayName">the display name</param>
    /// <param name="description">the description</param>
    public SqlTraceSwitch(string displayName, string description): base(displayName, description) {;}
	}

	/// <summary>
	/// Represents the Eco SqlMeta trace switch. It's just a boolean trace switch with a certain name.
	/// </summary>
	public class SqlMetaTraceSwitch: BooleanSwitch
	{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="displayName">the display name</param>
    /// <param name="description">the description</param>
    public SqlMetaTraceSwitch(string displayName, string description): base(displayName, description) {;}
	}

	/// <summary>
	/// Represents the Eco PersistenceMapper trace switch. It's just a boolean trace switch with a certain name.
	/// </summary>
	public class PMapperTraceSwitch: BooleanSwitch
	{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="displayName">the display name</param>
    /// <param name="description">the description</param>
    public PMapperTraceSwitch(string displayName, string description): base(displayName, description) {;}
	}

	/// <summary>
	/// Represents the Eco Region trace switch. It's just a boolean trace switch with a certain name.
	/// </summary>
	public class RegionTraceSwitch: BooleanSwitch
	{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="displayName">the display name</param>
    /// <param name="description">the description</param>
    public RegionTraceSwitch(string displayName, string description): base(displayName, description) {;}
	}

	/// <summary>
	/// Represents the Eco Validation trace switch. It's just a boolean trace switch with a certain name.
	/// </summary>
	public class ValidationTraceSwitch: BooleanSwitch
	{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="displayName">the display name</param>
    /// <param name="description">the description</param>
    public ValidationTraceSwitch(string displayName, string description): base(displayName, description) {;}
	}

  /// <summary>
  /// Carrier class for passing trace messages around.
  /// </summary>
  public class TraceEventArgs
  {
    private string m_Message;
    private string m_Category;

    /// <summary>
    /// Constructor. Creates a TraceEventArgs with the given message and category.
    /// </summary>
    /// <param name="message">Message</param>
    /// <param name="category">Category</param>
    public TraceEventArgs(string message, string category)
    {
      m_Message = message;
      m_Category = category;
    }

    /// <summary>
    /// Message
    /// </summary>
    public string Message
    {
      get { return m_Message; }
    }

    /// <summary>
    /// Category
    /// </summary>
    public string Category
    {
      get { return m_Category; }
    }
  }

	/// <summary>
	/// Class to handle tracing from the Eco runtime. All tracing from the Eco runtime is handed to the EcoListener.
	/// The EcoListener can be enabled/disabled at will.
	/// </summary>
	public class EcoListener: TraceListener
	{
		/// <summary>
		/// Per instance, but only Singleton exists, so in effect this holds the one set of
		/// subscribers.
		/// </summary>
		private TraceLogHandler c_OnTraceLog = null;
		/// <summary>
		/// Counts StartListening calls not yet matched by StopListening; the listener is removed
		/// only when this drops back to zero.
		/// </summary>
		private static int m_ListenerCount = 0;
		private bool m_Closed = false;

    /// <summary>
    /// Singleton instancec of the class, there is no other way to create instances.
    /// </summary>
		public static readonly EcoListener Singleton = new EcoListener();

    /// <summary>
    /// Constructor, protected
    /// </summary>
		protected EcoListener(){;}

    /// <summary>
    /// Start listening in once.
    /// </summary>
		public static void StartListening()
		{
			// Adds the singleton at most once, however many times listening is started.
			if (!EcoListenerPresent())
			{
				Trace.Listeners.Add(EcoListener.Singleton);
			}
			// Incremented on every call, even when the listener was already present, so each start
			// needs a matching stop.
			m_ListenerCount++;
		}

		private static bool EcoListenerPresent()
		{
			return (Trace.Listeners.IndexOf(EcoListener.Singleton) > -1);
		}

    /// <summary>
    /// Stop listeening once.
    /// </summary>
		public static void StopListening()
		{
			// A stop without a matching start is rejected instead of letting the count go
			// negative.
			if (m_ListenerCount < 1)
			{
				throw new InvalidOperationException();
			}
			m_ListenerCount--;
			if (m_ListenerCount == 0)
			{
				if (EcoListenerPresent())
				{
					Trace.Listeners.Remove(EcoListener.Singleton);
				}
			}
		}

    /// <summary>
    /// Stop all listening once.
    /// </summary>
		public static void StopAllListening()
		{
			// Forces the count to one so that the following StopListening takes it to zero and
			// removes the listener, whatever number of starts came before.
			m_ListenerCount = 1;
			StopListening();
		}

    /// <summary>
    /// Remove the DefaultTraceListener (if present) 
    /// </summary>
		public static void RemoveDefaultListener()
		{
			int defaultTraceListenerIndex = -1;
			// If several DefaultTraceListener instances are present, only the index of the last
			// one is kept, so only that one is removed.
			foreach(TraceListener tl in Trace.Listeners)
			{
				// Exact type match, so subclasses of DefaultTraceListener are left in place.
				if(tl.GetType() == typeof (DefaultTraceListener))
				{
					defaultTraceListenerIndex = Trace.Listeners.IndexOf(tl);
				}
			}
			if(defaultTraceListenerIndex != -1)
				Trace.Listeners.RemoveAt(defaultTraceListenerIndex);
		}


		/// <summary>
		/// Subscribe for this event to get specified information about trace events.
		/// </summary>
		public event TraceLogHandler OnTraceLog
		{
			// Synchronized so that concurrent subscribe and unsubscribe calls do not lose handlers
			// on the shared delegate.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				c_OnTraceLog += value;
			}

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				c_OnTraceLog -= value;
			}
		}

    /// <summary>
    /// Handler for trace messages
    /// </summary>
    /// <param name="message">message</param>
    /// <param name="category">category</param>
		protected void DoTraceMessage(string message, string category)
		{
			// Raised on the thread that wrote the trace message.
			if( c_OnTraceLog != null ){
				c_OnTraceLog(this, new TraceEventArgs( message, category));
			}
		}

    /// <summary>
    /// Forwards the message if the category is an Eco category.
    /// </summary>
    /// <param name="message">message</param>
    /// <param name="category">category</param>
		public override void Write(string message, string category)
		{
			// After Close, messages are dropped until Open is called; the listener stays in
			// Trace.Listeners.
			if (!m_Closed)
			{
				if (EcoTraceCategories.IsEcoCategory(category))
				{
          DoTraceMessage(message, category);
				}
			}
		}

    /// <summary>
    /// Forwards the value if the category is an Eco category.
    /// </summary>
    /// <param name="value">value</param>
    /// <param name="category">category</param>
    public override void Write(object value, string category)
		{
      // Reduced to its string form so that the same category filter applies.
      Write(value.ToString(), category);
		}

    /// <summary>
    /// Ignored.
    /// </summary>
    /// <param name="message">message</param>
		public override void Write (string message)
		{
			//must implemnent abstract methods, but we use eco-category .. all other methods won't be called
		}

    /// <summary>
    /// Ignored.
    /// </summary>
    /// <param name="value">value</param>
		public override void Write(object value)
		{
			//must implemnent abstract methods, but we use eco-category .. all other methods won't be called
		}

    /// <summary>
    /// Forwards the message with a line break if the category is an Eco category.
    /// </summary>
    /// <param name="message">message</param>
    /// <param name="category">category</param>
    public override void WriteLine(string message, string category)
		{
      // Goes through Write, so line messages get the same closed-state and category filtering.
      Write(message + "\n\r", category);
		}

    /// <summary>
    /// Forwards the value with a line break if the category is an Eco category.
    /// </summary>
    /// <param name="value">value</param>
    /// <param name="category">category</param>
    public override void WriteLine(object value, string category)
    {
      WriteLine(value.ToString(), category);
    }

    /// <summary>
    /// Ignored.
    /// </summary>
    /// <param name="message">message</param>
		public override void WriteLine(string message)
		{
			//must implemnent abstract methods, but we use eco-category .. all other methods won't be called
		}

    /// <summary>
    /// Ignored.
    /// </summary>
    /// <param name="value">value</param>
		public override void WriteLine(object value)
		{
			//must implemnent abstract methods, but we use eco-category .. all other methods won't be called
		}

    /// <summary>
    /// Stops forwarding messages.
    /// </summary>
		public override void Close()
		{
			m_Closed = true;
		}

    /// <summary>
    /// Resumes forwarding messages.
    /// </summary>
		public virtual void Open()
		{
			m_Closed = false;
		}

    /// <summary>
    /// Ignored.
    /// </summary>
    public override void Flush()
		{
			//must implemnent abstract methods, but we use eco-category .. all other methods won't be called
		}
	}

}
