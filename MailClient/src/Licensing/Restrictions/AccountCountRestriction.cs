namespace MailClient.Licensing.Restrictions
{
    /// <summary>
    /// The number of accounts the licence allows.
    /// </summary>
    public class AccountCountRestriction : Restriction
    {
        public AccountCountRestriction()
        {
        }

        public AccountCountRestriction(RestrictionSource source, int maxAccounts)
            : base(source)
        {
            MaxAccounts = maxAccounts;
        }

        public int MaxAccounts { get; set; }
    }
}
