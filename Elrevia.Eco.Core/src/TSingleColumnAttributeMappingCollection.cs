/*
 * Typed list of ISingleColumnAttributemapping items built on the shared CollectionBase storage.
 */
namespace Elrevia.Eco.Internal
{
  using System.Collections;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.CompilerServices;
  using Elrevia.Delphi;
  using Elrevia.Delphi.Units;
  using Elrevia.Eco;
  using Elrevia.Eco.Collections;
  using Elrevia.Eco.DataRepresentation;
  using Elrevia.Eco.ObjectRepresentation;
  using Elrevia.Eco.Persistence;
  using Elrevia.Eco.Services;
  using Elrevia.Eco.UmlRt;

  public class TSingleColumnAttributeMappingCollection : Elrevia.Eco.Collections.CollectionBase
  {
    public TSingleColumnAttributeMappingCollection()
    {
    }

    /// <summary>
    /// Exposed under the name Items to other .NET languages; the getter casts the stored entry back
    /// to the mapping interface.
    /// </summary>
    [IndexerName("Items")]
    [Browsable(false)]
    public ISingleColumnAttributemapping this[int index]
    {
      get { return (ISingleColumnAttributemapping)InternalList[index]; }
    }

    public int Add(ISingleColumnAttributemapping value)
    {
      // Returns the position at which the mapping was appended.
      return InternalList.Add(value);
    }
  }
}
