/*
 * Constant strings for order screens: three parameter keys and two column captions. Being const,
 * each value is copied into calling code when it compiles.
 */
namespace ConstantManager
{
    public class PedidoMessageConstant
    {
        public const string SparklineParameter               = "Sparkline";
        public const string PedidoParameter                  = "Pedido";
        /// <summary>
        /// The trailing period is part of the value and must be kept wherever the key is matched or
        /// joined.
        /// </summary>
        public const string PrecosParameter                  = "Precos.";
        public const string ColHeaderCodigoProduto           = "Código";
        public const string ColHeaderNomeProduto             = "Nome";
    }
}
