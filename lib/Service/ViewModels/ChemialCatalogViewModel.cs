/*
 * Tree node for a catalogue: ParentId names the parent and Children holds the sub-nodes. Nothing
 * here keeps the two consistent.
 */
using System.Collections.Generic;

namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemialCatalogViewModel
    {
        public ChemialCatalogViewModel()
        {
            // Starting with an empty list lets callers add children without a null check. A leaf
            // keeps the list empty.
            Children = new List<ChemialCatalogViewModel>();
        }

        public int Id { get; set; }

        public int ParentId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// 叶子节点对应的CB号(Compare_TEXT)
        /// </summary>
        public string CBNumber { get; set; }

        public IList<ChemialCatalogViewModel> Children { get; set; }

        public string Type { get; set; }
    }
}
