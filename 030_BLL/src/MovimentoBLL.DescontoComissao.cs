/*
 * Loads movements by sets of identifiers, totals discounts, promotions and commissions for
 * cash-register movements or a date range, prepares a movement imported from XML, and runs the
 * waiting-orders listing on a task. Each query method builds a fresh DAL, assigns a SQL where
 * string, binds parameters named after the same fields, and then calls a DAL list or aggregate
 * method. The XML step changes the movement passed in and returns that same object.
 */
using Entity;
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Util;
using Util.Enumerators;
using Util.Extensions;
using ApiGalnoVia;
using System.Data;

namespace BLL
{
    public partial class MovimentoBLL
    {

        /// <summary>   Query lightweight for movimento. </summary>
        public static List<Movimento> listMovimentoByIdes(IEnumerable<Guid> ideMovimento)
        {
            // An empty identifier set returns a new empty list, so no DAL is created and no query
            // runs.
            if (!ideMovimento.Any())
                return new List<Movimento>();


            var db = new MovimentoDAL();
            // The IN filter on Ide is combined with a not-equal on Status, and the parameter bound
            // below is the deleted status, so deleted movements are left out.
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ideMovimento) + @" AND 
                            " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.excluido.toInt()) };


            return db.list();
        }

        public static List<Movimento> listJoinMovimentoByIdes(List<Guid> ideMovimento)
        {
            if (ideMovimento.isEmpty())
                return new List<Movimento>();

            var db = createDalForMovimentoComplete();

            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ideMovimento) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            // Appended instead of assigned, so any parameters already held by the DAL from
            // createDalForMovimentoComplete are kept.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.excluido.toInt()));


            // Each joined row is turned into a Movimento through fill.
            return db.listJoinOrderBy().Select(i => fill(i)).ToList();
        }


        public static Dictionary<string, decimal> getDescontoByCaixaMov(List<Guid> caixaMovIde)
        {
            var db = new MovimentoDAL();
            // Two sums are selected, discount and then promotion, over entrada/saida movements
            // that are effected and not de-effected, as filtered below.
            db.select = "SUM(" + SqlField.tableAndField(() => db.tbl.Total_Desconto) + "), SUM(" + SqlField.tableAndField(() => db.tbl.Total_Promocao) + ") ";
            db.where = SqlFilter.inForGuid(() => db.tbl.Caixa_MovIde, caixaMovIde) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Tipo_Operacao) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Efetivado) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Desefetivado);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo_Operacao), SqlDbType.VarChar, Operacao.TIPO.ENTRADA_SAIDA.toStringDescription()),
                                                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, "True"),
                                                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), SqlDbType.Bit, "False")};

            return db.getTotalDescontoMaisPromocao();
        }


        public static decimal getComissaoByCaixaMov(List<Guid> caixaMovIde)
        {
            var db = new MovimentoDAL();

            // The CASE adds commission for saida movements and negates it for any other type. For
            // example, a saida with 10 and another movement with 4 give 10 - 4 = 6.
            db.select = SqlFunction.getSum(() => db.tbl.Total_Comissao, null, null,
                        "CASE " + SqlField.tableAndField(() => db.tbl.Tipo) + " WHEN '" + Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription() + "' THEN " + SqlField.tableAndField(() => db.tbl.Total_Comissao) + " ELSE  " + SqlField.tableAndField(() => db.tbl.Total_Comissao) + " * - 1 END", true, "", true) ?? "";

            // Unlike the discount query, there is no operation-type filter here, so every effected
            // movement of the given cash-register movements counts.
            db.where = $@"({SqlFilter.inForGuid(() => db.tbl.Caixa_MovIde, caixaMovIde)}) 
                AND ({SqlFilter.equal(() => db.tbl.Efetivado)}) 
                AND ({SqlFilter.equal(() => db.tbl.Desefetivado)})";

            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, "True"),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), SqlDbType.Bit, "False"), };

            // Only the Total_Comissao field of the aggregate result is returned.
            return db.getTotalComissao().Total_Comissao;
        }


        public static decimal getDescontoByDate(DateTime datain, DateTime datafn, Caixa caixa)
        {
            DAL.Repositorys.MovimentoRepository mv_base = new DAL.Repositorys.MovimentoRepository();

            // Both date bounds are inclusive, and the cash register is matched by its Codigo.
            var mv_result = mv_base.Get(i => i.Caixa__Codigo == caixa.Codigo && i.EfetivadoFinanceiroData >= datain && i.EfetivadoFinanceiroData <= datafn
                   && i.Efetivado && !i.Desefetivado);

            // Each movement contributes its movement discount plus its payment-method discount,
            // minus its promotion. For example, 5 + 2 - 3 = 4. The nullable sum with ?? 0 gives
            // zero when nothing matches.
            return mv_result.Select(i => new { TotalDescontoPromocao = (i.Total_Desconto + i.FormaPagamentoTotalDesconto) - i.Total_Promocao }).Sum(i => (decimal?)i.TotalDescontoPromocao) ?? 0;

        }


        public static Movimento confirmImportXML_Saida(Movimento movimento)
        {
            // Saida operations and NF-e adjustment or complementary operations get a referenced
            // document built from the entry note access key and linked to this movement.
            if (movimento.Operacao.Tipo.Equals(Operacao.TIPO.SAIDA.toStringDescription()) || movimento.Operacao.isNFeAjusteOuComplementar())
            {
                var ref_doc = MovimentoDocumentoReferenciadoBLL.createDocumentoReferenciado(movimento.Nota_Entrada_Chave_Acesso);
                ref_doc.Movimento__Ide = movimento.Ide;
                addDocumentoReferenciado(movimento, ref_doc);
            }

            // Products without a product code are dropped before any renumbering or totals.
            movimento.Produtos.RemoveAll(i => string.IsNullOrEmpty(i.Produto.Codigo));

            // Only entrada/saida products are renumbered from 1 and given the movement's seller.
            int lin = 1;
            foreach (var pr in movimento.ProdutosOnlyEntradaSaida)
            {
                pr.Linha = lin++;
                pr.Vendedor = movimento.Vendedor;
            }

            // The price table goes to every product, not only the entrada/saida ones.
            movimento.Produtos.ForEach(i => i.Tabela_Preco = movimento.TabelaPreco);
            // Freight and vFCPSTRet are summed from entrada/saida products and assigned before
            // calcTotais is called.
            movimento.Valor_Frete = movimento.ProdutosOnlyEntradaSaida.Sum(i => i.Valor_Frete);
            movimento.vFCPSTRet = movimento.ProdutosOnlyEntradaSaida.Sum(i => i.vFCPSTRet);

            movimento.calcTotais();

            return movimento;
        }

        /// <summary>
        /// The flag is inverted: hideRecebimentos true is passed on as false.
        /// </summary>
        public static Task<List<Movimento>> listPedidosEmEsperaAsync(bool hideRecebimentos, bool autoConfirmIntegracoes, Movimento_Delivery_Status.FILTRO_QUERY status = Movimento_Delivery_Status.FILTRO_QUERY.PedidosEmAberto) => Task.Run(() => listPedidosEmEspera(!hideRecebimentos, autoConfirmIntegracoes, status));
    }
}
