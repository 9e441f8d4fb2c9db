/*
 * Creates MVC controllers through StructureMap's static ObjectFactory container instead of the
 * default activator, so controllers receive their constructor dependencies. An unmatched route (a
 * null type) or a resolved object that is not an IController both yield an HTTP 404 naming the
 * request path.
 */
using Com.ZenmeTro.Service.IOC;
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;
using StructureMap;
using System.Globalization;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
	public sealed class IocControllerFactory : DefaultControllerFactory
	{
		protected override IController GetControllerInstance(RequestContext requestContext, Type controllerType)
		{
			if (controllerType == null)
			{
				throw new HttpException(404, string.Format(CultureInfo.CurrentUICulture, "not found controller {0}", requestContext.HttpContext.Request.Path));
			}
			IController controller = ObjectFactory.GetInstance(controllerType) as IController;
			if (controller == null)
			{
				throw new HttpException(404, string.Format(CultureInfo.CurrentUICulture, "not found controller {0}", requestContext.HttpContext.Request.Path));
			}
			return controller;
		}
	}
}
