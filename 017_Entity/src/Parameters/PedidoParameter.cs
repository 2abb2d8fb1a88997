/*
 * Holds the filter state for an order screen: date range, screen configuration, supplier, the
 * movements to work on and two display switches, all passed through the single constructor.
 */
using System.Collections.Generic;

namespace Entity.Parameters
{
    public class PedidoParameter
    {
        public Util.Collections.DateRangeVr DateRange { get; set; }
        public Collections.ClassificacaoCollection ClassificacaoCollection { get; set; }
        public Configs.Pedido_Config ConfigTela { get; set; }
        public List<Movimento> Movimentos { get; set; }
        public List<MovimentoPedidoWrapper> MovimentoPedidoWrapper { get; set; }
        public Cli_For Fornecedor { get; set; }
        public string FiltroNome { get; set; }

        public bool ExibirApenasPreenchidos { get; set; }

        public bool ExibirApenasSugestaoDeCompraPositiva { get; set; }

        public PedidoParameter(
            Util.Collections.DateRangeVr dateRange,
            Entity.Configs.Pedido_Config configTela,
            List<Movimento> movimentos,
            Cli_For fornecedor,
            bool exibirApenasPreenchidos,
            bool exibirApenasSugestaoDeCompraPositiva
        )
        {
            DateRange = dateRange;
            ConfigTela = configTela;
            Movimentos = movimentos;
            // Starts as a new empty list; nothing here builds it from the movimentos argument.
            MovimentoPedidoWrapper = new List<MovimentoPedidoWrapper>();
            Fornecedor = fornecedor;
            // The name filter starts empty rather than null, so string calls on it need no null
            // check.
            FiltroNome = string.Empty;
            ExibirApenasPreenchidos = exibirApenasPreenchidos;
            ExibirApenasSugestaoDeCompraPositiva = exibirApenasSugestaoDeCompraPositiva;
            // The classification filter always starts as a fresh empty collection; the constructor
            // takes no argument for it.
            ClassificacaoCollection = new Collections.ClassificacaoCollection();
        }
    }
}
