using System;
using System.Runtime.Serialization;

namespace Belrador.Common.Infrastructure.Exceptions
{
    /// <summary>
    /// Thrown when an operation needs a live board link.
    /// </summary>
    [Serializable()]
    public class NotCommunicatingException : Exception
    {
        public NotCommunicatingException() : base() { }
        public NotCommunicatingException(string message) : base(message) { }
        public NotCommunicatingException(string message, System.Exception inner) : base(message, inner) { }

        // A constructor is needed for serialization when an
        // exception propagates from a remoting server to the client. 
        protected NotCommunicatingException(SerializationInfo info,
            StreamingContext context)
            : base(info, context) { }
    }
}
