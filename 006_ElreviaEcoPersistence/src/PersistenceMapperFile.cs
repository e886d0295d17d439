namespace Elrevia.Eco.Persistence
{
  using System.Runtime.Serialization.Formatters.Soap;
  using System.Drawing.Design;
  using System.IO;
  using System.ComponentModel;
  using Elrevia.Eco.Handles;
  using Elrevia.Eco.Internal;
  using Elrevia.Eco.Services;
  using Elrevia.Eco.DesignTimeAttributes;
  using Elrevia.Eco.Persistence.Connection;
  using Elrevia.Eco.Globalization;
  using System.Runtime.Serialization.Formatters;
  using DataRepresentation;

  /// <summary>
  /// Intermediate class for file based <see cref="PersistenceMapper"/>s.
  /// </summary>
  [ToolboxItem(false)]
  public abstract class PersistenceMapperFile : AbstractPersistenceMapperFile
  {
    /// <summary>
    /// Implementation of the <see cref="AbstractDataBlockPersistenceMapper.WriteDatablock"/> method.
    /// </summary>
    //@example
    protected override void WriteDatablock(Datablock datablock)
    {
      FileStream fs = new FileStream(FileName, FileMode.Create, FileAccess.Write, FileShare.None);
      try
      {
        SoapFormatter sf = new SoapFormatter();
        sf.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
        sf.Serialize(fs, datablock);
      }
      finally
      {
        fs.Close();
      }
    }
    //@exampleend

    /// <summary>
    /// Implementation of the <see cref="AbstractDataBlockPersistenceMapper.ReadDatablock"/> method.
    /// </summary>
    protected override Datablock ReadDatablock()
    {
      FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
      try
      {
        SoapFormatter sf = new SoapFormatter();
        sf.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
        sf.FilterLevel = TypeFilterLevel.Low;
        return (Datablock)sf.Deserialize(fs);
      }
      finally
      {
        fs.Close();
      }
    }

  }
}
