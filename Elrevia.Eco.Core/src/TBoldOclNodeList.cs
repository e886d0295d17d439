namespace Elrevia.Eco.Internal
{
  using System.Collections;
  using Elrevia.Delphi;

  /// <summary>
  /// The ordered children of a node (operation arguments, qualifiers, collection elements). Slots
  /// may hold null: a null first argument stands for the implicit receiver.
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldOclNodeList
  {
    private readonly ArrayList nodes = new ArrayList();

    public int Count()
    {
      return nodes.Count;
    }

    public TBoldOclNode this[int index]
    {
      get { return (TBoldOclNode)nodes[index]; }
      set { nodes[index] = value; }
    }

    public void Add(TBoldOclNode Node)
    {
      nodes.Add(Node);
    }

    public void Delete(int index)
    {
      nodes.RemoveAt(index);
    }

    internal void ClearReferencedValues()
    {
      foreach (TBoldOclNode node in nodes)
        if (node != null)
          node.ClearReferencedValues();
    }

    public void Free()
    {
      TObjectHelper.Free(this);
    }
  }
}
