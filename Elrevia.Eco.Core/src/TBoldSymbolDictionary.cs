namespace Elrevia.Eco.Internal
{
  using System;
  using System.Collections;
  using Elrevia.Delphi;
  using Elrevia.Eco.Ocl.Support;
  using Elrevia.Eco.Services;
  using Elrevia.Eco.UmlRt;

  /// <summary>
  /// The installed OCL operations by name. A name may carry several operations (overloads by
  /// parameter count or type); names are looked up without regard to case, since the semantic
  /// pass itself names "Collect" when it makes an implicit collect explicit.
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldSymbolDictionary
  {
    private readonly TBoldOclSymbolHelp help;
    private readonly Hashtable symbolsByName = new Hashtable(StringComparer.OrdinalIgnoreCase);
    private readonly ArrayList operations = new ArrayList();

    public TBoldSymbolDictionary(IEcoTypeSystem Model, IOclService OclService, ref bool ErrorsEncountered)
    {
      help = new TBoldOclSymbolHelp(Model, OclService, ref ErrorsEncountered);
    }

    public TBoldOclSymbolHelp Help
    {
      get { return help; }
    }

    /// <summary>Initialises the operation with the symbol help, then makes it findable by its name.</summary>
    public void Add(IOclOperation Operation)
    {
      Operation.Initialize(help);
      ArrayList overloads = (ArrayList)symbolsByName[Operation.Name];
      if (overloads == null)
      {
        overloads = new ArrayList();
        symbolsByName[Operation.Name] = overloads;
      }
      overloads.Add(Operation);
      operations.Add(Operation);
    }

    /// <summary>Every operation installed under the name; empty when there is none.</summary>
    public IOclOperation[] GetSymbols(string Name)
    {
      ArrayList overloads = (ArrayList)symbolsByName[Name];
      if (overloads == null)
        return new IOclOperation[0];
      return (IOclOperation[])overloads.ToArray(typeof(IOclOperation));
    }

    public IOclOperation[] GetOperations()
    {
      return (IOclOperation[])operations.ToArray(typeof(IOclOperation));
    }

    public void Free()
    {
      TObjectHelper.Free(this);
    }
  }
}
