/*
 * Request pairing a chemical id string with a settable integer region number.
 */
namespace Com.ZenmeTro.Service.Messages
{
    public class ChemicalIdAndProviceIdRequestToService
    {
        public string ChemicalId { get; set; }

        /// <summary>
        /// 地区编号：1000/1001 为全部地区
        /// </summary>
        public int ProviceId { get; set; }
    }
}
