namespace InsertPlusContracts.BusinessObjects
{
    /// <summary>
    /// The catalog user, kept in u.meta.set.xml between starts.
    /// </summary>
    public class UserToken
    {
        public string Email { get; set; }
        public string ClientId { get; set; }
        public string CompanyName { get; set; }
        public UserRegistrationStatus RegistrationStatus { get; set; }
    }
}
