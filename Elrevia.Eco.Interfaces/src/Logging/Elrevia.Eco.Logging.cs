/*
 * Declares a trace-log event handler signature and a message display that takes text with or
 * without a title.
 */
namespace Elrevia.Eco.Logging
{
	#region TraceLogHandler

	public delegate void TraceLogHandler( object sender, TraceEventArgs e );
	
	#endregion

	#region IMessageDisplay

	public interface IMessageDisplay
	{
		void AddMessage(string message);
		void AddMessage(string title, string message);
	}
	
	#endregion
}
