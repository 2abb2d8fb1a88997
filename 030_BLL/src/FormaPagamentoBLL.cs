/*
 * Applies the business rules for payment-method records: validation before saving,
 * insert-or-update persistence together with their installment rows, soft deletion, filtered
 * queries, and preparation of payment-method lists for the receiving screens. Almost every query
 * method follows one pattern: create a fresh FormaPagamentoDAL, set its select, join, where and
 * param members as SQL text and named parameters, then call a list, get or exists method on it.
 * Lists that the screens need with installments go through fill, which loads the installments of
 * every listed method in one query. The transactional entry points check permission, open a
 * transaction on DbHelper.instance, do the writes and the log entry, and commit; on any exception
 * they roll back and rethrow.
 */
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;
using Entity;
using Entity.Enumerators;
using Entity.Models.View.MovimentoViewModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using FormaPagamentoEnumerators = Entity.Enumerators.FormaPagamentoEnumerators;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    /// <summary>
    /// All members are static, so each call builds its own DAL and query state; nothing is carried
    /// from one call to the next.
    /// </summary>
    public class FormaPagamentoBLL
    {
        private static DAL.Repositorys.Forma_PagamentoRepository db = new DAL.Repositorys.Forma_PagamentoRepository();
        /// <summary>
        /// Throws ExceptionFP with a user-facing message for the first rule that fails and returns
        /// normally when all pass. The rules form two else-if chains, the first ending at the
        /// DiaBase block and the second starting at the ContaBancaria check, so at most one error
        /// is reported per call.
        /// </summary>
        public static void isValid(FormaPagamento obj)
        {
            if (obj.Descricao.isEmpty())
            {
                throw new ExceptionFP("Descrição é obrigatória");
            }
            else if (obj.UtilizarEm.isEmpty())
            {
                throw new ExceptionFP("Utilizar Em é obrigatório");
            }
            else if (obj.Tipo.isZero())
            {
                throw new ExceptionFP("Tipo é obrigatório");
            }
            else if (obj.DividirEm > 9999)
            {
                throw new ExceptionFP("Campo \"Dividir em\" excede o tamanho máximo.");
            }
            else if (obj.isCheque() && obj.Banco__Codigo.isZero())
            {
                throw new ExceptionFP("Banco obrigatório no tipo cheque.");
            }

            else if (obj.isParcelado() && obj.TipoParcelamento.Equals(Entity.Financeiro_Conta.TIPO_CONTA.BOLETO.toStringDescription()) && obj.ContaBancariaCarteira__Ide.isEmpty())
            {
                throw new ExceptionFP("Carteira é obrigatória no tipo boleta.");
            }

            else if (obj.isParcelado() && obj.TipoParcelamento.isEmpty())
            {
                throw new ExceptionFP("Tipo de parcelamento obrigatório no tipo Parcelado.");
            }

            else if (obj.isChequeOrParcelado() && obj.TipoIntervalo.Equals(FormaPagamento.TIPO_INTERVALO.PADRAO.toStringDescription()))
            {
                if (obj.DiaBase.isLessThanEqualToZero())
                {
                    throw new ExceptionFP("O dia base tem que ser maior que 0.");
                }
                else if (obj.DiaBase > 31)
                {
                    throw new ExceptionFP("O dia base tem que ser menor que 31.");
                }
            }

            // A new if begins the second chain here. It is evaluated even when the first chain
            // took the DiaBase branch without throwing.
            if (obj.isContaBancaria() && obj.ContaBancaria__Ide.isEmpty())
            {
                throw new ExceptionFP("Conta corrente obrigatória no tipo Conta Bancária.");
            }
            else if (obj.SelfSendCfe && obj.SelfSendNfce)
            {
                throw new ExceptionFP("Não é possível selecionar ambas as opções de envio automático de CF-e e NFC-e");
            }



            else if (obj.UsarComoEntrada && obj.ComEntradaObrigatoria)
            {
                throw new ExceptionFP("Não pode marcar forma como Usar como entrada e Obrigar entrada.");
            }
            else if (obj.UsarComoEntrada && (obj.ParcelaQtdeMax > 1 || obj.DividirEm > 1))
            {
                throw new ExceptionFP("Forma marcada como entrada não pode permitir parcelar.");
            }
            else if (!obj.ComEntradaObrigatoria && obj.EntradaPercMinimo.isGreaterThanZero())
            {
                throw new ExceptionFP("Não permite % mínimo de entrada sem entrada obrigatória.");
            }
            else if (obj.EntradaPercMinimo.isLessThanZero())
            {
                throw new ExceptionFP("Percentual mínimo não pode ser negativo.");
            }
            else if (obj.ValorMinimoAceito.isLessThanZero())
            {
                throw new ExceptionFP("Valor mínimo aceito não pode ser negativo.");
            }
            else if (obj.isCheque() && obj.UsarComoEntrada && obj.ParcelaQtdeMax > 1)
            {
                throw new ExceptionFP("Cheque com entrada não pode parcelar.");
            }
            else if (obj.isNotChequeOrParcelado() && obj.ComEntradaObrigatoria)
            {
                throw new ExceptionFP("Esse tipo de forma não permite entrada obrigatória.");
            }
            else if (obj.ComEntradaObrigatoria && obj.EntradaPercMinimo > 99)
            {
                throw new ExceptionFP("Percentual mínimo não pode ser superior a 99%.");
            }

            else if (obj.isTef() && obj.ViasTef.isLessThanEqualToZero())
            {
                throw new ExceptionFP("Número de vías ínválido para o TEF.");
            }

            else if (obj.isTef() && obj.AdministradoraCartao__Ide.isEmpty())
            {
                throw new ExceptionFP("Não foi selecionado uma administradora para o TEF.");
            }

            else if (obj.Status.isNotApagado() && obj.Codigo.isNotEmpty() && verifyCodigoIntegracao(obj))
            {
                throw new ExceptionFP("O código da integração deve ser único para cada forma de pagamento.");
            }
            else if (obj.FormaPagamentoFilialCodigo.isEmpty())
            {
                throw new ExceptionFP("Selecione pelo menos uma filial para sincronizar");
            }
            else if (Login.get.isNotSyncBridge())
            {
                if (obj.UsarComoEntrada && obj.ParcelaOnlyAtivo.Any(i => !i.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.Nenhum.toInt())))
                {
                    throw new ExceptionFP("Forma marcada como entrada não pode permitir Juros ou Desconto.");
                }
                else if (!obj.ParcelaOnlyAtivo.Any())
                {
                    throw new ExceptionFP("Parcela é obrigatório");
                }
                else if (obj.ParcelaOnlyAtivo.Any(i => i.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.Desconto.toInt()) && i.JurosPerc >= 100))
                {
                    throw new ExceptionFP("Parcela com desconto superior a 99,99%");
                }

                else if (obj.isPix() && !obj.AdministradoraCartao.Pix)
                {
                    throw new ExceptionFP("Forma de pagamento pix tem que ter uma administradora que esteja marcada com pix");
                }
            }
        }

        /// <summary>
        /// Returns true when some other record has the same Codigo and is not deleted. The Ide
        /// inequality excludes the record itself, so re-saving a record with its own unchanged code
        /// does not count as a duplicate.
        /// </summary>
        public static bool verifyCodigoIntegracao(FormaPagamento obj)
        {
            FormaPagamentoDAL db = new FormaPagamentoDAL();

            db.where = SqlFilter.equal(() => db.tbl.Codigo) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
            };

            return db.exists();
        }

        /// <summary>
        /// Returns true when no row with this Ide exists. There is no Status filter, so a
        /// soft-deleted row still counts as existing and is updated rather than inserted again.
        /// </summary>
        public static bool valNotExists(FormaPagamento obj)
        {
            FormaPagamentoDAL db = new FormaPagamentoDAL();

            db.where = $"({SqlFilter.equal(() => db.tbl.Ide)})";

            db.param = new List<SqlParameter>() {
                          SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
                      };

            return db.notExists();
        }

        /// <summary>
        /// The payment-method row is written first, then its installments through
        /// FormaPagamentoParcelaBLL. No transaction is opened here;
        /// saveAndValidePermissaoLogTransaction wraps both writes in one.
        /// </summary>
        public static void save(FormaPagamento obj)
        {
            saveOnlyFormaPagamento(obj);
            FormaPagamentoParcelaBLL.saveByFormaPagamento(obj);
        }

        public static void saveOnlyFormaPagamento(FormaPagamento obj)
        {
            // The key is settled before validation. That way the uniqueness query excludes this
            // record by the same Ide that valNotExists then uses to choose between insert and
            // update.
            obj.Ide = obj.Ide.genGuidIfEmpty();

            isValid(obj);

            // Saves made by the sync bridge keep the incoming DataAlteracao and SaveWeb. Local
            // saves stamp the current time, which places them inside the DataAlteracao range that
            // listAllBridge reads.
            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            FormaPagamentoDAL db = new FormaPagamentoDAL();

            // This is an upsert decided by key: a new Ide inserts and a known Ide, deleted or not,
            // updates.
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// The steps run in this order: permission check, begin transaction, save with
        /// installments, log, commit. Any exception triggers Rollback and then `throw;` rethrows
        /// the original exception to the caller.
        /// </summary>
        public static void saveAndValidePermissaoLogTransaction(FormaPagamento obj)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.Forma_Pagamento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                DbHelper.instance.BeginTransaction();

                save(obj);
                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Forma_Pagamento.logGravou(obj.Ide.ToString()), Tela.Forma_Pagamento);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Deletion is blocked before anything is written if the method is used in a movement or in
        /// the PDV configuration, and then by the Apagar permission check. Inside the transaction
        /// the log entry is written first, then the soft delete, then the removal of the
        /// installments.
        /// </summary>
        public static void delTransaction(Guid pk)
        {
            try
            {
                FormaPagamentoDAL db = new FormaPagamentoDAL();

                isValidDelete(pk);
                PermissionValidatorBLL.valPermissao(Tela.Forma_Pagamento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                DbHelper.instance.BeginTransaction();

                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Forma_Pagamento.logApagou(pk.ToString()), Tela.Forma_Pagamento);
                del(pk);
                FormaPagamentoParcelaBLL.delByIdeFormaPagamento(pk);

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// This is a soft delete: the row stays, Status becomes APAGADO, DataAlteracao is set to
        /// now and SaveWeb is cleared. Because DataAlteracao moves, the deletion falls into the
        /// sync date range like any other edit.
        /// </summary>
        public static void del(Guid pk)
        {
            FormaPagamentoDAL db = new FormaPagamentoDAL();

            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.SaveWeb);

            // Only the WHERE clause is built; updateField combines it with the three field
            // assignments above, all bound through the parameter list.
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param = new List<SqlParameter>() {
                          SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk),
                          SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.APAGADO.toInt()),
                          SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                          SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false)
                      };

            db.updateField();
        }


        public static void delAll()
        {
            new FormaPagamentoDAL().delAll();
        }

        /// <summary>
        /// Passing true for inativo means the Inativo column is not filtered, so inactive methods
        /// are included. The optional search parameter can still narrow by Inativo inside listJoin.
        /// The result is not filled with installments.
        /// </summary>
        public static List<FormaPagamento> listAll(string searchDescricao, Entity.Parameter.SuperBuscaFormaPagamentoParameter superBuscaFormaPagamentoParameter = null)
        {
            return listJoin(searchDescricao, true, false, false, FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator.NONE ,superBuscaFormaPagamentoParameter);
        }

        /// <summary>
        /// Only active, non-deleted methods are returned, optionally narrowed to TEF and to card or
        /// pix types. Installments are not loaded.
        /// </summary>
        public static List<FormaPagamento> listOnlyAtivo(string searchDescricao, bool filtrarTef, FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator filtrarCartaoPix)
        {
            return listJoin(searchDescricao, false, filtrarTef, false, filtrarCartaoPix);
        }

        /// <summary>
        /// Active methods with their installments loaded. filtrarPixTroco adds PixTroco = false.
        /// </summary>
        public static List<FormaPagamento> listAllOnlyAtivo(bool filtrarPixTroco = false)
        {
            return fill(listJoin(String.Empty, false, false, false, FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator.NONE, null, filtrarPixTroco));
        }

        /// <summary>
        /// Uses the full administrator join and fills installments. It drops each method that
        /// isDinheiroComJurosOuDesconto reports true for, judged by its first active installment.
        /// utilizaAutoatendimento restricts the list to methods flagged for self-service.
        /// </summary>
        public static List<FormaPagamento> listAllOnlyAtivoAndNotDinheiroComDescontoJuro(bool utilizaAutoatendimento)
        {
            return fill(listFormasPagamentoAdministradoraCompleto(string.Empty, false, false, utilizaAutoatendimento))
                .Where(i => !i.isDinheiroComJurosOuDesconto(i.ParcelaOnlyAtivo.FirstOrDefault())).ToList();
        }

        /// <summary>
        /// Active methods flagged UsarComoEntrada, without installments.
        /// </summary>
        public static List<FormaPagamento> listOnlyAtivoAndUtilizarComoEntrada(string searchDescricao = "")
        {
            return listJoin(searchDescricao, false, false, true, FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator.NONE);
        }

        /// <summary>
        /// Returns true when some configuration value equals the Ide as text, meaning the method is
        /// referenced by the configuration. isValidDelete treats true as a reason to refuse.
        /// </summary>
        public static bool isValidInativarFP(Guid ide)
        {
            return ConfiguracaoBLL.valExistsByValor(ide.ToString());
        }

        /// <summary>
        /// Checks are made in order: use in a financial movement first, then reference from the PDV
        /// configuration. Each check throws its own message.
        /// </summary>
        public static void isValidDelete(Guid guid)
        {

            if (BLL.Movimento_FinanceiroBLL.verifyFormaPgtoEmUso(guid, true))
            {
                throw new ExceptionFP("A forma de pagamento já é utilizada em um movimento.");

            }
            else if (isValidInativarFP(guid))
                throw new ExceptionFP("A forma de pagamento é utilizada na configuração do PDV");
        }

        /// <summary>
        /// Replaces obj.Parcela with the installments stored for obj.Ide and returns the same
        /// instance.
        /// </summary>
        public static FormaPagamento fill(FormaPagamento obj)
        {
            obj.Parcela = FormaPagamentoParcelaBLL.listByFormaPagamento(obj.Ide);
            return obj;
        }

        /// <summary>
        /// Loads the installments of all listed methods in one query. Each method then gets only
        /// its own, ordered by installment number. The same list instance is returned with its
        /// items modified in place.
        /// </summary>
        public static List<FormaPagamento> fill(List<FormaPagamento> lo)
        {
            List<FormaPagamentoParcela> loParcela = FormaPagamentoParcelaBLL.listByFormaPagamento(lo.Select(i => i.Ide).ToList());

            foreach (FormaPagamento obj in lo)
            {
                obj.Parcela = loParcela
                    .Where(i => i.FormaPagamento__Ide.Equals(obj.Ide))
                    .OrderBy(i => i.Parcela)
                    .ToList();
            }

            return lo;
        }

        /// <summary>
        /// Default columns and joins for one Ide, with installments filled in.
        /// </summary>
        public static FormaPagamento get(Guid formaPagamentoIde)
        {
            FormaPagamentoDAL db = new FormaPagamentoDAL();

            db.select = db.tbl.selectDefault();
            db.join = db.tbl.joinDefault();

            db.where = SqlFilter.equal(() => db.tbl.Ide) ?? "";

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, formaPagamentoIde),
            };

            return fill(db.getJoin());
        }

        /// <summary>
        /// Same lookup as get, but with the full administrator columns and joins.
        /// getFormaAndConvertToButtonItem depends on this variant.
        /// </summary>
        public static FormaPagamento getComAdministradoraCartaoCompleto(Guid formaPagamentoIde)
        {
            FormaPagamentoDAL db = new FormaPagamentoDAL();

            db.select = db.tbl.selectDefaultFull();
            db.join = db.tbl.joinDefaultFull();

            db.where = SqlFilter.equal(() => db.tbl.Ide) ?? "";

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, formaPagamentoIde),
            };

            return fill(db.getJoinAdministradoraCompleto());
        }

        /// <summary>
        /// Filters only on Codigo; neither Status nor Inativo is checked.
        /// </summary>
        public static FormaPagamento getCodigoIntegracao(string codigo)
        {
            FormaPagamentoDAL db = new FormaPagamentoDAL();

            db.select = db.tbl.selectDefault();
            db.join = db.tbl.joinDefault();

            db.where = SqlFilter.equal(() => db.tbl.Codigo) ?? "";

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, codigo),
            };

            return fill(db.getJoin());
        }

        /// <summary>
        /// Selects every record whose DataAlteracao lies in the bridge's sync range, deleted and
        /// inactive rows included, so soft deletions are sent as well. The IN and FN suffixes give
        /// the two bounds of the same column distinct parameter names.
        /// </summary>
        public static List<FormaPagamento> listAllBridge()
        {
            FormaPagamentoDAL db = new FormaPagamentoDAL();

            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };

            return db.list();
        }

        /// <summary>
        /// Returns the subset of the given Ides that exist and are not deleted. An empty input
        /// returns an empty list without building an empty IN clause.
        /// </summary>
        public static List<Guid> listALLByIde(List<Guid> idesFormaPagamento)
        {
            if (!idesFormaPagamento.Any())
                return new List<Guid>();

            FormaPagamentoDAL db = new FormaPagamentoDAL();

            db.field = SqlField.onlyField(() => db.tbl.Ide) ?? "";

            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, idesFormaPagamento) + @" AND " +
                          SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>() {
                          SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.APAGADO.toInt()),
                      };
            return db.listField();
        }
        #region sincronizacao
        /// <summary>
        /// Maps a payment method to a button: Ide, Descricao, Shortcut and type image. The whole
        /// object is passed along as the item's payload.
        /// </summary>
        public static ButtonItem convertFormaToButtonItem(FormaPagamento formaPagamento)
        {
            return new ButtonItem(formaPagamento.Ide, formaPagamento.Descricao, formaPagamento.Shortcut, formaPagamento.getUriImagemTipo, formaPagamento);
        }

        public static ButtonItem getFormaAndConvertToButtonItem(Guid ideFormaPagamento)
        {
            return convertFormaToButtonItem(getComAdministradoraCartaoCompleto(ideFormaPagamento));
        }
        #endregion sincronizacao

        #region private methods

        /// <summary>
        /// Base query: deleted rows excluded, ordered by Descricao, with each optional filter
        /// appended as an AND clause plus its bound parameter. A search starting with '*' is
        /// uppercased, split on '*', and every word must match, so "*car*deb" yields ["CAR","DEB"].
        /// Any other search is a prefix match, so "Din" binds "Din%". When inativo is false, only
        /// rows with Inativo = 0 are kept.
        /// </summary>
        private static FormaPagamentoDAL createDal(string searchCriteria, bool inativo, bool filtrarTef, bool onlyUsarComoEntrada)
        {
            FormaPagamentoDAL db = new FormaPagamentoDAL();

            db.select = db.tbl.selectDefault();
            db.join = db.tbl.joinDefault();

            db.where = $"({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Descricao) ?? "";

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.APAGADO.toInt()),
            };

            if (searchCriteria.isNotEmpty())
            {
                if (searchCriteria.Substring(0, 1).Equals("*"))
                {
                    List<string> searchWord = searchCriteria.ToUpper().Substring(1).Split('*').ToList();

                    db.where += " AND (" + SqlFilter.likeAll(() => db.tbl.Descricao, searchWord, true) + ")";
                }
                else
                {
                    db.where += " AND (" + SqlFilter.like(() => db.tbl.Descricao) + ")";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Descricao), SqlDbType.VarChar, searchCriteria + "%"));
                }
            }

            if (!inativo)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, false));
            }

            if (filtrarTef)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.UtilizarTef);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.UtilizarTef), SqlDbType.Bit, true));
            }

            if (onlyUsarComoEntrada)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.UsarComoEntrada);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.UsarComoEntrada), SqlDbType.Bit, true));
            }

            return db;
        }

        /// <summary>
        /// Mirrors createDal but uses the full administrator select and join. It offers a
        /// self-service filter in place of the down-payment filter and returns the list directly,
        /// without installments.
        /// </summary>
        private static List<FormaPagamento> listFormasPagamentoAdministradoraCompleto(string searchCriteria, bool inativo, bool filtrarTef, bool utilizaAutoatendimento)
        {
            FormaPagamentoDAL db = new FormaPagamentoDAL();

            db.select = db.tbl.selectDefaultFull();
            db.join = db.tbl.joinDefaultFull();

            db.where = $"({SqlFilter.notEqual(() => db.tbl.Status)})";

            db.orderby = SqlOrderBy.ascending(() => db.tbl.Descricao) ?? "";

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.APAGADO.toInt())
            };

            if (searchCriteria.isNotEmpty())
            {
                if (searchCriteria.Substring(0, 1).Equals("*"))
                {
                    List<string> searchWord = searchCriteria.ToUpper().Substring(1).Split('*').ToList();

                    db.where += " AND (" + SqlFilter.likeAll(() => db.tbl.Descricao, searchWord, true) + ")";
                }
                else
                {
                    db.where += " AND (" + SqlFilter.like(() => db.tbl.Descricao) + ")";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Descricao), SqlDbType.VarChar, searchCriteria + "%"));
                }
            }

            if (!inativo)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, false));
            }

            if (filtrarTef)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.UtilizarTef);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.UtilizarTef), SqlDbType.Bit, true));
            }

            if (utilizaAutoatendimento)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.UtilizarAutoatendimento);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.UtilizarAutoatendimento), SqlDbType.Bit, true));
            }

            return db.listJoinOrderByAdministradoraCompleta();
        }

        /// <summary>
        /// Active, non-deleted methods whose Tipo is card, pix or bank-account QR code. The IN list
        /// is appended to the base query from createDal.
        /// </summary>
        public static List<FormaPagamento> listFormaPagamentoCartaoPixContaBancaria()
        {
            FormaPagamentoDAL db = createDal(String.Empty, false, false, false);

            var loTipoFormaPagamentoPermitido = new List<int>() {
                FormaPagamento.TIPO_FORMA_PAGAMENTO.CARTAO.toInt(),
                FormaPagamento.TIPO_FORMA_PAGAMENTO.PIX.toInt(),
                FormaPagamento.TIPO_FORMA_PAGAMENTO.CONTA_BANCARIA_QR_CODE.toInt()
            };

            db.where += $@" AND {SqlFilter.inForInt(()=> db.tbl.Tipo, loTipoFormaPagamentoPermitido)}";            

            return db.listJoinOrderBy();
        }

        /// <summary>
        /// Adds the card/pix filter to the base query. QRCODE_PIX_SAQUE keeps pix methods whose
        /// administrator has ShipayPixDict "Pix Saque". QRCODE_TROCO keeps pix or card methods with
        /// PixTroco = false whose administrator is not "Pix Saque". The result is not filled with
        /// installments.
        /// </summary>
        public static List<FormaPagamento> listJoin(string searchCriteria, bool inativo, bool filtrarTef = false, bool onlyUsarComoEntrada = false, FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator filtrarCartaoPix = FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator.NONE, Entity.Parameter.SuperBuscaFormaPagamentoParameter superBuscaFormaPagamentoParameter = null, bool filtrarPixTroco = false)
        {
            FormaPagamentoDAL db = createDal(searchCriteria, inativo, filtrarTef, onlyUsarComoEntrada);

            if (filtrarCartaoPix.Equals(FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator.CARTAO))
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Tipo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.Int, FormaPagamento.TIPO_FORMA_PAGAMENTO.CARTAO.toInt()));
            }
            else if (filtrarCartaoPix.Equals(FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator.PIX))
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Tipo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.Int, FormaPagamento.TIPO_FORMA_PAGAMENTO.PIX.toInt()));
            }
            else if (filtrarCartaoPix.Equals(FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator.QRCODE_PIX_SAQUE))
            {
                db.where += $@" AND {SqlFilter.equal(() => db.tbl.Tipo)}
                                AND {SqlFilter.equal(() => db.tbl.AdministradoraCartaoDR.ShipayPixDict)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.Int, FormaPagamento.TIPO_FORMA_PAGAMENTO.PIX.toInt()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdministradoraCartaoDR.ShipayPixDict), SqlDbType.VarChar, "Pix Saque"));
            }
            else if (filtrarCartaoPix.Equals(FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator.QRCODE_TROCO))
            {
                db.where += $@" AND {SqlFilter.inForInt(() => db.tbl.Tipo, new List<int> { FormaPagamento.TIPO_FORMA_PAGAMENTO.PIX.toInt(), FormaPagamento.TIPO_FORMA_PAGAMENTO.CARTAO.toInt() })}
                                AND {SqlFilter.equal(() => db.tbl.PixTroco)}
                                AND {SqlFilter.notEqual(() => db.tbl.AdministradoraCartaoDR.ShipayPixDict)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.PixTroco), SqlDbType.Bit, false));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdministradoraCartaoDR.ShipayPixDict), SqlDbType.VarChar, "Pix Saque"));
            }

            // QRCODE_TROCO already adds the PixTroco = false clause and its parameter. Skipping it
            // here avoids a second parameter with the same name.
            if (filtrarPixTroco && !filtrarCartaoPix.Equals(FormaPagamentoEnumerators.FiltrarCartaoPixEnumerator.QRCODE_TROCO))
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.PixTroco)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.PixTroco), SqlDbType.Bit, false));
            }

            // filtroInativo is nullable. Only a set value adds the Inativo filter, bound to
            // exactly that value.
            if (superBuscaFormaPagamentoParameter?.filtroInativo != null)
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Inativo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, superBuscaFormaPagamentoParameter.filtroInativo));
            }

        
            
            return db.listJoinOrderBy();
        }

        /// <summary>
        /// True when any payment-method row, deleted rows included, references the given bank
        /// wallet.
        /// </summary>
        public static bool valExisteFormaByCarteira(Guid pk)
        {
            FormaPagamentoDAL db = new FormaPagamentoDAL();

            db.where = $"({SqlFilter.equal(() => db.tbl.ContaBancariaCarteira__Ide)})";

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ContaBancariaCarteira__Ide), SqlDbType.UniqueIdentifier, pk)
            };

            return db.exists();
        }

        /// <summary>
        /// Non-deleted methods with the given Ides. An empty input list returns at once with no
        /// query. Installments are not loaded.
        /// </summary>
        public static List<FormaPagamento> listFormaPagamentoByIdes(List<Guid> listIdesFormaPagamento)
        {
            if (listIdesFormaPagamento.isEmpty()) 
                return new List<FormaPagamento>();
            
            FormaPagamentoDAL db = new FormaPagamentoDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, listIdesFormaPagamento) + @" AND 
                            " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>() {
                          SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.APAGADO.toInt()),
                      };

            return db.list();
        }
        #endregion

        #region validações

        /// <summary>
        /// Joins each method to its wallet and returns true when any wallet used by a payment
        /// method belongs to the given bank account.
        /// </summary>
        public static bool valExisteFormaByContaBancaria(Guid ideContaBancaria)
        {
            FormaPagamentoDAL db = new FormaPagamentoDAL();

            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.ContaBancariaCarteiraDR.TABLE_ALIAS, () => db.tbl.ContaBancariaCarteira__Ide, () => db.tbl.ContaBancariaCarteiraDR.Ide, db.tbl.TABLE_ALIAS) ?? "";

            db.where = $"({SqlFilter.equal(() => db.tbl.ContaBancariaCarteiraDR.ContaBancaria__Ide)})";

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ContaBancariaCarteiraDR.ContaBancaria__Ide), SqlDbType.UniqueIdentifier, ideContaBancaria)
            };

            return db.existsJoin();
        }

        /// <summary>
        /// When the method is tied to a price table, every entry or exit product of the movement
        /// must use that same table. The minimum value applies only when it is above zero: with
        /// ValorMinimoAceito 50 and valorReceber 40 it throws, showing 50 with two decimals.
        /// </summary>
        public static void isValidRecebimento(FormaPagamento formaPagamento, Movimento movimento, decimal valorReceber)
        {
            if (formaPagamento.TabelaPreco__Ide.isNotEmpty() && movimento.ProdutosOnlyEntradaSaida.Any(i => !i.Tabela_Preco__Ide.Equals(formaPagamento.TabelaPreco__Ide)))
                throw new ExceptionFP("Movimento possui produtos em tabela não permitida nessa forma.");

            else if (formaPagamento.ValorMinimoAceito.isGreaterThanZero() && formaPagamento.ValorMinimoAceito > valorReceber)
                throw new ExceptionFP("Abaixo do valor mínimo: " + formaPagamento.ValorMinimoAceito.ToString("n2"));
        }
        #endregion validações

        #region methods recebimento

        /// <summary>
        /// Starts each method's condition at the full amount due. Both the condition value and the
        /// remaining sale value are set to valorReceber.
        /// </summary>
        public static void fillValorCondicao(List<FormaPagamento> lo, decimal valorReceber)
        {
            foreach (FormaPagamento obj in lo)
                fillValorCondicao(obj, valorReceber);
        }

        public static void fillValorCondicao(FormaPagamento obj, decimal valorReceber)
        {
            obj.ValorCondicao = valorReceber;
            obj.ValorRestanteVendaCondicao = valorReceber;
        }

        /// <summary>
        /// Mutates and returns the same objects in a new list. TotalForma holds the entry value as
        /// text with two decimals for display, and no shortcut is assigned.
        /// </summary>
        public static List<FormaPagamento> createListForTileEntradaInGrid(List<FormaPagamento> lo, decimal valorEntrada, decimal valorRestanteVenda)
        {
            List<FormaPagamento> listTile = new List<FormaPagamento>();

            foreach (FormaPagamento obj in lo)
            {
                obj.ValorCondicao = valorEntrada;
                obj.ValorRestanteVendaCondicao = valorRestanteVenda;

                obj.TotalForma = obj.ValorCondicao.ToString("n2");
                listTile.Add(obj);
            }

            return listTile;
        }

        /// <summary>
        /// Loads, in one query, the installments referenced by the movement's active financial
        /// entries, with duplicate ids removed by grouping. Each entry's own Forma_Pagamento object
        /// is then stamped with the entry's value, ids and administrator, plus the one installment
        /// whose Ide matches. Shortcut carries the value text. Only entries with a payment method
        /// are returned, in entry order.
        /// </summary>
        public static List<FormaPagamento> createListForTileFinanceiroLancado(Movimento movimento)
        {
            List<FormaPagamento> lo = new List<FormaPagamento>();

            List<FormaPagamentoParcela> loTemp = FormaPagamentoParcelaBLL.listFormaPagamentoParcelaByIdes(
                movimento.FinanceiroOnlyAtivos.Where(i => i.FormaPagamentoParcela__Ide.isNotEmpty())
                    .GroupBy(i => i.FormaPagamentoParcela__Ide)
                    .Select(i => i.Key)
                    .ToList());

            foreach (Movimento_Financeiro mf in movimento.FinanceiroOnlyAtivos.Where(i => i.Forma_Pagamento.Ide.isNotEmpty()))
            {
                mf.Forma_Pagamento.ValorCondicao = mf.Forma_Pagamento.ValorRestanteVendaCondicao = mf.Valor;
                mf.Forma_Pagamento.MovimentoFinanceiro__Ide = mf.Ide;
                mf.Forma_Pagamento.MovimentoTef__Ide = mf.Movimento_TEF.Ide;
                mf.Forma_Pagamento.AdministradoraCartao = mf.AdministradoraCartao;

                mf.Forma_Pagamento.Parcela = loTemp.Where(i => i.Ide.Equals(mf.FormaPagamentoParcela__Ide)).ToList();
                mf.Forma_Pagamento.Shortcut = mf.getValor;
            }

            lo.AddRange(movimento.FinanceiroOnlyAtivos.Where(i => i.Forma_Pagamento.Ide.isNotEmpty()).Select(i => i.Forma_Pagamento));


            return lo;
        }

        /// <summary>
        /// Shortcuts F1 to F11 are given in list order. index is incremented after each add and the
        /// loop stops when it reaches 12, so at most 11 methods become tiles. With 15 methods the
        /// result is 11 tiles plus a "VER MAIS" tile on F12. With exactly 11 methods there is no
        /// extra tile.
        /// </summary>
        public static List<FormaPagamento> createListForTileEntrada(List<FormaPagamento> lo, decimal valorEntrada, decimal valorRestanteVenda)
        {
            List<FormaPagamento> listTile = new List<FormaPagamento>();
            int index = 1;

            foreach (FormaPagamento obj in lo)
            {
                obj.ValorCondicao = valorEntrada;
                obj.ValorRestanteVendaCondicao = valorRestanteVenda;

                obj.TotalForma = obj.ValorCondicao.ToString("n2");
                obj.Shortcut = $"F{(index)}";

                listTile.Add(obj);

                index++;

                if (index >= 12)
                    break;
            }

            if (lo.Count > 11)
            {
                listTile.Add(new FormaPagamento
                {
                    TotalForma = $"VER MAIS",
                    Shortcut = $"F12"
                });
            }

            return listTile;
        }

        /// <summary>
        /// Like the entry-tile builders but without shortcuts or TotalForma text. It only sets the
        /// two condition values on the same objects.
        /// </summary>
        public static List<FormaPagamento> createListForDroid(List<FormaPagamento> lo, decimal valorEntrada, decimal valorRestanteVenda)
        {
            List<FormaPagamento> listTile = new List<FormaPagamento>();
            foreach (FormaPagamento obj in lo)
            {
                obj.ValorCondicao = valorEntrada;
                obj.ValorRestanteVendaCondicao = valorRestanteVenda;

                listTile.Add(obj);
            }

            return listTile;
        }

        /// <summary>
        /// Builds the financial entries previewed for one chosen method and installment option. The
        /// per-installment value for the later installments is computed once, up front.
        /// </summary>
        public static List<Movimento_Financeiro> createListMovimentoFinanceiroResumoFormaPagamento(Movimento movimento, FormaPagamento formaPagamento, FormaPagamentoParcela formaPagamentoParcela, Movimento_TEF movimentoTef = null)
        {
            List<Movimento_Financeiro> moviFinanceiroResumo = new List<Movimento_Financeiro>();

            decimal vlrDemaisParcela = formaPagamento.getDemaisParcelas(formaPagamentoParcela.getParcelaNotZero);
            // Starts as now. Only the single-entry branch uses this value, moved to the next
            // business day.
            DateTime dta = DateTime.Now;

            // Se for Cheque, Boleto, Crediário, cria uma nova linha para cada parcela
            if (formaPagamento.isChequeOrParcelado())
            {
                // One entry per installment, numbered 1 to Parcela; a Parcela of 0 produces an
                // empty list. For Parcela 3 without mandatory entry, installment 1 takes the
                // entry-or-first value and installments 2 and 3 take vlrDemaisParcela. Each due
                // date comes from calculaVencimento with the client's base day, pushed to the next
                // business day.
                for (int index = 1; index <= formaPagamentoParcela.Parcela; index++)
                {
                    decimal vlrParcela = index == 1 && !formaPagamento.ComEntradaObrigatoria ? formaPagamento.getEntradaOuPrimeiraParcela(formaPagamentoParcela.Parcela) : vlrDemaisParcela;
                    dta = FeriadoBLL.proximoDiaUtil(formaPagamento.calculaVencimento(index, movimento.Cli_For.Dia_Base));

                    moviFinanceiroResumo.Add(Movimento_Financeiro.createMovimentoFinanceiroByFormaPagamento(movimento, formaPagamento, formaPagamentoParcela, vlrParcela, dta, index, formaPagamentoParcela.Parcela, new List<Movimento_Financeiro>()));
                }
            }
            else
            {
                // With a mandatory entry, the single entry carries the later-installment value.
                // Otherwise it carries the final value computed for cash and credit. Only this
                // branch passes the TEF movement on.
                decimal vlrParcela = formaPagamento.ComEntradaObrigatoria ? vlrDemaisParcela : formaPagamento.getValorFinalCalculadoConsiderandoDinheiroAndCredito(formaPagamentoParcela.Parcela);

                moviFinanceiroResumo.Add(Movimento_Financeiro.createMovimentoFinanceiroByFormaPagamento(movimento, formaPagamento, formaPagamentoParcela, vlrParcela, FeriadoBLL.proximoDiaUtil(dta), formaPagamentoParcela.Parcela, formaPagamentoParcela.Parcela, new List<Movimento_Financeiro>(), movimentoTef));
            }

            return moviFinanceiroResumo;
        }

        //usado pra gerar relatorio de recebimento
        public static List<FormaPagamento> listFormaPagamentoParaImpressao(decimal valorCalculado)
        {
            // Active methods with installments loaded, keeping only those with an active
            // installment flagged for the ticket summary whose minimum accepted value does not
            // exceed the amount. They are sorted by description, and both condition values are set
            // to that amount.
            List<FormaPagamento> lo = listAllOnlyAtivo(false)
                .Where(i => i.ParcelaOnlyAtivo.Any(j => j.ImprimirResumoTicket) && valorCalculado >= i.ValorMinimoAceito)
                .OrderBy(i => i.Descricao)
                .ToList();

            foreach (FormaPagamento obj in lo)
            {
                obj.ValorCondicao = obj.ValorRestanteVendaCondicao = valorCalculado;
            }

            return lo;
        }

        /// <summary>
        /// Rejects a method with no active installment, then an inactive one. The check for an
        /// available down-payment method runs only when a list of active methods is passed; null
        /// skips it.
        /// </summary>
        public static void isValidForUse(FormaPagamento obj, List<FormaPagamento> loFormaPagamentoAtivas = null)
        {
                 if (obj.ParcelaOnlyAtivo.isEmpty())                       throw new ExceptionFP("Forma de pagamento não configurada corretamente.");
            else if (obj.Inativo)                                          throw new ExceptionFP("Forma de pagamento está inativa.");
            else if (obj.ComEntradaObrigatoria && 
                     loFormaPagamentoAtivas != null &&
                     !loFormaPagamentoAtivas.Any(i => i.UsarComoEntrada))  throw new ExceptionFP("Sem opção de entrada configurada.");
        }
        #endregion

        /// <summary>
        /// Only codes made entirely of digits, with at most four characters, take part, so the CAST
        /// to INT cannot meet a non-numeric code. The method returns one more than what getLast
        /// yields over those values. A code such as "A1" is ignored.
        /// </summary>
        public static int nextCodigo()
        {
            FormaPagamentoDAL db = new FormaPagamentoDAL();

            db.field = "CAST(" + SqlField.tableAndField(() => db.tbl.Codigo) + " AS INT)";

            // The code column is compared as text, limited to codes of one to four digits.
            string codigoField = SqlField.tableAndField(() => db.tbl.Codigo);
            db.where = codigoField + " NOT LIKE '%[^0-9]%' AND LEN(" + codigoField + @") <= 4 AND
                          " + SqlFilter.greater(() => db.tbl.Codigo, null, "min") + @" AND 
                          " + SqlFilter.less(() => db.tbl.Codigo);

            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, "9999"),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo, "min"), SqlDbType.VarChar, "0")
            };

            return db.getLast() + 1;
        }


        /// <summary>
        /// Does nothing when the flag is off or there are no sales. Otherwise it runs one query
        /// that joins the non-deleted financial entries of all the given sales to their payment
        /// methods. Grouping by movement and description returns each method's description once per
        /// sale; the results are then written onto the sales.
        /// </summary>
        public static void getDescricaoFormaPagamentoByMovimento(List<Movimento> vendas, bool adicionaColunaFormaPagamento = true)
        {
            if (!adicionaColunaFormaPagamento || vendas.isEmpty())
                return;

            FormaPagamentoDAL db = new FormaPagamentoDAL();

            // The movement-financial table record is attached to db.tbl here so the field, join
            // and filter expressions below can reference its columns.
            db.tbl.Movimento_FinanceiroDR = new Movimento_FinanceiroCoreDR();

            db.select = SqlField.get(() => db.tbl.Movimento_FinanceiroDR.Movimento__Ide) + @",
                           " + SqlField.get(() => db.tbl.Descricao);

            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.Movimento_FinanceiroDR.TABLE_ALIAS, () => db.tbl.Movimento_FinanceiroDR.Forma_Pagamento__Ide, () => db.tbl.Ide, db.tbl.TABLE_ALIAS) ?? "";

            db.where = SqlFilter.inForGuid(() => db.tbl.Movimento_FinanceiroDR.Movimento__Ide, vendas.Select(i => i.Ide)) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Movimento_FinanceiroDR.Status);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_FinanceiroDR.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt()),
            };

            db.groupby = SqlField.tableAndField(() => db.tbl.Movimento_FinanceiroDR.Movimento__Ide) + @", " + SqlField.tableAndField(() => db.tbl.Descricao);

            List<FormaPagamentoDescricaoForBuscaVendaViewModel> listDescricaoFormaDePagamentoOfMovimento = db.listJoinGroupBy(db.tbl.buildIndexFormaPagamentoDescricaoMovimento, db.tbl.fillJoinFormaPagamentoDescricaoMovimento);

            fillFormaPagamentoDescricao(vendas, listDescricaoFormaDePagamentoOfMovimento);
        }

        /// <summary>
        /// For each sale, joins with ", " the descriptions found for its Ide, in the order the
        /// query returned them. A sale paid with two methods gets both names in one string.
        /// </summary>
        private static void fillFormaPagamentoDescricao(List<Movimento> listVendas, List<FormaPagamentoDescricaoForBuscaVendaViewModel> listDescricaoFormaDePagamentoOfMovimento)
        {
            foreach (Movimento venda in listVendas)
            {
                venda.getFormaPagamentoDescricao = listDescricaoFormaDePagamentoOfMovimento
                    .Where(i => i.MovimentoIde.Equals(venda.Ide))
                    .Select(j => j.FormaPagamentoDescricao)
                    .join(", ");
            }
        }

        /// <summary>
        /// Pix-change methods are hidden, via the filtrarPixTroco argument, when isNotGertec is
        /// true or when the branch's TEF model is not among the models that support pix withdrawal
        /// and change. Methods whose administrator is "Pix Saque" are then removed, and the rest
        /// start at the full amount due.
        /// </summary>
        public static List<FormaPagamento> fillValoresPorPagamentoByValorRecebimento(decimal valorReceber, bool isNotGertec)
        {
            var lo = listAllOnlyAtivo(isNotGertec ? isNotGertec : Tef.TransacaoVendaTefBLL.modelosTefParaPixSaqueTroco().notContains(Login.get.Filial.ModeloTEF));
            lo.RemoveAll(i => i.AdministradoraCartao.ShipayPixDict.Equals("Pix Saque"));

            fillValorCondicao(lo, valorReceber);
            return lo;
        }

        /// <summary>
        /// Validates first, then returns the change. With 80 remaining, paying 100 returns 20 and
        /// paying 50 returns 0.
        /// </summary>
        public static decimal getTrocoAndValidPagamento(Movimento movimento, FormaPagamento formaPagamento, decimal valor)
        {
            validPagamentoGourmet(movimento, formaPagamento, valor);

            return valor >= movimento.getValorRestanteVenda ? valor - movimento.getValorRestanteVenda : 0.00M;
        }
       
        /// <summary>
        /// Order matters: terminals that only launch gourmet orders are refused unless the call
        /// comes from the web service. Then a selected method and a non-zero value are required.
        /// Finally the movement is checked through MovimentoBLL.
        /// </summary>
        public static void validPagamentoGourmet(Movimento movimento, FormaPagamento formaPagamento, decimal valor)
        {
            if (!Login.get.isWebService && Login.get.Gourmet.isGourmetLancamento())
                throw new ExceptionFP("Não é possivel efetuar recebimento em terminais de lançamento");

            else if (formaPagamento.Ide.isEmpty())
                throw new ExceptionFP("É necessário selecionar uma forma de pagamento");

            else if (valor.isZero())
                throw new ExceptionFP("O valor a pagar deve ser maior do que zero");

            MovimentoBLL.validMovimentoEfetivadoOuMesclado(movimento, false);
        }

        /// <summary>
        /// Each active installment is filled through the payment method itself, and the active
        /// installments are returned.
        /// </summary>
        public static List<FormaPagamentoParcela> fillOpcoesParcelaForDroid(FormaPagamento formaPagamento)
        {
            foreach (FormaPagamentoParcela parcela in formaPagamento.ParcelaOnlyAtivo)
                formaPagamento.fillFormaPagamentoParcela(parcela);

            return formaPagamento.ParcelaOnlyAtivo;
        }

        /// <summary>
        /// Fixed-behavior methods always use their first installment, prepared for the tile, and
        /// ignore parcelaIde. Otherwise the active installment with that Ide is returned, or null
        /// when none matches.
        /// </summary>
        public static FormaPagamentoParcela getParcelaByComportamento(FormaPagamento formaPagamento, Guid parcelaIde) => formaPagamento.isComportamentoFixo() ? formaPagamento.getFirstParcelaFillFieldsTile() : formaPagamento.ParcelaOnlyAtivo.FirstOrDefault(i => i.Ide.Equals(parcelaIde));

        /// <summary>
        /// Ide and description of every non-deleted method, inactive ones included, for a combo
        /// box. The Status parameter is appended to db.param rather than assigned to it.
        /// </summary>
        public static ItemCombobox[] listForComboBox()
        {
            FormaPagamentoDAL db = new FormaPagamentoDAL();

            db.select = SqlField.get(() => db.tbl.Ide) + @",
                           " + SqlField.get(() => db.tbl.Descricao);

            db.where = SqlFilter.notEqual(() => db.tbl.Status) ?? "";

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.APAGADO.toInt()));

            return db.list(db.tbl.buildIndexComboBox, db.tbl.fillComboBox).ToArray();
        }
    }
}
