/*
 * Validates, saves and reads settlement rows for loaned products, each tied to a loan and to a
 * loaned product line. isValidRow checks an edit of the returned or sold quantity against the
 * line's loaned quantity. save checks the link to the loan, assigns an identifier when missing and
 * inserts or updates by that identifier. The two list methods read rows either by change date for
 * the sync bridge or by loan, with product details joined in.
 */
using System;
using System.Collections.Generic;
using DALCore.Databases.SqlRecords;
using DAL;
using Entity;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public class MovimentoEmprestimoAcertoBLL
    {
        /// <summary>
        /// Checks a new quantity for one column before it is applied: no value may be negative, and
        /// for Devolvido or Vendido the loaned quantity minus the new value and the other column's
        /// stored value must stay at or above zero. With Qtde 10 and Vendido 4, a Devolvido of 7
        /// gives 10 - 11 = -1 and throws, while 6 gives 0 and passes. Any other fieldName gets only
        /// the negativity check; columnName only shapes the message.
        /// </summary>
        public static void isValidRow(MovimentoEmprestimoAcerto obj, String columnName, String fieldName, Decimal qtde)
        {
                if (qtde < 0)
                    throw new ExceptionFP("Qtde de itens " + columnName.ToLower() + "s inválida");
                if ("Devolvido".Equals(fieldName))
                {
                    if ((obj.MovimentoProduto.Qtde - (qtde + obj.Vendido)) < 0)
                        throw new ExceptionFP("A qtde pendente não pode ser negativa.");
                }
                else if ("Vendido".Equals(fieldName))
                {
                    if ((obj.MovimentoProduto.Qtde - (qtde + obj.Devolvido)) < 0)
                        throw new ExceptionFP("A qtde pendente não pode ser negativa.");
                } 
        }


        public static Boolean valNotExists(MovimentoEmprestimoAcerto obj)
        {
            MovimentoEmprestimoAcertoDAL db = new MovimentoEmprestimoAcertoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide),
                    System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }
        private static void isValid(MovimentoEmprestimoAcerto obj)
        {
            // Requires the linked loan object to be present with a non-empty identifier.
            if(obj.MovimentoEmprestimo.Ide.isEmpty())
                throw new ExceptionFP("Não existe movimento empréstimo vinculado ao acerto.");
        }

        public static void save(MovimentoEmprestimoAcerto obj)
        {
            isValid(obj);
            // A missing identifier is generated here, so a new settlement gets a fresh Guid before
            // the existence check chooses between insert and update.
            if (obj.Ide.isEmpty())
                obj.Ide = Guid.NewGuid();
            // Only sessions outside the sync bridge stamp the change time; a bridge session keeps
            // the incoming value.
            if (!Login.get.IsSyncBridge)
                obj.DataAlteracao = System.DateTime.Now;
            MovimentoEmprestimoAcertoDAL db = new MovimentoEmprestimoAcertoDAL();
            // The existence check matches Ide alone, regardless of Status.
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        public static List<MovimentoEmprestimoAcerto> listAllBridge()
        {
            MovimentoEmprestimoAcertoDAL db = new MovimentoEmprestimoAcertoDAL();
            // Both ends of the range come from BridgeBLL.DateRangeToSync through the IN and FN
            // parameter suffixes; if between yields null the where clause falls back to an empty
            // string while both parameters are still supplied.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };
            
            return db.list();
        }

        public static List<MovimentoEmprestimoAcerto> listByMovEmprestimoIde(Guid ide)
        {
            MovimentoEmprestimoAcertoDAL db = new MovimentoEmprestimoAcertoDAL();
            db.select = $@"{db.tbl.allFields()},
                           {db.tbl.MovimentoProdutoDR.allFields()},
                           {db.tbl.MovimentoProdutoDR.ProdutoDR.allFields()},
                           {db.tbl.MovimentoProdutoDR.ProdutoGradeDR.allFields()},
                           {db.tbl.MovimentoProdutoDR.ProdutoGradeDR.CorDR.allFields()},
                           {db.tbl.MovimentoProdutoDR.ProdutoGradeDR.TamanhoDR.allFields()},
                           {db.tbl.MovimentoDR.allFields()}";
            // The loaned line, its movement and product are required; grade, colour and size are
            // LEFT joins, so a product without a grade keeps its settlement rows.
            db.join = $@" {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.MovimentoProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoProdutoDR.Ide, () => db.tbl.MovimentoProduto__Ide, db.tbl.TABLE_ALIAS)}                         
                          {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.MovimentoProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, "")}
                          {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.MovimentoProdutoDR.ProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoProdutoDR.Produto__Codigo, () => db.tbl.MovimentoProdutoDR.ProdutoDR.Codigo, "")}
                          {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoProdutoDR.ProdutoGradeDR.TABLE_ALIAS, () => db.tbl.MovimentoProdutoDR.Produto__Codigo_Grade, () => db.tbl.MovimentoProdutoDR.ProdutoGradeDR.Codigo, "")}
                          {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoProdutoDR.ProdutoGradeDR.CorDR.TABLE_ALIAS, () => db.tbl.MovimentoProdutoDR.ProdutoGradeDR.Cor__Ide, () => db.tbl.MovimentoProdutoDR.ProdutoGradeDR.CorDR.Ide, "")}
                          {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoProdutoDR.ProdutoGradeDR.TamanhoDR.TABLE_ALIAS, () => db.tbl.MovimentoProdutoDR.ProdutoGradeDR.Tamanho__Ide, () => db.tbl.MovimentoProdutoDR.ProdutoGradeDR.TamanhoDR.Ide, "")}";
            // Only settlements of the given loan whose Status is not remove.
            db.where = $@"{SqlFilter.equal(() => db.tbl.MovimentoEmprestimo__Ide)} AND 
                          {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoEmprestimo__Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.remove.toInt())
            };

            // Each settlement with its loaned line, that line's product, grade, colour and size,
            // and its movement, as the joins above read them.
            var mp = db.tbl.MovimentoProdutoDR;
            // The first callback builds column indexes for each joined alias, and the second
            // builds one settlement per row and attaches the loaned line, product, grade, colour,
            // size and movement to it.
            List<MovimentoEmprestimoAcerto> lst = db.listJoin(dr =>
            {
                db.tbl.buildIndex(dr);
                mp.buildIndex(dr);
                mp.ProdutoDR.buildIndex(dr);
                mp.ProdutoGradeDR.buildIndex(dr);
                mp.ProdutoGradeDR.CorDR.buildIndex(dr);
                mp.ProdutoGradeDR.TamanhoDR.buildIndex(dr);
                db.tbl.MovimentoDR.buildIndex(dr);
            }, dr =>
            {
                var acerto = db.tbl.fill(dr);
                acerto.MovimentoProduto = mp.fill(dr);
                acerto.MovimentoProduto.Produto = mp.ProdutoDR.fill(dr);
                // The grade goes on the product as SelectedGrade, and colour and size go on that
                // grade, following the join chain.
                acerto.MovimentoProduto.Produto.SelectedGrade = mp.ProdutoGradeDR.fill(dr);
                acerto.MovimentoProduto.Produto.SelectedGrade.Cor = mp.ProdutoGradeDR.CorDR.fill(dr);
                acerto.MovimentoProduto.Produto.SelectedGrade.Tamanho = mp.ProdutoGradeDR.TamanhoDR.fill(dr);
                acerto.Movimento = db.tbl.MovimentoDR.fill(dr);
                return acerto;
            });
            // Runs on each settlement's product once listJoin has built the full list, outside the
            // per-row callback.
            lst.ForEach(i => ProdutoBLL.fillForMovimento(i.MovimentoProduto.Produto));
            return lst;
        }
    }
}
