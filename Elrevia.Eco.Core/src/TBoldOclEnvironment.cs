namespace Elrevia.Eco.Internal
{
  using System.Collections;
  using Elrevia.Delphi;

  /// <summary>
  /// A stack of variable bindings layered on an outer environment (the global one holds true,
  /// false, nil and the other defined variables). Lookup searches this stack from the top, then
  /// the outer environment; the top binding is the implicit variable (self or the innermost loop
  /// variable).
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldOclEnvironment
  {
    private readonly TBoldOclEnvironment outer;
    private readonly ArrayList bindings = new ArrayList();
    private int genSymCounter;

    public TBoldOclEnvironment(TBoldOclEnvironment outer)
    {
      this.outer = outer;
    }

    /// <summary>The number of bindings pushed on this environment (the outer one not counted).</summary>
    public int Count
    {
      get { return bindings.Count; }
    }

    public void pushBinding(TBoldOclVariableBinding Binding)
    {
      bindings.Add(Binding);
    }

    public void popBinding()
    {
      bindings.RemoveAt(bindings.Count - 1);
    }

    /// <summary>The innermost binding of the name; null when nothing is bound.</summary>
    public TBoldOclVariableBinding Lookup(string Name)
    {
      for (int i = bindings.Count - 1; i >= 0; i--)
      {
        TBoldOclVariableBinding binding = (TBoldOclVariableBinding)bindings[i];
        if (binding.VariableName == Name)
          return binding;
      }
      return outer != null ? outer.Lookup(Name) : null;
    }

    public TBoldOclVariableBinding CurrentImplicitVariable()
    {
      if (bindings.Count > 0)
        return (TBoldOclVariableBinding)bindings[bindings.Count - 1];
      return outer != null ? outer.CurrentImplicitVariable() : null;
    }

    /// <summary>
    /// A fresh variable name for loop variables the expression leaves unnamed; the leading
    /// character keeps it apart from every name an expression can write.
    /// </summary>
    public string MakeGenSymName()
    {
      genSymCounter++;
      return "$gs" + genSymCounter.ToString();
    }

    public void Free()
    {
      TObjectHelper.Free(this);
    }
  }
}
