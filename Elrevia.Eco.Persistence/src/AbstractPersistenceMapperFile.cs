namespace Elrevia.Eco.Persistence
{
  using System;
  using System.IO;
  using System.ComponentModel;
  using Elrevia.Eco.DataRepresentation;
  using Elrevia.Eco.Globalization;

  /// <summary>
  /// Base class for the <see cref="PersistenceMapperXml"/> and <see cref="PersistenceMapperFile"/> classes.
  /// </summary>
  public abstract class AbstractPersistenceMapperFile : AbstractDataBlockPersistenceMapper
  {
    private string fileName = "";
    /// <summary>
    /// Write time of FileName as this mapper last saw it. DateTime.MinValue stands for "no file".
    /// Update compares the file's current time against it.
    /// </summary>
    private DateTime lastWrite;

    /// <summary>
    /// <para>
    /// Specifies the file to which to commit or from which to fetch objects.
    /// </para>
    /// </summary>
    /// <remarks>
    /// <para>
    /// If the file does not exist, it is created at the first attempt to commit an object. If it does
    /// not exist when an object is requested, it is simply considered as being empty.
    /// </para>
    /// </remarks>
    /// <seealso cref="AbstractDataBlockPersistenceMapper.CacheData"/>
    [Editor("System.Windows.Forms.Design.FileNameEditor", "System.Drawing.Design.UITypeEditor")]
    [LocalizableDescription("sPropertyFileName")]
    [LocalizableCategory("sCategoryPersistence")]
    [DefaultValue("")]
    public string FileName
    {
      get { return fileName; }
      set { fileName = value; }
    }

    /// <summary>
    /// Overridden from <see cref="AbstractDataBlockPersistenceMapper"/>.
    /// </summary>
    protected override void Activating()
    {
      if (File.Exists(FileName))
      {
        lastWrite = File.GetLastWriteTime(FileName);
      }
      else
      {
        lastWrite = DateTime.MinValue;
      }
    }

    /// <summary>
    /// Overridden from <see cref="AbstractDataBlockPersistenceMapper"/>.
    /// </summary>
    //@example
    protected override Datablock GetCache()
    {
      if(File.Exists(FileName))
      {
        lastWrite = File.GetLastWriteTime(FileName);
        return ReadDatablock();
      }
      else
      {
        lastWrite = DateTime.MinValue;
        return new Datablock();
      }
    }
    //@exampleend

    /// <summary>
    /// Overridden from <see cref="AbstractDataBlockPersistenceMapper"/>.
    /// </summary>
    protected override void Update(Datablock datablock, out IdTranslationList translationList)
    {
      DateTime fileLastWrite = DateTime.MinValue;
      if (File.Exists(FileName))
      {
        fileLastWrite = File.GetLastWriteTime(FileName);
      }
      // Another write, or the file appearing or vanishing since the last read or commit, makes the
      // times differ, so the commit is refused. A file absent both times passes, because both
      // sides are MinValue.
      if (!fileLastWrite.Equals(lastWrite))
      {
        throw new System.InvalidOperationException(ResManager.GetString(this, "sFileWrittenSincedLastAccess"));
      }
      base.Update(datablock, out translationList);
      // Read after the base update so this mapper's own write does not trip the check on the next
      // Update.
      lastWrite = File.GetLastWriteTime(FileName);
    }

  }
}
