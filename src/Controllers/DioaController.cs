/*
 * Shows one chemical dictionary entry by numeric id together with a list fetched for the same
 * identity, and falls back to the NotSupportGobalization view when the entry is missing.
 */
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.Controllers{
     [HandleError]
    [WebBase.NoOverWriteAttibute]
    public sealed class DioaController:Controller{
         private readonly IChemicalDictionaryService service;
         public DioaController(IChemicalDictionaryService service) {
            this.service = service;
        }


        /// <summary>
        /// This culture pattern matches zh-cn alone, unlike the five-language pattern on the other
        /// controllers.
        /// </summary>
        [SupportGobalization(Culture = "^zh-cn$")]
        public ActionResult Index(string language, int id){
            IdentityRequestToChemicalDictionary identity=new IdentityRequestToChemicalDictionary(id);
            ChemicalDictionaryViewModel viewModel=service.GetChemicalDictionary(identity,language);
            if (viewModel == null) {
                return base.View("NotSupportGobalization");
            }
            // The identity request built for the single lookup is reused for the list, which the
            // view reads as ViewBag.ChemicalDictionarys.
            IList<ChemicalDictionaryViewModel> results= service.GetChemicalDictionarys(identity, language);
            ViewBag.ChemicalDictionarys = results;
            return View(viewModel);
        }
    }
}
