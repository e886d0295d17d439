namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// <c>RemotePersistenceMapperProvider</c> should be implemented by all remote ISpaceSetups returning
	/// individual instances of IPersistenceMappers to client instances of EcoSpaces, thus enabling several 
	/// clients to use several different ORMappings.
	/// </summary>
	public interface IRemotePersistenceMapperProvider
	{
		/// <summary>
		/// The method should return an individual instance of
		/// a PersistenceMapper for each EcoSpace. It is important
		/// not to return the same object i.e. object identity should be
		/// checked using ==.
		/// </summary>
		/// <returns>A remote persistenceMapper (preset or mapper)</returns>
		IPersistenceMapper GetPersistenceMapper(int typeSystemHash);
	}
}
