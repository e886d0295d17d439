/*
 * Tuple property whose value is a nested RenderedList, created on the first GetValue. The property
 * also serves as that list's rendering context: the service provider comes from the owner, and the
 * tuple descriptor from its own descriptor's item properties. A part going out of date is passed
 * up to the owner as this property going out of date. The value cannot be set.
 */
namespace Elrevia.Eco.Handles
{
  using System;

  using Elrevia.Eco.ObjectRepresentation;

  public sealed class RenderedTupleListProperty : AbstractRenderedTupleProperty,
    ITupleListRenderingContext
  {
    public RenderedTupleListProperty(RenderedTuplePropertyDescriptor descriptor,
      ITuplePropertyRenderingContext owner)
      : base(descriptor, owner)
    {
    }

    /// <summary>
    /// A no-op until GetValue has created the list.
    /// </summary>
    internal override void MakeListsCurrent()
    {
      if (m_List != null)
        m_List.MakeListsCurrent();
    }

    public override Object GetValue()
    {
      if (m_List == null)
      {
        m_List = new RenderedList(this);
        // A freshly created list is made current at once, before it is first returned.
        MakeListsCurrent();
      }
      return m_List;
    }

    public override void SetValue(Object value)
    {
      throw new InvalidOperationException();
    }

    #region Implementation of IRenderingContext

    IEcoServiceProvider IRenderingContext.ServiceProvider
    {
      get { return ((IRenderingContext) m_Owner).ServiceProvider; }
    }

    #endregion

    #region Implementation of ITupleRenderingContext

    RenderedTupleDescriptor ITupleRenderingContext.TupleDescriptor
    {
      get { return m_Descriptor.GetOwnItemProperties(); }
    }

    /// <summary>
    /// Any out-of-date part of the nested list is passed up to the owner.
    /// </summary>
    void ITupleRenderingContext.PartOutOfDate()
    {
      m_Owner.PropertyOutOfDate();
    }

    #endregion

    RenderedList m_List = null;
  }
}
