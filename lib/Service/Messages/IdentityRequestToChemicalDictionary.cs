/*
 * Request carrying one integer dictionary identity, set only by its constructor.
 */
namespace Com.ZenmeTro.Service.Messages
{
    public class IdentityRequestToChemicalDictionary
    {
        public IdentityRequestToChemicalDictionary(int id)
        {
            this.Id = id;
        }

        public int Id { get; private set; }
    }
}
