/*
 * Keeps last-purchase tax data for each product and branch (Filial__Codigo), where branch 0 holds
 * the general row used when a branch has none. Stock entries update it automatically through
 * setDadosAndUpdateUltimaCompra, which picks the branch from the entry config and overwrites only
 * older data. Manual entry goes through validAndAddRow, then updateDadosManual, then
 * saveTransaction. Every write ends in save, which validates the row, stamps it outside the sync
 * bridge, and inserts or updates depending on whether the Ide already exists.
 */
using DAL;
using Entity;
using Entity.Configs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Util;
using Util.Exceptions;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using DALCore.Databases;

namespace BLL
{
    public class ProdutoUltimaCompraBLL
    {
        /// <summary>
        /// Requires both the row's Ide and its Produto__Ide to be non-empty; save calls it, so
        /// every write path is checked before touching the database.
        /// </summary>
        public static void isValid(ProdutoUltimaCompra dadoUltimaCompra) {

            if (dadoUltimaCompra.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");

            if (dadoUltimaCompra.Produto__Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");

        }

        /// <summary>
        /// True when no row with this Ide exists, whatever its Status, so a soft-deleted row counts
        /// as existing and is updated rather than inserted again.
        /// </summary>
        public static bool valNotExists(ProdutoUltimaCompra obj) {

            var db = new ProdutoUltimaCompraDAL();

            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };

            return db.notExists();
        }

        public static void save(ProdutoUltimaCompra obj)
        {

            isValid(obj);

            // Outside the sync bridge only DataAlteracao is refreshed; there is no SaveWeb
            // handling for this table.
            if (!Login.get.IsSyncBridge) 
                obj.DataAlteracao = DateTime.Now;

            var db = new ProdutoUltimaCompraDAL();

            // This is an upsert by Ide, done as an existence query followed by a separate insert
            // or update.
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// All rows are saved on the shared DbHelper.instance transaction; the first validation or
        /// database error rolls back every row of the batch and is rethrown to the caller.
        /// </summary>
        public static void saveTransaction(List<ProdutoUltimaCompra> dadosUltimaCompra) {

            try {

                DbHelper.instance.BeginTransaction();

                foreach (var obj in dadosUltimaCompra) {
                    isValid(obj);
                    save(obj);
                }

                DbHelper.instance.Commit();

            } catch {

                DbHelper.instance.Rollback();

                throw;
            }

        }

        /// <summary>
        /// Looks only at branch 0 and the logged branch, skipping Excluido rows; the descending
        /// branch order puts the branch row first, e.g. with logged branch 3 and rows for 0 and 3
        /// the branch-3 row wins, and with only 0 the general row is used.
        /// </summary>
        public static ProdutoUltimaCompra get(Guid produto__Ide) {
            
            var db = new ProdutoUltimaCompraDAL();

            db.where = "(" + SqlFilter.equal(()=> db.tbl.Produto__Ide) + @"
                       AND " + SqlFilter.inForInt(() => db.tbl.Filial__Codigo, new List<int>() { 0, Login.get.Filial.Codigo} ) + @"
                       AND " + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produto__Ide),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Excluido),
            };

            db.orderby = SqlOrderBy.descending(()=> db.tbl.Filial__Codigo);

            return db.getOrderBy();
        }

        /// <summary>
        /// Matches the exact branch with no Status filter, so a soft-deleted row can be returned.
        /// </summary>
        public static ProdutoUltimaCompra get(Guid produtoIde, int filial) {

            var db = new ProdutoUltimaCompraDAL();

            db.where = SqlFilter.equal(() => db.tbl.Produto__Ide) + @"
                       AND " + SqlFilter.equal(() => db.tbl.Filial__Codigo);

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial)
            };

            return db.get();
        }

        /// <summary>
        /// Lists every non-deleted row of the product in ascending branch order, so branch 0 comes
        /// first.
        /// </summary>
        public static List<ProdutoUltimaCompra> list(Guid produtoIde) {
            
            var db = new ProdutoUltimaCompraDAL();

            db.where = "(" + SqlFilter.equal(() => db.tbl.Produto__Ide) + @" AND 
                           " + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.orderby = SqlOrderBy.ascending(() => db.tbl.Filial__Codigo) + "";

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Excluido),
            };

            return db.list();
        }

        /// <summary>
        /// The config value ImplementaImpostoRetidoProduto chooses the behaviour: NaoAtualiza
        /// skips, AtualizaDadosByFilialLogadaMantemDadoGeral writes to the logged branch, and any
        /// other value writes to branch 0. A null config does nothing.
        /// </summary>
        internal static void setDadosAndUpdateUltimaCompra(Movimento_Produto movimentoProduto, Movimento movimento, Entrada_Config configTelaEntrada)
        {

            if (configTelaEntrada == null)
                return;

            if (configTelaEntrada.ImplementaImpostoRetidoProduto.isNotEquals((int)Entity.Enumerators.EstoqueEnumerators.EntradaEnumerators.ComportamentoSaveDadoUltimaCompraEnumerator.NaoAtualiza)) {

                var filial = configTelaEntrada.ImplementaImpostoRetidoProduto.Equals((int)Entity.Enumerators.EstoqueEnumerators.EntradaEnumerators.ComportamentoSaveDadoUltimaCompraEnumerator.AtualizaDadosByFilialLogadaMantemDadoGeral) ? Login.get.Filial.Codigo : 0;


                var produtoUltimaCompra = get(movimentoProduto.Produto__Ide, filial);
                // The invoice issue date is used when it is set; otherwise the movement date is
                // used.
                var data = movimento.Nota_Entrada_Emissao.isNotDefaultDate() ? movimento.Nota_Entrada_Emissao : movimento.Data;

                // Only a strictly newer purchase overwrites; e.g. a stored Data of the 12th blocks
                // an entry issued on the 10th or the 12th.
                if (produtoUltimaCompra.Data < data) {

                    produtoUltimaCompra.setValues(movimentoProduto, movimento, filial);
                    
                    save(produtoUltimaCompra);
                }
            }
        }

        /// <summary>
        /// Validates a manually typed row: it needs write permission on Tela.Produto, a set date,
        /// no negative values and not all values zero. The row is then added to the caller's list
        /// and saved at once.
        /// </summary>
        public static void validAndAddRow(ProdutoUltimaCompra produtoUltimaCompra, List<ProdutoUltimaCompra> dadosUltimaCompra)
        {

            PermissionValidatorBLL.valPermissao(Tela.Produto, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, null);

            if (produtoUltimaCompra.Data.isDefaultDate()) throw new ExceptionFP("Data inválida.");

            if (produtoUltimaCompra.BaseStRetido.isLessThanZero()) throw new ExceptionFP("Este valor não pode ser negativo (Base ST retido)");

            if (produtoUltimaCompra.ValorIcmsSubstituto.isLessThanZero()) throw new ExceptionFP("Este valor não pode ser negativo (Valor ICMS substituto)");

            if (produtoUltimaCompra.ValorIcmsStRetido.isLessThanZero()) throw new ExceptionFP("Este valor não pode ser negativo (Valor ST retido)");

            if (produtoUltimaCompra.PercentualIcmsSt.isLessThanZero()) throw new ExceptionFP("Este valor não pode ser negativo (% ST)");

            if (produtoUltimaCompra.BaseFcpStRetido.isLessThanZero()) throw new ExceptionFP("Este valor não pode ser negativo (Base FCP ST retido)");

            if (produtoUltimaCompra.PercentualFcpStRetido.isLessThanZero()) throw new ExceptionFP("Este valor não pode ser negativo (% FCP ST retido)");

            if (produtoUltimaCompra.ValorFcpStRetido.isLessThanZero()) throw new ExceptionFP("Este valor não pode ser negativo (Valor FCP ST retido)");

            if (produtoUltimaCompra.areAllValuesZero()) throw new ExceptionFP("Dados de última compra inválidos");

            // Rows with the same Ide are skipped, so editing a row does not collide with itself;
            // deleted rows do not block a branch.
            if (dadosUltimaCompra.Exists(i => i.Filial__Codigo.Equals(produtoUltimaCompra.Filial__Codigo) && i.Ide.isNotEquals(produtoUltimaCompra.Ide) && i.Status.isNotApagado())) {
                throw new ExceptionFP("Já existe um registro com essa filial!");
            }

            // The key is set before the row is added and saved, so the list and the database hold
            // the same Ide.
            produtoUltimaCompra.Ide = produtoUltimaCompra.Ide.genGuidIfEmpty();

            // The row is added before saving, so if the save throws it stays in the caller's list.
            dadosUltimaCompra.Add(produtoUltimaCompra);

            updateDadosManual(produtoUltimaCompra);
        }

        public static void updateDadosManual(ProdutoUltimaCompra produtoUltimaCompra) {

            // Clears the link to a stock movement, because this row comes from direct input rather
            // than from setValues.
            produtoUltimaCompra.Movimento__Ide = Guid.Empty;

            saveTransaction(new List<ProdutoUltimaCompra>() { produtoUltimaCompra });
        }

        /// <summary>
        /// Soft delete via save, so validation and the DataAlteracao stamp still apply.
        /// </summary>
        public static void del(ProdutoUltimaCompra produtoUltimaCompra) {
            
            produtoUltimaCompra.Status = (int)Util.Enumerators.Registro.Status.Excluido;

            save(produtoUltimaCompra);
        }

        /// <summary>
        /// Reads only the Ide column for the branch and product pair, without any Status filter.
        /// </summary>
        public static Guid getIde(int filial, Guid produtoIde) {
            
            var db = new ProdutoUltimaCompraDAL();

            db.field = SqlField.onlyField(() => db.tbl.Ide);

            db.where = SqlFilter.equalOnlyField(() => db.tbl.Filial__Codigo) + @" AND
                          " + SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide);

            db.param = new List<SqlParameter>(){

                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produtoIde)
            };

            return db.execScalarGuid();
        }
    }
}
