namespace TilesAppContracts.Models
{
    /// <summary>
    /// The body posted to the Tiles API's Email endpoint: UserEmail alone signs up, PartitionKey
    /// (email), RowKey (client id) and ActivationToken (pin) activate.
    /// </summary>
    public class TilesUserAZ
    {
        public string UserEmail { get; set; }
        public string PartitionKey { get; set; }
        public string RowKey { get; set; }
        public string ActivationToken { get; set; }
    }
}
