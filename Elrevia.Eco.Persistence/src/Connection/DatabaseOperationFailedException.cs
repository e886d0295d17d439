using System;

namespace Elrevia.Eco.Persistence.Connection
{

	/// <summary>
	/// Exception that is thrown when a Execution or Open of a Query fails. Enable persistence layer logging
	/// to get some trace information.
	/// </summary>
	[Serializable()]
	public class DatabaseOperationFailedException:Exception
	{
		/// <summary>
		/// The inner exception keeps the provider error, and the message adds the SQL text it was
		/// running.
		/// </summary>
		public DatabaseOperationFailedException(string message, Exception innerException):base(message,innerException){}
	}

}
