using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Elrevia.Eco.Globalization;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Services;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// A handle whose element is an OCL expression evaluated against the element of its root.
	/// The element is evaluated again when anything the evaluation read changes.
	/// </summary>
	[ToolboxItem(true)]
	public class ExpressionHandle : RootedHandle, IHasEditableExpression
	{
		private string m_Expression = "";

		public ExpressionHandle()
			: base()
		{
		}

		IStaticContext IHasEditableExpression.StaticContext
		{
			get { return this.EffectiveRootStaticContext; }
		}

		[LocalizableCategory("sCategoryOCL")]
		[LocalizableDescription("sPropertyExpression")]
		[Editor("Elrevia.Eco.Handles.Design.OclEditorWakeup, Elrevia.Eco.Handles.Design", typeof(UITypeEditor))]
		[DefaultValue("")]
		public string Expression
		{
			get { return m_Expression; }
			set
			{
				if (value == null)
					value = "";
				if (value != m_Expression)
				{
					m_Expression = value;
					MarkSubscriptionOutOfDate();
					StaticContextChanged();
				}
			}
		}

		/// <summary>
		/// The type of the expression in the root's context; null when it cannot be typed.
		/// </summary>
		protected override IClassifier GetStaticUmlType()
		{
			IStaticContext lContext = this.EffectiveRootStaticContext;
			if (lContext != null && lContext.OclTypeService != null)
			{
				try
				{
					return lContext.OclTypeService.ExpressionType(this.Expression, lContext.StaticUmlType, false, EffectiveVariables());
				}
				catch
				{
				}
			}
			return null;
		}

		protected override void DeriveAndSubscribe(ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
		{
			IOclService lOclService = (IOclService)this.GetEcoService(typeof(IOclService));
			if (!Active || lOclService == null)
			{
				InternalElement = null;
				return;
			}
			IStaticContext lContext = this.EffectiveRootStaticContext;
			InternalElement = lOclService.EvaluateAndSubscribe(EffectiveRootValue(), lContext.StaticUmlType,
				EffectiveVariables(), this.Expression, valueChangeSubscriber, resubscribeSubscriber);
		}
	}
}
