namespace Com.ZenmeTro.Service.Messages
{
    public class ChemicalIdAndProviceIdRequestToService
    {
        public string ChemicalId { get; set; }

        public int ProviceId { get; set; }
    }
}
