/*
 * Declares the two enumerations nested in the partial Field class: one that numbers the kinds of
 * objects a field can belong to, and one that names field sets, where some names are aliases
 * sharing another member's value.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using Util;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    public partial class Field : ItemCombobox
    {
        /// <summary>
        /// Every member has an explicit number from 0 to 59, so reordering the lines does not
        /// change any value; a new member needs a number not yet used.
        /// </summary>
        public enum TypeObjetos
        {
            GERAL = 0,
            CUSTOM_FIELD = 1,
            CUSTOM_FIELD_RECEBIVEIS = 2,
            CUSTOM_FIELD_RECEBIVEIS_RODAPE = 3,
            CLIENTE = 4,
            CLIENTE_RECEBIVEIS = 5,
            PRODUTO = 6,
            ESTOQUE_ATUAL = 7,
            ESTOQUE_ATUAL_COMPOSICAO = 8,
            FILIAL = 9,
            FILIAL_RECEBIVEIS = 10,
            MOVIMENTO = 11,
            SITUACAO_MOVIMENTO = 12,
            CAIXA = 13,
            CAIXA_RECEBIVEIS = 14,
            OPERACAO = 15,
            OPERADOR = 16,
            VENDEDOR = 17,
            NFE = 18,
            NFCE = 19,
            NFSE = 20,
            CLASSE = 21,
            SUBCLASSE = 22,
            GRUPO = 23,
            FAMILIA = 24,
            MARCA = 25,
            TAMANHO = 26,
            COR = 27,
            CEST = 28,
            UNIDADE_VENDA = 29,
            MOVIMENTO_PRODUTO = 30,
            MOVIMENTO_MESA = 31,
            PRODUTO_PRECO = 32,
            DELIVERY = 33,
            MOVIMENTO_PRODUTO_VENDEDOR = 34,
            MOVIMENTO_OS = 35,
            CFE = 36,
            HISTORICO_PRODUTO = 37,
            USUARIO_CAIXA = 38,
            FINANCEIRO_CONTA = 39,
            TOTAIS_RECEBIVEIS = 40,
            FINANCEIRO_CAIXA = 41,
            INFORMACAO_NUTRICIONAL = 42,
            ENDERECO_COBRANCA = 43,
            ENDERECO_ENTREGA = 44,
            CLASSE_IMPOSTO = 45,
            ESTOQUETOTAL = 46,
            FinanceiroContaCliFor = 47,
            FinanceiroContaPlanoConta = 48,
            ProdutoImendes = 49,
            TicketImpressao = 50,
            MovimentoImpressao = 51,
            ClienteContatoVinculado = 52,
            Expedicao = 53,
            MovimentoProdutoEncomenda = 54,
            Entrada = 55,
            MovimentoProdutoEntrega = 56,
            Sorteio = 57,
            CabecalhoPage = 58,
            RodapePage = 59
        }

        /// <summary>
        /// Members without an initializer take consecutive values from 0, so LAYOUT_TICKET through
        /// EntradaView get 0 to 9, and inserting a member in the middle shifts every later value.
        /// </summary>
        public enum TipoFields
        {
            LAYOUT_TICKET,
            BUSCA_PRODUTO,
            PEDIDO,
            BUSCA_CLIENTE,
            MOVIMENTO_PRODUTO_WRAPPER,
            SAIDAS_VIEW,
            RecebiveisView,
            ContaPagarView,
            OrdemServicoView,
            EntradaView,
            /// <summary>
            /// Each alias equals an earlier member: Padrao is 0, PRODUTO is 8 (OrdemServicoView),
            /// LayoutImpressaoField is 2 and EntradaViewField is 9. Because the values coincide, a
            /// comparison cannot tell an alias from its target, and converting the value to text
            /// may give either name.
            /// </summary>
            Padrao = LAYOUT_TICKET,
            PRODUTO = OrdemServicoView,
            LayoutImpressaoField = PEDIDO,
            EntradaViewField = EntradaView
        }
    }
}
