/*
 * Exception subclass with all three usual forms: no message, a message only, or a message with an
 * inner exception.
 */
using System;

namespace BackendLibrary.Backend.Exceptions
{
    public class LpNoResponseException : Exception
    {
        public LpNoResponseException() { }
        public LpNoResponseException(string message) : base(message) { }
        public LpNoResponseException(string message, Exception innerException) : base(message, innerException) { }
    }
}
