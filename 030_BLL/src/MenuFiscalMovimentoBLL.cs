/*
 * Builds filtered queries over sales movements, products and current stock for fiscal menu
 * reports, and returns typed lists or a summed quantity. Each method creates a fresh DAL object
 * and sets its select, join or where text and its parameter list, then runs one list, join or
 * scalar call. Each condition in a where clause is paired with a parameter built by SqlFilter.get
 * on the same column. Optional conditions are appended with " AND " after the base clause, so the
 * base clause is never empty. No state is shared between calls.
 */
using DALCore.Databases.SqlRecords;
using DAL;
using Entity;
using System;
using System.Collections.Generic;
using Util;
using Entity.Enumerators;
using System.Data.SqlClient;
using Util.Extensions;
using Util.Enumerators;
using System.Data;
using PdvEnumerators = Entity.Enumerators.PdvEnumerators;

namespace BLL
{
    /// <summary>
    /// Static query helpers; instances hold no data.
    /// </summary>
    public class MenuFiscalMovimentoBLL
    {
        public static List<Movimento> listMovimentoMenuFiscal(Util.Collections.DateRangeVr dateRangeVr, int codigoFilial)
        {
            var db = new MovimentoDAL();
            // The line breaks and spaces inside the literals only format the SQL text. Each AND
            // term needs a matching parameter in the list below.
            db.where = SqlFilter.equal(() => db.tbl.Filial__Codigo) + " AND\r\n                          " +
                          SqlFilter.equal(() => db.tbl.Tipo) + " AND\r\n                          " +
                          SqlFilter.equal(() => db.tbl.Desefetivado) + " AND\r\n                          " +
                          SqlFilter.betweenOnlyDate(() => db.tbl.Data) + " AND\r\n                          " +
                          SqlFilter.notEqual(() => db.tbl.Status);
            // The two Data parameters use the PART_VALUE_IN and PART_VALUE_FN suffixes so that
            // they match the start and end bounds of betweenOnlyDate.
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, codigoFilial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, SqlFilter.PART_VALUE_IN), System.Data.SqlDbType.DateTime, dateRangeVr.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, SqlFilter.PART_VALUE_FN), System.Data.SqlDbType.DateTime, dateRangeVr.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.TODOS.toInt())
            };
            return db.list();
        }


        /// <summary>
        /// Like listMovimentoMenuFiscal, but keeps only outgoing movements that carry an NFCe
        /// identifier other than Guid.Empty. The caller passes explicit start and end dates instead
        /// of a range object.
        /// </summary>
        public static List<Movimento> listSaidasPorMesCpfCnpj(DateTime dataIn, DateTime dataFn, Cli_For cliente, string cpjCnpj, int filialCodigo)
        {
            var db = new MovimentoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Filial__Codigo) + " AND\r\n                          " +
                          SqlFilter.equal(() => db.tbl.Tipo) + " AND\r\n                          " +
                          SqlFilter.notEqual(() => db.tbl.NFCe_Identificador) + " AND\r\n                          " +
                          SqlFilter.betweenOnlyDate(() => db.tbl.Data) + " AND\r\n                          " +
                          SqlFilter.notEqual(() => db.tbl.Status) + " AND\r\n                          " +
                          SqlFilter.equal(() => db.tbl.Desefetivado);

            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filialCodigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCe_Identificador), SqlDbType.UniqueIdentifier, Guid.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, SqlFilter.PART_VALUE_IN), SqlDbType.DateTime, dataIn),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, SqlFilter.PART_VALUE_FN), SqlDbType.DateTime, dataFn),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.TODOS.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), SqlDbType.Bit, false)
            };

            // The cpjCnpj text only decides whether a client filter is added; the filter value is
            // cliente.Ide. When cpjCnpj is non-empty, cliente must be non-null or this throws.
            if (cpjCnpj.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Cli_For__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, cliente.Ide));
            }

            return db.list();
        }

        /// <summary>
        /// Lists DAV movements of one branch within a date range whose DavImpressoData is not the
        /// default date. The tipoDav value can narrow the rows further.
        /// </summary>
        public static List<Movimento> listMenuFiscalControleDav(Util.Collections.DateRangeVr dateRangeVr, int tipoDav, int codigoFilial)
        {
            var db = new MovimentoDAL();

            // Only these five columns are selected. The index builder and fill delegates passed to
            // db.list at the end must read this same column set.
            db.select = SqlField.get(() => db.tbl.Data) + ", \r\n                           " +
                           SqlField.get(() => db.tbl.Sequencia) + ",\r\n                           " +
                           SqlField.get(() => db.tbl.Efetivado) + ",\r\n                           " +
                           SqlField.get(() => db.tbl.NFCe_Identificador) + ",\r\n                           " +
                           SqlField.get(() => db.tbl.NFe_Identificador);


            db.where = SqlFilter.equal(() => db.tbl.Filial__Codigo) + " AND\r\n                          " +
                          SqlFilter.betweenOnlyDate(() => db.tbl.Data) + " AND\r\n                          " +
                          SqlFilter.notEqual(() => db.tbl.DavImpressoData) + " AND\r\n                          " +
                          SqlFilter.notEqual(() => db.tbl.Status) + " AND\r\n                          " +
                          SqlFilter.equal(() => db.tbl.Desefetivado);

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, codigoFilial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, SqlFilter.PART_VALUE_IN), SqlDbType.DateTime, dateRangeVr.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, SqlFilter.PART_VALUE_FN), SqlDbType.DateTime, dateRangeVr.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DavImpressoData), SqlDbType.DateTime, Tool.getDefaultDateTime()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.TODOS.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), SqlDbType.Bit, false)
            };

            // Pendente adds a condition that Efetivado is false. A tipoDav value matching neither
            // checked enumerator adds no extra filter and returns every DAV in the base query.
            if (tipoDav.Equals(PdvEnumerators.MenuFiscalEnumerators.ControleDavMenuFiscalEnumerator.Pendente.toInt()))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Efetivado);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, false));
            }

            // NotaFiscal keeps rows where both the NFCe and NFe identifiers equal Guid.Empty,
            // meaning no fiscal document of either kind is linked.
            if (tipoDav.Equals(PdvEnumerators.MenuFiscalEnumerators.ControleDavMenuFiscalEnumerator.NotaFiscal.toInt()))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.NFCe_Identificador) + " AND\r\n                                " +
                                      SqlFilter.equal(() => db.tbl.NFe_Identificador);

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCe_Identificador), SqlDbType.UniqueIdentifier, Guid.Empty));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFe_Identificador), SqlDbType.UniqueIdentifier, Guid.Empty));
            }

            // Uses the reduced column set and the DAV-specific index and fill methods instead of
            // the default mapping.
            return db.list(db.tbl.buildIndexMenuFiscalControleDav, db.tbl.fillMenuFiscalControleDav);
        }

        public static List<Produto> listProdutosMenuFiscal(Guid ideClasse, Guid ideSubclasse, Guid ideGrupo, Guid ideFamilia, Guid ideMarca, Produto produto, int tipoEstoque)
        {
            var db = new ProdutoDAL();

            // Selects every field of the product and both joined tables, which
            // fillProdutoMenuFiscal then maps.
            db.select = db.tbl.allFields() + ",\r\n                           " +
                           db.tbl.CESTDR.allFields() + ",\r\n                           " +
                           db.tbl.UnidadeVendaDR.allFields();

            // The ?? "" keeps the where clause as a string, so the += appends below still work if
            // notEqual yields null.
            db.where = SqlFilter.notEqual(() => db.tbl.Status) ?? "";

            // Both joins are inner joins, so products with no matching CEST or sale unit row are
            // left out of the result.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.CESTDR.TABLE_ALIAS, () => db.tbl.CEST, () => db.tbl.CESTDR.Ide, db.tbl.TABLE_ALIAS) + "\r\n                         " +
                         SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.UnidadeVendaDR.TABLE_ALIAS, () => db.tbl.Unidade_Venda__Ide, () => db.tbl.UnidadeVendaDR.Ide);

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.TODOS.toInt())
            };

            if (tipoEstoque.Equals(PdvEnumerators.MenuFiscalEnumerators.TipoEstoqueMenuFiscalEnumerator.LoadStockFilterProduct_Class.toInt()))
            {
                // Each non-empty Guid adds one AND condition, and the conditions combine. For
                // example, a class and a brand leave only products that match both. Guid.Empty
                // means no filter for that field.
                if (ideClasse.isNotEmpty())
                {
                    db.where += " AND " + SqlFilter.equal(() => db.tbl.Classe__Ide);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Classe__Ide), SqlDbType.UniqueIdentifier, ideClasse));
                }

                if (ideSubclasse.isNotEmpty())
                {
                    db.where += " AND " + SqlFilter.equal(() => db.tbl.Subclasse__Ide);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Subclasse__Ide), SqlDbType.UniqueIdentifier, ideSubclasse));
                }

                if (ideGrupo.isNotEmpty())
                {
                    db.where += " AND " + SqlFilter.equal(() => db.tbl.Grupo__Ide);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Grupo__Ide), SqlDbType.UniqueIdentifier, ideGrupo));
                }

                if (ideFamilia.isNotEmpty())
                {
                    db.where += " AND " + SqlFilter.equal(() => db.tbl.Familia__Ide);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Familia__Ide), SqlDbType.UniqueIdentifier, ideFamilia));
                }

                if (ideMarca.isNotEmpty())
                {
                    // The brand Guid is compared against the Marca column.
                    db.where += " AND " + SqlFilter.equal(() => db.tbl.Marca);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Marca), SqlDbType.UniqueIdentifier, ideMarca));
                }

                // In this mode produto must be non-null, since its Ide is read without a null
                // check.
                if (produto.Ide.isNotEmpty())
                {
                    db.where += " AND " + SqlFilter.equal(() => db.tbl.Ide);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, produto.Ide));
                }
            }

            return db.listJoin(db.tbl.builIndexProdutoMenuFiscal, db.tbl.fillProdutoMenuFiscal);
        }

        public static decimal getQtdeEstoqueSomandoGrade(int filial, Produto produto)
        {
            var db = new Estoque_AtualDAL();

            // The Qtde column is given to getSum twice; the ?? "" guards the field text against a
            // null result.
            db.field = SqlFunction.getSum(() => db.tbl.Qtde, () => db.tbl.Qtde) ?? "";
            db.where = SqlFilter.equal(() => db.tbl.Filial) + " AND\r\n                          " +
                          SqlFilter.equal(() => db.tbl.Produto__Ide) + " AND\r\n                          " +
                          SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.TODOS.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produto.Ide)
            };

            // Narrows the sum to one grade row only when the product is graded and a grade is
            // selected. For example, with grade rows of 3 and 5 and no grade selected, the result
            // is 8. Selecting the grade that holds 5 returns 5.
            if (produto.isGrade() && produto.SelectedGrade.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoGrade__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoGrade__Ide), SqlDbType.UniqueIdentifier, produto.SelectedGrade.Ide));
            }

            // The SUM comes back as a single scalar converted to decimal.
            return db.execScalarDecimal();
        }
    }
}
