/*
 * Exception subclass that can only be created with a message and an inner cause.
 */
using System;

namespace BackendLibrary.Backend.Exceptions
{
    public class LpOptionalTaskFailedException : Exception
    {
        public LpOptionalTaskFailedException(string message, Exception innerException) : base(message, innerException) { }
    }
}
