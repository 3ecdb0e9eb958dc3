/*
 * Sign-up state kept in UserToken. NotRequested is zero, so a new token starts there.
 */
namespace InsertPlusContracts.BusinessObjects
{
    public enum UserRegistrationStatus
    {
        NotRequested,
        RequestCreated,
        Approved
    }
}
