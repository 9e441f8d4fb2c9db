using System.Collections.Generic;

namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 产品目录节点（Compare_TEXT 为叶子节点对应的 CBNumber）
    /// </summary>
    public class ChemialCatalogViewModel
    {
        public ChemialCatalogViewModel()
        {
            this.Children = new List<ChemialCatalogViewModel>();
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        public string CBNumber { get; set; }

        public IList<ChemialCatalogViewModel> Children { get; set; }
    }
}
