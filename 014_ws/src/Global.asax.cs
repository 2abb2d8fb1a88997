/*
 * At application start, registers seven URL prefixes in the ASP.NET route table, each bound to a
 * WCF service class that WebServiceHostFactory hosts as a REST-style web endpoint. The other
 * lifecycle handlers have empty bodies. ConfigureApi strips the JSON and XML formatters from
 * whatever Web API HttpConfiguration it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.ServiceModel.Activation;
using System.Web.Routing;
using System.ServiceModel.Web;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.Net.Http.Headers;
using Entity;
using BLL;

namespace ws
{
    /// <summary>
    /// ASP.NET binds the Application_* and Session_* methods to lifecycle events by their names, so
    /// renaming one silently detaches it from its event.
    /// </summary>
    public class Global : HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            // A request such as /tabelaPreco/... is dispatched to TabelaPrecoWS. The factory
            // creates a WebServiceHost, which adds the webHttp behavior so the operations answer
            // plain HTTP calls instead of SOAP.
            System.Web.Routing.RouteTable.Routes.Add(new System.ServiceModel.Activation.ServiceRoute("tabelaPreco", new System.ServiceModel.Activation.WebServiceHostFactory(), typeof(TabelaPrecoWS)));
            System.Web.Routing.RouteTable.Routes.Add(new System.ServiceModel.Activation.ServiceRoute("filial", new System.ServiceModel.Activation.WebServiceHostFactory(), typeof(FilialWS)));
            System.Web.Routing.RouteTable.Routes.Add(new System.ServiceModel.Activation.ServiceRoute("configuracao", new System.ServiceModel.Activation.WebServiceHostFactory(), typeof(ConfiguracaoWS)));
            System.Web.Routing.RouteTable.Routes.Add(new System.ServiceModel.Activation.ServiceRoute("funcionario", new System.ServiceModel.Activation.WebServiceHostFactory(), typeof(FuncionarioWS)));
            // The loginDroid prefix serves LoginDroidWS, whose login operations appear further
            // down.
            System.Web.Routing.RouteTable.Routes.Add(new System.ServiceModel.Activation.ServiceRoute("loginDroid", new System.ServiceModel.Activation.WebServiceHostFactory(), typeof(LoginDroidWS)));
            System.Web.Routing.RouteTable.Routes.Add(new System.ServiceModel.Activation.ServiceRoute("produto", new System.ServiceModel.Activation.WebServiceHostFactory(), typeof(ProdutoWS)));
            System.Web.Routing.RouteTable.Routes.Add(new System.ServiceModel.Activation.ServiceRoute("contagemEstoque", new System.ServiceModel.Activation.WebServiceHostFactory(), typeof(ContagemEstoqueWS)));
        }

        protected void Session_Start(object sender, EventArgs e)
        {

        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {

        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {

        }

        protected void Application_Error(object sender, EventArgs e)
        {

        }

        protected void Session_End(object sender, EventArgs e)
        {

        }

        protected void Application_End(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Removes the JSON and XML formatters from the API configuration.
        /// </summary>
        private void ConfigureApi(HttpConfiguration config)
        {
            // Each Remove is given the formatter instance read from this same config, so only the
            // formatter list of the configuration passed in changes.
            config.Formatters.Remove(config.Formatters.JsonFormatter);
            config.Formatters.Remove(config.Formatters.XmlFormatter);
        }
    }
}
