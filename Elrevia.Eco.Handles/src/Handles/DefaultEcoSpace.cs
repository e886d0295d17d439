using System.ComponentModel;
using Elrevia.Eco.Persistence;

namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// A space whose persistence is given by a PersistenceMapper component.
	/// </summary>
	public class DefaultEcoSpace : EcoSpace
	{
		private PersistenceMapper m_PersistenceMapper;

		public DefaultEcoSpace()
		{
		}

		/// <summary>
		/// The mapper the space gets its persistence from when it is activated.
		/// </summary>
		[DefaultValue(null)]
		public PersistenceMapper PersistenceMapper
		{
			get { return m_PersistenceMapper; }
			set { m_PersistenceMapper = value; }
		}

		protected override IPersistencemapperProvider PersistenceMapperProvider
		{
			get { return PersistenceMapper; }
		}
	}
}
