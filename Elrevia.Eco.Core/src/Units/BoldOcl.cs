/*
 * Static support code for an OCL expression engine, split across several sealed classes. Each
 * class has a static constructor that forces named dependency types to initialize first, then
 * calls its own Finish…Init hook. The working helpers are of four kinds: trace logging gated by a
 * switch, comparison helpers that rely on IComparable and throw EBoldOCLError otherwise, an
 * index-paired sort for order-by iterations, and conversion of a SQL-style LIKE pattern into an
 * anchored regular expression. The rest is shared data: a table of localized constraint messages,
 * a set of bit-flag constants, and a routine that resets a symbol-parameter record.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Elrevia.Eco.Ocl.Support;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Delphi;
using Elrevia.Eco.Logging;

namespace Elrevia.Eco.Internal.Units
{
  /// <summary>
  /// Holds process-wide OCL settings and the logging entry point; its static constructor is the
  /// widest initializer in this group.
  /// </summary>
  public sealed class BoldOcl
  {
    /// <summary>
    /// RuntimeHelpers.RunClassConstructor runs each listed type's static constructor if it has not
    /// run yet, so their static state exists before FinishOclInit. BoldOclSemantics runs this
    /// type's constructor in turn; the runtime returns at once for a type already being initialized
    /// on the same thread, so the cycle does not recurse.
    /// </summary>
    static BoldOcl()
    {
      System.RuntimeTypeHandle __typeHandle;
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(Elrevia.Delphi.Units.System).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclClasses).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclLightWeightNodes).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldBase).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldUtils).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldPortTemp).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldDefs).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclConst).TypeHandle));

      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclSymbolImplementations).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclError).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclLightWeightNodeMaker).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclEvaluator).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclPMTricks).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclSemantics).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclParserCoreBackend).TypeHandle));

      FinishOclInit();
    }

    /// <summary>
    /// Public and mutable, so any caller can change it at run time for the whole process.
    /// </summary>
    public static bool BoldOCLAllowCapitalMembers = false;
    /// <summary>
    /// Starts at -1 before any code in this group assigns it.
    /// </summary>
    internal static int StateIndex = -1;
    /// <summary>
    /// Not synchronized; concurrent evaluations may read a count that is out of step.
    /// </summary>
    internal static int LogCounter;

    /// <summary>
    /// The message is written only while EcoLogSwitches.LogOcl is on. In that case s must not be
    /// null, since it is trimmed. LogCounter is read here; each evaluation counts it up.
    /// </summary>
    public static void BoldOclLog(string s)
    {
      // The counter is formatted into a four-wide field after a timestamp, so counter 7 with s " x
      // " logs as "<timestamp>: OCL    7 - x" under the Ocl trace category.
      if (EcoLogSwitches.LogOcl)
        Trace.WriteLine(BoldUtils.LongLoggableTimeStamp() + ": " + BoldUtils.Format("OCL %4d - %s", new object[] { LogCounter, s.Trim() }), EcoTraceCategories.Ocl);
    }

    public static void FinishOclInit()
    {
    }
  }

  /// <summary>
  /// Owns the table of constraint message texts, which is filled when the class is first
  /// initialized.
  /// </summary>
  public sealed class BoldOclSemantics
  {
    /// <summary>
    /// Forces the listed types, BoldOclConst included, to initialize first, because the static
    /// field initializer below looks up strings keyed on BoldOclConst.
    /// </summary>
    static BoldOclSemantics()
    {
      System.RuntimeTypeHandle __typeHandle;
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(Elrevia.Delphi.Units.System).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclClasses).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldDefs).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldUtils).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclError).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOcl).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclConst).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldBase).TypeHandle));

      FinishSemanticsInit();
    }

    /// <summary>
    /// Each entry is looked up once, at type initialization, by type and key, and the result is
    /// stored. Callers select a message by position (0 to 17, as the trailing comments show), so
    /// inserting or reordering entries changes which text an index returns.
    /// </summary>
    internal static readonly String[] ConstraintMessageKeys = new String[] {
		Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sNoDeduceMethod"),//0
		Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sSameTypeAsLoopVar"),//1
		Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sSameTypeAsArg1"),//2
		Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sSameTypeAsListElemOfArg1"),//3
		Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sSameTypeAsArg2"),//4
		Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sSameTypeAsArg3"),//5
		Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sLeastCommonSuperTypeArg1Arg2"),//6
		Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sLeastCommonSuperTypeArg2Arg3"),//7
		Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sSameTypeAsListElemOfArg2"),//8
		Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sTypeIsObjectList"),//9
		Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sTypeIsMetaType"),//10
		Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sTypeIsArg2"),//11
		Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sArg1AsaBag"),//12
		Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sArg1AsaSet"),//13
		Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sArg1AsaSequence"),//14
		Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sArg1AsaOrderedSet"),//15
		Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sListWithTypeOfArg2"),//16
		Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sBoolean_TypesMustShareDomain")//17
	};

    public static void FinishSemanticsInit()
    {
    }
  }

	/// <summary>
	/// Evaluation-time helpers for comparing elements and sorting iteration results.
	/// </summary>
	public sealed class BoldOclEvaluator
	{
		static BoldOclEvaluator()
		{
			System.RuntimeTypeHandle __typeHandle;
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(Elrevia.Delphi.Units.System).TypeHandle));
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldPortTemp).TypeHandle));
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclClasses).TypeHandle));
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldUtils).TypeHandle));
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldDefs).TypeHandle));
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclError).TypeHandle));
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclConst).TypeHandle));
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldBase).TypeHandle));

			FinishEvaluatorInit();
		}

		/// <summary>
		/// Compares the unwrapped objects with o1's own IComparable.CompareTo, with no type
		/// coercion, unlike CompareOperands. The sign follows CompareTo: negative when o1 sorts
		/// first, zero when equal, positive when o1 sorts after.
		/// </summary>
		internal static int CompareElements(IElement o1, IElement o2)
		{
			int result;
      object o1Ref = o1.AsObject;
      object o2Ref = o2.AsObject;
      IComparable comparable = o1Ref as IComparable;
      // A left value that lacks IComparable is an OCL error rather than a fallback to some other
      // ordering.
      if (comparable == null)
        throw new EBoldOCLError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sIComparableNotImplemented"));

      result = comparable.CompareTo(o2Ref);
			return result;
		}

    /// <summary>
    /// Builds one FactoryHost per result element, pairing the sort key at index i of the node's
    /// collection with aResult[i]. It then sorts those pairs and appends the result objects, in
    /// sorted order, to the iteration's own collection.
    /// </summary>
    internal static void SortIteration(TBoldOclIteration aIteration, IElementCollection aResult, TBoldOclNode aNode, TBoldOCLIteratorSpecifier aIteratorType)
    {
			ArrayList list;
      int i;
      FactoryHost sortInfo;
      // The node's element is cast to a collection and indexed in step with aResult, so it must
      // hold at least aResult.Count items in matching order.
      IElementCollection ownerElementCollection = (IElementCollection)aNode.Element;

      list = new ArrayList();
			int _temp1 = 0;
      int _for1 = aResult.Count - 1;
      i = _temp1;
      // Equivalent to a for loop from 0 to Count-1. The guard skips the loop when aResult is
      // empty, so nothing is added and the iteration collection is left unchanged.
      if (i <= _for1)
        do
        {
          sortInfo = new FactoryHost();
          sortInfo.SortArg = ownerElementCollection[i];
          sortInfo.SortObj = aResult[i];
          list.Add(sortInfo);
          i++;
        }
        while (!(i == _for1 + 1));

			// Only OclOrderBy and OclOrderDescending reorder the list; any other specifier leaves
			// the pairs in input order.
			switch (aIteratorType)
			{
				case TBoldOCLIteratorSpecifier.OclOrderBy:
          list.Sort(new FirstComparer());
					break;
				case TBoldOCLIteratorSpecifier.OclOrderDescending:
          list.Sort(new SecondComparer());
					break;
			}

			// Results are appended with Add, so anything already in the iteration's collection
			// stays in front of them.
			IElementCollection collection = (IElementCollection)aIteration.Element;
			int _temp2 = 0;
      int _for2 = aResult.Count - 1;
      i = _temp2;
      if (i <= _for2)
        do
        {
          // Each holder is read for its result object before being freed. Reversing these two
          // steps would read a released holder.
          collection.Add((list[i] as FactoryHost).SortObj);

          (list[i] as FactoryHost).Free();

          i++;
        }
        while (!(i == _for2 + 1));

			// Releases the scratch list once every pair has been copied out and freed.
			TObjectHelper.Free(list);
		}

    public static void FinishEvaluatorInit()
    {
    }
  }

	/// <summary>
	/// Implementations shared by the OCL operators: typed comparison and LIKE-pattern translation.
	/// </summary>
	public sealed class BoldOclSymbolImplementations
	{
		static BoldOclSymbolImplementations()
		{
			System.RuntimeTypeHandle __typeHandle;
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(Elrevia.Delphi.Units.System).TypeHandle));
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldUtils).TypeHandle));
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclConstraintOperations).TypeHandle));
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclConst).TypeHandle));
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclError).TypeHandle));

			FinishSymbolInit();
		}

    /// <summary>
    /// Compares the first two parameter values after bringing them to a common type. When the types
    /// are equal, both raw objects are used. Otherwise whichever side conforms to the other's type
    /// is converted to that type. If neither conforms, it throws with both type names. The result
    /// is CompareTo's sign, so it is usable for &lt;, &lt;=, &gt; and &gt;=.
    /// </summary>
    internal static int CompareOperands(IOclOperationParameters aParameters, IOclOperationSupport aHelper)
    {
			int result;
      object o1;
      object o2;
      if (aParameters.Values[0].OclType == aParameters.Values[1].OclType)
      {
        o1 = aParameters.Values[0].Element.AsObject;
        o2 = aParameters.Values[1].Element.AsObject;
      }
      else
        if (aParameters.Values[0].OclType.ConformsTo(aParameters.Values[1].OclType))
      {
        // The left type conforms to the right, so the left element is converted up to the right's
        // type and the right is used as is.
        o1 = aHelper.ConvertElement(aParameters.Values[1].OclType, aParameters.Values[0].Element);
        o2 = aParameters.Values[1].Element.AsObject;
      }
      else
          if (aParameters.Values[1].OclType.ConformsTo(aParameters.Values[0].OclType))
      {
        // The reverse case: the right element is converted to the left's type. Equal types were
        // handled first, so conversion happens only for differing types.
        o1 = aParameters.Values[0].Element.AsObject;
        o2 = aHelper.ConvertElement(aParameters.Values[0].OclType, aParameters.Values[1].Element);
      }
      else
        throw new EBoldOCLError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sTypesDoNotConform"), new object[] {aParameters.Values[0].OclType.Name(), aParameters.Values[1].OclType.Name()}, default(BoldOclExceptionKind));

      IComparable comparable;
      comparable = o1 as IComparable;
      // A converted or raw left value without IComparable cannot be ordered, and the same error is
      // reported as in CompareElements.
      if (comparable == null)
        throw new EBoldOCLError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sIComparableNotImplemented"));

      result = comparable.CompareTo(o2);
      return result;
    }

    /// <summary>
    /// Turns a LIKE pattern into a regular expression that must match the whole string. For
    /// example, "a.b_c%" becomes "^a\.b.c.*$".
    /// </summary>
    internal static string ToLikePattern(string like)
    {
      string result;
      // Escaping comes first, so regex metacharacters in the input, such as ".", match literally.
      // Regex.Escape does not touch % or _, which survive to be replaced here and on the next
      // line.
      result = System.Text.RegularExpressions.Regex.Escape(like).Replace("%", ".*");
      // Each underscore stands for exactly one character.
      result = result.Replace('_', '.');
      // The anchors make "Jo%" match "John" but not "Mr John".
      result = "^" + result + "$";

      return result;
    }

    public static void FinishSymbolInit()
    {
    }
  }

	/// <summary>
	/// Its static constructor only orders the initialization of the listed types.
	/// </summary>
	public sealed class BoldOclConstraintOperations
	{
		static BoldOclConstraintOperations()
		{
			System.RuntimeTypeHandle __typeHandle;
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(Elrevia.Delphi.Units.System).TypeHandle));
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclClasses).TypeHandle));
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldDefs).TypeHandle));
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclConst).TypeHandle));
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldUtils).TypeHandle));

			FinishConstraintInit();
		}

    public static void FinishConstraintInit()
    {
    }
  }

  /// <summary>
  /// Shared constants and helpers for OCL node and symbol-parameter data.
  /// </summary>
  public sealed class BoldOclClasses
  {
    /// <summary>
    /// Each flag is a distinct single bit, so flags combine with | and are tested with &amp;; for
    /// example, constant plus owns-value is 4 | 32 = 36.
    /// </summary>
    public const byte befNeedsListCoercion = 2;
    public const byte befIsConstant = 4;
    public const byte befResubscribe = 8;
    public const byte befHastemporaryDummyValue = 16;
    public const byte befOwnsValue = 32;
    static BoldOclClasses()
    {
      System.RuntimeTypeHandle __typeHandle;
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(Elrevia.Delphi.Units.System).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldBase).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldDefs).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldPortTemp).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclError).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldUtils).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldHashIndexes).TypeHandle));
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor((__typeHandle = typeof(BoldOclConst).TypeHandle));

      FinishClassesInit();
    }

    /// <summary>
    /// Resets a parameter record so it holds no references to values, result or subscriber block.
    /// It is passed by ref so the caller's own record is cleared.
    /// </summary>
    public static void BoldClearOclSymbolParameters(ref TBoldOclSymbolParameters p)
    {
      int _temp3 = 0;
      // Clears exactly slots 0 through 10, so Values must have at least 11 entries; any slots
      // beyond 10 are left untouched.
      int _for1 = 11 - 1;
      int i = _temp3;
      if (i <= _for1)
        do
        {
          p.Values[i] = null;
          i++;
        }
        while (!(i == _for1 + 1));

      // Result and SubscriberBlock are cleared along with the value slots so the whole record is
      // reset in one call.
      p.Result = null;

      p.SubscriberBlock = null;
    }

    public static void FinishClassesInit()
    {
    }
  }
}
