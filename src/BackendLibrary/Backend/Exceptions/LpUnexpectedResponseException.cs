using System;
using BackendLibrary.Backend.EngineFolder.Network.Responses;

namespace BackendLibrary.Backend.Exceptions
{
    public class LpUnexpectedResponseException : Exception
    {
        /// <summary>
        /// The reply that came instead of the expected one; an ErrorResponse here is routed by its
        /// error type.
        /// </summary>
        public Response Response { get; private set; }

        public LpUnexpectedResponseException(string message) : base(message) { }

        public LpUnexpectedResponseException(Response response) : base("Unexpected response: " + response)
        {
            Response = response;
        }
    }
}
