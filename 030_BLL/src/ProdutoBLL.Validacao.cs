/*
 * Checks products against the product table, plus one stock check done in memory. Each query
 * method builds a fresh ProdutoDAL, sets its where text from SqlFilter helpers over db.tbl
 * columns, and adds parameters named by SqlFilter.get for the same columns, so every filter
 * placeholder has a matching parameter. Most queries leave out rows whose Status equals
 * Registro.Status.Excluido. No state is shared between calls. validBaixarEstoque runs no query and
 * throws ExceptionFP when a sale would leave stock below zero.
 */
namespace BLL
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using DAL;
    using DALCore.Databases.SqlRecords;
    using Entity;
    using Util;
    using Util.Enumerators;
    using Util.Exceptions;
    using Util.Extensions;

    public partial class ProdutoBLL
    {
        /// <summary>
        /// Returns, as a string from execScalar, the Codigo of another non-excluded product whose
        /// priority code equals this product's. The Ide inequality keeps the product's own row from
        /// matching when it is edited. Which code field is compared depends on the branch's
        /// PriorizarCodigo setting.
        /// </summary>
        public static string valExistsCodigoPrioritario(Produto produto)
        {
            ProdutoDAL db = new ProdutoDAL();
            // Only the Codigo column is selected, so execScalar yields that value and not the
            // whole row.
            db.field = SqlField.tableAndField<int>(() => db.tbl.Codigo) ?? "";
            db.where = SqlFilter.notEqual<int>(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, produto.Ide));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()));

            // PriorizarCodigo is compared with the property name that Tool.GETNAME returns. For
            // example, a setting equal to the name of Codigo_Fabricante1 makes the filter match on
            // that column. Any value that matches none of the three names falls through to plain
            // Codigo.
            if (Login.get.Filial.PriorizarCodigo.Equals(Tool.GETNAME((string i) => produto.Codigo_Fabricante1)))
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.Codigo_Fabricante1);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo_Fabricante1), SqlDbType.VarChar, produto.Codigo_Fabricante1));
            }
            else if (Login.get.Filial.PriorizarCodigo.Equals(Tool.GETNAME((string i) => produto.Codigo_Fabricante2)))
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.Codigo_Fabricante2);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo_Fabricante2), SqlDbType.VarChar, produto.Codigo_Fabricante2));
            }
            else if (Login.get.Filial.PriorizarCodigo.Equals(Tool.GETNAME((string i) => produto.Codigo_EAN)))
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.Codigo_EAN);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo_EAN), SqlDbType.VarChar, produto.Codigo_EAN));
            }
            else
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.VarChar, produto.Codigo));
            }

            return db.execScalar();
        }

        /// <summary>
        /// Asks exists() whether any non-excluded product has Classe equal to pk.
        /// </summary>
        public static bool valExistsClasse(int pk)
        {
            ProdutoDAL db = new ProdutoDAL();
            // The parentheses group only the Classe test; the Status test is joined after them
            // with AND.
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Classe) + ") AND " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Classe), SqlDbType.Int, pk),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.exists();
        }

        /// <summary>
        /// Same check as valExistsClasse, for the Subclasse column.
        /// </summary>
        public static bool valExistsSubclasse(int pk)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.where = SqlFilter.equal<int>(() => db.tbl.Subclasse) + " AND " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Subclasse), SqlDbType.Int, pk),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.exists();
        }

        /// <summary>
        /// Same check, for the Grupo column.
        /// </summary>
        public static bool valExistsGrupo(int pk)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.where = SqlFilter.equal<int>(() => db.tbl.Grupo) + " AND " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Grupo), SqlDbType.Int, pk),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.exists();
        }

        /// <summary>
        /// Same check, for the Familia column.
        /// </summary>
        public static bool valExistsFamilia(int pk)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.where = SqlFilter.equal<int>(() => db.tbl.Familia) + " AND " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Familia), SqlDbType.Int, pk),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.exists();
        }

        /// <summary>
        /// Same check for the sales unit, which is keyed by a Guid and not an int, so the parameter
        /// is sent as UniqueIdentifier.
        /// </summary>
        public static bool ValExistsUnidade(Guid pk)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.where = SqlFilter.equal<int>(() => db.tbl.Unidade_Venda__Ide) + " AND " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Unidade_Venda__Ide), SqlDbType.UniqueIdentifier, pk),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.exists();
        }

        /// <summary>
        /// Asks exists() whether a different non-excluded product already uses this Codigo.
        /// Excluding the product's own Ide lets a record keep its code when it is saved again. A
        /// null Codigo throws NullReferenceException at ToUpper.
        /// </summary>
        public static bool valExistsCodigo(Produto produto)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.where = SqlFilter.equal<int>(() => db.tbl.Codigo) + @" AND 
                          " + SqlFilter.notEqual<int>(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.VarChar, produto.Codigo.ToUpper()),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, produto.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.exists();
        }

        /// <summary>
        /// Unlike valExistsCodigo, no row is left out by Ide, so a product's own row counts as a
        /// match. A null codigo throws at ToUpper.
        /// </summary>
        public static bool valExists(string codigo)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.where = SqlFilter.equal<int>(() => db.tbl.Codigo) + " AND " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.VarChar, codigo.ToUpper()),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.exists();
        }

        /// <summary>
        /// Matches on Ide alone, with no Status filter, so a product marked Excluido still counts
        /// as existing.
        /// </summary>
        public static bool valExists(Produto obj)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.where = SqlFilter.equal<int>(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.exists();
        }

        /// <summary>
        /// Mirror of valExists(Produto), calling notExists() with the same Ide filter.
        /// </summary>
        public static bool valNotExists(Produto obj)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.where = SqlFilter.equal<int>(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }

        /// <summary>
        /// Does nothing when the product does not control stock. Otherwise it works out the
        /// quantity to be removed and throws ExceptionFP if current stock minus that quantity is
        /// negative. A result of exactly zero is allowed.
        /// </summary>
        public static void validBaixarEstoque(Produto produto, decimal estoqueAtual, decimal qtde, ProdutoComposicao composicao, decimal valorFinalFixado = 0m, decimal valorUnitItem = 0m)
        {
            if (produto.Controlar_Estoque)
            {
                // When both the fixed final value and the unit value are positive, the quantity is
                // taken from their ratio. For example, 30 / 12 gives a qtde of 2.5; with
                // estoqueAtual 2, the result is -0.5 and the check throws.
                if (valorFinalFixado.isGreaterThanZero() && valorUnitItem.isGreaterThanZero())
                    qtde = valorFinalFixado / valorUnitItem;

                // Non-fabricated products are always checked. Fabricated products are checked only
                // when composicao is non-null and its BaixarEstoque is true, so a null composicao
                // skips the check for them.
                if ((!produto.Fabricado || produto.Fabricado && composicao?.BaixarEstoque == true) && (estoqueAtual - qtde).isLessThanZero())
                    throw new ExceptionFP("Produto não possui estoque suficiente");
            }
        }
    }
}
