/*
 * Manages a user's goods recipient addresses by forwarding calls to the repository and mapping the
 * returned rows to GoodsRecipientAddressViewModel. Reads, SetDefault and Remove are scoped by the
 * given user name, while Change and Add use the Owner carried on the view model. The default flag
 * is applied through a separate SetDefault call after the row is written, and only when the flag
 * is true.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Com.ZenmeTro.Member.Member;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services
{
    public class GoodsRecipientAddressService : IGoodsRecipientAddressService
    {
        private readonly IGoodsRecipientAddressRepository _goodsRecipientAddressRepository;

        public GoodsRecipientAddressService(IGoodsRecipientAddressRepository goodsRecipientAddressRepository)
        {
            this._goodsRecipientAddressRepository = goodsRecipientAddressRepository;
        }

        public IList<GoodsRecipientAddressViewModel> GetAll(string userName)
        {
            return this._goodsRecipientAddressRepository.GetAll(userName).Rows.Cast<DataRow>().Select(ToViewModel).ToList();
        }

        public GoodsRecipientAddressViewModel Get(long id, string userName)
        {
            // Returns null when no row matches the id for that user; any extra rows are ignored.
            return this._goodsRecipientAddressRepository.Get(id, userName).Rows.Cast<DataRow>().Select(ToViewModel).FirstOrDefault();
        }

        public void SetDefault(long id, string userName)
        {
            this._goodsRecipientAddressRepository.SetDefault(id, userName);
        }

        public void Remove(long id, string userName)
        {
            this._goodsRecipientAddressRepository.Remove(id, userName);
        }

        public void Change(GoodsRecipientAddressViewModel info)
        {
            this._goodsRecipientAddressRepository.Change(info.Id, info.Owner, info.Recipient, info.Mobile, info.ProvinceID, info.CityID, info.CountyID, info.Address, info.ZipCode);
            // The repository's Change receives no default flag, so a false Default here does not
            // unset an address that is already the default.
            if (info.Default)
            {
                this._goodsRecipientAddressRepository.SetDefault(info.Id, info.Owner);
            }
        }

        public void Add(GoodsRecipientAddressViewModel info)
        {
            // The new id from the repository is written back into info. This lets the caller see
            // it and lets the SetDefault below target the new row; the Default flag is also passed
            // to Add itself.
            info.Id = this._goodsRecipientAddressRepository.Add(info.Owner, info.Recipient, info.Mobile, info.ProvinceID, info.CityID, info.CountyID, info.Address, info.ZipCode, info.Default);
            if (info.Default)
            {
                this._goodsRecipientAddressRepository.SetDefault(info.Id, info.Owner);
            }
        }

        /// <summary>
        /// Recipient, Mobile and Owner go through the constructor, and Id comes from
        /// PurchaseHelperGoodsRecipientAddressID. The numeric and boolean columns throw if they are
        /// DBNull.
        /// </summary>
        private static GoodsRecipientAddressViewModel ToViewModel(DataRow row)
        {
            return new GoodsRecipientAddressViewModel(row["Recipient"].ToString(), row["Mobile"].ToString(), row["Owner"].ToString())
            {
                Id = Convert.ToInt64(row["PurchaseHelperGoodsRecipientAddressID"]),
                ProvinceID = Convert.ToInt32(row["ProvinceID"]),
                CityID = Convert.ToInt32(row["CityID"]),
                CountyID = Convert.ToInt32(row["CountyID"]),
                Area = row["Area"].ToString(),
                Address = row["Address"].ToString(),
                ZipCode = row["ZipCode"].ToString(),
                Default = Convert.ToBoolean(row["IsDefault"])
            };
        }
    }
}
