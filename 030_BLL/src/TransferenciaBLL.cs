/*
 * Manages transfers of stock between branches. It validates and saves transfer headers with their
 * product lines, and drives each transfer through effecting (a stock exit posted at the origin),
 * receipt confirmation (a stock entry posted at the destination) and reversal. The public
 * *Transaction methods wrap the plain methods in a DbHelper.instance transaction and roll back on
 * any exception; the plain methods open no transaction of their own. Most rules read the session
 * through Login.get (current branch, user, bridge flags), so the same call can pass on one branch
 * and fail on another. Product lines are edited in memory and written only when save runs. The
 * class also serves list queries, bridge-sync paging and sequence numbering.
 */
namespace BLL
{
    using BLL.Configs;
    using DAL;
    using DALCore.Databases;
    using DALCore.Databases.SqlRecords;
    using Entity;
    using Entity.Configs;
    using Entity.Enumerators;
    using Entity.Models.View.TransferenciaViewModels;
    using System;
    using System.Linq;
    using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;
    using Util;
    using Util.Collections;
    using Util.Enumerators;
    using Util.Exceptions;
    using Util.Extensions;

    public class TransferenciaBLL
    {
        /// <summary>
        /// Returns true when no row has this Ide. The lookup ignores Status, so a permanently
        /// deleted row still counts as existing, and save then takes the update path for it.
        /// </summary>
        public static bool valNotExists(Transferencia obj)
        {
            var db = new TransferenciaDAL();
            db.where =
                 "(" + SqlFilter.equal(() => db.tbl.Ide) +
                 ")";
            // The parameter name comes from the same Ide expression that SqlFilter.equal used to
            // build the placeholder, so the placeholder and the parameter stay matched.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide));
            return db.notExists();
        }

        /// <summary>
        /// Header rules checked on every save. When validConfirmar is false (effecting, confirming,
        /// reversing and bridge callers pass false), the three "already effected / reversed /
        /// received" checks are skipped, so those flows can save a transfer whose flags they have
        /// just set.
        /// </summary>
        static void isValid(Transferencia selObj, bool validConfirmar = true)
        {
            //Trans. entre filial diferentes, filial de destino inválida não pode salvar sem informar a filial de destino.
            if (selObj.Destino.Codigo.Equals(0))
                throw new ExceptionFP("Informe a filial de Destino.");

            // Codes are compared as integers. For example, origin 5 and destination 5 is rejected
            // even when both branch objects differ in other fields.
            if (selObj.Origem.Codigo.Equals(selObj.Destino.Codigo))
                throw new ExceptionFP("A filial de Destino deve ser diferente da filial de Origem.");

            // 1900-01-01 is the "no date" value; efetivar resets Efetivado_Data to the same value
            // when it fails.
            if (selObj.Data == new DateTime(1900, 1, 1))
                throw new ExceptionFP("Data de transferência inválida.");

            if (!selObj.Transferencia_Produtos.Any())
                throw new ExceptionFP("A transferência não possui produto.");

            // The logged-in branch must be one end of the transfer. Otherwise a third branch could
            // edit it.
            if (selObj.Origem.Codigo != Login.get.Filial.Codigo &&
                selObj.Destino.Codigo != Login.get.Filial.Codigo)
            {
                throw new ExceptionFP("Não é possível salvar a partir de outra filial.");
            }

            // With the bridge on, a transfer outside a sync run must require receipt confirmation,
            // so that the destination confirms it through its own copy.
            if (!Login.get.IsSyncBridge && Login.get.BridgeOn && !selObj.Confirmacao_Recebimento)
            {
                throw new ExceptionFP("Com Bridge ativo só permite Transf. com confirmação de recebimento.");
            }

            // These four checks tie the integer Situacao to the Efetivado and Recebido flags. For
            // example, Efetivado true with Situacao 1 fails here, and Efetivado false with
            // Situacao 2 fails at the next check.
            if (selObj.Efetivado && selObj.Situacao < 2)
            {
                throw new ExceptionFP("Essa situação só é permitida antes de efetivado a transferência");
            }
            if (!selObj.Efetivado && selObj.Situacao > 1)
            {
                throw new ExceptionFP("Essa situação só é permitida depois de efetivar a transferência.");
            }
            if (!selObj.Recebido && selObj.Situacao == 4)
            {
                throw new ExceptionFP("A situação Concluído só pode ser atribuída depois de recebido.");
            }
            if (selObj.Efetivado && selObj.Recebido && (selObj.Situacao < EnumExtension.toInt(Transferencia.SITUACAO.Concluido)))
            {
                throw new ExceptionFP("Transferências recebidas só podem ter situação de concluídas ou  desefetivadas");
            }

            // Outside sync, once a transfer is effected only the destination branch may save it
            // through a confirming save.
            if (!Login.get.IsSyncBridge & validConfirmar && selObj.Destino.Codigo != Login.get.Filial.Codigo && selObj.Efetivado)
            {
                throw new ExceptionFP("Esta transferência já foi efetivada.");
            }
            if (!Login.get.IsSyncBridge & validConfirmar && selObj.Desefetivado)
            {
                throw new ExceptionFP("Esta transferência já foi desefetivada.");
            }
            if (!Login.get.IsSyncBridge & validConfirmar && selObj.Recebido)
            {
                throw new ExceptionFP("Transferência concluída, não é possível alterar.");
            }

            // During a bridge sync this check is skipped, so a synced copy can carry any Situacao
            // the other branch set.
            if (!Login.get.IsSyncBridge && selObj.Destino.Codigo != Login.get.Filial.Codigo && selObj.Situacao == 3)
            {
                throw new ExceptionFP("A situação Conferencia só pode ser atribuída depois de recebido.");
            }
        }

        /// <summary>
        /// Checks before receipt confirmation. The flags come from the stored row, read by
        /// getOnlyTransferencia, and not from the caller's copy. The quantity check, however, uses
        /// the caller's lines.
        /// </summary>
        static void isValidConfirmar(Transferencia selObj)
        {
            // The conference check runs first, on the in-memory product lines the user counted.
            isValidConferencia(selObj);

            var o = getOnlyTransferencia(selObj.Ide);

            if (!o.Efetivado)
            {
                throw new ExceptionFP("É preciso que a filial de origem efetive a tranferência.");
            }

            // Another branch may confirm only when no receipt confirmation is required. That is
            // the case when efetivar confirms straight away from the origin for a transfer with
            // Confirmacao_Recebimento false.
            if (o.Destino.Codigo != Login.get.copyFilial.Codigo &&
                o.Confirmacao_Recebimento)
            {
                throw new ExceptionFP("Não é possível confimar a partir de outra filial.");
            }

            if (o.Recebido)
            {
                throw new ExceptionFP("Transferência já confirmada, não é permitido alterar.");
            }

            if (o.Desefetivado)
            {
                throw new ExceptionFP("Esta transferência já foi desefetivada.");
            }
        }

        /// <summary>
        /// Effecting is allowed only from the origin branch, only once (checked against the stored
        /// row through isEfetivado), and only with a valid conference.
        /// </summary>
        static void isValidEfetivar(Transferencia selObj)
        {
            if (selObj.Origem.Codigo != Login.get.Filial.Codigo)
            {
                throw new ExceptionFP("Não é possível efetivar a partir de outra filial.");
            }

            // The check reads the database and not selObj.Efetivado, so a stale in-memory copy
            // cannot effect the transfer a second time.
            if (isEfetivado(selObj.Ide))
            {
                throw new ExceptionFP("Transferência já efetivada, não é permitido alterar.");
            }

            isValidConferencia(selObj);
        }

        /// <summary>
        /// Only the in-memory flag is checked. Callers such as saveToBridge pass the stored copy
        /// read by get.
        /// </summary>
        static void isValidDesefetivar(Transferencia selObj)
        {
            if (selObj.Desefetivado)
            {
                throw new ExceptionFP("Esta transferência já foi desefetivada.");
            }
        }

        /// <summary>
        /// Outside bridge mode a sequence is required and must be unique. In bridge mode
        /// nextSequencia can return 0, and this whole check is skipped.
        /// </summary>
        static void isValidSequencia(Transferencia obj)
        {
            if (!Login.get.ModoBridge)
            {
                if (obj.Sequencia.isZero())
                    throw new ExceptionFP("Sequência é obrigatório fora do modo Bridge");

                var db = new TransferenciaDAL();
                // The row's own Ide is excluded, so saving a transfer again with its existing
                // number does not clash with itself. Rows of any Status take part in the
                // uniqueness check.
                db.where = SqlFilter.equal(() => db.tbl.Sequencia) + @" AND 
                              " + SqlFilter.notEqual(() => db.tbl.Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Sequencia), System.Data.SqlDbType.Int, obj.Sequencia));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide));
                if (db.exists())
                    throw new ExceptionFP("Sequência já existe");
            }
        }


        //ADICIONAR PRODUTOS -> transf

        static void isValidAddItem(Produto produto, decimal qtde)
        {
            // Rules for putting a product on a transfer. The quantity is only capped at 99,999,999
            // here; the conference path checks separately that it is above zero. A fabricated
            // product needs its composition loaded, which both callers do before this runs.
            if (produto.isServico())
                throw new ExceptionFP("Não é possível adicionar serviço em transferências");
            if (produto.Bloqueado)
                throw new ExceptionFP("Produto encontra-se bloqueado para movimento.");
            if (produto.Fabricado && !(produto.ProdutosComposicao.BaixarEstoque))
                throw new ExceptionFP("Não é possível adicionar itens fabricados sem baixa de estoque por ordem de produção.");

            if (qtde > new decimal(99999999))
                throw new ExceptionFP("A quantidade informada não é válida.");
            // A grid product needs a chosen grid row; an empty SelectedGrade.Ide means none was
            // picked.
            if (produto.isGrade() && produto.SelectedGrade.Ide.isEmpty())
                throw new ExceptionFP("Produto de grade. Pressione seta para cima para escolher a grade.");

            if (produto.isVariante()) throw new ExceptionFP("Produto variante. Pressione seta para cima para escolher as variações.");
        }


        //CONFERENNCIA -> transf
        static void isValidConferencia(Transferencia selObj)
        {
            // Applies only to an effected transfer that needs receipt confirmation while the
            // Exigir_Conferencia_Transf permission is set to Permitir. Any non-cancelled line
            // fails the check if its Qtde is zero or if the percentage gap between Qtde and
            // Qtde_Conferencia exceeds the matching margin. For example, with MargemErroQuantidade
            // 5 a non-fractional line whose gap comes out at 7 fails, while a fractional line is
            // measured against MargemErroFracionado instead.
            if (selObj.Efetivado && selObj.Confirmacao_Recebimento &&
                PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.Exigir_Conferencia_Transf, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) &&
                selObj.TransferenciaProdutoOnlyNaoCancelado.Any(i =>
                    i.Qtde.isZero() ||
                    (i.Produto.Fracionado ?
                        (i.Qtde.calcPercBetweenValues(i.Qtde_Conferencia)).toPositiveValue() > selObj.MargemErroFracionado :
                        (i.Qtde.calcPercBetweenValues(i.Qtde_Conferencia)).toPositiveValue() > selObj.MargemErroQuantidade))
                ) throw new ExceptionFP("Conferência de produtos inválida.");
        }

        public static void isValidForPrint(Transferencia selObj)
        {
            // Users holding PermiteImprimirTransferencenciaSemConferir may print without the
            // conference check.
            if (!PermissionValidatorBLL.valPermissaoBool(Tela.PermiteImprimirTransferencenciaSemConferir))
                isValidConferencia(selObj);
        }

        /// <summary>
        /// Checks the write permission before the transaction opens, so a denied user never begins
        /// one. Any failure inside save rolls back both the header and the lines.
        /// </summary>
        public static Transferencia saveTransaction(Transferencia obj, bool validConfirmar = true)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.Transferencia, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                DbHelper.instance.BeginTransaction();
                obj = save(obj, validConfirmar);
                DbHelper.instance.Commit();
                return obj;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }


        /// <summary>
        /// Validates and upserts the header, then saves each line. The caller supplies the
        /// transaction.
        /// </summary>
        public static Transferencia save(Transferencia obj, bool validConfirmar = true)
        {
            var db = new TransferenciaDAL();
            try
            {

                // The Ide is filled before validation, so the existence check and the line foreign
                // keys below all use the same key.
                obj.Ide = obj.Ide.genGuidIfEmpty();
                isValid(obj, validConfirmar);

                // Outside a sync run, each save stamps a new change time and clears SaveWeb.
                // listByBridge and countTransferencia later select rows by Data_Alteracao.
                if (!Login.get.IsSyncBridge)
                {
                    obj.Data_Alteracao = DateTime.Now;
                    obj.SaveWeb = false;
                }

                // In bridge mode outside sync, nextSequencia returns 0, so Sequencia stays 0 and
                // isValidSequencia lets it pass.
                if (obj.Sequencia.isZero()) obj.Sequencia = nextSequencia();
                isValidSequencia(obj);

                // Updates never move a transfer back to an earlier stored Situacao. For example,
                // with stored 3 and incoming 2, AllowUpdate is false, so an existing row is left
                // untouched, its lines are not saved, and obj is returned as passed in.
                var AllowUpdate = obj.Situacao >= getSituacao(obj.Ide);
                // A new row is inserted whatever AllowUpdate says. Its lines are written only when
                // AllowUpdate is also true.
                if (valNotExists(obj))
                {
                    db.insert(obj);
                }
                else if (AllowUpdate)
                {
                    db.update(obj);
                }

                if (AllowUpdate)
                {
                    obj.Transferencia_Produtos.ForEach(i =>
                    {
                        // Each line is re-pointed at the header before saving, because lines built
                        // by addItem and addConferencia start with an empty Transferencia__Ide.
                        i.Transferencia__Ide = obj.Ide;
                        Transferencia_ProdutoBLL.save(i);
                    });
                }

                return obj;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Stores a copy received through the bridge. It skips isValid, the change-time stamp and
        /// the permission check, and keeps the same rule that Situacao may not go backwards.
        /// </summary>
        public static Transferencia saveToBridge(Transferencia obj)
        {
            var db = new TransferenciaDAL();
            // The stored copy is loaded first: its Situacao drives AllowUpdate, and its postings
            // are reversed below when needed.
            var old = get(obj.Ide);

            // A sequence is generated only in bridge mode and only when the incoming copy has
            // none.
            if (Login.get.ModoBridge && obj.Sequencia.isZero()) obj.Sequencia = nextSequencia();
            var AllowUpdate = obj.Situacao >= old.Situacao;

            if (valNotExists(obj))
            {
                db.insert(obj);
            }
            else if (AllowUpdate)
            {
                // When the incoming copy is reversed (EmAberto) while the stored copy is at an
                // earlier stage, the stock postings are reversed before overwriting. This keeps
                // stock in line with a transfer reversed elsewhere.
                if (obj.Situacao.Equals(EnumExtension.toInt(Transferencia.SITUACAO.EmAberto)) &&
                    obj.Situacao > old.Situacao)
                    desefetivarTransferencia(old);
                db.update(obj);
            }

            // As in save, the lines follow the header only when the update was allowed.
            if (AllowUpdate)
            {
                obj.Transferencia_Produtos.ForEach(i =>
                {
                    i.Transferencia__Ide = obj.Ide;
                    Transferencia_ProdutoBLL.save(i);
                });
            }

            return obj;
        }

        /// <summary>
        /// Effects a transfer from the origin branch. It posts the exit movement, moves Situacao to
        /// Separacao, saves, and confirms at once when no receipt confirmation is required. The
        /// caller supplies the transaction; efetivarTransaction provides one.
        /// </summary>
        public static Transferencia efetivar(Transferencia obj)
        {
            // Validation runs on the caller's copy before the stored copy is loaded.
            isValidEfetivar(obj);
            try
            {
                // The stored transfer replaces the caller's object, so unsaved edits on the
                // caller's copy are not carried into the effected transfer.
                obj = get(obj.Ide);
                obj.Efetivado = true;
                obj.Efetivado_Data = DateTime.Now;
                obj.FuncionarioEfetivacao = Login.get.copyUser;
                     
                // The exit movement is posted before the header is saved. If saving throws, the
                // surrounding transaction has to undo this posting as well.
                saveMovimento(obj, Operacao.TIPO.TRANSFERENCIA_SAIDA);

                obj.Situacao = (int)Transferencia.SITUACAO.Separacao;

                // validConfirmar is false because Efetivado was just set, and the "already
                // effected" check in isValid would otherwise reject this save.
                obj = save(obj, false);

                // Without required confirmation, receipt is recorded at once: confirmar reads the
                // row just saved as effected and posts the entry at the destination.
                if (obj.Confirmacao_Recebimento == false) confirmar(obj);
                

                return obj;
            }
            catch
            {
                // The reset applies to whichever instance obj holds when the exception happens,
                // then the exception is rethrown.
                obj.Efetivado = false;
                obj.Efetivado_Data = new DateTime(1900, 1, 1);
                obj.FuncionarioEfetivacao = new Funcionario();

                throw;
            }
        }

        public static Transferencia efetivarTransaction(Transferencia transferencia)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                transferencia = TransferenciaBLL.efetivar(transferencia);
                DbHelper.instance.Commit();
                return transferencia;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Reversal touches the stock movements and the transfer together, so it runs in one
        /// transaction.
        /// </summary>
        public static void desefetivarTransferenciaTransaction(Transferencia transferencia)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                TransferenciaBLL.desefetivarTransferencia(transferencia);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Reverses every stock movement linked to the transfer, then marks the transfer and its
        /// lines as reversed and saves them.
        /// </summary>
        public static void desefetivarTransferencia(Transferencia transferencia)
        {
            isValidDesefetivar(transferencia);

            var movimentos = MovimentoBLL.getByTransferencia(transferencia.Ide);
            foreach(var mov in movimentos)
            {
                // Estoque is forced on for each movement's operation, so the reversal below works
                // on stock whatever the operation's own setting is.
                mov.Operacao.Estoque = true;
                // The movement type is told apart by its stored description text. Anything other
                // than TRANSFERENCIA_ENTRADA is reversed as an exit.
                if(mov.Tipo_Operacao.Equals(Operacao.TIPO.TRANSFERENCIA_ENTRADA.toStringDescription()))
                    MovimentoBLL.desefetivarEntrada(mov);
                else MovimentoBLL.desefetivarSaida(mov, Tela.Transferencia);
            }

            desefetivar(transferencia);
        }

        /// <summary>
        /// Sets the reversal state and audit fields on the header and on each non-cancelled line,
        /// then saves. Situacao goes back to EmAberto, which passes isValid only because Efetivado
        /// is not checked against EmAberto there.
        /// </summary>
        static void desefetivar(Transferencia transf)
        {
            transf.Situacao = (int)Transferencia.SITUACAO.EmAberto;
            transf.Desefetivado = true;
            transf.DesefetivadoData = DateTime.Now;
            transf.FuncionarioDesefetivacao = Login.get.copyUser;
            transf.DesefetivadoVersao = Login.get.AppVersion;

            transf.TransferenciaProdutoOnlyNaoCancelado.ForEach(i =>
            {
                i.DesefetivadoEstoque = transf.Desefetivado;
                // Records whether this reversal was applied during a bridge sync or locally.
                if (Login.get.IsSyncBridge) i.DesefetivadoEstoqueBridge = true;
                else i.DesefetivadoEstoqueBridge = false;
                i.DesefetivadoEstoqueData = DateTime.Now;
                i.DesefetivadoEstoqueMachineMac = Login.get.Machine_Mac;
                i.DesefetivadoEstoqueMachineName = Login.get.Machine_Name;
                i.DesefetivadoEstoquePor__Ide = Login.get.copyUser.Ide;
                i.DesefetivadoEstoqueVersao = Login.get.AppVersion;
            });

            // validConfirmar is false so that the Desefetivado flag just set does not trip
            // isValid's "already reversed" check.
            save(transf, false);
        }

        public static void confirmarTransaction(Transferencia obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                confirmar(obj);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Marks the transfer as received and concluded, saves it, then posts the stock entry at
        /// the destination. The caller supplies the transaction.
        /// </summary>
        public static void confirmar(Transferencia obj)
        {
            isValidConfirmar(obj);

            try
            {
                // These fields are set before saving because isValid requires Recebido before
                // Situacao can be Concluido.
                obj.Recebido = true;
                obj.Recebido_Data = DateTime.Now;
                obj.FuncionarioRecebimento = Login.get.copyUser;
                obj.Situacao = EnumExtension.toInt(Transferencia.SITUACAO.Concluido);

                save(obj, false);

                // Uses the caller's Efetivado flag. isValidConfirmar has already confirmed that
                // the stored row is effected.
                if (obj.Efetivado)
                {
                    saveMovimento(obj, Operacao.TIPO.TRANSFERENCIA_ENTRADA);
                }

            }
            catch
            {
                // Clears the receipt fields on the caller's object so it does not look received
                // after a failure.
                obj.Recebido = false;
                obj.Recebido_Data = Tool.getDefaultDateTime();
                obj.FuncionarioRecebimento = new Funcionario();
                throw;
            }

        }

        /// <summary>
        /// Creates and saves one stock movement of type 'T' for the transfer, then one movement
        /// line for each non-cancelled product line. The branch is the origin for an exit and the
        /// destination for an entry; any other type throws before anything is saved.
        /// </summary>
        public static void saveMovimento(Transferencia obj, Operacao.TIPO tipo)
        {
            var m = new Movimento()
            {
                Ide = Guid.NewGuid(),
                Transferencia__Ide = obj.Ide,
                Data = obj.Data,
                Observacao = obj.Descricao,
                Vendedor = Login.get.User,
                Efetivado = true,
                Efetivado_Data = DateTime.Now,
                Funcionario_Efetivacao = Login.get.copyUser,
                Tipo = 'T'.ToString(),
                Tipo_Operacao = tipo.toStringDescription(),
                EfetivadoEstoque = true,
                EfetivadoEstoqueData = DateTime.Now,
                Funcionario_Efetivacao_Estoque = Login.get.copyUser,
            };

            // semEstoque stays true for entries; only exits read the Produto_Sem_Estoque setting
            // of the transfer config.
            bool semEstoque = true;

            if (tipo == Operacao.TIPO.TRANSFERENCIA_SAIDA)
            {
                m.Filial = obj.Origem;
                semEstoque = Transferencia_ConfigBLL.get().Produto_Sem_Estoque;
            }
            else if(tipo == Operacao.TIPO.TRANSFERENCIA_ENTRADA)
                m.Filial = obj.Destino;
            else throw new ExceptionFP("Não foi possível determinar o tipo da operação");

            // The movement takes the next sequence of the branch it posts to, and that branch's
            // counter is advanced here.
            m.Sequencia = FilialBLL.upLastSequencia(m.Filial.Codigo);
            MovimentoBLL.saveOnlyMovimentoWithGenSeq(m, false);

            // Cancelled lines, marked by Tipo equal to the Cancelado description, post no stock.
            obj.Transferencia_Produtos.Where(i => !i.Tipo.Equals(Movimento_Produto.TIPO.Cancelado.toStringDescription())).ToList().ForEach(i =>
            {
                Transferencia_ProdutoBLL.saveMovimento_Produto(m, i, semEstoque);
            });
        }

        /// <summary>
        /// Builds an unsaved exit movement ('S', Ide empty) for the current branch, with one item
        /// for each non-cancelled line at that line's price table and unit price, and returns it
        /// with totals calculated. Saving it is up to the caller.
        /// </summary>
        public static Movimento gerarSaida(Transferencia o, Operacao operacao, Cli_For cliente)
        {
            var mov = new Movimento()
            {
                Filial = Login.get.Filial,
                Ide = Guid.Empty,
                Transferencia__Ide = o.Ide,
                Data = DateTime.Now,
                Observacao = string.Format("Referente à transferência seq. {0}", o.Sequencia),
                Vendedor = Login.get.User,
                Tipo = 'S'.ToString(),
                Cli_For = cliente,
                Operacao = operacao,
                Tipo_Operacao = operacao.Tipo,
            };

            o.Transferencia_Produtos.Where(i => !i.Tipo.Equals(Movimento_Produto.TIPO.Cancelado.toStringDescription()))
                .ToList()
                .ForEach(i => MovimentoBLL.addOutgoingItem(
                mov,
                i.Produto,
                mov.Vendedor,
                i.Qtde,
                i.Tabela_Preco,
                Saida_Config.TIPO_LANCA_ITEM.Novo.toStringDescription(),
                0,
                true, true, false,
                i.Valor_Unit));


            // Totals are calculated after all items are added, so they reflect every line.
            mov.calcTotais();

            return mov;
        }

        /// <summary>
        /// Returns the highest stored Sequencia plus 1; for example, last 41 gives 42. In bridge
        /// mode outside a sync run it returns 0 and leaves numbering to the sync.
        /// </summary>
        public static int nextSequencia()
        {
            if (!Login.get.IsSyncBridge && Login.get.ModoBridge) return 0;
            var db = new TransferenciaDAL(); db.field = SqlField.tableAndField(() => db.tbl.Sequencia) ?? "";
            return db.getLastAll() + 1;
        }

        /// <summary>
        /// Writes only the Sequencia column of the row with this Ide; no other field and no line is
        /// touched.
        /// </summary>
        public static void upSequencia(Transferencia obj)
        {
            var db = new TransferenciaDAL();
            db.field = (SqlFilter.equalOnlyField(() => db.tbl.Sequencia) ?? "");
            db.where = (SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "");
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Sequencia), System.Data.SqlDbType.Int, obj.Sequencia));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide));

            db.updateField();
        }

        #region

        /// <summary>
        /// Counts transfers not yet received, across all branches, excluding permanently deleted
        /// rows.
        /// </summary>
        public static int countTotalTransferenciaEmAberto()
        {
            var db = new TransferenciaDAL();
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ") AND (" + SqlFilter.equal(() => db.tbl.Recebido) + ")";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Registro.Status.ExcluidoPermanente));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Recebido), System.Data.SqlDbType.Bit, false));
            return db.count();
        }

        /// <summary>
        /// Adds a quantity of a product to the transfer in memory. An existing non-cancelled line
        /// for the same grid row, or for the same product code when no grid is selected, is
        /// increased; otherwise a new line is appended. Nothing is written to the database.
        /// </summary>
        public static void addItem(Transferencia obj, Produto produto, Transferencia_Config configTela,  decimal qtde, decimal valorUnitario)
        {
            // The composition is loaded when missing because isValidAddItem reads BaixarEstoque on
            // it.
            if (produto.Fabricado && (produto.ProdutosComposicao == null || produto.ProdutosComposicao.Ide.Equals(Guid.Empty)))
                produto.ProdutosComposicao = ProdutoComposicaoBLL.getByProdutoToLight(produto.Ide);

            isValidAddItem(produto, qtde);

            var p = new Transferencia_Produto();
            // A selected grid code means lines are matched by grid Ide, so two grid rows of the
            // same product stay separate lines.
            if (!produto.SelectedGrade.Codigo.Equals(string.Empty))
                p = obj.Transferencia_Produtos.FirstOrDefault(i => i.ProdutoGrade__Ide.Equals(produto.SelectedGrade.Ide) && !i.Tipo.Equals(Movimento_Produto.TIPO.Cancelado.toStringDescription()));
            else
                p = obj.Transferencia_Produtos.FirstOrDefault(i => i.Produto__Codigo.Equals(produto.Codigo) && !i.Tipo.Equals(Movimento_Produto.TIPO.Cancelado.toStringDescription()));

            // A new line gets its own Ide but an empty Transferencia__Ide; save fills the header
            // key later.
            if (null == p)
            {
                p = new Transferencia_Produto()
                {
                    Ide = Guid.NewGuid(),
                    Transferencia__Ide = Guid.Empty,
                    Tipo = string.Empty,
                    Produto = produto,
                    Qtde = qtde,
                    Produto__Tipo = produto.Tipo,
                    ProdutoGrade__Ide = produto.SelectedGrade.Ide,
                    Produto__Codigo_Grade = produto.SelectedGrade.Codigo
                };

                // Prices are stored only when the screen config enables them. Valor_Total is
                // rounded from unit times quantity; for example, 2.50 × 3 gives 7.50.
                if (configTela.Transferencia_Com_Preco)
                {
                    p.Valor_Unit = valorUnitario;
                    p.Valor_Total = (valorUnitario * p.Qtde).getRound();
                    p.Tabela_Preco = produto.SelectedTabela_Preco;
                }

                obj.Transferencia_Produtos.Add(p);
            }
            else
            {
                if (p.Tipo.Equals(Movimento_Produto.TIPO.Cancelado.toStringDescription()))
                {
                    p.Tipo = string.Empty;
                    p.Qtde = qtde;
                }
                else p.Qtde += qtde;

                // On an existing line the total is recalculated from the new unit price and the
                // summed quantity. For example, 3 then 2 units at 1.10 give Qtde 5 and a total of
                // 5.50.
                if (configTela.Transferencia_Com_Preco)
                {
                    p.Valor_Unit = valorUnitario;
                    p.Valor_Total = (valorUnitario * p.Qtde).getRound();
                    p.Tabela_Preco = produto.SelectedTabela_Preco;
                }

            }
        }

        #endregion 


        #region ADICIONAR PRODUTOS NO MODO DE CONFERENCIA 
        /// <summary>
        /// Inputs required before a scanned item can be counted: the transfer is not reversed, the
        /// product is a real non-service product, and the quantity is above zero.
        /// </summary>
        static void validProdutoAddItemConferencia(Transferencia transferencia, Produto produto, decimal qtde)
        {
            if (transferencia.Desefetivado)
                throw new ExceptionFP("Esta transferência já foi desefetivada.");
            if (produto.isServico())
            {
                throw new ExceptionFP("Não é possível adicionar serviço em transferências.");
            }

            if (produto.Ide.isEmpty())
            {
                throw new ExceptionFP("Informe o produto.");
            }
            if (qtde.isLessThanEqualToZero())
            {
                throw new ExceptionFP("Informe a quantidade.");
            }
        }
        /// <summary>
        /// Counts a scanned quantity against the transfer. A matching line that has not reached its
        /// quantity yet is increased directly; otherwise the count goes through addConferencia.
        /// </summary>
        public static void addOrIncrementaItemConferencia(Transferencia transferencia, Produto produto, decimal qtde)
        {
            validProdutoAddItemConferencia(transferencia, produto, qtde);
            var p = new Transferencia_Produto();

            if (produto.isNotGrade())
                p = transferencia.TransferenciaProdutoOnlyNaoCancelado.FirstOrDefault(i => i.Produto__Codigo.Equals(produto.Codigo)) ?? new Transferencia_Produto();
            else if (produto.isGrade())
                p = transferencia.TransferenciaProdutoOnlyNaoCancelado.FirstOrDefault(i => i.ProdutoGrade__Ide.Equals(produto.SelectedGrade.Ide)) ?? new Transferencia_Produto();
            
            // For example, a line with Qtde 10 and 9 counted goes to 10 after scanning 1. The next
            // scan fails the "less than" test and goes to addConferencia, which finds the same
            // line and raises Qtde_Conferencia to 11.
            if (p.Ide.isNotEmpty() && p.Qtde_Conferencia < p.Qtde) p.Qtde_Conferencia += qtde;
            else addConferencia(transferencia, produto, qtde);
        }
        /// <summary>
        /// Records a counted quantity in memory, either on the matching non-cancelled line or on a
        /// new line. The product rules of isValidAddItem apply first, so a counted variant or
        /// blocked product is rejected.
        /// </summary>
        static void addConferencia(Transferencia obj, Produto produto, decimal qtde)
        {
            if (produto.Fabricado && (produto.ProdutosComposicao == null || produto.ProdutosComposicao.Ide.Equals(Guid.Empty)))
                produto.ProdutosComposicao = ProdutoComposicaoBLL.getByProdutoToLight(produto.Ide);

            isValidAddItem(produto, qtde);

            var p = new Transferencia_Produto();
            if (!produto.SelectedGrade.Codigo.Equals(string.Empty))
                p = obj.Transferencia_Produtos.FirstOrDefault(i => i.ProdutoGrade__Ide.Equals(produto.SelectedGrade.Ide) && !i.Tipo.Equals(Movimento_Produto.TIPO.Cancelado.toStringDescription()));
            else
                p = obj.Transferencia_Produtos.FirstOrDefault(i => i.Produto__Codigo.Equals(produto.Codigo) && !i.Tipo.Equals(Movimento_Produto.TIPO.Cancelado.toStringDescription()));

            // A line created here carries only Qtde_Conferencia; its Qtde is not set by this code.
            if (null == p)
            {
                p = new Transferencia_Produto()
                {
                    Ide = Guid.NewGuid(),
                    Transferencia__Ide = Guid.Empty,
                    Tipo = string.Empty,
                    Produto = produto,
                    Qtde_Conferencia = qtde,
                    Produto__Tipo = produto.Tipo,
                    ProdutoGrade__Ide = produto.SelectedGrade.Ide,
                    Produto__Codigo_Grade = produto.SelectedGrade.Codigo
                };

                obj.Transferencia_Produtos.Add(p);
            }
            else
            {
                // Tipo is cleared on the matched line before the count is added.
                p.Tipo = string.Empty;
                p.Qtde_Conferencia += qtde;
            }
        }
        #endregion

        /// <summary>
        /// Loads the lines, both branches and the employee for a transfer that has an Ide. A
        /// transfer with an empty Ide is returned as is.
        /// </summary>
        public static Transferencia fill(Transferencia obj)
        {
            if (obj.Ide.isNotEmpty())
            {
               
                    obj.Transferencia_Produtos = Transferencia_ProdutoBLL.list(obj.Ide);
                    obj.Origem = FilialBLL.get(obj.Filial_Origem);
                    obj.Destino = FilialBLL.get(obj.Filial_Destino);
                    obj.Funcionario = FuncionarioBLL.getLight(obj.Funcionario__Ide);
                
            }

            return obj;
        }
        public static System.Collections.Generic.List<Transferencia> fillList(System.Collections.Generic.List<Transferencia> list)
        {
            list.ForEach(i => fill(i));
            return list;
        }


        /// <summary>
        /// Full load: the header without permanently deleted rows, then fill for its related data.
        /// </summary>
        public static Transferencia get(Guid ide) => fill(getOnlyTransferencia(ide));
        public static Transferencia getOnlyTransferencia(Guid ide)
        {
            var db = new TransferenciaDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Registro.Status.ExcluidoPermanente));
            return db.get();
        }


        /// <summary>
        /// Reads only the stored Situacao, with no Status filter, for save's "no going back"
        /// comparison.
        /// </summary>
        public static int getSituacao(Guid ide)
        {
            var db = new TransferenciaDAL();
            db.field = SqlField.tableAndField(() => db.tbl.Situacao) ?? "";
            db.where = SqlFilter.equal(() => db.tbl.Ide) ?? "";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide));
            return db.execScalarInt();
        }


        /// <summary>
        /// Counts the same rows that listByBridge pages through: changed inside the sync window,
        /// touching this branch and effected. Unless uploading, only transfers that require receipt
        /// confirmation are counted.
        /// </summary>
        public static int countTransferencia(bool upload = false)
        {
            var f = new DAL.Repositorys.TransferenciaRepository();
            return upload
                ? f.Get(i => i.Data_Alteracao >= BridgeBLL.DateRangeToSync.StartDate && i.Data_Alteracao <= BridgeBLL.DateRangeToSync.EndDate && (i.Filial_Origem.Equals(Login.get.Filial.Codigo) || i.Filial_Destino.Equals(Login.get.Filial.Codigo)) && i.Efetivado == true).Count()
                : f.Get(i => i.Data_Alteracao >= BridgeBLL.DateRangeToSync.StartDate && i.Data_Alteracao <= BridgeBLL.DateRangeToSync.EndDate && (i.Filial_Origem.Equals(Login.get.Filial.Codigo) || i.Filial_Destino.Equals(Login.get.Filial.Codigo)) && i.Efetivado == true && i.Confirmacao_Recebimento == true).Count();
        }

        #region Atualizar Tudo pelo BridgeLoja ou BridgeCD

        //ByBridge
        public static System.Collections.Generic.List<Transferencia> listByBridge(bool upload = false)
        {
            // Pages of transfers for bridge sync, each with its lines and related data loaded.
            var db = new TransferenciaDAL();

            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao) +
                " AND\r\n                          (" + SqlFilter.equal(() => db.tbl.Filial_Destino) + " OR " + SqlFilter.equal(() => db.tbl.Filial_Origem) + ") AND\r\n                          " + SqlFilter.equal(() => db.tbl.Efetivado);
            // The IN and FN suffixes give the two bounds of the date range separate parameter
            // names.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial_Destino), System.Data.SqlDbType.Int, Login.get.Filial.Codigo));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial_Origem), System.Data.SqlDbType.Int, Login.get.Filial.Codigo));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), System.Data.SqlDbType.Bit, true));

            // Downloads only carry transfers that need receipt confirmation; uploads carry every
            // effected transfer of this branch.
            if (!upload)
            {
                db.where = db.where + " AND " + SqlFilter.equal(() => db.tbl.Confirmacao_Recebimento);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Confirmacao_Recebimento), System.Data.SqlDbType.Bit, true));
            }

            // Ordering by change time and then sequence keeps the order between pages fixed, so
            // SKIP and TAKE do not repeat or skip rows.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Data_Alteracao) + ",\r\n                            " + SqlOrderBy.ascending(() => db.tbl.Sequencia);
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return fillList(db.listOrderByPagination());
        }
        #endregion

        public static System.Linq.IQueryable<TransferenciaWrapper> list(DateTime datain, DateTime datafn, int seq)
        {
            var db = new DAL.Repositorys.TransferenciaRepository();
            var ativo = (int)Registro.Status.Ativo;
            int filial = Login.get.Filial.Codigo;

            // Active transfers dated in the period (whole days) that leave this branch, or that
            // arrive here and were already effected; with a sequence, only that one. The
            // repository reads the rows and filters them in memory, so the IQueryable returned
            // works on that list.
            return db.Get(i => i.Status == ativo
                            && i.Data.Date >= datain.Date && i.Data.Date <= datafn.Date
                            && (i.Origem.Codigo == filial || (i.Destino.Codigo == filial && i.Efetivado == true))
                            && (seq == 0 || i.Sequencia == seq))
                     .Select(i => new TransferenciaWrapper { Transferencia = i })
                     .ToList()
                     .AsQueryable();
        }

        /// <summary>
        /// Grid rows for the period. The employee is inner-joined, so transfers without a matching
        /// employee do not appear. The origin and destination branches are left-joined under the
        /// aliases origem and destino.
        /// </summary>
        public static System.Collections.Generic.List<TransferenciaGridViewModel> list(DateRangeVr periodo, int sequencia)
        {
            var db = new TransferenciaDAL();
            db.select = SqlField.get(() => db.tbl.Ide) + @", 
                           " + SqlField.get(() => db.tbl.Data) + @", 
                           " + SqlField.get(() => db.tbl.Sequencia) + @", 
                           " + SqlField.get(() => db.tbl.FuncionarioDR.Ide) + @", 
                           " + SqlField.get(() => db.tbl.FuncionarioDR.Codigo) + @", 
                           " + SqlField.get(() => db.tbl.FuncionarioDR.Nome) + @", 
                           " + SqlField.get(() => db.tbl.Descricao) + @", 
                           " + SqlField.get(() => db.tbl.OrigemDR.Codigo, "origem") + @", 
                           " + SqlField.get(() => db.tbl.OrigemDR.Nome, "origem") + @", 
                           " + SqlField.get(() => db.tbl.DestinoDR.Codigo, "destino") + @", 
                           " + SqlField.get(() => db.tbl.DestinoDR.Nome, "destino") + @", 
                           " + SqlField.get(() => db.tbl.Efetivado) + @", 
                           " + SqlField.get(() => db.tbl.Desefetivado) + @",
                           " + SqlField.get(() => db.tbl.Recebido)+ @",
                           "+SqlField.get(() => db.tbl.Situacao);
            db.join =
                   SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.OrigemDR.TABLE_ALIAS, () => db.tbl.Filial_Origem, () => db.tbl.OrigemDR.Codigo, db.tbl.TABLE_ALIAS, null, "origem") + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.DestinoDR.TABLE_ALIAS, () => db.tbl.Filial_Destino, () => db.tbl.DestinoDR.Codigo, "", null, "destino") + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.FuncionarioDR.TABLE_ALIAS, () => db.tbl.Funcionario__Ide, () => db.tbl.FuncionarioDR.Ide, "", null, null);

            // In SQL, AND binds tighter than OR, so the filter reads as origin = this branch OR
            // (destination = this branch AND effected). This matches the rule in the other list
            // overload.
            db.where = SqlFilter.betweenOnlyDate(() => db.tbl.Data) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status) + @" AND 
                          (" + SqlFilter.equal(() => db.tbl.OrigemDR.Codigo, "origem") + @" OR
                           " + SqlFilter.equal(() => db.tbl.DestinoDR.Codigo, "destino") + @" AND " + SqlFilter.equal(() => db.tbl.Efetivado) + ")";


            // Both bounds use only the date part of the period.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "IN"), System.Data.SqlDbType.DateTime, periodo.StartDate.Date));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "FN"), System.Data.SqlDbType.DateTime, periodo.EndDate.Date));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Registro.Status.ExcluidoPermanente));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.OrigemDR.Codigo, "origem"), System.Data.SqlDbType.Int, Login.get.Filial.Codigo));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DestinoDR.Codigo, "destino"), System.Data.SqlDbType.Int, Login.get.Filial.Codigo));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), System.Data.SqlDbType.Bit, true));
            return db.listJoin<TransferenciaGridViewModel>(db.tbl.buildIndexWrapper, db.tbl.fillListWrapper);
        }
        /// <summary>
        /// An empty id list returns an empty list without running a query. Permanently deleted rows
        /// are left out.
        /// </summary>
        public static System.Collections.Generic.List<Transferencia> listTransferenciaByIdes(System.Collections.Generic.List<Guid> idesTransferencia)
        {
            if (idesTransferencia.isEmpty()) return new System.Collections.Generic.List<Transferencia>();
            var db = new TransferenciaDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, idesTransferencia) + " AND\r\n                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Registro.Status.ExcluidoPermanente));
            return db.list();
        }

        /// <summary>
        /// Soft-deletes the transfer by setting Status to ExcluidoPermanente. The lines are deleted
        /// through Transferencia_ProdutoBLL, then the header is saved with full validation, so the
        /// rules of isValid also decide whether a transfer may be deleted.
        /// </summary>
        public static void del(Guid ide)
        {
            var trans = get(ide);
            trans.Status = (int)Registro.Status.ExcluidoPermanente;
            Transferencia_ProdutoBLL.delProdutos(ide);
            // The transfer is loaded by get before the lines are deleted, so trans still holds its
            // lines and save writes them again after delProdutos.
            save(trans);
        }

        public static void delTransaction(Guid ide)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                del(ide);
                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Reads Efetivado from the stored row, through the given unit of work's context when one
        /// is passed. A missing row yields the Efetivado of a newly constructed Transferencia.
        /// </summary>
        public static bool isEfetivado(Guid ide, DAL.Repositorys.UnitOfWork unitOfWork = null)
        {
            var repo = new DAL.Repositorys.TransferenciaRepository();
            return unitOfWork == null
                ? (repo.Find(ide) ?? new Transferencia()).Efetivado
                : (repo.Find(unitOfWork.Context, ide) ?? new Transferencia()).Efetivado;
        }

        public static void delTransferenciaProduto(Transferencia transferencia, Transferencia_Produto transferenciaProduto)
        {
            // Effected status comes from the database, but Recebido comes from the caller's copy.
            if (isEfetivado(transferencia.Ide) || transferencia.Recebido) throw new ExceptionFP("Transferência já efetivada, não é possível alterar itens.");
            var status = Movimento_Produto.TIPO.Cancelado.toStringDescription();
            // The line is marked Cancelado instead of removed. saveMovimento, gerarSaida and the
            // isValidConferencia check all skip lines marked this way.
            transferencia.Transferencia_Produtos.FirstOrDefault(i => i.Ide.Equals(transferenciaProduto.Ide)).Tipo = status;
        }

        #region Métodos Específicos para Utilizar em outras BLLs
        /// <summary>
        /// Builds an unsaved transfer from the current branch to the given destination, dated now,
        /// with a description quoting the movement's sequence and branch.
        /// </summary>
        public static Transferencia newTransferenciaByMovimento(int filialDestino, Movimento mov)
        {
            try
            {
                var o = new Transferencia()
                {
                    Ide = Guid.NewGuid(),
                    Origem = Login.get.copyFilial,
                    Data = DateTime.Now,
                    Filial_Destino = filialDestino,
                    Descricao = string.Format("Transferência do pedido de compra seq.:{0} da filial {1}", mov.Sequencia, mov.Filial.Codigo)
                };

                return o;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same as newTransferenciaByMovimento, with product lines built from the given movement
        /// lines.
        /// </summary>
        public static Transferencia geraTransferenciaByListMovimento_Produto(int filialDestino, System.Collections.Generic.List<Movimento_Produto> lo, Movimento mov)
        {
            try
            {
                var o = newTransferenciaByMovimento(filialDestino, mov);
                Transferencia_ProdutoBLL.geraTransferencia_ProdutosByListMovimento_Produto(o, lo);
                return o;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Adds the destination branch to the sync branch list of each product on the transfer that
        /// is not yet synced there, then saves the product's ProdutoFilialCodigo.
        /// </summary>
        public static void ajustaFilialCydaroNosProdutosSemFilialDestino(Transferencia transferencia)
        {
            // The number of base branches decides when a list covers all branches.
            var totalFiliaisSincronizar = FilialBLL.listAllFilialBase().Count;
            // Products whose ProdutoFilialCodigo is "0" are skipped, as are products already
            // listing the destination.
            foreach (var t in transferencia.TransferenciaProdutoOnlyNaoCancelado.Where(tp => tp.Produto.ProdutoFilialCodigo .isNotEquals("0") && !tp.Produto.ProdutoForSyncIntVirgula.Contains(transferencia.Filial_Destino)))
            {
                t.Produto.ProdutoForSyncIntVirgula = new System.Collections.Generic.List<int>(t.Produto.ProdutoForSyncIntVirgula) {transferencia.Filial_Destino};

                // When the list reaches the number of base branches it is replaced by a list
                // holding only 0. For example, with 3 branches, [1,2] plus destination 3 becomes
                // [1,2,3] and then [0].
                if (t.Produto.ProdutoForSyncIntVirgula.Count.Equals(totalFiliaisSincronizar))
                    t.Produto.ProdutoForSyncIntVirgula = new System.Collections.Generic.List<int>() { 0.toInt() };

                ProdutoBLL.updateProdutoFilialCodigo(t.Produto.Ide, t.Produto.ProdutoFilialCodigo);
            }
        }

        //CIAR SEQUENCE PARA TRANSFERENCIA QUE VEM DE OUTRAS FILIAIS
        //QUANDO BRIDGE ESTA OFF
        public static void validAndCreateSequenciaForWeb(Transferencia transferencia)
        {
            // Only a transfer without a sequence is numbered and marked to be sent again. In
            // bridge mode outside a sync, nextSequencia returns 0, so the sequence stays 0.
            if (transferencia.Sequencia.isZero())
            {
                transferencia.Sequencia = nextSequencia();
                transferencia.SaveWeb = false;
                transferencia.Data_Alteracao = System.DateTime.Now;
            }
        }
    }
}
