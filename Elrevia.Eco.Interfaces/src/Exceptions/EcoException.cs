using System;
using System.Runtime.Serialization;

namespace Elrevia.Eco.Exceptions
{
    /// <summary>
    /// Standard exceptionclass for Eco
    /// </summary>
    [Serializable()]
    public class EcoException : System.Exception
    {
        /// <summary>
        /// Standard constructor
        /// </summary>
        public EcoException() : base() { }

        /// <summary>
        /// Accepts exception-message as parameter
        /// </summary>
        /// <param name="message">the message</param>
        public EcoException(string message) : base(message) { }

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="message">the message</param>
        /// <param name="inner">the inner exception</param>
        public EcoException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Standard constructor
        /// </summary>
        /// <param name="info">the serialize-package</param>
        /// <param name="context">the streamingcintext</param>
        protected EcoException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
