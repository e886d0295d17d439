using System;
using System.Runtime.Serialization;

namespace Elrevia.Eco.Exceptions
{
  /// <summary>
  /// Use this exception to indicate when an error has occured while working with mappings.
  /// </summary>
  [Serializable()]
  public class InvalidMappingException : EcoException
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public InvalidMappingException() : base() {;}
    /// <summary>
    /// Constructor
    /// </summary>
    public InvalidMappingException(String message) : base(message) {;}
    /// <summary>
    /// Constructor
    /// </summary>
    public InvalidMappingException(String message, Exception inner) : base(message, inner) {;}

    /// <summary>
    /// Serialization constructor
    /// </summary>
    /// <param name="info">serialization info</param>
    /// <param name="context">streaming context</param>
    protected InvalidMappingException(SerializationInfo info, StreamingContext context) : base(info, context) {;}
  }

}
