/*
 * Exception type for failing to get a new object id; it adds nothing to EcoException and passes
 * each constructor's arguments straight to it.
 */
using System;
using Elrevia.Eco.Exceptions;

namespace Elrevia.Eco.Persistence
{
    [Serializable()]
    public class EcoCantGetNewObjectId : EcoException
    {
        public EcoCantGetNewObjectId()
        {
        }

        public EcoCantGetNewObjectId(string message) : base(message)
        {
        }

        public EcoCantGetNewObjectId(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
