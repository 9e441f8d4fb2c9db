namespace Com.ZenmeTro.Service.Interfaces
{
    public interface ICasIndexService
    {
    

        System.Data.DataTable GetCasIndexs();
        System.Data.DataTable GetSupplierIndexsOld();
}
}
