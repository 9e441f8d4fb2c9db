/*
 * Request carrying one integer quote id, fixed at construction.
 */
namespace Com.ZenmeTro.Service.Messages
{
    public class ChemicalQuoteIdRequestToService
    {
        public ChemicalQuoteIdRequestToService(int id)
        {
            this.Id = id;
        }

        public int Id { get; private set; }
    }
}
