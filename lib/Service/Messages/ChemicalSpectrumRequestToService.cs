/*
 * Request carrying one spectrum id string, set only by its constructor.
 */
namespace Com.ZenmeTro.Service.Messages
{
    public class ChemicalSpectrumRequestToService
    {
        public ChemicalSpectrumRequestToService(string id)
        {
            this.Id = id;
        }

        public string Id { get; private set; }
    }
}
