/*
 * Exception subclass whose only constructor requires both a message and a wrapped inner exception.
 */
using System;

namespace BackendLibrary.Backend.Exceptions
{
    public class LpCantSaveFileException : Exception
    {
        public LpCantSaveFileException(string message, Exception innerException) : base(message, innerException) { }
    }
}
