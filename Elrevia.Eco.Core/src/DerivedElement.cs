/*
 * Exposes the result of an OCL expression as a read-only IElement. The constructor stores the root
 * element, the expression and the OCL service, and fixes the element's type from the expression.
 * DoDeriveAndSubscribe evaluates the expression against the root and keeps the result in
 * evaluatedElement. The value readers call the inherited EnsureCurrent and then delegate to that
 * result. Subscribers registered through SubscribeToValue are told through a lazily created
 * publisher when the deriver reports the value out of date, and every write is rejected.
 */
using System;
using Elrevia.Eco.Services;
using Elrevia.Delphi;
using Elrevia.Eco;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Support.Deriver;
using Elrevia.Eco.Subscription;

namespace Elrevia.Eco.Internal {
[TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
public class DerivedElement : AbstractDeriver, IElement
    {
        private IElement rootElement;
        private IClassifier expressionType;
        /// <summary>
        /// Null until the first evaluation and reassigned each time DoDeriveAndSubscribe runs, so a
        /// reference taken from it can go stale after re-derivation.
        /// </summary>
        private IElement evaluatedElement;
        /// <summary>
        /// Created only on the first SubscribeToValue, so an element that nobody subscribes to
        /// sends nothing when it goes out of date.
        /// </summary>
        private Publisher publisher;
        private string oclExpression;
        private Elrevia.Eco.Services.IOclService oclService;

        /// <summary>
        /// Returns the type computed once in the constructor, not the runtime type of the current
        /// evaluated value.
        /// </summary>
        IClassifier IElement.UmlType
        {
            get { return expressionType; }
        }

        protected IClassifier UMLType
        {
            get { return expressionType; }
        }

        Elrevia.Eco.ObjectRepresentation.ContentType IElement.ContentType
        {
            get { return get_ContentType(); }
        }

        bool IElement.IsProperty
        {
            get { return get_IsProperty(); }
        }

        bool IElement.ReadOnly
        {
            get { return get_ReadOnly(); }
        }

        object IElement.AsObject
        {
            get { return get_AsObject(); }
            set { set_AsObject(value); }
        }

        bool IElement.Mutable
        {
            get { return get_Mutable(); }
        }

        /// <summary>
        /// Mutable, IsProperty and ReadOnly are constants, so the element always reports itself as
        /// a read-only, non-property view of the derived value.
        /// </summary>
        public bool get_Mutable()
        {
            return false;
        }

        public virtual Elrevia.Eco.ObjectRepresentation.ContentType get_ContentType()
        {
            throw new EcoException("FIXME");
        }

        /// <summary>
        /// Equality is decided by the evaluated value, so two derived elements with different
        /// expressions compare equal when their results do.
        /// </summary>
        public bool IsEqual(Elrevia.Eco.ObjectRepresentation.IElement Element)
        {
            EnsureCurrent();
            return evaluatedElement.IsEqual(Element);
        }

        /// <summary>
        /// Like the other readers this calls EnsureCurrent first, since evaluatedElement is null
        /// before the first evaluation.
        /// </summary>
        public int GetIsEqualHashCode()
        {
            EnsureCurrent();
            return evaluatedElement.GetIsEqualHashCode();
        }

        public void Assign(IElement Element)
        {
            // Assignment is never supported; the message is formatted with the runtime type name
            // and the interface name IElement.
            throw new System.NotSupportedException(Units.BoldUtils.Format(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sAssignNotSupported"), new Object[] { GetType().Name, "IElement" }));
        }

        public bool get_IsProperty()
        {
            return false;
        }

        public bool get_ReadOnly()
        {
            return true;
        }

        public object get_AsObject()
        {
            object result;
            EnsureCurrent();
            result = evaluatedElement.AsObject;
            return result;
        }

        public void set_AsObject(object Value)
        {
            throw new System.NotSupportedException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sSetAsObjectNotSupported"));
        }

        /// <summary>
        /// Cloning is delegated to the evaluated value after it is brought up to date; the ReadOnly
        /// flag is passed through unchanged.
        /// </summary>
        public IElement CloneValue(bool ReadOnly)
        {
            IElement result;
            EnsureCurrent();
            result = evaluatedElement.CloneValue(ReadOnly);
            return result;
        }

        public IElementCollection GetAsCollection()
        {
            IElementCollection result;
            EnsureCurrent();
            result = evaluatedElement.GetAsCollection();
            return result;
        }

        public void SubscribeToValue(ISubscriber Subscriber)
        {
            if (publisher == null)
            {
                publisher = new Publisher();
            }

            publisher.AddSubscription(Subscriber);
        }

        /// <summary>
        /// With subscribe true, the inherited ReevaluateSubscriber and ResubscribeSubscriber are
        /// handed to the OCL service. With false, both are null, so the result is computed without
        /// registering either subscriber.
        /// </summary>
        protected override void DoDeriveAndSubscribe(bool subscribe)
        {
            if (subscribe)
            {
                evaluatedElement = oclService.EvaluateAndSubscribe(rootElement, oclExpression, ReevaluateSubscriber, ResubscribeSubscriber);
            }
            else
            {
                evaluatedElement = oclService.EvaluateAndSubscribe(rootElement, oclExpression, (ISubscriber)null, (ISubscriber)null);
            }
        }

        /// <summary>
        /// Forwards the out-of-date notice to value subscribers with this element as sender;
        /// nothing is sent if SubscribeToValue was never called.
        /// </summary>
        protected override void DoNotifyOutOfDate()
        {
            if (publisher != null)
            {
                publisher.Send(this, EventArgs.Empty);
            }
        }
        protected IElement Root
        {
            get
            {
                return rootElement;
            }

        }
        protected string Expression
        {
            get
            {
                return oclExpression;
            }

        }
        public DerivedElement(IElement root, Elrevia.Eco.Services.IOclService Evaluator, string Expression)
            : base()
        {
            rootElement = root;
            // The type is worked out once here from the expression and the root's UmlType, with a
            // null context when root is null, and it is not recomputed on re-evaluation.
            expressionType = Evaluator.ExpressionType(Expression, root != null ? root.UmlType : null, false);
            oclExpression = Expression;
            oclService = Evaluator;
        }
}
}
