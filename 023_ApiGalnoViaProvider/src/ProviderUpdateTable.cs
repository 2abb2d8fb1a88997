/*
 * Covers the "updateTable/bridge" endpoint. Unlike the list-based providers, it sends a single
 * UpdateTableWebInputModel per request through requestPost. getUpdateTableGeneric reads the full
 * list with no filter, postUpdateTableGeneric posts to the "bulk" sub-path, and
 * removeUpdateTableGeneric posts to the "removeUpdateTable" sub-path. The constructor also calls
 * modDebug on every instance.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace ApiGalnoVia.Provider
{
    public class ProviderUpdateTable : Api
    {
        public const string UpdateTableBridgeUriPath = "updateTable/bridge";
        /// <summary>
        /// Second path segment used only by removeUpdateTableGeneric; it is public, as is the
        /// bridge path.
        /// </summary>
        public const string RemoveUpdateTable = "removeUpdateTable";

        public ProviderUpdateTable(string hostApplication, Guid publicToken) : base(hostApplication, publicToken)
        {
            // Runs before any request method can be called, so every instance is set up by
            // modDebug.
            modDebug();
        }

        /// <summary>
        /// No date range or paging parameters; the URI is only UrlEndPoint plus the bridge path.
        /// </summary>
        public List<UpdateTableWebViewModel> getUpdateTableGeneric()
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            addUriPath(uri, UpdateTableBridgeUriPath);

            return requestGetList<UpdateTableWebViewModel>(uri);
        }

        public BaseWebViewModel postUpdateTableGeneric(UpdateTableWebInputModel updateTable)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            addUriPath(uri, UpdateTableBridgeUriPath);
            addUriPath(uri, "bulk");

            return requestPost<BaseWebViewModel, UpdateTableWebInputModel>(uri, updateTable);
        }

        public BaseWebViewModel removeUpdateTableGeneric(UpdateTableWebInputModel updateTable)
        {
            StringBuilder uri = new StringBuilder(UrlEndPoint);
            addUriPath(uri, UpdateTableBridgeUriPath);
            // Posting and removal use the same model and the same requestPost call; this segment
            // alone decides which one the request is.
            addUriPath(uri, RemoveUpdateTable);

            return requestPost<BaseWebViewModel, UpdateTableWebInputModel>(uri, updateTable);
        }
    }
}
