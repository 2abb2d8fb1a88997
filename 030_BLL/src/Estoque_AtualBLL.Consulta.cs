using System.Collections.Generic;
using Entity;
using Util.Extensions;
using Entity.Models;
using DAL.DataRecords;
using Util.Exceptions;
using DALCore.Databases.SqlRecords;
using System.Data;
using DAL.Repositorys;

namespace BLL
{
    public partial class Estoque_AtualBLL
    {
        /// <summary>
        /// Returns the Qtde column for one branch and one product or grade variant as a decimal,
        /// through execScalarDecimal.
        /// </summary>
        public static decimal getEstoque__Qtde(int filial, Produto produto)
        {
            DAL.Estoque_AtualDAL db = new DAL.Estoque_AtualDAL();
            // Only Qtde is selected, so the scalar call reads exactly that column.
            db.field = SqlField.tableAndField(() => db.tbl.Qtde);
            db.where = SqlFilter.equal(() => db.tbl.Filial) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Filial), SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Status), SqlDbType.Int, (int) Util.Enumerators.Registro.Status.TODOS),
            };
            // An empty selected grade Ide filters by the product's own Ide; otherwise the filter
            // narrows to the chosen grade row, so the two columns are never filtered together.
            // SelectedGrade is dereferenced here and must not be null.
            if (produto.SelectedGrade.Ide.isEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Produto__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produto.Ide));
            }
            else
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoGrade__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.ProdutoGrade__Ide), SqlDbType.UniqueIdentifier, produto.SelectedGrade.Ide));
            }

            return db.execScalarDecimal();
        }
        /// <summary>
        /// Same filter as getEstoque__Qtde, but reads FilialEfetivaEstoque as an int through
        /// execScalarInt.
        /// </summary>
        public static int getEstoque__FilialEfetivaEstoque(int filial, Produto produto)
        {
            DAL.Estoque_AtualDAL db = new DAL.Estoque_AtualDAL();
            db.field = SqlField.tableAndField(() => db.tbl.FilialEfetivaEstoque);
            db.where = SqlFilter.equal(() => db.tbl.Filial) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Filial), SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.TODOS.toInt()),
            };
            if (produto.SelectedGrade.Ide.isEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Produto__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produto.Ide));
            }
            else
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoGrade__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.ProdutoGrade__Ide), SqlDbType.UniqueIdentifier, produto.SelectedGrade.Ide));
            }
            return db.execScalarInt();
        }
        /// <summary>
        /// Same filter again, with no field set, so db.@get() maps the matching row into an
        /// Estoque_Atual entity.
        /// </summary>
        public static Estoque_Atual getEstoqueAtual(int filial, Produto produto)
        {
            DAL.Estoque_AtualDAL db = new DAL.Estoque_AtualDAL();
            db.where = SqlFilter.equal(() => db.tbl.Filial) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Filial), SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Status), SqlDbType.Int, (int) Util.Enumerators.Registro.Status.TODOS),
            };
            if (produto.SelectedGrade.Ide.isEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Produto__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produto.Ide));
            }
            else
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoGrade__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.@get(() => db.tbl.ProdutoGrade__Ide), SqlDbType.UniqueIdentifier, produto.SelectedGrade.Ide));
            }

            return db.@get();
        }
        /// <summary>
        /// Lists stock per branch for one product, always filtered by the product's own Ide and
        /// never by SelectedGrade.
        /// </summary>
        public static List<Entity.Models.View.ProdutoViewModel.ProdutoEstoqueMinimoGridViewModel> listEstoqueMinimo(Produto produto)
        {
            DAL.Estoque_AtualDAL db = new DAL.Estoque_AtualDAL();
            // The related data records are created before the lambdas below read their field names
            // and table aliases.
            db.tbl.CorDR = new DAL.DataRecords.CorDR();
            db.tbl.TamanhoDR = new DAL.DataRecords.TamanhoDR();
            db.tbl.FilialDR = new DAL.DataRecords.FilialDR();
            db.select = SqlField.@get(() => db.tbl.Ide) + @",
                           " + SqlField.@get(() => db.tbl.FilialDR.Codigo) + @",
                           " + SqlField.@get(() => db.tbl.FilialDR.Nome) + @",
                           " + SqlField.@get(() => db.tbl.Qtde) + @",
                           " + SqlField.@get(() => db.tbl.Estoque_Minimo) + @",
                           " + SqlField.@get(() => db.tbl.Estoque_Ideal) + @",
                           " + SqlField.@get(() => db.tbl.FilialEfetivaEstoque) + @",
                           " + SqlField.@get(() => db.tbl.Localizacao) + "";
            db.where = SqlFilter.equal(() => db.tbl.Produto__Ide) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            // The default join adds branch code and name; because it is INNER, stock rows without
            // a matching branch are dropped.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.FilialDR.TABLE_ALIAS, () => db.tbl.Filial, () => db.tbl.FilialDR.Codigo, db.tbl.TABLE_ALIAS);
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produto.Ide),
                SqlDbParameter.create(SqlFilter.@get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.TODOS.toInt()),
            };

            // For graded products the select gains colour, size, grade Ide and grade code, and the
            // join string is replaced as a whole rather than appended.
            if (produto.isGrade())
            {
                db.select += @", 
                                " + SqlField.@get(() => db.tbl.CorDR.Codigo) + @",
                                " + SqlField.@get(() => db.tbl.CorDR.Nome) + @",
                                " + SqlField.@get(() => db.tbl.TamanhoDR.Codigo) + @",
                                " + SqlField.@get(() => db.tbl.TamanhoDR.Nome) + @",
                                " + SqlField.@get(() => db.tbl.ProdutoGrade__Ide) + @",
                                " + SqlField.@get(() => db.tbl.Produto__Codigo_Grade) + "";

                // Here the branch join becomes LEFT, so stock rows survive without a branch
                // record. The colour and size INNER joins each carry a greater-than condition on
                // their code.
                db.join =
                            SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.FilialDR.TABLE_ALIAS, () => db.tbl.Filial, () => db.tbl.FilialDR.Codigo, db.tbl.TABLE_ALIAS) + @"
                             " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.CorDR.TABLE_ALIAS, () => db.tbl.Cor, () => db.tbl.CorDR.Codigo, "") + " AND " + SqlFilter.greater(() => db.tbl.CorDR.Codigo) + @"
                             " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.TamanhoDR.TABLE_ALIAS, () => db.tbl.Tamanho, () => db.tbl.TamanhoDR.Codigo, "") + " AND " + SqlFilter.greater(() => db.tbl.TamanhoDR.Codigo) + "";

                // Both greater-than conditions bind to 0, so only colour and size codes above zero
                // are kept; for example, a row with Cor 0 is excluded.
                db.param.AddRange(new List<System.Data.SqlClient.SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.@get(() => db.tbl.CorDR.Codigo), SqlDbType.Int, 0),
                    SqlDbParameter.create(SqlFilter.@get(() => db.tbl.TamanhoDR.Codigo), SqlDbType.Int, 0), 

                });

                // Rows come sorted by branch, then size code, then colour code.
                db.orderby = SqlOrderBy.ascending(() => db.tbl.Filial) + @",
                                " + SqlOrderBy.ascending(() => db.tbl.TamanhoDR.Codigo) + @",
                                " + SqlOrderBy.ascending(() => db.tbl.CorDR.Codigo) + @"";

                // The build and fill delegates differ between the two branches so the mapper reads
                // only the columns the chosen select contains.
                return db.listJoin<Entity.Models.View.ProdutoViewModel.ProdutoEstoqueMinimoGridViewModel>(db.tbl.buildEstoqueMinimoComGrade, db.tbl.fillEstoqueMinimoComGrade);
            }
            else
                return db.listJoin<Entity.Models.View.ProdutoViewModel.ProdutoEstoqueMinimoGridViewModel>(db.tbl.buildEstoqueMinimoSemGrade, db.tbl.fillEstoqueMinimoSemGrade);
        }
    }

}
