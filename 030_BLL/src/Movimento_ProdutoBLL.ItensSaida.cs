using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Entity.Models.View.MovimentoProdutoViewModels;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>Members the sales screens (Comercial/SaidaUIs) call on the items.</summary>
    public partial class Movimento_ProdutoBLL
    {
        /// <summary>Writes the item's CFOP and tax situation codes (ICMS, CSOSN, IBS/CBS, IS, PIS, COFINS, ISS, IPI).</summary>
        public static void updateCfopCst(Movimento_Produto item)
        {
            updateFields(item.Ide, db =>
            {
                db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.CFOP)}, {SqlFilter.equalOnlyField(() => db.tbl.ICMS_CST)}, {SqlFilter.equalOnlyField(() => db.tbl.CSOSN)},
                              {SqlFilter.equalOnlyField(() => db.tbl.CstIbsCbs)}, {SqlFilter.equalOnlyField(() => db.tbl.CstIs)}, {SqlFilter.equalOnlyField(() => db.tbl.PIS_CST)},
                              {SqlFilter.equalOnlyField(() => db.tbl.COFINS_CST)}, {SqlFilter.equalOnlyField(() => db.tbl.IssCst)}, {SqlFilter.equalOnlyField(() => db.tbl.IPI_CST)}";
                db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.CFOP), SqlDbType.Int, item.CFOP),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.ICMS_CST), SqlDbType.VarChar, item.ICMS_CST ?? string.Empty),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.CSOSN), SqlDbType.VarChar, item.CSOSN ?? string.Empty),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.CstIbsCbs), SqlDbType.VarChar, item.CstIbsCbs ?? string.Empty),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.CstIs), SqlDbType.VarChar, item.CstIs ?? string.Empty),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.PIS_CST), SqlDbType.VarChar, item.PIS_CST ?? string.Empty),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.COFINS_CST), SqlDbType.VarChar, item.COFINS_CST ?? string.Empty),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.IssCst), SqlDbType.Int, item.IssCst),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.IPI_CST), SqlDbType.VarChar, item.IPI_CST ?? string.Empty)
                };
            });
        }

        /// <summary>Writes the return movement the item went back in (MovimentoDevolvido__Ide).</summary>
        public static void updateMovimentoDevolvidoIde(Movimento_Produto item)
        {
            updateFields(item.Ide, db =>
            {
                db.field = SqlFilter.equalOnlyField(() => db.tbl.MovimentoDevolvido__Ide);
                db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDevolvido__Ide), SqlDbType.UniqueIdentifier, item.MovimentoDevolvido__Ide) };
            });
        }

        /// <summary>The returned items, each with the sequence and date of the return movement it went back in.</summary>
        public static List<MovimentoProdutoDevolvidoViewModel> listProdutoDevolvido(List<Movimento_Produto> itens)
        {
            var devolucoes = itens.Select(i => i.MovimentoDevolvido__Ide).Where(i => i.isNotEmpty()).Distinct().ToDictionary(i => i, i => MovimentoBLL.get(i, 0));
            return itens.Where(i => i.MovimentoDevolvido__Ide.isNotEmpty()).Select(i => new MovimentoProdutoDevolvidoViewModel
            {
                IdeDevolucao = i.MovimentoDevolvido__Ide,
                Sequencia = devolucoes[i.MovimentoDevolvido__Ide].Sequencia,
                NomeProduto = i.Produto.getNome,
                DataDevolucao = devolucoes[i.MovimentoDevolvido__Ide].Data
            }).ToList();
        }

        /// <summary>The items whose product code, barcode or name holds the text (all of them when it is empty).</summary>
        public static List<Movimento_Produto> searchItensMovimentoProdutoByCodigoNome(IEnumerable<Movimento_Produto> itens, string texto)
        {
            return itens.Where(i => texto.isEmpty()
                || i.Produto.getCodigo.IndexOf(texto, StringComparison.OrdinalIgnoreCase) >= 0
                || (i.Produto.Codigo_EAN ?? string.Empty).IndexOf(texto, StringComparison.OrdinalIgnoreCase) >= 0
                || i.Produto.getNome.IndexOf(texto, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
        }

        /// <summary>
        /// Reads the code typed on a sale screen (product code, barcode or serial). A scale label
        /// (13 digits starting with "2", when the screen uses the scale) gives the product and its
        /// quantity or price, and the item is to be added at once; a leading "*" or the manual
        /// quantity setting stops at the quantity (code keeps its "*"); otherwise one unit at the
        /// table's price is to be added at once.
        /// </summary>
        public static Produto lancaItem(Produto selProduto, Saida_Config configTela, TabelaPreco selTabelaPreco, ref string code, ref decimal valor_Final, ref decimal qtde, ref bool addProduto)
        {
            if (code.isEmpty()) return selProduto;
            if (configTela.BalancaUtiliza && code.isCodigoBalanca())
            {
                selProduto = ProdutoBLL.getAllCodigoForMovimento(int.Parse(code.Substring(1, configTela.BalancaDigitos)).ToString());
                if (selProduto.Codigo.isEmpty()) throw new ExceptionFP("Produto não encontrado");
                decimal preco = selProduto.getPrecoTabela(selTabelaPreco, true);
                if (preco == 0) throw new ExceptionFP("Produto sem preço unitário");
                int inicio = configTela.BalancaDigitos + 1;
                int len = code.Length - inicio - 1;
                // Type 0: the label carries the price (two decimals); otherwise the quantity.
                if (configTela.BalancaEtiquetaTipoRetorno == 0)
                {
                    valor_Final = decimal.Round(decimal.Parse(code.Substring(inicio, len).Insert(len - 2, ","), new CultureInfo("pt-BR")), 2, MidpointRounding.AwayFromZero);
                    qtde = valor_Final / preco;
                    if (!selProduto.Fracionado && !qtde.isInteger()) throw new ExceptionFP("Etiqueta com valor decimal para produto inteiro");
                }
                else
                {
                    qtde = decimal.Round(decimal.Parse(code.Substring(inicio, len).Insert(len - selProduto.Qtde_Decimal, ","), new CultureInfo("pt-BR")), selProduto.Qtde_Decimal, MidpointRounding.AwayFromZero);
                    valor_Final = qtde * preco;
                    if (!selProduto.Fracionado && !qtde.isInteger()) throw new ExceptionFP("Etiqueta com quantidade decimal para produto não fracionado");
                }
                addProduto = true;
                return selProduto;
            }
            selProduto = ProdutoBLL.getAllCodigoForMovimento(code.isQtdeModoManual() ? code.Substring(1) : code);
            if (selProduto.Codigo.isEmpty()) throw new ExceptionFP("Produto não encontrado");
            addProduto = !code.isQtdeModoManual() && !configTela.QtdeManual;
            qtde = 1;
            valor_Final = selProduto.getPrecoTabela(selTabelaPreco, true);
            return selProduto;
        }
    }
}
