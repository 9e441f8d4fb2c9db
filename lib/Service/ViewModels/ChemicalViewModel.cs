/*
 * Chemical record with two name sets, Name/EnglishName and CName/EName, plus JPName, DEName and
 * KRName, and nothing here keeps them in step. Every property, dangerProductNum and
 * ISGovermentforbidProduct included, is a string.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalViewModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string EnglishName { get; set; }
        public string Cas { get; set; }
        public string MF { get; set; }
        public string dangerProductNum { get; set; }
        public string ISGovermentforbidProduct { get; set; }

        public string CBNumber { get; set; }

        public string CName { get; set; }

        public string EName { get; set; }

        public string JPName { get; set; }

        public string DEName { get; set; }

        public string KRName { get; set; }

        public string MW { get; set; }
    }
}
