namespace ConstantManager.Requests.Ws
{
    /// <summary>
    /// listProduto is the waiter app's search by name on ProdutoWS.svc; the two sync calls take
    /// their settings in the request body, under the "produto" route as well.
    /// </summary>
    public class ProdutoWsRequestConstant : WsRequestConstantBase
    {
        public const string ListProdutoUriTemplate = "listProduto?token={token}&droidVersion={droidVersion}&nome={nome}";
        public const string CountSyncForMobileUriTemplate = "countSyncForMobile";
        public const string SyncProdutosForMobileUriTemplate = "syncProdutosForMobile";
    }
}
