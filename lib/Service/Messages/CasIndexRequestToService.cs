/*
 * Request carrying one integer id, set only through the constructor.
 */
namespace Com.ZenmeTro.Service.Messages
{
    public class CasIndexRequestToService
    {
        public CasIndexRequestToService(int id)
        {
            this.Id = id;
        }

        public int Id { get; private set; }
    }
}
