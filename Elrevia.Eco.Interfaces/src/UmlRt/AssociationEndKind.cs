using System;

namespace Elrevia.Eco.UmlRt
{
    /// <summary>
    /// Type-safe enumeration of different association types.
    /// </summary>
    /// <remarks>
    /// <para>Type-safe enumeration of different association types.
    /// <list type="bullet">
    /// <item><description>
    /// Normal: A normal association.
    /// </description></item>
    /// <item><description>
    /// ToLinkObject: An association to a link object.
    /// </description></item>
    /// <item><description>
    /// InnerLink: A link between an object owning the association
    /// and another object owning a link/part to the link/part
    /// owning the association.
    /// </description></item>
    /// </list></para>
    /// <para>Categories: UML Information, Type-safe Enumerations</para>
    /// </remarks>
    public enum AssociationEndKind { Normal, ToLinkObject, InnerLink };
}
