/*
 * Applies the business rules for a movimento's delivery-status records. It validates them, saves
 * them as an insert or an update, clears the PendenteIfood flag in bulk, lists records still
 * pending for iFood, and deletes records by status. save fills in Ide, Data and, outside the sync
 * bridge, Data_Alteracao before isValid runs, so those checks only fail when isValid sees raw
 * input. valNotExists then decides between insert and update by movimento and status. Most methods
 * build a fresh Movimento_Delivery_StatusDAL, set its where, field and param text, then call one
 * operation on it; listByMovimentoIde uses the shared static repository instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entity;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using System.Data;
using DAL.DataRecords;
using Util;
using Util.Exceptions;
using Util.Extensions;
using DAL.Repositorys;
using DALCore.DataRecords;
using Entity.Configs;
using Util.Enumerators;

namespace BLL
{
    public class Movimento_Delivery_StatusBLL
    {
        /// <summary>
        /// Shared by every call through the static class; only listByMovimentoIde reads through it.
        /// </summary>
        private static Movimento_Delivery_StatusRepository db = new Movimento_Delivery_StatusRepository();

        /// <summary>
        /// Integer codes of eleven delivery statuses, converted once when the type is initialized;
        /// the list is public and mutable.
        /// </summary>
        public static List<int> ListStatusDefault = new List<int> {
            Movimento_Delivery_Status.DELIVERY_STATUS.AguardandoEntrega.toInt(),
            Movimento_Delivery_Status.DELIVERY_STATUS.Conferencia.toInt(),
            Movimento_Delivery_Status.DELIVERY_STATUS.Cancelada.toInt(),
            Movimento_Delivery_Status.DELIVERY_STATUS.Entregando.toInt(),
            Movimento_Delivery_Status.DELIVERY_STATUS.PRONTO_PARA_ENTREGA.toInt(),
            Movimento_Delivery_Status.DELIVERY_STATUS.MesaLibreParaUso.toInt(),
            Movimento_Delivery_Status.DELIVERY_STATUS.Entregue.toInt(),
            Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_RETIRADA.toInt(),
            Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_CONFIRMACAO.toInt(),
            Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_CANCELAMENTO.toInt(),
            Movimento_Delivery_Status.DELIVERY_STATUS.SOLICITANDO_CANCELAMENTO.toInt()
        };

        /// <summary>
        /// Throws at the first failing rule, in the order written, so a record with both an empty
        /// Ide and an empty movimento reports only the Ide message. The date 1900-01-01 is treated
        /// as an unset Data.
        /// </summary>
        private static void isValid(Entity.Movimento_Delivery_Status o)
        {
            if (o.Ide.Equals(Guid.Empty))
                throw new ExceptionFP("Não foi gerado identificador para a mudança de status de delivery do movimento");

            if (o.Movimento__Ide.Equals(Guid.Empty))
                throw new ExceptionFP("É obrigatório informar o Ide do movimento para alteração de status de delivery");

            if (o.Status_Delivery.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.NV.toInt()))
                throw new ExceptionFP("Não foi possvel identificar o status de delivery para o movimento");

            if (o.Data.Equals(new DateTime(1900, 1, 1)))
                throw new ExceptionFP("É necessário informar a hora da mudança de status de delivery para o movimento");
        }

        /// <summary>
        /// Returns true when no row carries this exact movimento and status pair. Ide plays no part
        /// in the lookup, so save uses this to update the existing row for a repeated status rather
        /// than add another.
        /// </summary>
        public static bool valNotExists(Entity.Movimento_Delivery_Status obj)
        {
            var db = new Movimento_Delivery_StatusDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Status_Delivery) + " AND " + SqlFilter.equal(() => db.tbl.Movimento__Ide) + ")";

            db.param = new List<SqlParameter> {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, obj.Movimento__Ide)
                    , SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status_Delivery), SqlDbType.Int, obj.Status_Delivery)
                    };

            return db.notExists();
        }

        /// <summary>
        /// Checks run in order. Because of the ||, an empty movimento Ide throws before the product
        /// list is read. The client-code-1 rule applies only when the logged-in Gourmet config sets
        /// BloqueiaDeliveryParaConsumidor.
        /// </summary>
        public static void isValidIniciarDeliveryGourmet(Entity.Movimento movimento, bool desmembramentoMesaAtivo)
        {
            if (movimento.Ide.isEmpty() || !movimento.ProdutosOnlyEntradaSaida.Any())
                throw new ExceptionFP("Antes de marcar o movimento como delivery é necessário lançar ao menos um produto");

            if (Login.get.Gourmet.Tipo.Equals(Gourmet_Config.TIPO_INICIA_GOURMET.PDV.toInt()))
                throw new ExceptionFP("Terminal tipo lançamento não permite Delivery");

            if (desmembramentoMesaAtivo)
                throw new ExceptionFP("Não permite definir Delivery durante o desmebramento de mesa.");

            if (MovimentoBLL.isDesefetivadoDb(movimento.Ide))
                throw new ExceptionFP("Sequencia já foi desefetivada.");

            if (movimento.Cli_For__Codigo.Equals(1) && Login.get.Gourmet.BloqueiaDeliveryParaConsumidor)
                throw new ExceptionFP("Não é possível definir delivery para cliente 1 - Consumidor");
        }

        /// <summary>
        /// Zero or negative order numbers are rejected before any query. Otherwise it throws if any
        /// row already holds that CodigoTelriBex, whatever its movimento or status.
        /// </summary>
        public static void isValidImportar(int numeroPedido)
        {
            if (numeroPedido.isLessThanEqualToZero())
                throw new ExceptionFP("É necessário informar o número do pedido");

            var db = new Movimento_Delivery_StatusDAL();
            db.where = SqlFilter.equal(() => db.tbl.CodigoTelriBex) ?? "";

            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.CodigoTelriBex), SqlDbType.Int, numeroPedido) };

            if (db.exists())
                throw new ExceptionFP("Este pedido já foi importado");
        }

        public static void save(Entity.Movimento_Delivery_Status o)
        {
            try
            {
                // An Ide the caller supplied is kept; a new one is generated only when it is
                // empty.
                if (o.Ide.Equals(Guid.Empty)) o.Ide = Guid.NewGuid();
                // Under the sync bridge the incoming Data_Alteracao is left as received instead of
                // being restamped.
                if (!Login.get.IsSyncBridge) o.Data_Alteracao = DateTime.Now;
                
                // Data is always overwritten with the current time, so a Data the caller set is
                // discarded.
                o.Data = DateTime.Now;

                isValid(o);

                var db = new Movimento_Delivery_StatusDAL();

                // Existence is keyed on movimento plus status. Saving status X twice for one
                // movimento takes the update branch the second time.
                if (valNotExists(o)) db.insert(o);
                else db.update(o);
            }
            catch { throw; }
        }

        /// <summary>
        /// Builds a record and sends it through save. Data_Alteracao is set here as well, so it is
        /// present even under the sync bridge, where save leaves it untouched.
        /// </summary>
        public static void genNewDeliveryStatus(Guid ideMovimento, Movimento_Delivery_Status.DELIVERY_STATUS status_delivery, bool pendenteIfood = false)
        {
            save(new Movimento_Delivery_Status {
                Movimento__Ide = ideMovimento,
                Status_Delivery = status_delivery.toInt(),
                PendenteIfood = pendenteIfood,
                Data_Alteracao = DateTime.Now
            });
        }

        /// <summary>
        /// Sets PendenteIfood to false on every row whose Ide appears in listIde, using one IN
        /// filter built from the guids.
        /// </summary>
        public static void updateToNotPendenteIfood(List<Guid> listIde)
        {
            var db = new Movimento_Delivery_StatusDAL();

            db.field = SqlFilter.equalOnlyField(() => db.tbl.PendenteIfood) ?? "";
            db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, listIde) ?? "";
            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.PendenteIfood), SqlDbType.Bit, false)
            };
            db.updateField();
        }

        /// <summary>
        /// Clears PendenteIfood and stamps Data_Alteracao with now on every status row of the
        /// movimento, not just the latest one.
        /// </summary>
        public static void updateToNotPendenteIfoodByIdeMovimento(Guid ide)
        {
            var db = new Movimento_Delivery_StatusDAL();
            db.field = $@"{SqlFilter.equalOnlyField(() => db.tbl.PendenteIfood)}, 
                          {SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao)}";

            db.where = SqlFilter.equalOnlyField(() => db.tbl.Movimento__Ide) ?? "";

            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.PendenteIfood), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, ide)
            };
            db.updateField();
        }

        /// <summary>
        /// Returns status rows joined to their movimento, oldest Data first. Both status fields
        /// must differ from QUALQUER, the flag must still be pending, and the delivery status must
        /// be one of the four listed. Data must fall on or after the date seven days back: run on
        /// the 20th, rows from the 13th onward qualify. Movimentos whose IdIfood is Guid.Empty are
        /// excluded.
        /// </summary>
        public static List<Entity.Movimento_Delivery_Status> listMovimentosPendenteIfood()
        {
            var db = new Movimento_Delivery_StatusDAL();
            // The movimento reference must exist before allFields and the join below read its
            // alias and columns.
            db.tbl.MovimentoDR = new MovimentoCoreDR();

            List<int> listStatusDelivery = new List<int> {
                Movimento_Delivery_Status.DELIVERY_STATUS.PREPARACAO.toInt(),
                Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_RETIRADA.toInt(),
                Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA.toInt(),
                Movimento_Delivery_Status.DELIVERY_STATUS.SOLICITANDO_CANCELAMENTO.toInt()
            };

            db.select = $@"{db.tbl.allFields()}, {db.tbl.MovimentoDR.allFields()}";
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.TABLE_ALIAS) ?? "";
            // Each placeholder here is matched by name to the parameter list that follows, so a
            // filter and its parameter must be added or removed together.
            db.where = $@"{SqlFilter.notEqual(() => db.tbl.Status)} AND 
                          {SqlFilter.greaterEqualOnlyDate(() => db.tbl.Data)} AND 
                          {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND                           
                          {SqlFilter.equal(() => db.tbl.PendenteIfood)} AND 
                          {SqlFilter.inForInt(() => db.tbl.Status_Delivery, listStatusDelivery)} AND
                          {SqlFilter.notEqual(() => db.tbl.MovimentoDR.IdIfood)}";

            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.QUALQUER.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data), SqlDbType.DateTime, DateTime.Now.AddDays(-7)),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Registro.Status.QUALQUER.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.PendenteIfood), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.IdIfood), SqlDbType.UniqueIdentifier, Guid.Empty)
            };

            db.orderby = SqlOrderBy.ascending(() => db.tbl.Data) ?? "";

            return db.listJoinReferenceIfood();
        }

        /// <summary>
        /// Filters through the repository and sorts by Data in memory, giving the movimento's
        /// status history in time order.
        /// </summary>
        public static List<Entity.Movimento_Delivery_Status> listByMovimentoIde(Guid movimentoIde)
        {
            return (from i in db.Get(i => i.Movimento__Ide.Equals(movimentoIde))
                    orderby i.Data
                    select i).ToList() ?? new List<Entity.Movimento_Delivery_Status>();
        }

        /// <summary>
        /// Deletes rows in every movimento whose Status_Delivery code is greater than the given
        /// status's code and whose Status is not QUALQUER. With a given code of 3, rows coded 4 and
        /// above go and rows coded 3 or lower stay.
        /// </summary>
        public static void delByStatus(Movimento_Delivery_Status.DELIVERY_STATUS novoStatus)
        {
            var db = new Movimento_Delivery_StatusDAL();
            db.where = $@"
                         {SqlFilter.greaterOnlyField(() => db.tbl.Status_Delivery)} AND
                         {SqlFilter.notEqualOnlyField(() => db.tbl.Status)}
                         ";
            db.param = new List<SqlParameter> {
            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status_Delivery), SqlDbType.Int, novoStatus.toInt()),
            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.QUALQUER.toInt()) };
            db.del();
        }
    }
}
