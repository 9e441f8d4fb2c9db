namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalPropertyViewModel
    {
        /// <summary>
        /// Both Name and Value are plain strings, with no typing or conversion.
        /// </summary>
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
