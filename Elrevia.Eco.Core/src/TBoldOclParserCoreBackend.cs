/*
 * Turns the expression text into a node tree in two stages that share this object's state. Scan
 * reads the whole text once into the tokens list, which always ends with a single End token. The
 * recursive-descent methods then walk that list through the cursor current, using Current, PeekAt
 * and Next. Parse must run Scan before any token is read. Binary precedence and iterator names
 * come from yaccTable, and keyword words come from lexTable; the grammar itself is fixed in the
 * methods.
 */
namespace Elrevia.Eco.Internal
{
  using System;
  using System.Collections;
  using System.Globalization;
  using Elrevia.Delphi;
  using Elrevia.Eco.Internal.Units;

  /// <summary>
  /// Reads an OCL expression into the syntax tree the semantic pass works on: a lexer that cuts
  /// the text into tokens, and a recursive-descent parser over the grammar below (loosest first;
  /// the binary levels come from the yacc table).
  /// <code>
  /// expr    := binary(level 1)               implies | or xor | and | = &lt;&gt; | &lt; &gt; &lt;= &gt;= | + - | * / div mod
  /// unary   := ('not' | '-') unary | postfix
  /// postfix := primary ( '.' name [ '(' args ')' | '[' args ']' ] | '->' name [ '(' [ v '|' ] args ')' ] )*
  /// primary := literal | name [ '(' args ')' ] | '(' expr ')' | 'if' expr 'then' expr 'else' expr 'endif'
  ///          | ('Set'|'Bag'|'Sequence'|'OrderedSet'|'Collection') '{' [ expr '..' expr | expr (',' expr)* ] '}'
  /// literal := integer | real | 'string' | #name | #yyyy-mm-dd | #hh:mm[:ss]
  /// </code>
  /// A bare name becomes a type node (the semantic pass finds the class, variable or member it
  /// names); a name after '.' a member, or an operation when arguments follow; a name after '->'
  /// an operation, or an iteration when it is an iterator. Positions are character offsets.
  /// Faults raise EBoldOCLAbort with the position as the first argument.
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclParserCoreBackend")]
  public class TBoldOclParserCoreBackend
  {
    /// <summary>
    /// Hash holds the text after '#', without the '#'; Keyword is a word that lexTable reports as
    /// reserved; Symbol covers each entry of symbols.
    /// </summary>
    private enum TokenKind
    {
      End,
      Name,
      Keyword,
      IntValue,
      RealValue,
      StringValue,
      Hash,
      Symbol
    }

    /// <summary>
    /// Position is the offset of the token's first character: the opening quote for a string, whose
    /// Text excludes the quotes, and the '#' for a Hash token; End sits at the text's length.
    /// </summary>
    private struct Token
    {
      public TokenKind Kind;
      public string Text;
      public int Position;
    }

    /// <summary>
    /// These names open a collection literal only when '{' follows directly; otherwise ParseName
    /// treats them as ordinary names.
    /// </summary>
    private static readonly string[] collectionKinds = { "Set", "Bag", "Sequence", "OrderedSet", "Collection" };
    // Longest first, so "->" is not read as "-" and "<=" not as "<".
    private static readonly string[] symbols = { "->", "::", "..", "<>", "<=", ">=", ".", "(", ")", "[", "]", "{", "}", ",", "|", ":", "+", "-", "*", "/", "=", "<", ">", "#", "@" };

    private readonly string expression;
    private readonly SSLexTable lexTable;
    private readonly SSYaccTable yaccTable;
    /// <summary>
    /// Filled once by Scan; the last entry is always the End token.
    /// </summary>
    private readonly ArrayList tokens = new ArrayList();
    /// <summary>
    /// Next never moves this past the last index, so reading beyond the text keeps yielding End.
    /// </summary>
    private int current;

    public TBoldOclParserCoreBackend(string Expression)
    {
      expression = Expression;
      // lexTable is used only for the keyword test and yaccTable only for operator levels and
      // iterator names.
      lexTable = TBoldOcl.GetLexTable();
      yaccTable = TBoldOcl.GetYaccTable();
    }

    /// <summary>The root of the expression's tree; the whole text must be one expression.</summary>
    public TBoldOclNode Parse()
    {
      // Scan throws at the first lexical fault, such as a bad character or an open quote, before
      // any parsing happens.
      Scan();
      current = 0;
      TBoldOclNode root = ParseExpression();
      if (Current.Kind != TokenKind.End)
      {
        // A stray closing parenthesis gets its own error, e.g. "a + b)" fails at the ')'; any
        // other leftover token is a plain syntax error.
        if (IsSymbol(")"))
          Fail(BoldOclError.boeUnMatchedParentesis, Current.Position);
        SyntaxError();
      }
      return root;
    }

    // ----- errors

    private static string ErrorText(string key)
    {
      return Elrevia.Delphi.Units.System.LoadResString(typeof(BoldOclError), key);
    }

    private static string ConstText(string key)
    {
      return Elrevia.Delphi.Units.System.LoadResString(typeof(BoldOclConst), key);
    }

    /// <summary>
    /// The position is always the first format argument and the extra values follow it: Fail(key,
    /// 7, "x") formats with {7, "x"}. This always throws, so code after a call runs only when no
    /// fault occurred.
    /// </summary>
    private static void Fail(string key, int position, params object[] more)
    {
      object[] args = new object[more.Length + 1];
      args[0] = position;
      more.CopyTo(args, 1);
      throw new EBoldOCLAbort(ErrorText(key), args, BoldOclExceptionKind.Default);
    }

    private void SyntaxError()
    {
      // At End the message says the expression is incomplete, e.g. "a +"; otherwise it gives the
      // offending token's position and text.
      if (Current.Kind == TokenKind.End)
        throw new EBoldOCLAbort(ConstText(BoldOclConst.sExpressionNotComplete), new object[] { Current.Position }, BoldOclExceptionKind.Default);
      throw new EBoldOCLAbort(ConstText(BoldOclConst.sOclSyntaxError), new object[] { Current.Position, Current.Text }, BoldOclExceptionKind.Default);
    }

    // ----- lexer

    private void Scan()
    {
      int i = 0;
      while (true)
      {
        while (i < expression.Length && char.IsWhiteSpace(expression[i]))
          i++;
        Token token = new Token();
        token.Position = i;
        if (i >= expression.Length)
        {
          token.Kind = TokenKind.End;
          token.Text = "";
          tokens.Add(token);
          return;
        }
        char c = expression[i];
        // A name starts with a letter or '_' and continues with letters, digits and '_'.
        if (char.IsLetter(c) || c == '_')
        {
          int start = i;
          while (i < expression.Length && (char.IsLetterOrDigit(expression[i]) || expression[i] == '_'))
            i++;
          token.Text = expression.Substring(start, i - start);
          // The whole word is tested, so a longer name is looked up as one word and not split at a
          // keyword prefix.
          token.Kind = lexTable.IsKeyword(token.Text) ? TokenKind.Keyword : TokenKind.Name;
        }
        else if (char.IsDigit(c))
        {
          int start = i;
          token.Kind = TokenKind.IntValue;
          while (i < expression.Length && char.IsDigit(expression[i]))
            i++;
          // A '.' followed by a digit makes a real; "1..5" stays an integer before a range.
          if (i + 1 < expression.Length && expression[i] == '.' && char.IsDigit(expression[i + 1]))
          {
            token.Kind = TokenKind.RealValue;
            i++;
            while (i < expression.Length && char.IsDigit(expression[i]))
              i++;
          }
          // The exponent is taken only when a digit follows the optional sign: "1.5e-3" and "3e5"
          // become reals, while in "2e" the 'e' is left to start a name token.
          if (i < expression.Length && (expression[i] == 'e' || expression[i] == 'E'))
          {
            int exponent = i + 1;
            if (exponent < expression.Length && (expression[exponent] == '+' || expression[exponent] == '-'))
              exponent++;
            if (exponent < expression.Length && char.IsDigit(expression[exponent]))
            {
              token.Kind = TokenKind.RealValue;
              i = exponent;
              while (i < expression.Length && char.IsDigit(expression[i]))
                i++;
            }
          }
          token.Text = expression.Substring(start, i - start);
        }
        else if (c == '\'')
        {
          // The first quote after the opening one closes the literal, so the text between them
          // cannot contain a quote.
          int end = expression.IndexOf('\'', i + 1);
          if (end < 0)
            Fail(BoldOclError.boeunterminatedQoute, i);
          token.Kind = TokenKind.StringValue;
          token.Text = expression.Substring(i + 1, end - i - 1);
          i = end + 1;
        }
        else
        {
          token.Kind = TokenKind.Symbol;
          // Near the end of the text the comparison sees a shorter piece, which never equals a
          // longer symbol, so a final '-' matches "-" and not "->".
          foreach (string symbol in symbols)
          {
            if (string.CompareOrdinal(expression, i, symbol, 0, symbol.Length) == 0)
            {
              token.Text = symbol;
              break;
            }
          }
          // Text is still null only when no symbol matched, e.g. for '$'.
          if (token.Text == null)
            Fail(BoldOclError.boeInvalidCharacter, i, c.ToString());
          i += token.Text.Length;
          // ScanHashLiteral overwrites Kind and Text with what follows the '#', while Position
          // keeps the '#'.
          if (token.Text == "#")
            i = ScanHashLiteral(ref token, i);
        }
        tokens.Add(token);
      }
    }

    /// <summary>
    /// After '#': a name is an enumeration literal, digits with '-' a date, digits with ':' a time.
    /// </summary>
    private int ScanHashLiteral(ref Token token, int i)
    {
      int start = i;
      if (i < expression.Length && (char.IsLetter(expression[i]) || expression[i] == '_'))
      {
        while (i < expression.Length && (char.IsLetterOrDigit(expression[i]) || expression[i] == '_'))
          i++;
        token.Kind = TokenKind.Hash;
        token.Text = expression.Substring(start, i - start);
        return i;
      }
      // Digits, '-' and ':' are gathered with no check on their shape; MakeHashLiteral validates
      // them. For "#12:30" Text becomes "12:30".
      while (i < expression.Length && (char.IsDigit(expression[i]) || expression[i] == '-' || expression[i] == ':'))
        i++;
      // Reached when '#' is followed by neither a name nor a digit, '-' or ':', e.g. "# x"; the
      // error points at the '#'.
      if (i == start)
        Fail(BoldOclError.boeInvalidEnumName, token.Position, "");
      token.Kind = TokenKind.Hash;
      token.Text = expression.Substring(start, i - start);
      return i;
    }

    // ----- token access

    private Token Current
    {
      get { return (Token)tokens[current]; }
    }

    private Token PeekAt(int offset)
    {
      // Clamping to the last index makes lookahead past the end yield End rather than fail.
      int index = Math.Min(current + offset, tokens.Count - 1);
      return (Token)tokens[index];
    }

    private Token Next()
    {
      Token token = Current;
      if (current < tokens.Count - 1)
        current++;
      return token;
    }

    private bool IsSymbol(string text)
    {
      return Current.Kind == TokenKind.Symbol && Current.Text == text;
    }

    private bool IsKeyword(string text)
    {
      return Current.Kind == TokenKind.Keyword && Current.Text == text;
    }

    private void ExpectSymbol(string text)
    {
      if (!IsSymbol(text))
      {
        // A missing closing bracket reports an unmatched parenthesis; any other missing symbol is
        // a syntax error.
        if (text == ")" || text == "]" || text == "}")
          Fail(BoldOclError.boeUnMatchedParentesis, Current.Position);
        SyntaxError();
      }
      Next();
    }

    private void ExpectKeyword(string text)
    {
      if (!IsKeyword(text))
        SyntaxError();
      Next();
    }

    private string ExpectName()
    {
      if (Current.Kind != TokenKind.Name)
        SyntaxError();
      return Next().Text;
    }

    // ----- parser

    private TBoldOclNode ParseExpression()
    {
      return ParseBinary(1);
    }

    private int CurrentBinaryLevel()
    {
      // Names and literals give -1, which matches no level because ParseBinary starts at 1.
      if (Current.Kind == TokenKind.Symbol || Current.Kind == TokenKind.Keyword)
        return yaccTable.BinaryLevel(Current.Text);
      return -1;
    }

    private TBoldOclNode ParseBinary(int level)
    {
      // Each level parses its operands at the next level and loops while an operator of its own
      // level follows, so same-level operators group to the left: "a - b - c" becomes -(-(a, b),
      // c), and "a + b * c" becomes +(a, *(b, c)).
      if (level > yaccTable.HighestLevel)
        return ParseUnary();
      TBoldOclNode left = ParseBinary(level + 1);
      while (CurrentBinaryLevel() == level)
      {
        Token op = Next();
        TBoldOclNode right = ParseBinary(level + 1);
        left = MakeOperation(op.Text, op.Position, left, right);
      }
      return left;
    }

    private TBoldOclNode ParseUnary()
    {
      // Prefix operators recurse, so "not not x" nests twice; minus becomes "unary-" so it stays
      // apart from binary "-".
      if (IsKeyword("not"))
      {
        Token op = Next();
        return MakeOperation("not", op.Position, ParseUnary());
      }
      if (IsSymbol("-"))
      {
        Token op = Next();
        return MakeOperation("unary-", op.Position, ParseUnary());
      }
      // Postfix steps bind tighter than the prefix operators: "-a.b" becomes unary-(a.b).
      return ParsePostfix(ParsePrimary());
    }

    /// <summary>
    /// Arguments are kept in the given order, and a null argument stays as a null slot.
    /// </summary>
    private static TBoldOclOperation MakeOperation(string name, int position, params TBoldOclNode[] args)
    {
      TBoldOclOperation operation = new TBoldOclOperation();
      operation.OperationName = name;
      operation.Position = position;
      operation.Args = new TBoldOclNodeList();
      foreach (TBoldOclNode arg in args)
        operation.Args.Add(arg);
      return operation;
    }

    private TBoldOclNode ParsePostfix(TBoldOclNode node)
    {
      while (true)
      {
        if (IsSymbol("."))
        {
          Next();
          int position = Current.Position;
          string name = ExpectName();
          // "a.f(1)" becomes operation f with Args (a, 1); without '(' the name is a member of the
          // node so far.
          if (IsSymbol("("))
          {
            TBoldOclOperation operation = MakeOperation(name, position, node);
            ParseArguments(operation.Args, ")");
            node = operation;
          }
          else
          {
            TBoldOclMember member = new TBoldOclMember();
            member.MemberOf = node;
            member.MemberName = name;
            member.Position = position;
            if (IsSymbol("["))
            {
              member.Qualifier = new TBoldOclNodeList();
              ParseArguments(member.Qualifier, "]");
              // An empty qualifier such as "a.b[]" is rejected at the member's position.
              if (member.Qualifier.Count() == 0)
                Fail(BoldOclError.boeInvalidQualifier, position);
            }
            node = member;
          }
        }
        else if (IsSymbol("->"))
        {
          Next();
          int position = Current.Position;
          string name = ExpectName();
          TBoldOCLIteratorSpecifier specifier;
          // The iterator test also needs '(', so "x->name" without parentheses becomes a plain
          // operation whose only argument is the receiver.
          if (IsSymbol("(") && yaccTable.IsIterator(name, out specifier))
            node = ParseIteration(node, name, position, specifier);
          else
          {
            TBoldOclOperation operation = MakeOperation(name, position, node);
            if (IsSymbol("("))
              ParseArguments(operation.Args, ")");
            node = operation;
          }
        }
        else if (IsSymbol("@"))
          Fail(BoldOclError.boeTimeExpressionsUnIMpl, Current.Position);
        else
          return node;
      }
    }

    /// <summary>
    /// x->name( [v |] body ); a typed loop variable (v : T |) is not supported.
    /// </summary>
    private TBoldOclNode ParseIteration(TBoldOclNode source, string name, int position, TBoldOCLIteratorSpecifier specifier)
    {
      TBoldOclIteration iteration = new TBoldOclIteration();
      iteration.OperationName = name;
      iteration.Position = position;
      iteration.IteratorSpecifier = specifier;
      iteration.Args = new TBoldOclNodeList();
      iteration.Args.Add(source);
      ExpectSymbol("(");
      // Two tokens of lookahead decide: a name then '|' binds the loop variable, a name then ':'
      // is rejected, and otherwise the body starts at the name. "x->collect(v | v.a)" binds v;
      // "x->collect(a)" leaves LoopVar null.
      if (Current.Kind == TokenKind.Name && PeekAt(1).Kind == TokenKind.Symbol)
      {
        string after = PeekAt(1).Text;
        if (after == "|")
        {
          iteration.LoopVar = new TBoldOclVariableBinding();
          iteration.LoopVar.Position = Current.Position;
          iteration.LoopVar.VariableName = Next().Text;
          // Consumes the '|'.
          Next();
        }
        else if (after == ":")
          Fail(BoldOclError.boeExplicitTypesNotAllowed, PeekAt(1).Position);
      }
      iteration.Args.Add(ParseExpression());
      ExpectSymbol(")");
      return iteration;
    }

    /// <summary>Reads "( a, b )" or "[ a, b ]" into the list, which may stay empty.</summary>
    private void ParseArguments(TBoldOclNodeList list, string close)
    {
      // Consumes the opening bracket, which the caller has already checked. "()" leaves the list
      // empty, while "(a,)" fails because the expression after ',' starts with the closing
      // bracket.
      Next();
      if (IsSymbol(close))
      {
        Next();
        return;
      }
      list.Add(ParseExpression());
      while (IsSymbol(","))
      {
        Next();
        list.Add(ParseExpression());
      }
      ExpectSymbol(close);
    }

    private TBoldOclNode ParsePrimary()
    {
      Token token = Current;
      switch (token.Kind)
      {
        case TokenKind.IntValue:
          {
            Next();
            int intValue;
            // NumberStyles.None accepts only digits, which is all Scan produces here; a value
            // beyond the int range becomes a real instead, e.g. "3000000000" gives 3.0E9.
            if (!int.TryParse(token.Text, NumberStyles.None, CultureInfo.InvariantCulture, out intValue))
              return MakeReal(token);
            // The integer literal carries the same number in FloatValue too.
            TBoldOclIntLiteral literal = new TBoldOclIntLiteral();
            literal.IntValue = intValue;
            literal.FloatValue = intValue;
            literal.Position = token.Position;
            return literal;
          }
        case TokenKind.RealValue:
          Next();
          return MakeReal(token);
        case TokenKind.StringValue:
          {
            Next();
            TBoldOclStrLiteral literal = new TBoldOclStrLiteral();
            literal.StrValue = token.Text;
            literal.Position = token.Position;
            return literal;
          }
        case TokenKind.Hash:
          Next();
          return MakeHashLiteral(token);
        case TokenKind.Keyword:
          if (token.Text == "if")
            return ParseIf();
          // Any keyword other than "if", e.g. "then", falls through to the syntax error.
          break;
        case TokenKind.Name:
          return ParseName();
        case TokenKind.Symbol:
          if (token.Text == "(")
          {
            Next();
            TBoldOclNode inner = ParseExpression();
            ExpectSymbol(")");
            return inner;
          }
          break;
      }
      SyntaxError();
      return null;
    }

    private static TBoldOclNode MakeReal(Token token)
    {
      TBoldOclNumericLiteral literal = new TBoldOclNumericLiteral();
      // The invariant culture makes '.' the decimal point whatever the machine's locale.
      literal.FloatValue = double.Parse(token.Text, NumberStyles.Float, CultureInfo.InvariantCulture);
      literal.Position = token.Position;
      return literal;
    }

    private static TBoldOclNode MakeHashLiteral(Token token)
    {
      string text = token.Text;
      // Text is never empty here, because ScanHashLiteral fails on an empty one and its name
      // branch takes at least one character.
      if (char.IsLetter(text[0]) || text[0] == '_')
      {
        TBoldOclNamedEnumLiteral literal = new TBoldOclNamedEnumLiteral();
        literal.Name = text;
        literal.Position = token.Position;
        return literal;
      }
      if (text.IndexOf('-') >= 0)
      {
        DateTime date;
        // The format accepts one- or two-digit months and days; a text holding both '-' and ':'
        // fails here.
        if (!DateTime.TryParseExact(text, "yyyy-M-d", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
          Fail(BoldOclError.boeInvalidTimeSpecifier, token.Position, text);
        TBoldOclDateLiteral literal = new TBoldOclDateLiteral();
        literal.DateValue = date;
        literal.Position = token.Position;
        return literal;
      }
      TimeSpan time;
      // A time needs a ':', so "#1230" fails; "#12:30" gives twelve hours and thirty minutes.
      if (text.IndexOf(':') < 0 || !TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out time))
      {
        Fail(BoldOclError.boeInvalidTimeSpecifier, token.Position, text);
        return null;
      }
      TBoldOclTimeLiteral timeLiteral = new TBoldOclTimeLiteral();
      timeLiteral.TimeValue = time;
      timeLiteral.Position = token.Position;
      return timeLiteral;
    }

    private TBoldOclNode ParseIf()
    {
      // The "if" keyword's position becomes the operation's; Args hold condition, then-part and
      // else-part in that order.
      int position = Next().Position;
      TBoldOclNode condition = ParseExpression();
      ExpectKeyword("then");
      TBoldOclNode thenPart = ParseExpression();
      ExpectKeyword("else");
      TBoldOclNode elsePart = ParseExpression();
      ExpectKeyword("endif");
      return MakeOperation("if", position, condition, thenPart, elsePart);
    }

    /// <summary>
    /// A name at the start of a term: a collection literal, an operation on the implicit
    /// variable, or a type node.
    /// </summary>
    private TBoldOclNode ParseName()
    {
      Token token = Next();
      // "Set{...}" needs the '{' directly after the name; "Set" on its own becomes a type node.
      if (IsSymbol("{") && Array.IndexOf(collectionKinds, token.Text) >= 0)
        return ParseCollectionLiteral(token.Position);
      // Package paths such as "A::B" are rejected at the "::".
      if (IsSymbol("::"))
        Fail(BoldOclError.boePackageSpecUnImpl, Current.Position);
      if (IsSymbol("("))
      {
        // The null receiver stands for the implicit variable.
        TBoldOclOperation operation = MakeOperation(token.Text, token.Position, (TBoldOclNode)null);
        ParseArguments(operation.Args, ")");
        return operation;
      }
      TBoldOclTypeNode typeNode = new TBoldOclTypeNode();
      typeNode.typeName = token.Text;
      typeNode.Position = token.Position;
      return typeNode;
    }

    private TBoldOclNode ParseCollectionLiteral(int position)
    {
      TBoldOClCollectionLiteral literal = new TBoldOClCollectionLiteral();
      literal.Position = position;
      literal.Elements = new TBoldOclNodeList();
      // Consumes the '{'. "{}" gives an empty Elements list with IsRange false; "Sequence{1..5}"
      // sets the range and leaves Elements empty.
      Next();
      if (!IsSymbol("}"))
      {
        TBoldOclNode first = ParseExpression();
        if (IsSymbol(".."))
        {
          Next();
          literal.IsRange = true;
          literal.RangeStart = first;
          literal.RangeStop = ParseExpression();
        }
        else
        {
          literal.Elements.Add(first);
          while (IsSymbol(","))
          {
            Next();
            literal.Elements.Add(ParseExpression());
          }
        }
      }
      // A range followed by ',' fails here with the unmatched-parenthesis error, since only one
      // range is read.
      ExpectSymbol("}");
      return literal;
    }
  }
}
