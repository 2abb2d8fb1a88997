/*
 * Describes an order as received from the server: header fields, customer, delivery address, items
 * and free gifts, where each item can carry add-ons and parts. Pedido derives from BaseResponse,
 * so requestGet can return it directly, and it also carries the base response and error fields.
 * The classes hold data only, apart from a few computed totals.
 */
using ApiTelriBex.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ApiTelriBex.Entities
{
    [Serializable()]
    public class Pedido : BaseResponse
    {
        public const string DESCRICAO_PAGAMENTO = "Dinheiro";

        public string nroPedido { get; set; }
        public string retira { get; set; }
        public string HorarioRetirada { get; set; }
        public decimal ValorTotal { get; set; }
        public decimal ValorTaxa { get; set; }
        public string TrocoPara { get; set; }
        public string CodPdvPagamento { get; set; }
        public string DescricaoPagamento { get; set; }
        public string ObsGeraisPedido { get; set; }
        public int CodigoFilial { get; set; }
        public string StatusPedido { get; set; }
        public string DataHoraPedido { get; set; }
        public string PedidoCPF { get; set; }
        public string OrigemPedido { get; set; }
        public string TravaPedido { get; set; }
        public string TravaMotivo { get; set; }
        public string PagamentoOnline { get; set; }
        public string StatusAcompanhamento { get; set; }
        public decimal CreditoUtilizado { get; set; }
        public decimal ValorBruto { get; set; }
        public PedidoCliente cliente { get; set; }
        public PedidoClienteEndereco endereco { get; set; }
        /// <summary>
        /// These are public fields rather than properties, and Newtonsoft fills them all the same.
        /// They start empty, so a missing or null key read through FromJson leaves an empty list
        /// instead of null.
        /// </summary>
        public List<PedidoItem> itens = new List<PedidoItem>();
        public List<PedidoItem> brindes = new List<PedidoItem>();
        public Guid Vendedor { get; set; }
        public Guid Vendedor2 { get; set; }
        public bool RecalcularImpostos { get; set; }
        public bool LancarPagamentoMibevio { get; set; }
        public bool NaoLancarDelivery { get; set; }
        public Guid TabelaPreco { get; set; }
        public int Mesa { get; set; }

        public Pedido()
        {
        }

        /// <summary>
        /// Adds back the credit used: ValorTotal 50 with CreditoUtilizado 10 gives 60.
        /// </summary>
        public decimal getValorTotal()
        {
            return this.ValorTotal + this.CreditoUtilizado;
        }

    }

    [Serializable()]
    public class PedidoCliente
    {
        public string codigo { get; set; }
        public string nome { get; set; }
        public string telefone { get; set; }
        public string email { get; set; }
        public string FaceCliente { get; set; }
    }

    [Serializable()]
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

    [Serializable()]
    public class PedidoItem
    {
        public string Codigo { get; set; }
        public string CodPdv { get; set; }
        public string CodPdvGrupo { get; set; }
        public string Descricao { get; set; }
        public int Quantidade { get; set; }
        public decimal ValorUnit { get; set; }
        public string ObsItem { get; set; }
        public string NomeItem { get; set; }
        /// <summary>
        /// Alias for CodPdv under another JSON name; both read and write the same value.
        /// </summary>
        public string codPdvBrinde { get => CodPdv; set => CodPdv = value; }
        public List<PedidoItemAdicional> adicionais = new List<PedidoItemAdicional>();
        public List<PedidoItemParte> partes = new List<PedidoItemParte>();
        public decimal DescontoValor { get; set; }
        /// <summary>
        /// Unit price plus each add-on's price times its quantity; parts and DescontoValor are not
        /// included. Example: ValorUnit 20 with one add-on at 2 × 3 gives 26.
        /// </summary>
        public decimal ValorFinal => this.ValorUnit + this.adicionais.Sum(i => i.ValorUnit * i.Quantidade);
    }

    [Serializable()]
    public class PedidoItemAdicionais
    {
        public List<PedidoItemAdicional> adicionais { get; set; }
    }

    [Serializable()]
    public class PedidoItemAdicional
    {
        public string Codigo { get; set; }
        public string CodPdv { get; set; }
        public string Descricao { get; set; }
        public int Quantidade { get; set; }
        public decimal ValorUnit { get; set; }
    }

    [Serializable()]
    public class PedidoItemParte
    {
        public string CodPdvItem { get; set; }
        public string ObsParte { get; set; }
        public string CodPdvGrupo { get; set; }
        public bool Borda { get; set; }
        public decimal ValorUnit { get; set; }
        /// <summary>
        /// Returns the part's ValorUnit only when Borda is true, otherwise 0.
        /// </summary>
        public decimal getValorOnlyBorda() => this.Borda ? this.ValorUnit : 0;
    }
}
