using System;
using System.Collections.Generic;
using System.Linq;
using BLL.MovimentoFinanceiroChainOfResponsabilityBLL;
using DALCore.Databases;
using Entity;
using Entity.Configs;
using Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Parameter;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using static Entity.Movimento;

namespace BLL
{
    /// <summary>
    /// Payments and posting: receiving a payment (cash, card, cheque/instalments, credit),
    /// change, posting a sale or entry (stock, cash register, receivables) and reversing it.
    /// </summary>
    public partial class MovimentoBLL
    {
        /// <summary>The sales imported into the movement being edited (one import of each unless allowed).</summary>
        public static readonly List<Guid> movimentosImportados = new List<Guid>();

        #region Pagamento

        /// <summary>
        /// Receives a payment of the form for the movement: cash (its change by tipoTroco: cash
        /// or customer credit), card/Pix (through TEF when the form uses it), cheque or
        /// instalments (customer arrears and credit limit checked as asked), customer credit,
        /// and any other form as a single entry. Returns the amount received.
        /// </summary>
        public static decimal efetuaPagamento(Movimento movimento, Movimento_Financeiro.TIPO tipoTroco, bool clienteAtraso, bool verificarLimite, bool naoVenderSemLimite,
            FormaPagamento formaPagamento, decimal valor, bool saveObj = true, decimal troco = 0, bool imprimir = false, bool ocultarDescricao = false,
            Movimento_TEF movimentoTef = null, TefProgressoParameter progressoParameter = null, bool ocultarJuro = false, bool ocultarExcedente = false, decimal valorTroco = 0)
        {
            if (formaPagamento == null || formaPagamento.Ide.isEmpty()) throw new ExceptionFP("Forma de pagamento não informada.");
            troco += valorTroco;
            movimento.Ide = movimento.Ide.genGuidIfEmpty();
            trocoAtual = tipoTroco;

            if (formaPagamento.isDinheiro())
                pgtoDinheiro(movimento, formaPagamento, valor, troco, saveObj);
            else if (formaPagamento.isCartaoOrPix())
                pgtoCartao(movimento, formaPagamento, movimentoTef, valor, troco, imprimir, saveObj, progressoParameter);
            else if (formaPagamento.isChequeOrParcelado())
                pgtoCheque(movimento, clienteAtraso, verificarLimite, naoVenderSemLimite, formaPagamento, valor, troco, saveObj);
            else if (formaPagamento.isCreditoCliente())
                pgtoCredito(movimento, formaPagamento, valor, troco, saveObj);
            else
                pgtoOutro(movimento, formaPagamento, valor, troco, saveObj);

            movimento.calcTotais();
            return valor;
        }

        /// <summary>How the change of the payment being received is given (cash change or customer credit).</summary>
        [ThreadStatic] private static Movimento_Financeiro.TIPO trocoAtual;

        private static void pgtoOutro(Movimento movimento, FormaPagamento formaPgto, decimal valor, decimal troco, bool saveObj)
        {
            if (!movimento.Operacao.Financeiro) throw new ExceptionFP("Operação não permite movimentação financeira");
            if (valor.isLessThanEqualToZero()) return;
            var mf = new Movimento_Financeiro
            {
                Ide = Guid.NewGuid(),
                Filial = movimento.Filial.Codigo,
                Movimento__Ide = movimento.Ide,
                Tipo = formaPgto.isContaBancaria() ? Movimento_Financeiro.TIPO.CONTA_BANCARIA.toStringDescription() : Movimento_Financeiro.TIPO.OUTRO.toStringDescription(),
                Linha = movimento.FinanceiroOnlyAtivos.Count() + 1,
                Total_Linhas = 1,
                Valor = valor,
                Forma_Pagamento = formaPgto,
                Vencimento = DateTime.Now.Date
            };
            mf.setDadosSavesAoCriarNovoMovimentoFinanceiroCompativelIfoodCcmBridge();
            Movimento_FinanceiroBLL.saveAndAdd(mf, movimento, saveObj);
            createTroco(movimento, troco, saveObj);
        }

        /// <summary>
        /// The change of the sale as its own entry (taken out of the cash when posted): cash
        /// change, or customer credit when the payment asked for change as credit
        /// (GERAR_CREDITO); the receipt windows' posting gives it the kind the cashier chose
        /// (setTipoTroco). A sale that holds a change entry keeps it, at the new value. A change
        /// of zero adds nothing, nor does an exchange worth more than the sale (its posting
        /// gives the excess back): an entry with an empty Ide is returned.
        /// </summary>
        public static Movimento_Financeiro createTroco(Movimento movimento, decimal troco, bool saveObj)
        {
            if (troco.isLessThanEqualToZero() || movimento.getTroca__Total_Final > movimento.Total_Final) return new Movimento_Financeiro();
            var atual = linhasTroco(movimento).FirstOrDefault();
            if (atual != null) { atual.Valor = troco; Movimento_FinanceiroBLL.saveAndAdd(atual, movimento, saveObj); return atual; }
            bool credito = trocoAtual == Movimento_Financeiro.TIPO.GERAR_CREDITO;
            var mf = new Movimento_Financeiro
            {
                Ide = Guid.NewGuid(),
                Filial = movimento.Filial.Codigo,
                Movimento__Ide = movimento.Ide,
                Tipo = (credito ? Movimento_Financeiro.TIPO.GERAR_CREDITO : Movimento_Financeiro.TIPO.TROCO).toStringDescription(),
                Linha = movimento.FinanceiroOnlyAtivos.Count(i => i.Tipo.Equals(Movimento_Financeiro.TIPO.TROCO.toStringDescription())) + 1,
                Total_Linhas = 1,
                Valor = troco,
                Vencimento = DateTime.Now.Date
            };
            mf.setDadosSavesAoCriarNovoMovimentoFinanceiroCompativelIfoodCcmBridge();
            Movimento_FinanceiroBLL.saveAndAdd(mf, movimento, saveObj);
            return mf;
        }

        /// <summary>The sale's active change lines: cash change or change as customer credit.</summary>
        private static IEnumerable<Movimento_Financeiro> linhasTroco(Movimento movimento) => movimento.FinanceiroOnlyAtivos.Where(i => i.isTroco() || i.isGerarCredito());

        /// <summary>
        /// The cashier's choice, asked after the receipt window made the change line: the sale's
        /// change lines take its kind (customer credit for GERAR_CREDITO, else cash).
        /// </summary>
        private static void setTipoTroco(Movimento movimento, Movimento_Financeiro.TIPO tipoTroco)
        {
            foreach (var mf in linhasTroco(movimento))
                mf.Tipo = (tipoTroco == Movimento_Financeiro.TIPO.GERAR_CREDITO ? Movimento_Financeiro.TIPO.GERAR_CREDITO : Movimento_Financeiro.TIPO.TROCO).toStringDescription();
        }

        /// <summary>Refuses paying with customer credit beyond the customer's available credit.</summary>
        private static void isValidRecebCredito(Movimento movimento, decimal valor) =>
            Financeiro_ContaBLL.isValidRecebimentoCreditoValor(movimento, valor, false, string.Empty, new List<string>(), false);

        #endregion

        #region Efetivação

        /// <summary>
        /// Posts a sale: with payments the operation asks for (nothing left to receive), the
        /// change of what was received (none left when nothing is over), of the kind its payment
        /// saved it (when none was, as tipoTroco chose: customer credit for GERAR_CREDITO, else
        /// cash), its exchange unless an earlier posting of the sale posted it
        /// (efetivarGenerateTroca), the stock (verificarEstoque refuses missing stock), and the
        /// cash register with the receivables of each payment; marks it posted in the open cash
        /// session. A step that refuses it (no open cash, missing stock, ...) leaves the sale, its
        /// exchange and their lines as they were; the caller's transaction rolls the database back.
        /// </summary>
        public static Movimento efetivarSaida(Movimento movimento, Movimento_Financeiro.TIPO tipoTroco, bool verificarEstoque = true, bool validarAdministradora = true)
        {
            isValidEfetivar(movimento, tipoTroco, validarAdministradora);

            var financeiro = movimento.Financeiro.ToList();
            var restaurarEfetivacao = guardarEfetivacao(movimento, movimento.Troca);
            try { return gravarEfetivacaoSaida(movimento, tipoTroco, verificarEstoque); }
            catch
            {
                movimento.Financeiro = financeiro;
                restaurarEfetivacao();
                throw;
            }
        }

        /// <summary>
        /// The posted flags of the movements (those given) and of their lines' stock as they are
        /// now; the action returned puts them back, after a posting that a step refused.
        /// </summary>
        internal static Action guardarEfetivacao(params Movimento[] movimentos)
        {
            var flags = movimentos.Where(m => m != null).Select(m => (m, m.Efetivado, m.Desefetivado, m.EfetivadoEstoque, m.EfetivadoFinanceiro)).ToList();
            var itens = flags.SelectMany(m => m.m.Produtos).Select(i => (i, i.Efetivado_Estoque, i.Desefetivado_Estoque)).ToList();
            return () =>
            {
                flags.ForEach(m => (m.m.Efetivado, m.m.Desefetivado, m.m.EfetivadoEstoque, m.m.EfetivadoFinanceiro) = (m.Efetivado, m.Desefetivado, m.EfetivadoEstoque, m.EfetivadoFinanceiro));
                itens.ForEach(i => (i.i.Efetivado_Estoque, i.i.Desefetivado_Estoque) = (i.Efetivado_Estoque, i.Desefetivado_Estoque));
            };
        }

        /// <summary>The posting of a checked sale, as efetivarSaida describes it.</summary>
        private static Movimento gravarEfetivacaoSaida(Movimento movimento, Movimento_Financeiro.TIPO tipoTroco, bool verificarEstoque)
        {
            trocoAtual = tipoTroco;
            decimal troco = movimento.getTrocoValor();
            if (movimento.Operacao.Financeiro && troco.isZero())
                linhasTroco(movimento).ToList().ForEach(i => Movimento_FinanceiroBLL.delByLinha(movimento, i.Ide));
            else if (movimento.Operacao.Financeiro) createTroco(movimento, troco, true);

            var caixaMov = Login.get.CaixaMov.Ide.isNotEmpty() ? Login.get.CaixaMov : Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User);
            if (movimento.Operacao.Financeiro && caixaMov.Ide.isEmpty()) throw new ExceptionFP("Não tem caixa aberto!");
            // The sale's session first: its exchange takes it (efetivarGenerateTroca).
            if (caixaMov.Ide.isNotEmpty())
            {
                movimento.Caixa_MovIde = caixaMov.Ide;
                movimento.Caixa = caixaMov.CaixaObj;
            }
            if (movimento.Troca?.isEfetivado() != true || movimento.Troca.Desefetivado) efetivarGenerateTroca(movimento, tipoTroco);

            movimento.Efetivado = true;
            movimento.Desefetivado = false;
            movimento.Efetivado_Data = DateTime.Now;
            movimento.Funcionario_Efetivacao = Login.get.copyUser;
            movimento.setEffectProperties();
            save(movimento, true, false, true, verificarEstoque: false);

            if (movimento.Operacao.Estoque)
            {
                foreach (var item in movimento.ProdutosOnlyEntradaSaida.Where(i => !i.Efetivado_Estoque))
                    Estoque_AtualBLL.inventoryAdjustment(movimento, item, verificarEstoque, movimento.isSaida(), true);
                movimento.EfetivadoEstoque = true;
                movimento.EfetivadoEstoqueData = DateTime.Now;
            }

            if (movimento.Operacao.Financeiro)
            {
                gerarFinanceiro(movimento, caixaMov, Financeiro_Caixa.TIPO_MOVIMENTACAO.VENDA, false);
                // The customer's cashback credit, valid for the operation's months.
                if (movimento.CashBackGerado.isGreaterThanZero())
                    Financeiro_ContaBLL.save(new Financeiro_Conta().initializeFinanceiroContaFromMovimentoForCashBack(movimento, movimento.CashBackGerado,
                        DateTime.Now.Date.AddMonths(movimento.Operacao.ValidadeMesesCashback), PlanoConta1BLL.get(Financeiro_Conta.Plano_Conta__Padrao.Cashback.toInt())));
                movimento.EfetivadoFinanceiro = true;
                movimento.EfetivadoFinanceiroData = DateTime.Now;
            }
            SorteioBLL.genCupomSorteioByMovimento(movimento);

            updateEfetivar(movimento);
            return movimento;
        }

        public static Movimento efetivarSaidaTransaction(Movimento movimento, Movimento_Financeiro.TIPO tipoTroco, bool verificarEstoque = true, bool validarAdministradora = true)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                efetivarSaida(movimento, tipoTroco, verificarEstoque, validarAdministradora);
                DbHelper.instance.Commit();
                return movimento;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Posting asked by another terminal (the Android/web PDV) or the receipt window: the
        /// change is recorded first (as cash or credit; cash pays an exchange's excess back in
        /// cash), then the sale is posted and its table closed in one transaction.
        /// </summary>
        public static Movimento EfetivaSaidaPeloOutrosPdv(Movimento movimento, Movimento_Financeiro.TIPO tipoTroco, decimal troco, bool verificarEstoque, bool validarAdministradora, bool pixTroco = false)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                trocoAtual = pixTroco ? Movimento_Financeiro.TIPO.TROCO : tipoTroco;
                setTipoTroco(movimento, tipoTroco);
                if (troco.isGreaterThanZero() && !linhasTroco(movimento).Any())
                    createTroco(movimento, troco, true);
                efetivarSaida(movimento, tipoTroco == Movimento_Financeiro.TIPO.GERAR_CREDITO ? tipoTroco : Movimento_Financeiro.TIPO.DevolveDinheiroTrocaMaior, verificarEstoque, validarAdministradora);
                if (movimento.Movimento_Mesa.Ide.isNotEmpty()) Movimento_MesaBLL.fechar(movimento.Movimento_Mesa);
                DbHelper.instance.Commit();
                return movimento;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// The cash-register entry of the movement in the session (a cancellation entry when
        /// desefetivando) with the values of each payment, and the receivables its payments
        /// generate.
        /// </summary>
        private static void gerarFinanceiro(Movimento movimento, Financeiro_Caixa_Mov caixaMov, Financeiro_Caixa.TIPO_MOVIMENTACAO tipo, bool desefetivando, string fatura = "")
        {
            var fc = new Financeiro_Caixa();
            fc.Caixa_MovIde = caixaMov.Ide;
            fc.Filial.Codigo = movimento.Filial__Codigo;
            fc.Caixa__Codigo = caixaMov.Caixa;
            fc.Caixa__Ide = caixaMov.CaixaObj.Ide;
            fc.Usuario_Caixa = Login.get.copyUser;
            fc.Tipo_Movimentacao = tipo.toStringDescription();
            fc.Movimento__Ide = movimento.Ide;
            fc.Data = DateTime.Now;
            fc.Descricao = $"{(desefetivando ? "Cancelamento do movimento" : "Movimento")} {movimento.Sequencia}";

            decimal trocoOrCredito = movimento.getTrocoValor();
            // The card and Pix administrators' fee ranges, which their receivables' net value takes.
            if (!desefetivando) AdministradoraCartaoParcelaBLL.setParcelasForMovimentoFinanceiro(movimento.Financeiro);
            // Posting, the lines deleted in memory (the payment window's delAll) go too: the
            // generator saves their deletion.
            foreach (var mf in desefetivando ? movimento.FinanceiroOnlyAtivos : movimento.Financeiro)
            {
                if (desefetivando)
                    Financeiro_CaixaBLL.fillValoresCaixaByMovimentoFinanceiro(fc, mf, movimento, true);
                else
                    new GeradorMovimentoFinanceiroBLL().gerarFinanceiroConta(mf, movimento, fc, ref trocoOrCredito, fatura);
            }
            // An entry's payments are money paid out of the till; the cancellation entry takes
            // out what the posting's entry put in.
            if (desefetivando != movimento.isEntrada())
            {
                fc.Dinheiro = -fc.Dinheiro; fc.Cheque = -fc.Cheque; fc.Cartao = -fc.Cartao; fc.Cartao_Credito = -fc.Cartao_Credito; fc.Cartao_Debito = -fc.Cartao_Debito;
                fc.CartaoVoucher = -fc.CartaoVoucher; fc.Parcelamento_Boleto = -fc.Parcelamento_Boleto; fc.Parcelamento_Carne = -fc.Parcelamento_Carne;
                fc.Parcelamento_Carteira = -fc.Parcelamento_Carteira; fc.Outros = -fc.Outros; fc.Pix = -fc.Pix; fc.ContaBancaria = -fc.ContaBancaria;
            }
            Financeiro_CaixaBLL.setMovCaixa(fc);
        }

        /// <summary>
        /// Posts an entry (purchase and other entries): the stock of its items (costs updated:
        /// ignorarDescontoCusto, ICMS difal/antecipation added when asked) and the payables of
        /// its payments (with the invoice number as fatura), its cash in the register session it
        /// names (Caixa_MovIde, set by the payment window from the register chosen), else in the
        /// user's. A step that refuses it leaves the entry and its lines as they were and nothing
        /// written (in a transaction of its own when the caller has none open).
        /// </summary>
        public static Movimento efetivarEntrada(Movimento movimento, bool ignorarDescontoCusto = false, bool adicionarDifalAntecipacaoIcmsCusto = false, Entrada_Config config = null, string fatura = "", bool atualizaCustosOutrasOperacoes = false)
        {
            if (movimento.isEfetivado() && !movimento.Desefetivado) throw new ExceptionFP("Movimento já efetivado.");

            var restaurarEfetivacao = guardarEfetivacao(movimento);
            bool propria = DbHelper.instance.isNotActive;
            try
            {
                if (propria) DbHelper.instance.BeginTransaction();
                gravarEfetivacaoEntrada(movimento, ignorarDescontoCusto, adicionarDifalAntecipacaoIcmsCusto, config, fatura, atualizaCustosOutrasOperacoes);
                if (propria) DbHelper.instance.Commit();
                return movimento;
            }
            catch
            {
                if (propria) DbHelper.instance.Rollback();
                restaurarEfetivacao();
                throw;
            }
        }

        /// <summary>The posting of an entry, as efetivarEntrada describes it.</summary>
        private static void gravarEfetivacaoEntrada(Movimento movimento, bool ignorarDescontoCusto, bool adicionarDifalAntecipacaoIcmsCusto, Entrada_Config config, string fatura, bool atualizaCustosOutrasOperacoes)
        {
            bool desefetivado = movimento.Desefetivado;
            movimento.Efetivado = true;
            movimento.Desefetivado = false;
            movimento.Efetivado_Data = DateTime.Now;
            movimento.Funcionario_Efetivacao = Login.get.copyUser;
            movimento.setEffectProperties();

            if (movimento.Operacao.Estoque)
            {
                // The costs are worked out from the products' prices, which a line read back carries none of (as the reversal loads them).
                foreach (var item in movimento.ProdutosOnlyEntradaSaida) Movimento_ProdutoBLL.carregaObjsProdutos(item.Produto);
                // Lines already in (an entry loan's purchase: the goods came with the loan) take only the purchase's costs.
                foreach (var item in movimento.ProdutosOnlyEntradaSaida.Where(i => i.Efetivado_Estoque && i.Produto.Controlar_Estoque && movimento.Operacao.isCompra()))
                    ProdutoPrecoBLL.atualizaCustoAndCustoMedioEntradas(item, ignorarDescontoCusto, adicionarDifalAntecipacaoIcmsCusto, config);
                foreach (var item in movimento.ProdutosOnlyEntradaSaida.Where(i => !i.Efetivado_Estoque))
                    Estoque_AtualBLL.inventoryAdjustment(movimento, item, false, false, true, false, false, true, ignorarDescontoCusto, adicionarDifalAntecipacaoIcmsCusto, config, false, atualizaCustosOutrasOperacoes);
                movimento.EfetivadoEstoque = true;
                movimento.EfetivadoEstoqueData = DateTime.Now;
            }

            if (movimento.Operacao.Financeiro && movimento.FinanceiroOnlyAtivos.Any())
            {
                var caixaMov = movimento.Caixa_MovIde.isNotEmpty() ? Financeiro_Caixa_MovBLL.get(movimento.Caixa_MovIde) : new Financeiro_Caixa_Mov();
                // A session closed since (a reversed entry posted again): the register's open one.
                if (caixaMov.isFechado()) caixaMov = Financeiro_Caixa_MovBLL.getCaixaMovAbertoByCaixa(movimento.Caixa.Codigo, movimento.Filial.Codigo, FiltrarCaixa.Filial);
                if (caixaMov.Ide.isEmpty()) caixaMov = Login.get.CaixaMov.Ide.isNotEmpty() ? Login.get.CaixaMov : Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User);
                // Kept for the reversal, which puts the cash back into this session (as efetivarSaida keeps it).
                movimento.Caixa_MovIde = caixaMov.Ide;
                gerarFinanceiro(movimento, caixaMov, Financeiro_Caixa.TIPO_MOVIMENTACAO.COMPRA, false, fatura);
                movimento.EfetivadoFinanceiro = true;
                movimento.EfetivadoFinanceiroData = DateTime.Now;
            }
            updateEfetivar(movimento);
            // updateEfetivar writes no Desefetivado: a reversed entry posted again is no longer reversed.
            if (desefetivado) updateDesefetivar(movimento);
        }

        /// <summary>The reversal's refusals: not posted or already reversed, received receivables, the screen's permission.</summary>
        private static void validDesefetivar(Movimento movimento, Tela tela)
        {
            if (!movimento.isEfetivado() || movimento.Desefetivado) throw new ExceptionFP("O movimento não está efetivado.");
            isValidDesefetivar(movimento);
            if (tela != null && tela.Codigo.isNotZero())
                PermissionValidatorBLL.valPermissao(tela, TipoPermissionEnumerator.Permitir);
        }

        /// <summary>
        /// Reverses a posted movement: the stock back (an exit returns it, an entry takes it out),
        /// the cash register by a cancellation entry, the receivables/payables deleted (with the
        /// bank lines of its bank payments), and the movement marked reversed by the employee
        /// (permission of the screen given).
        /// </summary>
        private static Movimento desefetivar(Movimento movimento, Tela tela, bool saida)
        {
            validDesefetivar(movimento, tela);

            var caixaMov = getCaixaMovDesefetivar(movimento);

            if (movimento.Operacao.Estoque)
                foreach (var item in movimento.ProdutosOnlyEntradaSaida.Where(i => i.Efetivado_Estoque && !i.Desefetivado_Estoque))
                {
                    // A purchase's reversal works out the average cost again, from the product's prices.
                    if (movimento.Operacao.isCompra()) item.Produto.Precos = ProdutoPrecoBLL.list(item.Produto.Ide);
                    Estoque_AtualBLL.inventoryAdjustment(movimento, item, false, !saida, false);
                }

            // A receipt's document (its card/Pix receivables point at it) put nothing in the till: its reversal only frees them.
            bool doRecebimento = Financeiro_ContaBLL.isMovimentoGeradoPorRecebimento(movimento.Ide);
            if (caixaMov != null && !doRecebimento)
            {
                gerarFinanceiro(movimento, caixaMov, Financeiro_Caixa.TIPO_MOVIMENTACAO.CANCELAMENTO, true);
                // The bank lines its bank payments saved go with them, as a reversed receipt's do; a
                // statement line an account was matched to is the bank's own record and stays.
                foreach (var conta in Financeiro_ContaBLL.listByMovimentoOrigem(movimento.Ide).Where(i => (i.isContaBancaria() || i.isQuitadoContaBancaria()) && !Financeiro_Conta.TELA_LINK.Conta_Corrente.ToString().Equals(i.Tela_Destino)))
                    ContaBancariaMovBLL.delListContaBancariaMovByIdeFinanceiroConta(conta.Ide);
                Financeiro_ContaBLL.delByMovimento(movimento.Ide);
            }
            if (doRecebimento) Financeiro_ContaBLL.resetMovimentoGeradoPorRecebimento__Ide(movimento.Ide);
            // A sale's raffle coupons and its customer's ordered items go with it.
            if (saida) { SorteioBLL.cancelaCupons(movimento); MovimentoProdutoEncomendaBLL.cancelarAllEncomendas(movimento); }

            movimento.Desefetivado = true;
            movimento.Desefetivado_Data = DateTime.Now;
            movimento.Funcionario_Desefetivacao = Login.get.copyUser;
            movimento.setDefectProperties();
            updateDesefetivar(movimento);
            return movimento;
        }

        /// <summary>
        /// The session the cash goes back into, found before anything changes: its own, else (closed
        /// since) the register's open one, as the posting takes it, else the user's. With none open the
        /// reversal is refused, as the posting is: else it put the stock back and deleted the payables
        /// with the cash refunded nowhere.
        /// </summary>
        internal static Financeiro_Caixa_Mov getCaixaMovDesefetivar(Movimento movimento)
        {
            var caixaMov = movimento.Operacao.Financeiro && movimento.Caixa_MovIde.isNotEmpty() ? Financeiro_Caixa_MovBLL.get(movimento.Caixa_MovIde) : null;
            if (caixaMov?.isFechado() == true) caixaMov = Financeiro_Caixa_MovBLL.getCaixaMovAbertoByCaixa(movimento.Caixa.Codigo, movimento.Filial.Codigo, FiltrarCaixa.Filial);
            if (caixaMov?.Ide.isEmpty() == true) caixaMov = Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User);
            if (caixaMov?.Ide.isEmpty() == true) throw new ExceptionFP("Não tem caixa aberto!");
            return caixaMov;
        }

        public static Movimento desefetivarSaida(Movimento movimento, Tela tela) => desefetivar(movimento, tela, true);

        /// <summary>Reverses a sale as the sales screen does (same as desefetivarSaida).</summary>
        public static Movimento desefetivarSaidaMovimento(Movimento movimento, Tela tela) => desefetivar(movimento, tela, true);

        /// <summary>
        /// Reverses a sale in one transaction; an iFood order waiting for its cancellation is
        /// marked to be cancelled there (pendenteCancelarIfood), another delivery order is
        /// cancelled (its courier's run closed when it was the last open), and with
        /// isGerarEntradas the TEF payments are cancelled too.
        /// </summary>
        public static Movimento desefetivarSaidaTransaction(Movimento movimento, Tela tela, bool pendenteCancelarIfood = false, bool isGerarEntradas = false)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                desefetivar(movimento, tela, true);
                if (isGerarEntradas)
                    foreach (var mf in movimento.FinanceiroOnlyAtivos.Where(i => i.Movimento_TEF.Ide.isNotEmpty()))
                        MovimentoTEFBLL.delByMovimentoFinanceiro(mf.Ide);
                if (pendenteCancelarIfood && (movimento.isIfood() || movimento.isDeliveryIfood()))
                    Movimento_Delivery_StatusBLL.genNewDeliveryStatus(movimento.Ide, Movimento_Delivery_Status.DELIVERY_STATUS.CANCELADO, true);
                else if (movimento.isDelivery()) DeliveryBLL.cancelaDeliverySemCancelarTaxa(movimento, pendenteCancelarIfood);
                DbHelper.instance.Commit();
                return movimento;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static Movimento desefetivarEntrada(Movimento movimento) => desefetivar(movimento, null, false);

        public static Movimento desefetivarEntradaTransaction(Movimento movimento)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                desefetivarEntrada(movimento);
                DbHelper.instance.Commit();
                return movimento;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Gives each boleto receivable of the movement its "nosso número" (the next of its
        /// carteira's sequence, which moves on, and the receivable is written) when salvar; else
        /// only reads the next number.
        /// </summary>
        public static void gerarNossoNumeroBoletos(Movimento movimento, bool salvar = true)
        {
            foreach (var boleto in Financeiro_ContaBLL.listBoletasByMovimento(movimento.Ide).Where(i => i.Nosso_Numero.isEmpty() && i.Conta_Corrente_Carteira__Ide.isNotEmpty()))
            {
                if (salvar) Financeiro_ContaBLL.gerarNossoNumero(boleto);
                else boleto.Nosso_Numero = ContaBancariaCarteiraBLL.lastNossoNumero(boleto.Conta_Corrente_Carteira__Ide);
            }
        }

        #endregion
    }
}
