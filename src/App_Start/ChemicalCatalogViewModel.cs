/*
 * Holds one catalog category with its Id, Name and Type plus its child entries; the constructor
 * starts Chemicals as an empty list rather than null.
 */
using System;
using System.Collections.Generic;

namespace Com.ZenmeTro.M.WebStore.App_Start
{
    public class ChemicalCatalogViewModel
    {
        public ChemicalCatalogViewModel()
        {
            Chemicals = new List<ChemicalSummaryOfCatalogViewModel>();
        }
        public string Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }  ///目录产品类型 E-英文 F-中文
        public IList<ChemicalSummaryOfCatalogViewModel> Chemicals { get; set; }
    }
}
