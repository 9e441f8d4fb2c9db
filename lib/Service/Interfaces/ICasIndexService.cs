/*
 * Declares parameterless readers, each returning a list of CasIndexViewModel: one for CAS indexes
 * and two for supplier indexes.
 */
using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface ICasIndexService
    {
        IList<CasIndexViewModel> GetCasIndexs();
        IList<CasIndexViewModel> GetSupplierIndexsOld();
        IList<CasIndexViewModel> GetSupplierIndexs();
    }
}
