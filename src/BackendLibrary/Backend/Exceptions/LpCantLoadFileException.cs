/*
 * An Exception subclass with a message constructor and a message-plus-inner-exception constructor,
 * and nothing else.
 */
using System;

namespace BackendLibrary.Backend.Exceptions
{
    public class LpCantLoadFileException : Exception
    {
        public LpCantLoadFileException(string message) : base(message) { }
        public LpCantLoadFileException(string message, Exception innerException) : base(message, innerException) { }
    }
}
