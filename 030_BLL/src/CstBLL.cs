/*
 * Provides the business rules for Cst records: validation, saving as an insert or an update
 * depending on whether the Ide already has a row, a bulk rewrite of the ClasseImposto reference,
 * and code lookups that leave out rows whose Status is excluido. Each method builds a new CstDAL,
 * fills its where, param and, when needed, select, join or field strings, and then calls one DAL
 * operation. getListCstFromMovimento collects the codes from a movement's products and finds them
 * with listJoinClasseImposto. It creates any missing codes in a single transaction through
 * createCstTransaction.
 */
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util.Exceptions;
using Util.Extensions;
using static Util.Enumerators.Registro;

namespace BLL
{
    public class CstBLL
    {

        #region IS VALID METHODS

        /// <summary>
        /// The checks run in order, and the first one that fails throws ExceptionFP with its
        /// message. A Tipo equal to the nenhum value counts as missing.
        /// </summary>
        public static void isValid(Cst obj)
        {
            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Informe uma Ide");
            if (obj.Codigo.isEmpty())
                throw new ExceptionFP("Informe o código da CST ou CSOSN");
            if (obj.Tipo.Equals((int)Cst.TIPO_CST.nenhum))
                throw new ExceptionFP("Informe um tipo de CST válido");
        }

        /// <summary>
        /// Filters on Ide only and ignores Status, so a row marked excluido still counts as
        /// existing. save uses the result to choose between insert and update.
        /// </summary>
        public static bool valNotExists(Cst obj)
        {
            CstDAL db = new CstDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get( () => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
                };
            return db.notExists();
        }

        #endregion

        #region SAVE & SP METHODS

        public static void save(Cst obj)
        {
            isValid(obj);
            // Outside the sync bridge, the change date is stamped and SaveWeb is cleared. Under
            // the sync bridge, the incoming values are kept as received.
            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }
            CstDAL db = new CstDAL();
            // This runs after isValid, so an empty Ide has already thrown before the existence
            // query.
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// Points every Cst row from ideAntigo to ideNovo. The "old" suffix gives the where clause
        /// its own parameter name, so the two Guids do not clash with the parameter of the field
        /// being set.
        /// </summary>
        internal static void updateClasseImpostoIde(Guid ideAntigo, Guid ideNovo)
        {
            CstDAL db = new CstDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.ClasseImposto__Ide) ?? "";
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.ClasseImposto__Ide, "old") + ")";
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get( () => db.tbl.ClasseImposto__Ide), System.Data.SqlDbType.UniqueIdentifier, ideNovo),
                    SqlDbParameter.create(SqlFilter.get( () => db.tbl.ClasseImposto__Ide, "old"), System.Data.SqlDbType.UniqueIdentifier, ideAntigo)
                };
            db.updateField();
        }

        #endregion

        #region LIST METHODS

        public static List<Cst> listJoinClasseImposto(List<string> listCst)
        {
            CstDAL db = new CstDAL();
            // The ClasseImposto columns are selected so listJoin can fill ClasseImpostoDR. The
            // left join keeps Csts that have no class.
            db.select = db.tbl.allFields() + ", " + db.tbl.ClasseImpostoDR.allFields();
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.ClasseImpostoDR.TABLE_ALIAS,
                                          () => db.tbl.ClasseImposto__Ide,
                                          () => db.tbl.ClasseImpostoDR.Ide, db.tbl.TABLE_ALIAS) ?? "";
            // Matches on Codigo only, not Tipo, so the result can hold rows of other types that
            // share a code.
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")" +
                        "  AND (" + SqlFilter.inForString(() => db.tbl.Codigo, listCst) + ")";
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get( () => db.tbl.Status), System.Data.SqlDbType.Int, Status.excluido.toInt())
                };
            return db.listJoin();
        }

        /// <summary>
        /// Busca e retorna uma lista de Csts pelo movimento passado como parâmetro. Se o Cst não existir na tabela, ele é criado e retornado na mesma lista
        /// </summary>
        /// <param name="mov"></param>
        /// <returns></returns>
        public static List<Cst> getListCstFromMovimento(Movimento mov)
        {
            List<Cst> listCst = new List<Cst>();
            List<Entity.Models.View.ImportXmlViewModels.CstViewModel> listCodigoTipoCst = new List<Entity.Models.View.ImportXmlViewModels.CstViewModel>();
            //Buscando csts
            listCodigoTipoCst = mov.ProdutosOnlyEntradaSaida.Where(i => i.ICMS_CST.isNotEmpty()).Select(i => Entity.Models.View.ImportXmlViewModels.CstViewModel.Icms(i.ICMS_CST)).ToList();
            listCodigoTipoCst.AddRange(mov.ProdutosOnlyEntradaSaida.Where(i => i.CSOSN.isNotEmpty()).Select(i => Entity.Models.View.ImportXmlViewModels.CstViewModel.Csosn(i.CSOSN)).ToList());
            listCodigoTipoCst.AddRange(mov.ProdutosOnlyEntradaSaida.Where(i => i.PIS_CST.isNotEmpty()).Select(i => Entity.Models.View.ImportXmlViewModels.CstViewModel.Pis(i.PIS_CST)).ToList());
            listCodigoTipoCst.AddRange(mov.ProdutosOnlyEntradaSaida.Where(i => i.COFINS_CST.isNotEmpty()).Select(i => Entity.Models.View.ImportXmlViewModels.CstViewModel.Cofins(i.COFINS_CST)).ToList());
            listCodigoTipoCst.AddRange(mov.ProdutosOnlyEntradaSaida.Where(i => i.IPI_CST.isNotEmpty()).Select(i => Entity.Models.View.ImportXmlViewModels.CstViewModel.Ipi(i.IPI_CST)).ToList());
            //Removendo os duplicados
            listCodigoTipoCst = listCodigoTipoCst.GroupBy(i => new { i.Codigo, i.Tipo })
                .Select(grp => grp.First()).ToList();
            // With no codes at all, no query is made and an empty list is returned.
            if (listCodigoTipoCst.Any())
            {
                //Buscando lista existente
                listCst = listJoinClasseImposto(listCodigoTipoCst.Select(i => i.Codigo).ToList());
                //Definindo os Cst localizado sno banco
                listCst = listCst.Where(i => listCodigoTipoCst.Any(j => j.Codigo.Equals(i.Codigo) && j.Tipo.Equals(i.Tipo))).ToList();
                //Criando os não localizados no banco, para vincula-los as ClasseImposto
                var listCodigoTipoCstInexistente = listCodigoTipoCst.Where(i => !listCst.Any(j => j.Codigo.Equals(i.Codigo) && j.Tipo.Equals(i.Tipo))).ToList();
                if (listCodigoTipoCstInexistente.Any())
                    listCst.AddRange(createCstTransaction(listCodigoTipoCstInexistente));
                //Copiando os codigos dos CSTs para o CstMov, para serem usados na emissão do livro de entrada e saída
                //que normalmente busca o CstMov, podendo ser modificado pelo usuário. Se o CstMov não existir, usa o Cst
                listCst.ForEach(i => i.CstMov = i.CstMov.isEmpty() ? i.Codigo : i.CstMov);
            }
            return listCst;
        }

        /// <summary>
        /// Interna. Cria uma lista de CSTs, se houver problema ao criar faz o rollback
        /// </summary>
        /// <param name="listCodigoTipoCstInexistente"></param>
        /// <returns></returns>
        private static List<Cst> createCstTransaction(List<Entity.Models.View.ImportXmlViewModels.CstViewModel> listCodigoTipoCstInexistente)
        {
            try
            {
                // All inserts share one transaction. If any save throws, all of them are rolled
                // back and the exception is rethrown, so the caller never gets a partial list. The
                // new rows set only Ide, Codigo and Tipo, and they go straight to dal.save, so
                // CstBLL.isValid and the DataAlteracao stamp are not applied.
                DbHelper.instance.BeginTransaction();
                List<Cst> list = new List<Cst>();
                CstDAL dal = new CstDAL();
                foreach (var item in listCodigoTipoCstInexistente)
                {
                    Cst cst = new Cst();
                    cst.Ide = Guid.NewGuid();
                    cst.Codigo = item.Codigo;
                    cst.Tipo = item.Tipo;
                    dal.save(cst);
                    list.Add(cst);
                }
                DbHelper.instance.Commit();
                return list;
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Busca a lista de CSTs de acordo com a lista de codigos
        /// </summary>
        /// <param name="codigosCst"></param>
        /// <returns></returns>
        public static List<Cst> listCstByCodigo(List<string> codigosCst)
        {
            // An empty list returns a new empty list without querying.
            if (codigosCst.isEmpty())
                return new List<Cst>();
            CstDAL db = new CstDAL();
            // Selects rows whose Codigo is in the list and whose Status is not excluido. The only
            // bound parameter is the status value, and inForString builds the code list into the
            // filter.
            db.where = SqlFilter.inForString(() => db.tbl.Codigo, codigosCst) + $" AND \r\n                          " +
                          $"{SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get( () => db.tbl.Status), System.Data.SqlDbType.Int, Status.excluido.toInt())
                };
            return db.list();
        }

        #endregion
    }
}
