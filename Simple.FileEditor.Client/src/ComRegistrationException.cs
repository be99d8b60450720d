/*
 * Serializable exception type that wraps a message and inner exception; the protected constructor
 * lets it be rebuilt during deserialization.
 */
using System;
namespace Simple.FileEditor.Client {
    [Serializable()]
    public class ComRegistrationException : System.Exception {
        public ComRegistrationException() {}
        public ComRegistrationException(string message, Exception inner ) : base(message, inner) {}
        protected ComRegistrationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
    }
}
