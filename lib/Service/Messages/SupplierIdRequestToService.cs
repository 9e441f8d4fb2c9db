namespace Com.ZenmeTro.Service.Messages
{
    public class SupplierIdRequestToService
    {
        /// <summary>
        /// Id is fixed at construction and cannot be changed afterwards.
        /// </summary>
        public SupplierIdRequestToService(int id)
        {
            this.Id = id;
        }

        public int Id { get; private set; }
    }
}
