using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;
using Entity.Enumerators;
using static Util.Enumerators.Registro;

namespace Entity {
    /// <summary>
    /// Classe criada para armazenar dois dados "nao existentes na tabela Financeiro_Caixa",
    /// sendo eles o FinanceiroConta que sao as contas geradas, e Credito
    /// </summary>
    public class Financeiro_CaixaWrapper {
        /// <summary>
        /// Every reference is created up front so bindings and the sums can read it without null
        /// checks.
        /// </summary>
        public Financeiro_CaixaWrapper() {
            Financeiro_Caixa = new Financeiro_Caixa();
            FinanceiroConta = new List<Financeiro_Conta>();
            Cliente = new Cli_For();
            Filial = new Filial();
        }

        /// <summary>
        /// Identificador is never set by this class; it keeps Guid.Empty until assigned.
        /// </summary>
        public Guid Identificador { get; set; }
        public Financeiro_Caixa Financeiro_Caixa { get; set; }

        #region +++++++++++++++++++++++ ATRIBUTOS +++++++++++++++++++

        /// <summary>
        /// Each payment total lazily recreates Financeiro_Caixa when it was set to null, so reading
        /// or writing a total never throws.
        /// </summary>
        public decimal Dinheiro {
            get {
                if( Financeiro_Caixa == null )
                    Financeiro_Caixa = new Financeiro_Caixa();

                return Financeiro_Caixa.Dinheiro;
            }
            set {
                if( Financeiro_Caixa == null )
                    Financeiro_Caixa = new Financeiro_Caixa();

                Financeiro_Caixa.Dinheiro = value;
            }
        }
        public decimal Cheque {
            get {
                if( Financeiro_Caixa == null )
                    Financeiro_Caixa = new Financeiro_Caixa();

                return Financeiro_Caixa.Cheque;
            }
            set {
                if( Financeiro_Caixa == null )
                    Financeiro_Caixa = new Financeiro_Caixa();

                Financeiro_Caixa.Cheque = value;
            }
        }
        public decimal Cartao {
            get {
                if( Financeiro_Caixa == null )
                    Financeiro_Caixa = new Financeiro_Caixa();

                return Financeiro_Caixa.Cartao;
            }
            set {
                if( Financeiro_Caixa == null )
                    Financeiro_Caixa = new Financeiro_Caixa();


                Financeiro_Caixa.Cartao = value;
            }
        }

        public decimal Parcelamento_Boleto {
            get {
                if( Financeiro_Caixa == null )
                    Financeiro_Caixa = new Financeiro_Caixa();

                return Financeiro_Caixa.Parcelamento_Boleto;
            }
            set {
                if( Financeiro_Caixa == null )
                    Financeiro_Caixa = new Financeiro_Caixa();

                Financeiro_Caixa.Parcelamento_Boleto = value;
            }
        }

        public decimal Parcelamento_Carne {
            get {
                if( Financeiro_Caixa == null )
                    Financeiro_Caixa = new Financeiro_Caixa();

                return Financeiro_Caixa.Parcelamento_Carne;
            }
            set {
                if( Financeiro_Caixa == null )
                    Financeiro_Caixa = new Financeiro_Caixa();

                Financeiro_Caixa.Parcelamento_Carne = value;
            }
        }

        public decimal Parcelamento_Carteira {
            get {
                if( Financeiro_Caixa == null )
                    Financeiro_Caixa = new Financeiro_Caixa();

                return Financeiro_Caixa.Parcelamento_Carteira;
            }
            set {
                if( Financeiro_Caixa == null )
                    Financeiro_Caixa = new Financeiro_Caixa();

                Financeiro_Caixa.Parcelamento_Carteira = value;
            }
        }

        public decimal Outros {
            get {
                if( Financeiro_Caixa == null )
                    Financeiro_Caixa = new Financeiro_Caixa();

                return Financeiro_Caixa.Outros;
            }
            set {
                if( Financeiro_Caixa == null )
                    Financeiro_Caixa = new Financeiro_Caixa();

                Financeiro_Caixa.Outros = value;
            }
        }

        public decimal Troco {
            get {
                if( Financeiro_Caixa == null )
                    Financeiro_Caixa = new Financeiro_Caixa();

                return Financeiro_Caixa.Troco;
            }
            set {
                if( Financeiro_Caixa == null )
                    Financeiro_Caixa = new Financeiro_Caixa();

                Financeiro_Caixa.Troco = value;
            }
        }

        #endregion------------------ ATRIBUTOS --------------------------------------


        public List<Financeiro_Conta> FinanceiroConta { get; set; }
        public Cli_For Cliente { get; set; }
        public Filial Filial { get; set; }
        /// <summary>
        /// Unlike the payment totals, UsuarioCaixa does not recreate Financeiro_Caixa, so it throws
        /// if Financeiro_Caixa was set to null.
        /// </summary>
        public Funcionario UsuarioCaixa {
            get {
                return Financeiro_Caixa.Usuario_Caixa;
            }

            set {
                Financeiro_Caixa.Usuario_Caixa = value;
            }
        }
        /// <summary>
        /// These sums return 0 when FinanceiroConta is empty, and throw if it was set to null.
        /// </summary>
        public decimal SomaValor => FinanceiroConta.Sum(i => i.Valor);
        public decimal SomaDesconto => FinanceiroConta.Sum(i => i.getDesconto_Calculado);
        public decimal SomaJuros => FinanceiroConta.Sum(i => i.getJurosTotais);
        /// <summary>
        /// Each sum reads the already calculated value of every generated bill, so SomaValorFinal
        /// follows whatever discount and interest those bills computed.
        /// </summary>
        public decimal SomaValorFinal => FinanceiroConta.Sum(i => i.getValor_Final_Calculado);

        /// <summary>
        /// Tells how a cash movement moves money from its origin to its destination.
        /// </summary>
        public enum TipoMovimentacaoCaixa {
            // The names callers also use for these values.
            TransferirParaCaixaDestino = EnviarCxDestino,
            /// <summary>
            /// Quando que a origem é um caixa. E enviado do origem para o destino.
            /// </summary>
            EnviarCxDestino = 0,
            /// <summary>
            /// Quando a origem (Caixa) é zerada e definida as contas
            /// </summary>
            GerarConta,
            /// <summary>
            /// Quando a origem é um credito. Gera um credito no destino.
            /// </summary>
            GerarCredito,
            /// <summary>
            /// Caso de uma transação de origem do tipo entrada. 
            /// </summary>
            Entrada,

            /// <summary>
            /// Caso de uma operação de saque, transforma o PIX em saque e faz a transferencia da conta de saque para a carteira.
            /// </summary>
            PixSaque,
            // The name the Gourmet's withdrawal uses: the PDV's RETIRADA, sent to the destination register.
            SAIDA = EnviarCxDestino,
            // The names the PDV's cash movement screen uses.
            RETIRADA = EnviarCxDestino,
            RETIRADA_COM_CONTA = GerarConta,
            GERAR_CREDITO = GerarCredito,
            ENTRADA = Entrada,
            PIX_SAQUE = PixSaque
        }
    }
}
