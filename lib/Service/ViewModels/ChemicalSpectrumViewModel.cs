/*
 * Spectrum entry: string ids, name, CAS and spectrum type, plus an image URL string, with no
 * behavior.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalSpectrumViewModel
    {
        public string Id { get; set; }

        public string ChemicalId { get; set; }

        public string Name { get; set; }

        public string Cas { get; set; }

        public string SpectrumType { get; set; }

        public string ImageUrl { get; set; }
    }
}
