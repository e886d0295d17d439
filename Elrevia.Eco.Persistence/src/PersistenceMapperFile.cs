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
        // Mono's reader completes a DateTime read inside an array as an ISerializable with no
        // data and fails; the surrogate keeps the value it has already read.
        System.Runtime.Serialization.SurrogateSelector selector = new System.Runtime.Serialization.SurrogateSelector();
        selector.AddSurrogate(typeof(System.DateTime), sf.Context, new ReadValueSurrogate());
        sf.SurrogateSelector = selector;
        return (Datablock)sf.Deserialize(fs);
      }
      finally
      {
        fs.Close();
      }
    }

    /// <summary>Keeps a value as the reader has read it.</summary>
    private class ReadValueSurrogate : System.Runtime.Serialization.ISerializationSurrogate
    {
      public void GetObjectData(object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      {
        throw new System.NotSupportedException();
      }

      public object SetObjectData(object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context, System.Runtime.Serialization.ISurrogateSelector selector)
      {
        return obj;
      }
    }
  }
}
