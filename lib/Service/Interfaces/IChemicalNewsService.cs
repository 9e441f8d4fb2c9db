namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IChemicalNewsService
    {
    }
}
