/*
 * Keeps a table reservation and the table it holds in step. addReservaMesa and liberarReservaMesa
 * load the other side, validate, and set or clear the table's hold date and reservation id along
 * with the reservation's blocking or release fields. They then pass both to saveTransaction, which
 * logs, saves the reservation and updates the table in one DbHelper transaction, rolling back on
 * any exception. A table hold date in year 1900 means no reservation is held. get skips rows whose
 * Status is remove; the existence check and the bridge listing do not.
 */
using DAL;
using Entity;
using System;
using System.Collections.Generic;
using Util;
using Util.Exceptions;
using Util.Extensions;
using Util.Enumerators;
using static Util.Enumerators.Registro;
using Entity.Enumerators.PermissionValidatorEnumerators;
using DALCore.Databases.SqlRecords;

namespace BLL
{
    public class MesaReservaBLL
    {
        public const string IDE_VAZIO = "Não foi possível gerar um identificador para a reserva";
        public const string RESERVA_JA_EXISTENTE = "Já existe uma reserva para mesa atual";
        public const string DATA_RESERVA_MENORQUE_DATA_ATUAL = "A data e hora da reserva não pode ser menor ou igual a data e hora atual";
        public const string QTDE_PESSOA_ZERADA = "Insira a quantidade de pessoas na reserva";
        public const string RESERVA_NAO_ENCONTRADA = "Não foi possível encontrar a reserva";
       
        /// <summary>
        /// Only checks that the reservation already has an identifier; save calls this first and
        /// never generates one, so callers must assign Ide before saving.
        /// </summary>
        public static void isValid(MesaReserva reserva)
        {
            if (reserva.Ide.Equals(Guid.Empty))
                throw new ExceptionFP(IDE_VAZIO);
        }

        public static void isValidReservar(MesaReserva reserva, Mesa mesa)
        {
            // A table whose hold date is not in year 1900 is held, and that hold is accepted only
            // when it belongs to this same reservation, so re-saving a reservation on its own
            // table passes.
            if (!mesa.ReservaData.Year.Equals(1900)
                && !reserva.Ide.Equals(mesa.Reserva__Ide))
                throw new ExceptionFP(RESERVA_JA_EXISTENTE);
            // The comparison is inclusive, so a reservation set for exactly now is rejected as
            // well as one in the past.
            if (reserva.Data <= DateTime.Now)
                throw new ExceptionFP(DATA_RESERVA_MENORQUE_DATA_ATUAL);
            if(reserva.QtdePessoa <= 0)
                throw new ExceptionFP(QTDE_PESSOA_ZERADA);
        }

        public static void isValidLiberarReserva(MesaReserva reserva, Mesa mesa)
        {
            // Fails when the looked-up reservation or the table has an empty identifier, so
            // releasing a table with no hold stops here before anything changes.
            if (reserva.Ide.isEmpty()
                || mesa.Reserva__Ide.isEmpty())
                throw new ExceptionFP(RESERVA_NAO_ENCONTRADA); 
        }

        public static Mesa addReservaMesa(Mesa mesa, MesaReserva reserva)
        {
            try
            {
                // Blocker and blocking date are filled only when still unset, so saving an
                // existing reservation again keeps who first blocked it and when.
                if (reserva.UsuarioBloqueou__Ide.isEmpty())
                    reserva.UsuarioBloqueou__Ide = Login.get.Garcom.Ide;
                if (reserva.DataBloqueio.Year.Equals(1900))
                    reserva.DataBloqueio = DateTime.Now;
                // Only the incoming table's Ide is used; the stored copy replaces it so the
                // duplicate-hold check sees the saved reservation.
                mesa = MesaBLL.get(mesa.Ide);
                isValidReservar(reserva, mesa);
                // The table is held from PreBloqueio minutes before the reservation time: a
                // reservation at 20:00 with PreBloqueio 30 gives a hold date of 19:30.
                mesa.ReservaData = reserva.Data.AddMinutes(reserva.PreBloqueio * -1);
                mesa.Reserva__Ide = reserva.Ide;
                saveTransaction(reserva, mesa);
                return mesa;
            }
            catch { throw; }
        }

        public static Mesa liberarReservaMesa(Mesa mesa)
        {
            try
            {
                // The reservation is found through the table's own Reserva__Ide, and get ignores
                // rows already marked removed.
                MesaReserva reserva = get(mesa.Reserva__Ide);
                isValidLiberarReserva(reserva, mesa);
                reserva.UsuarioDesbloqueou__Ide = Login.get.Garcom.Ide;
                reserva.DataDesbloqueou = DateTime.Now;
                // Marking it removed makes later get calls skip it while the row stays stored, and
                // the two lines below release the table.
                reserva.Status = Status.remove.toInt();
                mesa.ReservaData = Tool.getDefaultDateTime();
                mesa.Reserva__Ide = Guid.Empty;
                saveTransaction(reserva, mesa);
                return mesa;
            }
            catch { throw; }
        }
        
        public static void save(MesaReserva obj)
        {
            isValid(obj);
            // A sync-bridge session keeps the incoming DataAlteracao and SaveWeb; any other
            // session stamps the change time and sets SaveWeb to false.
            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }
            MesaReservaDAL db = new MesaReservaDAL();
            // Insert or update is chosen by Ide alone with no Status filter, so a removed row with
            // the same Ide is updated, not inserted again.
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        public static void saveTransaction(MesaReserva reserva, Mesa mesa)
        {
            try
            {
                // The log entry, the reservation and the table update commit together; the catch
                // rolls all of them back and rethrows.
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                if (!Login.get.IsSyncBridge)
                    LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.MesaReserva.logGravou(reserva.Ide.ToString()), Tela.MesaReserva);
                save(reserva);
                MesaBLL.setMesaReserva(mesa);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch { DALCore.Databases.DbHelper.instance.Rollback(); throw; }
        }
        
        public static bool valNotExists(MesaReserva obj)
        {
            MesaReservaDAL db = new MesaReservaDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide),
                        System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
                };
            return db.notExists();
        }
        
        public static void del(Guid pk)
        {
            try
            {
                // Checked before the transaction begins, so a missing permission throws without
                // opening a transaction.
                PermissionValidatorBLL.valPermissao(Tela.MesaReserva, TipoPermissionEnumerator.Apagar);
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.MesaReserva.logApagou(pk.ToString()), Tela.MesaReserva);
                // Without the bridge the row is physically deleted; with it the row is kept and
                // marked removed through save, which also stamps DataAlteracao outside a
                // sync-bridge session.
                if (!Login.get.BridgeOn)
                {
                    MesaReservaDAL db = new MesaReservaDAL();
                    db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Ide) + ")";
                    db.param = new List<System.Data.SqlClient.SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide),
                        System.Data.SqlDbType.UniqueIdentifier, pk)
                };
                    db.del();
                }
                else
                {
                    MesaReserva m = get(pk);
                    m.Status = Status.remove.toInt();
                    save(m);
                }
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }
        
        public static void delAll()
        {
            // Deletes every reservation row with no permission check, log entry or transaction.
            new MesaReservaDAL().delAll();
        }
        
        public static MesaReserva get(Guid pk)
        {
            MesaReservaDAL db = new MesaReservaDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide),
                        System.Data.SqlDbType.UniqueIdentifier, pk),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),
                        System.Data.SqlDbType.Int, Status.remove.toInt())
                };
            return db.get();
        }

        public static List<MesaReserva> listAll_Bridge(DateTime data_alteracao)
        {
            MesaReservaDAL db = new MesaReservaDAL();
            // Inclusive lower bound on DataAlteracao with no Status filter, so reservations marked
            // removed are listed too.
            db.where = "(" + SqlFilter.greaterEqual(() => db.tbl.DataAlteracao) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao),
                        System.Data.SqlDbType.DateTime, data_alteracao)
                };
            return db.list();
        }

    }
}
