/*
 * Request carrying one integer supply id, fixed at construction.
 */
namespace Com.ZenmeTro.Service.Messages
{
    public class ChemicalSupplyIdRequestService
    {
        public ChemicalSupplyIdRequestService(int id)
        {
            this.Id = id;
        }

        public int Id { get; private set; }
    }
}
