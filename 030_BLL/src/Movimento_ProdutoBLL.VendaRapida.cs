using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Util.Extensions;

namespace BLL
{
    /// <summary>Members the PDV's quick-sale screen (Venda_RapidaUI) calls.</summary>
    public partial class Movimento_ProdutoBLL
    {
        /// <summary>
        /// Regenerates the input lines (INDUSTRIA, related to the item) from the item's
        /// composition, each of its input's quantity (per unit of the item, as the NF-e split,
        /// ProdutosForNFe, reads them) at its share of the item's total when the composition is
        /// split (the cents left on the largest), else at its table price, at the branch whose
        /// stock the posting takes it from: the former ones
        /// become INDUSTRIA_CANCELADO; without prodSemEstoque an input short of what the line
        /// takes with that composition (where the posting takes it) is refused first, as addItem
        /// refuses a sold product. A new composition given
        /// (the sale's "Alterar composição") becomes the item's once so accepted.
        /// </summary>
        public static void genMovimentoProdutosByInsumos(Movimento movimento, Movimento_Produto item, bool prodSemEstoque, ProdutoComposicao composicao = null)
        {
            composicao = composicao ?? item.Composicao;
            if (!prodSemEstoque)
                MovimentoBLL.checkEstoque(movimento, new Movimento_Produto { Produto = item.Produto, Qtde = item.Qtde, Composicao = composicao, FilialEfetivaEstoque = item.FilialEfetivaEstoque });
            item.Composicao = composicao;
            foreach (var anterior in item.getInsumos(movimento))
                anterior.Tipo = Movimento_Produto.TIPO.INDUSTRIA_CANCELADO.toStringDescription();
            if (item.Composicao == null) return;
            var filialLinha = item.FilialEfetivaEstoque.isNotZero() ? item.FilialEfetivaEstoque : movimento.Filial__Codigo;
            foreach (var insumo in item.Composicao.InsumosAtivos)
                MovimentoBLL.addItem(movimento, new Movimento_Produto
                {
                    Ide = Guid.NewGuid(),
                    Tipo = Movimento_Produto.TIPO.INDUSTRIA.toStringDescription(),
                    Movimento__Ide = movimento.Ide,
                    Produto = insumo.Produto,
                    Qtde = insumo.Qtde,
                    Valor_Unit = ProdutoComposicaoBLL.calcularValorUnitInsumoPercentualOuTabelaPreco(insumo, item, item.Tabela_Preco),
                    Vendedor = item.Vendedor,
                    Tabela_Preco = item.Tabela_Preco,
                    Relacionado__Ide = item.Ide,
                    // The branch whose stock the posting takes it from (Estoque_AtualBLL.ajustarEstoqueInsumosByComposicao).
                    FilialEfetivaEstoque = Estoque_AtualBLL.getEstoque__FilialEfetivaEstoque(filialLinha, insumo.Produto) is int efetiva && efetiva.isGreaterThanZero() ? efetiva : filialLinha,
                    Data_Lancamento = DateTime.Now
                }, Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription(), addItemNaoPermitido: true);
            ProdutoComposicaoBLL.recalculaDiferencaPrecoInsumos(item, movimento);
        }

        /// <summary>
        /// The item's input lines made again (genMovimentoProdutosByInsumos) when it has any: after
        /// its quantity or total changed.
        /// </summary>
        public static void regeraInsumos(Movimento movimento, Movimento_Produto item)
        {
            if (item.getInsumos(movimento).Any()) genMovimentoProdutosByInsumos(movimento, item, true);
        }

        /// <summary>Writes only the item's kitchen-print marks (when and by whom).</summary>
        public static void saveLight(Movimento_Produto item)
        {
            var db = new Movimento_ProdutoDAL();
            db.field = $"{SqlFilter.equalOnlyField(() => db.tbl.Impressao_Data)}, {SqlFilter.equalOnlyField(() => db.tbl.Impressao_Por)}";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Impressao_Data), SqlDbType.DateTime, item.Impressao_Data),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Impressao_Por), SqlDbType.Int, item.Impressao_Por),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, item.Ide)
            };
            db.updateField();
        }

        /// <summary>
        /// The user chose not to print the kitchen ticket: the items not yet printed are marked
        /// as printed now by the logged user, so the question is not asked again.
        /// </summary>
        public static void atualizaImpressaoDataAposSelecaoNaoDesejaImprimirTicketCozinha(List<Movimento_Produto> itens)
        {
            foreach (var item in itens.Where(i => i.Impressao_Data.isDefaultDate()))
            {
                item.Impressao_Data = DateTime.Now;
                item.Impressao_Por = Login.get.User.Codigo;
                saveLight(item);
            }
        }
    }
}
