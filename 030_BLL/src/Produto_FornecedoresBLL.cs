/*
 * Keeps the link between a product grade and a supplier's own code, name and box size for it.
 * Purchase-entry items feed setFornecedorByEntrada, and salvarAssociacoesTransaction runs it for
 * every linked item inside one transaction. deleteByProdutoIdeAndResetMovimentoEntrada
 * soft-deletes links and then unbinds the matching entry items in memory. Every save validates
 * first and, outside the sync bridge, restamps the change date and clears SaveWeb. Deletions only
 * set Status to Apagado, and the product and supplier reads skip such rows; the updateIde pair
 * repoints rows when a product or grade Ide is replaced.
 */
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The suppliers of a product: the supplier's own code and name for it (as on the supplier's
    /// invoices) and the box size, by product grade. Purchase entries register them, and an
    /// invoice import finds the product by them.
    /// </summary>
    public class Produto_FornecedoresBLL
    {
        public static void isValid(Produto_Fornecedores obj)
        {
            // Only product, supplier and supplier code are required; name and box size may be
            // blank. The Ide is not checked because save generates it before calling this.
            if (obj.Produto__Ide.isEmpty()) throw new ExceptionFP("Produto é obrigatório.");
            if (obj.Cli_For__Ide.isEmpty()) throw new ExceptionFP("Fornecedor é obrigatório.");
            if (obj.Codigo_Fornecedor.isEmpty()) throw new ExceptionFP("Código do produto no fornecedor é obrigatório.");
        }

        public static bool valNotExists(Produto_Fornecedores obj)
        {
            var db = new Produto_FornecedoresDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };
            // Insert or update is decided by looking up the Ide with deleted rows included, so a
            // row marked deleted with the same Ide is updated rather than inserted again.
            return db.notExists();
        }

        public static void save(Produto_Fornecedores obj)
        {
            var db = new Produto_FornecedoresDAL();
            obj.Ide = obj.Ide.genGuidIfEmpty();
            // The Ide is generated before validation. A new row therefore passes isValid and is
            // then inserted, because no row with that fresh Ide exists yet.
            isValid(obj);
            // A sync-bridge save keeps the incoming change date and SaveWeb. Any other save stamps
            // the current time and clears SaveWeb.
            if (!Login.get.IsSyncBridge)
            {
                obj.Data_Alteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        /// <summary>
        /// The product's suppliers (with the supplier, size and colour).
        /// </summary>
        public static List<Produto_Fornecedores> list(Produto produto)
        {
            var db = new Produto_FornecedoresDAL();
            // Supplier, size and colour are left joins, so a link whose supplier, size or colour
            // has no match still comes back with those parts empty. Size and colour join by code,
            // not by Ide.
            db.select = db.tbl.allFields() + ", " + db.tbl.Cli_ForDR.allFields() + ", " + db.tbl.TamanhoDR.allFields() + ", " + db.tbl.CorDR.allFields();
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Cli_ForDR.TABLE_ALIAS, () => db.tbl.Cli_For__Ide, () => db.tbl.Cli_ForDR.Ide, db.tbl.TABLE_ALIAS) + " " +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.TamanhoDR.TABLE_ALIAS, () => db.tbl.Produto__Tamanho, () => db.tbl.TamanhoDR.Codigo) + " " +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.CorDR.TABLE_ALIAS, () => db.tbl.Produto__Cor, () => db.tbl.CorDR.Codigo);
            db.where = "(" + SqlFilter.equal(() => db.tbl.Produto__Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produto.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.listJoin();
        }

        /// <summary>
        /// Records (or updates) the supplier's code, name and box size of the entry item's product
        /// and grade, as the supplier's invoice gave them.
        /// </summary>
        public static void setFornecedorByEntrada(Movimento_Produto mp, Cli_For fornecedor)
        {
            // Items with no product, a supplier with no Ide, or no supplier code from the invoice
            // are skipped; that code is the field isValid requires.
            if (mp.Produto.Ide.isEmpty() || fornecedor.Ide.isEmpty() || mp.Produto__Codigo_XML.isEmpty()) return;

            var db = new Produto_FornecedoresDAL();
            // The lookup keys on product, supplier and grade, so each grade of a product keeps its
            // own supplier code. A later entry for the same three updates that link rather than
            // adding another.
            db.where = "(" + SqlFilter.equal(() => db.tbl.Produto__Ide) + ") AND (" + SqlFilter.equal(() => db.tbl.Cli_For__Ide) + ") AND (" +
                       SqlFilter.equal(() => db.tbl.ProdutoGrade__Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, mp.Produto.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, fornecedor.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoGrade__Ide), SqlDbType.UniqueIdentifier, mp.ProdutoGrade__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            var obj = db.get();

            // Every field is rewritten from the entry item, so the latest invoice wins. For
            // example, a box size of 12 recorded earlier becomes 6 if this entry says 6.
            obj.Produto__Ide = mp.Produto.Ide;
            obj.Produto__Codigo = mp.Produto.Codigo;
            obj.ProdutoGrade__Ide = mp.ProdutoGrade__Ide;
            obj.Produto__Codigo_Grade = mp.Produto.SelectedGrade.Codigo;
            obj.Produto__Tamanho = mp.Produto.SelectedGrade.Tamanho__Codigo;
            obj.Produto__Cor = mp.Produto.SelectedGrade.Cor__Codigo;
            obj.Cli_For = fornecedor;
            obj.Codigo_Fornecedor = mp.Produto__Codigo_XML;
            obj.NomeProdutoNoFornecedor = mp.Produto__Nome_XML;
            obj.Caixa_Com = mp.Qtde_Caixas_Com;
            save(obj);
        }

        /// <summary>
        /// Keeps, for every item of an imported entry that was tied to a product, the supplier's
        /// code for that product.
        /// </summary>
        public static void salvarAssociacoesTransaction(Movimento movimento)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                // Only items already tied to a product are recorded. If one save fails, the links
                // written for earlier items of the same entry are rolled back with it.
                foreach (var mp in movimento.ProdutosOnlyEntradaSaida.Where(i => i.Produto.Ide.isNotEmpty()))
                    setFornecedorByEntrada(mp, movimento.Cli_For);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Undoes the association of the products (of the grades, when given) with the entry's
        /// supplier, and takes those products off the entry's items, which go back to waiting for
        /// a product.
        /// </summary>
        public static Movimento deleteByProdutoIdeAndResetMovimentoEntrada(List<Guid> produtosIde, Movimento movimento, List<Guid> gradesIde)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                var db = new Produto_FornecedoresDAL();
                db.field = SqlFilter.equalOnlyField(() => db.tbl.Status) + ", " + SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao) + ", " + SqlFilter.equalOnlyField(() => db.tbl.SaveWeb);
                db.where = "(" + SqlFilter.inForGuidOnlyField(() => db.tbl.Produto__Ide, produtosIde) + ") AND (" + SqlFilter.equalOnlyField(() => db.tbl.Cli_For__Ide) + ")";
                // A null gradesIde removes the link for every grade of the given products, while a
                // list limits it to those grades. The supplier matched is always the entry's own.
                if (gradesIde != null)
                    db.where += " AND (" + SqlFilter.inForGuidOnlyField(() => db.tbl.ProdutoGrade__Ide, gradesIde) + ")";
                db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, DateTime.Now),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, movimento.Cli_For.Ide),
                };
                db.updateField();

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }

            // The in-memory reset runs only after the commit and uses the same product and grade
            // test as the update, so the items cleared are those whose links were removed.
            foreach (var mp in movimento.ProdutosOnlyEntradaSaida.Where(i => produtosIde.Contains(i.Produto.Ide) && (gradesIde == null || gradesIde.Contains(i.ProdutoGrade__Ide))))
            {
                // Each matched item gets an empty product and grade and loses its candidate XML
                // products, which puts it back among the items waiting for a product.
                mp.Produto = new Produto();
                mp.ProdutoGrade__Ide = Guid.Empty;
                mp.listProdutosXML.Clear();
            }
            return movimento;
        }

        public static bool verifAnyByProduto_Fornecedores(Guid cliFor)
        {
            var db = new Produto_FornecedoresDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Cli_For__Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, cliFor),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            // True when the supplier still has at least one product link not marked deleted.
            return db.exists();
        }

        public static void updateProdutoIde(Guid ideAntigo, Guid ideNovo) => updateIde(ideAntigo, ideNovo, false);

        public static void updateProdutoGradeIde(Guid ideAntigo, Guid ideNovo) => updateIde(ideAntigo, ideNovo, true);

        /// <summary>
        /// Shared body of updateProdutoIde and updateProdutoGradeIde. The flag picks which column
        /// is rewritten from the old id to the new one, and the "old" suffix keeps the two
        /// parameters apart.
        /// </summary>
        private static void updateIde(Guid ideAntigo, Guid ideNovo, bool grade)
        {
            var db = new Produto_FornecedoresDAL();
            if (grade)
            {
                db.field = SqlFilter.equalOnlyField(() => db.tbl.ProdutoGrade__Ide) ?? "";
                db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.ProdutoGrade__Ide, "old") + ")";
                db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoGrade__Ide), SqlDbType.UniqueIdentifier, ideNovo),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoGrade__Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo),
                };
            }
            else
            {
                db.field = SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide) ?? "";
                db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide, "old") + ")";
                db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, ideNovo),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo),
                };
            }
            db.updateField();
        }

        /// <summary>
        /// Marks every supplier of the product deleted.
        /// </summary>
        public static void delByProdutoIde(Guid produtoIde)
        {
            var db = new Produto_FornecedoresDAL();
            // Soft-deletes all the product's links, whatever the supplier or grade, with the same
            // stamp as a local change. After this, list and setFornecedorByEntrada no longer see
            // them.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status) + ", " + SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao) + ", " + SqlFilter.equalOnlyField(() => db.tbl.SaveWeb);
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoIde),
            };
            db.updateField();
        }

        public static List<Produto_Fornecedores> listProdutoFornecedoresByIdes(List<Guid> ides)
        {
            // An empty list returns at once without a query. This lookup by row Ide does not
            // filter out deleted rows.
            if (!ides.Any()) return new List<Produto_Fornecedores>();

            var db = new Produto_FornecedoresDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ides);
            return db.list();
        }
    }
}
