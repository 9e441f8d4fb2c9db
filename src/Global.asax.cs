/*
 * Configures the ASP.NET application in four places. Init rewrites session-state internals through
 * reflection when sessions run in StateServer mode. Application_Start registers areas, routes,
 * bundles, filters, mappings, service factories and the IoC controller factory.
 * Application_BeginRequest moves WeChat browsers from one host to another, and Application_Error
 * reports unlisted HTTP status codes as 500. Init runs for each HttpApplication instance, while
 * Application_Start runs once per application domain.
 */
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Infrastructure.Email;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.M.WebStore.Controllers;
using Com.ZenmeTro.Service;
using StructureMap;
using System;
using System.Collections.Generic;

namespace Com.ZenmeTro.M.WebStore
{
    public class MvcApplication : System.Web.HttpApplication
    {
        public override void Init()
        {
            base.Init();

           // Modules is keyed by the name each HTTP module is registered under. That name is the
           // value written into the session internals below, so every application registering its
           // session module under the same name ends up with the same key.
           foreach(string key in Modules)
           {
               var sessionKey = key;
               IHttpModule module = Modules[key];
               SessionStateModule sessionModule = module as SessionStateModule;
               if (sessionModule != null)
               {
                   // Both lookups read private framework fields by name. If a name does not exist,
                   // GetField returns null and the later GetValue or SetValue call throws, which
                   // fails Init.
                   FieldInfo fieldSessionStateStoreProvider = typeof(SessionStateModule).GetField("_store", BindingFlags.Instance | BindingFlags.NonPublic);
                   FieldInfo fieldConfigMode = typeof(SessionStateModule).GetField("s_configMode", BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic);
                   if (fieldConfigMode == null) break; // Mono's SessionStateModule has no such field
                   SessionStateMode sessionMode = (SessionStateMode)fieldConfigMode.GetValue(sessionModule);
                   // Only StateServer mode is changed. The state server keys sessions by
                   // application id, so replacing that id with the shared module key lets sites
                   // doing the same thing use one key space.
                   if (sessionMode == SessionStateMode.StateServer) //repeat multiple web site sesion end key bug
                   {
                       SessionStateStoreProviderBase sessionStore = (SessionStateStoreProviderBase)fieldSessionStateStoreProvider.GetValue(sessionModule);
                       // When the store has not been created yet, the application id on the
                       // HttpRuntime singleton is overwritten instead of the store's URI base.
                       if (sessionStore == null)
                       {
                           FieldInfo fieldRuntime = typeof(HttpRuntime).GetField("_theRuntime", BindingFlags.Static | BindingFlags.NonPublic);
                           HttpRuntime httpRuntime = (HttpRuntime)fieldRuntime.GetValue(null);

                           FieldInfo fieldAppDomainAppId = typeof(HttpRuntime).GetField("_appDomainAppId", BindingFlags.Instance | BindingFlags.NonPublic);

                           fieldAppDomainAppId.SetValue(httpRuntime, sessionKey); // other application ID
                       }
                       else
                       {
                           Type objType = sessionStore.GetType();
                           if (objType.Name.Equals("OutOfProcSessionStateStore"))
                           {
                               FieldInfo fieldUriBase = objType.GetField("s_uribase", BindingFlags.Static | BindingFlags.NonPublic);
                               // s_uribase is static, so the target argument is ignored and the
                               // value applies to the store type for the whole application domain.
                               fieldUriBase.SetValue(objType, sessionKey);
                           }
                       }
                   }
                   // Only the first session module is handled; the loop stops whether or not the
                   // mode matched.
                   break;
               }
           }
      }
        protected void Application_Start()
        {
           
            AreaRegistration.RegisterAllAreas();

            RouteConfig.RegisterRoutes(RouteTable.Routes);
            BundleConfig.RegisterBundles(System.Web.Optimization.BundleTable.Bundles);
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
           
            //config
            ServiceAutoMapperConfig.SetConfiguration();
            // The factory lines below resolve services from StructureMap's ObjectFactory, so these
            // configuration calls have to run first.
            BootStrapper.SetConfiguration();
           

            //factory
            VisitorFactory.InitilizeVisitorServiceFactory(ObjectFactory.GetInstance<IVisitor>());
            EmailServiceFactory.InitializeEmailServiceFactory(ObjectFactory.GetInstance<IEmailService>());
            // From here on, controllers are created by IocControllerFactory instead of the default
            // MVC factory.
            ControllerBuilder.Current.SetControllerFactory(new IocControllerFactory());
        
        
        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            //判断是否需要微信认证处理
            if (Request.UserAgent != null && Request.UserAgent.ToLower().Contains("micromessenger")&&Request.Url.Host.ToLower()=="m.zenmetro.com"  )
            {
                // RawUrl keeps both the path and the query, so /a?b=1 on the old host becomes
                // /a?b=1 on the new one. Response.Redirect ends the response by default, so the
                // next line is not reached for redirected requests.
                Response.Redirect("https://api.zenmetro.com"+Request.RawUrl);
            }
             // Stops output caching from emitting a Vary: * header for this response.
             Response.Cache.SetOmitVaryStar(true);
           
        }
         protected void Application_Error(object sender, EventArgs e)
         {	 
             try
             {
                 // GetBaseException unwraps to the innermost exception, so an HttpException
                 // wrapped in another exception is still examined.
                 Exception exception = Server.GetLastError().GetBaseException();
                 if (exception != null)
                 {
                     int httpCode = 404;
                     // The cast yields null for anything other than an HttpException. The
                     // exception raised in that case is swallowed by the empty catch, leaving the
                     // status code as it was.
                     httpCode = (exception as HttpException).GetHttpCode();

                     List<int> allowCode = new List<int>()
                    {
                        400,401,403,404,405,406,412,500,501,502,503
                    };
                     // Listed codes pass through unchanged, and any other code, such as 410, is
                     // reported as 500. The error is not cleared here, so the normal ASP.NET error
                     // handling still follows.
                     if (!allowCode.Contains(httpCode))
                     {
                         Response.StatusCode = 500;
                     }
                 }
             }
             catch (Exception)
             {
             }
         }

        
    }
}
