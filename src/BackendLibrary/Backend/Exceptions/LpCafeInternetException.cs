/*
 * Plain Exception subclass that adds no members and takes a message, optionally with an inner
 * exception.
 */
using System;

namespace BackendLibrary.Backend.Exceptions
{
    public class LpCafeInternetException : Exception
    {
        public LpCafeInternetException(string message) : base(message) { }
        public LpCafeInternetException(string message, Exception innerException) : base(message, innerException) { }
    }
}
