/*
 * Request with a constructor-fixed chemical id and an optional settable SymbolType string.
 */
namespace Com.ZenmeTro.Service.Messages
{
    public class ChemicalIdRequestToService
    {
        public ChemicalIdRequestToService(string id)
        {
            this.Id = id;
        }

        public string Id { get; private set; }

        public string SymbolType { get; set; }
    }
}
