/*
 * Exception subclass that can only be built with a message and a wrapped cause.
 */
using System;

namespace BackendLibrary.Backend.Exceptions
{
    public class LpNecessaryTaskFailedException : Exception
    {
        public LpNecessaryTaskFailedException(string message, Exception innerException) : base(message, innerException) { }
    }
}
