/*
 * Builds auto containers for model elements and optionally caches them for reuse. Registered
 * factories are kept in a list, and the last one added whose Matches accepts the element's UML
 * type supplies the container. CreateContainer sets the EcoSpace, builds the controls and hooks up
 * the GUI in that order. RetrieveContainer first looks in a per-element or per-class cache, chosen
 * by ContainerReusage, and only creates and stores a container when none is found. Cached
 * containers that are disposed controls are dropped on lookup, so a closed form is rebuilt.
 */
using System;
using System.Collections;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Handles;
using Elrevia.Eco.UmlRt;
using System.Windows.Forms;
using Elrevia.Eco.Services;

namespace Elrevia.Eco.AutoContainers
{
  public class AutoContainerService : IAutoContainerService
  {
    /// <summary>
    /// Cache keyed by element, used by ContainerReusage.ReuseForElement.
    /// </summary>
    Hashtable m_HashElement = new Hashtable();
    /// <summary>
    /// Cache keyed by UML classifier, used by ContainerReusage.ReuseForClass.
    /// </summary>
    Hashtable m_HashClass = new Hashtable();
    /// <summary>
    /// Registered IAutoContainerFactory objects; later entries take precedence.
    /// </summary>
    ArrayList mapperCollection = new ArrayList();

    /// <summary>
    /// Shared instance reached through Instance; the public constructor still allows separate
    /// instances with their own caches and factories.
    /// </summary>
    private static readonly AutoContainerService m_Instance = new AutoContainerService();

    public static IAutoContainerService Instance
    {
      get { return m_Instance; }
    }

    /// <summary>
    /// Registration order matters: DefaultListContainerFactory, added last, is asked first in
    /// AutoContainerForClassifier.
    /// </summary>
    public AutoContainerService()
    {
      AddFactory(new AutoContainerFactory());
      AddFactory(new DefaultListContainerFactory());
    }

    #region IAutoContainerService Members

    public IAutoContainer CreateContainer(IElement element, AutoContainerArgs autoContainerArgs)
    {
      // Returns null when no factory matches, and then the build steps are skipped.
      IAutoContainer autoContainer = AutoContainerForClassifier(element.UmlType);
      if (autoContainer != null)
      {
        autoContainer.EcoSpace = autoContainerArgs.EcoSpace;
        autoContainer.BuildControls(element, autoContainerArgs);
        autoContainer.HookUpGUI(autoContainerArgs.EcoSpace, element);
      }
      return autoContainer;
    }

    /// <summary>
    /// Only the first container stored for an element or a class is kept; the Contains checks also
    /// stop Hashtable.Add from throwing on a duplicate key.
    /// </summary>
    void StoreContainer(IAutoContainer container, IElement element)
    {
      if (!m_HashElement.ContainsKey(element))
      {
        m_HashElement.Add(element, container);
      }
      if (!m_HashClass.Contains(element.UmlType))
      {
        m_HashClass.Add(element.UmlType, container);
      }
    }

    private IAutoContainer RetrieveFromHashtable(Hashtable hashtable, object key)
    {
      // A missing key yields null from the Hashtable indexer.
      IAutoContainer result = (IAutoContainer)hashtable[key];
      if (result is Control)
      {
        // A disposed form is removed from the cache, so the caller creates a new one instead of
        // showing a dead control.
        if ((((Control)result).Disposing) || (((Control)result).IsDisposed))
        {
          hashtable.Remove(key);
          result = null;
        }
      }
      return result;
    }

    IAutoContainer RetrieveContainerForClass(IClassifier classifier)
    {
      return RetrieveFromHashtable(m_HashClass, classifier);
    }

    IAutoContainer RetrieveContainerForElement(IElement element)
    {
      return RetrieveFromHashtable(m_HashElement, element);
    }

    public IAutoContainer RetrieveContainer(IElement element, AutoContainerArgs autoContainerArgs)
    {
      IAutoContainer container = null;
      // NeverReuse matches no case and leaves container null, which always forces a new build.
      switch (autoContainerArgs.ContainerReusage)
      {
        case ContainerReusage.ReuseForElement:
          container = RetrieveContainerForElement(element);
          break;
        case ContainerReusage.ReuseForClass:
          container = RetrieveContainerForClass(element.UmlType);
          break;
      }

      if (container == null)
      {
        container = CreateContainer(element, autoContainerArgs);
        // A NeverReuse container is never cached, so each request yields a separate one.
        if (autoContainerArgs.ContainerReusage != ContainerReusage.NeverReuse)
        {
          StoreContainer(container, element);
        }
      }
      else
      {
        // A reused container keeps its controls and is only rebound to the new element and
        // EcoSpace.
        container.HookUpGUI(autoContainerArgs.EcoSpace, element);
      }

      return container;
    }

    public IAutoContainer CreateContainer(EcoSpace ecoSpace, IElement element)
    {
      return CreateContainer(element, new AutoContainerArgs(ecoSpace, false, AutoContainerMemberVisibility.AllMembers, ContainerReusage.NeverReuse));
    }

    public void AddFactory(IAutoContainerFactory autoContainerFactory)
    {
      mapperCollection.Add(autoContainerFactory);
    }

    /// <summary>
    /// Factories are matched by runtime type, not identity, so any instance of the same class
    /// removes the first registered one of that type; the result is false when none matches.
    /// </summary>
    public bool RemoveFactory(IAutoContainerFactory autoContainerFactory)
    {
      IAutoContainerFactory containerToRemove = null;

      foreach (IAutoContainerFactory candidate in mapperCollection)
      {
        if (candidate.GetType() == autoContainerFactory.GetType())
        {
          containerToRemove = candidate;
          break;
        }
      }

      mapperCollection.Remove(containerToRemove);
      return containerToRemove != null;
    }

    public ArrayList RegisteredFactories()
    {
      // A shallow copy, so callers cannot add or remove entries in the live list.
      return (ArrayList)mapperCollection.Clone();
    }

    private IAutoContainer AutoContainerForClassifier(IClassifier classifier)
    {
      // Searches from the end, so the most recently added matching factory wins; with only the two
      // defaults, DefaultListContainerFactory is tried before AutoContainerFactory.
      for (int i = mapperCollection.Count - 1; i >= 0; i--)
      {
        if (((IAutoContainerFactory)mapperCollection[i]).Matches(classifier))
          return ((IAutoContainerFactory)mapperCollection[i]).AutoContainer;
      }
      return null;
    }

    #endregion

  }
}
