using System;
using System.Text.RegularExpressions;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Ocl.Support;

namespace Elrevia.Eco.Internal
{
    // The operators of the OCL grammar, which the parser names ("if", "and", "or", "not", "=",
    // "<>", "<", ..., "+", "unary-") and the semantic pass, the evaluator and the light-weight
    // node maker special-case by name, and sqlLike; then the collection, value and number
    // operations that the core's own expressions and its SQL symbols name.

    /// <summary>
    /// if c then a else b endif. The evaluator visits only the branch the condition chooses (a
    /// null condition counts as false); the result takes that branch's value.
    /// </summary>
    internal class IfOperation : OclOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("if", new IOclType[] {this.Support.BooleanType, null, null}, OclResultTypeDeduceMethod.LeastCommonType_FirstAndSecondParam);
        }

        public override void Evaluate(IOclOperationParameters Params)
        {
            IOclValue branch = this.Support.GetAsBoolean(Params.Values[0]) ? Params.Values[1] : Params.Values[2];
            if (branch.OwnsValue)
                branch.TransferValue(Params.Result);
            else
                Params.Result.SetReferenceElement(branch.Element);
        }
    }

    /// <summary>
    /// and, or, xor, implies and not. For and/or the evaluator skips the second operand when the
    /// first decides; it is not read then. A null operand counts as false.
    /// </summary>
    internal class BooleanOperation : OclOperationBase
    {
        private readonly string name;

        public BooleanOperation(string name)
        {
            this.name = name;
        }

        protected override void Init()
        {
            IOclType[] args = name == "not" ? new IOclType[] {this.Support.BooleanType} : new IOclType[] {this.Support.BooleanType, this.Support.BooleanType};
            this.InternalInit(name, args, this.Support.BooleanType);
        }

        public override void Evaluate(IOclOperationParameters Params)
        {
            bool first = this.Support.GetAsBoolean(Params.Values[0]);
            bool result;
            switch (name)
            {
                case "not":
                    result = !first;
                    break;
                case "and":
                    result = first && this.Support.GetAsBoolean(Params.Values[1]);
                    break;
                case "or":
                    result = first || this.Support.GetAsBoolean(Params.Values[1]);
                    break;
                case "xor":
                    result = first != this.Support.GetAsBoolean(Params.Values[1]);
                    break;
                default:
                    result = !first || this.Support.GetAsBoolean(Params.Values[1]);
                    break;
            }
            this.Support.MakeNewBoolean(Params.Result, result);
        }
    }

    /// <summary>
    /// = and &lt;&gt;. Simple values compare by value (converted to the wider type); objects by
    /// identity. An empty single link counts as nil, so "x = nil" tests for no object.
    /// </summary>
    internal class EqualityOperation : OclOperationBase
    {
        private readonly string name;

        public EqualityOperation(string name)
        {
            this.name = name;
        }

        protected override void Init()
        {
            this.InternalInit(name, new IOclType[] {null, null}, OclResultTypeDeduceMethod.Boolean_TypesMustShareDomain);
        }

        private static object ValueOf(IElement element)
        {
            if (element == null)
                return null;
            IObject obj = element as IObject;
            if (obj != null && element.ContentType == ContentType.Object && obj.Count == 0)
                return null;
            if (element.ContentType == ContentType.Primitive)
                return element.AsObject;
            return element;
        }

        public override void Evaluate(IOclOperationParameters Params)
        {
            bool equal;
            if (Params.Values[0].IsTypeNode || Params.Values[1].IsTypeNode)
                equal = Params.Values[0].IsTypeNode && Params.Values[1].IsTypeNode
                    && Params.Values[0].ClassifierValue.IsSame(Params.Values[1].ClassifierValue);
            else
            {
                object left = ValueOf(Params.Values[0].Element);
                object right = ValueOf(Params.Values[1].Element);
                if (left == null || right == null)
                    equal = left == right;
                else if (Params.Values[0].OclType.IsSimpleType() && Params.Values[1].OclType.IsSimpleType())
                    equal = BoldOclSymbolImplementations.CompareOperands(Params, this.Support) == 0;
                else
                    equal = Params.Values[0].Element.IsEqual(Params.Values[1].Element);
            }
            this.Support.MakeNewBoolean(Params.Result, name == "=" ? equal : !equal);
        }
    }

    /// <summary>
    /// &lt;, &gt;, &lt;= and &gt;= on simple values; with a null operand the result is null
    /// (undefined).
    /// </summary>
    internal class ComparisonOperation : OclOperationBase
    {
        private readonly string name;

        public ComparisonOperation(string name)
        {
            this.name = name;
        }

        protected override void Init()
        {
            this.InternalInit(name, new IOclType[] {null, null}, OclResultTypeDeduceMethod.Boolean_TypesMustShareDomain);
        }

        public override void Evaluate(IOclOperationParameters Params)
        {
            if (Params.Values[0].Element == null || Params.Values[0].Element.AsObject == null
                || Params.Values[1].Element == null || Params.Values[1].Element.AsObject == null)
            {
                Params.Result.SetReferenceElement(null);
                return;
            }
            int order = BoldOclSymbolImplementations.CompareOperands(Params, this.Support);
            bool result;
            switch (name)
            {
                case "<":
                    result = order < 0;
                    break;
                case ">":
                    result = order > 0;
                    break;
                case "<=":
                    result = order <= 0;
                    break;
                default:
                    result = order >= 0;
                    break;
            }
            this.Support.MakeNewBoolean(Params.Result, result);
        }
    }

    /// <summary>
    /// +, -, *, div and mod. The result type is the narrowest of the operands' (Integer, Int64,
    /// Real), and + on strings concatenates.
    /// </summary>
    internal class ArithmeticOperation : OclOperationBase
    {
        private readonly string name;

        public ArithmeticOperation(string name)
        {
            this.name = name;
        }

        protected override void Init()
        {
            this.InternalInit(name, new IOclType[] {null, null}, OclResultTypeDeduceMethod.LeastCommonType_SourceAndFirstParam);
        }

        public override void Evaluate(IOclOperationParameters Params)
        {
            IOclType resultType = Params.Result.OclType;
            if (name == "+" && resultType.ConformsTo(this.Support.StringType))
                this.Support.MakeNewString(Params.Result, this.Support.GetAsString(Params.Values[0]) + this.Support.GetAsString(Params.Values[1]));
            else if (resultType.ConformsTo(this.Support.IntegerType))
                this.Support.MakeNewInteger(Params.Result, (int)Calculate(this.Support.GetAsInt64(Params.Values[0]), this.Support.GetAsInt64(Params.Values[1])));
            else if (resultType.ConformsTo(this.Support.Int64Type))
                this.Support.MakeNewInt64(Params.Result, Calculate(this.Support.GetAsInt64(Params.Values[0]), this.Support.GetAsInt64(Params.Values[1])));
            else
            {
                double left = this.Support.GetAsNumeric(Params.Values[0]);
                double right = this.Support.GetAsNumeric(Params.Values[1]);
                double result;
                switch (name)
                {
                    case "+":
                        result = left + right;
                        break;
                    case "-":
                        result = left - right;
                        break;
                    case "*":
                        result = left * right;
                        break;
                    case "div":
                        result = Math.Truncate(left / right);
                        break;
                    default:
                        result = left % right;
                        break;
                }
                this.Support.MakeNewNumeric(Params.Result, result);
            }
        }

        private long Calculate(long left, long right)
        {
            switch (name)
            {
                case "+":
                    return left + right;
                case "-":
                    return left - right;
                case "*":
                    return left * right;
                case "div":
                    return left / right;
                default:
                    return left % right;
            }
        }
    }

    /// <summary>/ always gives a Real.</summary>
    internal class DivideOperation : OclOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("/", new IOclType[] {this.Support.RealType, this.Support.RealType}, this.Support.RealType);
        }

        public override void Evaluate(IOclOperationParameters Params)
        {
            this.Support.MakeNewNumeric(Params.Result, this.Support.GetAsNumeric(Params.Values[0]) / this.Support.GetAsNumeric(Params.Values[1]));
        }
    }

    /// <summary>-x, of the operand's numeric type.</summary>
    internal class UnaryMinusOperation : OclOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("unary-", new IOclType[] {this.Support.RealType}, OclResultTypeDeduceMethod.TypeOfSource);
        }

        public override void Evaluate(IOclOperationParameters Params)
        {
            IOclType type = Params.Result.OclType;
            if (type.ConformsTo(this.Support.IntegerType))
                this.Support.MakeNewInteger(Params.Result, -this.Support.GetAsInteger(Params.Values[0]));
            else if (type.ConformsTo(this.Support.Int64Type))
                this.Support.MakeNewInt64(Params.Result, -this.Support.GetAsInt64(Params.Values[0]));
            else
                this.Support.MakeNewNumeric(Params.Result, -this.Support.GetAsNumeric(Params.Values[0]));
        }
    }

    /// <summary>s.sqlLike(pattern): SQL LIKE matching, % any run of characters, _ one character.</summary>
    internal class SqlLikeOperation : OclOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("sqlLike", new IOclType[] {this.Support.StringType, this.Support.StringType}, this.Support.BooleanType);
        }

        public override void Evaluate(IOclOperationParameters Params)
        {
            string pattern = BoldOclSymbolImplementations.ToLikePattern(this.Support.GetAsString(Params.Values[1]));
            this.Support.MakeNewBoolean(Params.Result, Regex.IsMatch(this.Support.GetAsString(Params.Values[0]), pattern));
        }
    }

    /// <summary>
    /// x->select(body): the elements whose body is true, in the source's order. Called once per
    /// element, with Values[0] the body and Values[1] the element, as reject.
    /// </summary>
    internal class SelectOperation : OclOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("select", new IOclType[] {this.Support.ListType, this.Support.BooleanType}, OclResultTypeDeduceMethod.TypeOfSource);
        }

        public override void Evaluate(IOclOperationParameters Params)
        {
            IElementCollection tempList = this.Support.GetAsList(Params.Result);
            if (tempList != null && this.Support.GetAsBoolean(Params.Values[0]))
                tempList.Add(Params.Values[1].Element);
        }
    }

    /// <summary>x->size, the number of elements; a missing collection has none.</summary>
    internal class SizeOperation : OclOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("size", new IOclType[] {this.Support.ListType}, this.Support.IntegerType);
        }

        public override void Evaluate(IOclOperationParameters Params)
        {
            IElementCollection tempList = this.Support.GetAsList(Params.Values[0]);
            this.Support.MakeNewInteger(Params.Result, tempList == null ? 0 : tempList.Count);
        }
    }

    /// <summary>x->notEmpty, true when the collection has an element.</summary>
    internal class NotEmptyOperation : OclOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("notEmpty", new IOclType[] {this.Support.ListType}, this.Support.BooleanType);
        }

        public override void Evaluate(IOclOperationParameters Params)
        {
            IElementCollection tempList = this.Support.GetAsList(Params.Values[0]);
            this.Support.MakeNewBoolean(Params.Result, tempList != null && tempList.Count > 0);
        }
    }

    /// <summary>x.isNull, true for no value: nothing, a null value or an empty single link.</summary>
    internal class IsNullOperation : OclOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("isNull", new IOclType[] {null}, this.Support.BooleanType);
        }

        public override void Evaluate(IOclOperationParameters Params)
        {
            IElement element = Params.Values[0].Element;
            this.Support.MakeNewBoolean(Params.Result, element == null || element.AsObject == null);
        }
    }

    /// <summary>o.externalId, the object's id as the space's external id service gives it.</summary>
    internal class ExternalIdOperation : OclOperationBase
    {
        protected override void Init()
        {
            this.InternalInit("externalId", new IOclType[] {this.Support.ObjectType}, this.Support.StringType);
        }

        public override void Evaluate(IOclOperationParameters Params)
        {
            this.Support.MakeNewString(Params.Result, this.Support.ExternalIdService.IdForObject(Params.Values[0].Element as IObject));
        }
    }

    /// <summary>
    /// n.abs, n.floor and n.round. abs keeps the operand's numeric type; floor gives the largest
    /// Integer not above n, round the nearest Integer, the larger one of two as near.
    /// </summary>
    internal class NumberOperation : OclOperationBase
    {
        private readonly string name;

        public NumberOperation(string name)
        {
            this.name = name;
        }

        protected override void Init()
        {
            if (name == "abs")
                this.InternalInit(name, new IOclType[] {this.Support.RealType}, OclResultTypeDeduceMethod.TypeOfSource);
            else
                this.InternalInit(name, new IOclType[] {this.Support.RealType}, this.Support.IntegerType);
        }

        public override void Evaluate(IOclOperationParameters Params)
        {
            IOclType type = Params.Result.OclType;
            double value = this.Support.GetAsNumeric(Params.Values[0]);
            if (name == "floor")
                this.Support.MakeNewInteger(Params.Result, (int)Math.Floor(value));
            else if (name == "round")
                this.Support.MakeNewInteger(Params.Result, (int)Math.Floor(value + 0.5));
            else if (type.ConformsTo(this.Support.IntegerType))
                this.Support.MakeNewInteger(Params.Result, Math.Abs(this.Support.GetAsInteger(Params.Values[0])));
            else if (type.ConformsTo(this.Support.Int64Type))
                this.Support.MakeNewInt64(Params.Result, Math.Abs(this.Support.GetAsInt64(Params.Values[0])));
            else
                this.Support.MakeNewNumeric(Params.Result, Math.Abs(value));
        }
    }
}
