/*
 * Builds and runs product queries through ProdutoDAL: each method fills the DAL's select, join,
 * where and param fields, then calls one of its list methods. Two queries serve Imendes sending:
 * one picks products never sent or with an earlier send date, the other reloads sent products by
 * EAN or code. A third matches XML import codes against product, grade, supplier and additional
 * codes, then attaches additional codes fetched by a second query. The last two list products by
 * classification, and the first of these adds one price-table join per table.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util;
using Util.Extensions;
using Util.Enumerators;
using static Util.Enumerators.Registro;
using System.Linq.Expressions;
using DAL;
using DAL.DataRecords;
using Entity.Models.View;
using SqlRecords = DALCore.Databases.SqlRecords;

namespace BLL
{
    public partial class ProdutoBLL
    {
        /// <summary>
        /// Returns up to quantidadeMaxItens products that are due for sending, each with its
        /// submission row (if any) and its CEST row.
        /// </summary>
        public static List<Entity.Produto> listForImendes(int quantidadeMaxItens)
        {
            var db = new ProdutoDAL();

            // The limit is formatted straight into the SELECT as TOP n, so a value of 50 yields
            // "TOP 50" followed by the three field lists.
            db.select = string.Format(" TOP {0} {1}," +
                "{2}," +
                "{3}",
                quantidadeMaxItens,
                db.tbl.allFields(),
                db.tbl.ProdutoImendesDR.allFields(),
                db.tbl.CESTDR.allFields());

            // The join on the submission table is LEFT (a product never sent has no row: its
            // Produto__Ide is null below); products also need a CEST row to appear.
            db.join = " " + SqlRecords.SqlJoin.join(SqlRecords.SqlJoin.TIPO_JOIN.LEFT,
                                                    db.tbl.ProdutoImendesDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ProdutoImendesDR.Produto__Ide, db.tbl.TABLE_ALIAS) + "\r\n" +
                          SqlRecords.SqlJoin.join(SqlRecords.SqlJoin.TIPO_JOIN.INNER,
                                                  db.tbl.CESTDR.TABLE_ALIAS, () => db.tbl.CEST, () => db.tbl.CESTDR.Ide);

            // A product qualifies if it has no submission row, or if its DataEnvio passes the less
            // filter against today's date. It must also match the Bloqueado and BloqueadoParaVenda
            // parameters and have a Status different from Excluido.
            db.where = "(" + SqlRecords.SqlFilter.isNull(() => db.tbl.ProdutoImendesDR.Produto__Ide) + " OR\r\n" +
                          SqlRecords.SqlFilter.less(() => db.tbl.ProdutoImendesDR.DataEnvio) + ") AND\r\n" +
                          SqlRecords.SqlFilter.equal(() => db.tbl.Bloqueado) + " AND \r\n" +
                          SqlRecords.SqlFilter.equal(() => db.tbl.BloqueadoParaVenda) + " AND \r\n" +
                          SqlRecords.SqlFilter.notEqual(() => db.tbl.Status);


            // Each parameter is named through SqlFilter.get on the same field its filter uses, so
            // the names line up with the where text. DateTime.Now.Date drops the time: a run at
            // 15:30 passes today at 00:00.
            db.param = new List<SqlParameter>() {SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.ProdutoImendesDR.DataEnvio), System.Data.SqlDbType.DateTime, DateTime.Now.Date),
                                                 SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Bloqueado), System.Data.SqlDbType.Bit, false),
                                                 SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.BloqueadoParaVenda), System.Data.SqlDbType.Bit, false),
                                                 SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            // The join, where and param fields set above only take effect when this call runs the
            // query.
            var lst = db.listForImendes();

            if (!lst.Any())
                return new List<Entity.Produto>();

            return lst;
        }

        /// <summary>
        /// Reloads products that already have a submission row, matching each given string against
        /// both the EAN and the product code.
        /// </summary>
        public static List<Entity.Produto> getByCodigoEnvioImendes(List<string> listCodigoImendes)
        {
            var db = new ProdutoDAL();

            db.select = db.tbl.allFields() + ",\r\n" +
                           db.tbl.ProdutoImendesDR.allFields() + ",\r\n" +
                           db.tbl.CESTDR.allFields();

            // Unlike listForImendes, this join on the submission table is INNER, so a product
            // never sent is not returned even if its code matches.
            db.join = " " + SqlRecords.SqlJoin.join(SqlRecords.SqlJoin.TIPO_JOIN.INNER,
                                                    db.tbl.ProdutoImendesDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ProdutoImendesDR.Produto__Ide, db.tbl.TABLE_ALIAS) + "\r\n" +
                          SqlRecords.SqlJoin.join(SqlRecords.SqlJoin.TIPO_JOIN.INNER,
                                                  db.tbl.CESTDR.TABLE_ALIAS, () => db.tbl.CEST, () => db.tbl.CESTDR.Ide);


            db.where = "(" + SqlRecords.SqlFilter.inForString(() => db.tbl.Codigo_EAN, listCodigoImendes) + " OR\r\n" +
                          SqlRecords.SqlFilter.inForString(() => db.tbl.Codigo, listCodigoImendes) + ") AND\r\n" +
                          SqlRecords.SqlFilter.notEqual(() => db.tbl.Status);


            // Only Status needs a parameter here; the code list goes into the where text through
            // inForString.
            db.param = new List<SqlParameter>() { SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            var lst = db.listForImendes();

            if (!lst.Any())
                return new List<Entity.Produto>();

            return lst;
        }

        /// <summary>
        /// Finds non-excluded products whose codes match the import, loading grade, supplier link
        /// and tax class data, plus the additional codes that match.
        /// </summary>
        public static List<Entity.Produto> listToImportXML(List<string> cods, List<string> eans, Guid ideFornec)
        {
            var db = new ProdutoDAL();

            // The EANs are appended to the caller's cods list, which stays changed after the call.
            // That merged list is used for every code column below and for the additional-code
            // query.
            cods.AddRange(eans);
            // When both inputs are empty, the method returns an empty list without querying.
            if (cods.isEmpty())
                return new List<Entity.Produto>();

            db.select = db.tbl.allFields() + ",\r\n" +
                           db.tbl.ProdutoGradeDR.allFields() + ",\r\n" +
                           db.tbl.Produto_FornecedorDR.allFields() + ",\r\n" +
                           db.tbl.ClasseImpostoDR.allFields();

            // The grade status test sits in the ON clause, so a deleted grade simply fails to join
            // and the product is still returned.
            db.join = " " + SqlRecords.SqlJoin.join(SqlRecords.SqlJoin.TIPO_JOIN.LEFT,
                                                    db.tbl.ProdutoGradeDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ProdutoGradeDR.Produto__Ide, db.tbl.TABLE_ALIAS) + " AND " + SqlRecords.SqlFilter.notEqual(() => db.tbl.ProdutoGradeDR.Status);

            // Supplier links join only if they are not excluded, belong to ideFornec, and have
            // either the empty Guid as grade or the joined grade's Ide. Because these tests sit in
            // a LEFT join's ON clause, products with no link to this supplier still appear. The
            // tax class join is INNER, so a product needs a ClasseImposto row to be listed.
            db.join += " " + SqlRecords.SqlJoin.join(SqlRecords.SqlJoin.TIPO_JOIN.LEFT,
                                                     db.tbl.Produto_FornecedorDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.Produto_FornecedorDR.Produto__Ide) + "\r\n" +
                       "AND " + SqlRecords.SqlFilter.notEqual(() => db.tbl.Produto_FornecedorDR.Status) + " \r\n" +
                       "AND (" + SqlRecords.SqlFilter.equal(() => db.tbl.Produto_FornecedorDR.ProdutoGrade__Ide) + " OR " + SqlRecords.SqlField.tableAndField(() => db.tbl.Produto_FornecedorDR.ProdutoGrade__Ide) + " = " + SqlRecords.SqlField.tableAndField(() => db.tbl.ProdutoGradeDR.Ide) + ")\r\n" +
                       "AND " + SqlRecords.SqlFilter.equal(() => db.tbl.Produto_FornecedorDR.Cli_For__Ide) + "\r\n" +
                           SqlRecords.SqlJoin.join(SqlRecords.SqlJoin.TIPO_JOIN.INNER,
                                                   db.tbl.ClasseImpostoDR.TABLE_ALIAS, () => db.tbl.ClasseImposto__Ide, () => db.tbl.ClasseImpostoDR.Ide) + " " +
                           SqlRecords.SqlJoin.join(SqlRecords.SqlJoin.TIPO_JOIN.LEFT,
                                                   db.tbl.CodigoAdicionalDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.CodigoAdicionalDR.Produto__Ide);

            // A product matches if any of seven code columns appears in the merged list. The
            // supplier and additional-code columns come from the LEFT joins above.
            db.where = " " + SqlRecords.SqlFilter.notEqual(() => db.tbl.Status) + " AND\r\n" +
                          "(" + SqlRecords.SqlFilter.inForString(() => db.tbl.Codigo, cods) + " OR \r\n" +
                           SqlRecords.SqlFilter.inForString(() => db.tbl.Codigo_Fabricante1, cods) + " OR \r\n" +
                           SqlRecords.SqlFilter.inForString(() => db.tbl.Codigo_Fabricante2, cods) + " OR \r\n" +
                           SqlRecords.SqlFilter.inForString(() => db.tbl.Codigo_EAN, cods) + " OR\r\n" +
                           SqlRecords.SqlFilter.inForString(() => db.tbl.ProdutoGradeDR.CodigoEan, cods) + " OR\r\n" +
                           SqlRecords.SqlFilter.inForString(() => db.tbl.Produto_FornecedorDR.Codigo_Fornecedor, cods) + " OR\r\n" +
                           SqlRecords.SqlFilter.inForString(() => db.tbl.CodigoAdicionalDR.CodigoAdicional, cods) + ")";

            // The Guid.Empty value feeds the ProdutoGrade__Ide equality in the supplier join.
            db.param = new List<SqlParameter>() { SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                                                 SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Produto_FornecedorDR.Cli_For__Ide), System.Data.SqlDbType.UniqueIdentifier, ideFornec),
                                                 SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Produto_FornecedorDR.ProdutoGrade__Ide), System.Data.SqlDbType.UniqueIdentifier, Guid.Empty),
                                                 SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Produto_FornecedorDR.Status), System.Data.SqlDbType.Int, Status.Excluido.toInt()),
                                                 SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.ProdutoGradeDR.Status), System.Data.SqlDbType.Int, Status.Excluido.toInt())
            };

            var lst = db.listJoinFornecedores();

            // The CodigoAdicional fields are not selected, so this second query loads the
            // additional codes for the found product Ides, filtered by the same merged codes.
            var codigosAdicionais = ProdutoCodigoAdicionalBLL.listForImportXml(lst.Select(i => i.Ide).ToList(), cods);
            if (codigosAdicionais.Any())
            {
                // Each product receives only the codes whose Produto__Ide equals its Ide; if no
                // codes came back, the products keep their lists unchanged.
                foreach (var produto in lst)
                    produto.CodigoAdicional
                            .AddRange(codigosAdicionais.Where(i => i.Produto__Ide.Equals(produto.Ide)).ToList());
            }

            return lst;
        }

        /// <summary>
        /// Lists products in the given classification that have a live price in every listed price
        /// table, then applies the date rule chosen by tipoDataReajuste.
        /// </summary>
        public static List<Entity.Produto> listProdutoByClassificacao(Entity.Classe classe,
                                                                      Entity.Subclasse subclasse,
                                                                      Entity.Grupo grupo,
                                                                      Entity.Familia familia,
                                                                      Entity.Marca marca,
                                                                      Entity.Classificacao_Mercadologica classmerc,
                                                                      List<Entity.TabelaPreco> listTblPrecos,
                                                                      DateTime data,
                                                                      Entity.Produto.TIPO_DATA_REAJUSTE tipoDataReajuste = Entity.Produto.TIPO_DATA_REAJUSTE.DATA_REAJUSTE,
                                                                      bool naoIncluirProdutosInativos = false,
                                                                      List<int> listCodigoFilial = null)
        {
            var db = createDALProdutoClassificacao(classe, subclasse, grupo, familia, marca, classmerc, naoIncluirProdutosInativos, listCodigoFilial);

            var index = 0;

            // Counts only tables with an Ide whose Custo is false. For example, tables {sale,
            // cost, empty Ide} give 1 here, while the loop below joins 2 tables.
            var qtdPrecoCalculo = listTblPrecos.Count(i => i.Ide.isNotEmpty() && i.Custo == false);

            // Tables with an empty Ide are skipped, so they get no join and no suffix.
            foreach (var tabelaPreco in listTblPrecos.Where(i => i.Ide.isNotEmpty()).ToList())
            {
                // The loop position becomes a suffix on the alias, fields and parameter names, so
                // that several joins to the price table don't clash: two tables give suffixes "0"
                // and "1".
                var v = index.ToString();
                ProdutoPrecoDR ProdutoPrecoDR = new ProdutoPrecoDR();

                // DRs are added in loop order, the same order as their suffixes.
                db.tbl.Produto_PrecoDR.Add(ProdutoPrecoDR);

                db.select += ", " + ProdutoPrecoDR.allFields(v);

                // The INNER join drops any product lacking a non-excluded price row in this table,
                // so each added table narrows the result.
                db.join += " " + SqlRecords.SqlJoin.join(SqlRecords.SqlJoin.TIPO_JOIN.INNER, ProdutoPrecoDR.TABLE_ALIAS,
                    () => db.tbl.Ide, () => ProdutoPrecoDR.Produto__Ide, "", null, v) + " AND " +
                        SqlRecords.SqlFilter.equal(() => ProdutoPrecoDR.TabelaPreco__Ide, v) + " AND " +
                        SqlRecords.SqlFilter.notEqual(() => ProdutoPrecoDR.Status, v);

                // The parameter names are built with the same suffix v as the filters, so each
                // join reads its own table Ide and status.
                db.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlField.asTableAndField(() => ProdutoPrecoDR.TabelaPreco__Ide, v), System.Data.SqlDbType.UniqueIdentifier, tabelaPreco.Ide));
                db.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlField.asTableAndField(() => ProdutoPrecoDR.Status, v), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()));

                index++;
            }

            // index now equals the number of price tables joined. Both counts and the date are
            // passed on so that the date filter can be built over the suffixed joins.
            filterDalByTipoDataReajuste(db, tipoDataReajuste, listTblPrecos, index, qtdPrecoCalculo, data);

            var lst = db.listJoinByClassificacao();

            return lst;
        }

        public static List<Entity.Models.View.ProdutoViewModel.ProdutoCampanhaPromocionalViewModel> listProdutoViewModelByClassificacao(Entity.Classe classe,
                                                                      Entity.Subclasse subclasse,
                                                                      Entity.Grupo grupo,
                                                                      Entity.Familia familia,
                                                                      Entity.Marca marca,
                                                                      Entity.Classificacao_Mercadologica classmerc,
                                                                      bool naoIncluirProdutosInativos)
        {
            var db = createDALProdutoViewModelClassificacao(classe, subclasse, grupo, familia, marca, classmerc,
                                                                             naoIncluirProdutosInativos);

            // The two delegates from the DAL's table record build the column index and fill each
            // ProdutoCampanhaPromocionalViewModel from the rows.
            return db.list<Entity.Models.View.ProdutoViewModel.ProdutoCampanhaPromocionalViewModel>(db.tbl.buildIndexForCampanhaPromocional, db.tbl.fillForCampanhaPromocional);
        }
    }
}
