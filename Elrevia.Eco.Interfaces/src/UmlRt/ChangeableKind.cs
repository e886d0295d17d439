using System;

namespace Elrevia.Eco.UmlRt
{
  /// <summary>
  /// Type-safe enumeration of different kind of changeability.
  /// </summary>
   /// <remarks>
  /// <para>Type-safe enumeration of different kind of changeability
  /// of struturalfeatures.
  /// <list type="bullet">
  /// <item><description>
  /// Frozen: the attribute or role value is treated as final.
  /// </description></item>
  /// <item><description>
  /// Changeable: the attribute or role value may be changed freely.
  /// </description></item>
  /// </list></para>
  /// <para>Categories: UML Information, Type-safe Enumerations</para>
  /// </remarks>
  public enum ChangeableKind {
        /// <summary>
        /// The attribute value is treated as final.
        /// </summary>
        Frozen,
        /// <summary>
        /// The attribute value may be changed freely.
        /// </summary>
        Changeable };
}
