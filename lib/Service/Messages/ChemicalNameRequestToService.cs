/*
 * Request carrying one string, held in Id and fixed at construction.
 */
namespace Com.ZenmeTro.Service.Messages
{
    public class ChemicalNameRequestToService
    {
        public ChemicalNameRequestToService(string id)
        {
            this.Id = id;
        }

        public string Id { get; private set; }
    }
}
