using System;

namespace Elrevia.Eco.UmlRt
{
    /// <summary>
    /// Type-safe enumeration of different default region modes.
    /// </summary>
    /// <remarks>
    /// <para>Type-safe enumeration of different default region modes with
    /// respect to a specific association.
    /// </para>
    /// <para>Categories: UML Information, Type-safe Enumerations</para>
    /// </remarks>
    public enum AssociationEndDefaultRegionMode
    {
        /// <summary>
        /// The default setting for the default region mode as
        /// settable in the class properties.
        /// </summary>
        Default,
        /// <summary>
        /// These are the explicit modes, and Default leaves the choice to the class-level setting.
        /// </summary>
        None,
        Cascade,
        IndependentCascade,
        Existence
    };
}
