/*
 * Reply to a form submission: a success flag and a result text.
 */
namespace BackendLibrary.Backend.EngineFolder.Network.Responses
{
    public class SubmitFormResponse : Response
    {
        public bool Success { get; set; }

        public string ResultText { get; set; }
    }
}
