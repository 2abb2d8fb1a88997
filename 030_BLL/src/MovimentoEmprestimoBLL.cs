/*
 * Business rules for loan movements of two kinds: settlements (acerto), where lent quantities are
 * marked as sold or returned, and measurements (medição), where lent items are billed by period. A
 * settlement is edited in memory with addMovToAcerto and delMovimentoFromAcerto.
 * genMovimentoByMovEmprestimo turns it into a sale/purchase or return movement and saves it, and
 * efetivaEmprestimo closes it. Measurements start from raw product lines from
 * listMovimentoProdutoForMedicao; listMedicao and calculosMedicaoEmprestimo split them into
 * returned and pending grid rows, and saveMedicaoTransaction persists them. Each query builds a
 * fresh DAL object, fills its select, join, where and parameter list, and runs one call; the
 * multi-step writes begin, commit or roll back the shared DbHelper.instance transaction in the
 * same method.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;


using Entity;
using Entity.Parameter;
using Entity.Enumerators;
using Entity.Models.View;

using Util.Extensions;
using Util.Exceptions;
using Util.Enumerators;
using Util.Collections;
using Util.CustomClasses;

using BLL.Configs;
using Entity.Models.View.MedicaoViewModels;
using ConfiguracaoEnumerators = Entity.Enumerators.ConfiguracaoEnumerators;
using MedicaoEnumerators = Entity.Enumerators.MedicaoEnumerators;
using EmprestimoEnumerators = Entity.Enumerators.EmprestimoEnumerators;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    /// <summary>
    /// Static service with no fields: every method works only on its arguments, the logged-in
    /// session from Login.get and the shared DbHelper.instance transaction, so nothing needs to be
    /// set up before calling any of them.
    /// </summary>
    public class MovimentoEmprestimoBLL
    {
        /// <summary>
        /// Guard used by addMovToAcerto and delMovimentoFromAcerto before they touch the in-memory
        /// settlement list; when CanEdit is false it throws ExceptionFP and nothing is added or
        /// removed.
        /// </summary>
        public static void validEditEmprestimo(MovimentoEmprestimo obj)
        {
            if (!obj.CanEdit)
            {
                throw new Util.Exceptions.ExceptionFP("O movimento empréstimo não pode ser editado.");
            }
        }

        /// <summary>
        /// Returns true when no row has obj.Ide. The filter has no Status condition, so a
        /// soft-deleted row still counts as existing; saveToBridge uses this answer to choose
        /// between insert and update.
        /// </summary>
        public static bool valNotExists(MovimentoEmprestimo obj)
        {
            MovimentoEmprestimoDAL db = new MovimentoEmprestimoDAL();

            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };

            return db.notExists();
        }

        /// <summary>
        /// Shared checks for saving and effecting a loan: an effected loan is read-only, the
        /// settling user must be set, and no settlement line may have a negative pending total.
        /// Called by save(obj, cliente, newDataAcerto) and by isValidEfetivar, so any write on an
        /// effected loan fails before it starts.
        /// </summary>
        private static void isValid(MovimentoEmprestimo obj)
        {
            if (obj.Efetivado)
            {
                throw new ExceptionFP("Movimento empréstimo já efetivado.");
            }

            if (obj.UsuarioAcerto.Ide.isEmpty())
            {
                throw new ExceptionFP("Não foi possível identificar o vendedor selecionado.");
            }

            // A single line below zero rejects the whole settlement; a pending total of exactly
            // zero is allowed.
            if (obj.ListAcertos.Any(i => i.TotalPendente < 0))
            {
                throw new ExceptionFP("Não é possível gerar acerto com pendência negativa.");
            }
        }

        /// <summary>
        /// Extra checks before effecting: sold lines need a linked sale/purchase movement and
        /// returned lines a linked return movement. genMovimentoByMovEmprestimo must therefore
        /// already have run for each kind of line present.
        /// </summary>
        private static void isValidEfetivar(MovimentoEmprestimo obj)
        {
            isValid(obj);

            if (obj.ListAcertosVendidos.Any() && obj.MovimentoVenda.Ide.isEmpty())
            {
                throw new ExceptionFP("Não foi possível identificar movimento de venda/compra para os acertos selecionados.");
            }

            if (obj.ListAcertosDevolvidos.Any() && obj.MovimentoDevolvido.Ide.isEmpty())
            {
                throw new ExceptionFP("Não foi possível identificar movimento de devolução para os acertos selecionados.");
            }

            // When any quantity is still pending, the negative permission for effecting with
            // pending products is checked; with nothing pending this check is skipped.
            if (obj.hasAnyPendente)
            {
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteEfetivarAcertoEmprestimoComProdutoPendente, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            }
        }

        /// <summary>
        /// Decides whether a computed measurement row can be billed within validDateRange. It needs
        /// a lent-item type (given on loan, or original item of an edit), positive quantity and
        /// days, and at least one of the two dates set. The row's span must overlap the range: a
        /// set start no later than the range end and a set end no earlier than the range start,
        /// while an unset date leaves that side open. Example: range 1–31 Jan, a row from 10 Jan to
        /// 5 Feb passes; a row from 2 Feb to 10 Feb fails because 2 Feb is after 31 Jan.
        /// </summary>
        static bool validMedicao(MedicaoItem medicaoItem, DateRangeVr validDateRange)
        {
            // The bracketed middle group reduces to one rule: when both dates are set DataInicial
            // must be strictly before DataFinal; with only one date set it always holds.
            return (medicaoItem.MovimentoProdutoTipo.Equals(Movimento_Produto.TIPO.PROD_DADO_EM_EMPRESTIMO.toStringDescription()) || medicaoItem.MovimentoProdutoTipo.Equals(Movimento_Produto.TIPO.ITEM_EMPRESTIMO_ORIGINAL_EDICAO.toStringDescription())) &&
                   medicaoItem.Qtde.isGreaterThanZero() && medicaoItem.Dias.isGreaterThanZero() &&
                   (medicaoItem.DataInicial.isNotDefaultDate() || medicaoItem.DataFinal.isNotDefaultDate()) &&
                   ((medicaoItem.DataInicial.isNotDefaultDate() || medicaoItem.DataInicial.isDefaultDate() && medicaoItem.DataFinal.isNotDefaultDate()) &&
                    (medicaoItem.DataFinal.isNotDefaultDate() || medicaoItem.DataFinal.isDefaultDate() && medicaoItem.DataInicial.isNotDefaultDate()) &&
                    (!medicaoItem.DataInicial.isNotDefaultDate() || !medicaoItem.DataFinal.isNotDefaultDate() || medicaoItem.DataInicial < medicaoItem.DataFinal)
                   ) &&
                   ((medicaoItem.DataInicial.isDefaultDate() || medicaoItem.DataInicial <= validDateRange.EndDate) && (medicaoItem.DataFinal.isDefaultDate() || medicaoItem.DataFinal >= validDateRange.StartDate));
        }

        /// <summary>
        /// Effects (closes) a settlement. Validation is the first step; the permission check and
        /// the log run after BeginTransaction, so an exception from either one reaches the Rollback
        /// below.
        /// </summary>
        public static void efetivaEmprestimo(MovimentoEmprestimo obj)
        {
            try
            {
                isValidEfetivar(obj);

                DbHelper.instance.BeginTransaction();

                // Checked after validation, so an invalid settlement fails with its own message
                // before the permission is asked.
                PermissionValidatorBLL.valPermissao(Tela.PermiteEfetivarEmprestimo, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.PermiteEfetivarEmprestimo.logPermitiu("Efetivou o empréstimo " + obj.Sequencia.ToString()), Tela.PermiteEfetivarEmprestimo, false);

                // Only Efetivado and DataAlteracao are written back by updateEfetivadoEmprestimo;
                // any other change on obj is not persisted by this method.
                obj.DataAlteracao = DateTime.Now;
                obj.Efetivado = true;

                updateEfetivadoEmprestimo(obj);

                DbHelper.instance.Commit();
            }
            catch
            {
                // Any exception raised inside the try reaches this rollback, and throw; rethrows
                // it unchanged with its stack trace.
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Builds and saves a new stock movement for the sold or returned quantities of a
        /// settlement, links it to the settlement, saves the settlement and returns obj. The
        /// operation type picks the side: purchase or sale uses ListAcertosVendidos with each
        /// line's Vendido and fills MovimentoVenda; loan returns use ListAcertosDevolvidos with
        /// Devolvido and fill MovimentoDevolvido. Everything after the permission checks shares one
        /// transaction, so a failing settlement save also rolls back the new movement. A settlement
        /// with both sold and returned lines needs one call per side before efetivaEmprestimo
        /// accepts it.
        /// </summary>
        public static MovimentoEmprestimo genMovimentoByMovEmprestimo(MovimentoEmprestimo obj, Operacao operacao, Cli_For cliente, Funcionario vendedor, DateTime dataAcerto)
        {
            try
            {
                // Access to the settlement screen is required first; this check and the pending
                // check below both run before BeginTransaction.
                PermissionValidatorBLL.valPermissao(Tela.AcertoEmprestimo, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);

                // The same pending-product check as isValidEfetivar, made here as well so a
                // refused settlement creates no movement.
                if (obj.hasAnyPendente)
                {
                    PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteEfetivarAcertoEmprestimoComProdutoPendente, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                }

                // From here on the new movement, the settlement save and any saveEntrada share one
                // transaction.
                DbHelper.instance.BeginTransaction();
                TabelaPreco tabelaPreco = new TabelaPreco();

                List<MovimentoEmprestimoAcerto> listAcertos = new List<MovimentoEmprestimoAcerto>();

                // Sale and purchase settle the sold quantities. The loan returns (an entry for an
                // exit loan, an exit for an entry loan) settle the returned quantities. Any other
                // operation type is rejected.
                List<string> operacoes = new List<string>
                {
                    Operacao.TIPO.ENTRADA_COMPRA.toStringDescription(),
                    Operacao.TIPO.SAIDA_VENDA.toStringDescription()
                };

                List<string> operacoesSaida = new List<string>
                {
                    Operacao.TIPO.ENTRADA_DEVOLUCAO_EMPRESTIMO.toStringDescription(),
                    Operacao.TIPO.ACERTO_EMPRESTIMO_SAIDA.toStringDescription()
                };

                // Operation types whose generated movement is passed to MovimentoBLL.saveEntrada
                // at the end when it is still not effected; this set is checked apart from the two
                // lists above.
                List<string> operacoesEntrada = new List<string>
                {
                    Operacao.TIPO.SAIDA_VENDA.toStringDescription(),
                    Operacao.TIPO.SAIDA_EMPRESTIMO.toStringDescription()
                };

                // A settlement not yet saved takes the given seller as settling user and the
                // current time as settlement date; a saved one keeps its stored values.
                if (obj.Ide.isEmpty())
                {
                    obj.UsuarioAcerto = vendedor;
                    obj.DataAcerto = DateTime.Now;
                }

                // The chosen list supplies the movement's items. With any other operation type the
                // method throws here, after BeginTransaction, and the catch rolls back.
                if (operacoes.Contains(operacao.Tipo))
                {
                    listAcertos = obj.ListAcertosVendidos;
                }
                else if (operacoesSaida.Contains(operacao.Tipo))
                {
                    listAcertos = obj.ListAcertosDevolvidos;
                }
                else
                {
                    throw new ExceptionFP("Não foi possível identificar a operação do movimento emprestimo.");
                }

                // The movement gets a fresh Guid, the logged-in branch, the next branch sequence
                // from FilialBLL.upLastSequencia(0), and its direction and operation type copied
                // from operacao. It uses the client's mandatory price table when that table has an
                // Ide, otherwise an empty TabelaPreco.
                Movimento movVenda = new Movimento
                {
                    Ide = Guid.NewGuid(),
                    Filial = Login.get.Filial,
                    Sequencia = FilialBLL.upLastSequencia(0),
                    Cli_For = cliente,
                    Data = DateTime.Now,
                    Vendedor = vendedor,
                    Vendedor2__Ide = vendedor.Vendedor2Preferencial__Ide,
                    Operacao = operacao,
                    Tipo = operacao.Entrada_Saida,
                    Tipo_Operacao = operacao.Tipo,
                    TabelaPreco = cliente.Tabela_Obrigatoria.Ide.isNotEmpty() ? cliente.Tabela_Obrigatoria : new TabelaPreco(),
                };

                // The seller's preferred second seller is loaded for commission only when set; it
                // is also passed to each item as movimentoAcertoEmprestimoVendedor.
                if (movVenda.Vendedor2__Ide.isNotEmpty())
                {
                    movVenda.Vendedor2 = FuncionarioBLL.getVendedorForComissao(movVenda.Vendedor2__Ide);
                }

                // Read once before the loop and passed to every incoming item.
                Entity.Configs.Entrada_Config configEntrada = Entrada_ConfigBLL.get();

                int item = 0;
                // Each settlement line becomes one item of the new movement, carrying the lent
                // line's product, price table and Ide (movimento_produto_ide), which keeps the
                // item tied to that lent line.
                foreach (MovimentoEmprestimoAcerto i in listAcertos)
                {
                    item++;

                    // The quantity follows the same operation split as the list: Vendido for
                    // purchase or sale, Devolvido for loan returns. Example: a line with Vendido 3
                    // and Devolvido 2 adds 3 to a sale movement and 2 to a return movement.
                    decimal valorQtde = new decimal();
                    if (operacoes.Contains(operacao.Tipo))
                    {
                        valorQtde = i.Vendido;
                    }
                    else if (operacoesSaida.Contains(operacao.Tipo))
                    {
                        valorQtde = i.Devolvido;
                    }
                    else
                    {
                        throw new ExceptionFP("Não foi possível identificar a operação do movimento emprestimo.");
                    }

                    // The operation's Entrada_Saida value, not the list that was chosen, decides
                    // between an outgoing and an incoming item.
                    if (operacao.Entrada_Saida.Equals(ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA.toString()))
                    {
                        // Outgoing items are priced by table value with the lent line's discount
                        // and unit value, are typed PROD_DADO_EM_EMPRESTIMO, may take stock
                        // negative, and are passed item 0 for numbering.
                        MovimentoBLL.addOutgoingItem(movVenda,
                                                     i.MovimentoProduto.Produto,
                                                     movVenda.Vendedor,
                                                     valorQtde,
                                                     i.MovimentoProduto.Tabela_Preco,
                                                     Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.COM_VALOR_TABELA.toStringDescription(),
                                                     i.MovimentoProduto.Desc_Valor,
                                                     true,
                                                     true,
                                                     false,
                                                     i.MovimentoProduto.Valor_Unit,
                                                     Movimento_Produto.TIPO.PROD_DADO_EM_EMPRESTIMO,
                                                     null,
                                                     "",
                                                     movVenda.Operacao.TotalSomaComissao,
                                                     decimal.Zero,
                                                     null,
                                                     negativar_estoque: true,
                                                     addMedicao: false,
                                                     usarValorFornecedorTecnologiaComoValorFinal: false,
                                                     atualizar_ultimo_preco_compra: false,
                                                     fecharMovimentoComQuantidadesZeradas: true,
                                                     acrescimo_valor: decimal.Zero,
                                                     acrescimo_porcentagem: decimal.Zero,
                                                     desconto_valor: decimal.Zero,
                                                     desconto_porcentagem: decimal.Zero,
                                                     Movimento_ProdutoImposto_ide: default(Guid),
                                                     movimentoAcertoEmprestimoVendedor: movVenda.Vendedor2,
                                                     item: 0,
                                                     movimento_produto_ide: i.MovimentoProduto__Ide,
                                                     Grupo: false);
                    }
                    else
                    {
                        // Incoming items use the product's table price for the lent line's price
                        // table, and fall back to the lent line's own unit value when that price
                        // is zero. Example: table price 0 with Valor_Unit 12.50 gives 12.50; table
                        // price 14 gives 14.
                        decimal valorTabela = i.MovimentoProduto.Produto.getPrecoTabela(i.MovimentoProduto.Tabela_Preco, true);

                        MovimentoBLL.addIncomingItem(movVenda,
                                                     i.MovimentoProduto.Produto,
                                                     movVenda.Vendedor,
                                                     configEntrada,
                                                     valorQtde,
                                                     valorTabela.isZero() ? i.MovimentoProduto.Valor_Unit : valorTabela,
                                                     i.MovimentoProduto.getDescontoUnitario,
                                                     i.MovimentoProduto.Complemento,
                                                     i.MovimentoProduto.Tabela_Preco,
                                                     alterar_lote: false,
                                                     addMedicao: false,
                                                     Movimento_ProdutoImposto_ide: default(Guid),
                                                     movimentoAcertoEmprestimoVendedor: movVenda.Vendedor2,
                                                     movimento_produto_ide: i.MovimentoProduto__Ide,
                                                     Grupo: false);
                    }
                }

                // Totals are computed once all items are added and before the movement is saved.
                movVenda.calcTotais();
                // An entry loan's purchase: its goods came in with the loan (as saveEntrada takes a settlement's sale as already out).
                if (operacoes.Contains(operacao.Tipo) && movVenda.isEntrada()) movVenda.ProdutosOnlyEntradaSaida.ForEach(i => Movimento_ProdutoBLL.setaDadosDeEfetivacao(i, true, false));

                // The movement is saved before the settlement, so save(obj, ...) below stores a
                // link to a movement that already exists.
                MovimentoBLL.save(movVenda,
                                  true,
                                  false,
                                  true,
                                  Movimento.LIBERAR_MOVIMENTO.NAO,
                                  false,
                                  false,
                                  true,
                                  true,
                                  true,
                                  true,
                                  false,
                                  false);

                // Link the new movement to the matching side of the settlement; isValidEfetivar
                // later requires these links.
                if (operacoes.Contains(operacao.Tipo))
                {
                    obj.MovimentoVenda = movVenda;
                }
                else if (operacoesSaida.Contains(operacao.Tipo))
                {
                    obj.MovimentoDevolvido = movVenda;
                }
                else
                {
                    throw new ExceptionFP("Não foi possível identificar a operação do movimento emprestimo.");
                }

                // Persists the settlement with the new link and its lines, and updates each lent
                // line's pending quantity and settlement date. isValid runs here, so a settlement
                // that is already effected fails and the new movement is rolled back with it.
                save(obj, cliente, dataAcerto);

                // A movement of one of these operation types that MovimentoBLL.save left not
                // effected goes through saveEntrada, inside the same transaction.
                if (operacoesEntrada.Contains(movVenda.Tipo_Operacao) && movVenda.isNotEfetivado())
                {
                    MovimentoBLL.saveEntrada(movVenda, false);
                }

                DbHelper.instance.Commit();
            }
            catch 
            {
                DbHelper.instance.Rollback();
                throw;
            }

            // Returns the same instance it was given, now carrying Ide, Sequencia and the link to
            // the new movement.
            return obj;
        }

        /// <summary>
        /// Persists the header only, with no validation, permission, log or settlement lines; the
        /// full save and del both use it.
        /// </summary>
        internal static MovimentoEmprestimo save(MovimentoEmprestimo movimentoEmprestimo)
        {
            MovimentoEmprestimoDAL db = new MovimentoEmprestimoDAL();
            db.save(movimentoEmprestimo);

            return movimentoEmprestimo;
        }

        /// <summary>
        /// Validates, assigns Ide and sequence when missing, checks the permission and logs, saves
        /// the header, then saves every settlement line and copies its pending total to the lent
        /// line. It opens no transaction of its own; genMovimentoByMovEmprestimo calls it inside
        /// one. newDataAcerto becomes the settlement date on the lent lines, while each settlement
        /// line is stamped with the current time.
        /// </summary>
        public static MovimentoEmprestimo save(MovimentoEmprestimo obj, Cli_For cliente, DateTime newDataAcerto)    // Esse método está chamando na medição pois estou usando também o movimento para as medições.
        {
            isValid(obj);

            // genGuidIfEmpty keeps an existing Ide, so an update reuses it and a new record gets
            // its Ide here.
            obj.Ide = obj.Ide.genGuidIfEmpty();

            // Zero means not yet numbered; a numbered record keeps its sequence on later saves.
            if (obj.Sequencia.isZero())
            {
                obj.Sequencia = nextSequencia();
            }

            // Não tem a parte do Sync do Bridge.
            if (!Login.get.IsSyncBridge)
            {
                // During a bridge sync this block is skipped, so DataAlteracao keeps the value it
                // arrived with and no permission or log is needed.
                obj.DataAlteracao = DateTime.Now;

                // Obs: esse método está chamando para medição e acerto devido a usar o mesmo objeto, pode gerar exceção abaixo.
                if (obj.Tipo.Equals(MovimentoEmprestimo.TIPO.ACERTO))
                {
                    PermissionValidatorBLL.valPermissao(Tela.AcertoEmprestimo, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
                }
                else if (obj.Tipo.Equals(MovimentoEmprestimo.TIPO.MEDICAO))
                {
                    PermissionValidatorBLL.valPermissao(Tela.MedicoesEmprestimo, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
                }

                // The log is written under the settlement screen whatever the type, and only once
                // the permission check has passed.
                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.AcertoEmprestimo.logGravou($"{obj.Sequencia.ToString()} para o cliente {cliente.Codigo}"), Tela.AcertoEmprestimo, false);
            }

            // The header is saved first, so its Ide exists before the lines that refer to it are
            // saved.
            save(obj);

            // Atualiza os acertos do emprestimo com o Dropdown
            foreach (MovimentoEmprestimoAcerto i in obj.ListAcertos)
            {
                // When the lent line has nothing pending, the settlement line keeps its own Qtde.
                if (i.MovimentoProduto.EmprestimoTotalPendente.isNotZero())
                {
                    i.Qtde = i.MovimentoProduto.EmprestimoTotalPendente;    // Bug que estava mostrando grid pendente zerado ao editar movimento. Pois o vendido estava zero e nunca foi gravado. Mas nos outros lugares devemos usar o pendente mesmo
                }

                // Every settlement line is saved again on each save, with its date reset to now.
                i.DataAcerto = DateTime.Now;
                MovimentoEmprestimoAcertoBLL.save(i);

                // Writes the line's remaining pending total and newDataAcerto onto the lent
                // product line; listMovimentoForAcerto and listMovProdToAcerto select lines by
                // that pending value being nonzero.
                Movimento_ProdutoBLL.updateEmprestimoPendente(i.MovimentoProduto.Ide, i.TotalPendente, newDataAcerto);
            }

            return obj;
        }

        /// <summary>
        /// Saves a measurement header and its grid rows in one transaction. Unlike save it runs
        /// neither isValid nor the settlement-line loop, and it checks the measurements permission
        /// only outside bridge sync. obj comes by ref and gets its Ide and Sequencia set in place
        /// when they are missing.
        /// </summary>
        public static void saveMedicaoTransaction(ref MovimentoEmprestimo obj, Cli_For cliente, ObservableCollection<MedicaoItem> medicaoItensGrid)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                MovimentoEmprestimoDAL db = new MovimentoEmprestimoDAL();

                // Não tem a parte do Sync do Bridge.
                if (!Login.get.IsSyncBridge)
                {
                    obj.DataAlteracao = DateTime.Now;

                    PermissionValidatorBLL.valPermissao(Tela.MedicoesEmprestimo, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
                    LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.MedicoesEmprestimo.logGravou($"{obj.Sequencia} para o cliente {cliente.Codigo}"), Tela.MedicoesEmprestimo, false);
                }

                obj.Ide = obj.Ide.genGuidIfEmpty();
                
                if (obj.Sequencia.isZero())
                {
                    obj.Sequencia = nextSequencia();
                }

                // The header is saved first so the rows below can refer to its Ide.
                db.save(obj);

                foreach (MedicaoItem i in medicaoItensGrid)
                {
                    // Set before each row is saved, so rows of a new measurement point to the Ide
                    // generated above.
                    i.MovimentoEmprestimo__Ide = obj.Ide;
                    MedicaoItemBLL.save(i);
                }

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Bridge sync write: inserts when no row has obj.Ide, otherwise updates. It runs no
        /// validation, permission, log or transaction of its own.
        /// </summary>
        public static void saveToBridge(MovimentoEmprestimo obj)
        {
            MovimentoEmprestimoDAL db = new MovimentoEmprestimoDAL();

            if (valNotExists(obj))
            {
                db.insert(obj);
            }
            else
            {
                db.update(obj);
            }
        }

        /// <summary>
        /// Sets only DataAcerto on the listed Movimento_Produto rows, all to the same value,
        /// through a single IN filter.
        /// </summary>
        public static void updateDataAcertoEmprestimoPendente(List<Guid> idesMovimentoProduto, DateTime newDataAcerto)
        {
            Movimento_ProdutoDAL db = new Movimento_ProdutoDAL();

            db.field = SqlFilter.equalOnlyField(() => db.tbl.DataAcerto) ?? "";
            db.where = "(" + SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, idesMovimentoProduto) + ")";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAcerto), SqlDbType.DateTime, newDataAcerto)
            };

            db.updateField();
        }

        /// <summary>
        /// Writes only Efetivado and DataAlteracao for the row with obj.Ide, using the values held
        /// in memory on obj.
        /// </summary>
        public static void updateEfetivadoEmprestimo(MovimentoEmprestimo obj)
        {
            MovimentoEmprestimoDAL db = new MovimentoEmprestimoDAL();

            db.field = @"
                         " + SqlFilter.equalOnlyField(() => db.tbl.Efetivado) + @",
                         " + SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao) + @"
                         ";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, obj.Efetivado),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };

            db.updateField();
        }

        /// <summary>
        /// Loads one loan record with its settling user, settlement data, the linked return and
        /// sale movements (each with its operation and client) and the measurement person; fill
        /// then adds the settlement lines.
        /// </summary>
        public static MovimentoEmprestimo get(Guid ide)
        {
            if (ide.isEmpty())
            {
                // An empty Ide returns a new empty object instead of running a query.
                return new MovimentoEmprestimo();
            }

            MovimentoEmprestimoDAL db = new MovimentoEmprestimoDAL();

            db.select = @"
                          " + db.tbl.allFields() + @",
                          " + db.tbl.UsuarioAcertoDR.allFields() + @",
                          " + db.tbl.MovimentoEmprestimoAcertoDR.allFields() + @",
                          " + db.tbl.MovimentoDevolucaoDR.allFields("Devolucao") + @",
                          " + db.tbl.MovimentoDevolucaoDR.OperacaoDR.allFields("Devolucao") + @",
                          " + db.tbl.MovimentoDevolucaoDR.Cli_ForDR.allFields("Devolucao") + @",
                          " + db.tbl.MovimentoVendaDR.allFields("Venda") + @",
                          " + db.tbl.MovimentoVendaDR.OperacaoDR.allFields("Venda") + @",
                          " + db.tbl.MovimentoVendaDR.Cli_ForDR.allFields("Venda") + @",
                          " + db.tbl.PessoaMedicaoDR.allFields("Medicao") + @"
                          ";

            // The aliases Devolucao, Venda and Medicao keep the two Movimento joins, and their
            // Operacao and Cli_For joins, apart; they match the suffixes used in the select above.
            db.join = @"
                        " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.JOIN, db.tbl.MovimentoEmprestimoAcertoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.MovimentoEmprestimoAcertoDR.MovimentoEmprestimo__Ide, db.tbl.TABLE_ALIAS) + @"
                        " + SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.UsuarioAcertoDR.TABLE_ALIAS, () => db.tbl.UsuarioAcerto__Ide, () => db.tbl.UsuarioAcertoDR.Ide, "") + @"
                        " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.JOIN, db.tbl.MovimentoDevolucaoDR.TABLE_ALIAS, () => db.tbl.MovimentoDevolvido__Ide, () => db.tbl.MovimentoDevolucaoDR.Ide, "", null, "Devolucao") + @"
                        " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.JOIN, db.tbl.MovimentoDevolucaoDR.OperacaoDR.TABLE_ALIAS, () => db.tbl.MovimentoDevolucaoDR.Operacao__Codigo, () => db.tbl.MovimentoDevolucaoDR.OperacaoDR.Codigo, "", "Devolucao", "Devolucao") + @"
                        " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.JOIN, db.tbl.MovimentoDevolucaoDR.Cli_ForDR.TABLE_ALIAS, () => db.tbl.MovimentoDevolucaoDR.Cli_For__Ide, () => db.tbl.MovimentoDevolucaoDR.Cli_ForDR.Ide, "", "Devolucao", "Devolucao") + @"
                        " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.JOIN, db.tbl.MovimentoVendaDR.TABLE_ALIAS, () => db.tbl.MovimentoVenda__Ide, () => db.tbl.MovimentoVendaDR.Ide, "", null, "Venda") + @"
                        " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.JOIN, db.tbl.MovimentoVendaDR.OperacaoDR.TABLE_ALIAS, () => db.tbl.MovimentoVendaDR.Operacao__Codigo, () => db.tbl.MovimentoVendaDR.OperacaoDR.Codigo, "", "Venda", "Venda") + @"
                        " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.JOIN, db.tbl.MovimentoVendaDR.Cli_ForDR.TABLE_ALIAS, () => db.tbl.MovimentoVendaDR.Cli_For__Ide, () => db.tbl.MovimentoVendaDR.Cli_ForDR.Ide, "", "Venda", "Venda") + @"
                        " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.JOIN, db.tbl.PessoaMedicaoDR.TABLE_ALIAS, () => db.tbl.PessoaMedicao__Ide, () => db.tbl.PessoaMedicaoDR.Ide, "", null, "Medicao") + @"
                        ";

            // Soft-deleted records are excluded.
            db.where = SqlFilter.equal(() => db.tbl.Ide) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.DELETADO.toInt())
            };

            return fill(db.getJoin());
        }

        /// <summary>
        /// Loads the settlement lines by the loan's Ide; when the lookup found no record the Ide is
        /// empty and no query runs.
        /// </summary>
        private static MovimentoEmprestimo fill(MovimentoEmprestimo obj)
        {
            if (obj.Ide.isNotEmpty())
            {
                obj.ListAcertos = MovimentoEmprestimoAcertoBLL.listByMovEmprestimoIde(obj.Ide);
            }

            return obj;
        }

        /// <summary>
        /// Paged search for settlements and measurements. Base filter: not deleted, settlement date
        /// within PeriodoPesquisa by date part, and either a settlement line's movement has the
        /// requested operation type or the record is a measurement, so measurements appear for any
        /// operation type. The optional filters below are appended only when their value is set.
        /// </summary>
        public static List<MovimentoEmprestimo> list(SuperBuscaAcertoEmprestimoParameter emprestimoParameter)
        {
            MovimentoEmprestimoDAL db = new MovimentoEmprestimoDAL();

            db.select = db.tbl.selectToAcertoView();
            db.join = db.tbl.joinToAcertoView();

            db.where = SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                          " + SqlFilter.betweenOnlyDate(() => db.tbl.DataAcerto, null, "IN", "FN") + @" AND
                         (" + SqlFilter.equal(() => db.tbl.MovimentoEmprestimoAcertoDR.MovimentoDR.Tipo) + @" OR
                          " + SqlFilter.equal(() => db.tbl.Tipo) + @")";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.DELETADO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoEmprestimoAcertoDR.MovimentoDR.Tipo), SqlDbType.VarChar, emprestimoParameter.TipoOperacao.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.Int, MovimentoEmprestimo.TIPO.MEDICAO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAcerto, "IN"), SqlDbType.DateTime, emprestimoParameter.PeriodoPesquisa.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAcerto, "FN"), SqlDbType.DateTime, emprestimoParameter.PeriodoPesquisa.EndDate)
            };

            // A client matches as the measurement person, the return movement's client or the sale
            // movement's client.
            if (emprestimoParameter.Cliente.Ide.isNotEmpty())
            {
                db.where += " AND (" +
                                SqlFilter.equal(() => db.tbl.PessoaMedicao__Ide) + @" OR
                                " + SqlFilter.equal(() => db.tbl.MovimentoDevolucaoDR.Cli_For__Ide) + @" OR
                                " + SqlFilter.equal(() => db.tbl.MovimentoVendaDR.Cli_For__Ide, "VENDA") + @")";

                // One parameter per placeholder above, all bound to the same client Ide; the sale
                // parameter carries the VENDA suffix of its filter.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.PessoaMedicao__Ide), SqlDbType.UniqueIdentifier, emprestimoParameter.Cliente.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDevolucaoDR.Cli_For__Ide), SqlDbType.UniqueIdentifier, emprestimoParameter.Cliente.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Cli_For__Ide, null, "VENDA"), SqlDbType.UniqueIdentifier, emprestimoParameter.Cliente.Ide));
            }
            if (emprestimoParameter.SequenciaDevolucao.isNotZero())
            {
                // The Devolucao suffix points the filter at the return movement's join.
                db.where += " AND " + SqlFilter.equal(() => db.tbl.MovimentoDevolucaoDR.Sequencia, "Devolucao");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDevolucaoDR.Sequencia, null, "Devolucao"), SqlDbType.Int, emprestimoParameter.SequenciaDevolucao));
            }
            if (emprestimoParameter.SequenciaVenda.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.MovimentoVendaDR.Sequencia, "VENDA");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Sequencia, null, "VENDA"), SqlDbType.Int, emprestimoParameter.SequenciaVenda));
            }
            // ABERTO keeps records not effected and COMPLETO keeps effected ones; any other
            // situation value adds no filter.
            if (emprestimoParameter.Situacao.Equals(EmprestimoEnumerators.SituacaoEmprestimoEnumerator.ABERTO.toInt()))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Efetivado);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, false));
            }
            else if (emprestimoParameter.Situacao.Equals(EmprestimoEnumerators.SituacaoEmprestimoEnumerator.COMPLETO.toInt()))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Efetivado);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, true));
            }
            // Only a positive sequence filters; zero or a negative value lists everything.
            if (emprestimoParameter.Sequencia.isGreaterThanZero())
            {
                db.where = $"{db.where} AND {SqlFilter.equal(() => db.tbl.Sequencia)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Sequencia), SqlDbType.Int, emprestimoParameter.Sequencia));
            }

            db.groupby = db.tbl.groupToAcertoView() ?? "";
            // Without a custom order the list is sorted by settlement date, ascending;
            // getCustomOrderByName turns a view property name into the table-qualified column this
            // field takes.
            db.orderby = emprestimoParameter.CustomOrderBy.isEmpty() ? (SqlOrderBy.ascending(() => db.tbl.DataAcerto) ?? "") : emprestimoParameter.CustomOrderBy;

            // Skip and Take page the result in the database call.
            db.skip = emprestimoParameter.Skip;
            db.take = emprestimoParameter.Take;

            return db.listJoinGroupOrderByPagination();
        }

        // Sync Bridge
        public static List<MovimentoEmprestimo> listAllBridge()
        {
            // Returns every loan row changed within BridgeBLL.DateRangeToSync; deleted rows are
            // included, as there is no Status filter.
            MovimentoEmprestimoDAL db = new MovimentoEmprestimoDAL();

            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };

            return db.list();
        }

        /// <summary>
        /// Lists the logged-in branch's movements for the given client and operation type that
        /// still have lent product lines with a nonzero pending quantity, the candidates to add to
        /// a settlement. Movements undone or deleted, and lines of type
        /// PROD_ENTREGUE_POR_EMPRESTIMO, are left out. Only skip is set here; the page size is
        /// whatever listMovimentoToAcerto applies.
        /// </summary>
        public static List<Movimento> listMovimentoForAcerto(Operacao.TIPO tipoOperacao, MovimentoEmprestimo.DATA_FILTRO dataFiltro, DateRangeVr dateRange, Cli_For cliente, int sequencia, string order_by, int skip)
        {
            List<string> tipos = new List<string>
            {
                Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription(),
                Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()
            };

            MovimentoEmprestimoDAL db = new MovimentoEmprestimoDAL();

            // Assigned before the filters below, which read fields of this product-line record.
            db.tbl.MovimentoVendaDR.Movimento_ProdutoDR = new DAL.DataRecords.Movimento_ProdutoDR();
            db.where = @"
                        " + SqlFilter.inForString(() => db.tbl.MovimentoVendaDR.Tipo, tipos) + @" AND
                        " + SqlFilter.equal(() => db.tbl.MovimentoVendaDR.Filial__Codigo) + @" AND
                        " + SqlFilter.equal(() => db.tbl.MovimentoVendaDR.Tipo_Operacao) + @" AND
                        " + SqlFilter.equal(() => db.tbl.MovimentoVendaDR.Cli_For__Ide) + @" AND
                        " + SqlFilter.equal(() => db.tbl.MovimentoVendaDR.Desefetivado) + @" AND
                        " + SqlFilter.notEqual(() => db.tbl.MovimentoVendaDR.Status) + @" AND
                        " + SqlFilter.notEqual(() => db.tbl.MovimentoVendaDR.Movimento_ProdutoDR.EmprestimoTotalPendente) + @" AND
                        " + SqlFilter.notEqual(() => db.tbl.MovimentoVendaDR.Movimento_ProdutoDR.Tipo) + @"
                        ";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Tipo_Operacao), SqlDbType.VarChar, tipoOperacao.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Cli_For__Ide), SqlDbType.UniqueIdentifier, cliente.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Status), SqlDbType.Int, Registro.Status.DELETADO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Movimento_ProdutoDR.EmprestimoTotalPendente), SqlDbType.Decimal, 0),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Movimento_ProdutoDR.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.PROD_ENTREGUE_POR_EMPRESTIMO.toStringDescription())
            };

            // A sequence of zero adds no sequence filter.
            if (sequencia.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.MovimentoVendaDR.Sequencia);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Sequencia), SqlDbType.Int, sequencia));
            }

            // DATA_EMISSAO filters on the movement date; any other choice filters on the product
            // line's settlement date.
            if (dataFiltro.Equals(MovimentoEmprestimo.DATA_FILTRO.DATA_EMISSAO))
            {
                db.where += " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoVendaDR.Data, null, "IN", "FN");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Data, "IN"), SqlDbType.DateTime, dateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Data, "FN"), SqlDbType.DateTime, dateRange.EndDate));
            }
            else
            {
                db.where += " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoVendaDR.Movimento_ProdutoDR.DataAcerto, null, "IN", "FN");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Movimento_ProdutoDR.DataAcerto, "IN"), SqlDbType.DateTime, dateRange.StartDate));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Movimento_ProdutoDR.DataAcerto, "FN"), SqlDbType.DateTime, dateRange.EndDate));
            }

            db.orderby = order_by.isEmpty() ? (SqlOrderBy.ascending(() => db.tbl.MovimentoVendaDR.Data) ?? "") : order_by;
            db.skip = skip;

            return db.listMovimentoToAcerto();
        }

        /// <summary>
        /// Sums Valor_Final of the lent product lines still pending (nonzero) for a client and
        /// operation type, over movements that are not undone or deleted. A filialCodigo of zero or
        /// less sums across all branches.
        /// </summary>
        public static decimal getSomatorioMovimentoProdutoComEmprestimoAberto(Operacao.TIPO tipoOperacao, Guid clienteIde, int filialCodigo)
        {
            MovimentoEmprestimoDAL db = new MovimentoEmprestimoDAL();
            db.tbl.MovimentoVendaDR.Movimento_ProdutoDR = new DAL.DataRecords.Movimento_ProdutoDR();

            db.field = SqlFunction.getSum(() => db.tbl.MovimentoVendaDR.Movimento_ProdutoDR.Valor_Final, () => db.tbl.MovimentoVendaDR.Movimento_ProdutoDR.Valor_Final, null, "", true, "", true) ?? "";
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.JOIN, db.tbl.MovimentoVendaDR.Movimento_ProdutoDR.TABLE_ALIAS, () => db.tbl.MovimentoVendaDR.Ide, () => db.tbl.MovimentoVendaDR.Movimento_ProdutoDR.Movimento__Ide, db.tbl.MovimentoVendaDR.TABLE_ALIAS) ?? "";
            db.where = SqlFilter.inForString(() => db.tbl.MovimentoVendaDR.Tipo, Movimento_Produto.getTipoEntradaSaida()) + @" AND
                          " + SqlFilter.equal(() => db.tbl.MovimentoVendaDR.Tipo_Operacao) + @" AND
                          " + SqlFilter.equal(() => db.tbl.MovimentoVendaDR.Cli_For__Ide) + @" AND
                          " + SqlFilter.equal(() => db.tbl.MovimentoVendaDR.Desefetivado) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.MovimentoVendaDR.Status) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.MovimentoVendaDR.Movimento_ProdutoDR.EmprestimoTotalPendente) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.MovimentoVendaDR.Movimento_ProdutoDR.Tipo);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Tipo_Operacao), SqlDbType.VarChar, tipoOperacao.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Cli_For__Ide), SqlDbType.UniqueIdentifier, clienteIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Status), SqlDbType.Int, Registro.Status.DELETADO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Movimento_ProdutoDR.EmprestimoTotalPendente), SqlDbType.Decimal, 0),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Movimento_ProdutoDR.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.PROD_ENTREGUE_POR_EMPRESTIMO.toStringDescription())
            };

            if (filialCodigo.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.MovimentoVendaDR.Filial__Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Filial__Codigo), SqlDbType.Int, filialCodigo));
            }

            return db.execScalarDecimalJoin();
        }

        /// <summary>
        /// Returns the saved rows of an existing measurement by its Ide, with no recalculation.
        /// </summary>
        public static List<MedicaoItem> listMedicaoItensForViewOrEdit(MovimentoEmprestimo medicao)
        {
            List<MedicaoItem> itensMedicao = MedicaoItemBLL.listJoinByMedicaoIde(medicao.Ide);
            return itensMedicao;
        }

        /// <summary>
        /// Raw product lines for a new measurement: lines of the client's movements with the given
        /// operation type in the logged-in branch, excluding lines delivered by loan and original
        /// items of an edit. A line qualifies while it is still pending, or when its movement was
        /// effected on or before the period end and its settlement came on or after the period
        /// start, so lines settled during the period still take part. listMedicao turns the result
        /// into grid rows.
        /// </summary>
        public static List<MedicaoItem> listMovimentoProdutoForMedicao(Operacao.TIPO tipoOperacao, DateRangeVr dateRange, Cli_For cliente)
        {   
            MovimentoEmprestimoDAL db = new MovimentoEmprestimoDAL();

            List<int> movEmprestimoTipoAcerto = new List<int>()
            {
                MovimentoEmprestimo.TIPO.ACERTO.toInt()
            };

            db.select = db.tbl.selectPadraoParaMedicaoItem();
            db.join = db.tbl.joinWithProdutoMovimentoAcerto();
            db.where = @"
                        " + SqlFilter.inForString(() => db.tbl.MovimentoVendaDR.Tipo, Movimento_Produto.listTipoEntradaSaida()) + @" AND
                        " + SqlFilter.equal(() => db.tbl.MovimentoVendaDR.Filial__Codigo) + @" AND
                        " + SqlFilter.equal(() => db.tbl.MovimentoVendaDR.Cli_For__Ide) + @" AND
                        " + SqlFilter.equal(() => db.tbl.MovimentoVendaDR.Tipo_Operacao) + @" AND
                        " + SqlFilter.equal(() => db.tbl.MovimentoVendaDR.Desefetivado) + @" AND
                        " + SqlFilter.notEqual(() => db.tbl.MovimentoVendaDR.Status) + @" AND
                        " + SqlFilter.notInForString(() => db.tbl.MovimentoProdutoDR.Tipo, new List<string>() { Movimento_Produto.TIPO.PROD_ENTREGUE_POR_EMPRESTIMO.toStringDescription(), Movimento_Produto.TIPO.ITEM_EMPRESTIMO_ORIGINAL_EDICAO.toStringDescription() }) + @" AND
                       (" + SqlFilter.notEqual(() => db.tbl.MovimentoVendaDR.Movimento_ProdutoDR.EmprestimoTotalPendente) + @" OR
                        (" + SqlFilter.lessEqualOnlyDate(() => db.tbl.MovimentoVendaDR.Efetivado_Data, null, "PFN") + " AND " + SqlFilter.greaterEqualOnlyDate(() => db.tbl.MovimentoEmprestimoAcertoDR.DataAcerto, null, "PIN") + @" )
                       )";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Efetivado_Data, "PFN"), SqlDbType.DateTime, dateRange.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoEmprestimoAcertoDR.DataAcerto, "PIN"), SqlDbType.DateTime, dateRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Tipo_Operacao), SqlDbType.VarChar, tipoOperacao.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Cli_For__Ide), SqlDbType.UniqueIdentifier, cliente.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoVendaDR.Status), SqlDbType.Int, Registro.Status.DELETADO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoProdutoDR.EmprestimoTotalPendente), SqlDbType.Decimal, decimal.Zero)
            };

            // buildIndexMedicaoItem and fillMedicaoItem map each joined row to a MedicaoItem; no
            // ORDER BY is set here, and listMedicao sorts the rows.
            List<MedicaoItem> itensBrutoMedicaoItem = db.listJoin<MedicaoItem>(db.tbl.buildIndexMedicaoItem, db.tbl.fillMedicaoItem);

            return itensBrutoMedicaoItem;
        }

        /// <summary>
        /// Adds settlement lines for the selected movements to the in-memory settlement, one per
        /// pending product line, with Vendido and Devolvido at zero. Movements already present in
        /// ListAcertos are dropped from the selection first, so selecting one again adds nothing
        /// more. Nothing is saved here; save persists the lines.
        /// </summary>
        public static void addMovToAcerto(MovimentoEmprestimo obj, List<Guid> listSelectedIde)
        {
            validEditEmprestimo(obj);

            List<Movimento_ProdutoWrapper> listMovimentoProduto = listMovProdToAcerto(listSelectedIde.Where(i => !obj.ListAcertos.Any(j => j.Movimento.Ide.Equals(i))).ToList());
            obj.ListAcertos.AddRange(listMovimentoProduto.Select(i => new MovimentoEmprestimoAcerto
            {
                Ide = Guid.NewGuid(),
                MovimentoEmprestimo = obj,
                MovimentoProduto = i.Movimento_Produto,
                Vendido = 0,
                Devolvido = 0,
                Movimento = i.Movimento,
            }).ToList());
        }

        /// <summary>
        /// Pulls EndDate back to ajusteDataMaxima when that date is set, is earlier than the
        /// current end, and either the range start is set or the date lies after it; otherwise the
        /// current end is kept. Either way the result goes through endOfDay. Example: range 1–31
        /// Jan with 20 Jan gives an end on 20 Jan; with 5 Feb the end stays on 31 Jan.
        /// </summary>
        public static void adjustMaxEnd(ref DateRangeVr rangeAtual, DateTime ajusteDataMaxima)
        {
            rangeAtual.EndDate = (rangeAtual.StartDate.isNotDefaultDate() || ajusteDataMaxima > rangeAtual.StartDate) && ajusteDataMaxima.isNotDefaultDate() && ajusteDataMaxima < rangeAtual.EndDate ? ajusteDataMaxima.endOfDay() : rangeAtual.EndDate.endOfDay();
        }

        /// <summary>
        /// Moves StartDate forward to ajusteDataMinima when it is later than the current start and
        /// either the range end is set or the date is before it; an earlier or equal date leaves
        /// the start as it is. Example: start 1 Jan with an effected date of 10 Jan gives 10 Jan;
        /// with 20 Dec it stays 1 Jan. No time-of-day adjustment is applied.
        /// </summary>
        public static void adjustMinStart(ref DateRangeVr rangeAtual, DateTime ajusteDataMinima)
        {
            rangeAtual.StartDate = (rangeAtual.EndDate.isNotDefaultDate() || ajusteDataMinima < rangeAtual.EndDate) && ajusteDataMinima > rangeAtual.StartDate ? ajusteDataMinima : rangeAtual.StartDate;
        }

        /// <summary>
        /// Turns the raw row at index into grid rows for the measurement period. The working range
        /// starts as the period, moves up to the movement's effective date, and is cut at this
        /// row's settlement date when that settlement left nothing pending, or else at the next
        /// row's settlement date when that row is the same product line. The row is then cloned
        /// with that start, its final unit value and the period end, and is kept only if
        /// validMedicao accepts it against the working range. An accepted row becomes one pending
        /// row, or is split into returned rows plus a pending remainder.
        /// </summary>
        public static void calculosMedicaoEmprestimo(ref ObservableCollection<MedicaoItem> medicaoItensAjustadosParaGrid, List<MedicaoItem> itensBrutoMedicaoItem, int index, DateRangeVr periodoMedicaoDateRange )
        {
            MedicaoItem item = itensBrutoMedicaoItem[index];

            // A new range object, so the adjustments below leave the caller's period unchanged.
            DateRangeVr dtVR = new DateRangeVr
            {
                StartDate = periodoMedicaoDateRange.StartDate,
                EndDate = periodoMedicaoDateRange.EndDate
            };

            // True for the last raw row, which has no following row to take a settlement date
            // from.
            bool ehUltimoObj = index == (itensBrutoMedicaoItem.Count - 1);
            // listMedicao sorts rows first, so consecutive rows with the same product line are
            // that line's successive settlements.
            bool acertoJaFeitoEMesmoProduto = itensBrutoMedicaoItem.Count > (index + 1) && item.MovimentoProduto__Ide == itensBrutoMedicaoItem[index + 1].MovimentoProduto__Ide;
            
            // Billing cannot start before the lent goods were effected.
            adjustMinStart(ref dtVR, (item?.MovimentoEfetivadoData).Value);
            // A settlement that left zero pending ends the billing on that settlement's date.
            if (item.MovimentoEmprestimoAcertoDataAcerto.isNotDefaultDate() && item.MovimentoEmprestimoAcertoPendente.isZero())
            {
                adjustMaxEnd(ref dtVR, (item?.MovimentoEmprestimoAcertoDataAcerto).Value);
            }
            else
            {
                // Otherwise a dated next settlement of the same product line ends this row's span.
                if (!ehUltimoObj && acertoJaFeitoEMesmoProduto && itensBrutoMedicaoItem[index + 1].MovimentoEmprestimoAcertoDataAcerto.isNotDefaultDate())
                {
                    adjustMaxEnd(ref dtVR, (itensBrutoMedicaoItem[index + 1]?.MovimentoEmprestimoAcertoDataAcerto).Value);
                }
            }
            
            MedicaoItem newMedicaoItem = itensBrutoMedicaoItem[index].deepCloneByExpressionTree<MedicaoItem>();
            newMedicaoItem.DataInicial = dtVR.StartDate;
            newMedicaoItem.ValorUnitario = item.getValorUnitFinal();
            // The end is set to the full period end; the working range only bounds validMedicao
            // and is not copied to DataFinal.
            newMedicaoItem.setDataFinal(periodoMedicaoDateRange.EndDate);

            // A row that starts and ends on the same day with no quantity is counted as one unit.
            if (newMedicaoItem.DataInicial.Date.Equals(newMedicaoItem.DataFinal) && newMedicaoItem.Qtde.isZero())
            {
                newMedicaoItem.Qtde = 1;
            }

            if (validMedicao(newMedicaoItem, dtVR))
            {
                // A returned quantity on this line means the related movements are looked up to
                // split the row by return date.
                if (newMedicaoItem.getDevolvidoAcertado().isGreaterThanZero())
                {
                    // Movements whose product lines point back to this lent line through
                    // Relacionado__Ide, with their dates and quantities.
                    List<MovimentacaoItemAcertoViewModel> listMovimentacaoAcesso = listMovimentacaoAcertoItem(newMedicaoItem.MovimentoProduto__Ide);

                    // esta if vem para tratar os casos onde nao houve lancamento (entrada)
                    if (listMovimentacaoAcesso.Count.Equals(1) && listMovimentacaoAcesso.Sum(i => i.Qtde).Equals(newMedicaoItem.Qtde))
                    {
                        // The one related movement covers the whole quantity, so the line becomes
                        // a single returned row.
                        newMedicaoItem.Situacao = MedicaoEnumerators.SituacaoMedicaoItemEnumerator.DEVOLVIDO.toInt();

                        newMedicaoItem.Qtde = newMedicaoItem.Qtde.toIntOrDecimalString().toDecimal();  // Feito aqui para não impactar grid

                        // The returned row ends on the return date, but never after the period
                        // end. Example: a period ending 31 Jan with a return on 5 Feb gives a row
                        // ending 31 Jan.
                        DateTime dataAcertoMin = listMovimentacaoAcesso[0].DataMovimentacao > periodoMedicaoDateRange.EndDate ? periodoMedicaoDateRange.EndDate : listMovimentacaoAcesso[0].DataMovimentacao;
                        newMedicaoItem.setDataFinal(dataAcertoMin);

                        medicaoItensAjustadosParaGrid.Add(newMedicaoItem);
                    }
                    else
                    {
                        // Only returns dated inside the period are split off; each becomes its own
                        // returned row ending on the return day, and returns outside the period
                        // stay in the remainder. Example: 10 lent, with returns of 3 on 5 Jan and
                        // 2 on 12 Jan in a January period, gives rows of 3 and 2 plus a pending
                        // row of 5 ending 31 Jan.
                        foreach (MovimentacaoItemAcertoViewModel itemAcesso in listMovimentacaoAcesso.Where(j => j.DataMovimentacao >= periodoMedicaoDateRange.StartDate && j.DataMovimentacao <= periodoMedicaoDateRange.EndDate))
                        {
                            // The remaining quantity on the main row shrinks with each return
                            // inside the period.
                            newMedicaoItem.Qtde -= itemAcesso.Qtde;

                            // Each returned row is cloned after the subtraction and then given the
                            // return's own quantity.
                            MedicaoItem newItemMedicao = newMedicaoItem.deepCloneByExpressionTree<MedicaoItem>();
                            newItemMedicao.Qtde = itemAcesso.Qtde.toIntOrDecimalString().toDecimal();  // Feito aqui para não impactar grid

                            newItemMedicao.setDataFinal(itemAcesso.DataMovimentacao.Date);
                            newItemMedicao.configurarComoDevolvido();

                            medicaoItensAjustadosParaGrid.Add(newItemMedicao);
                        }

                        // What was not returned in the period is billed as pending up to the
                        // period end; a zero remainder adds no row.
                        if (newMedicaoItem.Qtde.isGreaterThanZero())
                        {
                            newMedicaoItem.Qtde = newMedicaoItem.Qtde.toIntOrDecimalString().toDecimal();  // Feito aqui para não impactar grid
                            newMedicaoItem.configurarComoPendente();
                            newMedicaoItem.setDataFinal(periodoMedicaoDateRange.EndDate);

                            medicaoItensAjustadosParaGrid.Add(newMedicaoItem);
                        }
                    }
                }
                else
                {
                    // Nothing was returned: the whole row is billed as pending with the end set
                    // above.
                    newMedicaoItem.Qtde = newMedicaoItem.Qtde.toIntOrDecimalString().toDecimal(); // Feito aqui para não impactar grid
                    newMedicaoItem.configurarComoPendente();
                    medicaoItensAjustadosParaGrid.Add(newMedicaoItem);
                }
            }
        }

        /// <summary>
        /// Removes, in memory, every settlement line whose movement is selected, so all lines of
        /// that movement go at once; nothing is deleted in the database here.
        /// </summary>
        public static void delMovimentoFromAcerto(MovimentoEmprestimo obj, List<Guid> listSelectedIde)
        {
            validEditEmprestimo(obj);

            obj.ListAcertos.RemoveAll(i => listSelectedIde.Contains(i.Movimento.Ide));
        }

        /// <summary>
        /// Maps a view property name, as SqlField.onlyField gives it, to its table-qualified column
        /// for ORDER BY; the Sequencia of each linked movement maps to its own join. Unknown names
        /// come back unchanged and are used as given.
        /// </summary>
        public static string getCustomOrderByName(string field)
        {
            MovimentoEmprestimoDAL db = new MovimentoEmprestimoDAL();

            if (field.Equals(SqlField.onlyField(() => new MovimentoEmprestimo().DataAcerto)))
                return SqlField.tableAndField(() => db.tbl.DataAcerto);
            else if (field.Equals(SqlField.onlyField(() => new MovimentoEmprestimo().Sequencia)))
                return SqlField.tableAndField(() => db.tbl.Sequencia);
            else if (field.Equals(SqlField.onlyField(() => new MovimentoEmprestimo().MovimentoDevolvido.Sequencia)))
                return SqlField.tableAndField(() => db.tbl.MovimentoDevolucaoDR.Sequencia);
            else if (field.Equals(SqlField.onlyField(() => new MovimentoEmprestimo().MovimentoVenda.Sequencia)))
                return SqlField.tableAndField(() => db.tbl.MovimentoVendaDR.Sequencia);   // O sequencial do movimento de venda

            return field;
        }

        /// <summary>
        /// Builds the measurement grid from raw rows, sorted by movement sequence, product line and
        /// settlement change date. calculosMedicaoEmprestimo runs only for raw rows whose product
        /// line has no grid row yet, so rows already in the passed grid are kept, and once a line
        /// has a grid row its later raw rows are skipped. Returns the same collection that was
        /// passed by ref.
        /// </summary>
        public static ObservableCollection<MedicaoItem> listMedicao(ref ObservableCollection<MedicaoItem> itensMedicaoItemJaAjustadosParaGrid, List<MedicaoItem> itensBrutoMedicaoItem, DateRangeVr selDateRange)
        {
            // The sorted list is local; the caller's list keeps its original order.
            itensBrutoMedicaoItem = itensBrutoMedicaoItem.OrderBy(i => i.MovimentoSequencia).ThenBy(i => i.MovimentoProdutoLinha).ThenBy(i => i.MovimentoEmprestimoAcertoDataAlteracao).ToList();

            for (int index = 0; index < itensBrutoMedicaoItem.Count; index++)
            {
                MedicaoItem item = itensBrutoMedicaoItem[index];

                // Checked against the grid being built, including rows added earlier in this loop.
                bool existsMovProdutoIdeInMedicaoItemGrid = itensMedicaoItemJaAjustadosParaGrid.Any(j => j.MovimentoProduto__Ide.Equals(item.MovimentoProduto__Ide));
                // Logica abaixo visa pegar cada item do produto, onde o QTDE restante. Ex: item 10 de 10 Itens. 
                // Se no dia 10/02 mandar 5 e dia 15/02 mandar 5 então teremos no primeiro acerto do produto (item) as 5 unidades e no proximo acerto mais 5 unidades.
                if (!existsMovProdutoIdeInMedicaoItemGrid)
                {
                    calculosMedicaoEmprestimo(ref itensMedicaoItemJaAjustadosParaGrid, itensBrutoMedicaoItem, index, selDateRange);
                }

                // Arredondando o valor calculado, usado aqui pois não queremos mudanças no Grid
                if (itensBrutoMedicaoItem[index].ValorTotal.isLessThanEqualToZero())
                {
                    // Only zero or negative totals are truncated, and only on the raw row, after
                    // it has been handled for this index.
                    itensBrutoMedicaoItem[index].ValorTotal = itensBrutoMedicaoItem[index].ValorTotal.truncaEmDuasCasas();
                }
            }

            return itensMedicaoItemJaAjustadosParaGrid;
            
        }
        
        /// <summary>
        /// Lists the movements tied to a lent product line: product lines whose Relacionado__Ide is
        /// movimentoProdutoIde, each with its movement date, its Ide and its quantity.
        /// calculosMedicaoEmprestimo treats these as the returns of that line.
        /// </summary>
        public static List<MovimentacaoItemAcertoViewModel> listMovimentacaoAcertoItem(Guid movimentoProdutoIde)
        {   
            Movimento_ProdutoDAL db = new Movimento_ProdutoDAL();

            db.select = SqlField.get(() => db.tbl.MovimentoDR.Data) + @",
                           " + SqlField.get(() => db.tbl.Ide) + @",
                           " + SqlField.get(() => db.tbl.Qtde);

            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.JOIN, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.TABLE_ALIAS);
            db.where = SqlFilter.equal(() => db.tbl.Relacionado__Ide);

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Relacionado__Ide), SqlDbType.UniqueIdentifier, movimentoProdutoIde)
            };

            return db.listJoin<MovimentacaoItemAcertoViewModel>(db.tbl.buildIndexMovimentacaoAcertoForMedicaoItem, db.tbl.fillMovimentacaoAcertoForMedicaoItem);
        }

        /// <summary>
        /// For a measurement already saved, returns its rows sorted by movement sequence, product
        /// item and settlement change date, without recalculation. This sort uses
        /// MovimentoProdutoItem where listMedicao uses MovimentoProdutoLinha.
        /// </summary>
        public static ObservableCollection<MedicaoItem> listMedicaoItemMedicaoJaGravada(List<MedicaoItem> itensBrutoMedicaoItem, DateRangeVr selDateRange)
        {
            ObservableCollection<MedicaoItem> itensMedicaoItemJaAjustadosParaGrid = new ObservableCollection<MedicaoItem>(itensBrutoMedicaoItem.OrderBy(i => i.MovimentoSequencia).ThenBy(i => i.MovimentoProdutoItem).ThenBy(i => i.MovimentoEmprestimoAcertoDataAlteracao).ToList());

            return itensMedicaoItemJaAjustadosParaGrid;
        }

        /// <summary>
        /// Loads the pending lent product lines of the given movements, each wrapped with its
        /// movement. An empty list returns at once with no query. Lines delivered by loan and lines
        /// with zero pending are excluded, and only movements of the entry/exit types are read.
        /// </summary>
        public static List<Movimento_ProdutoWrapper> listMovProdToAcerto(List<Guid> ides)
        {
            if (!ides.Any())
                return new List<Movimento_ProdutoWrapper>();

            MovimentoEmprestimoDAL db = new MovimentoEmprestimoDAL();
            db.select = db.tbl.selectWithProdutoAndMovimento();
            db.join = db.tbl.joinWithProdutoAndMovimento();
            db.where = @"
                         " + SqlFilter.notEqual(() => db.tbl.MovimentoProdutoDR.Tipo) + @" AND
                         " + SqlFilter.notEqual(() => db.tbl.MovimentoProdutoDR.EmprestimoTotalPendente) + @" AND
                         " + SqlFilter.inForString(() => db.tbl.MovimentoVendaDR.Ide, ides.Select(i => i.ToString()).ToList()) + @" AND
                         " + SqlFilter.inForString(() => db.tbl.MovimentoVendaDR.Tipo, Movimento_Produto.listTipoEntradaSaida()) + @"
                         ";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoProdutoDR.EmprestimoTotalPendente), SqlDbType.Decimal, 0),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoProdutoDR.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.PROD_ENTREGUE_POR_EMPRESTIMO.toStringDescription())
            };

            List<Movimento_ProdutoWrapper> listMovimentoProduto = db.listMovProdWrapper();
            // Each product is filled for movement use before the lines are returned.
            listMovimentoProduto.ForEach(i => ProdutoBLL.fillForMovimento(i.Produto));

            return listMovimentoProduto;
        }

        /// <summary>
        /// Next loan sequence: the value getLast returns for Sequencia over non-deleted rows, plus
        /// one. There is no Tipo or branch filter, so settlements and measurements of all branches
        /// draw from the same sequence.
        /// </summary>
        public static int nextSequencia()
        {
            MovimentoEmprestimoDAL db = new MovimentoEmprestimoDAL();

            db.field = SqlField.onlyField(() => db.tbl.Sequencia) ?? "";
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.DELETADO.toInt())
            };

            return db.getLast() + 1;
        }

        /// <summary>
        /// Search precondition for measurements: with no measurement selected a client is required
        /// and the range is checked when one is given; with a measurement Ide both checks are
        /// skipped.
        /// </summary>
        public static void validCamposBuscaMedicao(DateRangeVr dateRange, Cli_For cliente, Guid ideMovimentoEmprestimo)
        {
            if (ideMovimentoEmprestimo.isEmpty())
            {
                if (cliente.Ide.isEmpty())
                    throw new Exception("Cliente não informado.");
                
                // The null-conditional call skips the range check when no range is given.
                dateRange?.isValidRangeIfEndDateIsvalid();
            }
        }

        /// <summary>
        /// Checks before saving a measurement, in this order: client set, TotalFinal not negative,
        /// at least one grid row; the first failure throws ExceptionFP. selObj comes by ref but is
        /// not reassigned.
        /// </summary>
        public static void validMedicao(ref MovimentoEmprestimo selObj, Cli_For selCliFor, List<MedicaoItem> medicaoItemGrid)
        {
            if (selCliFor.Ide.isEmpty())
                throw new ExceptionFP("Cliente não informado.");

            if (selObj.TotalFinal.isLessThanZero())
                throw new ExceptionFP("Desconto maior que o total.");

            if (medicaoItemGrid.isEmpty())
                throw new ExceptionFP("Nenhuma medição informada.");
        }

        /// <summary>
        /// Only records of type MEDICAO may be deleted; settlements are rejected.
        /// </summary>
        public static void isValidDelete(MovimentoEmprestimo medicao)
        {
            if (!medicao.Tipo.Equals(MovimentoEmprestimo.TIPO.MEDICAO.toInt()))
            {
                throw new ExceptionFP("Apenas Medições podem ser apagadas.");
            }
        }

        /// <summary>
        /// Soft-deletes a measurement: loads it, checks its type, then inside a transaction logs
        /// the deletion and saves it with Status DELETADO through the header-only save, which
        /// leaves its rows untouched. Afterwards get and list no longer return it.
        /// </summary>
        public static void del(Guid ideMovimentoEmprestimo)
        {
            try
            {
                // The load skips deleted records, and the type check runs before the transaction
                // opens.
                MovimentoEmprestimo medicao = get(ideMovimentoEmprestimo);
                isValidDelete(medicao);

                DbHelper.instance.BeginTransaction();

                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.MedicoesEmprestimo.logApagou($"{medicao.Sequencia} - {medicao.Ide}"), Tela.MedicoesEmprestimo, false);

                // Soft delete: the row stays in place, marked DELETADO.
                medicao.Status = Registro.Status.DELETADO.toInt();
                save(medicao);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }
    }
}
