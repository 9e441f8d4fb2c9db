/*
 * Request carrying one integer catalog id, set only by its constructor.
 */
namespace Com.ZenmeTro.Service.Messages
{
    public class ChemicalCatalogIdRequestToService
    {
        public ChemicalCatalogIdRequestToService(int id)
        {
            this.Id = id;
        }

        public int Id { get; private set; }
    }
}
