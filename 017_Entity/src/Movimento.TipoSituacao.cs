/*
 * Adds computed totals, fiscal-document setup and boolean predicates to Movimento. The totals
 * combine this movement's active financial entries with those of the linked Troca movement, read
 * through null-conditional access so that a missing Troca counts as zero. Assigning
 * setTipo_NFe_Emissao fills the header of the matching fiscal document (NFe, NFCe, MDFe, CFe or
 * NFSe) from Filial and Ide, so those must be set before the assignment. Most predicates compare
 * the string Tipo, Tipo_Operacao or Operacao.Tipo, or the integer status fields, against enum
 * values converted with toStringDescription() or toInt().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace Entity
{
    public partial class Movimento : ICloneable
    {
        #region [ SOMAS ]
        /// <summary>
        /// Computes the exchange credit. It starts from the Troca's credit-generating entries minus
        /// this movement's CREDITO_DE_TROCA entries. When the Troca total is not above this total,
        /// it also adds this movement's own credit-generating and CREDITO_DE_DEVOLUCAO entries.
        /// Example: Troca credit entries 50 and own CREDITO_DE_TROCA 20 give 30 when the Troca
        /// total is 150 and this total is 100. With own credit-generating 10 and devolução 5 and
        /// the totals reversed, the result is 50 - 20 + 10 + 5 = 45.
        /// </summary>
        public decimal getTotalTrocoEmCredito()
        {
            // A null Troca counts as total 0, so with a non-negative Total_Final it falls to the
            // else branch.
            if ((Troca?.Total_Final ?? 0) > Total_Final)
            {
                return (Troca?.FinanceiroOnlyAtivos.Where(i => i.isGerarCredito()).Sum(i => i.Valor) ?? 0) - FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals(Financeiro_Conta.TIPO.CREDITO_DE_TROCA.toStringDescription())).Sum(i => i.Valor);
            }
            else
            {
                return (Troca?.FinanceiroOnlyAtivos.Where(i => i.isGerarCredito()).Sum(i => i.Valor) ?? 0) - FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals(Financeiro_Conta.TIPO.CREDITO_DE_TROCA.toStringDescription())).Sum(i => i.Valor)
                    + FinanceiroOnlyAtivos.Where(i => i.isGerarCredito()).Sum(i => i.Valor)
                    + FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals(Financeiro_Conta.TIPO.CREDITO_DE_DEVOLUCAO.toStringDescription())).Sum(i => i.Valor);
            }        
            
        }

        /// <summary>
        /// A customer-credit payment does not lower the remaining amount. With 100 remaining,
        /// paying 30 by another method gives 70, while paying 30 with customer credit leaves 100.
        /// </summary>
        public decimal getValorRestanteVendaPreRecebimento(FormaPagamento forma, decimal valorAPagar)
        {
            return forma.isNotCreditoCliente() ? getValorRestanteVenda - valorAPagar : getValorRestanteVenda;
        }

        /// <summary>
        /// When the Troca total exceeds the sale, the surplus is added and this movement's
        /// credit-generating entries are subtracted. Example: Recebido_Total 0, Troca 150, sale 100
        /// and credit entries 50 give 0 - 50 + 50 = 0. Otherwise the result is just Recebido_Total.
        /// </summary>
        public decimal getTotalRecebidoWithTroca
        {
            get
            {
                var creditoConta = 0.00M;
                if (getTroca__Total_Final > Total_Final)
                    if (FinanceiroOnlyAtivos.Any(i => i.isGerarCredito()))
                        creditoConta = -FinanceiroOnlyAtivos.Where(i => i.isGerarCredito()).Select(i => i.Valor).ToList().Sum();
                return Recebido_Total + creditoConta + (getTroca__Total_Final > Total_Final ? getTroca__Total_Final - Total_Final : 0.00M);
            }
        }

        public decimal getTotalRecebidoDinheiro
        {
            get
            {
                // Sums the active entries whose Tipo is the one-character string "D". With no such
                // entry the result is 0.
                return FinanceiroOnlyAtivos.Where(m => m.Tipo.Equals('D'.ToString())).Sum(m => (decimal?)m.Valor).GetValueOrDefault(0);
            }
        }

        /// <summary>
        /// Adds the Troca total to what was received. Example: Recebido_Total 80 and Troca 20 give
        /// 100, plus any credit-generating entries when Tipo is "E".
        /// </summary>
        public decimal getTotalPago
        {
            get
            {
                var creditoConta = 0.00M;
                if (Tipo.Equals("E"))
                    creditoConta = FinanceiroOnlyAtivos.Where(i => i.isGerarCredito()).Sum(i => i.Valor); //Para compra o credito na conta não é recebimento e sim credito
                return Recebido_Total + getTroca__Total_Final + creditoConta;
            }
        }
        /// <summary>
        /// The product tax sums skip items whose Produto is a service, while the service sums read
        /// ServicosOnlyEntradaSaida instead, so one item is not counted on both sides.
        /// </summary>
        public decimal getTotalPisProdutosNfe()
        {
            return ProdutosForNFe.Where(i => i.Produto.isNotServico()).Sum(i => i.Valor_PIS);
        }

        public decimal getTotalCofinsProdutosNfe()
        {
            return ProdutosForNFe.Where(i => i.Produto.isNotServico()).Sum(i => i.Valor_COFINS);
        }

        public decimal getTotalPisServicosNfe()
        {
            return ServicosOnlyEntradaSaida.Sum(i => i.Valor_PIS);
        }

        public decimal getTotalCofinsServicosNfe()
        {
            return ServicosOnlyEntradaSaida.Sum(i => i.Valor_COFINS);
        }


        /// <summary>
        /// isDeliverySemCpf() is evaluated for each item and passed to that item's own calculation
        /// of its other charges.
        /// </summary>
        public decimal getTotalOutrosProdutosNfe()
        {
            return ProdutosForNFe.Where(i => i.Produto.isNotServico()).Sum(i => i.getValorOutroNfe(isDeliverySemCpf()));
        }

        public decimal getTotalOutrosServicosNfe()
        {
            return ServicosOnlyEntradaSaida.Sum(i => i.getValorOutroIssNfe(isDeliverySemCpf()));
        }
        /// <summary>
        /// Combined other charges of products and services, both computed with the same delivery
        /// flag.
        /// </summary>
        public decimal getTotalOutrosNfe()
        {
            return getTotalOutrosProdutosNfe() + getTotalOutrosServicosNfe();
        }

    /// <summary>
    /// Unlike the other product sums, this one does not filter out service items from
    /// ProdutosForNFe.
    /// </summary>
    public decimal getTotalIcmsDesonProdutosNfe
    {
        get
        {
            return ProdutosForNFe.Sum(i => i.vICMSDeson);
        }
    }
    
        #endregion

        #region [ MODELO ]

        /// <summary>
        /// The getter returns the stored model. The setter fills a document header only when that
        /// document's identifier is still empty, so an already identified document keeps its
        /// fields. The value is stored even for a model that no branch handles.
        /// </summary>
        public Movimento_NFe.MODELO setTipo_NFe_Emissao
        {
            get {
                return tipo_NFe_Emissao;
            }
            set
            {
                if (value.Equals(Movimento_NFe.MODELO.NFe))
                {
                    // For NFe, Tipo_Emissao is forced to 1. The other models only raise values of
                    // 1 or lower.
                    if (NFe_Identificador.Equals(Guid.Empty))
                    {
                        NFe.Movimento__Ide = Ide;
                        NFe.Tipo_Emissao = 1;
                        NFe.Serie = Filial.NFe_Serie;
                        NFe.Tipo_Ambiente = Filial.NFe_Ambiente;
                        NFe.Data_Emissao = DateTime.Now;
                        NFe.Modelo = Filial.NFe_Modelo;
                        // Entry document when the movement is an entrada, or when it is an
                        // adjustment or complement whose Operacao is an entrada. Everything else
                        // is a saída.
                        NFe.Tipo_Documento = (isEntrada() || (isNFeAjusteOuComplementarEntradaSaida() && Operacao.isEntrada())) ?
                                                        Movimento_NFe.TIPO_DOCUMENTO.ENTRADA.toInt() :
                                                        Movimento_NFe.TIPO_DOCUMENTO.SAIDA.toInt();

                        // Order matters: both devolução checks come first, then complementar, then
                        // ajuste, and only if none matches is the purpose Normal.
                        if (isTipoOperacaoDevolucaoFornecedor())
                            NFe.Finalidade = Movimento_NFe.FINALIDADE.Devolucao.toInt();
                        else if (isTipoOperacaoDevolucaoCliente())
                            NFe.Finalidade = Movimento_NFe.FINALIDADE.Devolucao.toInt();
                        else if (isTipoOperacaoNFeComplementarEntrada() || isTipoOperacaoNFeComplementarSaida())
                            NFe.Finalidade = Movimento_NFe.FINALIDADE.Complementar.toInt();
                        else if (isTipoOperacaoNFeAjusteEntrada() || isTipoOperacaoNFeAjusteSaida())
                            NFe.Finalidade = Movimento_NFe.FINALIDADE.Ajuste.toInt();
                        else
                            NFe.Finalidade = Movimento_NFe.FINALIDADE.Normal.toInt();
                    }
                }
                else if (value == Movimento_NFe.MODELO.NFCe)
                {
                    if (NFCe_Identificador.Equals(Guid.Empty))
                    {
                        NFCe.Movimento__Ide = Ide;

                        // Values of 1 or lower become 1, and higher values stay as they are. For
                        // example, 0 becomes 1 and 9 stays 9.
                        if (NFCe.Tipo_Emissao <= 1)
                            NFCe.Tipo_Emissao = 1;

                        NFCe.Serie = Filial.NFCe_Serie;
                        NFCe.Tipo_Ambiente = Filial.NFCe_Ambiente;
                        NFCe.Data_Emissao = DateTime.Now;
                        NFCe.Tipo_Documento = 1; //SAIDA
                        NFCe.Modelo = Filial.NFCe_Modelo;
                        NFCe.Finalidade = Movimento_NFe.FINALIDADE.Normal.toInt();
                    }
                }
                else if (value == Movimento_NFe.MODELO.MDFE)
                {

                    if (MDFeIdentificador.Equals(Guid.Empty))
                    {
                        MDFe.Movimento__Ide = Ide;

                        if (MDFe.Tipo_Emissao <= 1)
                            MDFe.Tipo_Emissao = 1;

                        MDFe.Serie = Filial.MDFe_Serie;
                        MDFe.Tipo_Ambiente = Filial.MDFe_Ambiente;
                        MDFe.Data_Emissao = DateTime.Now;
                        MDFe.Tipo_Documento = 1; //SAIDA
                        MDFe.Modelo = Filial.MDFe_Modelo;
                        MDFe.Finalidade = Movimento_NFe.FINALIDADE.Normal.toInt();
                    }
                }
                else if (value == Movimento_NFe.MODELO.CFe)
                {
                    // CFe takes no series or environment from Filial, and its Modelo comes from
                    // the enum rather than from Filial.
                    if (CFeIdentificador.Equals(Guid.Empty))
                    {
                        CFe.Movimento__Ide = Ide;
                        if (CFe.Tipo_Emissao <= 1)
                            CFe.Tipo_Emissao = 1;
                        CFe.Data_Emissao = DateTime.Now;
                        CFe.Modelo = Movimento_NFe.MODELO.CFe.toInt();
                        CFe.Tipo_Documento = 1; //SAIDA
                        CFe.Finalidade = Movimento_NFe.FINALIDADE.Normal.toInt();
                    }
                }
                else if (value.Equals(Movimento_NFe.MODELO.NFSe))
                {
                    // NFSe checks its identifier with isEmpty() instead of comparing with
                    // Guid.Empty, and like CFe it uses the enum for Modelo.
                    if (NFSeIdentificador.isEmpty())
                    {
                        NFSe.Movimento__Ide = Ide;
                        if (NFSe.Tipo_Emissao <= 1)
                            NFSe.Tipo_Emissao = 1;
                        NFSe.Data_Emissao = DateTime.Now;
                        NFSe.Modelo = Movimento_NFe.MODELO.NFSe.toInt();
                        NFSe.Tipo_Documento = 1; //SAIDA
                        NFSe.Finalidade = Movimento_NFe.FINALIDADE.Normal.toInt();
                    }
                }
                // Runs after whichever branch applied, including when the header was left
                // untouched.
                tipo_NFe_Emissao=value;
            }
        }
        #endregion

        #region [ LIBERADOR ]

        public bool Liberou_Desc { get; set; }

        public Funcionario Usuario_Liberou_Desc { get; set; }
        
        public DateTime Data_Liberou_Desc { get; set; }

        public bool Liberou_Saida { get; set; }

        public Funcionario Liberou_User { get; set; }

        #endregion

        #region [ MODO RECEBIMENTO ]


        public bool ModoRecebimento { get; set; }

        #endregion

        #region [ MODO TROCA ]

        public bool ModoTroca { get; set; }

        /// <summary>
        /// Builds a new list on each access, so changes to the result do not change Produtos.
        /// </summary>
        public List<Movimento_Produto> ConferenciaProdutoOnlyNaoCancelado =>
            Produtos.Where(i => i.isNotCancelado()).ToList();

        public bool isNotModoTroca() => !ModoTroca;
        
        #endregion

        #region [ TIPO MOVIMENTO ]

        /// <summary>
        /// Exact match of Tipo against the SAIDA and ENTRADA descriptions only. Adjustment and
        /// complement types return false.
        /// </summary>
        public bool isEntradaSaida()
        {
            return new List<string>
            {
                TIPO_MOVIMENTO.SAIDA.toStringDescription(),
                TIPO_MOVIMENTO.ENTRADA.toStringDescription()
            }.Contains(Tipo);
        }

        /// <summary>
        /// Same check as isEntradaSaida, extended with both adjustment or complement types.
        /// </summary>
        public bool isEntradaSaidaAjusteComplementar()
        {
            return new List<string>
            {
                TIPO_MOVIMENTO.SAIDA.toStringDescription(),
                TIPO_MOVIMENTO.ENTRADA.toStringDescription(),
                TIPO_MOVIMENTO.AjusteOuComplementarEntrada.toStringDescription(),
                TIPO_MOVIMENTO.AjusteOuComplementarSaida.toStringDescription()
            }.Contains(Tipo);
        }

        /// <summary>
        /// Entradas
        /// </summary>
        public bool isEntrada() => Tipo.Equals(Entity.Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription());

        /// <summary>
        /// Qualquer tipo diferente de entrada(inclusive ajuste entrada)
        /// </summary>
        public bool isNotEntrada() => !isEntrada();


        /// <summary>
        /// Saidas
        /// </summary>
        public bool isSaida() => Tipo.Equals(TIPO_MOVIMENTO.SAIDA.toStringDescription());

        /// <summary>
        ///  Qualquer tipo diferente de saida(inclusive ajuste saida) 
        /// </summary>
        public bool isNotSaida() => !Tipo.Equals(TIPO_MOVIMENTO.SAIDA.toStringDescription());

        public bool isProducao() => Tipo.Equals(TIPO_MOVIMENTO.Producao.toStringDescription());

        public bool isIndustria() => Tipo.Equals(TIPO_MOVIMENTO.INDUSTRIA.toStringDescription());
        public bool isTransferencia() => Tipo.Equals(TIPO_MOVIMENTO.TRANSFERENCIA.toStringDescription())
        ;
        public bool isNotTransferencia() => !isTransferencia();
        public bool isContagem() => Tipo.Equals(TIPO_MOVIMENTO.CONTAGEM.toStringDescription());
        

        #endregion

        #region [ TIPO OPERACAO ]

        /// <summary>
        /// These checks read the movement's own Tipo_Operacao string. The predicates under the
        /// second TIPO OPERACAO region read Operacao.Tipo instead, and the two can differ.
        /// </summary>
        public bool isTipoOperacaoDevolucaoFornecedor()
            => Tipo_Operacao.Equals(Operacao.TIPO.DEVOLUCAO_FORNECEDOR.toStringDescription());

        public bool isTipoOperacaoDevolucaoCliente()
            => Tipo_Operacao.Equals(Operacao.TIPO.DEVOLUCAO_CLIENTE.toStringDescription());

        public bool isTipoOperacaoNFeComplementarEntrada()
            => Tipo_Operacao.Equals(Operacao.TIPO.ComplementarEntrada.toStringDescription());

        public bool isNotTipoOperacaoNFeComplementarEntrada()
            => !isTipoOperacaoNFeComplementarEntrada();

        public bool isTipoOperacaoNFeComplementarSaida()
            => Tipo_Operacao.Equals(Operacao.TIPO.ComplementarSaida.toStringDescription());

        public bool isNotTipoOperacaoNFeComplementarSaida()
            => !isTipoOperacaoNFeComplementarSaida();

        public bool isTipoOperacaoNFeAjusteEntrada()
            => Tipo_Operacao.Equals(Operacao.TIPO.NFeAjusteEntrada.toStringDescription());

        public bool isNotTipoOperacaoNFeAjusteEntrada()
            => !isTipoOperacaoNFeAjusteEntrada();

        public bool isTipoOperacaoNFeAjusteSaida()
            => Tipo_Operacao.Equals(Operacao.TIPO.NFeAjusteSaida.toStringDescription());

        public bool isNotTipoOperacaoNFeAjusteSaida()
            => !isTipoOperacaoNFeAjusteSaida();

        #endregion

        #region [ NFe AJUSTE E COMPLEMENTAR ]
        public bool isAjusteOuComplementarSaida()
            => Tipo.Equals(TIPO_MOVIMENTO.AjusteOuComplementarSaida.toStringDescription());

        public bool isAjusteOuComplementarEntrada()
            => Tipo.Equals(TIPO_MOVIMENTO.AjusteOuComplementarEntrada.toStringDescription());

        public bool isNotAjusteOuComplementarEntrada() => !isAjusteOuComplementarEntrada();
        public bool isNotAjusteOuComplementarSaida() => !isAjusteOuComplementarSaida();

        public bool isNFeAjusteOuComplementarEntradaSaida()
            => isAjusteOuComplementarEntrada() || isAjusteOuComplementarSaida();

        public bool isNotNFeAjusteOuComplementarEntradaSaida()
            => !isNFeAjusteOuComplementarEntradaSaida();


        public bool isSaidaOuAjusteComplementarSaida()
            => Tipo.Equals(TIPO_MOVIMENTO.SAIDA.toStringDescription()) ||
                        Tipo.Equals(TIPO_MOVIMENTO.AjusteOuComplementarSaida.toStringDescription());

        public bool isEntradaOuAjusteComplementarEntrada()
            => Tipo.Equals(TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ||
                        Tipo.Equals(TIPO_MOVIMENTO.AjusteOuComplementarEntrada.toStringDescription());

        #endregion

        #region [ TIPO OPERACAO ]

        /// <summary>
        /// Reads Tipo from the Operacao object, so Operacao must not be null.
        /// </summary>
        public bool isDevolucaoFornecedor()
            => Operacao.Tipo.Equals(Operacao.TIPO.DEVOLUCAO_FORNECEDOR.toStringDescription());

        public bool isDevolucaoCliente()
            => Operacao.Tipo.Equals(Operacao.TIPO.DEVOLUCAO_CLIENTE.toStringDescription());

        public bool isOutrasSaidas()
            => Operacao.Tipo.Equals(Operacao.TIPO.OUTRAS_SAIDAS.toStringDescription());

        public bool isOutrasEntradas()
            => Operacao.Tipo.Equals(Operacao.TIPO.OUTRAS_ENTRADAS.toStringDescription());

        #endregion

        #region [ STATUS ]

        /// <summary>
        /// True when Status equals the integer value of Registro.Status.FINALIZADO.
        /// </summary>
        public bool isSincronizado() => Status.Equals(Registro.Status.FINALIZADO.toInt());

        #endregion

        #region [ LIBERAR MOVIMENTO ]

        public bool isLiberado()
        {
            return Liberar_Movimento.Equals(LIBERAR_MOVIMENTO.LIBERADO.toInt());
        }

        public bool isNotLiberado()
        {
            return !isLiberado();
        }

        public bool Items_Carregados { get; set; }

        #endregion

        #region [ NFe ]

        /// <summary>
        /// A Data_Saida earlier than the emission date is replaced by the current time. A default
        /// (unset) Data_Saida or one not before emission is returned unchanged.
        /// </summary>
        public DateTime getData_SaidaForNFe(DateTime emissao)
        {
            return Data_Saida < emissao && Data_Saida.isNotDefaultDate() ? System.DateTime.Now : Data_Saida;
        }

        #endregion
        #region [ DELIVERY ]

        /// <summary>
        /// Day, month and 24-hour time, without the year.
        /// </summary>
        public string getDataForDelivery
        {
            get => Data.ToString("dd/MM HH:mm");
        }

        #endregion
        #region [ EFETIVACAO ]

        /// <summary>
        /// Throws when the movement counts as efetivado and otherwise returns false, so it works as
        /// a guard inside conditions.
        /// </summary>
        public bool isEfetivadoThrow()
        {
            if (isEfetivado())
                throw new ExceptionFP(MOVIMENTO_EFETIVADO);
            return false;
        }

        public bool isEfetivadoFinanceiroThrow()
        {
            if (isEfetivadoFinanceiro())
                throw new ExceptionFP(MOVIMENTO_EFETIVADO);
            return false;
        }

        /// <summary>
        /// Stock efetivação counts here, but not in isEfetivadoFinanceiro. An exchange-only
        /// movement whose Troca is efetivado counts in both.
        /// </summary>
        public bool isEfetivado() => Efetivado || EfetivadoEstoque || EfetivadoFinanceiro || isOnlyTrocaAndEfetivado();

        public bool isEfetivadoFinanceiro() => Efetivado || EfetivadoFinanceiro || isOnlyTrocaAndEfetivado();

        public bool isNotEfetivadoFinanceiro() => !isEfetivadoFinanceiro();

        public bool isEfetivadoEstoque() => Efetivado || EfetivadoEstoque;

        public bool isNotEfetivadoEstoque() => !isEfetivadoEstoque();
        public bool isNotEfetivado() => !isEfetivado();

        #endregion
        #region [ EDITAR ]
        /// <summary>
        /// Grouped as (Operacao.Estoque &amp;&amp; EfetivadoEstoque) || Efetivado ||
        /// Movimento_OS.Fechada, so a stock efetivação blocks edits only when the operation moves
        /// stock.
        /// </summary>
        public bool isNotEditable
        {
            get {
                return (Operacao.Estoque && EfetivadoEstoque || Efetivado) || Movimento_OS.Fechada;
            }
        }

        /// <summary>
        /// True if this movement or its Troca has entrada/saída products. A null Troca contributes
        /// false.
        /// </summary>
        public bool hasItemMovimentoOrTroca() => ProdutosOnlyEntradaSaida.Any() || Troca?.ProdutosOnlyEntradaSaida.Any() == true;

        public bool hasNotItemMovimentoOrTroca() => !hasItemMovimentoOrTroca();

        /// <summary>
        /// True only for stock-moving operations set to reduce stock on save while the movement is
        /// still editable.
        /// </summary>
        public bool isBaixaEstoqueAoGravar() => Operacao.Estoque &&
        Operacao.Tipo_Baixa_Estoque.Equals(Operacao.TIPO_BAIXA_ESTOQUE.AO_GRAVAR.toInt())
                && !isNotEditable;
        #endregion

        #region [ TROCA ]

        /// <summary>
        /// Retorna a excessão caso esteja em modo troca.
        /// </summary>

        public bool isValidModoTroca()
        {
            // Otherwise returns false, so callers can use it as a guard.
            if (ModoTroca)
                throw new ExceptionFP("Modo troca ativado, não é permitido executar essa função.");
            return false;
        }

        /// <summary>
        /// False only for an exchange-only movement: zero Total_Final, a Troca__Ide set and a
        /// loaded Troca with products. A null Troca makes the inner test false and the method true.
        /// </summary>
        public bool isNotOnlyTroca() =>
                !(Total_Final.isZero() && Troca__Ide.isNotEmpty() && (Troca?.ProdutosOnlyEntradaSaida.isNotEmpty() ?? false));

        /// <summary>
        /// False whenever hasMovimentoWithTroca is false. Its negation, isTrocaValorMenorVenda, is
        /// therefore true with no exchange and when the totals are equal.
        /// </summary>
        public bool isTrocaValorMaiorVenda() => hasMovimentoWithTroca() ? (Troca?.Total_Final ?? 0) > Total_Final : false;

        public bool isTrocaValorMenorVenda() => !isTrocaValorMaiorVenda();

        /// <summary>
        /// Requires products on both sides, a Troca__Ide, and a loaded Troca.
        /// </summary>
        public bool hasMovimentoWithTroca() => ProdutosOnlyEntradaSaida.Any() && Troca__Ide.isNotEmpty() && Troca?.ProdutosOnlyEntradaSaida.Any() == true;

        /// <summary>
        /// Needs own products and an empty Troca__Ide. A null Troca passes through ?? true, while a
        /// loaded Troca must have products.
        /// </summary>
        public bool hasNotTroca() => ProdutosOnlyEntradaSaida.Any() && Troca__Ide.isEmpty() && (Troca?.ProdutosOnlyEntradaSaida.Any() ?? true);

        public bool hasTroca() => Troca?.ProdutosOnlyEntradaSaida.Any() ?? false;

        public bool isMovEfetivadoOrMovOnlyTrocaEfetivado() => Efetivado || isOnlyTrocaAndEfetivado();

        /// <summary>
        /// Exchange-only movement whose Troca is efetivado. isEfetivado and isEfetivadoFinanceiro
        /// rely on this, so changing it changes both.
        /// </summary>
        public bool isOnlyTrocaAndEfetivado() => !isNotOnlyTroca() && (Troca?.Efetivado ?? false);


        #endregion

        #region [ DELIVERY STATUS ]

        /// <summary>
        /// Each delivery-status check also requires isDelivery(), so a non-delivery movement never
        /// matches, whatever its Delivery_Status.
        /// </summary>
        public bool isPreparacao() => isDelivery() && Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.PREPARACAO.toInt());

        public bool isAguardandoEntregador() => isDelivery() && Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.AguardandoEntregador.toInt());

        public bool isAguardandoAlteracaoEndereco() => isDelivery() && Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.AlteracaoEnderecoPendente.toInt());

        public bool isAguardandoCancelamentoEntregador() => isDelivery() && Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.AguardandoCancelamentoEntregador.toInt());

        public bool isProntoPraEntrega() => isDelivery() && Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.PRONTO_PARA_ENTREGA.toInt());

        public bool isAguardandoRetirada() => isDelivery() && Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_RETIRADA.toInt());

        public bool isSaiuPraEntrega() => isDelivery() && Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA.toInt());

        public bool isBaixado() => isDelivery() && Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.BAIXA.toInt());

        /// <summary>
        /// Unlike the other status checks, this one does not require isDelivery().
        /// </summary>
        public bool isCancelado()=> Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.CANCELADO.toInt());
        #endregion
    }
}
