using System.ComponentModel;
using Elrevia.Eco.Services;

namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Base component of the persistence mappers. An EcoSpace gets its mapper from here when it
	/// is activated and hands it back when it is deactivated.
	/// </summary>
	public abstract class PersistenceMapper : Component, IPersistencemapperProvider
	{
		public abstract IPersistenceMapper GetPersistenceMapper(ITypeSystemService typeSystemService);

		public abstract void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper);
	}
}
