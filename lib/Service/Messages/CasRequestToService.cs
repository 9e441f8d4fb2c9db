/*
 * Request carrying a Cas string that is fixed once the object is constructed.
 */
namespace Com.ZenmeTro.Service.Messages
{
    public class CasRequestToService
    {
        public CasRequestToService(string cas)
        {
            this.Cas = cas;
        }

        public string Cas { get; private set; }
    }
}
