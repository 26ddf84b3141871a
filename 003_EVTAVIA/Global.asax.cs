using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace EVTAVIA
{
    public class MvcApplication : System.Web.HttpApplication
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            // .axd and .asmx requests bypass MVC routing so their handlers serve them. These lines
            // must come before MapRoute.
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            routes.IgnoreRoute("{resource}.asmx/{*pathInfo}");

            routes.MapRoute(
                "Default", // 路由名称
                "{controller}/{action}/{id}", // 带有参数的 URL
                new { controller = "Home", action = "Default", id = UrlParameter.Optional } // 参数默认值
            );
        }

        protected void Application_Start()
        {
            // This global filter runs for every MVC action.
            GlobalFilters.Filters.Add(new App_Start.UserPortrayalFilterAttribute());

            RegisterRoutes(RouteTable.Routes);
        }
    }
}
