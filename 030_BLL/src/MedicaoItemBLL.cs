/*
 * Business rules for measurement items: required-field validation, saving with a change timestamp,
 * and a joined listing that adds product and sale-movement details. save fills a missing Ide,
 * validates the item and passes it to the DAL's save. Unlike the instalment save, it does not call
 * valNotExists first; that method is exposed on its own.
 */
using DAL;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using System.Linq.Expressions;
using System.Data;
using Util.Enumerators;
using Util.Extensions;
using Util.Exceptions;
using Entity;
using DAL.DataRecords;
using DALCore.DataRecords; 
using DALCore.Databases; 

namespace BLL
{
    public class MedicaoItemBLL
    {
        /// <summary>
        /// Checks run in order and the first failure throws ExceptionFP; a date counts as missing
        /// when it equals the default date.
        /// </summary>
        public static void isValid(MedicaoItem obj)
        {
            if (obj.Ide.isEmpty()) throw new ExceptionFP(@"Ide é obrigatório.");
            if (obj.Qtde.isZero()) throw new ExceptionFP(@"Quantidade precisa ser maior que zero.");
            if (obj.Dias.isZero()) throw new ExceptionFP(@"Quantidade de dias precisa ser maior que zero.");
            if (obj.MovimentoEmprestimo__Ide.isEmpty()) throw new ExceptionFP(@"Movimento emprestimo precisa ser informado.");
            if (obj.MovimentoProduto__Ide.isEmpty()) throw new ExceptionFP(@"Movimento produto precisa ser informado.");
            if (obj.ValorUnitario.isZero()) throw new ExceptionFP(@"Valor unitário precisa ser maior que zero.");
            if (obj.ValorTotal.isZero()) throw new ExceptionFP(@"Valor total precisa ser maior que zero.");
            if (obj.DataInicial.isDefaultDate()) throw new ExceptionFP(@"Data inicial obrigatória.");
            if (obj.DataFinal.isDefaultDate()) throw new ExceptionFP(@"Data final obrigatória.");
        }

        /// <summary>
        /// Looks up the item by Ide, with placeholder and parameter names built from the same
        /// column expression.
        /// </summary>
        public static Boolean valNotExists(MedicaoItem obj)
        {
            var db = new DAL.MedicaoItemDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };

            return db.notExists();
        }

        public static void save(MedicaoItem obj)
        {
            // Generating the Ide before isValid lets new items pass the Ide check.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);
            // A sync-bridge save keeps the incoming DataAlteracao; a local save stamps the current
            // time.
            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
            }

            MedicaoItemDAL db = new MedicaoItemDAL();
            db.save(obj);
            return;
        }

        public static List<MedicaoItem> listJoinByMedicaoIde(Guid medicaoIde)
        {
            var db = new MedicaoItemDAL();
            // Besides every item column, selects the product-movement line, the product code and
            // name, and the sale movement's sequence and internal reference.
            db.select = db.tbl.allFields() + @",
                           " + SqlField.get<int>(() => db.tbl.Movimento_ProdutoDR.Linha) + @",
                           " + SqlField.get<int>(() => db.tbl.Movimento_ProdutoDR.ProdutoDR.Codigo) + @",
                           " + SqlField.get<int>(() => db.tbl.Movimento_ProdutoDR.ProdutoDR.Nome) + @",
                           " + SqlField.get<int>(() => db.tbl.MovimentoEmprestimoDR.MovimentoVendaDR.Sequencia) + @",
                           " + SqlField.get<int>(() => db.tbl.MovimentoEmprestimoDR.MovimentoVendaDR.Ref_Interna) + @"
                        ";
            // All three joins are INNER, so an item is left out whenever its product movement,
            // product or linked sale movement row is missing. Only the first join passes the item
            // table alias; the other two pass an empty alias. The third join matches the product
            // movement's Movimento__Ide to the sale movement's Ide.
            db.join = @"
                        " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoProduto__Ide, () => db.tbl.Movimento_ProdutoDR.Ide, db.tbl.TABLE_ALIAS, null, null) + @"
                        " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.Movimento_ProdutoDR.ProdutoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Produto__Ide, () => db.tbl.Movimento_ProdutoDR.ProdutoDR.Ide, "", null, null) + @"  
                        " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoEmprestimoDR.MovimentoVendaDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.MovimentoEmprestimoDR.MovimentoVendaDR.Ide, "", null, null) + @"  
                        ";
            // The medicaoIde argument is compared with MovimentoEmprestimo__Ide, and items with
            // status EXCLUIDO are skipped.
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.MovimentoEmprestimo__Ide) + @") AND 
                          (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.MovimentoEmprestimo__Ide), SqlDbType.UniqueIdentifier, medicaoIde),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, (int)Registro.Status.EXCLUIDO)
            };
            return db.listJoin();
        }
    }
}
