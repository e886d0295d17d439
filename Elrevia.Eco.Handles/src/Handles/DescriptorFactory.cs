/*
 * Caches one RenderedTupleDescriptor per pair of static type and nesting name, building each on
 * its first request. A new descriptor gets a context that reports the requested classifier as its
 * static type and passes every other member through to the factory's own context. Its properties
 * come from the Nesting with the requested name, or from defaults when there is none. The factory
 * passes itself into SetupProperties.
 */
namespace Elrevia.Eco.Handles
{
  using System;
  using System.Collections;

  using Elrevia.Eco.Services;
  using Elrevia.Eco.UmlRt;

  public sealed class DescriptorFactory
  {
    public DescriptorFactory(IStaticContext staticContext, NestingCollection nestings, bool addDefaultNestings,
      bool desingMode)
    {
      m_staticContext = staticContext;
      m_Nestings = nestings;
      m_AddDefaultNestings = addDefaultNestings;
      m_DesignMode = desingMode;
    }

    public RenderedTupleDescriptor GetDescriptor(IClassifier staticType, String nestingName)
    {
      DescriptorKey key = new DescriptorKey(staticType, nestingName);
      // The Hashtable indexer returns null for a missing key, and lookup goes through
      // DescriptorKey's Equals and GetHashCode, so equal keys hit the same entry even when they
      // are different key objects.
      RenderedTupleDescriptor result = m_Descriptors[key] as RenderedTupleDescriptor;
      if (result == null)
      {
        result = new RenderedTupleDescriptor(
          new FixedTypeStaticContext(m_staticContext, staticType)
          );
        // The lookup uses the name as passed, so a null or empty name is looked up as is, even
        // though the key replaces it with the type name.
        Nesting nesting = m_Nestings[nestingName];
        if (nesting != null)
        {
          result.SetupProperties(nesting.Columns, nesting.AddDefaultProperties, nesting.AddDefaultNestings,
            false, this, m_DesignMode);
        }
        else
        {
          // No nesting has this name, so there are no explicit columns, default properties are
          // always added, and default nestings follow the flag given to the constructor.
          result.SetupProperties(null, true, m_AddDefaultNestings, false, this, m_DesignMode);
        }
        // Only reached after a cache miss, so the key is not yet in the table when Add runs.
        m_Descriptors.Add(key, result);
      }
      return result;
    }

    private sealed class DescriptorKey
    {
      public DescriptorKey(IClassifier staticType, String nestingName)
      {
        m_StaticType = staticType;
        m_NestingName = nestingName;
        // A null or empty nesting name falls back to the type name, so for a type named Order the
        // names null, "" and "Order" all give the same key and share one cached descriptor.
        if ((nestingName == null) || (nestingName.Length == 0))
          m_NestingName = staticType.Name;
      }

      public override bool Equals(Object obj)
      {
        DescriptorKey key = (DescriptorKey) obj;
        // Types are compared with IsSame rather than by reference; GetHashCode uses the matching
        // GetIsSameHashCode so that equal keys hash alike.
        return m_StaticType.IsSame(key.m_StaticType) && m_NestingName == key.m_NestingName;
      }

      public override int GetHashCode()
      {
        return m_StaticType.GetIsSameHashCode() ^ m_NestingName.GetHashCode();
      }

      private IClassifier m_StaticType;
      private String m_NestingName;
    }

    /// <summary>
    /// Adapter that fixes StaticUmlType to one classifier while the type system, OCL type service
    /// and variables still come from the adapted context.
    /// </summary>
    private sealed class FixedTypeStaticContext : IStaticContext
    {
      private readonly IStaticContext m_AdaptedContext;
      private readonly IClassifier m_StaticType;

      public FixedTypeStaticContext(IStaticContext adaptedContext, IClassifier staticType)
      {
        m_AdaptedContext = adaptedContext;
        m_StaticType = staticType;
      }

      #region Implementation of IStaticContext

      IEcoTypeSystem IStaticContext.TypeSystem
      {
        get { return m_AdaptedContext.TypeSystem; }
      }

      IOclTypeService IStaticContext.OclTypeService
      {
        get { return m_AdaptedContext.OclTypeService; }
      }

      IExternalVariableList IStaticContext.VariableList
      {
        get { return m_AdaptedContext.VariableList; }
      }

      IClassifier IStaticContext.StaticUmlType
      {
        get { return m_StaticType; }
      }

      #endregion
    }

    private readonly Hashtable m_Descriptors = new Hashtable();
    private readonly NestingCollection m_Nestings;
    private readonly IStaticContext m_staticContext;
    private readonly bool m_AddDefaultNestings;
    private readonly bool m_DesignMode;
  }
}
