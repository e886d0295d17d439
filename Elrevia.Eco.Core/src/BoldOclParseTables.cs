namespace Elrevia.Eco.Internal
{
  using System;
  using System.Collections;
  using Elrevia.Delphi;

  /// <summary>
  /// The words the OCL lexer reads as keywords rather than as names. TBoldOcl keeps one
  /// instance per thread (GetLexTable).
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclParserCoreBackend")]
  public class SSLexTable
  {
    private readonly Hashtable keywords = new Hashtable(StringComparer.Ordinal);

    protected void AddKeyword(string Word)
    {
      keywords[Word] = Word;
    }

    public bool IsKeyword(string Word)
    {
      return keywords.ContainsKey(Word);
    }
  }

  /// <summary>
  /// The parser's tables: the binding strength of each binary operator (higher binds tighter)
  /// and the operation names written as iterators, x->name(v | body). TBoldOcl keeps one instance
  /// per thread (GetYaccTable).
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclParserCoreBackend")]
  public class SSYaccTable
  {
    private readonly Hashtable binaryOperators = new Hashtable(StringComparer.Ordinal);
    private readonly Hashtable iterators = new Hashtable(StringComparer.Ordinal);
    private int highestLevel;

    protected void AddBinaryOperator(string Operator, int Level)
    {
      binaryOperators[Operator] = Level;
      if (Level > highestLevel)
        highestLevel = Level;
    }

    protected void AddIterator(string Name, TBoldOCLIteratorSpecifier Specifier)
    {
      iterators[Name] = Specifier;
    }

    /// <summary>The level of a binary operator; -1 for anything else.</summary>
    public int BinaryLevel(string Operator)
    {
      object level = binaryOperators[Operator];
      return level == null ? -1 : (int)level;
    }

    public int HighestLevel
    {
      get { return highestLevel; }
    }

    public bool IsIterator(string Name, out TBoldOCLIteratorSpecifier Specifier)
    {
      object specifier = iterators[Name];
      Specifier = specifier == null ? default(TBoldOCLIteratorSpecifier) : (TBoldOCLIteratorSpecifier)specifier;
      return specifier != null;
    }
  }

  /// <summary>The keywords of OCL.</summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclParserCoreBackend")]
  public class BoldOclLexTable : SSLexTable
  {
    public BoldOclLexTable()
    {
      foreach (string word in new string[] { "and", "or", "xor", "implies", "not", "div", "mod", "if", "then", "else", "endif" })
        AddKeyword(word);
    }
  }

  /// <summary>OCL's operator precedence, loosest first, and its iterators.</summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclParserCoreBackend")]
  public class BoldOclYaccTable : SSYaccTable
  {
    public BoldOclYaccTable()
    {
      AddBinaryOperator("implies", 1);
      AddBinaryOperator("or", 2);
      AddBinaryOperator("xor", 2);
      AddBinaryOperator("and", 3);
      AddBinaryOperator("=", 4);
      AddBinaryOperator("<>", 4);
      AddBinaryOperator("<", 5);
      AddBinaryOperator(">", 5);
      AddBinaryOperator("<=", 5);
      AddBinaryOperator(">=", 5);
      AddBinaryOperator("+", 6);
      AddBinaryOperator("-", 6);
      AddBinaryOperator("*", 7);
      AddBinaryOperator("/", 7);
      AddBinaryOperator("div", 7);
      AddBinaryOperator("mod", 7);
      AddIterator("select", TBoldOCLIteratorSpecifier.OclAny);
      AddIterator("reject", TBoldOCLIteratorSpecifier.OclOne);
      AddIterator("collect", TBoldOCLIteratorSpecifier.OclCollect);
      AddIterator("exists", TBoldOCLIteratorSpecifier.OclExists);
      AddIterator("forAll", TBoldOCLIteratorSpecifier.OclForAll);
      AddIterator("isUnique", TBoldOCLIteratorSpecifier.OclUnique);
      AddIterator("orderby", TBoldOCLIteratorSpecifier.OclOrderBy);
      AddIterator("orderdescending", TBoldOCLIteratorSpecifier.OclOrderDescending);
    }
  }
}
