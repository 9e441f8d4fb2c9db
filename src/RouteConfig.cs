/*
 * Builds the site's URL table for ASP.NET MVC, mapping mostly legacy .htm and .aspx file-name
 * addresses onto controller actions and ending with a generic controller/action/language/id route.
 * Routing tries routes in the order they are added, and the first one whose pattern and regex
 * constraints both succeed wins, so the order of the MapRoute calls is part of the behaviour. The
 * language variants of a page usually share one controller and action. They differ only in a
 * literal prefix or suffix and in a fixed language default, which the action receives as a route
 * value. Link generation also walks the same list in order.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Com.ZenmeTro.M.WebStore
{
    /// <summary>
    /// Has no state of its own; everything it sets up lives in the RouteCollection passed to
    /// RegisterRoutes.
    /// </summary>
    public class RouteConfig
    {
        /// <summary>
        /// Adds every route in a fixed sequence and returns nothing; that sequence is the matching
        /// priority. Each route name here is distinct, and RouteCollection throws ArgumentException
        /// when a name is added twice, so calling this twice on the same collection fails at the
        /// first MapRoute.
        /// </summary>
        public static void RegisterRoutes(RouteCollection routes)
        {
            // Comes first so that requests for .axd handler resources, with any trailing path,
            // never reach the MVC routes below.
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");            

            // Complex segments are matched from the right: the literal suffix is found first, and
            // the parameter takes the text between it and the literal prefix. For
            // ProductChemicalPropertiescb12_en.htm this route reads id = cb12_en, which fails the
            // cb-plus-digits constraint, so matching moves on to the _en route. Routing tests each
            // constraint as ^(pattern)$ and ignores case, so CB12 passes too.
            routes.MapRoute(
               name: "ChemicalPropertiesForZH-CN",
               url: "ProductChemicalProperties{id}.htm",
               defaults: new { controller = "Chemical", action = "index",language="zh-cn" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
           );

            // Reached for _en addresses only after the route above rejects the suffixed id; a bare
            // cb12 never gets here because the route above takes it first.
            routes.MapRoute(
               name: "ChemicalPropertiesForEN-US",
               url: "ProductChemicalProperties{id}_en.htm",
               defaults: new { controller = "Chemical", action = "index", language = "en-us" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
           );

            // Language never appears in these URLs, so its constraint is tested against the
            // default, which is always one of the five listed codes. On routes like this it cannot
            // reject an incoming request, and only the id constraint filters.
            routes.MapRoute(
               name: "ChemicalPropertiesForJA-JP",
               url: "ProductChemicalProperties{id}_JP.htm",
               defaults: new { controller = "Chemical", action = "index", language = "ja-jp" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
           );

            // Only digits are allowed here, unlike the cb-prefixed chemical ids, so this route
            // rejects ProductDetail_EN_cb5.htm.
            routes.MapRoute(
               name: "ProductDetailEN-US",
               url: "ProductDetail_EN_{id}.htm",
               defaults: new { controller = "Chemical", action = "ProductDetailEN", language = "en-us" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$" }
           );

            // Must precede the unpaged Articlelist route. For Articlelist/abc_page2.htm, pg takes
            // the text after the last _page (2) and IndexValue the rest (abc). The other route,
            // placed first, would accept it with IndexValue = abc_page2. Both constraints become
            // ^((.*)$)$ and accept any value.
            routes.MapRoute(
               name: "New_EN",
               url: "Articlelist/{IndexValue}_page{pg}.htm",
               defaults: new { controller = "News", action = "Index_EN", language = "en-us" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", IndexValue = @"(.*)$", pg = @"(.*)$" }
           );

            // Takes Articlelist addresses without _page, e.g. Articlelist/abc.htm gives IndexValue
            // abc and no pg value.
            routes.MapRoute(
               name: "NewList_EN",
               url: "Articlelist/{IndexValue}.htm",
               defaults: new { controller = "News", action = "Index_EN", language = "en-us" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", IndexValue = @"(.*)$" }
           );

            // Uses a different first segment from the Articlelist routes, so the two never compete
            // for an address.
            routes.MapRoute(
               name: "NewDetail_EN",
               url: "Article/{IndexValue}.htm",
               defaults: new { controller = "News", action = "Detail_EN", language = "en-us" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", IndexValue = @"(.*)$" }
           );

            // Four routes share ProductProperty and differ only in literal prefix and language
            // default. When a link is generated, a value for a parameter absent from the URL must
            // equal that route's default, so the supplied language picks which of the four
            // addresses is produced.
            routes.MapRoute(
               name: "ChemicalProductPropertyForZH-CN",
               url: "ChemicalProductProperty_CN_{id}.htm",
               defaults: new { controller = "Chemical", action = "ProductProperty", language = "zh-cn" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
           );

            // The _CN_ and _EN_ prefixes differ, so none of the four routes can catch another's
            // address.
            routes.MapRoute(
               name: "ChemicalProductPropertyForEN-US",
               url: "ChemicalProductProperty_EN_{id}.htm",
               defaults: new { controller = "Chemical", action = "ProductProperty", language = "en-us" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
           );

            // Like the others, it needs a cb id, so this route rejects
            // ChemicalProductProperty_JP_12.htm.
            routes.MapRoute(
               name: "ChemicalProductPropertyForJA-JP",
               url: "ChemicalProductProperty_JP_{id}.htm",
               defaults: new { controller = "Chemical", action = "ProductProperty", language = "ja-jp" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
           );

            // With the three above, this covers four of the five allowed languages; Korean uses a
            // separate action further down.
            routes.MapRoute(
               name: "ChemicalProductPropertyForDE-DE",
               url: "ChemicalProductProperty_DE_{id}.htm",
               defaults: new { controller = "Chemical", action = "ProductProperty", language = "de-de" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
           );

            // Uses .aspx and its own action while keeping en-us. A link generated for
            // ProductProperty with en-us still resolves to the _EN_ route, because the action
            // default here must match too.
            routes.MapRoute(
               name: "ChemicalProductPropertyForUS-US",
               url: "ChemicalProductProperty_US_{id}.aspx",
               defaults: new { controller = "Chemical", action = "ProductPropertyUS", language = "en-us" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
           );

            // The only ko-kr default in the table; otherwise Korean appears only through the
            // language segment of the Default route.
            routes.MapRoute(
             name: "ChemicalProductPropertyForKR-KR",
             url: "ChemicalProductProperty_KR_{id}.htm",
             defaults: new { controller = "Chemical", action = "ProductPropertyKR", language = "ko-kr" },
             constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
         );

            // English only; this and the next route differ only in literal prefix and action.
            routes.MapRoute(
                name: "ChemicalProductHCodeEN-US",
                url: "ChemicalProductHCode_EN_{id}.htm",
                defaults: new { controller = "Chemical", action = "ProductGHSHCodeEN", language = "en-us" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
            );

            // Has no other language variant, so generating this action's link with another
            // language finds no route here.
            routes.MapRoute(
                name: "ChemicalProductPCodeEN-US",
                url: "ChemicalProductPCode_EN_{id}.htm",
                defaults: new { controller = "Chemical", action = "ProductGHSPCodeEN", language = "en-us" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
            );

            routes.MapRoute(
              name: "ReWriteEN-US",
              url: "ReWrite/{id}.htm",
              defaults: new { controller = "Chemical", action = "ReWriteUrl", language = "en-us" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
          );

            // Each login language has two URLs, with and without the UserManager folder, all
            // landing on Account.Sign.
            routes.MapRoute(
              name: "LoginZH-CN",
              url: "UserManager/Login.aspx",
              defaults: new { controller = "Account", action = "Sign", language = "zh-cn" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
          );

            // Link generation also takes the first fitting route, so generated zh-cn sign-in links
            // use the UserManager form above, not this alias.
            routes.MapRoute(
              name: "LoginZH-CN-1",
              url: "Login.aspx",
              defaults: new { controller = "Account", action = "Sign", language = "zh-cn" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
          );


            // This English route is the one produced for generated en-us sign-in links, because it
            // precedes its root-level alias.
            routes.MapRoute(
              name: "LoginEN-US",
              url: "UserManager/Login_en.aspx",
              defaults: new { controller = "Account", action = "Sign", language = "en-us" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
          );

            // Matched by incoming requests for the root-level English login; links built for en-us
            // find the route above first.
            routes.MapRoute(
              name: "LoginEN-US-1",
              url: "Login_en.aspx",
              defaults: new { controller = "Account", action = "Sign", language = "en-us" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
          );

            // As with the chemical properties routes, ProdSupplierGNcb3_EN.htm reads id cb3_EN
            // here and fails the constraint. It then falls to the _EN route.
            routes.MapRoute(
               name: "ProdSupplierGNZH-CN",
               url: "ProdSupplierGN{id}.htm",
               defaults: new { controller = "Supplier", action = "Index", language = "zh-cn" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
           );           

            // Literal parts are compared without regard to case, so _en matches as well as _EN.
            routes.MapRoute(
               name: "ProdSupplierGNEN-US",
               url: "ProdSupplierGN{id}_EN.htm",
               defaults: new { controller = "Supplier", action = "Index", language = "en-us" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
           );  

            // This is the third of the three suffix variants for Supplier.Index.
            routes.MapRoute(
                name: "ProdSupplierGNJA-JP",
                url: "ProdSupplierGN{id}_JP.htm",
                defaults: new { controller = "Supplier", action = "Index", language = "ja-jp" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
            ); 

            // These exact file names carry no id. The .aspx extension is part of the literal, so
            // they cannot clash with the .htm routes above.
            routes.MapRoute(
               name: "ProdSupplierGNZH-CNASPX",
               url: "ProdSupplierGN.aspx",
               defaults: new { controller = "Supplier", action = "IndexASPX", language = "zh-cn" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
           );

            // Routing looks only at the path, so any ?key=value parameters reach the action
            // through the query string, not through route values.
            routes.MapRoute(
               name: "ProdSupplierGNEN-USASPX",
               url: "ProdSupplierGN_EN.aspx",
               defaults: new { controller = "Supplier", action = "IndexASPX", language = "en-us" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
           );

            // With the two routes above, one action serves three languages and reads the language
            // from the route value.
            routes.MapRoute(
                name: "ProdSupplierGNJA-JPASPX",
                url: "ProdSupplierGN_JP.aspx",
                defaults: new { controller = "Supplier", action = "IndexASPX", language = "ja-jp" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
            );

            // Mirrors the GN set with IndexAbroad; the GN and GW prefixes differ in their last
            // letter, so neither set matches the other's addresses.
            routes.MapRoute(
               name: "ProdSupplierGWZH-CN",
               url: "ProdSupplierGW{id}.htm",
               defaults: new { controller = "Supplier", action = "IndexAbroad", language = "zh-cn" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
           );

            // Reached after the zh-cn route's id constraint rejects cbN_EN.
            routes.MapRoute(
               name: "ProdSupplierGWEN-US",
               url: "ProdSupplierGW{id}_EN.htm",
               defaults: new { controller = "Supplier", action = "IndexAbroad", language = "en-us" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
           );

            // This is the Japanese suffix variant of IndexAbroad.
            routes.MapRoute(
                name: "ProdSupplierGWJA-JP",
                url: "ProdSupplierGW{id}_JP.htm",
                defaults: new { controller = "Supplier", action = "IndexAbroad", language = "ja-jp" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
           );

            // The GW .aspx files split across two actions: English goes to IndexAbroadProvice,
            // while Chinese and Japanese both go to IndexAbroadProviceCH.
            routes.MapRoute(
               name: "ProdSupplierGWEN-USAspx",
               url: "ProdSupplierGW_EN.aspx",
               defaults: new { controller = "Supplier", action = "IndexAbroadProvice", language = "en-us" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
           );

            // The route name says CH-US, but the default language is zh-cn.
            routes.MapRoute(
               name: "ProdSupplierGWCH-USAspx",
               url: "ProdSupplierGW.aspx",
               defaults: new { controller = "Supplier", action = "IndexAbroadProviceCH", language = "zh-cn" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
           );

            // Shares IndexAbroadProviceCH with the Chinese route above, differing only in
            // language.
            routes.MapRoute(
                name: "ProdSupplierGWJA-JPspx",
                url: "ProdSupplierGW_JP.aspx",
                defaults: new { controller = "Supplier", action = "IndexAbroadProviceCH", language = "ja-jp" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
            );

            // The id ends the first segment and the page is the second, both digits only.
            // ShowSupplierProductsList12/3.htm gives id 12 and page 3. With 3_EN.htm, page becomes
            // 3_EN and fails, so the English route below takes it.
            routes.MapRoute(
           name: "ShowSupplierProductsListZH-CN",
           url: "ShowSupplierProductsList{id}/{page}.htm",
           defaults: new { controller = "Supplier", action = "detail", language = "zh-cn" },
           constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$", page = "^[0-9]{1,}$" }
       );

            // The literal _EN after the page number is all that separates this from the route
            // above.
            routes.MapRoute(
               name: "ShowSupplierProductsListEN-US",
               url: "ShowSupplierProductsList{id}/{page}_EN.htm",
               defaults: new { controller = "Supplier", action = "detail", language = "en-us" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$", page = "^[0-9]{1,}$" }
           );

            // The Chinese supplier list uses the folder-style changjia routes below instead of a
            // file name.
            routes.MapRoute(
               name: "SupplierListEN-US",
               url: "SupplierList{id}.htm",
               defaults: new { controller = "Supplier", action = "SupplierListEN", language = "en-us" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$",  id = "^cb[0-9]{1,}$" }
           );

            // The four changjia routes share SupplierList; each one's constraints reject the
            // shapes meant for the others.
            routes.MapRoute(
             name: "SupplierListZH-CN",
             url: "changjia/{id}/",
             defaults: new { controller = "Supplier", action = "SupplierList", language = "zh-cn" },
             constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
         );

            // The area may hold only ASCII letters and spaces. province-Abc.htm gives area Abc,
            // but province-Abc-3.htm gives area Abc-3 here, which fails on the hyphen and digit.
            routes.MapRoute(
             name: "SupplierListAreaZH-CN",
             url: "changjia/{id}/province-{area}.htm",
             defaults: new { controller = "Supplier", action = "SupplierList", language = "zh-cn" },
             constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$", area = "^[ A-Za-z]+$" }
         );

            routes.MapRoute(
             name: "SupplierListPageZH-CN",
             url: "changjia/{id}/{page}.htm",
             defaults: new { controller = "Supplier", action = "SupplierList", language = "zh-cn" },
             constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$", page = "^[0-9]{1,}$" }
         );

            // Matching from the right finds .htm, takes page after the last hyphen, and takes area
            // between province- and that hyphen. So province-Abc-3.htm yields area Abc and page 3.
            routes.MapRoute(
              name: "SupplierListAreaPageZH-CN",
              url: "changjia/{id}/province-{area}-{page}.htm",
              defaults: new { controller = "Supplier", action = "SupplierList", language = "zh-cn" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$", area = "^[ A-Za-z]+$", page = "^[0-9]{1,}$" }
          );

            // The Supplier folder is a literal segment, so this route does not compete with the
            // supplier file-name routes.
            routes.MapRoute(
             name: "SupplierInfoZH-CN",
             url: "Supplier/{id}/",
             defaults: new { controller = "Supplier", action = "SupplierInfo", language = "zh-cn" },
             constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$" }
         );

            // The lower-case controller name works because MVC looks controllers up without regard
            // to case.
            routes.MapRoute(
                name: "ContactUSZH-CN",
                url: "ContactUS.aspx",
                defaults: new { controller = "contact", action = "Index", language = "zh-cn" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
               );

            // This English contact page runs on the same action as the Chinese one.
            routes.MapRoute(
                name: "ContactUSEN-US",
                url: "ContactUS_en.aspx",
                defaults: new { controller = "contact", action = "Index", language = "en-us" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
               );

            // Only a zh-cn form exists, so generating this action's link with another language
            // finds no route here.
            routes.MapRoute(
               name: "ChemicalProductsListZH-CN",
               url: "ChemicalProductsList_{id}.htm",
               defaults: new { controller = "Catalog", action = "Index", language = "zh-cn" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$" }
           );

            // Four ProductIndex file names, one per language except Korean, all land on
            // Home.Index.
            routes.MapRoute(
                name: "ProductIndexZH-CN",
                url: "ProductIndex.aspx",
                defaults: new { controller = "home", action = "Index", language = "zh-cn" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
               );

            // This is the English home alias.
            routes.MapRoute(
                name: "ProductIndexEN-US",
                url: "ProductIndex_EN.aspx",
                defaults: new { controller = "home", action = "Index", language = "en-us" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
               );


            // This is the Japanese home alias.
            routes.MapRoute(
                name: "ProductIndexJA-JP",
                url: "ProductIndex_JP.aspx",
                defaults: new { controller = "home", action = "Index", language = "ja-jp" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
               );

            // This is the German home alias; _DE is matched case-insensitively like every literal
            // here.
            routes.MapRoute(
                name: "ProductIndexDE-DE",
                url: "ProductIndex_DE.aspx",
                defaults: new { controller = "home", action = "Index", language = "de-de" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
               );
            
            // The character after PriceInfo differs between PriceInfoall_ and PriceInfo_, so these
            // two routes cannot catch each other's addresses.
            routes.MapRoute(
              name: "PriceInfoallZH-CN",
              url: "PriceInfoall_{id}.htm",
              defaults: new { controller = "Quote", action = "Index", language = "zh-cn" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
          );

            // The id has no constraint, so PriceInfo_abc.htm passes id abc.
            routes.MapRoute(
              name: "PriceInfoZH-CN",
              url: "PriceInfo_{id}.htm",
              defaults: new { controller = "Quote", action = "Detail", language = "zh-cn" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
          );

            // The path has no parameters, so any filters have to come through the query string.
            routes.MapRoute(
              name: "SellingLeadListZH-CN",
              url: "SellingLeadList.aspx",
              defaults: new { controller = "Supply", action = "Index", language = "zh-cn" },
              constraints:new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$"}             
          );

            // Like the price detail route, the id here is unconstrained.
            routes.MapRoute(
              name: "SupplyInfoZH-CN",
              url: "SupplyInfo_{id}.htm",
              defaults: new { controller = "Supply", action = "Detail", language = "zh-cn" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }               
          );

            // Registered before the unpaged form. Price/abc_2.htm yields id abc and page 2. With
            // no constraints, any id containing an underscore is split at the last one, e.g.
            // Price/a_b_c.htm gives id a_b and page c. Only ids without an underscore reach the
            // next route.
            routes.MapRoute(
             name: "ProductPricePageEN-US",
             url: "Price/{id}_{page}.htm",
             defaults: new { controller = "Price", action = "SupplierPriceEN", language = "en-us" },
             constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
              );

            // When this route matches, the action gets no page value.
            routes.MapRoute(
             name: "ProductPriceEN-US",
             url: "Price/{id}.htm",
             defaults: new { controller = "Price", action = "SupplierPriceEN", language = "en-us" },
             constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
              );

            // Chinese only; the English news list uses the Articlelist routes near the top.
            routes.MapRoute(
                name: "NewsInfoallZH-CN",
                url: "NewsInfoall_{id}.htm",
                defaults: new { controller = "News", action = "Index", language = "zh-cn" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }              
            );

            // Like the other detail routes here, the id is unconstrained.
            routes.MapRoute(
                name: "NewsInfoZH-CN",
                url: "NewsInfo_{id}.htm",
                defaults: new { controller = "News", action = "Detail", language = "zh-cn" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }             
            );

            // The id must be digits, so ProductMSDSList_7_EN.htm reads id 7_EN here, fails, and
            // goes to the English route.
            routes.MapRoute(
              name: "ProductMSDSListZH-CN",
              url: "ProductMSDSList_{id}.htm",
              defaults: new { controller = "Msds", action = "Index", language = "zh-cn" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$" }
          );

            // Reached only through the id rejection above.
            routes.MapRoute(
             name: "ProductMSDSListEN-US",
             url: "ProductMSDSList_{id}_EN.htm",
             defaults: new { controller = "Msds", action = "Index", language = "en-us" },
             constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$" }
          );


            // The id follows the literal with no separator, e.g. ProductMSDSDetailcb9.htm gives id
            // cb9.
            routes.MapRoute(
              name: "ProductMSDSDetailZH-CN",
              url: "ProductMSDSDetail{id}.htm",
              defaults: new { controller = "Msds", action = "Detail", language = "zh-cn" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
          );

            // cb9_EN fails the route above and lands here with id cb9.
            routes.MapRoute(
                name: "ProductMSDSDetailEN-US",
                url: "ProductMSDSDetail{id}_EN.htm",
                defaults: new { controller = "Msds", action = "Detail", language = "en-us" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^cb[0-9]{1,}$" }
            );


            // Only numeric ids match here, and they go to the controller named Dioa.
            routes.MapRoute(
              name: "ProductDictZH-CN",
              url: "ProductDict_{id}.htm",
              defaults: new { controller = "Dioa", action = "Index", language = "zh-cn" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$" }
          );

            // ShowAllProductByIndexID_CAS_12_3_en.htm reads page en and id 12_3 here; both fail
            // the digit constraints, so the suffixed routes below get their turn. Without those
            // constraints, every suffixed address would land here.
            routes.MapRoute(
             name: "ShowAllProductByIndexIDZH-CN",
             url: "ShowAllProductByIndexID_CAS_{id}_{page}.htm",
             defaults: new { controller = "chemical", action = "cas", language = "zh-cn" },
             constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$", page = "^[0-9]{1,}$" }

          );

            // With _en consumed as a literal, id 12 and page 3 pass.
            routes.MapRoute(
               name: "ShowAllProductByIndexIDEN-US",
               url: "ShowAllProductByIndexID_CAS_{id}_{page}_en.htm",
               defaults: new { controller = "chemical", action = "cas", language = "en-us" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$", page = "^[0-9]{1,}$" }
            );

            // This is the Japanese form of the CAS list.
            routes.MapRoute(
               name: "ShowAllProductByIndexIDJA-JP",
               url: "ShowAllProductByIndexID_CAS_{id}_{page}_jp.htm",
               defaults: new { controller = "chemical", action = "cas", language = "ja-jp" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$", page = "^[0-9]{1,}$" }
            );

            // This is the German form of the CAS list; the CAS list has no Korean form.
            routes.MapRoute(
               name: "ShowAllProductByIndexIDDE-DE",
               url: "ShowAllProductByIndexID_CAS_{id}_{page}_de.htm",
               defaults: new { controller = "chemical", action = "cas", language = "de-de" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$", page = "^[0-9]{1,}$"  }
            );

            // An address with _CAS_ is taken by the CAS routes above first; here its id would
            // start with CAS_ and fail anyway.
            routes.MapRoute(
               name: "ShowAllProductByIndexID_Page_JA-JP",
               url: "ShowAllProductByIndexID_{id}_{page}_jp.htm",
               defaults: new { controller = "chemical", action = "indexproduct", language = "ja-jp" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$", page = "^[0-9]{1,}$" }
            );

            // Any id is accepted. CASEN_ and CASDetailList_ addresses cannot match, because the
            // character after CAS is not an underscore.
            routes.MapRoute(
              name: "CASZH-CN",
              url: "CAS_{id}.htm",
              defaults: new { controller = "Chemical", action = "DetailForCas", language = "zh-cn" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
            );

            // Like the Chinese route, the English one has no id constraint.
            routes.MapRoute(
               name: "CASEN-US",
               url: "CASEN_{id}.htm",
               defaults: new { controller = "Chemical", action = "DetailForCas", language = "en-us" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
            );

            // _en addresses fail the digit constraint here and fall through to the English route.
            routes.MapRoute(
              name: "CASDetailListZH-CN",
              url: "CASDetailList_{id}.htm",
              defaults: new { controller = "Chemical", action = "General", language = "zh-cn" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$" }
            );

            // Reached after the Chinese General route rejects the suffixed id.
            routes.MapRoute(
              name: "CASDetailListEN-US",
              url: "CASDetailList_{id}_en.htm",
              defaults: new { controller = "Chemical", action = "General", language = "en-us" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$" }
            );

            // The same suffix fall-through sends _EN addresses to the English route below.
            routes.MapRoute(
             name: "ShowAllNewProductListZH-CN",
             url: "ShowAllNewProductList_{id}.htm",
             defaults: new { controller = "Chemical", action = "New", language = "zh-cn" },
             constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$" }
            );

            // Reached after the Chinese route rejects the suffixed id.
            routes.MapRoute(
             name: "ShowAllNewProductListEN-US",
             url: "ShowAllNewProductList_{id}_EN.htm",             
             defaults: new { controller = "Chemical", action = "New", language = "en-us" },
             constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$" }
            );
                                    

            // Chinese only, with the id unconstrained.
            routes.MapRoute(
                name: "PriceReagentZH-CN",
                url: "PriceReagent_{id}.htm",
                defaults: new { controller = "price", action = "ChemicalPriceForCas", language = "zh-cn" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }               
            );

            // Matching from the right strips _MDSMS.htm and leaves the id, which must be ASCII
            // letters and digits. So a_b_MDSMS.htm fails on the underscore.
            routes.MapRoute(
               name: "DrugsManualZH-CN",
               url: "{id}_MDSMS.htm",
               defaults: new { controller = "DrugsManual", action = "Index", language ="zh-cn" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[a-zA-Z0-9]{1,}$" }
            );
            
            // Same shape, except the id pattern also accepts the em dash character.
            routes.MapRoute(
              name: "DrugsManual2005ZH-CN",
              url: "{id}_YWYYSJK.htm",
              defaults: new { controller = "DrugsManual", action = "Index2005", language = "zh-cn" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id="^[a-zA-Z0-9—]{1,}$" }
            );

            // This static page has no parameters.
            routes.MapRoute(
              name: "RiskAndSafetyZH-CN",
              url: "RiskAndSafety.htm",
              defaults: new { controller = "Help", action = "RiskAndSafety", language = "zh-cn" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
            );

            // The help folder name is compared without regard to case.
            routes.MapRoute(
               name: "help_nfpa",
               url: "help/help_nfpa.aspx",
               defaults: new { controller = "Help", action = "nfpa", language = "en-us" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
            );

            #region 多语言 Routing Search.aspx

            // One search file name per language except Korean, all on Search.Index.
            routes.MapRoute(
              name: "Search.aspxZH-CN",
              url: "Search.aspx",
              defaults: new { controller = "Search", action = "Index", language = "zh-cn" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
          );

            // This is the English search alias.
            routes.MapRoute(
              name: "Search.aspxEN-US",
              url: "Search_EN.aspx",
              defaults: new { controller = "Search", action = "Index", language = "en-us" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
          );

            // This is the German search alias.
            routes.MapRoute(
              name: "Search.aspxDE-DE",
              url: "Search_DE.aspx",
              defaults: new { controller = "Search", action = "Index", language = "de-de" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
          );

            // This is the Japanese search alias.
            routes.MapRoute(
              name: "Search.aspxJA-JP",
              url: "Search_JP.aspx",
              defaults: new { controller = "Search", action = "Index", language = "ja-jp" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
          );

            // Chinese uses ProductList and English uses ProductList_EN. Changing only the language
            // when generating a link therefore does not switch between them.
            routes.MapRoute(
              name: "ProductList.aspxZH-CN",
              url: "ProductList.aspx",
              defaults: new { controller = "Search", action = "ProductList", language = "zh-cn" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
          );

            // Because the English route has its own action, it is matched only when that action is
            // requested.
            routes.MapRoute(
              name: "ProductList.aspxEN-US",
              url: "ProductList_EN.aspx",
              defaults: new { controller = "Search", action = "ProductList_EN", language = "en-us" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
          );

          //直销
            routes.MapRoute(
               name: "DirectSalesProductGuideZH-CN",
               url: "DirectSalesProductGuide.aspx",
               defaults: new { controller = "Search", action = "DirectSalesProductGuide", language = "zh-cn" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
            );
            // Chinese only; like the guide route above, it has no path parameters.
            routes.MapRoute(
                name: "DirectSalesProductListZH-CN",
                url: "DirectSalesProductList.aspx",
                defaults: new { controller = "Search", action = "DirectSalesProductList", language = "zh-cn" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
             );


            // The id needs three hyphen-separated digit groups, an underscore and an alphanumeric
            // tail, e.g. 1-2-3_ab. Routing anchors the pattern as ^(pattern)$ despite the missing
            // $, so 1-2-3_ab.x is rejected.
            routes.MapRoute(
               name: "Spectrum.aspxZH-CN",
               url: "Spectrum_{id}.htm",
               defaults: new { controller = "ChemicalSpectrum", action = "Index", language = "zh-cn" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}-[0-9]{1,}-[0-9]{1,}_[0-9a-zA-Z]{1,}" }
            );

            // SpectrumEN_ cannot match the Chinese route, which needs an underscore right after
            // Spectrum.
            routes.MapRoute(
                 name: "Spectrum.aspxEN-US",
                 url: "SpectrumEN_{id}.htm",
                 defaults: new { controller = "ChemicalSpectrum", action = "Index", language = "en-us" },
                 constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}-[0-9]{1,}-[0-9]{1,}_[0-9a-zA-Z]{1,}" }
              );


            // SupplierNewsList_ and SupplierNews_ differ right after SupplierNews, so neither
            // catches the other.
            routes.MapRoute(
              name: "SupplierNewsListZH-CN",
              url: "SupplierNewsList_{id}.htm",
              defaults: new { controller = "Supplier", action = "NewList", language = "zh-cn",  },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$" }
            );

            // Like the news list, it takes numeric ids only.
            routes.MapRoute(
                name: "SupplierNewsZH-CN",
                url: "SupplierNews_{id}.htm",
                defaults: new { controller = "Supplier", action = "NewDetail", language = "zh-cn" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$" }   
            );

            // The SupplierPromotion prefix keeps this apart from the plain news routes.
            routes.MapRoute(
              name: "SupplierPromotionNewsListZH-CN",
              url: "SupplierPromotionNewsList_{id}.htm",
              defaults: new { controller = "Supplier", action = "ActivitiesList", language = "zh-cn", },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$" }
          );

            // Like the promotion list, it takes numeric ids only.
            routes.MapRoute(
                name: "SupplierPromotionNewsZH-CN",
                url: "SupplierPromotionNews_{id}.htm",
                defaults: new { controller = "Supplier", action = "ActivitiesDetail", language = "zh-cn" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$" }
            );
                        

            // The target is an action on the Chemical controller, not on the Supplier controller.
            routes.MapRoute(
                name: "SupplierMultiProductZH-CN",
                url: "SupplierMultiProduct.aspx",
                defaults: new { controller = "Chemical", action = "Supplier", language = "zh-cn" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }                
            );

              // This English alias runs on the same Chemical.Supplier action.
              routes.MapRoute(
                name: "SupplierMultiProductEN-US",
                url: "SupplierMultiProduct_EN.aspx",
                defaults: new { controller = "Chemical", action = "Supplier", language = "en-us" },
                constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }               
            );


               // The id and page are split at the last underscore before the suffix, so
               // ..._Supplier_8_2_DE.htm gives id 8 and page 2.
               routes.MapRoute(
               name: "ShowAllProductByIndexID_SupplierDE-DE",
               url: "ShowAllProductByIndexID_Supplier_{id}_{page}_DE.htm",
               defaults: new { controller = "ProductSupplier", action = "Index", language = "de-de" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$", page = "^[0-9]{1,}$" }
            );

            // The earlier Japanese index route also meets this address, reads id Supplier_8 and
            // rejects it, so matching reaches here.
            routes.MapRoute(
               name: "ShowAllProductByIndexID_SupplierJA-JP",
               url: "ShowAllProductByIndexID_Supplier_{id}_{page}_JP.htm",
               defaults: new { controller = "ProductSupplier", action = "Index", language = "ja-jp" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$", page = "^[0-9]{1,}$" }
            );

            // These detail routes use the same id/page split as the supplier list routes.
            routes.MapRoute(
               name: "ShowSupplierProductsDetailDE-DE",
               url: "ShowSupplierProductsDetail_{id}_{page}_DE.htm",
               defaults: new { controller = "ProductSupplier", action = "Detail", language = "de-de" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$", page = "^[0-9]{1,}$" }
            );

            // This is the Japanese form of the detail route.
            routes.MapRoute(
               name: "ShowSupplierProductsDetailJA-JP",
               url: "ShowSupplierProductsDetail_{id}_{page}_JP.htm",
               defaults: new { controller = "ProductSupplier", action = "Detail", language = "ja-jp" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$", page = "^[0-9]{1,}$" }
            );

            //产品目录
            routes.MapRoute(
              name: "ProductCatalog_EN",
              url: "ProductCatalog_EN.htm",
              defaults: new { controller = "Chemical", action = "ProductCatalog_EN", language = "en-us" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
            );

            //产品目录
            routes.MapRoute(
              name: "ProductCatalog_JP",
              url: "ProductCatalog_JP.htm",
              defaults: new { controller = "Chemical", action = "ProductCatalog_JP", language = "ja-jp" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
            );

            //产品目录
            routes.MapRoute(
              name: "ProductCatalog_Child_EN",
              url: "ProductCatalog_EN/{id}.htm",
              defaults: new { controller = "Chemical", action = "ProductCatalog_Child_EN", language = "en-us", page = 1 },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$", page = "^[0-9]{1,}$" }
            );

            // The unpaged route above defaults page to 1. For ProductCatalog_EN/5-2.htm it reads
            // id 5-2 and fails, so this route gives id 5 and page 2. When links are built, page 1
            // fits the unpaged route, and other pages come here.
            routes.MapRoute(
             name: "ProductCatalog_Child_EN_Page",
             url: "ProductCatalog_EN/{id}-{page}.htm",
             defaults: new { controller = "Chemical", action = "ProductCatalog_Child_EN", language = "en-us" },
             constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$", page = "^[0-9]{1,}$" }
           );


            // Like the English pair, page is fixed at 1 by default.
            routes.MapRoute(
               name: "ProductCatalog_Child_JP",
               url: "ProductCatalog_JP/{id}.htm",
               defaults: new { controller = "Chemical", action = "ProductCatalog_Child_JP", language = "ja-jp", page = 1 },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$", page = "^[0-9]{1,}$" }
        );

            // ProductCatalog_JP/5-2.htm gives id 5 and page 2.
            routes.MapRoute(
             name: "ProductCatalog_Child_JP_Page",
             url: "ProductCatalog_JP/{id}-{page}.htm",
             defaults: new { controller = "Chemical", action = "ProductCatalog_Child_JP", language = "ja-jp" },
             constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", id = "^[0-9]{1,}$", page = "^[0-9]{1,}$" }
         );


            //产品目录 海外供应商
            routes.MapRoute(
               name: "ProductList_Supplier_EN",
               url: "Manufacturers/{kwd}.htm",
               defaults: new { controller = "Manufacturers", action = "Index", language = "en-us" },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$", kwd = @"(.*)" }
           );


            // The Manufacturers route above accepts any keyword before .htm, because (.*) matches
            // everything. This file name goes to another action on that controller.
            routes.MapRoute(
              name: "ProductList_Supplier.aspx",
              url: "ProductList_Supplier.aspx",
              defaults: new { controller = "Manufacturers", action = "ProductList_Supplier_EN", language = "en-us" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
          );


            // This file name has no parameters and defaults to zh-cn.
            routes.MapRoute(
              name: "SeriesProductList.aspx",
              url: "SeriesProductList.aspx",
              defaults: new { controller = "SeriesProduct", action = "Index", language = "zh-cn" },
              constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
          );


            #endregion

            // If a physical file of this name exists, the default RouteExistingFiles setting of
            // false hands the request to it instead.
            routes.MapRoute(
             name: "GetIP",
             url: "Handler/GetIP.ashx" ,
             defaults: new { controller = "Home", action = "GetIP", language = "zh-cn" },
             constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
         );

            // The setting is read once, during registration, so a changed value takes effect only
            // when the routes are rebuilt.
            var language = ConfigurationManager.AppSettings["DefaultLanguage"];
            // A missing key and an empty value both fall back to zh-cn. Any other value is kept,
            // and one outside the five codes fails the language constraint whenever a URL omits
            // that segment.
            if (string.IsNullOrEmpty(language))
                language = "zh-cn";
            // Comes last, so every file-name route above wins first. /Chemical/Index takes the
            // configured language and no id, while /Chemical/Index/en-us/5 supplies both. The
            // empty path gives Home.Index. Language sits before id, so it can be left out only if
            // id is too.
            routes.MapRoute(
               name: "Default",
               url: "{controller}/{action}/{language}/{id}",
               defaults: new { controller = "Home", action = "Index", language = language, id = UrlParameter.Optional },
               constraints: new { language = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$" }
           );


        }
    }
}
