/*
 * Runs an OCL expression as a query through the persistence service, starting from the handle's
 * effective root element and variables, and exposes the returned objects as its element. The
 * result changes only when Execute is called. Changing Expression marks the subscription out of
 * date and signals a static context change, because the handle's static type is derived from the
 * expression.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Elrevia.Eco.Services;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Exceptions;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.Handles
{
	[ToolboxBitmap(typeof(OclPSHandle), "Elrevia.Eco.Handles.OclPSHandle.bmp")]
	[ToolboxItem(true)]
	public sealed class OclPSHandle : RootedHandle, IHasEditableExpression
	{

		IStaticContext IHasEditableExpression.StaticContext
		{
			get { return this.EffectiveRootStaticContext; }
		}

		protected override void DeriveAndSubscribe(ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
		{
	
		}

		/// <summary>
		/// Besides the references the base class checks, the handle also counts as referring to its
		/// Variables object.
		/// </summary>
		protected override bool RefersToComponent(object component)
		{
			bool result = base.RefersToComponent (component);
			if (!result && component != null)
				result = component == Variables;
			return result;
		}

		/// <summary>
		/// Asks the OCL type service for the type of Expression, evaluated against the root's
		/// static type and the effective variables. If there is no service, or the type check
		/// throws, the result is null.
		/// </summary>
		protected sealed override IClassifier GetStaticUmlType()
		{
			if (this.EffectiveRootStaticContext.OclTypeService != null)
			{
				try
				{
					return this.EffectiveRootStaticContext.OclTypeService.ExpressionType(this.Expression, this.EffectiveRootStaticContext.StaticUmlType, false, EffectiveVariables());
				}
				catch
				{
				}
			}
			return null;
		}

		private string m_Expression = "";

		[LocalizableCategory("sCategoryOCL")]
		[LocalizableDescription("sPropertyExpression")]
		[Editor("Elrevia.Eco.Handles.Design.OclEditorWakeup, Elrevia.Eco.Handles.Design", typeof(UITypeEditor))]
		[DefaultValue("")]
		public string Expression
		{
			get { return m_Expression; }
			set 
			{ 
				if (value != m_Expression)
				{
					m_Expression = value;
					MarkSubscriptionOutOfDate();
					StaticContextChanged();
				}
			}
		}

		private int m_MaxAnswers = -1;

		[LocalizableCategory("sCategoryPerformance")]
		[LocalizableDescription("sPropertyMaxAnswers")]
		[DefaultValue(-1)]
		public int MaxAnswers
		{
			get {return m_MaxAnswers;}
			set {m_MaxAnswers = value;}
		}

		private int m_Offset = 0;
		[DefaultValue(0)]
		[LocalizableDescription("sPropertyOffset")]
		[LocalizableCategory("sCategoryPerformance")]
		public int Offset
		{
			get{return m_Offset;}
			set{m_Offset = value;}
		}

		public void Execute() 
		{
			// The OCL service builds a retrieve condition from the root, the variables and the
			// expression. The persistence service then fetches matching objects, with MaxAnswers
			// and Offset passed through unchanged, and ElementChanged tells subscribers about the
			// new result.
			IElement lElement = this.EffectiveRootValue();
			try 
			{
				AbstractCondition lCondition = (AbstractCondition)((IOclService)this.GetEcoService(typeof(IOclService))).CreateRetrieveCondition(lElement, this.EffectiveVariables(), this.Expression);
				this.InternalElement = (((IPersistenceService)this.GetEcoService(typeof(IPersistenceService))).GetAllWithCondition(lCondition, this.MaxAnswers, this.Offset));
				this.ElementChanged();
			}
			catch (Exception e) 
			{
				throw e;
			}
		}

		public OclPSHandle()
			:base()
		{
		}
	}
}
