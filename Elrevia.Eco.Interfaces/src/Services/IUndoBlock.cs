using Elrevia.Eco.ObjectRepresentation;


namespace Elrevia.Eco.Services
{
	/// <summary>
	/// Summary description for IUndoBlock.
	/// </summary>
	public interface IUndoBlock
	{
		string Name { get; }
		/// <summary>
		/// ContainsChanges lets callers skip empty blocks without building the list of changed
		/// objects.
		/// </summary>
		bool ContainsChanges { get; }
		IObjectList GetChangedObjects();
	}
}
