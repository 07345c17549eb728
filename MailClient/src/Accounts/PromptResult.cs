namespace MailClient.Accounts
{
    /// <summary>
    /// The value a prompt gives for the choice the user made.
    /// </summary>
    public class PromptResult<TValue>
    {
        public PromptResult(TValue value)
        {
            Value = value;
        }

        public TValue Value { get; }
    }
}
