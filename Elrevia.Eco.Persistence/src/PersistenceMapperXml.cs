namespace Elrevia.Eco.Persistence
{
  using System.Runtime.Serialization.Formatters.Soap;
  using System.ComponentModel;
  using System.Drawing.Design;
  using Elrevia.Eco.Services;
  using Elrevia.Eco.Internal;
  using Elrevia.Eco.Handles;
  using Elrevia.Eco.DataRepresentation;
  using Elrevia.Eco.UmlRt;
  using System.Drawing;
  using Elrevia.Eco.DesignTimeAttributes;

  /// <summary>
  /// <b>PersistenceMapperXml</b> is a <see cref="PersistenceMapper"/> implementation
  /// that provides for persistence in a Soap-over-xml format in a textfile.
  /// </summary>
  /// <remarks>
  /// <para>
  /// The <b>PersistenceMapperXml</b> component provides for persistent storage
  /// of objects in a Soap-over-xml format in a textfile, to be used with ECO.
  /// <br/>
  /// The storage within the component of persistent data is, mainly, organized as a
  /// memory resident list of clean objects. (<b>Clean objects</b> are objects sharing
  /// properties with other objects with the  same identity ("Id") residing in the
  /// client-level cache or in the database.
  /// </para>
  ///
  /// <para>
  /// The component relies on the concept of <see cref="PersistenceMapper"/>s.
  /// </para>
  /// </remarks>
  /// <seealso cref="PersistenceHandle"/>
  [System.Drawing.ToolboxBitmap(typeof(PersistenceMapperXml), "Elrevia.Eco.Persistence.PersistenceMapperXml.bmp")]
  [ComponentHelp("Elrevia.Eco.Persistence.Design.PersistenceMapperXmlInspector", "Elrevia.Eco.Handles.Design")]
  [ToolboxItem(true)]
  public sealed class PersistenceMapperXml : PersistenceMapperFile
  {

  }
}
