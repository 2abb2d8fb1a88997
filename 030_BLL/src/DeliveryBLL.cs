/*
 * Applies the business rules for Delivery records and moves Movimento orders through their
 * delivery statuses. Validation methods throw ExceptionFP, or a plain Exception in
 * validDeliveryPdv, before anything is written. The save methods insert or update a Delivery
 * through DAL.DeliveryDAL. The Transaction methods chain save, MovimentoBLL.updateDeliveryStatus
 * and related calls between DbHelper.instance.BeginTransaction and Commit; those that open a
 * transaction roll it back and rethrow on failure. Many status changes first pass through
 * validActionsDelivery, which checks permissions and, for Ifood orders, the transitions in
 * validPedidosIfood. Queries pair SqlFilter fragments with parameters built from the same
 * property, and the static db repository serves the UnitOfWork-based paths.
 */
using Entity;
using System;
using System.Linq;
using Util.Extensions;
using System.Collections.Generic;
using Entity.Models.View.IfoodViewModels;
using System.Threading.Tasks;
using Util;
using Util.Exceptions;
using Entity.Enumerators;
using Entity.Configs;
using System.Linq.Expressions;
using Util.Enumerators;
using BLL.Ifood;
using Util.CustomClasses;
using DALCore.Databases.SqlRecords;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    /// <summary>
    /// Has only static members. The only state shared between calls is the static db repository
    /// below, plus the session read through Login.get (user, PDV, bridge and Gourmet settings).
    /// </summary>
    public class DeliveryBLL
    {

        /// <summary>
        /// One repository instance is shared by every caller of old_save, del, delAll and
        /// existeEntregaParaOFuncionario. Each of those paths calls Commit on it right after its
        /// Add, Update or Delete.
        /// </summary>
        private static DAL.Repositorys.DeliveryRepository db = new DAL.Repositorys.DeliveryRepository();

        #region Validates

        /// <summary>
        /// Checks run in order and the first failure throws. The three flags let callers skip
        /// checks a Delivery cannot pass yet. For example, setMovimentosInDeliveryTransaction
        /// passes false for all three because a batch has no Data or Entregador at that point. The
        /// Ide and responsible-user checks always run.
        /// </summary>
        public static void isValid(Entity.Delivery o, bool validMovOuProds = true, bool validData = true, bool validEntregador = true)
        {
            if (o.Ide.Equals(new Guid()))
                throw new ExceptionFP("Não foi gerado identificador para a entrega");
            // An Entregador counts as present if any of three is set: a registered Entregador.Ide,
            // a TrackingUrl, or an EntregadorIfood name.
            if (validEntregador && o.Entregador.Ide.isEmpty() && o.TrackingUrl.isEmpty() && o.EntregadorIfood.isEmpty())
                throw new ExceptionFP("O entregador é obrigatório");
            if (validData && o.Data.isDefaultDate())
                throw new ExceptionFP("Informe a data/hora da entrega");
            // A TrackingUrl also waives the ResponsavelObj requirement.
            if (o.ResponsavelObj.Ide.isEmpty() && o.TrackingUrl.isEmpty())
                throw new ExceptionFP("O responsável pela entrega é obrigatório");
            if (validMovOuProds && o.Movimentos.isEmpty() && o.Movimento_Produtos.isEmpty())
                throw new ExceptionFP("Não há movimentos ou produtos para a entrega");
        }

        /// <summary>
        /// Guards assigning an Entregador to orders. Cancelled or closed (BAIXAR) orders are
        /// refused. So are orders already parked in a batch (a Delivery with an Ide but no Data),
        /// unless isLoteSaiuParaEntrega says it is that batch being sent out.
        /// </summary>
        private static void validSetEntregador(List<Movimento> listMovimentos, bool isLoteSaiuParaEntrega)
        {
            // Delivery_Status is stored on Movimento as an int, so the enum values are converted
            // before comparing.
            List<int> listStatusNegados = new List<int>() { Movimento_Delivery_Status.DELIVERY_STATUS.CANCELAR.toInt(), Movimento_Delivery_Status.DELIVERY_STATUS.BAIXAR.toInt() };
            if (listMovimentos.Any(i => listStatusNegados.Contains(i.Delivery_Status)))
                throw new ExceptionFP("Não é possível atribuir delivery para pedidos com o delivery cancelado ou baixado.");

            if (listMovimentos.Any(i => i.Delivery.Ide.isNotEmpty() && i.Delivery.Data.isDefaultDate()) && !isLoteSaiuParaEntrega)
                throw new ExceptionFP("Este pedido já foi alocado para um lote");
        }

        /// <summary>
        /// Answers whether a Delivery with this Ide is missing from the table. It uses a local
        /// DeliveryDAL that hides the static db field. save uses the result to choose between
        /// insert and update.
        /// </summary>
        public static bool valNotExists(Delivery obj)
        {
            var db = new DAL.DeliveryDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide));
            return db.notExists();
        }

        /// <summary>
        /// Shared gate for delivery status changes on a selection of orders. The checks run in
        /// order and the first failure throws. Later steps may call permission validators that
        /// throw on their own.
        /// </summary>
        public static void validActionsDelivery(List<Movimento> listPedidosSelecionadosForDelivery, Movimento_Delivery_Status.DELIVERY_STATUS newStatus, bool isValidChangeStatusDelivery = true)
        {
            // Fires only when all three hold: the target is BAIXAR, some order is neither at
            // CONFIRMAR_SAIDA nor RetiradaLoja, and the user lacks
            // PermiteDarBaixaNoPedidoSemDespachar. Example: a non-pickup order still at PREPARANDO
            // being closed by such a user throws here. The permission lookup runs whenever the
            // first Any is true, before the target status is tested.
            if (listPedidosSelecionadosForDelivery.Any(pedido => !pedido.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.CONFIRMAR_SAIDA.toInt()) && !pedido.RetiradaLoja) && !PermissionValidatorBLL.valPermissaoBool(Tela.PermiteDarBaixaNoPedidoSemDespachar, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Login.get.User) && newStatus.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.BAIXAR))
                throw new ExceptionFP("Usuário não tem permissão para dar baixa sem antes despachar o pedido.");

            // An empty list passes the check above, because Any is false, and is refused here.
            if (listPedidosSelecionadosForDelivery.isEmpty())
                throw new ExceptionFP("Selecione ao menos um registro.");

            // Comes after the empty check, so an empty selection reports the empty-selection
            // message even in edit mode.
            if (!isValidChangeStatusDelivery)
                throw new ExceptionFP("Não é possível alterar o delivery status de um pedido em modo de edição.");

            // CANCELANDO is reserved for orders that are Ifood orders or Ifood deliveries. One
            // order of any other kind in the list blocks the whole selection.
            if (listPedidosSelecionadosForDelivery.Any(i => i.isNotIfood() && i.isNotDeliveryIfood() && newStatus.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.CANCELANDO)))
                throw new ExceptionFP("Somente pedidos Ifood devem ser colocados no status de \"Solicitando cancelar\".");
            
            // SELECIONADO skips the Ifood transition rules entirely. For any other target, the
            // rules run as soon as at least one order in the list is an Ifood order.
            if (!newStatus.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.SELECIONADO) && listPedidosSelecionadosForDelivery.Any(i => i.isIfood()))
                validPedidosIfood(listPedidosSelecionadosForDelivery, newStatus);

            // Closing orders whose financial side is not yet effected needs two more permission
            // checks, because closing them involves receiving payment.
            if (newStatus.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.BAIXAR) && listPedidosSelecionadosForDelivery.Any(i => !i.EfetivadoFinanceiro))
            {
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteEfetivarFinanceiroMovimento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                PermissionValidatorBLL.valPermissaoNegativa(Tela.Nao_Permite_Recebimento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            }

            // Sending out, or parking in a batch, while any selected order is still PREPARANDO
            // requires the Gerar_Entrega_Pedidos_Em_Preparacao permission.
            if (newStatus.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.CONFIRMAR_SAIDA) || newStatus.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_ENTREGA_LOTE))
                if (listPedidosSelecionadosForDelivery.Exists(i => i.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.PREPARANDO.toInt())))
                    PermissionValidatorBLL.valPermissao(Tela.Gerar_Entrega_Pedidos_Em_Preparacao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
        }
        /// <summary>
        /// Transition table for Ifood orders, evaluated only on orders where isIfood() is true.
        /// From awaiting confirmation the order may go to PREPARANDO or CANCELANDO. From awaiting
        /// cancellation it may go to CANCELAR or PREPARANDO. From requesting cancellation it may go
        /// nowhere. From preparation with RetiradaLoja it may go to CANCELANDO or CONFIRMAR. From
        /// awaiting pickup or out for delivery it may go to CANCELANDO or BAIXAR. Example: an Ifood
        /// order that isSaiuPraEntrega with target CONFIRMAR is not in statusFinal, so it throws.
        /// </summary>
        public static void validPedidosIfood(List<Movimento> listPedidosSelecionadosForDelivery, Movimento_Delivery_Status.DELIVERY_STATUS newStatus)
        {
            List<Movimento_Delivery_Status.DELIVERY_STATUS> statusPosPreparacao = new List<Movimento_Delivery_Status.DELIVERY_STATUS>() { Movimento_Delivery_Status.DELIVERY_STATUS.PREPARANDO, Movimento_Delivery_Status.DELIVERY_STATUS.CANCELANDO };
            List<Movimento_Delivery_Status.DELIVERY_STATUS> statusPosCancelamento = new List<Movimento_Delivery_Status.DELIVERY_STATUS>() { Movimento_Delivery_Status.DELIVERY_STATUS.CANCELAR, Movimento_Delivery_Status.DELIVERY_STATUS.PREPARANDO };
            List<Movimento_Delivery_Status.DELIVERY_STATUS> statusRetiradaProntoOuCancelamento = new List<Movimento_Delivery_Status.DELIVERY_STATUS>() { Movimento_Delivery_Status.DELIVERY_STATUS.CANCELANDO, Movimento_Delivery_Status.DELIVERY_STATUS.CONFIRMAR };
            List<Movimento_Delivery_Status.DELIVERY_STATUS> statusFinal = new List<Movimento_Delivery_Status.DELIVERY_STATUS>() { Movimento_Delivery_Status.DELIVERY_STATUS.CANCELANDO, Movimento_Delivery_Status.DELIVERY_STATUS.BAIXAR };

            if (listPedidosSelecionadosForDelivery.Any(i => i.isIfood() && i.isAguardandoConfirmacao() && !statusPosPreparacao.Contains(newStatus)))
                throw new ExceptionFP("Pedidos Ifood em espera devem ser colocados no status de \"Em preparação\" ou \"Solicitando cancelar\".");

            if (listPedidosSelecionadosForDelivery.Any(i => i.isIfood() && i.isAguardandoCancelamento() && !statusPosCancelamento.Contains(newStatus)))
                throw new ExceptionFP("Pedidos do Ifood aguardando cancelamento só podem ser cancelados.");

            // No target is tested here, so an Ifood order that is requesting cancellation blocks
            // every status change, including CANCELAR.
            if (listPedidosSelecionadosForDelivery.Any(i => i.isIfood() && i.isSolicitandoCancelamento()))
                throw new ExceptionFP("Pedidos do Ifood solicitando cancelamento não podem ter seu status alterado.");
           
            if (listPedidosSelecionadosForDelivery.Any(i => i.isIfood() && i.isPreparacao() && i.RetiradaLoja && !statusRetiradaProntoOuCancelamento.Contains(newStatus)))
                throw new ExceptionFP("Pedidos do Ifood para retirada que estão em preparação só podem ser colocados em \"Pronto para retirada\".");

            if (listPedidosSelecionadosForDelivery.Any(i => i.isIfood() && i.isAguardandoRetirada() && !statusFinal.Contains(newStatus)))
                throw new ExceptionFP("Pedidos do Ifood aguardando retirada só podem ser baixados ou cancelados.");

            if (listPedidosSelecionadosForDelivery.Any(i => i.isIfood() && i.isSaiuPraEntrega() && !statusFinal.Contains(newStatus)))
                throw new ExceptionFP("Pedidos do Ifood que sairam para entrega ou estão aguardando retirada só podem ser baixados ou cancelados.");

            // Covers BAIXAR on Ifood orders in states the earlier rules do not catch, such as an
            // order awaiting confirmation or in preparation for delivery.
            if (listPedidosSelecionadosForDelivery.Any(i => i.isIfood() && newStatus.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.BAIXAR) && (!i.isSaiuPraEntrega() && !i.isAguardandoRetirada())))
                throw new ExceptionFP("Só é possivel dar baixa em pedidos do Ifood que estejam como \"Aguardando retirada\" ou \"Saiu para entrega\".");          
        }
        /// <summary>
        /// Checks for delivery-enabled PDVs. When the session has no PDV, the active check is
        /// skipped.
        /// </summary>
        public static void validDeliveryPdv(Movimento movimento, bool validMovimentoAtual = true)
        {
            if (Login.get.PDV != null && !Login.get.PDV.AtivarDelivery)
                throw new Exception("Delivery não está ativo.");
            if (validMovimentoAtual && movimento.Ide.isEmpty())
                throw new Exception("Não foi possível identificar o movimento selecionado.");
        }
        /// <summary>
        /// Re-reads the order by Ide, so the checks use the stored state rather than the object
        /// passed in. The error messages still take Sequencia from the passed object.
        /// setNewDeliveryStatusTransaction passes validEfetivado false to skip the Desefetivado
        /// check.
        /// </summary>
        public static void validAlterarStatusDelivery(Movimento movimento, bool validEfetivado = true)
        {
            var o = MovimentoBLL.getOnlyMovimentoMesmoApagado(movimento.Ide);
            if (o.isCancelado())
                throw new ExceptionFP("Delivery já cancelado.");
            if (o.isBaixado())
                throw new ExceptionFP("Delivery já baixado.");
            if (o.isNotDelivery())
                throw new ExceptionFP("O pedido não está marcado para delivery.");
            if (o.Desefetivado && validEfetivado)
                throw new ExceptionFP(string.Format("O movimento {0} já está desefetivado", movimento.Sequencia));
            // Orders that MovimentoBLL reports as created on a bridge station cannot be changed
            // here.
            if (MovimentoBLL.isValidAlterarNoServidorMovimentoFeitoNaEstacao(movimento))
                throw new ExceptionFP("Operação bloqueada para movimentos gerados em modo bridge.");
        }
        /// <summary>
        /// Reloads the order and refuses it if it is in a final state or already past preparation.
        /// That covers ready, out for delivery, or waiting for an Entregador.
        /// </summary>
        private static void validPreparacao(Movimento movimento)
        {
            var o = MovimentoBLL.getOnlyMovimentoMesmoApagado(movimento.Ide);
            validStatusFinais(o);
            if (o.isProntoPraEntrega())
                throw new ExceptionFP(string.Format("O movimento {0} já foi preparado", o.Sequencia));
            if (o.isSaiuPraEntrega())
                throw new ExceptionFP(string.Format("O movimento {0} já saiu para entrega", o.Sequencia));
            if (o.isAguardandoEntregador())
                throw new ExceptionFP(string.Format("O movimento {0} está aguardando entregador", o.Sequencia));
        }
        /// <summary>
        /// Dispatch only refuses final states. Any other stored status, preparation included, can
        /// be dispatched.
        /// </summary>
        public static void validDespacharDelivery(Movimento movimento)
        {
            var o = MovimentoBLL.getOnlyMovimentoMesmoApagado(movimento.Ide);
            validStatusFinais(o);
        }
        /// <summary>
        /// Shared final-state checks on an already loaded order: not a delivery, closed, cancelled,
        /// or blocked by the bridge rule.
        /// </summary>
        private static void validStatusFinais(Movimento movimento)
        {
            if (movimento.isNotDelivery())
                throw new ExceptionFP(string.Format("O movimento {0} não está marcado para delivery", movimento.Sequencia));
            if (movimento.isBaixado())
                throw new ExceptionFP(string.Format("O movimento {0} já está baixado", movimento.Sequencia));
            if (movimento.isCancelado())
                throw new ExceptionFP(string.Format("O movimento {0} está com a entrega cancelada", movimento.Sequencia));
            if (MovimentoBLL.isValidAlterarNoServidorMovimentoFeitoNaEstacao(movimento))
                throw new ExceptionFP("Operação bloqueada para movimentos gerados em modo bridge.");
        }
        /// <summary>
        /// Orders without a Delivery__Ide always pass. An order already linked is refused in two
        /// cases. It may sit in a batch, meaning the Delivery has default Data and no
        /// Entregador__Ide. Or its Delivery may already have an Entregador or an Ifood driver
        /// request. These checks read the in-memory Delivery, not the database.
        /// </summary>
        private static void isValidAssociarMovimentoNoLote(Movimento movimento)
        {
            if (movimento.Delivery__Ide.isNotEmpty())
            {
                if (movimento.Delivery.Data.isDefaultDate() && movimento.Delivery.Entregador__Ide.isEmpty())
                    throw new ExceptionFP("Este pedido já foi alocado para um lote");

                if (movimento.Delivery.Entregador__Ide.isNotEmpty() || movimento.Delivery.IdIfoodSolicitacaoEntregador.isNotEmpty())
                    throw new ExceptionFP("Entregador já foi alocado para este pedido");
            }
        }
        /// <summary>
        /// Zero selected deliveries and two or more both give the same message.
        /// </summary>
        public static void validEditOnlyOneLote(List<Delivery> listDelvierysSelecionadosForDelivery)
        {
            if (!listDelvierysSelecionadosForDelivery.Count.Equals(1))
                throw new ExceptionFP("Selecione apenas um registro.");
        }
        #endregion

        #region Save
        /// <summary>
        /// The Ide is generated first, so the validation and the existence query both see a key.
        /// Data_Alteracao is stamped with the current time, except during a bridge sync, where the
        /// incoming value is left as is. No transaction is opened here; the Transaction callers
        /// wrap it.
        /// </summary>
        public static void save(Delivery obj, bool validMovOuProds = true, bool validData = true, bool validEntregador = true)
        {
            try
            {
                obj.Ide = obj.Ide.genGuidIfEmpty();
                if (!Login.get.IsSyncBridge)
                    obj.Data_Alteracao = DateTime.Now;
                BLL.DeliveryBLL.isValid(obj, validMovOuProds, validData, validEntregador);
                var deliveryDA = new DAL.DeliveryDAL();
                // The existence check and the write are two separate statements.
                if (BLL.DeliveryBLL.valNotExists(obj))
                    deliveryDA.insert(obj);
                else
                    deliveryDA.update(obj);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Repository-based variant of save used by del. Only validMovOuProds is passed on, so the
        /// Data and Entregador checks always run. It commits the shared repository at once.
        /// </summary>
        public static void old_save(Delivery o, DAL.Repositorys.UnitOfWork unitOfWork, bool validMovOuProds = true)
        {
            try
            {
                if (o.Ide.Equals(new Guid()))
                    o.Ide = Guid.NewGuid();
                if (!Login.get.IsSyncBridge)
                    o.Data_Alteracao = DateTime.Now;
                DeliveryBLL.isValid(o, validMovOuProds);
                // Find returning null means no row has this Ide yet, so Add is used; otherwise the
                // row is updated.
                if (db.Find(unitOfWork.Context, o.Ide) == null)
                    db.Add(o, unitOfWork.Context);
                else
                    db.Update(o, unitOfWork.Context);
                db.Commit();
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region Save Transaction
        /// <summary>
        /// Creates or updates a Delivery and dispatches all its orders in one transaction. A
        /// failure in any order's validation also rolls back the Delivery write.
        /// </summary>
        public static void saveAndConfirmaEntregaTransaction(Delivery obj)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                // Stamped before save, so isValid's Data check passes for a Delivery that has no
                // departure time yet.
                if (obj.Data.isDefaultDate())
                    obj.Data = DateTime.Now;
                save(obj);
                // save has already generated obj.Ide, so confirmSaidaParaEntrega's empty-key check
                // passes. Each order in obj.Movimentos is then linked to it.
                confirmSaidaParaEntrega(obj.Ide, obj.Movimentos);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }
        #endregion

        #region Updates

        /// <summary>
        /// Repoints both employee foreign keys of Delivery from one Funcionario to another. These
        /// are two independent UPDATEs, with no transaction opened here.
        /// </summary>
        public static void updateForeignKeysFuncionario(Guid ideAntigo, Guid ideNovo)
        {
            updateResponsavel__Ide(ideAntigo, ideNovo);
            updateEntregador__Ide(ideAntigo, ideNovo);
        }

        /// <summary>
        /// Amounts to SET Responsavel__Ide = new WHERE Responsavel__Ide = old. The "old" argument
        /// goes to both the WHERE fragment and its parameter, which keeps the two values for the
        /// same column apart.
        /// </summary>
        public static void updateResponsavel__Ide(Guid ideAntigo, Guid ideNovo)
        {
            var db = new DAL.DeliveryDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Responsavel__Ide) ?? "";
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Responsavel__Ide, "old") + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Responsavel__Ide), System.Data.SqlDbType.UniqueIdentifier, ideNovo));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Responsavel__Ide, "old"), System.Data.SqlDbType.UniqueIdentifier, ideAntigo));
            db.updateField();
        }

        /// <summary>
        /// Same pattern as updateResponsavel__Ide, applied to Entregador__Ide.
        /// </summary>
        public static void updateEntregador__Ide(Guid ideAntigo, Guid ideNovo)
        {
            var db = new DAL.DeliveryDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Entregador__Ide) ?? "";
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Entregador__Ide, "old") + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Entregador__Ide), System.Data.SqlDbType.UniqueIdentifier, ideNovo));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Entregador__Ide, "old"), System.Data.SqlDbType.UniqueIdentifier, ideAntigo));
            db.updateField();
        }

        /// <summary>
        /// Copies the order's EntregaEndereco__Ide into EnderecoAntigo__Ide on the order's own
        /// Delivery and refreshes Data_Alteracao. The WHERE is an IN list holding just
        /// movimento.Delivery__Ide.
        /// </summary>
        public static void updateEnderecoAntigo__Ide(Movimento movimento)
        {
            var db = new DAL.DeliveryDAL();
            // The two SET fragments are joined with a comma, so one UPDATE writes both columns.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.EnderecoAntigo__Ide) + ",\r\n                          " + SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao);
            db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, new List<Guid>() { movimento.Delivery__Ide }) ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.EnderecoAntigo__Ide), System.Data.SqlDbType.UniqueIdentifier, movimento.EntregaEndereco__Ide));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), System.Data.SqlDbType.DateTime, DateTime.Now));
            db.updateField();
        }

        /// <summary>
        /// Writes a Registro status code, not a delivery status, and always stamps Data_Alteracao
        /// with the current time. Within this class every caller passes EXCLUIDO, using it to
        /// retire a Delivery row without deleting it.
        /// </summary>
        public static void updateStatus(Guid deliveryIde, int status)
        {
            var db = new DAL.DeliveryDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status) + ",\r\n                          " + SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao);
            db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, new List<Guid>() { deliveryIde }) ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, status));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), System.Data.SqlDbType.DateTime, DateTime.Now));
            db.updateField();
        }

        /// <summary>
        /// Same single-row UPDATE shape as updateStatus, with the code written as VarChar.
        /// </summary>
        public static void updateCodigoEntrega(Guid deliveryIde, string codigo)
        {
            var db = new DAL.DeliveryDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.CodigoEntrega) + ",\r\n                          " + SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao);
            db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, new List<Guid>() { deliveryIde }) ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CodigoEntrega), System.Data.SqlDbType.VarChar, codigo));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), System.Data.SqlDbType.DateTime, DateTime.Now));
            db.updateField();
        }
        #endregion

        #region Updates transaction
        /// <summary>
        /// Creates or refills a batch: a Delivery with no Entregador and no Data, owned by the
        /// current user. A non-empty ideLote reuses that key, so save updates the existing row from
        /// this fresh object. The orders are then parked at AGUARDANDO_ENTREGA_LOTE. Everything,
        /// validations included, runs in one transaction.
        /// </summary>
        public static void setMovimentosInDeliveryTransaction(List<Movimento> movimentos, Guid ideLote)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                Delivery delivery = new Delivery();
                if (ideLote.isNotEmpty())
                    delivery.Ide = ideLote;
                delivery.Movimentos.AddRange(movimentos);
                delivery.ResponsavelObj = Entity.Login.get.User;
                // All three optional checks are off because a batch has no Data or Entregador yet.
                // Responsible user and Ide are still checked.
                save(delivery, false, false, false);
                foreach (Movimento mov in movimentos)
                {
                    // Runs before mov.Delivery is replaced, so it inspects the order's previous
                    // Delivery. A refused order rolls back the batch save as well.
                    isValidAssociarMovimentoNoLote(mov);
                    mov.Delivery = delivery;
                    MovimentoBLL.updateDeliveryStatus(mov, Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_ENTREGA_LOTE); 
                }
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }
        #endregion

        #region Gets
        /// <summary>
        /// Loads one Delivery by Ide together with its Entregador join.
        /// </summary>
        public static Delivery get(Guid ide)
        {
            try
            {
                var db = new DAL.DeliveryDAL();
                db.select = db.tbl.selectJoinEntregador();
                db.join = db.tbl.joinEntregador();
                db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
                db.param = new List<System.Data.SqlClient.SqlParameter>();
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide));
                return db.getJoin();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>The deliveries of these keys, each with its courier and vehicle when it has them (a batch has none).</summary>
        public static List<Delivery> list(List<Guid> ides)
        {
            // An empty key list returns an empty list without querying.
            if (ides.isEmpty()) return new List<Delivery>();
            var db = new DAL.DeliveryDAL();
            db.select = db.tbl.selectJoinEntregador();
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.EntregadorDR.TABLE_ALIAS, () => db.tbl.Entregador__Ide, () => db.tbl.EntregadorDR.Ide, db.tbl.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.EntregadorDR.VeiculoDR.TABLE_ALIAS, () => db.tbl.EntregadorDR.Veiculo__Ide, () => db.tbl.EntregadorDR.VeiculoDR.Ide, "")}";
            // Only the IN filter is set, and no parameter list is built for it.
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ides);
            return db.listJoin();
        }

        /// <summary>
        /// Finds an open Delivery for this Entregador. That means one with this Entregador__Ide, an
        /// empty Retorno_Por__Ide (no return registered), and a Status other than EXCLUIDO.
        /// setEntregadorForPedidoTransaction tests the result's Ide for emptiness to see whether
        /// one was found.
        /// </summary>
        public static Delivery getLastDeliveryEmAbertoFromEntregador(Funcionario entregador)
        {
            var db = new DAL.DeliveryDAL();
            db.select = db.tbl.selectJoinEntregador();
            db.join = db.tbl.joinEntregador();
            db.where = @"
                         " + SqlFilter.equal(() => db.tbl.Entregador__Ide) + @" AND
                         " + SqlFilter.equal(() => db.tbl.Retorno_Por__Ide) + @" AND 
                         " + SqlFilter.notEqual(() => db.tbl.Status) + @"
                         ";
            db.param = new List<System.Data.SqlClient.SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Entregador__Ide), System.Data.SqlDbType.UniqueIdentifier, entregador.Ide));
            // An empty Retorno_Por__Ide is the open marker. baixaDeliveryIfNecessary fills
            // Retorno_PorObj when it closes a delivery.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Retorno_Por__Ide), System.Data.SqlDbType.UniqueIdentifier, System.Guid.Empty));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()));
            return db.getJoin();
        }

        /// <summary>
        /// Looks up the Delivery by the Ifood driver-request key stored in
        /// IdIfoodSolicitacaoEntregador.
        /// </summary>
        public static Delivery getIdIfood(Guid ide)
        {
            var db = new DAL.DeliveryDAL();
            db.select = db.tbl.selectJoinEntregador();
            db.join = db.tbl.joinEntregador();
            db.where = @"(" + SqlFilter.equal(() => db.tbl.IdIfoodSolicitacaoEntregador) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdIfoodSolicitacaoEntregador), System.Data.SqlDbType.UniqueIdentifier, ide));
            return db.getJoin();
        }

        /// <summary>
        /// Runs the same synchronous query on the thread pool, so callers can await it.
        /// </summary>
        public static Task<List<Delivery>> listDeliverysForDeliveryGourmetAsync()
        {
            return Task.Run(() => listDeliverysForDeliveryGourmet());
        }

        #endregion

        #region Lists
        /// <summary>
        /// Lists open batches: no Data, Entregador__Codigo 0, no Ifood driver request, and a Status
        /// other than EXCLUIDO. Example: a batch from setMovimentosInDeliveryTransaction matches,
        /// but once setEntregadorForPedidoTransaction gives it an Entregador and Data it no longer
        /// does. Each result comes back with its orders filled in.
        /// </summary>
        public static List<Delivery> listDeliverysForDeliveryGourmet()
        {
            var db = new DAL.DeliveryDAL();
            db.select = db.tbl.allFields() ?? "";
            db.where = SqlFilter.equal(() => db.tbl.Data) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Entregador__Codigo) + @" AND
                          " + SqlFilter.equal(() => db.tbl.IdIfoodSolicitacaoEntregador) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<System.Data.SqlClient.SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data), System.Data.SqlDbType.DateTime, Util.Tool.getDefaultDateTime()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Entregador__Codigo), System.Data.SqlDbType.Int, 0)); 
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdIfoodSolicitacaoEntregador), System.Data.SqlDbType.UniqueIdentifier, Guid.Empty));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()));
            return fillMovimentosDelivery(db.list());
        }

        /// <summary>
        /// Loads the orders of all given deliveries in one query and shares them out in memory by
        /// Delivery__Ide. Each Delivery's Movimentos list is replaced, not appended to. A Delivery
        /// with no orders ends up with an empty list.
        /// </summary>
        public static List<Delivery> fillMovimentosDelivery(List<Delivery> deliverys)
        {
            var listIdeDeliverys = deliverys.Select(i => i.Ide).ToList();
            var listMovimentosDeliverys = MovimentoBLL.listMovimentosByDelivery(listIdeDeliverys);

            foreach (Delivery delivery in deliverys)
            {
                delivery.Movimentos = listMovimentosDeliverys.Where(i => i.Delivery__Ide.Equals(delivery.Ide)).ToList();
            }

            return deliverys;
        }
        #endregion

        #region Dels

        /// <summary>
        /// Without BridgeOn the row is deleted through the repository. With the bridge on, it is
        /// loaded and saved with Status EXCLUIDO instead. Both paths share the caller's UnitOfWork
        /// context.
        /// </summary>
        public static void del(Guid ide, DAL.Repositorys.UnitOfWork unitOfWork)
        {
            try
            {
                if (!Login.get.BridgeOn)
                    db.Delete(i => i.Ide.Equals(ide), unitOfWork.Context);
                else
                {
                    var deliveryEdit = get(ide);
                    deliveryEdit.Status = Registro.Status.EXCLUIDO.toInt();
                    // old_save commits the repository itself, and the Commit below then runs
                    // again.
                    old_save(deliveryEdit, unitOfWork);
                }
                db.Commit();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Bulk delete through the shared repository using a raw SQL condition on the Ide column,
        /// followed by a commit.
        /// </summary>
        public static void delAll()
        {
            db.Delete("Delivery", "Ide <> '" + new Guid() + "'");
            db.Commit();
        }

        /// <summary>
        /// True when any Delivery row, of any Status, has this key as its Entregador__Ide.
        /// </summary>
        public static bool existeEntregaParaOFuncionario(Guid pk)
        {
            return db.Get(i => i.Entregador__Ide.Equals(pk)).Any();
        }

        /// <summary>
        /// Closes each Delivery touched by these orders, other than exceptDelivery, once
        /// MovimentoBLL reports that none of the given order keys remain in it. Callers in this
        /// class pass new Delivery() so that no real Delivery is excluded.
        /// </summary>
        public static void baixaDeliveryIfNecessary(Delivery exceptDelivery, List<Movimento> listMovimentos)
        {
            // Distinct Delivery objects come from GroupBy on the Delivery reference, and distinct
            // order keys from GroupBy on Ide.
            List<Delivery> listDelivery = listMovimentos.GroupBy(i => i.Delivery).Select(i => i.FirstOrDefault().Delivery).Where(i => !i.Ide.Equals(exceptDelivery.Ide)).ToList();
            List<Guid> listIDeMovimento = listMovimentos.GroupBy(i => i.Ide).Select(i => i.FirstOrDefault().Ide).ToList();

            if (listDelivery.isEmpty())
                return;

            foreach (Delivery o in listDelivery)
            {
                if (MovimentoBLL.checkNotExistMovimentoInDelivery(o, listIDeMovimento))
                {
                    // Setting the return time and user marks the Delivery as closed.
                    // getLastDeliveryEmAbertoFromEntregador only returns rows whose
                    // Retorno_Por__Ide is empty.
                    o.Retorno_Data = DateTime.Now;
                    o.Retorno_PorObj = Entity.Login.get.copyUser;
                    // The Movimentos and Data checks are skipped. The Entregador check applies
                    // only to regular deliveries, since a batch has no Entregador.
                    save(o, false, false, !o.isLote());
                    if (o.isLote())
                    {
                        // For a batch, every order in listMovimentos is detached from it, keeping
                        // the status each order already has.
                        foreach (var item in listMovimentos)
                        {
                            MovimentoBLL.desassociarPedidoDoLote(item, (Movimento_Delivery_Status.DELIVERY_STATUS)item.Delivery_Status);
                        }
                    }
                }
            }
        }
        #endregion

        #region Dels transactions
        /// <summary>
        /// Assigns an Entregador to orders inside one transaction. The validations run before
        /// BeginTransaction. The Delivery is chosen in one of four ways: the first order's
        /// Delivery, for an Ifood driver name; the Entregador's open Delivery, merging a dispatched
        /// batch into it; the batch itself; or a new one. The orders then go to CONFIRMAR_SAIDA
        /// when setSaidaEntrega is set, and to AGUARDANDO_CONFIMACAO_ENTREGADOR otherwise.
        /// </summary>
        public static void setEntregadorForPedidoTransaction(List<Movimento> listMovimentos, Funcionario entregador = null, bool setSaidaEntrega = false, bool isValidChangeStatusDelivery = true, string nomeEntregadorIfood = "", bool isLoteSaiuParaEntrega = false)
        {
            try
            {
                // The target passed for validation is CONFIRMAR when not dispatching, which
                // differs from the status written further down.
                validActionsDelivery(listMovimentos, setSaidaEntrega ? Movimento_Delivery_Status.DELIVERY_STATUS.CONFIRMAR_SAIDA : Movimento_Delivery_Status.DELIVERY_STATUS.CONFIRMAR, isValidChangeStatusDelivery);
                validSetEntregador(listMovimentos, isLoteSaiuParaEntrega);
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                Delivery delivery = new Delivery();
                Delivery lastDelivery = getLastDeliveryEmAbertoFromEntregador(entregador);
                if (nomeEntregadorIfood.isNotEmpty())
                {
                    // Ifood path: reuses the Delivery already linked to the first order and
                    // records the Ifood driver name and the current user on it.
                    delivery = get(listMovimentos.FirstOrDefault().Delivery__Ide);
                    delivery.EntregadorIfood = nomeEntregadorIfood;
                    delivery.ResponsavelObj = Entity.Login.get.copyUser;
                }
                else
                {
                    // Example: orders in batch L are dispatched with Entregador E, who already has
                    // open Delivery D1. D1 is used, L is marked EXCLUIDO, and the orders are
                    // appended to D1.
                    if (isLoteSaiuParaEntrega && lastDelivery.Ide.isNotEmpty())
                    {
                        delivery = lastDelivery;
                        updateStatus(listMovimentos.FirstOrDefault().Delivery__Ide, Registro.Status.EXCLUIDO.toInt());
                    }
                    else
                        delivery = isLoteSaiuParaEntrega ? listMovimentos.FirstOrDefault().Delivery : getLastDeliveryEmAbertoFromEntregador(entregador);

                    // Nothing reusable was found, so a fresh Delivery is built for this
                    // Entregador, owned by the current user.
                    if (delivery.Ide.isEmpty())
                    {
                        delivery = new Delivery()
                        {
                            Entregador = entregador,
                            ResponsavelObj = Entity.Login.get.copyUser
                        };
                    }
                    else if (isLoteSaiuParaEntrega && lastDelivery.Ide.isEmpty())
                        delivery.Entregador = entregador;
                }
                // Data is stamped only on dispatch and only once, so an existing departure time is
                // kept.
                if (setSaidaEntrega && delivery.Data.isDefaultDate())
                    delivery.Data = DateTime.Now;
                // When the batch itself is reused, its orders are not appended again.
                if (!isLoteSaiuParaEntrega || lastDelivery.Ide.isNotEmpty())
                    delivery.Movimentos.AddRange(listMovimentos);
                // The Entregador check is on, and it passes with a registered Entregador, a
                // TrackingUrl or an Ifood name.
                save(delivery, false, false, true);
                // Read once per call, not once per order.
                bool impressaoDeliverySaidaEntrega = Entity.Login.get.Gourmet != null && Entity.Login.get.Gourmet.ImprConferenciaDespacharDelivery;

                foreach (Movimento mov in listMovimentos)
                {
                    mov.Delivery = delivery;

                    if (setSaidaEntrega)
                        MovimentoBLL.updateDeliveryStatus(mov, Movimento_Delivery_Status.DELIVERY_STATUS.CONFIRMAR_SAIDA);
                    else
                        MovimentoBLL.updateDeliveryStatus(mov, Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_CONFIMACAO_ENTREGADOR);

                    if (impressaoDeliverySaidaEntrega)
                        TicketBLL.printTermica_Ticket(BLL.MovimentoBLL.@get(mov.Ide, (int)Movimento.LerRateios.NAO));
                }
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Validates the single order for AGUARDANDO_ENTREGA_LOTE, then updates it without opening
        /// a transaction of its own.
        /// </summary>
        public static void setAguardandoEntregador(Movimento movimento)
        {
            validActionsDelivery(new List<Movimento>() { movimento }, Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_ENTREGA_LOTE);          
            MovimentoBLL.updateDeliveryStatus(movimento, Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_ENTREGA_LOTE, true, false);
        }

        /// <summary>
        /// Saves an order as a delivery order in one transaction. The fee is charged in the
        /// payment, the status is set to AGUARDANDO_CONFIRMACAO unless skipDelivery is set, and the
        /// financial side is effected when allowed. The Entregador data from the branch is applied
        /// before the transaction begins.
        /// </summary>
        public static void saveMovimentoForDeliveryTransaction(Movimento movimento, decimal valorDelivery, bool skipDelivery = false)
        {
            try
            {
                movimento.setarDadosDeEntregadorPelaFilial();
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                MovimentoBLL.setTaxaDeliveryAndSaveMovimento(movimento, Gourmet_Config.COBRANCA_TAXA_ENTREGA.NA_FORMA_PAGAMENTO, valorDelivery);

                if (!skipDelivery)
                    MovimentoBLL.updateDeliveryStatus(movimento, Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_CONFIRMACAO, false, Login.get.isNotModoBridge);

                // A TEF payment forces effecting here even when bridge imports arrive as not
                // effected. Example: the bridge flag is on and one active payment uses TEF, so the
                // order is still effected.
                if (!Login.get.Bridge.ImportarPedidosComoNaoEfetivadosTelriBex || movimento.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.UtilizarTef)) // no bridge todos os pedidos vem como não efetivado e depois passa pelo contas a receber
                {
                    movimento.setEffectProperties(true);
                    MovimentoBLL.efetivarSaida(movimento, Movimento_Financeiro.TIPO.RECEBIMENTO_DELIVERY, false, true);
                }

                DALCore.Databases.DbHelper.instance.Commit();

                // Runs after Commit, outside the transaction.
                if (!Entity.Login.get.Bridge.ImportarPedidosComoNaoEfetivadosTelriBex)
                    MovimentoBLL.gerarNossoNumeroBoletos(movimento, true);
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Moves every selected order to newStatus in one transaction. validActionsDelivery sees
        /// the whole list, but orders already at newStatus are skipped when writing. Each remaining
        /// order is checked again against its stored state, with the Desefetivado check turned off.
        /// </summary>
        public static void setNewDeliveryStatusTransaction(List<Movimento> listMovimentos, Movimento_Delivery_Status.DELIVERY_STATUS newStatus, bool isValidChangeStatusDelivery = true)
        {
            try
            {
                validActionsDelivery(listMovimentos, newStatus, isValidChangeStatusDelivery);               
                DALCore.Databases.DbHelper.instance.BeginTransaction();

                foreach (Movimento mov in listMovimentos.Where(i => !i.Delivery_Status.Equals(newStatus.toInt())))
                {
                    validAlterarStatusDelivery(mov, false);
                    // An order awaiting cancellation is set to CANCELAR instead of newStatus; the
                    // other orders keep newStatus.
                    Movimento_Delivery_Status.DELIVERY_STATUS statusMov = newStatus;
                    if (mov.isAguardandoCancelamento())
                        statusMov = Movimento_Delivery_Status.DELIVERY_STATUS.CANCELAR;

                    MovimentoBLL.updateDeliveryStatus(mov, statusMov); 
                }

                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Marks prepared orders as ready: RETIRADA for in-store pickup, CONFIRMAR otherwise. It
        /// opens no transaction; setProntoPraEntregaTransaction wraps it.
        /// </summary>
        public static void confirmPreparacao(List<Movimento> movs)
        {
            foreach (var m in movs)
            {
                validPreparacao(m);
                MovimentoBLL.updateDeliveryStatus(m, m.RetiradaLoja ? Movimento_Delivery_Status.DELIVERY_STATUS.RETIRADA : Movimento_Delivery_Status.DELIVERY_STATUS.CONFIRMAR); 
            }
        }

        public static void setProntoPraEntregaTransaction(List<Movimento> listMovimento, bool isValidChangeStatusDelivery = true)
        {
            try
            {
                // Validated against CONFIRMAR even for pickup orders, which actually end at
                // RETIRADA.
                validActionsDelivery(listMovimento, Movimento_Delivery_Status.DELIVERY_STATUS.CONFIRMAR, isValidChangeStatusDelivery);
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                confirmPreparacao(listMovimento);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Links each order to deliveryIde and sets it to CONFIRMAR_SAIDA, without opening a
        /// transaction. An empty deliveryIde is refused before any order is touched.
        /// </summary>
        public static void confirmSaidaParaEntrega(Guid deliveryIde, List<Movimento> movs)
        {
            try
            {
                if (deliveryIde.isEmpty())
                    throw new ExceptionFP("Não foi informado o identificador da entrega para os movimentos.");
                foreach (var m in movs)
                {
                    validDespacharDelivery(m);
                    // The key is set in memory before updateDeliveryStatus, so the update carries
                    // the new link.
                    m.Delivery__Ide = deliveryIde;
                    MovimentoBLL.updateDeliveryStatus(m, Movimento_Delivery_Status.DELIVERY_STATUS.CONFIRMAR_SAIDA); 
                }
            }
            catch
            {
                // On failure, Delivery.Ide is reset on every order in the list, including those
                // not yet reached, and the exception is rethrown.
                movs.ForEach(i => i.Delivery.Ide = Guid.Empty);
                throw;
            }
        }

        /// <summary>
        /// Full local cancellation of an order. It checks the stored state, including Desefetivado,
        /// zeroes the order's freight and recalculates the item freight and totals. It then sets
        /// CANCELAR, closes the Delivery if no orders remain in it, and logs the action under the
        /// given Funcionario.
        /// </summary>
        private static void cancelaDeliveryAndTaxa(Movimento movimento, Funcionario funcionario)
        {
            validAlterarStatusDelivery(movimento);
            movimento.Valor_Frete = 0;
            MovimentoBLL.calcFreteItens(movimento, false, false);
            movimento.calcTotais();
            MovimentoBLL.updateDeliveryStatus(movimento, Movimento_Delivery_Status.DELIVERY_STATUS.CANCELAR, false);
            baixaDeliveryIfNecessary(new Delivery(), new List<Movimento>() { movimento });
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Cancelar_Delivery.logPermitiu("Cancelou delivery do movimento " + movimento.getSeqOrIde), Tela.Cancelar_Delivery, funcionario, movimento.Ide);
        }

        /// <summary>
        /// Cancels without touching freight. An Ifood order with pendenteCancelarIfood goes to
        /// CANCELANDO, and every other order to CANCELAR. No validation and no transaction are done
        /// here.
        /// </summary>
        public static void cancelaDeliverySemCancelarTaxa(Movimento movimento, bool pendenteCancelarIfood)
        {
            Movimento_Delivery_Status.DELIVERY_STATUS statusDelivery = movimento.isIfood() && pendenteCancelarIfood ? Movimento_Delivery_Status.DELIVERY_STATUS.CANCELANDO : Movimento_Delivery_Status.DELIVERY_STATUS.CANCELAR;
            MovimentoBLL.updateDeliveryStatus(movimento, statusDelivery);

            baixaDeliveryIfNecessary(new Delivery(), new List<Movimento>() { movimento });
        }

        /// <summary>
        /// Each order is reloaded and cancelled in its own transaction. A failure stops the loop,
        /// but cancellations already committed stay in place.
        /// </summary>
        public static void cancelListDeliveryTransaction(List<Movimento> movs, Funcionario funcionario)
        {
            foreach (var md in movs)
            {
                CommonVr.setSplashScreenState($"Cancelando movimento {md.Sequencia}");
                var movimento = BLL.MovimentoBLL.getMovimentoLightToGourmet(md.Ide, true);
                cancelaDeliveryTransaction(ref movimento, funcionario); 
            }
        }

        /// <summary>
        /// The fee is cancelled and saved first, then the delivery is cancelled, all in one
        /// transaction. Because movimento is ref, a failure hands the caller back the deep clone
        /// taken beforehand. Example: Valor_Frete 10 was zeroed before an exception, and the caller
        /// sees 10 again.
        /// </summary>
        public static void cancelaDeliveryTransaction(ref Movimento movimento, Funcionario funcionario)
        {
            Movimento copyMovimento = Converter.deepClone(movimento);
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                cancelarTaxaDelivery(movimento, funcionario);
                cancelaDeliveryAndTaxa(movimento, funcionario);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                movimento = copyMovimento;
                throw;
            }
        }

        /// <summary>
        /// Cancels only the fee, leaving the delivery status unchanged, in its own transaction.
        /// </summary>
        public static void cancelaTaxaDeliveryTransaction(Movimento movimento, Funcionario funcionario)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                cancelarTaxaDelivery(movimento, funcionario);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        private static void validCancelarTaxaDelivery(Movimento o)
        {
            if (o.isNotDelivery())
                throw new ExceptionFP("O pedido não está marcado para delivery");
        }

        /// <summary>
        /// Zeroes the freight on the order and on every entry/exit item not flagged AlteradoXml. It
        /// then recalculates item freight and totals, saves the order and logs the action under the
        /// given Funcionario.
        /// </summary>
        private static void cancelarTaxaDelivery(Movimento movimento, Funcionario funcionario)
        {
            Movimento copyMovimento = Converter.deepClone(movimento);

            try
            {
                validCancelarTaxaDelivery(movimento);
                movimento.Valor_Frete = 0;

                // Items with AlteradoXml keep their Valor_Frete.
                foreach (var mp in movimento.ProdutosOnlyEntradaSaida.Where(i => !i.AlteradoXml))
                    mp.Valor_Frete = 0;

                MovimentoBLL.calcFreteItens(movimento, false, false);
                movimento.calcTotais();
                MovimentoBLL.save(movimento, true, false, true, Movimento.LIBERAR_MOVIMENTO.NAO, true, false, true, true, true, true, false, false);
                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.Cancelar_Taxa_Delivery.logPermitiu($"Cancelou a taxa de delivery do movimento {movimento.Ide}"), Tela.Cancelar_Taxa_Delivery, funcionario, movimento.Ide);
            }
            catch (Exception)
            {
                movimento = copyMovimento;
                throw;
            }
        }

        /// <summary>
        /// Cancels from the delivery monitor. An Ifood driver request is cancelled at Ifood first,
        /// outside any transaction. Because &amp;&amp; binds tighter than ||, an Ifood order always
        /// takes the first branch. An Ifood delivery takes it only when this is not just a
        /// driver-request cancellation. Example: an Ifood delivery with the flag set goes to
        /// CANCELANDO_SOLICITACAO_ENTREGADOR.
        /// </summary>
        public static void cancelDeliveryFromMonitorDeliveryTransaction(Movimento pedidoSelecionadoForDelivery, CancellationViewModel motivo, bool isCancelamentoSolicitacaoEntregador = false)
        {
            MovimentoBLL.isValidUpdateDeliveryStatus(pedidoSelecionadoForDelivery);

            if (pedidoSelecionadoForDelivery.isDeliveryIfood())
                CancellationIfoodBLL.cancelPedidoForRequestDriver(pedidoSelecionadoForDelivery.Delivery.IdIfoodSolicitacaoEntregador.ToString(), motivo);

            if (pedidoSelecionadoForDelivery.isIfood() || pedidoSelecionadoForDelivery.isDeliveryIfood() && !isCancelamentoSolicitacaoEntregador)
            {
                MovimentoBLL.updateMotivoCancelamentoIfood(pedidoSelecionadoForDelivery, motivo);
                setNewDeliveryStatusTransaction(new List<Movimento>() { pedidoSelecionadoForDelivery }, Movimento_Delivery_Status.DELIVERY_STATUS.CANCELANDO);
            }
            else if (pedidoSelecionadoForDelivery.isDeliveryIfood() && isCancelamentoSolicitacaoEntregador)
                setNewDeliveryStatusTransaction(new List<Movimento>() { pedidoSelecionadoForDelivery }, Movimento_Delivery_Status.DELIVERY_STATUS.CANCELANDO_SOLICITACAO_ENTREGADOR);
            else
            {
                // Non-Ifood orders are reloaded and fully cancelled, with the current user as the
                // Funcionario.
                var movimentoToBLL = BLL.MovimentoBLL.@get(pedidoSelecionadoForDelivery.Ide, (int)Movimento.LerRateios.NAO);
                cancelaDeliveryTransaction(ref movimentoToBLL, Login.get.User);
            }
        }

        /// <summary>
        /// Undoes a failed Ifood driver request. The Delivery is marked EXCLUIDO and the order's
        /// Delivery__Ide is cleared and saved. The order's delivery status is left as it is, and no
        /// transaction is opened.
        /// </summary>
        public static void requestDriverIfoodFailed(Movimento movimento)
        {
            updateStatus(movimento.Delivery.Ide, Registro.Status.EXCLUIDO.toInt());
            movimento.Delivery__Ide = Guid.Empty;
            MovimentoBLL.updateDeliveryIde(movimento);
        }

        /// <summary>
        /// Validates the single order for CANCELANDO_SOLICITACAO_ENTREGADOR and writes that status.
        /// </summary>
        public static void setSolicitandoCancelamentoEntregador(Movimento movimento)
        {
            try
            {
                validActionsDelivery(new List<Movimento>() { movimento }, Movimento_Delivery_Status.DELIVERY_STATUS.CANCELANDO_SOLICITACAO_ENTREGADOR);
                MovimentoBLL.updateDeliveryStatus(movimento, Movimento_Delivery_Status.DELIVERY_STATUS.CANCELANDO_SOLICITACAO_ENTREGADOR, true, false);
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// In one transaction, the order's Delivery is marked EXCLUIDO, the order is unlinked from
        /// it and its status returns to CONFIRMAR. Validation runs after the Delivery update, so a
        /// refusal rolls that update back.
        /// </summary>
        public static void cancelSolicitacaoEntregadorTransaction(Movimento movimento)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                Delivery delivery = movimento.Delivery;
                updateStatus(delivery.Ide, Registro.Status.EXCLUIDO.toInt());
                validActionsDelivery(new List<Movimento>() { movimento }, Movimento_Delivery_Status.DELIVERY_STATUS.CONFIRMAR);
                movimento.Delivery__Ide = Guid.Empty;
                MovimentoBLL.updateDeliveryIde(movimento);
                MovimentoBLL.updateDeliveryStatus(movimento, Movimento_Delivery_Status.DELIVERY_STATUS.CONFIRMAR, true, Login.get.isNotModoBridge);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }
        #endregion
    }
}
