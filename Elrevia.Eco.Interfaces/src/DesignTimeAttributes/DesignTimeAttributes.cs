using System;

namespace Elrevia.Eco.DesignTimeAttributes
{
  /// <summary>
  /// the baseclass containing the extra behaviour for the help component.
  /// </summary>
  public abstract class Inspector
  {
    /// <summary>
    /// Retrieves the tooltip for a component.
    /// </summary>
    /// <param name="component">the component being inspected</param>
    /// <returns>the tooltip</returns>
    public abstract string RetrieveToolTip(Object component);
  }

  /// <summary>
  /// Once placed on an Eco entity in the model, this attribute describes to the IDE the 
  /// identity of the can be used as a "V-Help" helper for the member. 
  /// </summary>
  [AttributeUsage(AttributeTargets.Class,AllowMultiple = false)]
  public sealed class ComponentHelpAttribute : Attribute
  {
    private string componentHelpTypeName;
    private string componentHelpTypeAssembly;
    private Inspector inspector = null;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="componentHelpTypeName">name of the inspector type</param>
    /// <param name="componentHelpTypeAssembly">name of the assembly holding the inspector type</param>
    public ComponentHelpAttribute(string componentHelpTypeName, string componentHelpTypeAssembly)
    {
      this.componentHelpTypeName = componentHelpTypeName;
      this.componentHelpTypeAssembly = componentHelpTypeAssembly;
    }

    /// <summary>
    /// Responsible for providing the extra behaviour. Note the part that does creation of the 
    /// inspector on demand.
    /// </summary>
    /// <param name="component">the component being inspected</param>
    /// <returns>the inspected component's tooltip</returns>
    public string DynamicToolText(Object component)
    {
      // The inspector is created on first use and kept for all later calls on this attribute
      // instance.
      if (inspector == null)
      {
        // Both names are resolved at run time; a wrong type or assembly name fails here, and a
        // type not derived from Inspector fails at the cast.
        inspector = (Inspector)Activator.CreateInstance(componentHelpTypeAssembly, componentHelpTypeName).Unwrap();
      }
      return inspector.RetrieveToolTip(component);
    }
  }
}
