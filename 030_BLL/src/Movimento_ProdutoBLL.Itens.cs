using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using ApiGalnoVia.ViewModel;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util;
using Util.Collections;
using Util.Enumerators;
using Util.Exceptions;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The items of a movement (Movimento_Produto): reading them with their product, their
    /// amounts and discounts, add-ons, combos and kits hung on a main item, and the stock marks
    /// written when the movement is posted.
    /// </summary>
    public partial class Movimento_ProdutoBLL
    {
        #region Leitura

        /// <summary>The lines with their product, its sale unit (the NF-e's uCom, the DANFE's UN) and its print area (the ticket's item field).</summary>
        private static Movimento_ProdutoDAL createDalJoinProduto()
        {
            var db = new Movimento_ProdutoDAL();
            db.select = $"{db.tbl.selectJoinProduto()}, {db.tbl.ProdutoDR.Unidade_VendaDR.allFields()}, {db.tbl.ProdutoDR.Area_ImpressaoDR.allFields()}";
            db.join = $"{db.tbl.joinProduto()} {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.Unidade_VendaDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Unidade_Venda__Ide, () => db.tbl.ProdutoDR.Unidade_VendaDR.Ide, tabelaAliasFrom: "")}" +
                $" {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.Area_ImpressaoDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Area_Impressao__Ide, () => db.tbl.ProdutoDR.Area_ImpressaoDR.Ide, tabelaAliasFrom: "")}";
            return db;
        }

        private static List<Movimento_Produto> listJoinProduto(Movimento_ProdutoDAL db)
        {
            return db.listJoin<Movimento_Produto>(dr => { db.tbl.buildIndexJoinProduto(dr); db.tbl.ProdutoDR.Unidade_VendaDR.buildIndex(dr); db.tbl.ProdutoDR.Area_ImpressaoDR.buildIndex(dr); }, dr =>
            {
                var item = db.tbl.fillJoinProduto(dr);
                item.Produto.Unidade = db.tbl.ProdutoDR.Unidade_VendaDR.fill(dr);
                item.Produto.Area_Impressao = db.tbl.ProdutoDR.Area_ImpressaoDR.fill(dr);
                return item;
            });
        }

        public static Movimento_Produto get(Guid ide)
        {
            var db = createDalJoinProduto();
            db.where = SqlFilter.equal(() => db.tbl.Ide);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide) };
            return listJoinProduto(db).FirstOrDefault() ?? new Movimento_Produto();
        }

        /// <summary>
        /// The items of a movement that are not deleted, in line order, each with its add-ons,
        /// combos and kit parts hung on the item they belong to.
        /// </summary>
        public static List<Movimento_Produto> listJoinCompleto(Guid ideMovimento)
        {
            return listByMovimentos(new List<Guid> { ideMovimento });
        }

        private static List<Movimento_Produto> listByMovimentos(List<Guid> idesMovimento)
        {
            if (!idesMovimento.Any()) return new List<Movimento_Produto>();

            var db = createDalJoinProduto();
            db.where = $"{SqlFilter.inForGuid(() => db.tbl.Movimento__Ide, idesMovimento)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()) };
            var list = listJoinProduto(db).OrderBy(i => i.Linha).ToList();
            // The line names its sellers, its price table and its product's registers by their key alone.
            var vendedores = list.Select(i => i.Vendedor__Ide).Where(i => i.isNotEmpty()).Distinct().Select(FuncionarioBLL.get).ToList();
            var vendedores2 = FuncionarioBLL.listVendedorForComissao(list.Select(i => i.Vendedor2__Ide).Where(i => i.isNotEmpty()).ToList());
            var tabelas = TabelaPrecoBLL.listTabelaPrecoByIdes(list.Select(i => i.Tabela_Preco__Ide).Where(i => i.isNotEmpty()).Distinct());
            foreach (var item in list)
            {
                item.Vendedor = vendedores.FirstOrDefault(i => i.Ide.isNotEmpty() && i.Ide.Equals(item.Vendedor__Ide)) ?? item.Vendedor;
                item.Vendedor2 = vendedores2.FirstOrDefault(i => i.Ide.Equals(item.Vendedor2__Ide)) ?? item.Vendedor2;
                item.Tabela_Preco = tabelas.FirstOrDefault(i => i.Ide.Equals(item.Tabela_Preco__Ide)) ?? item.Tabela_Preco;
            }
            ProdutoBLL.fillList(list.Select(i => i.Produto).ToList());
            // The commission bands, which a recomputed line of the variable kind rates by.
            var comissoes = Produto_ComissaoBLL.listByIdesProduto(list.Select(i => i.Produto.Ide).Distinct().ToList());
            list.ForEach(i => i.Produto.Comissoes = comissoes.Where(c => c.Produto__Ide.Equals(i.Produto.Ide)).ToList());
            // A manufactured line posts from its composition, which the line's row does not hold.
            list.Where(i => i.Produto.Fabricado).ToList().ForEach(i => i.Composicao = getComposicaoVendida(i, list));
            fillRelacionados(list);
            return list;
        }

        /// <summary>
        /// The line's composition as it was sold: its product's, whose inputs are the line's input
        /// lines (INDUSTRIA, related to it) when it has any (a composition split or changed at the
        /// sale), each at its share of the line's total.
        /// </summary>
        internal static ProdutoComposicao getComposicaoVendida(Movimento_Produto item, List<Movimento_Produto> linhas)
        {
            var composicao = ProdutoComposicaoBLL.getByProdutoToLight(item.Produto.Ide);
            var insumos = linhas.Where(i => i.isIndustria() && i.Relacionado__Ide.Equals(item.Ide)).ToList();
            if (insumos.Any())
                composicao.Insumos = insumos.Select((i, n) => new ProdutoInsumo { Produto = i.Produto, Qtde = i.Qtde, Linha = n + 1, Tipo = ProdutoInsumo.TIPO.INSUMO.toInt(),
                    PrecoPercentual = i.Valor_Total.calcPercByValor(item.Valor_Total) }).ToList();
            return composicao;
        }

        /// <summary>Hangs each add-on, combo and kit part on the item it relates to.</summary>
        private static void fillRelacionados(List<Movimento_Produto> list)
        {
            foreach (var item in list)
            {
                var filhos = list.Where(i => i.Relacionado__Ide.isNotEmpty() && i.Relacionado__Ide.Equals(item.Ide)).ToList();
                item.Adicionais = filhos.Where(i => isTipo(i, Movimento_Produto.TIPO.ADICIONAL, Movimento_Produto.TIPO.ADICIONAL_CANCELADO, Movimento_Produto.TIPO.ADICIONAL_MOVIDO)).ToList();
                item.Combinacoes = filhos.Where(i => isTipo(i, Movimento_Produto.TIPO.COMBINADO, Movimento_Produto.TIPO.COMBINADO_CANCELADO, Movimento_Produto.TIPO.COMBINADO_MOVIDO)).ToList();
                item.ItensKit = filhos.Where(i => isTipo(i, Movimento_Produto.TIPO.KIT, Movimento_Produto.TIPO.KIT_CANCELADO, Movimento_Produto.TIPO.KIT_MOVIDO)).ToList();
            }
        }

        private static bool isTipo(Movimento_Produto item, params Movimento_Produto.TIPO[] tipos) => tipos.Any(t => item.Tipo.Equals(t.toStringDescription()));

        public static void fillMovimentoProdutoInMovimento(List<Movimento> list)
        {
            var produtos = listByMovimentos(list.Select(i => i.Ide).ToList());
            foreach (var movimento in list)
                movimento.Produtos = produtos.Where(i => i.Movimento__Ide.Equals(movimento.Ide)).OrderBy(i => i.Linha).ToList();
        }

        /// <summary>The item of the movement with its add-ons, combos and kit parts, or an error when it is not there (deleted or another movement's).</summary>
        public static Movimento_Produto getAndValidMovimentoProduto(Guid ide, Guid ideMovimento)
        {
            var item = get(ide);
            if (item.Ide.isEmpty() || item.Movimento__Ide.isNotEquals(ideMovimento) || item.Status.Equals(Registro.Status.Apagado.toInt()))
                throw new ExceptionFP("Item não encontrado no movimento.");
            return listJoinCompleto(ideMovimento).First(i => i.Ide.Equals(ide));
        }

        /// <summary>The item with its add-ons, combos and kit parts.</summary>
        public static Movimento_Produto getWithListAdicionaisECombinados(Guid ide, Guid ideMovimento) => getAndValidMovimentoProduto(ide, ideMovimento);

        /// <summary>
        /// The lines of a stock count (not deleted nor removed) with product and grade; with a
        /// price table, each product's price in it (Produto.Preco1).
        /// </summary>
        public static List<Movimento_Produto> listByMovimentoForContagem(Guid ideMovimento, Guid tabelaPreco = default(Guid))
        {
            var db = new Movimento_ProdutoDAL();
            bool needsPreco = tabelaPreco.isNotEmpty();
            db.select = db.tbl.selectJoinProdutoAndGrade();
            db.join = db.tbl.joinProdutoAndGrade();
            if (needsPreco)
            {
                db.select += $", {SqlField.get(() => db.tbl.ProdutoDR.ProdutoPrecoDR.Preco)}";
                db.join += $" {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.ProdutoPrecoDR.TABLE_ALIAS, () => db.tbl.ProdutoDR.Ide, () => db.tbl.ProdutoDR.ProdutoPrecoDR.Produto__Ide)} AND {SqlFilter.equal(() => db.tbl.ProdutoDR.ProdutoPrecoDR.TabelaPreco__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.ProdutoPrecoDR.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, tabelaPreco));
            }
            db.where = $"{SqlFilter.equal(() => db.tbl.Movimento__Ide)} AND {SqlFilter.notEqual(() => db.tbl.Status)} AND {SqlFilter.notEqual(() => db.tbl.Tipo)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, ideMovimento));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.CANCELAMENTO_ITEM.toStringDescription()));
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Linha);
            db.skip = 0;
            db.take = int.MaxValue;
            return db.listByMovimentoForContagem(needsPreco);
        }

        public static List<Movimento_Produto> listMovimentoProdutoByIdes(IEnumerable<Guid> ides)
        {
            var list = ides.ToList();
            if (!list.Any()) return new List<Movimento_Produto>();
            var db = createDalJoinProduto();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, list);
            return listJoinProduto(db);
        }

        /// <summary>The items (with product) whose stock marks are still to be applied on the Bridge server.</summary>
        public static List<Movimento_Produto> listMovimentoProdutoByIdesForBridge(List<Guid> ides) => listMovimentoProdutoByIdes(ides);

        /// <summary>The items of the movements a delivery route (romaneio) carries.</summary>
        public static List<Movimento_Produto> listMovimentoProdutoByRomaneioIde(Guid romaneioIde)
        {
            var db = new Movimento_ProdutoDAL();
            db.select = db.tbl.selectJoinProduto();
            db.join = $"{db.tbl.joinProduto()} {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide)}";
            db.where = $"{SqlFilter.equal(() => db.tbl.MovimentoDR.Romaneio__Ide)} AND {SqlFilter.notEqual(() => db.tbl.Status)} AND {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND {SqlFilter.inForString(() => db.tbl.Tipo, Movimento_Produto.getTipoEntradaSaida())}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Romaneio__Ide), SqlDbType.UniqueIdentifier, romaneioIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.listJoinToExpedicaoRomaneio();
        }

        /// <summary>A page (skip, take) of the product's purchase lines, the latest first.</summary>
        public static List<Movimento_Produto> listUltimasComprasEntradas(Guid produtoIde, int skip, int take)
        {
            var db = new Movimento_ProdutoDAL();
            db.select = db.tbl.allFields();
            db.join = $"{db.tbl.TABLE_ALIAS} {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide)} {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.OperacaoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Operacao__Codigo, () => db.tbl.MovimentoDR.OperacaoDR.Codigo)}";
            db.where = $"{SqlFilter.equal(() => db.tbl.Produto__Ide)} AND {SqlFilter.equal(() => db.tbl.Tipo)} AND {SqlFilter.equal(() => db.tbl.Efetivado_Estoque)} AND {SqlFilter.notEqual(() => db.tbl.Status)} AND {SqlFilter.equal(() => db.tbl.MovimentoDR.OperacaoDR.Tipo)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.OperacaoDR.Tipo), SqlDbType.VarChar, Operacao.TIPO.COMPRA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.ENTRADA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado_Estoque), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            db.orderby = SqlOrderBy.descending(() => db.tbl.Efetivado_Estoque_Data);
            db.skip = skip;
            db.take = take;
            return db.listUltimasCompras();
        }

        /// <summary>The posted (not reversed) purchase and sale quantities of the products in the period (its end day whole), by branch and operation.</summary>
        public static List<MovimentoPedidoCompraVendaWrapper> listByCodigoProduto(List<Guid> idesProduto, DateRangeVr dateRange)
        {
            var db = new Movimento_ProdutoDAL();
            db.select = $@"{SqlField.get(() => db.tbl.MovimentoDR.Filial__Codigo)}, {SqlField.get(() => db.tbl.MovimentoDR.Efetivado_Data)},
                           {SqlField.get(() => db.tbl.MovimentoDR.Tipo_Operacao)}, {SqlField.get(() => db.tbl.Produto__Ide)},
                           SUM({SqlField.tableAndField(() => db.tbl.Qtde)}) AS {SqlField.asTableAndField(() => db.tbl.Qtde)}";
            db.join = $"{db.tbl.TABLE_ALIAS} {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide)}";
            db.where = $@"{SqlFilter.inForGuid(() => db.tbl.Produto__Ide, idesProduto)} AND {SqlFilter.between(() => db.tbl.MovimentoDR.Efetivado_Data)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)} AND {SqlFilter.notEqual(() => db.tbl.Status)} AND {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND
                          {SqlFilter.inForString(() => db.tbl.Tipo, Movimento_Produto.getTipoEntradaSaida())}";
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.MovimentoDR.Filial__Codigo)}, {SqlField.tableAndField(() => db.tbl.MovimentoDR.Efetivado_Data)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoDR.Tipo_Operacao)}, {SqlField.tableAndField(() => db.tbl.Produto__Ide)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado_Data, "IN"), SqlDbType.DateTime, dateRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado_Data, "FN"), SqlDbType.DateTime, dateRange.EndDate.endOfDay()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.listByCodigoProdutoJoinMovimento();
        }

        #endregion

        #region Consultas de existência e totais

        private static bool hasAny(Movimento_ProdutoDAL db)
        {
            db.field = "COUNT(1)";
            db.where += $" AND {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()));
            return db.execScalarDecimal() > 0;
        }

        public static int countByGrade(string codigoGrade)
        {
            var db = new Movimento_ProdutoDAL();
            db.field = "COUNT(1)";
            db.where = $"{SqlFilter.equal(() => db.tbl.Produto__Codigo_Grade)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Codigo_Grade), SqlDbType.VarChar, codigoGrade),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return (int)db.execScalarDecimal();
        }

        public static bool hasAnyByProduto__Codigo(string codigo)
        {
            var db = new Movimento_ProdutoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Produto__Codigo);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Codigo), SqlDbType.VarChar, codigo) };
            return hasAny(db);
        }

        public static bool hasAnyByProduto__Ide(Guid ideProduto)
        {
            var db = new Movimento_ProdutoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Produto__Ide);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, ideProduto) };
            return hasAny(db);
        }

        public static bool valExisteMovProdutoByTabelaPreco(Guid tabelaIde)
        {
            var db = new Movimento_ProdutoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Tabela_Preco__Ide);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tabela_Preco__Ide), SqlDbType.UniqueIdentifier, tabelaIde) };
            return hasAny(db);
        }

        public static bool verifAnyByMotivoCancelamento(Guid ideMotivo)
        {
            var db = new Movimento_ProdutoDAL();
            db.where = SqlFilter.equal(() => db.tbl.MotivoCancelamento__Ide);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.MotivoCancelamento__Ide), SqlDbType.UniqueIdentifier, ideMotivo) };
            return hasAny(db);
        }

        /// <summary>True when any of the lines is deleted or no longer a live entry/exit line (cancelled, moved).</summary>
        public static bool valExisteMovProdutosExcluidoOuCancelado(List<Guid> idesMovimentoProduto)
        {
            if (!idesMovimentoProduto.Any()) return false;
            var atuais = listMovimentoProdutoByIdes(idesMovimentoProduto);
            var tiposAtivos = Movimento_Produto.getTipoEntradaSaida();
            return idesMovimentoProduto.Distinct().Any(ide => !atuais.Any(i => i.Ide.Equals(ide) && i.Status != Registro.Status.Apagado.toInt() && tiposAtivos.Contains(i.Tipo)));
        }

        private static Movimento_ProdutoDAL createDalPorOperacao(string produtoCodigo, Operacao.TIPO tipoOperacao)
        {
            var db = new Movimento_ProdutoDAL();
            db.join = $"{db.tbl.TABLE_ALIAS} {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide)}";
            db.where = $@"{SqlFilter.equal(() => db.tbl.Produto__Codigo)} AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo_Operacao)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)} AND {SqlFilter.notEqual(() => db.tbl.Status)} AND {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND
                          {SqlFilter.inForString(() => db.tbl.Tipo, Movimento_Produto.getTipoEntradaSaida())}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Codigo), SqlDbType.VarChar, produtoCodigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo_Operacao), SqlDbType.VarChar, tipoOperacao.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db;
        }

        /// <summary>The posting date of the last posted movement of this operation type that has the product (default date when none).</summary>
        public static DateTime getDataEfetivacaoUltimoMovimentoByTipoOperacao(string produtoCodigo, Operacao.TIPO tipoOperacao)
        {
            var db = createDalPorOperacao(produtoCodigo, tipoOperacao);
            db.field = SqlField.tableAndField(() => db.tbl.MovimentoDR.Efetivado_Data);
            return db.getLastDateTimeJoin();
        }

        /// <summary>The average amount of the product per posted movement of this operation type (its average ticket).</summary>
        public static decimal getTotalMovItemByTipoOperacao(string produtoCodigo, Operacao.TIPO tipoOperacao)
        {
            var db = createDalPorOperacao(produtoCodigo, tipoOperacao);
            db.field = $"SUM({SqlField.tableAndField(() => db.tbl.Valor_Final)}) / NULLIF(COUNT(DISTINCT {SqlField.tableAndField(() => db.tbl.Movimento__Ide)}), 0)";
            return db.execScalarDecimalJoin();
        }

        /// <summary>How many products sell, on average per sale, more than this average ticket.</summary>
        public static int countTotalItensMaioresVenda(string produtoCodigo, decimal ticketMedio)
        {
            var db = new Movimento_ProdutoDAL();
            string join = $"{db.tbl.TABLE_ALIAS} {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide)}";
            db.field = "COUNT(1)";
            db.join = $@"(SELECT {SqlField.tableAndField(() => db.tbl.Produto__Codigo)} AS codigo
                          FROM {join}
                          WHERE {SqlFilter.notEqual(() => db.tbl.Produto__Codigo)} AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo_Operacao)} AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)} AND
                                {SqlFilter.notEqual(() => db.tbl.Status)} AND {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND {SqlFilter.inForString(() => db.tbl.Tipo, Movimento_Produto.getTipoEntradaSaida())}
                          GROUP BY {SqlField.tableAndField(() => db.tbl.Produto__Codigo)}
                          HAVING SUM({SqlField.tableAndField(() => db.tbl.Valor_Final)}) / NULLIF(COUNT(DISTINCT {SqlField.tableAndField(() => db.tbl.Movimento__Ide)}), 0) > @ticketMedio) t";
            db.where = "1 = 1";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Codigo), SqlDbType.VarChar, produtoCodigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo_Operacao), SqlDbType.VarChar, Operacao.TIPO.Venda.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create("@ticketMedio", SqlDbType.Decimal, ticketMedio)
            };
            return (int)db.execScalarDecimalJoin();
        }

        /// <summary>
        /// The highest number of the movement's entry and exit lines (not deleted unless
        /// apenasAtivos is false; the screens number them 1..n, recalculeLinhas_Produtos): of those
        /// it holds, or of those saved on it when it holds none (a count reopened from its search).
        /// </summary>
        public static int getTotalLinhas(Movimento movimento, bool apenasAtivos = true)
        {
            var itens = movimento.ProdutosOnlyEntradaSaida.Where(i => !apenasAtivos || i.Status != Registro.Status.Apagado.toInt()).ToList();
            if (movimento.Produtos.isNotEmpty() || movimento.Ide.isEmpty()) return itens.Any() ? itens.Max(i => i.Linha) : 0;
            var db = new Movimento_ProdutoDAL();
            db.field = $"MAX({SqlField.tableAndField(() => db.tbl.Linha)})";
            db.where = $"{SqlFilter.equal(() => db.tbl.Movimento__Ide)} AND {SqlFilter.notEqual(() => db.tbl.Status)} AND ({SqlFilter.equal(() => db.tbl.Tipo)} OR {SqlFilter.equal(() => db.tbl.Tipo, aliasParameter: "S")})";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, movimento.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.ENTRADA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo, aliasParameter: "S"), SqlDbType.VarChar, Movimento_Produto.TIPO.SAIDA.toStringDescription())
            };
            return (int)db.execScalarDecimal();
        }

        #endregion

        #region Gravação

        /// <summary>
        /// Inserts the item or updates it. validar checks it first; validarLiberacao only updates
        /// when the release state allows (as for the movement); autoSave stamps the machine and
        /// date of the save.
        /// </summary>
        public static void save(Movimento_Produto obj, bool validar = true, bool validarLiberacao = false, bool fromServerBridge = false, bool recalcularTotais = false, bool autoSave = true, bool saveWeb = false)
        {
            obj.Ide = obj.Ide.genGuidIfEmpty();
            if (validar) isValid(obj);
            if (recalcularTotais) calcTotaisItem(obj);
            if (autoSave) obj.setSaveProperties();
            obj.SaveWeb = saveWeb;

            var db = new Movimento_ProdutoDAL();
            var objOld = getOnly(obj.Ide);
            if (objOld.Ide.isEmpty())
                db.insert(obj);
            else if (!validarLiberacao || MovimentoBLL.checkLiberacaoMovimento(obj.Liberar_Movimento, objOld.Liberar_Movimento, fromServerBridge))
                db.update(obj);
        }

        private static Movimento_Produto getOnly(Guid ide)
        {
            var db = new Movimento_ProdutoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide) };
            return db.get();
        }

        private static void updateFields(Guid ide, Action<Movimento_ProdutoDAL> setFields)
        {
            var db = new Movimento_ProdutoDAL();
            setFields(db);
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide));
            db.updateField();
        }

        /// <summary>Writes the item's line number.</summary>
        public static void atualizaLinhaDb(Movimento_Produto item)
        {
            updateFields(item.Ide, db =>
            {
                db.field = SqlFilter.equalOnlyField(() => db.tbl.Linha);
                db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Linha), SqlDbType.Int, item.Linha) };
            });
        }

        /// <summary>Writes the item's remark (complemento) and shows it on the movement's copy of the item.</summary>
        public static void updateComplemento(Movimento movimento, Movimento_Produto movProd)
        {
            MovimentoBLL.validMovimentoEfetivadoOuMesclado(movimento, true);
            updateFields(movProd.Ide, db =>
            {
                db.field = SqlFilter.equalOnlyField(() => db.tbl.Complemento);
                db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Complemento), SqlDbType.VarChar, movProd.Complemento ?? string.Empty) };
            });
            var item = movimento.Produtos.FirstOrDefault(i => i.Ide.Equals(movProd.Ide));
            if (item != null) item.Complemento = movProd.Complemento;
        }

        /// <summary>Writes what is still pending of a loaned line and its settlement date.</summary>
        public static void updateEmprestimoPendente(Guid ideMovimentoProduto, decimal totalPendente, DateTime dataAcerto)
        {
            updateFields(ideMovimentoProduto, db =>
            {
                db.field = $"{SqlFilter.equalOnlyField(() => db.tbl.EmprestimoTotalPendente)}, {SqlFilter.equalOnlyField(() => db.tbl.DataAcerto)}";
                db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.EmprestimoTotalPendente), SqlDbType.Decimal, totalPendente),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAcerto), SqlDbType.DateTime, dataAcerto)
                };
            });
        }

        private static void replaceGuid(Func<Movimento_ProdutoDAL, System.Linq.Expressions.Expression<Func<int>>> campo, Guid ideAntigo, Guid ideNovo)
        {
            var db = new Movimento_ProdutoDAL();
            var field = campo(db);
            db.field = SqlFilter.equalOnlyField(field, "NOVO");
            db.where = SqlFilter.equalOnlyField(field);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(field, "NOVO"), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(field), SqlDbType.UniqueIdentifier, ideAntigo)
            };
            db.updateField();
        }

        /// <summary>Points the items of one employee (as seller) at another.</summary>
        public static void updateForeignKeysFuncionario(Guid ideAntigo, Guid ideNovo) => replaceGuid(db => () => db.tbl.Vendedor__Ide, ideAntigo, ideNovo);
        public static void updateProdutoGradeIde(Guid ideAntigo, Guid ideNovo) => replaceGuid(db => () => db.tbl.ProdutoGrade__Ide, ideAntigo, ideNovo);
        public static void updateProdutoIde(Guid ideAntigo, Guid ideNovo) => replaceGuid(db => () => db.tbl.Produto__Ide, ideAntigo, ideNovo);

        /// <summary>
        /// Marks the item's stock as posted (efetivar) or reversed, with who, when and on which
        /// machine; through the Bridge, as already applied there. A reversed item is no longer
        /// posted, so a posting of its movement again takes its stock again.
        /// </summary>
        public static void setaDadosDeEfetivacao(Movimento_Produto item, bool efetivar, bool bridge)
        {
            if (efetivar)
            {
                item.Efetivado_Estoque = true;
                item.Efetivado_Estoque_Data = DateTime.Now;
                item.Efetivado_Estoque_Por = Login.get.User.Ide;
                item.Efetivado_Estoque_Machine_Mac = Login.get.Machine_Mac;
                item.Efetivado_Estoque_Machine_Name = Login.get.Machine_Name;
                item.Efetivado_Estoque_Versao = Login.get.AppVersion;
                item.Efetivado_Estoque_Bridge = bridge;
                item.Desefetivado_Estoque = false;
            }
            else
            {
                item.Efetivado_Estoque = false;
                item.Desefetivado_Estoque = true;
                item.Desefetivado_Estoque_Data = DateTime.Now;
                item.Desefetivado_Estoque_Por = Login.get.User.Ide;
                item.Desefetivado_Estoque_Machine_Mac = Login.get.Machine_Mac;
                item.Desefetivado_Estoque_Machine_Name = Login.get.Machine_Name;
                item.Desefetivado_Estoque_Versao = Login.get.AppVersion;
                item.Desefetivado_Estoque_Bridge = bridge;
            }
        }

        /// <summary>
        /// Records on the item that its stock was moved: posting marks it posted, reversal (or a
        /// posting of a reversal, estorno) marks it reversed; updateItemDB writes it.
        /// </summary>
        public static void efetivarMovimento_Produto(Movimento_Produto item, bool saida, bool efetivar, bool estorno, bool updateItemDB)
        {
            setaDadosDeEfetivacao(item, efetivar && !estorno, false);
            if (updateItemDB) save(item, false);
        }

        #endregion

        #region Cálculo

        /// <summary>
        /// The discount (or surcharge) a percentage gives on a new item: on the label's value when
        /// the item comes from a price label, else on quantity times unit price (on the amount
        /// itself for a product sold by price, where quantity is money), rounded to two places.
        /// Example: 3 x 10.00 at 5% gives 1.50.
        /// </summary>
        public static decimal calcDescontoOuAcrescimoAddItem(decimal valorEtiqueta, decimal qtde, decimal precoUnit, decimal perc, bool vendaPorPreco = false)
        {
            if (perc.isZero()) return 0;
            decimal total = valorEtiqueta.isGreaterThanZero() ? valorEtiqueta : vendaPorPreco ? qtde : qtde * precoUnit;
            return total.calcValorDesconto(perc, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>The item's own totals: total = qtde x unit price, final = total - discount.</summary>
        private static void calcTotaisItem(Movimento_Produto item)
        {
            item.Valor_Total = (item.Qtde * item.Valor_Unit).getRound(2);
            item.Valor_Final = item.Valor_Total - item.Desc_Valor;
        }

        /// <summary>
        /// Recomputes an item and then the movement: the item's total, its cost (at the default cost
        /// table), its commission and final value (less the discount the caller put on it, with its
        /// surcharge, freight, taxes and a summed commission), and the movement's totals.
        /// calcularValorTotalRateado spreads the movement's discount over its items again;
        /// calcularDescontoViaRateado keeps the discount each item carries (an imported line's own).
        /// </summary>
        public void calcularTotais(Movimento movimento, Movimento_Produto item, bool calcularTotalComDesconto = true, bool calcularValorTotalRateado = false, bool calcularDescontoViaRateado = false)
        {
            item.Valor_Total = (item.Qtde * item.Valor_Unit).getRound(2);
            carregaObjsProdutos(item.Produto);
            item.Total_Custo = (item.Qtde * item.Produto.getPrecoTabela(Login.get.TabelaPrecoCustoPadrao__Ide, false)).getRound(2);
            item.calcComissao(item.getPercComissaoByProdutoTipo, item.getPercentualComissaoByProdutoTipoVendedor2());
            item.Valor_Final = item.getValorFinalComComissao;

            if (calcularValorTotalRateado)
            {
                // The sale items' discounts spread again over their totals: the same amount,
                // proportional to each item (it passed the discount as the percentage and no
                // amount, so the whole spread came off the largest item again).
                var itens = movimento.ProdutosOnlyEntradaSaida.Where(i => i.isSaida()).ToList();
                decimal desconto = itens.Sum(i => i.Desc_Valor);
                decimal total = itens.Sum(i => i.Valor_Total);
                if (total.isGreaterThanZero() && desconto.isNotZero())
                {
                    itens.ForEach(i => i.Desc_Valor = 0);
                    MovimentoBLL.diluirDesconto(movimento, desconto.calcPercByValor(total, 6), desconto);
                }
            }

            MovimentoBLL.calcImpostoItens(movimento, new List<Movimento_Produto> { item });
        }

        /// <summary>
        /// Gives the item a discount of this value (at most its total), recomputing it and the
        /// movement; validarDesconto refuses more than the product's maximum discount, gravar
        /// saves the item.
        /// </summary>
        public static void aplicarDesconto(Movimento movimento, Movimento_Produto item, decimal desconto, bool validarDesconto, bool gravar)
        {
            desconto = Math.Min(desconto.toPositiveValue(), item.Valor_Total);
            if (validarDesconto && item.Produto.Desconto_Maximo_Perc.isGreaterThanZero()
                && desconto > item.Valor_Total.calcValorDesconto(item.Produto.Desconto_Maximo_Perc))
                throw new ExceptionFP($"O desconto excede o máximo permitido para o produto ({item.Produto.Desconto_Maximo_Perc:n2}%).");

            item.Desc_Valor = desconto;
            new Movimento_ProdutoBLL().calcularTotais(movimento, item, true);
            if (gravar) save(item, false);
        }

        /// <summary>Changes the item's quantity (as typed) and recomputes it and the movement, its freight spread again.</summary>
        public static Movimento_Produto atualizaQtdeProduto(Movimento movimento, Guid ideMovProd, decimal qtde)
        {
            var item = movimento.Produtos.First(i => i.Ide.Equals(ideMovProd));
            isValidForRepetirItemOrAlterarQtdeItem(item, movimento);
            if (qtde.isLessThanEqualToZero()) throw new ExceptionFP("A quantidade deve ser maior que zero.");
            decimal frete = movimento.Valor_Frete;
            item.recalculaValoresByNewQtde(qtde, item.Qtde);
            item.Qtde = qtde;
            new Movimento_ProdutoBLL().calcularTotais(movimento, item, true);
            regeraInsumos(movimento, item);
            if (item.Impressao_Data.isNotDefaultDate()) MovimentoProdutoKdsBLL.lancaItemKds(movimento, item, TIPO_IMPRESSAO_ITEM.NOVO, true);
            // The sale's freight (a delivery fee) is spread again over the new totals.
            if (frete.isNotZero())
            {
                movimento.Valor_Frete = frete;
                MovimentoBLL.calcFreteItens(movimento);
                movimento.ProdutosOnlyEntradaSaida.Where(i => i.Ide.isNotEquals(item.Ide)).ToList().ForEach(i => save(i, false));
            }
            MovimentoBLL.saveLight(movimento, item);
            return item;
        }

        /// <summary>For a product sold by price: the amount typed is turned into the quantity at the unit price.</summary>
        public static Movimento_Produto atualizaQtdeProdutoByPreco(Movimento movimento, Guid ideMovProd, decimal valor)
        {
            var item = movimento.Produtos.First(i => i.Ide.Equals(ideMovProd));
            if (item.Valor_Unit.isZero()) throw new ExceptionFP("O produto não tem preço unitário.");
            return atualizaQtdeProduto(movimento, ideMovProd, (valor / item.Valor_Unit).getRound(3));
        }

        #endregion

        #region Itens relacionados (adicionais, combinados e kits)

        /// <summary>Loads what a product needs to be sold: its commission bands, prices, grades and composition.</summary>
        public static void carregaObjsProdutos(Produto produto)
        {
            if (produto.Ide.isEmpty()) return;
            if (produto.Tipo_Comissao.Equals(Produto.TIPO_COMISSAO.VARIAVEL.toInt()) && produto.Comissoes.isEmpty())
                produto.Comissoes = Produto_ComissaoBLL.listByIdesProduto(new List<Guid> { produto.Ide });
            if (produto.Precos.Any()) return;
            var completo = ProdutoBLL.get(produto.Ide);
            if (completo.Ide.isEmpty()) return;
            produto.Precos = completo.Precos;
            produto.SelectedGrades = completo.SelectedGrades;
            produto.ProdutosComposicao = completo.ProdutosComposicao;
            produto.Adicionais = completo.Adicionais;
        }

        private static Movimento_Produto criaFilho(Produto produto, Movimento_Produto principal, Movimento movimento, Funcionario vendedor, TabelaPreco tabela, Movimento_Produto.TIPO tipo, string observacao)
        {
            carregaObjsProdutos(produto);
            var item = new Movimento_Produto
            {
                Tipo = tipo.toStringDescription(),
                Ide = Guid.NewGuid(),
                Movimento__Ide = movimento.Ide,
                Produto = produto,
                // One per unit of the main item: the posting multiplies it by the main item's quantity.
                Qtde = 1,
                // A manufactured part posts from its composition, as the main item does.
                Composicao = produto.Fabricado ? ProdutoComposicaoBLL.getByProdutoToLight(produto.Ide) : new ProdutoComposicao(),
                Vendedor = vendedor,
                Tabela_Preco = tabela,
                Valor_Unit = produto.getPrecoTabela(tabela),
                Relacionado__Ide = principal.Ide,
                Complemento = observacao ?? string.Empty,
                Data_Lancamento = DateTime.Now
            };
            calcTotaisItem(item);
            return item;
        }

        /// <summary>A combo or kit part of the main item, priced by the table, not yet added.</summary>
        public static Movimento_Produto criaMovProdCombinadoOuKit(Produto produto, Movimento_Produto principal, Movimento movimento, Funcionario vendedor, TabelaPreco tabela, string observacao = "")
        {
            var tipo = principal.Produto.UtilizaKit ? Movimento_Produto.TIPO.KIT : Movimento_Produto.TIPO.COMBINADO;
            return criaFilho(produto, principal, movimento, vendedor, tabela, tipo, observacao);
        }

        private static void adicionaFilho(Movimento movimento, Movimento_Produto principal, Movimento_Produto filho, bool verificaEstoque)
        {
            validItemCancelado(principal);
            if (verificaEstoque) MovimentoBLL.checkEstoque(movimento, filho, principal);
            filho.Movimento__Ide = movimento.Ide;
            if (filho.Filial__Codigo.isZero()) filho.Filial = movimento.Filial;
            filho.Relacionado__Ide = principal.Ide;
            filho.Linha = getTotalLinhas(movimento, false) + 1;
            if (filho.Data_Lancamento.Equals(Tool.getDefaultDateTime())) filho.Data_Lancamento = DateTime.Now;
            if (!movimento.Produtos.Contains(filho)) movimento.Produtos.Add(filho);
            new Movimento_ProdutoBLL().calcularTotais(movimento, filho, true);
        }

        /// <summary>
        /// Hangs an add-on on the main item (its remark only, when observacao) and recomputes the
        /// movement; a charged add-on (Com) adds its total to the main item's unit price, as the
        /// order imports price their lines. Launched on a saved table (validPermissionIfInBufferMode_Lancar:
        /// the Gourmet, the waiter app) the movement's own main line takes it and is saved with it.
        /// Returns the main item.
        /// </summary>
        public static Movimento_Produto incluirAdicional(Movimento movimento, Movimento_Produto principal, Movimento_Produto adicional, bool observacao = false, bool verificaEstoque = false, bool validPermissionIfInBufferMode_Lancar = false)
        {
            if (validPermissionIfInBufferMode_Lancar) MovimentoBLL.validMovimentoEfetivadoOuMesclado(movimento, true);
            principal = movimento.Produtos.FirstOrDefault(i => i.Ide.Equals(principal.Ide)) ?? principal;
            adicional.Tipo = Movimento_Produto.TIPO.ADICIONAL.toStringDescription();
            // A manufactured add-on posts from its composition, as a kit part does (criaFilho).
            if (adicional.Produto.Fabricado && adicional.Composicao.Ide.isEmpty()) adicional.Composicao = ProdutoComposicaoBLL.getByProdutoToLight(adicional.Produto.Ide);
            if (observacao) { adicional.Valor_Unit = 0; adicional.Desc_Valor = 0; }
            adicionaFilho(movimento, principal, adicional, verificaEstoque);
            if (!principal.Adicionais.Contains(adicional)) principal.Adicionais.Add(adicional);
            if (adicional.isAdicionalTipoCom()) cobraAdicional(movimento, principal, adicional.Valor_Total, validPermissionIfInBufferMode_Lancar);
            if (validPermissionIfInBufferMode_Lancar) MovimentoBLL.saveLight(movimento, principal);
            return principal;
        }

        /// <summary>
        /// The main item's unit price takes (or gives back) a charged add-on's total, and the item and the movement are recomputed;
        /// a charged add-on's (or a combination part's) own main item takes the change of its total in turn, up to the sold line (saved when salvar).
        /// </summary>
        private static void cobraAdicional(Movimento movimento, Movimento_Produto principal, decimal valor, bool salvar = false)
        {
            decimal total = principal.Valor_Total;
            principal.Valor_Unit += valor;
            new Movimento_ProdutoBLL().calcularTotais(movimento, principal, true);
            var acima = isTipo(principal, Movimento_Produto.TIPO.ADICIONAL) && principal.isAdicionalTipoCom() || isTipo(principal, Movimento_Produto.TIPO.COMBINADO) ? movimento.Produtos.FirstOrDefault(i => i.Ide.Equals(principal.Relacionado__Ide) && i != principal) : null;
            if (acima == null) return;
            cobraAdicional(movimento, acima, principal.Valor_Total - total, salvar);
            if (salvar) save(acima, false);
        }

        /// <summary>What the item's unit price carries of its charged add-ons and of those of its combination parts (cobraAdicional).</summary>
        internal static decimal getValorCobrado(Movimento_Produto item) =>
            item.AdicionaisTipoComNaoCancelados.Sum(i => i.Valor_Total) + item.CombinacoesNaoCanceladas.Sum(getValorCobrado);

        /// <summary>
        /// A sale line's unit price on tabela: its table price or, for a combination (Combinado), by
        /// Gourmet_Config.Tipo_Calculo_Combinacoes (the session's, else the branch's) from its live parts' own prices that are not 0 (the highest or their average;
        /// its table price while it has none), plus what its add-ons and its parts' add-ons charge.
        /// </summary>
        internal static decimal getPrecoCobrado(Movimento_Produto principal, TabelaPreco tabela)
        {
            var precos = principal.Produto.Combinado ? principal.CombinacoesNaoCanceladas.Select(i => i.Valor_Unit - getValorCobrado(i)).Where(i => i.isNotZero()).ToList() : new List<decimal>();
            carregaObjsProdutos(principal.Produto);
            decimal preco = precos.isEmpty() ? principal.Produto.getPrecoTabela(tabela)
                : (Login.get.Gourmet?.Tipo_Calculo_Combinacoes ?? Configs.Gourmet_ConfigBLL.getTipoCalculoCombinacoes()).Equals(Entity.Configs.Gourmet_Config.TIPO_CALCULO_COMBINACOES.MEDIA.toInt()) ? precos.Average().getRound(principal.Produto.Preco_Decimal) : precos.Max();
            return preco + getValorCobrado(principal);
        }

        /// <summary>A combination's unit price by its parts (getPrecoCobrado).</summary>
        internal static void precificaCombinacao(Movimento movimento, Movimento_Produto principal)
        {
            if (!principal.Produto.Combinado) return;
            cobraAdicional(movimento, principal, getPrecoCobrado(principal, principal.Tabela_Preco) - principal.Valor_Unit);
        }

        /// <summary>
        /// Hangs a combo or kit part on the main item and recomputes the movement; launched on a saved table
        /// (validPermissionIfInBufferMode_Lancar: the Gourmet, the waiter app) the movement's own main line takes it, a
        /// combination is priced by its parts (precificaCombinacao) and is saved with it. Returns the main item.
        /// </summary>
        public static Movimento_Produto incluirCombinadoOuKit(Movimento movimento, Movimento_Produto principal, Movimento_Produto parte, bool observacao = false, bool verificaEstoque = false, bool ignorarQtdeMaxima = false, bool validPermissionIfInBufferMode_Lancar = false)
        {
            if (validPermissionIfInBufferMode_Lancar) MovimentoBLL.validMovimentoEfetivadoOuMesclado(movimento, true);
            principal = movimento.Produtos.FirstOrDefault(i => i.Ide.Equals(principal.Ide)) ?? principal;
            bool isKit = parte.Tipo.Equals(Movimento_Produto.TIPO.KIT.toStringDescription());
            if (!isKit && !ignorarQtdeMaxima && principal.Produto.Combinado_Qtde_Maxima.isGreaterThanZero()
                && principal.CombinacoesNaoCanceladas.Count >= principal.Produto.Combinado_Qtde_Maxima)
                throw new ExceptionFP($"O produto permite no máximo {principal.Produto.Combinado_Qtde_Maxima} combinações.");
            if (observacao) { parte.Valor_Unit = 0; parte.Desc_Valor = 0; }
            adicionaFilho(movimento, principal, parte, verificaEstoque);
            var lista = isKit ? principal.ItensKit : principal.Combinacoes;
            if (!lista.Contains(parte)) lista.Add(parte);
            if (!isKit && validPermissionIfInBufferMode_Lancar) precificaCombinacao(movimento, principal);
            if (validPermissionIfInBufferMode_Lancar) MovimentoBLL.saveLight(movimento, isKit ? parte : principal);
            return principal;
        }

        private static Movimento_Produto removeFilho(Movimento movimento, Movimento_Produto principal, Movimento_Produto filho, Movimento_Produto.TIPO tipoCancelado)
        {
            validItemCancelado(principal);
            bool cobrado = isTipo(filho, Movimento_Produto.TIPO.ADICIONAL) && filho.isAdicionalTipoCom(), gravado = filho.Ide.isNotEmpty() && getOnly(filho.Ide).Ide.isNotEmpty();
            bool combinacao = tipoCancelado.Equals(Movimento_Produto.TIPO.COMBINADO_CANCELADO);
            if (cobrado) cobraAdicional(movimento, principal, -filho.Valor_Total, gravado);
            // A part's charged add-ons, which climbed into the main item (cobraAdicional), go back with it.
            else if (combinacao && filho != principal) cobraAdicional(movimento, principal, -getValorCobrado(filho), gravado);
            filho.Tipo = tipoCancelado.toStringDescription();
            filho.Cancelado_Data = DateTime.Now;
            // Its own related items go with it, as cancelling an item cancels its related items' own (MovimentoBLL.cancelaItem).
            var netos = filho.getRelacionados(movimento);
            netos.ForEach(i => { i.Tipo = Movimento_Produto.TIPO.CANCELAMENTO_FUNERAL_ITEM.toStringDescription(); i.Cancelado_Data = DateTime.Now; });
            if (combinacao) precificaCombinacao(movimento, principal);
            movimento.calcTotais();
            if (gravado)
            {
                if (cobrado || combinacao) MovimentoBLL.saveLight(movimento, principal);
                else save(filho, false);
                netos.ForEach(i => save(i, false));
            }
            return principal;
        }

        public static Movimento_Produto removeAdicional(Movimento movimento, Movimento_Produto principal, Movimento_Produto adicional) =>
            removeFilho(movimento, principal, adicional, Movimento_Produto.TIPO.ADICIONAL_CANCELADO);

        public static Movimento_Produto removeCombinado(Movimento movimento, Movimento_Produto principal, Movimento_Produto combinado) =>
            removeFilho(movimento, principal, combinado, Movimento_Produto.TIPO.COMBINADO_CANCELADO);

        /// <summary>
        /// The copy of an item (the origin's own line, which holds its composition, with its
        /// add-ons, combos and kit parts, and its input lines made again when it has any) launched
        /// on another movement: new Ides and lines, the relations kept among the copies.
        /// </summary>
        public static Movimento_Produto createMovProdWithRelacionados(Movimento_Produto item, Movimento movOrigem, Movimento movDestino)
        {
            item = movOrigem.Produtos.FirstOrDefault(i => i.Ide.Equals(item.Ide)) ?? item;
            var novo = copiaPara(item, movDestino);
            novo.Movimento_Origem__Ide = movOrigem.Ide;
            // Each related item is copied under its main item's copy, at every level (an add-on's own add-ons with it), as the posting walks them.
            void copiaRelacionados(Movimento_Produto origem, Movimento_Produto destino)
            {
                var relacionados = movOrigem.Produtos.Where(i => i.Relacionado__Ide.Equals(origem.Ide) && i.Ide.isNotEquals(origem.Ide)).ToList();
                foreach (var filho in relacionados.Where(i => isTipo(i, Movimento_Produto.TIPO.ADICIONAL, Movimento_Produto.TIPO.COMBINADO, Movimento_Produto.TIPO.KIT)))
                {
                    var copia = copiaPara(filho, movDestino);
                    copia.Relacionado__Ide = destino.Ide;
                    if (isTipo(copia, Movimento_Produto.TIPO.ADICIONAL)) destino.Adicionais.Add(copia);
                    else if (isTipo(copia, Movimento_Produto.TIPO.KIT)) destino.ItensKit.Add(copia);
                    else destino.Combinacoes.Add(copia);
                    copiaRelacionados(filho, copia);
                }
            }
            copiaRelacionados(item, novo);
            if (item.getInsumos(movOrigem).Any()) genMovimentoProdutosByInsumos(movDestino, novo, true);
            movDestino.calcTotais();
            return novo;
        }

        private static Movimento_Produto copiaPara(Movimento_Produto item, Movimento movDestino)
        {
            var copia = (Movimento_Produto)item.NewClone();
            copia.Ide = Guid.NewGuid();
            copia.Id = 0;
            copia.Movimento__Ide = movDestino.Ide;
            copia.Linha = getTotalLinhas(movDestino, false) + 1;
            copia.Adicionais = new List<Movimento_Produto>();
            copia.Combinacoes = new List<Movimento_Produto>();
            copia.ItensKit = new List<Movimento_Produto>();
            copia.resetFieldsEfetivacao();
            movDestino.Produtos.Add(copia);
            return copia;
        }

        /// <summary>
        /// Repeats an item on the same movement (qtde of it, its whole quantity when none) with
        /// its related items, and saves the copies and the movement.
        /// </summary>
        public static Movimento_Produto createMovProdWithRelacionadosTransaction(Movimento_Produto item, Movimento movimento, Funcionario vendedor = null, decimal qtde = 0)
        {
            isValidForRepetirItemOrAlterarQtdeItem(item, movimento);
            try
            {
                DbHelper.instance.BeginTransaction();
                var novo = createMovProdWithRelacionados(item, movimento, movimento);
                // The repeat is a new line, not yet sent to the print areas and the KDS.
                novo.Impressao_Data = Tool.getDefaultDateTime();
                novo.Impressao_Por = 0;
                if (vendedor != null) novo.Vendedor = vendedor;
                if (qtde.isGreaterThanZero() && qtde != novo.Qtde)
                {
                    novo.recalculaValoresByNewQtde(qtde, novo.Qtde);
                    novo.Qtde = qtde;
                    regeraInsumos(movimento, novo);
                }
                new Movimento_ProdutoBLL().calcularTotais(movimento, novo, true);
                MovimentoBLL.saveLight(movimento, novo);
                DbHelper.instance.Commit();
                return novo;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>The items chosen to move to another table or order, with their related items.</summary>
        public static List<Movimento_Produto> fillItensToMove(Movimento movOrigem, List<Guid> ides)
        {
            var itens = movOrigem.ProdutosOnlyEntradaSaida.Where(i => ides.Contains(i.Ide)).ToList();
            if (!itens.Any()) throw new ExceptionFP("Nenhum item selecionado para mover.");
            itens.ForEach(i => validItemCancelado(i));
            return itens;
        }

        /// <summary>Fills the classification (and its product) of combo and kit parts that came without it.</summary>
        public static void fillClassificacoesItens(List<Movimento_Produto> itens)
        {
            foreach (var item in itens)
                if (item.Produto.Ide.isNotEmpty())
                {
                    var produto = ProdutoBLL.get(item.Produto.Ide);
                    if (produto.Ide.isNotEmpty()) item.Produto.Classificacao_Mercadologica = produto.Classificacao_Mercadologica;
                }
        }

        #endregion

        #region Impressão de itens

        /// <summary>The order's items the kitchen ticket works from (those of the movement, else the ones given).</summary>
        public static List<Movimento_Produto> GetPedidoParaImpressao(List<Movimento_Produto> produtos, Movimento movimento) =>
            movimento.Produtos.Any() ? movimento.Produtos : produtos;

        /// <summary>The movement's items already sent to the print areas.</summary>
        public static List<Movimento_Produto> GetEnviadosParaImpressao(Movimento movimento) =>
            movimento.Produtos.Where(i => i.Impressao_Data.isNotDefaultDate()).ToList();

        /// <summary>The combo parts among the items.</summary>
        public static List<Movimento_Produto> GetItensCombinados(List<Movimento_Produto> itens) => itens.Where(i => i.isCombinado()).ToList();

        /// <summary>The item kinds printed under their main item (kit and combo parts).</summary>
        public static List<string> GetListTipoKitCombinado() =>
            new List<string> { Movimento_Produto.TIPO.KIT.toStringDescription(), Movimento_Produto.TIPO.COMBINADO.toStringDescription() };

        /// <summary>Cancels the combo and kit parts of the cancelled items (saved when stored).</summary>
        public static void cancelarItensClassificacao(List<Movimento_Produto> produtos, Movimento movimento)
        {
            var ides = produtos.Select(i => i.Ide).ToList();
            foreach (var parte in movimento.Produtos.Where(i => ides.Contains(i.Relacionado__Ide)).ToList())
            {
                if (isTipo(parte, Movimento_Produto.TIPO.COMBINADO)) removeFilho(movimento, parte, parte, Movimento_Produto.TIPO.COMBINADO_CANCELADO);
                else if (isTipo(parte, Movimento_Produto.TIPO.KIT)) removeFilho(movimento, parte, parte, Movimento_Produto.TIPO.KIT_CANCELADO);
            }
        }

        #endregion

        #region Validações

        public static void validItemCancelado(Movimento_Produto item)
        {
            if (item.isCancelado() || Movimento_Produto.listTiposCancelados().Contains(item.Tipo))
                throw new ExceptionFP("O item está cancelado.");
        }

        /// <summary>
        /// An item is valid with a product, a quantity and an amount not below zero; validarProduto
        /// asks the product be registered, validarValor a unit price.
        /// </summary>
        public static void isValid(Movimento_Produto obj, bool validarMovimento = true, bool validarProduto = true, bool validarQtde = true, bool validarValor = false)
        {
            if (validarMovimento && obj.Movimento__Ide.isEmpty()) throw new ExceptionFP("O item não pertence a um movimento.");
            if (validarProduto && obj.Produto.Ide.isEmpty()) throw new ExceptionFP("O produto do item não foi informado.");
            if (validarQtde && obj.Qtde.isZero() && obj.Tipo.Equals(Movimento_Produto.TIPO.SAIDA.toStringDescription())) throw new ExceptionFP("A quantidade do item não foi informada.");
            if (validarValor && obj.Valor_Unit.isLessThanZero()) throw new ExceptionFP("O valor do item não pode ser negativo.");
            if (obj.Valor_Final.isLessThanZero() && obj.isSaida()) throw new ExceptionFP($"O valor final do item {obj.Produto.getCodigoENome} ficou negativo.");
        }

        /// <summary>
        /// Whether the employee may cancel the item: the screen's permission, which with
        /// soImpresso only a printed (already produced) item needs; the Gourmet asks false back
        /// (liberaSupervisor) to open the supervisor's release, the app has the refusal raised.
        /// </summary>
        public static bool isValidCancelarItem(Movimento_Produto item, Tela tela, Funcionario funcionario, bool liberaSupervisor, bool soImpresso)
        {
            validItemCancelado(item);
            if (soImpresso && item.isNotImpresso()) return true;
            if (PermissionValidatorBLL.valPermissaoBool(tela, TipoPermissionEnumerator.Permitir, funcionario)) return true;
            if (!liberaSupervisor) throw new ExceptionFP(PermissionValidatorBLL.concatMessageExceptionAndPermissao("Sem permissão para cancelar item já impresso", tela));
            return false;
        }

        /// <summary>An item can be repeated or have its quantity changed only while live and not an add-on/part.</summary>
        public static void isValidForRepetirItemOrAlterarQtdeItem(Movimento_Produto item, Movimento movimento)
        {
            MovimentoBLL.validMovimentoEfetivadoOuMesclado(movimento, true);
            validItemCancelado(item);
            if (item.Relacionado__Ide.isNotEmpty() && !item.Tipo.Equals(Movimento_Produto.TIPO.SAIDA.toStringDescription()))
                throw new ExceptionFP("Não é possível alterar um adicional, combinado ou item de kit.");
        }

        /// <summary>Refuses another add-on of type COM beyond the product's limit.</summary>
        public static void validQtdeAdicionaisLancados(Movimento_Produto principal)
        {
            int limite = principal.Produto.Adicional_Max;
            if (limite.isGreaterThanZero() && principal.AdicionaisTipoComNaoCancelados.Sum(i => i.Qtde) >= limite)
                throw new ExceptionFP($"O produto permite no máximo {limite} adicionais.");
        }

        #endregion

        #region Importação e integração

        /// <summary>The unit of measure of an imported invoice's unit text (the default one when unknown).</summary>
        public static UnidadeMedida ajusteUnidade_ImportXML(string unidadeXml) => UnidadeMedidaBLL.checkPossibilidadesUNs(unidadeXml.Trim());

        /// <summary>
        /// Applies to the stock an item received from the web (posted or reversed there and not
        /// yet here); the page it came in is what holds its product (the web item names it by
        /// code and ide only). A manufactured item takes its product's composition here, as the
        /// web item carries none, with the inputs of its input lines (kind I, on the page) when it
        /// was changed at the sale; an input line moves nothing of its own, as at the posting.
        /// </summary>
        public static void ajusteEstoqueProdutoForWeb(Movimento_Produto registro, List<MovimentoProdutoWebViewModel> pagina)
        {
            if (registro.isIndustria()) return;
            if (registro.Produto.Nome.isEmpty())
            {
                var web = pagina?.FirstOrDefault(i => i.Ide.Equals(registro.Ide));
                var produto = ProdutoBLL.get(web?.Produto__Ide ?? registro.Produto.Ide);
                if (produto.Ide.isNotEmpty())
                {
                    var grade = registro.Produto.SelectedGrade;
                    registro.Produto = produto;
                    registro.Produto.SelectedGrade = grade;
                }
            }
            // A production order's line (kind P) moves its own product, as the order posted it (Estoque_AtualBLL.ajustarEstoque).
            var fabricado = registro.Produto.Fabricado;
            if (registro.Tipo.Equals(Movimento.TIPO_MOVIMENTO.Producao.toStringDescription())) registro.Produto.Fabricado = false;
            if (registro.Produto.Fabricado) registro.Composicao = ProdutoComposicaoBLL.getByProdutoToLight(registro.Produto.Ide);
            var insumos = pagina?.Where(i => i.Relacionado__Ide.Equals(registro.Ide) && i.Tipo.Equals(Movimento_Produto.TIPO.INDUSTRIA.toStringDescription())).ToList();
            if (registro.Produto.Fabricado && insumos?.Any() == true) registro.Composicao.Insumos = insumos.Select(i => new ProdutoInsumo { Produto = ProdutoBLL.get(i.Produto__Ide), Qtde = i.Qtde }).ToList();
            // A kit, combination or add-on part is one per unit of its main line (on the page) and
            // moves as the sold line above it does (an add-on's own add-on hangs on an add-on line),
            // times its main line's quantity, as the posting moves it.
            var principal = registro.isCombinadoOuKit() || registro.isAdicional() ? pagina?.FirstOrDefault(i => i.Ide.Equals(registro.Relacionado__Ide)) : null;
            var partes = new[] { Movimento_Produto.TIPO.ADICIONAL, Movimento_Produto.TIPO.COMBINADO, Movimento_Produto.TIPO.KIT }.Select(t => t.toStringDescription()).ToList();
            var vendido = principal;
            while (vendido != null && partes.Contains(vendido.Tipo)) vendido = pagina.FirstOrDefault(i => i.Ide.Equals(vendido.Relacionado__Ide) && i != vendido);
            var (tipo, qtde) = (registro.Tipo, registro.Qtde);
            if (principal != null) (registro.Tipo, registro.Qtde) = ((vendido ?? principal).Tipo, qtde * principal.Qtde);
            Estoque_AtualBLL.inventoryAdjustmentForWeb(registro);
            (registro.Tipo, registro.Qtde, registro.Produto.Fabricado) = (tipo, qtde, fabricado);
        }

        #endregion
    }
}
