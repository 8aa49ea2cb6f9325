/*
 * Exception subclass that carries only a message and has no inner-exception form.
 */
using System;

namespace BackendLibrary.Backend.Exceptions
{
    public class LpUnknownTypeException : Exception
    {
        public LpUnknownTypeException(string message) : base(message) { }
    }
}
