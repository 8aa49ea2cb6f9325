namespace BackendLibrary
{
    public static class LpBackendUtils
    {
        /// <summary>
        /// A feedback comment is adequate when it holds at least two letters or digits.
        /// </summary>
        public static bool IsFeedbackCommentAdequate(string comment)
        {
            int count = 0;
            foreach (char c in comment)
            {
                if (char.IsLetterOrDigit(c) && ++count >= 2)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
