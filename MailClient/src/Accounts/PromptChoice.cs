namespace MailClient.Accounts
{
    /// <summary>
    /// One answer a prompt offers: the text the user sees and the result it gives.
    /// </summary>
    public class PromptChoice<TValue>
    {
        public PromptChoice(string name, TValue value)
        {
            Name = name;
            Result = new PromptResult<TValue>(value);
        }

        public string Name { get; }

        public PromptResult<TValue> Result { get; }
    }
}
