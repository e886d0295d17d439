namespace Elrevia.Eco.UmlRt
{
    using System;

    /// <summary>
    /// An Object that converts between in-memory and persistent values
    /// </summary>
    public interface ITypeConverter
    {
        /// <summary>
        /// Returns the value as converted by the converter.
        /// </summary>
        object Convert(object value);
    }
}
