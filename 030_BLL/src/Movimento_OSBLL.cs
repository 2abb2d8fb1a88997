/*
 * Holds the business rules for service-order records (Movimento_OS): validation, saving with code
 * assignment, closing and reopening, soft deletion and the history, sync and lookup queries. Two
 * storage paths exist side by side. The SQL builders (Movimento_OSDAL, MovimentoDAL) serve save,
 * del, close/reopen and most reads. The shared static repository serves old_save, saveToBridge and
 * the Bridge listings, and it joins a caller's transaction when a UnitOfWork is passed. Validators
 * throw ExceptionFP before any write. The session flags Login.get.IsSyncBridge and ModoBridge
 * change how codes are assigned and which checks apply.
 */
using DAL;
using DAL.DataRecords;
using DAL.Repositorys;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DevExpress.Mvvm.Native;
using Entity;
using Entity.Enumerators;
using Entity.Models;
using Entity.Models.View;
using Entity.Models.View.OrdemServicoViewModel;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    /// <summary>
    /// Stateless apart from the static repository below, so every member is static and can be
    /// called from anywhere.
    /// </summary>
    public class Movimento_OSBLL
    {
        /// <summary>
        /// One repository instance shared by all calls; methods that receive a UnitOfWork pass its
        /// Context to it so the reads and writes happen inside that transaction.
        /// </summary>
        static DAL.Repositorys.Movimento_OSRepository linq = new DAL.Repositorys.Movimento_OSRepository();

        /// <summary>
        /// The identifier must always be set. The remaining checks run only when validDadosOs is
        /// true: mandatory text and references, a declared priority value, the stored closed flag,
        /// and the ten configurable custom fields.
        /// </summary>
        static void isValid(Movimento_OS o, bool validDadosOs)
        {
            if (o.Ide.Equals(Guid.Empty)) throw new ExceptionFP("Não foi gerado identificador para o Movimento OS.");

            if (validDadosOs)
            {
                if (string.IsNullOrEmpty(o.Problema_Relatado)) throw new ExceptionFP("Problema relatado é obrigatório.");
                if (o.OS_Situacao__Ide.Equals(Guid.Empty)) throw new ExceptionFP("Situação da OS é obrigatória.");
                if (o.OS_Tipo__Ide.Equals(Guid.Empty)) throw new ExceptionFP("Tipo da OS é obrigatória.");
                // Enum.IsDefined rejects any integer that is not one of the declared PRIORIDADE
                // values, so an unset or out-of-range priority fails here.
                if (!Enum.IsDefined(typeof(Movimento_OS.PRIORIDADE), o.Prioridade)) throw new ExceptionFP("Prioridade da OS é obrigatória.");

                // Reads the stored row by Ide, so it is the persisted Fechada flag that blocks the
                // edit, not the in-memory one; during Bridge sync the check is skipped so incoming
                // closed orders can still be written.
                if (!Login.get.IsSyncBridge && isFechadaDb(o)) throw new ExceptionFP("Não é possível alterar ordem de serviço fechada");

                // The custom-field configuration is loaded on every validation, and each of the
                // ten fields is checked against its own type, required flag and name.
                var osConfigs = BLL.Configs.DadosOSConfigBLL.get();

                isValidValorCampo(o.Campo1, osConfigs.Campo1.Tipo, osConfigs.Campo1.CampoObrigatorio, osConfigs.Campo1.CampoNome);
                isValidValorCampo(o.Campo2, osConfigs.Campo2.Tipo, osConfigs.Campo2.CampoObrigatorio, osConfigs.Campo2.CampoNome);
                isValidValorCampo(o.Campo3, osConfigs.Campo3.Tipo, osConfigs.Campo3.CampoObrigatorio, osConfigs.Campo3.CampoNome);
                isValidValorCampo(o.Campo4, osConfigs.Campo4.Tipo, osConfigs.Campo4.CampoObrigatorio, osConfigs.Campo4.CampoNome);
                isValidValorCampo(o.Campo5, osConfigs.Campo5.Tipo, osConfigs.Campo5.CampoObrigatorio, osConfigs.Campo5.CampoNome);
                isValidValorCampo(o.Campo6, osConfigs.Campo6.Tipo, osConfigs.Campo6.CampoObrigatorio, osConfigs.Campo6.CampoNome);
                isValidValorCampo(o.Campo7, osConfigs.Campo7.Tipo, osConfigs.Campo7.CampoObrigatorio, osConfigs.Campo7.CampoNome);
                isValidValorCampo(o.Campo8, osConfigs.Campo8.Tipo, osConfigs.Campo8.CampoObrigatorio, osConfigs.Campo8.CampoNome);
                isValidValorCampo(o.Campo9, osConfigs.Campo9.Tipo, osConfigs.Campo9.CampoObrigatorio, osConfigs.Campo9.CampoNome);
                isValidValorCampo(o.Campo10, osConfigs.Campo10.Tipo, osConfigs.Campo10.CampoObrigatorio, osConfigs.Campo10.CampoNome);
            }
        }

        /// <summary>
        /// A field whose configured name is empty counts as unused and skips every check. The type
        /// checks run only on non-empty values: with tipo INTEIRO, "12,5" fails int.TryParse and
        /// throws, while "" passes. The number, decimal and date parses follow the current culture.
        /// </summary>
        static void isValidValorCampo(string valor, string tipo, bool obrigatorio, string nome)
        {
            // Both operands are plain booleans, so & gives the same result as &&. The message does
            // not name the field, only that a required custom field is empty.
            if (nome.isNotEmpty() & obrigatorio && valor.isEmpty())
                throw new ExceptionFP("O campo personalizado foi marcado como obrigatório.");

            if (nome.isNotEmpty() && tipo.toInt().Equals(CampoConfigOs.CAMPO_TIPO.INTEIRO.toInt()) && !int.TryParse(valor, out int i) && valor.isNotEmpty())
                throw new ExceptionFP("O tipo do campo personalizado está inválido.");

            if (nome.isNotEmpty() && tipo.toInt().Equals(CampoConfigOs.CAMPO_TIPO.DECIMAL.toInt()) && !decimal.TryParse(valor, out decimal d) && valor.isNotEmpty())
                throw new ExceptionFP("O tipo do campo personalizado está inválido.");

            // DATA and DATA_E_HORA share one check, so a date-only value is accepted for a
            // date-and-time field and the reverse as well.
            if (nome.isNotEmpty() && (tipo.toInt().Equals(CampoConfigOs.CAMPO_TIPO.DATA.toInt()) || tipo.toInt().Equals(CampoConfigOs.CAMPO_TIPO.DATA_E_HORA.toInt())) && !DateTime.TryParse(valor, out DateTime dateTime) && valor.isNotEmpty())
                throw new ExceptionFP("O tipo do campo personalizado está inválido.");
        }

        /// <summary>
        /// A zero code is accepted only in Bridge mode; in any other session every saved order must
        /// carry a code by the time this runs.
        /// </summary>
        static void isValidCodigoOS(Movimento_OS o)
        {
            if (o.Codigo_OS == 0 && !Login.get.ModoBridge) throw new ExceptionFP("Código de OS é obrigatório fora do modo Bridge.");
        }

        /// <summary>
        /// Checked in this order: the Bridge block, unsaved edits, already efetivado and closed,
        /// existence in storage, operation kind, already closed, the date, then the situation. The
        /// first failure throws, and nothing has been changed on the objects yet.
        /// </summary>
        static void validFecharOS(Movimento mov, OS_Situacao sitFechamento, DateTime fechamento, bool blnAlterado)
        {
            MovimentoBLL.validOperacaoBloqueadaModoBridge(mov, false);

            // Closing writes only three columns, so pending edits on an editable, non-efetivado
            // movement would be lost; the caller must save first.
            if (blnAlterado && !mov.Efetivado && !mov.isNotEditable)
                throw new ExceptionFP("Sequência teve alterações, grave antes de prosseguir");

            if (MovimentoBLL.isEfetivadoDb(mov.Ide) && mov.Movimento_OS.Fechada)
                throw new ExceptionFP("Movimento já efetivado.");

            // getLinq returns an empty object when nothing is stored, so an empty Ide means the
            // order was never saved.
            if (getLinq(mov.Movimento_OS.Ide).Ide.isEmpty()) throw new ExceptionFP("Encontre ou grave um movimento de ordem de serviço antes");
            if (mov.isNotOrdemServico()) throw new ExceptionFP("A operação selecionada não é de ordem de serviço");
            if (mov.Movimento_OS.Fechada) throw new ExceptionFP("Ordem de serviço já se encontra fechada.");
            if (fechamento.isDefaultDate()) throw new ExceptionFP("Informe uma data para fechamento da O.S");
            // An empty Ide here means the resolved closing situation is not set.
            if (sitFechamento.Ide.isEmpty()) throw new ExceptionFP("É necessário configurar uma situação padrão para fechamento de O.S.");
            if (sitFechamento.Inativo) throw new ExceptionFP("Situação de fechamento está inativa");
        }

        /// <summary>
        /// Mirrors validFecharOS for reopening and likewise runs before anything is changed; the
        /// efetivado test is delegated to MovimentoBLL.
        /// </summary>
        static void validReaberturaOS(Movimento mov, Guid sitReabertura)
        {
            MovimentoBLL.validOperacaoBloqueadaModoBridge(mov, false);

            MovimentoBLL.validEfetivadoDb(mov.Ide);

            Movimento_OS obj = getLinq(mov.Movimento_OS.Ide);

            if (obj.Ide.Equals(Guid.Empty)) throw new ExceptionFP("Encontre ou grave um movimento de ordem de serviço antes");
            if (!mov.isOrdemServico()) throw new ExceptionFP("A operação selecionada não é de ordem de serviço");
            // Uses the in-memory Fechada flag of the movement passed in, not a fresh database
            // read.
            if (!mov.Movimento_OS.Fechada) throw new ExceptionFP("Ordem de serviço não se encontra fechada");
            // Receives only the Ide resolved by reabrir, so unlike closing the situation's Inativo
            // flag is not checked.
            if (sitReabertura.Equals(Guid.Empty)) throw new ExceptionFP("É necessário configurar uma situação padrão para fechamento de OS");
        }

        /// <summary>
        /// Runs code generation and old_save in one transaction and rolls it back on any exception
        /// before rethrowing. With fromServer true the record keeps the Status and Codigo_OS it
        /// arrived with. Otherwise it is marked ALTERADO and given a code by genCodigoOS. An Ide
        /// assigned here stays on the object even after a rollback.
        /// </summary>
        public static void saveToBridge(Movimento_OS o, bool fromServer = false)
        {
            UnitOfWork unitOfWork = new UnitOfWork();

            try
            {
                unitOfWork.BeginTransaction();

                // The Ide must exist before genCodigoOS, because in sync mode that method looks up
                // the stored row by this Ide.
                if (o.Ide.Equals(Guid.Empty)) o.Ide = Guid.NewGuid();

                if (!fromServer)
                {
                    o.Status = (int)Registro.Status.ALTERADO;
                    genCodigoOS(o, unitOfWork);
                }

                old_save(o, unitOfWork);

                unitOfWork.CommitAndSave();
            }
            catch (Exception)
            {
                unitOfWork.Rollback();
                throw;
            }
        }

        /// <summary>
        /// True when no row has this Ide, whatever its Status, so a soft-deleted row still counts
        /// as existing and save will update it rather than insert.
        /// </summary>
        public static bool valNotExists(Movimento_OS obj)
        {
            Movimento_OSDAL db = new Movimento_OSDAL();
            db.where = $"({SqlFilter.equal(() => db.tbl.Ide)})";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create((SqlFilter.get(() => db.tbl.Ide)), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
            };

            return db.notExists();
        }

        /// <summary>
        /// SQL-path save. It fills audit fields, the Ide and the registration date, validates,
        /// assigns a code when it is zero, then inserts or updates depending on whether the Ide is
        /// already stored. The original code and Ide are captured first so a failure hands the
        /// caller back the object's identity unchanged.
        /// </summary>
        public static void save(Movimento_OS o, bool validDadosOs)
        {
            int codigoOS = o.Codigo_OS;
            Guid ideMovimentoOS = o.Ide;
            o.setSaveProperties();
            // The employee who saves it last: get joins it, as it joins the creator.
            o.Alteracao_Funcionario__Ide = Login.get.User.Ide;

            // Assigned before validation, so a new record reaches isValid already carrying an
            // identifier.
            if (o.Ide.isEmpty()) o.Ide = Guid.NewGuid();
            if (o.Cadastro_Data.isDefaultDate()) o.Cadastro_Data = DateTime.Now;

            try
            {
                isValid(o, validDadosOs);

                // Only a zero code reaches genCodigoOsSql here, so a non-zero code sent by the
                // caller is kept.
                if (o.Codigo_OS.isZero()) genCodigoOsSql(o);

                isValidCodigoOS(o);

                Movimento_OSDAL db = new Movimento_OSDAL();
                if (valNotExists(o)) db.insert(o);
                else db.update(o);
            }
            catch
            {
                // Only the code and Ide are rolled back; the audit fields, the alteration employee
                // and the registration date set above stay on the object.
                o.Codigo_OS = codigoOS;
                o.Ide = ideMovimentoOS;
                throw;
            }
        }

        /// <summary>
        /// Repository-path save used by saveToBridge. It always runs the full data validation and
        /// takes the next code from FilialBLL inside the given unit of work. Without a unit of work
        /// the repository's own Find/Add/Update are used.
        /// </summary>
        public static void old_save(Movimento_OS o, UnitOfWork unitOfWork = null)
        {
            int codigoOS = o.Codigo_OS;

            o.setSaveProperties();

            if (o.Ide.Equals(Guid.Empty)) o.Ide = Guid.NewGuid();
            // Compared to the literal 1900-01-01 instead of isDefaultDate, so only that exact
            // value counts as unset.
            if (o.Cadastro_Data.Equals(new DateTime(1900, 1, 1))) o.Cadastro_Data = DateTime.Now;

            try
            {
                isValid(o, true);

                if (o.Codigo_OS == 0)
                    o.Codigo_OS = FilialBLL.linq_upLastCodigo_OS(unitOfWork);

                isValidCodigoOS(o);

                if (unitOfWork != null)
                {
                    if (linq.Find(unitOfWork.Context, o.Ide) == null) linq.Add(o, unitOfWork.Context);
                    else linq.Update(o, unitOfWork.Context);
                }
                else
                {
                    if (linq.Find(o.Ide) == null) linq.Add(o);
                    else linq.Update(o);
                }
            }
            catch (Exception)
            {
                // Only the code is restored; an Ide generated above stays on the object after a
                // failure.
                o.Codigo_OS = codigoOS;
                throw;
            }
        }

        /// <summary>
        /// Soft delete: sets Status to DELETADO on the row with this Ide and leaves the row in
        /// place. An empty Ide returns without touching the database.
        /// </summary>
        public static void del(Guid ideMovimentoOs)
        {
            if (ideMovimentoOs.isEmpty()) return;

            var db = new Movimento_OSDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status) ?? "";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, ((int)Registro.Status.DELETADO)),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ideMovimentoOs)
            };

            db.updateField();
        }

        /// <summary>
        /// Decides the code for the SQL path. In sync mode the stored row decides: a stored code of
        /// 0 gets a new code, otherwise the stored code replaces the incoming one (incoming 57,
        /// stored 12 gives 12). Outside sync a new code is drawn only when the object's code is 0,
        /// and any other value is kept.
        /// </summary>
        public static void genCodigoOsSql(Movimento_OS o)
        {
            Movimento_OS movimentoOS = getOnlyMovimentoOs(o.Ide);

            if ((Login.get.IsSyncBridge && movimentoOS.Codigo_OS.isZero()) || (!Login.get.IsSyncBridge && o.Codigo_OS.isZero()))
                o.Codigo_OS = FilialBLL.upLastCodigoOs();
            else if (Login.get.IsSyncBridge) o.Codigo_OS = movimentoOS.Codigo_OS;
        }

        /// <summary>
        /// True when the repository returns at least one record with this OS type.
        /// </summary>
        public static bool hasAnyByTipo(Guid tipoIde)
        {
            return linq.Get(i => i.OS_Tipo__Ide.Equals(tipoIde)).Any();
        }

        /// <summary>
        /// Counts orders that are not deleted and have Fechada = false.
        /// </summary>
        public static int countTotalOsEmAberto()
        {
            var db = new Movimento_OSDAL();
            db.where = $"({SqlFilter.notEqual(() => db.tbl.Status)}) AND ({SqlFilter.equal(() => db.tbl.Fechada)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, ((int)Registro.Status.DELETADO)),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fechada), System.Data.SqlDbType.Bit, false)
            };
            return db.count();
        }


        /// <summary>
        /// The parameter is named tipoIde but is compared with OS_Situacao__Ide.
        /// </summary>
        public static bool hasAnyBySituacao(Guid tipoIde)
        {
            return linq.Get(i => i.OS_Situacao__Ide.Equals(tipoIde)).Any();
        }

        /// <summary>
        /// Same decision as genCodigoOsSql, read through the unit of work's context. A missing row
        /// is replaced by a new Movimento_OS before its code is read. Outside sync the first
        /// condition short-circuits, so unitOfWork.Context is touched only in sync mode.
        /// </summary>
        public static void genCodigoOS(Movimento_OS o, UnitOfWork unitOfWork)
        {
            if ((Login.get.IsSyncBridge && (linq.Find(unitOfWork.Context, o.Ide) ?? new Movimento_OS()).Codigo_OS == 0) || (!Login.get.IsSyncBridge && o.Codigo_OS == 0))
                o.Codigo_OS = FilialBLL.linq_upLastCodigo_OS(unitOfWork);
            else if (Login.get.IsSyncBridge) o.Codigo_OS = (linq.Find(unitOfWork.Context, o.Ide) ?? new Movimento_OS()).Codigo_OS;
        }

        /// <summary>
        /// Order matters: the permission check, then resolving the situation, then validation, all
        /// before the order is changed. A rejected close leaves the in-memory object untouched. The
        /// change is then written and logged with the OS code and sequence.
        /// </summary>
        public static void fechar(Movimento movimento, Guid ideSituacaoFechamento, DateTime dataFechamento, bool blnAlterado)
        {
            var movimentoOs = movimento.Movimento_OS;
            PermissionValidatorBLL.valPermissao(Tela.Fechar_OS, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, null);

            var situacaoFechamento = OS_SituacaoBLL.get(ideSituacaoFechamento);

            validFecharOS(movimento, situacaoFechamento, dataFechamento, blnAlterado);

            movimentoOs.Fechada = true;
            movimentoOs.Data_Conclusao = dataFechamento;
            // Assigning the whole situation object matters, because updateOsFecharOuReabrir reads
            // OS_Situacao.Ide from it.
            movimentoOs.OS_Situacao = situacaoFechamento;

            updateOsFecharOuReabrir(movimento);

            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                $"Fechou O.S. {movimentoOs.Codigo_OS} da sequência {movimento.Sequencia}",
                Tela.Fechar_OS,
                Login.get.User,
                movimentoOs.Ide);
        }

        /// <summary>
        /// Writes only Fechada, Data_Conclusao and OS_Situacao__Ide for the movement's order,
        /// taking all values from movimento.Movimento_OS, so OS_Situacao must be set before the
        /// call. The parameters are matched by name, so their order in the list does not matter.
        /// </summary>
        static void updateOsFecharOuReabrir(Movimento movimento)
        {
            var db = new Movimento_OSDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Fechada) + @",
                              " + SqlFilter.equalOnlyField(() => db.tbl.Data_Conclusao) + @",
                              " + SqlFilter.equalOnlyField(() => db.tbl.OS_Situacao__Ide);
            db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Ide)})";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, movimento.Movimento_OS.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fechada), System.Data.SqlDbType.Bit, movimento.Movimento_OS.Fechada),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Conclusao), System.Data.SqlDbType.DateTime, movimento.Movimento_OS.Data_Conclusao),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.OS_Situacao__Ide), System.Data.SqlDbType.UniqueIdentifier, movimento.Movimento_OS.OS_Situacao.Ide)
            };

            db.updateField();
        }

        /// <summary>
        /// Reopening follows the same order as fechar: permission, resolve the situation, validate,
        /// change the object, write the three columns, then log. The conclusion date is reset to
        /// the default date so the order no longer carries a completion date.
        /// </summary>
        public static void reabrir(Movimento movimento, Guid ideSituacaoReabertura)
        {
            var movimentoOs = movimento.Movimento_OS;

            PermissionValidatorBLL.valPermissao(Tela.Reabrir_OS, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, null);

            var situacao = OS_SituacaoBLL.get(ideSituacaoReabertura);

            validReaberturaOS(movimento, situacao.Ide);
            movimentoOs.Fechada = false;
            movimentoOs.Data_Conclusao = Tool.getDefaultDateTime();
            movimentoOs.OS_Situacao = situacao;

            updateOsFecharOuReabrir(movimento);

            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                $"Reabriu O.S. {movimentoOs.Codigo_OS} da sequência {movimento.Sequencia}",
                Tela.Reabrir_OS,
                Login.get.User,
                movimentoOs.Ide);
        }


        /// <summary>
        /// Reads the stored row by Ide without joins or a Status filter and returns its Fechada
        /// flag.
        /// </summary>
        public static bool isFechadaDb(Movimento_OS obj) => getOnlyMovimentoOs(obj.Ide).Fechada;

        [Obsolete("Migrado para o isFechadaDb que está em Sql.")]
        public static bool old_isFechadaDB(Movimento_OS o, UnitOfWork unitOfWork = null)
        {
            Movimento_OS movimento_OS;

            if (unitOfWork != null)
                movimento_OS = linq.Find(unitOfWork.Context, o.Ide) ?? new Movimento_OS();
            else
                movimento_OS = linq.Find(o.Ide) ?? new Movimento_OS();

            return movimento_OS.Fechada;
        }

        public static int countMovimentoOS()
        {
            // Counts records whose Data_Alteracao lies inside the Bridge sync range, with both
            // ends inclusive; it uses the same filter as listByBridge, so the two together give
            // the number of pages to fetch.
            return linq.Get(i => i.Data_Alteracao >= BridgeBLL.DateRangeToSync.StartDate && i.Data_Alteracao <= BridgeBLL.DateRangeToSync.EndDate).Count();
        }

        /// <summary>
        /// Pages through the same date range as countMovimentoOS. Ordering by Id keeps the pages
        /// stable between calls. With SKIP 200 and TAKE 100 it returns the 201st to 300th matching
        /// records.
        /// </summary>
        public static List<Movimento_OS> listByBridge()
        {
            System.Linq.Expressions.Expression<Func<Movimento_OS, bool>> wh = null;
            wh = (i => i.Data_Alteracao >= BridgeBLL.DateRangeToSync.StartDate && i.Data_Alteracao <= BridgeBLL.DateRangeToSync.EndDate);
            return linq.Get(wh).OrderBy(i => i.Id).Skip(BridgeBLL.SKIP).Take(BridgeBLL.TAKE).ToList();
        }

        /// <summary>
        /// The filter is either the client or Campo1, never both. With no client and campo1 left as
        /// "", it matches rows whose Campo1 equals an empty string. The orderby text is used as
        /// given; when empty the newest Cadastro_Data comes first.
        /// </summary>
        public static List<Movimento> listHistoricoSQL(string orderby, int skip, int take, Guid cliente = default, string campo1 = "")
        {
            var tbl = new MovimentoDR();

            string fields = tbl.allFieldsForHistoricoOS();
            string joins = tbl.joinForHistoricoOS();

            string customWhere;
            List<SqlParameter> param = new List<SqlParameter>();

            if (cliente.isNotEmpty())
            {
                customWhere = SqlFilter.equal(() => tbl.Cli_ForDR.Ide) ?? "";
                param.Add(SqlDbParameter.create(SqlFilter.get(() => tbl.Cli_ForDR.Ide), System.Data.SqlDbType.UniqueIdentifier, cliente));
            }
            else
            {
                customWhere = SqlFilter.equal(() => tbl.Movimento_OSDR.Campo1) ?? "";
                param.Add(SqlDbParameter.create(SqlFilter.get(() => tbl.Movimento_OSDR.Campo1), System.Data.SqlDbType.VarChar, campo1));
            }

            string orderbyHistorico;

            if (!string.IsNullOrEmpty(orderby))
                orderbyHistorico = orderby;
            else
                orderbyHistorico = SqlOrderBy.descending(() => tbl.Movimento_OSDR.Cadastro_Data) ?? "";

            return new MovimentoDAL().listJoinOS(fields, joins, customWhere, orderbyHistorico, skip, take, param);
        }

        /// <summary>
        /// Builds a paged history for the logged-in branch, keeping only rows with Status INCLUIDO.
        /// Columns and left joins to situation, type, movement and client are appended to the DAL's
        /// defaults. The client and Campo1 filters are optional and, unlike listHistoricoSQL, can
        /// both apply. cliente itself must not be null because its Ide is read.
        /// </summary>
        public static List<OrdemServicoHistoricoPorClienteViewModel> listHistoricoPorCliente (string orderby, int skip, int take, Cli_For cliente, string valorCampo = "")
        {
            MovimentoDAL db = new MovimentoDAL();
            db.select += $"{SqlField.get(() => db.tbl.Ide)}," +
                $@"
                            {SqlField.get(() => db.tbl.Movimento_OSDR.Responsavel)}, 
                            {SqlField.get(() => db.tbl.Cli_ForDR.Nome)}, 
                            {SqlField.get(() => db.tbl.Movimento_OSDR.Codigo_OS)}," +
                $@"
                            {SqlField.get(() => db.tbl.Movimento_OSDR.OS_SituacaoDR.Sigla)}," +
                $@"
                            {SqlField.get(() => db.tbl.Movimento_OSDR.OS_TipoDR.Nome)}," +
                $@"
                            {SqlField.get(() => db.tbl.Movimento_OSDR.Descricao_Equip)}," +
                $@"
                            {SqlField.get(() => db.tbl.Movimento_OSDR.Prioridade)}," +
                $@"
                            {SqlField.get(() => db.tbl.Movimento_OSDR.Cadastro_Data)}," +
                $@"
                            {SqlField.get(() => db.tbl.Movimento_OSDR.Data_Prevista_Conclusao)}," +
                $@"
                            {SqlField.get(() => db.tbl.Movimento_OSDR.Data_Conclusao)}";
              
            // Left joins keep an order in the history even when its situation, type or client row
            // is missing; those columns then come back empty.
            db.join += SqlJoin.join<OS_Situacao>(SqlJoin.TIPO_JOIN.LEFT, 
                                    db.tbl.Movimento_OSDR.OS_SituacaoDR.TABLE_ALIAS, 
                                    () => db.tbl.Movimento_OSDR.OS_SituacaoDR.Ide, 
                                    () => db.tbl.Movimento_OSDR.OS_Situacao__Ide,
                                    db.tbl.Movimento_OSDR.TABLE_ALIAS) +
                                $@"
                          " + SqlJoin.join<OS_Tipo>(SqlJoin.TIPO_JOIN.LEFT, 
                                    db.tbl.Movimento_OSDR.OS_TipoDR.TABLE_ALIAS, 
                                    () => db.tbl.Movimento_OSDR.OS_TipoDR.Ide, 
                                    () => db.tbl.Movimento_OSDR.OS_Tipo__Ide) +
                                $@"
                          " + SqlJoin.join<Movimento>(SqlJoin.TIPO_JOIN.LEFT, 
                                    db.tbl.TABLE_ALIAS, 
                                    () => db.tbl.Movimento_OS__Ide, 
                                    () => db.tbl.Movimento_OSDR.Ide) +
                                $@"
                          " + SqlJoin.join<Cli_For>(SqlJoin.TIPO_JOIN.LEFT, 
                                    db.tbl.Cli_ForDR.TABLE_ALIAS, 
                                    () => db.tbl.Cli_ForDR.Ide, 
                                    () => db.tbl.Cli_For__Ide);

            // The branch code comes from the current session, so each branch only sees its own
            // history.
            db.where = $@"{SqlFilter.equal(()=> db.tbl.Filial__Codigo)} AND 
                          {SqlFilter.equal(() => db.tbl.Status)}";
            db.param.Add(SqlDbParameter.create((SqlFilter.get(() => db.tbl.Filial__Codigo)), System.Data.SqlDbType.Int, Entity.Login.get.Filial.Codigo));
            db.param.Add(SqlDbParameter.create((SqlFilter.get(() => db.tbl.Status)), System.Data.SqlDbType.Int, (int)Registro.Status.INCLUIDO));

            if (cliente.Ide.isNotEmpty())
            {
                db.where += $@" AND {SqlFilter.equal(() => db.tbl.Cli_For__Ide)}";
                db.param.Add(SqlDbParameter.create((SqlFilter.get(() => db.tbl.Cli_For__Ide)), System.Data.SqlDbType.UniqueIdentifier, cliente.Ide));
            }

            if (valorCampo.isNotEmpty())
            {
                db.where += $@" AND {SqlFilter.equal(() => db.tbl.Movimento_OSDR.Campo1)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_OSDR.Campo1), System.Data.SqlDbType.VarChar, valorCampo));
            }

            db.skip = skip;
            db.take = take;
            // An empty orderby falls back to newest registration date first; callers can map a
            // grid column name with getCustomOrderByHistoricoCliente before passing it here.
            db.orderby = orderby.isEmpty() ? SqlOrderBy.descending(() => db.tbl.Movimento_OSDR.Cadastro_Data) ?? "" : orderby;

            return db.listJoinOrderByPagination(db.tbl.buildIndexOrdemServicoHistoricoPorCliente, db.tbl.fillJoinHistoricoPorCliente);
        }

        /// <summary>
        /// Delegates to the repository, which updates the sequence and status of the order.
        /// </summary>
        public static void upMovimento_OSEstacao(Movimento_OS o)
        {
            linq.upSequenciaAndStatus(o);
        }

        /// <summary>
        /// Full load of one order with its type, situation and both employees. The two employee
        /// joins hit the same table, so the aliases FunCadOS and FunAltOS keep their columns apart.
        /// All joins are inner, so a record with any of these references unmatched is not returned.
        /// The catch only rethrows.
        /// </summary>
        public static Movimento_OS get(Guid ide)
        {
            try
            {
                var db = new Movimento_OSDAL();
                db.select = db.tbl.allFields() + ", " + db.tbl.OS_TipoDR.allFields() + ", " + db.tbl.OS_SituacaoDR.allFields() + ", " +
                    db.tbl.Cadastro_FuncionarioDR.allFields("FunCadOS") + ", " + db.tbl.Alteracao_FuncionarioDR.allFields("FunAltOS");

                db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.OS_TipoDR.TABLE_ALIAS, () => db.tbl.OS_Tipo__Ide, () => db.tbl.OS_TipoDR.Ide, db.tbl.TABLE_ALIAS) + @"
                             " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.OS_SituacaoDR.TABLE_ALIAS, () => db.tbl.OS_Situacao__Ide, () => db.tbl.OS_SituacaoDR.Ide) + @"
                             " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.Cadastro_FuncionarioDR.TABLE_ALIAS, () => db.tbl.Cadastro_Funcionario__Ide, () => db.tbl.Cadastro_FuncionarioDR.Ide, "", null, "FunCadOS") + @"
                             " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.Alteracao_FuncionarioDR.TABLE_ALIAS, () => db.tbl.Alteracao_Funcionario__Ide, () => db.tbl.Alteracao_FuncionarioDR.Ide, "", null, "FunAltOS");

                db.where = $@"({SqlFilter.equal(() => db.tbl.Ide)})";

                db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, (ide)),
                };

                return db.getJoin();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Plain load of the order's own columns by Ide, with no joins and no Status filter;
        /// isFechadaDb and genCodigoOsSql rely on it.
        /// </summary>
        public static Movimento_OS getOnlyMovimentoOs(Guid ideMovimentoOs)
        {
            var db = new Movimento_OSDAL();
            db.where = $"({SqlFilter.equal(() => db.tbl.Ide)})";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ideMovimentoOs)
            };

            return db.get();
        }

        /// <summary>
        /// Never returns null: a missing record comes back as a new empty object, and callers test
        /// its Ide for emptiness.
        /// </summary>
        public static Movimento_OS getLinq(Guid ide)
        {
            return linq.Find(ide) ?? new Movimento_OS();
        }

        /// <summary>
        /// Finds the SAIDA movement of a branch by its OS code, excluding deleted movements, and
        /// builds it with the full movement joins plus an inner join to the order. The initial new
        /// Movimento() is always replaced by the result of MovimentoBLL.fill.
        /// </summary>
        public static Movimento getByCodigoOS(int filial, int codigoOS)
        {
            Movimento obj = new Movimento();

            MovimentoDAL db = MovimentoBLL.createDalForMovimentoComplete();

            db.join += SqlJoin.join<Movimento_OS>(SqlJoin.TIPO_JOIN.INNER, db.tbl.Movimento_OSDR.TABLE_ALIAS, () => db.tbl.Movimento_OS__Ide, () => db.tbl.Movimento_OSDR.Ide);

            db.where = $@"{SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND
                          {SqlFilter.equal(() => db.tbl.Movimento_OSDR.Codigo_OS)} AND
                          {SqlFilter.equal(() => db.tbl.Tipo)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param.AddRange(new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_OSDR.Codigo_OS), System.Data.SqlDbType.Int, codigoOS),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Registro.Status.DELETADO)
            });

            obj = MovimentoBLL.fill(db.getJoin());

            return obj;
        }

        /// <summary>
        /// Maps a history view-model property name to its table.column for ORDER BY; for example
        /// the name of NumeroOs becomes the order's Codigo_OS column. Any name not listed is
        /// returned unchanged.
        /// </summary>
        public static string getCustomOrderByHistoricoCliente(string field)
        {
            var tbl = new MovimentoDR();

            OrdemServicoHistoricoPorClienteViewModel ordemServicoViewModel = new OrdemServicoHistoricoPorClienteViewModel();

            if (field.Equals(SqlField.onlyField(() => ordemServicoViewModel.NumeroOs)))
                return SqlField.tableAndField(() => tbl.Movimento_OSDR.Codigo_OS);
            else if (field.Equals(SqlField.onlyField(() => ordemServicoViewModel.getDataCadastro)))
                return SqlField.tableAndField(() => tbl.Movimento_OSDR.Cadastro_Data);
            else if (field.Equals(SqlField.onlyField(() => ordemServicoViewModel.getDataPrevisao)))
                return SqlField.tableAndField(() => tbl.Movimento_OSDR.Data_Prevista_Conclusao);
            else if (field.Equals(SqlField.onlyField(() => ordemServicoViewModel.getDataConclusao)))
                return SqlField.tableAndField(() => tbl.Movimento_OSDR.Data_Conclusao);
            else if (field.Equals(SqlField.onlyField(() => ordemServicoViewModel.ClienteNome)))
                return SqlField.tableAndField(() => tbl.Cli_ForDR.Nome);
            else if (field.Equals(SqlField.onlyField(() => ordemServicoViewModel.Responsavel)))
                return SqlField.tableAndField(() => tbl.Movimento_OSDR.Responsavel);
            else if (field.Equals(SqlField.onlyField(() => ordemServicoViewModel.Situacao)))
                return SqlField.tableAndField(() => tbl.Movimento_OSDR.OS_SituacaoDR.Sigla);
            else if (field.Equals(SqlField.onlyField(() => ordemServicoViewModel.TipoOs)))
                return SqlField.tableAndField(() => tbl.Movimento_OSDR.OS_TipoDR.Nome);
            else if (field.Equals(SqlField.onlyField(() => ordemServicoViewModel.IdentificacaoEquip)))
                return SqlField.tableAndField(() => tbl.Movimento_OSDR.Descricao_Equip);
            else if (field.Equals(SqlField.onlyField(() => ordemServicoViewModel.getSiglaPrioridade)))
                return SqlField.tableAndField(() => tbl.Movimento_OSDR.Prioridade);
            else
                return field;
        }

        /// <summary>
        /// An empty list returns an empty result without querying. Otherwise the identifiers go
        /// into an IN filter and only rows that are not deleted are returned.
        /// </summary>
        public static List<Movimento_OS> listMovimentoOsByIdes(List<Guid> listMovimentoOs)
        {
            if (listMovimentoOs.isEmpty()) return new List<Movimento_OS>();

            var db = new Movimento_OSDAL();
            db.where = $@"{SqlFilter.inForGuid(() => db.tbl.Ide, listMovimentoOs)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Registro.Status.DELETADO),
            };

            return db.list();
        }
    }
}
