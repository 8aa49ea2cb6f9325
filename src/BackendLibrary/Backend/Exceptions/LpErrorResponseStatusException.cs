/*
 * Exception subclass created with no message or with a message only; it never wraps another
 * exception.
 */
using System;

namespace BackendLibrary.Backend.Exceptions
{
    public class LpErrorResponseStatusException : Exception
    {
        public LpErrorResponseStatusException() { }
        public LpErrorResponseStatusException(string message) : base(message) { }
    }
}
