namespace Com.ZenmeTro.Service.Messages
{
    public class CasRequestToService
    {
        public CasRequestToService(string id)
        {
            this.Id = id;
        }

        public string Id { get; private set; }
    }
}
