using System;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using System.ComponentModel.Design.Serialization;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// Converter used when rendering a view in code.
	/// </summary>
	public abstract class AbstractColumnConverter : ExpandableObjectConverter
	{
		
		/// <summary>
		/// Determines if this converter can convert to the destination type.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
		    {
		
			// Serializing to an InstanceDescriptor lets the form designer write the column as a
			// constructor call in generated code.
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) 
			{
				return true;
			}
			
			return base.CanConvertTo(context, destinationType);
		}
		
		/// <summary>
		/// Converts to an InstanceDescriptor if destinationType cotains an InstanceDescriptor.
		/// </summary>
		public override object
		    ConvertTo(
		        ITypeDescriptorContext context, 
		        CultureInfo culture, 
		        object value, 
		        Type destinationType)
		{
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) 
				&& value != null) 
			{
				// Each subclass names the concrete column type, so one converter body serves every
				// column kind.
				Type t = GetTargetType();
				// The target type must have a public parameterless constructor; if it lacks one,
				// constructorInfo is null.
				ConstructorInfo constructorInfo = t.GetConstructor(new System.Type[0]);
				
				// The false flag marks the description as incomplete, so the designer also
				// serializes the column's properties after construction.
				return new System.ComponentModel.Design.Serialization.InstanceDescriptor(
					constructorInfo, 
					new object[0], 
					false);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Subclasses override this to specifiy the target type.
		/// </summary>
		protected abstract Type GetTargetType();
	}
}
