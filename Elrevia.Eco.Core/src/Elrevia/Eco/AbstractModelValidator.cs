using System;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco.Internal;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.Persistence.Configuration;

namespace Elrevia.Eco
{
	/// <summary>
	/// Base of the model checks. Every error, warning and hint found is added to Violations as
	/// one line naming its kind and the element it concerns, so a model is valid only when
	/// Violations stays empty. Without a SqlDatabaseConfig the derived checks skip the database
	/// naming rules.
	/// </summary>
	[TUnitName("Elrevia.Eco.AbstractModelValidator")]
	public class AbstractModelValidator
	{
		private TMoldModel umlModel;
		private SqlDatabaseConfig sqlDataBaseConfig;
		private StringCollection violations;

		protected AbstractModelValidator(TMoldModel UMLModel, SqlDatabaseConfig SQLDataBaseConfig)
		{
			umlModel = UMLModel;
			sqlDataBaseConfig = SQLDataBaseConfig;
			violations = new StringCollection();
		}

		private void AddViolation([In] string Kind, [In] string Message, object[] Args, TMoldElement Element)
		{
			string text = BoldUtils.Format(Message, Args);
			if (Element != null)
			{
				text = Element.Name + ": " + text;
			}
			violations.Add(Kind + ": " + text);
		}

		public void AddError([In] string Message, object[] Args, TMoldElement Element)
		{
			AddViolation("Error", Message, Args, Element);
		}

		public void AddWarning([In] string Message, object[] Args, TMoldElement Element)
		{
			AddViolation("Warning", Message, Args, Element);
		}

		public void AddHint([In] string Message, object[] Args, TMoldElement Element)
		{
			AddViolation("Hint", Message, Args, Element);
		}

		public void ClearViolations()
		{
			violations.Clear();
		}

		public TMoldModel UMLModel
		{
			get
			{
				return umlModel;
			}
		}

		public SqlDatabaseConfig SQLDataBaseConfig
		{
			get
			{
				return sqlDataBaseConfig;
			}
		}

		public StringCollection Violations
		{
			get
			{
				return violations;
			}
		}

		static AbstractModelValidator()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldMeta).TypeHandle);
		}
	}
}
