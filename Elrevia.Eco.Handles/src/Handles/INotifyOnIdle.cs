namespace Elrevia.Eco.Handles
{
	/// <summary>
	/// When this interface is implemented, the Eco Framework will notify the implementing classes when
	/// appropriate.
	/// </summary>
	public interface INotifyOnIdle
	{
		/// <summary>
		/// Called by the Eco Framework when appropriate.
		/// </summary>
		void NotifyOnIdle();
	}
}
