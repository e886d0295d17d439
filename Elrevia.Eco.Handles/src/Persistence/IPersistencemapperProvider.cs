using Elrevia.Eco.Services;

namespace Elrevia.Eco.Persistence
{
	/// <summary>
	/// Provides persistence mappers.
	/// </summary>
	public interface IPersistencemapperProvider
	{
		/// <summary>
		/// Returns a new persistence mapper appropriate for the specified typeSystemService.
		/// </summary>
		IPersistenceMapper GetPersistenceMapper(ITypeSystemService typeSystemService);

		/// <summary>
		/// returns an instance of persistencemapper retreived by a call to GetPersistencemapper.
		/// </summary>
		/// <param name="persistenceMapper">instance to return.</param>
		///<example>
		/// <code>
		///   PersistenceMapperProvider.ReturnPersistenceMapper(pm);
		/// </code>
		///</example>
		void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper);
	}
}
