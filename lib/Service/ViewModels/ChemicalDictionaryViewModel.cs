/*
 * Flat dictionary entry: an integer Id plus name, English name, CAS, category and content strings.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalDictionaryViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string EnglishName { get; set; }
        public string Cas { get; set; }
        public string Category { get; set; }
        public string Content { get; set; }
    }
}
