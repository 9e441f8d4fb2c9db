namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalForRelateViewModel
    {
    }
}
