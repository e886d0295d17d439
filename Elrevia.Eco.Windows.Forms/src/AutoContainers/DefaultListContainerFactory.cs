using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.AutoContainers
{
  /// <summary>
  /// Factory for lists: a collection type gets a DefaultAutoForm, which shows one row per item.
  /// </summary>
  public class DefaultListContainerFactory : IAutoContainerFactory
  {
    public DefaultListContainerFactory() { }

    #region IAutoContainerFactory Members

    public IAutoContainer AutoContainer
    {
      get { return new DefaultAutoForm(); }
    }

    public bool Matches(IModelElement modelElement)
    {
      return modelElement is ICollectionType;
    }

    #endregion
  }
}
