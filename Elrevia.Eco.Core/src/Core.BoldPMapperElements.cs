/*
 * Holds key definitions in a hash collection, adding each through the base InternalAdd and finding
 * one by name through GetByName, with the result cast back to TKeyDefinition.
 */
using System;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal {

  #region TKeyDefinitionCollection
  [TUnitNameAttribute("Elrevia.Eco.Internal.BoldPMapperElements")]
  public class TKeyDefinitionCollection : Elrevia.Eco.Collections.HashBase {
    [System.Runtime.CompilerServices.IndexerName("Items")]
    [System.ComponentModel.Browsable(false)]
    public TKeyDefinition this[System.String Name] {
      get {
        return (TKeyDefinition) GetByName(Name);
      }
    }
    public void Add(TKeyDefinition value) {
      InternalAdd(value);
    }
  }
  #endregion TKeyDefinitionCollection
}
