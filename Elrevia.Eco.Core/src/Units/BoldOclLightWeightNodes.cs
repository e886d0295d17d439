/*
 * Gathers one null-initialized field in a private holder class for each node type of a lightweight
 * OCL expression tree, from operations and iterations to variable bindings and a family of literal
 * kinds, plus a condition and a visitor. The static constructor runs the empty Initialize hook
 * once, the first time the class is touched.
 */
namespace Elrevia.Eco.Internal.Units
{
  using Elrevia.Delphi;
  using System;
  #region Type Declarations
  public sealed class BoldOclLightWeightNodes
  {
    #region Private Types with possible inner classes
    private sealed class NodeTypeHolder
    {
      #region Private Scope declarations
      private TBoldOclCondition condition = null;
      private TBoldOLWNodeVisitor nodeVisitor = null;
      private TBoldOLWNodeList nodeList = null;
      private TBoldOLWNode node = null;
      private TBoldOLWTypeNode typeNode = null;
      private TBoldOLWListCoercion listCoercion = null;
      private TBoldOLWOperation operation = null;
      private TBoldOLWIteration iteration = null;
      private TBoldOLWMember member = null;
      private TBoldOLWVariableBinding variableBinding = null;
      private TBoldOLWVariableReference variableReference = null;
      private TBoldOLWLiteral literal = null;
      /// <summary>
      /// The string, moment, date, time, float, integer and enum literal fields sit beside the base
      /// literal field, and each is typed by its own node class.
      /// </summary>
      private TBoldOLWStrLiteral strLiteral = null;
      private TBoldOLWMomentLiteral momentLiteral = null;
      private TBoldOLWDateLiteral dateLiteral = null;
      private TBoldOLWTimeLiteral timeLiteral = null;
      private TBoldOLWFloatLiteral floatLiteral = null;
      private TBoldOLWIntLiteral intLiteral = null;
      private TBoldOLWEnumLiteral enumLiteral = null;
      #endregion Private Scope declarations
    }
    #endregion Private Types with possible inner classes
    #region System Types with possible references to system scope
    static BoldOclLightWeightNodes() //Initialization part of unit
    {
      Initialize();
    }
    #endregion System Types with possible references to system scope
    public static void Initialize()
    {
    }
  }
  #endregion Type Declarations
}
