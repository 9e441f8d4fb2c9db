/*
 * Builds catalog trees, ancestor paths and paged chemical lists from the chemical catalog
 * repository, mapping its DataTable rows into catalog view models. Catalog trees are chosen by a
 * type code: "E", "J", or "F" for zh-cn requests. Children are fetched per parent id, so a
 * root-plus-children view costs one query for the roots and one for each root. Ancestor paths come
 * from repeated single-node lookups that follow parent ids upward and prepend each node, which
 * gives root-first order. Paged lookups write the total count back into the caller's PagerSetting.
 */
using System.Collections.Generic;
using System.Data;
using System;
using System.Linq;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services
{
    public class ChemialCatalogService : IChemialCatalogService
    {
        private readonly IChemialCatalogRepository _chemialCatalogRepository;

        public ChemialCatalogService(IChemialCatalogRepository chemialCatalogRepository)
        {
            this._chemialCatalogRepository = chemialCatalogRepository;
        }

        public IList<ChemialCatalogViewModel> GetChemicalCatalogRootEN()
        {
            return GetChildren(0, "E");
        }

        /// <summary>
        /// 目录节点及其子节点 (id 0 为根；zh-cn 取中文目录 F，其余取英文目录 E)
        /// </summary>
        public ChemialCatalogViewModel GetChemicalCatalog(ChemicalCatalogIdRequestToService request, string language)
        {
            // Any language other than exactly "zh-cn", including null, falls back to the "E"
            // catalog.
            string type = language == "zh-cn" ? "F" : "E";
            // Id 0 is the root and is not looked up; an empty node holding only the type is
            // created for it. Any other id is loaded and is null when no row exists.
            ChemialCatalogViewModel node = request.Id == 0 ? new ChemialCatalogViewModel { Type = type } : GetNode(request.Id);
            if (node == null) return null;
            // Children are queried with the language's type, while a node loaded by GetNode has no
            // Type value of its own.
            node.Children = GetChildren(request.Id, type);
            return node;
        }

        public IList<ChemialCatalogViewModel> GetChemicalCatalogRootAndChildEN()
        {
            return GetRootAndChild("E");
        }

        public IList<ChemialCatalogViewModel> GetChemicalCatalogRootJP()
        {
            return GetChildren(0, "J");
        }

        public IList<ChemialCatalogViewModel> GetChemicalCatalogRootAndChildJP()
        {
            return GetRootAndChild("J");
        }

        /// <summary>
        /// GetNode takes no catalog type, so the EN and JP node lookups return the same node for
        /// the same id.
        /// </summary>
        public ChemialCatalogViewModel GetChemicalCatalogNodeEN(int id)
        {
            return GetNode(id);
        }

        public ChemialCatalogViewModel GetChemicalCatalogNodeJP(int id)
        {
            return GetNode(id);
        }

        public IList<ChemialCatalogViewModel> GetChemicalCatalogPathFromENCatalog(int id)
        {
            return GetPath(id);
        }

        public IList<ChemialCatalogViewModel> GetChemicalCatalogPathFromJPCatalog(int id)
        {
            return GetPath(id);
        }

        public IList<ChemicalViewModel> GetChemicalsFromENCatalog(int id, PagerSetting pager)
        {
            return GetChemicals(id, "en-us", pager);
        }

        public IList<ChemicalViewModel> GetChemicalsFromJPCatalog(int id, PagerSetting pager)
        {
            return GetChemicals(id, "ja-jp", pager);
        }

        /// <summary>
        /// Each child's ParentId is set from the requested parent instead of being read from the
        /// row, and Compare_TEXT is mapped to CBNumber.
        /// </summary>
        private IList<ChemialCatalogViewModel> GetChildren(int parentId, string type)
        {
            return this._chemialCatalogRepository.GetChildren(parentId, type).Rows.Cast<DataRow>()
                .Select(r => new ChemialCatalogViewModel { Id = Convert.ToInt32(r["MCID"]), ParentId = parentId, Name = r["MCName"].ToString(), CBNumber = r["Compare_TEXT"].ToString() }).ToList();
        }

        /// <summary>
        /// Loads exactly two levels: the top nodes under parent 0 and the direct children of each,
        /// issuing one extra query per root; grandchildren are not loaded.
        /// </summary>
        private IList<ChemialCatalogViewModel> GetRootAndChild(string type)
        {
            IList<ChemialCatalogViewModel> roots = GetChildren(0, type);
            foreach (ChemialCatalogViewModel root in roots)
            {
                root.Children = GetChildren(root.Id, type);
            }
            return roots;
        }

        /// <summary>
        /// Only the first row is read. An empty table yields null, which GetPath treats as the end
        /// of the walk and GetChemicalCatalog as a missing node.
        /// </summary>
        private ChemialCatalogViewModel GetNode(int id)
        {
            DataTable dt = this._chemialCatalogRepository.GetNode(id);
            if (dt.Rows.Count == 0) return null;
            DataRow r = dt.Rows[0];
            return new ChemialCatalogViewModel { Id = id, ParentId = Convert.ToInt32(r["ParentMCID"]), Name = r["MCName"].ToString(), CBNumber = r["Compare_TEXT"].ToString() };
        }

        /// <summary>
        /// 从根到该节点的路径
        /// </summary>
        private IList<ChemialCatalogViewModel> GetPath(int id)
        {
            List<ChemialCatalogViewModel> path = new List<ChemialCatalogViewModel>();
            // Walks upward with one lookup per level and inserts each node at the front, so the
            // list runs root first; a ParentId of 0 ends the walk. For id 7 whose parent is 3,
            // whose parent is 0, the list grows from [7] to [3, 7]. A parent that cannot be found
            // also ends the walk and leaves a partial path.
            for (ChemialCatalogViewModel node = GetNode(id); node != null; node = node.ParentId == 0 ? null : GetNode(node.ParentId))
            {
                path.Insert(0, node);
            }
            return path;
        }

        private IList<ChemicalViewModel> GetChemicals(int id, string language, PagerSetting pager)
        {
            // The repository returns two tables: the page of rows first, then a single-cell total
            // for the whole query.
            DataSet ds = this._chemialCatalogRepository.GetChemicals(id, language, pager.Skip, pager.PageSize);
            // The total is written into the caller's pager object, so the caller reads it from
            // there after this method returns.
            pager.Total = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds.Tables[0].Rows.Cast<DataRow>()
                .Select(r => new ChemicalViewModel { Id = r["CBNumber"].ToString(), Name = r["Name"].ToString(), Cas = r["CAS"].ToString(), MF = r["MF"].ToString() }).ToList();
        }

        /// <summary>
        /// 化学品所在的分类节点（中文F，其余E）
        /// </summary>
        public IList<ChemialCatalogViewModel> GetChemicalCatalog(ChemicalIdRequestToService request, string language)
        {
            // A product can sit in several catalog nodes, so every matching row is returned, each
            // with its own Type read from the row.
            return this._chemialCatalogRepository.GetChemicalCatalogsOfProduct(request.Id, language == "zh-cn" ? "F" : "E").Rows.Cast<DataRow>().Select(ToCatalog).ToList();
        }

        public IList<ChemialCatalogViewModel> GetChemicalCatalogCN(ChemicalIdRequestToService request, string language)
        {
            // Only Id and Name are filled here; ParentId, Type and CBNumber keep their defaults.
            return this._chemialCatalogRepository.GetChemicalCatalogCN(request.Id).Rows.Cast<DataRow>().Select(r => new ChemialCatalogViewModel
            {
                Id = Convert.ToInt32(r["MCID"]),
                Name = r["MCName"].ToString()
            }).ToList();
        }

        /// <summary>
        /// Shared by the product-based lookups; unlike the other mappers it needs a Type column,
        /// and a row without that column throws.
        /// </summary>
        private static ChemialCatalogViewModel ToCatalog(DataRow r)
        {
            return new ChemialCatalogViewModel
            {
                Id = Convert.ToInt32(r["MCID"]),
                Name = r["MCName"].ToString(),
                Type = r["Type"].ToString(),
                CBNumber = r["Compare_TEXT"].ToString()
            };
        }

        /// <summary>
        /// 从根到含该化学品的目录节点的路径
        /// </summary>
        private IList<ChemialCatalogViewModel> GetPathFromProduct(string cbnumber, string type)
        {
            List<ChemialCatalogViewModel> path = new List<ChemialCatalogViewModel>();
            // The climb starts from the first catalog row the product belongs to; any other rows
            // for the same product are ignored.
            DataTable table = this._chemialCatalogRepository.GetChemicalCatalogsOfProduct(cbnumber, type);
            // The 20-entry cap stops the climb even if parent lookups never come back empty, for
            // example when a node names itself as its parent.
            while (table.Rows.Count > 0 && path.Count < 20)
            {
                path.Insert(0, ToCatalog(table.Rows[0]));
                // The parent id is read from the current table before that table is replaced; once
                // a parent lookup returns no rows the loop ends, so the last node prepended is the
                // topmost one found.
                table = this._chemialCatalogRepository.GetChemicalCatalogNode(Convert.ToInt32(table.Rows[0]["ParentMCID"]));
            }
            return path;
        }

        public IList<ChemialCatalogViewModel> GetChemicalCatalogPathFromENProduct(string cbnumber)
        {
            return GetPathFromProduct(cbnumber, "E");
        }

        public IList<ChemialCatalogViewModel> GetChemicalCatalogPathFromJPProduct(string cbnumber)
        {
            return GetPathFromProduct(cbnumber, "J");
        }
    }
}
