/*
 * Request carrying one integer news id, fixed at construction.
 */
namespace Com.ZenmeTro.Service.Messages
{
    public class ChemicalNewsIdRequestToService
    {
        public ChemicalNewsIdRequestToService(int id)
        {
            this.Id = id;
        }

        public int Id { get; private set; }
    }
}
