namespace ApiCcmPedido
{
    /// <summary>
    /// The order service's addresses (each ends in "?token=") and the shop's token, shared by
    /// every call.
    /// </summary>
    public class ConnectionCcmPedidosCore
    {
        private static ConnectionCcmPedidosCore instance;

        public string UrlBase { get; set; }
        public string UrlMesageiro { get; set; }
        public string TokenCcmPedido { get; set; }

        private ConnectionCcmPedidosCore()
        {
            resetConnection();
        }

        public static ConnectionCcmPedidosCore singleton
        {
            get
            {
                if (instance == null)
                    instance = new ConnectionCcmPedidosCore();
                return instance;
            }
        }

        public void resetConnection()
        {
            UrlBase = UrlMesageiro = TokenCcmPedido = string.Empty;
        }
    }
}
