/*
 * Holds product business rules that sit apart from the main product class: preparing products for
 * a price-adjustment grid, building the summary cards for a product's chart screen, saving or
 * dropping nutrition data, reporting products whose NCM is not valid, listing batch-edit fields,
 * exporting code and name lines to a text file, and looking up an id stored on a related product.
 * The price-adjustment step changes the product it is given before adding it to the caller's list.
 * The export pages through the search query when no list is passed and writes each page to one
 * open file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using Util;
using System.IO;
using System.Data;
using Entity;
using Util.Enumerators;
using Util.Extensions;
using DAL;
using ConstantManager;
using Util.CustomClasses;
using Entity.Parameters;
using Entity.Parameter;
using Entity.Enumerators;
using Entity.Designer;
using Entity.Configs;
using DALCore.Databases.SqlRecords;
using CamposForAlteracaoLoteEnumerator = Entity.Enumerators.ProdutoEnumerators.CamposForAlteracaoLoteEnumerator;

namespace BLL
{
    public partial class ProdutoBLL
    {
        /// <summary>
        /// Fills in the product's price rows so the adjustment grid has one row for each configured
        /// table, then adds the product to the list; a product whose code is already in the list is
        /// skipped untouched.
        /// </summary>
        public static void addListProdutoReajuste(List<Produto> produtosReajustar, Produto prod, ReajustePrecoConfig reajustePrecoConfig)
        {
            if (produtosReajustar.Any(i => i.getCodigo.Equals(prod.Codigo)))
                return;

            foreach (var tabela in reajustePrecoConfig.listTabelasReajustarWithCusto().Where(i => i.isNotEmpty()))
            {
                if (tabela.Equals(Guid.Empty))
                    continue;

                // Tables the product already has a price for keep their stored row; only missing
                // tables get a blank row linked to the product.
                if (prod.Precos.Any(i => i.TabelaPreco__Ide.Equals(tabela)))
                    continue;

                var tabelaPreco = TabelaPrecoBLL.get(tabela);

                prod.Precos.Add(new ProdutoPreco
                {
                    TabelaPreco = tabelaPreco,
                    Produto__Codigo = prod.Codigo,
                    Produto__Ide = prod.Ide
                });

            }
            // Falls back to a blank ProdutoPreco when the logged-in defaults name a table the
            // product has no row for, so later reads of Custo.Preco do not hit null.
            prod.Custo = prod.Precos.Where(i => i.TabelaPreco__Ide.Equals(Entity.Login.get.TabelaPrecoCustoPadrao__Ide)).FirstOrDefault() ?? new ProdutoPreco();
            prod.CustoMedio = prod.Precos.Where(i => i.TabelaPreco__Ide.Equals(Entity.Login.get.TabelaPrecoCustoMedioPadrao__Ide)).FirstOrDefault() ?? new ProdutoPreco();

            // Runs after Custo is set so every row, blank ones included, starts with the new price
            // equal to the current one and the current cost as replacement cost.
            foreach (var preco in prod.Precos)
            {
                preco.PrecoNovo = preco.Preco;
                preco.CustoReposicao = prod.Custo.Preco;
                preco.MargemAnterior = preco.Margem;
            }

            // The six grid columns map to the tables chosen in the config; an unset or unmatched
            // table gives a blank row rather than null.
            prod.Produto_Preco1 = prod.Precos.Where(i => i.TabelaPreco__Ide.Equals(reajustePrecoConfig.Tabela1)).FirstOrDefault() ?? new ProdutoPreco();
            prod.Produto_Preco2 = prod.Precos.Where(i => i.TabelaPreco__Ide.Equals(reajustePrecoConfig.Tabela2)).FirstOrDefault() ?? new ProdutoPreco();
            prod.Produto_Preco3 = prod.Precos.Where(i => i.TabelaPreco__Ide.Equals(reajustePrecoConfig.Tabela3)).FirstOrDefault() ?? new ProdutoPreco();
            prod.Produto_Preco4 = prod.Precos.Where(i => i.TabelaPreco__Ide.Equals(reajustePrecoConfig.Tabela4)).FirstOrDefault() ?? new ProdutoPreco();
            prod.Produto_Preco5 = prod.Precos.Where(i => i.TabelaPreco__Ide.Equals(reajustePrecoConfig.Tabela5)).FirstOrDefault() ?? new ProdutoPreco();
            prod.Produto_Preco6 = prod.Precos.Where(i => i.TabelaPreco__Ide.Equals(reajustePrecoConfig.Tabela6)).FirstOrDefault() ?? new ProdutoPreco();

            produtosReajustar.Add(prod);

        }

        /// <summary>
        /// Builds four cards: days since the last purchase and last sale, the sales total, and a
        /// position that is one more than the count of items selling more than this product.
        /// </summary>
        public static List<Entity.Designer.InicioCardView> cardGraficoProduto(string produtoCodigo)
        {
            var cardGraficoProduto = new List<Entity.Designer.InicioCardView>();

            cardGraficoProduto.Add(new Entity.Designer.InicioCardView() { TipoCardView = Entity.Designer.InicioCardView.TIPO_CARD.Ultima_Compra.toInt(), Value = getultimaDataByTipoOperacao(produtoCodigo, Operacao.TIPO.COMPRA) });
            cardGraficoProduto.Add(new Entity.Designer.InicioCardView() { TipoCardView = Entity.Designer.InicioCardView.TIPO_CARD.Ultima_Venda.toInt(), Value = getultimaDataByTipoOperacao(produtoCodigo, Operacao.TIPO.VENDA) });
            var ticketMedio = Movimento_ProdutoBLL.getTotalMovItemByTipoOperacao(produtoCodigo, Operacao.TIPO.VENDA);
            cardGraficoProduto.Add(new Entity.Designer.InicioCardView() { TipoCardView = Entity.Designer.InicioCardView.TIPO_CARD.Ticket_Medio.toInt(),  Value = ticketMedio.ToString("n2") });
            // Example: if three items have a sales total above this product's, the card shows 4.
            cardGraficoProduto.Add(new Entity.Designer.InicioCardView() { TipoCardView = Entity.Designer.InicioCardView.TIPO_CARD.Posicao.toInt(), Value = (Movimento_ProdutoBLL.countTotalItensMaioresVenda(produtoCodigo ,ticketMedio) + 1).ToString("n0") });

            return cardGraficoProduto;
        }

        /// <summary>
        /// Turns the last effective purchase or sale date into an elapsed-time text in whole units.
        /// Example: 400 days gives "+1 anos", 70 days gives "+2 meses", 5 days gives "+5 dias". A
        /// future date gives a negative span and falls through to "N/A".
        /// </summary>
        public static string getultimaDataByTipoOperacao(string produtoCodigo, Operacao.TIPO tipoOperacao)
        {
            var dataUltimaVendaCompra = Movimento_ProdutoBLL.getDataEfetivacaoUltimoMovimentoByTipoOperacao(produtoCodigo, tipoOperacao);
            var diferencaEntreDatas = DateTime.Now.Date - dataUltimaVendaCompra.Date;
            // The default date means no movement was found, so it is checked before the span is
            // used.
            if (dataUltimaVendaCompra.isDefaultDate())
                return "sem registro";
            else
            if (diferencaEntreDatas.TotalDays > 365)
                return "+" + (diferencaEntreDatas.TotalDays / 365).ToString("n0") + " anos";
            else if (diferencaEntreDatas.TotalDays > 30)
                return "+" + (diferencaEntreDatas.TotalDays / 30).ToString("n0") + " meses";
            else if (diferencaEntreDatas.TotalDays > 0)
                return "+" + (diferencaEntreDatas.TotalDays).ToString("n0") + " dias";
            else if (diferencaEntreDatas.TotalDays == 0)
                return "hoje";

            return "N/A";
        }

        /// <summary>
        /// Saves the nutrition record when it holds any data. When it is emptied but already has an
        /// id, the record is deleted and the product's link to it is cleared. With no data and no
        /// id, nothing happens.
        /// </summary>
        public static void saveInformacaoNutricional(Produto produto)
        {
            if( produto.InformacaoNutricional.hasAnyInfo())
            {
                produto.InformacaoNutricional.Status = Registro.Status.ATIVO.toInt();
                InformacaoNutricionalBLL.save( produto.InformacaoNutricional);
            }
            else if( produto.InformacaoNutricional.Ide.isNotEmpty()  )
            {
                InformacaoNutricionalBLL.del(produto.InformacaoNutricional);
                produto.InformacaoNutricional__Ide = Guid.Empty;
            }

        }

        /// <summary>
        /// Lists products that are not deleted and whose NCM code matches no NCM row that is still
        /// in force. A row is in force when its end date is on or after the report date, or when it
        /// holds the default date that stands for no end.
        /// </summary>
        public static List<Produto> listByNcmInvalido(Entity.Parameters.Reports.Estoque.RelEstoqueNcmInvalidoParameter parameter)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.where = SqlField.tableAndField<int>(() => db.tbl.NCM) + @" NOT IN
                (SELECT " + SqlField.tableAndField<int>(() => db.tbl.NcmDR.Codigo) + @" 
                 FROM " + db.tbl.NcmDR.TABLE_ALIAS + @" 
                 WHERE " + SqlFilter.greaterEqual<int>(() => db.tbl.NcmDR.FimVigencia) + " OR " + SqlFilter.equal<int>(() => db.tbl.NcmDR.FimVigencia, null, "DataVazia") + @") AND
                 " + SqlFilter.notEqual<int>(() => db.tbl.Status, null);

            // The second parameter binds the default date to the "DataVazia" name so the same
            // end-date column can be compared twice in one query.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.NcmDR.FimVigencia), SqlDbType.DateTime, parameter.NcmFimVigencia),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.NcmDR.FimVigencia, null, "DataVazia"), SqlDbType.DateTime, Tool.getDefaultDateTime()),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt())
            };

            // Orders by the sort code when the report asks for code order, otherwise by name.
            db.orderby = parameter.OrderByNCMInvalido.Equals(Entity.Parameters.Reports.Estoque.RelEstoqueNcmInvalidoParameter.ORDEM_REL_PRODUTO_NCM_INVALIDO.CODIGO) ? SqlOrderBy.ascending<int>(() => db.tbl.Codigo_Ordenacao)
                                                                                                                                                                    : SqlOrderBy.ascending<int>(() => db.tbl.Nome);

            return db.listOrderBy();
        }
        /// <summary>
        /// The fields the batch edit screen offers: "none" (the screen starts on it and refuses to
        /// save with it) and each field updateCamposEmLote writes. The obsolete CEST field is left
        /// out, NCM writes the CEST with it. The product list does not change the offer.
        /// </summary>
        public static ItemCombobox[] fillGridAlteracaoLote(List<Produto> produtos)
        {
            // Distinct removes repeats in case two enum names share one value.
            var fields = Enum.GetValues(typeof(CamposForAlteracaoLoteEnumerator)).Cast<CamposForAlteracaoLoteEnumerator>()
                             .Distinct()
                             .Where(i => !i.Equals(CamposForAlteracaoLoteEnumerator.None) && !i.Equals(CamposForAlteracaoLoteEnumerator.Cest))
                             .Select(i => i.getItemFromEnum())
                             .ToList();
            // Putting "none" at the front lets the sort below keep it first.
            fields.Insert(0, CamposForAlteracaoLoteEnumerator.None.getItemFromEnum());
            // Options are shown sorted by their display text ("none" first), not in the order
            // they are declared.
            return fields.Take(1).Concat(fields.Skip(1).OrderBy(i => i.Text)).ToArray();
        }


        public static void removerFoto(List<Entity.Foto> fotos, Entity.Foto fotoParaRemover)
        {
            Entity.Foto.removerFotoLista(fotos, fotoParaRemover);
        }

        /// <summary>
        /// Creates or overwrites the file at caminhoPasta. With an empty list it queries pages of
        /// 1000 from offset 0, 1000, 2000 and so on, stopping at the first page with fewer than
        /// 1000 rows. Example: 2500 matching products are read in three queries, the last returning
        /// 500. The finally block closes the file even when a query or write fails.
        /// </summary>
        public static void exportListProdutoToTxt(string busca, string orderFields, List<LayoutImpressaoField> produto_Search_Config, List<FieldsForSearch> listFields,
               SuperBuscaProdutoParameter superBuscaProdutoParameter, List<Produto> listProdutos, string caminhoPasta)
        {
            StreamWriter file = new StreamWriter(new FileStream(caminhoPasta, FileMode.Create, FileAccess.ReadWrite), Encoding.Default);
            try
            {

            var tamanhoLote = 1000;

            if (!listProdutos.Any())
            {
                int count = 0;
                while (true)
                {
                    listProdutos = listForExportTxt(busca, orderFields, (count * 1000), tamanhoLote, produto_Search_Config, listFields, superBuscaProdutoParameter);
                    gravaProdutosToTxt(listProdutos, file, tamanhoLote);
                    if (listProdutos.Count < 1000)
                    {
                        break;
                    }
                    count++;
                }
            }
            else
                gravaProdutosToTxt(listProdutos, file, listProdutos.Count);
            }
            finally
            {
                file.Close();
            }
        }

        /// <summary>
        /// Writes one "code|name" line per product in list order and shows a progress message; the
        /// counter starts at 1 on each call, and totalProdutos is only used in that message.
        /// </summary>
        public static void gravaProdutosToTxt(List<Produto> listProdutos, StreamWriter file, int totalProdutos)
        {
            var posicaoColunaDelimtadora = '|';

            int contador = 1;

            foreach (var produto in listProdutos)
            {
                CommonVr.setSplashScreenState(string.Format("Exportando produto {0} de {1}: {2}", contador, totalProdutos, produto.getCodigo_PadraoFilial));
                file.WriteLine(string.Format("{0}{1}{2}", produto.getCodigo_PadraoFilial, posicaoColunaDelimtadora, produto.getNome));
                contador++;
            }
        }

        /// <summary>
        /// Joins the product table to the variation table where the product is the variant, filters
        /// by the given child product, and returns the stored IdNuvemShop value of that joined
        /// product as a long.
        /// </summary>
        public static long getIdPaiNuvemShopByProdutoIde(Guid ideProdutoFilho)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.field = SqlField.onlyField<int>(() => db.tbl.IdNuvemShop) ?? "";
            db.where = SqlFilter.equal<int>(() => db.tbl.ProdutoVariacaoDR.ProdutoFilho__Ide) ?? "";
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.InnerJoin, db.tbl.ProdutoVariacaoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ProdutoVariacaoDR.ProdutoVariante__Ide, db.tbl.TABLE_ALIAS) ?? "";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.ProdutoVariacaoDR.ProdutoFilho__Ide), SqlDbType.UniqueIdentifier, ideProdutoFilho) };
            return db.execScalarLongJoin();
        }
    }
}
