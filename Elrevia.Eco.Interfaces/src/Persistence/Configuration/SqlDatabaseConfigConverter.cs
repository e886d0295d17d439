/*
 * Type converter that lets a property grid expand a SqlDatabaseConfig into its properties while
 * showing a one-line string summary in place of the object itself.
 */
namespace Elrevia.Eco.Persistence.Configuration
{
	using System;
	using System.ComponentModel;
	using System.Globalization;

	public sealed class SqlDatabaseConfigConverter: ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
		{
			if (destinationType == typeof(string)) 
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
		{
			if (destinationType == typeof(string))
			{
				int i = (value as SqlDatabaseConfig).PersistenceMappers.Count;
				// With no persistence mappers the summary marks the config as empty; otherwise it
				// shows just the type name.
				if (i == 0)
					return "<<EMPTY PERSISTENCE MAPPER CONFIG>>";
				else
					return "SqlDatabaseConfig";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

}
