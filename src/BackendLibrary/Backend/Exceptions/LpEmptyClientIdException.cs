/*
 * Exception subclass built either with no message or with a message that wraps an inner exception.
 */
using System;

namespace BackendLibrary.Backend.Exceptions
{
    public class LpEmptyClientIdException : Exception
    {
        public LpEmptyClientIdException() { }
        public LpEmptyClientIdException(string message, Exception innerException) : base(message, innerException) { }
    }
}
