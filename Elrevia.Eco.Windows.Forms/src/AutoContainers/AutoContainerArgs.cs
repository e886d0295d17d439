/*
 * Carries the options for building an auto container: the EcoSpace to bind to, whether to force
 * read-only, which members to show and how AutoContainerService may reuse a container. The values
 * are fixed at construction and exposed only through read-only properties.
 */
using Elrevia.Eco.Handles;

namespace Elrevia.Eco.AutoContainers
{
  public class AutoContainerArgs
  {
    private bool m_forceReadOnly;
    private EcoSpace m_EcoSpace;
    private AutoContainerMemberVisibility m_MemberVisibility;
    private ContainerReusage m_ContainerReusage;

    /// <summary>
    /// No argument is checked here, so a null EcoSpace is stored as given.
    /// </summary>
    public AutoContainerArgs(EcoSpace ecoSpace, bool forceReadOnly, AutoContainerMemberVisibility memberVisibility, ContainerReusage containerReusage)
    {
      m_forceReadOnly = forceReadOnly;
      m_MemberVisibility = memberVisibility;
      m_EcoSpace = ecoSpace;
      m_ContainerReusage = containerReusage;
    }

    public bool ForceReadOnly
    {
      get { return this.m_forceReadOnly; }
    }

    public AutoContainerMemberVisibility MemberVisibility
    {
      get { return this.m_MemberVisibility; }
    }

    public EcoSpace EcoSpace
    {
      get { return m_EcoSpace; }
    }

    public ContainerReusage ContainerReusage
    {
      get { return m_ContainerReusage; }
    }
  }
}
