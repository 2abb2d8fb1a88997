using System.Collections.Generic;
using System.Linq;

namespace ApiCcmPedido.Entities
{
    /// <summary>
    /// An order of the online shop: customer, address, items (with parts and add-ons), gifts
    /// (brindes) and how it is paid.
    /// </summary>
    public class Pedido
    {
        /// <summary>
        /// Values of "retira": the customer collects the order at the store.
        /// </summary>
        public enum RETIRAR_TIPO
        {
            YES = 1,
            RETIRAR = 1
        }

        public string nroPedido { get; set; }
        public string CodigoFilial { get; set; }
        public string retira { get; set; }
        public string HorarioRetirada { get; set; }
        public string DataHoraPedido { get; set; }
        public string ObsGeraisPedido { get; set; }
        public string PedidoCPF { get; set; }
        public string travaPedido { get; set; }
        public string travaMotivo { get; set; }
        public decimal ValorTotal { get; set; }
        public decimal ValorTaxa { get; set; }
        public decimal CreditoUtilizado { get; set; }
        public string TrocoPara { get; set; }
        public string PagamentoOnline { get; set; }
        public string CodPdvPagamento { get; set; }
        public string DescricaoPagamento { get; set; }
        public PedidoCliente cliente { get; set; }
        public PedidoClienteEndereco endereco { get; set; }
        public List<PedidoItem> itens { get; set; }
        public List<PedidoItem> brindes { get; set; }

        public Pedido()
        {
            nroPedido = CodigoFilial = retira = HorarioRetirada = DataHoraPedido = ObsGeraisPedido = PedidoCPF = travaPedido = travaMotivo = TrocoPara = PagamentoOnline = CodPdvPagamento = DescricaoPagamento = string.Empty;
            cliente = new PedidoCliente();
            endereco = new PedidoClienteEndereco();
            itens = new List<PedidoItem>();
            brindes = new List<PedidoItem>();
        }

        /// <summary>
        /// What the customer owes: the order total plus the credit used on it.
        /// </summary>
        public decimal getValorTotal() => ValorTotal + CreditoUtilizado;
    }

    public class PedidoCliente
    {
        public string codigo { get; set; }
        public string nome { get; set; }
        public string telefone { get; set; }
        public string email { get; set; }
    }

    public class PedidoClienteEndereco
    {
        public string rua { get; set; }
        public string numero { get; set; }
        public string complemento { get; set; }
        public string referencia { get; set; }
        public string bairro { get; set; }
        public string cidade { get; set; }
        public string estado { get; set; }
        public string cep { get; set; }
    }

    public class PedidoItem
    {
        public string Codigo { get; set; }
        public string CodPdv { get; set; }
        public string NomeItem { get; set; }
        public string Descricao { get; set; }
        public string ObsItem { get; set; }
        public int Quantidade { get; set; }
        public decimal ValorUnit { get; set; }
        public bool brinde { get; set; }
        public List<PedidoItemAdicional> adicionais { get; set; }
        public List<PedidoItemParte> partes { get; set; }

        public PedidoItem()
        {
            adicionais = new List<PedidoItemAdicional>();
            partes = new List<PedidoItemParte>();
        }

        public bool isBrinde() => brinde;

        public bool isNotBrinde() => !brinde;

        /// <summary>
        /// The unit price with the add-ons, e.g. 10.00 plus two add-ons of 1.50 gives 13.00.
        /// </summary>
        public decimal ValorUnitarioMaisAdicionais => ValorUnit + (adicionais?.Sum(i => i.ValorUnit * i.Quantidade) ?? 0);
    }

    public class PedidoItemAdicional
    {
        public string Codigo { get; set; }
        public string CodPdv { get; set; }
        public string Descricao { get; set; }
        public int Quantidade { get; set; }
        public decimal ValorUnit { get; set; }
    }

    /// <summary>
    /// A part of a combined item (e.g. a half pizza), by its product code.
    /// </summary>
    public class PedidoItemParte
    {
        public string CodPdvItem { get; set; }
        public string ObsParte { get; set; }
    }
}
