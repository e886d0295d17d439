/*
 * Factory that AutoContainerService consults for any model element that is a classifier, answering
 * with a default auto form.
 */
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.ObjectRepresentation;
using System.Windows.Forms;
using Elrevia.Eco.WinForm;

namespace Elrevia.Eco.AutoContainers
{
  public class AutoContainerFactory : IAutoContainerFactory
  {

    public AutoContainerFactory() { }

    #region IAutoContainerFactory Members

    public IAutoContainer AutoContainer
    {
      // Each read builds a new DefaultAutoForm, so two callers never share one instance.
      get { return new DefaultAutoForm(); }
    }

    public bool Matches(IModelElement modelElement)
    {
      return modelElement is IClassifier;
    }

    #endregion
  }
}
