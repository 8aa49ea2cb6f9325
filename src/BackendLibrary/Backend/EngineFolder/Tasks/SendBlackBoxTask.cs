namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    /// <summary>
    /// Sends only the analytics black box; it is queued whenever a record is added.
    /// </summary>
    public class SendBlackBoxTask : SendLogsTask
    {
        protected override bool SendsLogBoxes
        {
            get { return false; }
        }

        public override string ToString()
        {
            return "SendBlackBoxTask";
        }
    }
}
