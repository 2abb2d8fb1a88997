/*
 * Wraps one Movimento_Financeiro so its bank, card administrator, payment form, checking account
 * and wallet account can be read and written without null checks. Each getter creates the wrapped
 * movement if it is missing, then creates the requested child if it is missing, and returns the
 * stored instance. Each setter also creates the movement, and stores a new empty child in place of
 * null. Reading a property can therefore change the wrapped object, and none of these five
 * properties returns null.
 */
using System;

namespace Entity {
    [Serializable]
    public class Movimento_FinanceiroWrapper {
        /// <summary>
        /// This is the only state the wrapper holds. It can be set to null directly, and is then
        /// replaced by a new empty movement the next time any property below is read or written.
        /// </summary>
        public Movimento_Financeiro Movimento_Financeiro { get; set; }

        public Banco Banco {
            get {
                // Like the setter, this getter creates Movimento_Financeiro when the wrapped
                // movement itself is null.
                if (this.Movimento_Financeiro == null) this.Movimento_Financeiro = new Movimento_Financeiro();
                if (this.Movimento_Financeiro.Banco == null)
                    this.Movimento_Financeiro.Banco = new Banco();
                return this.Movimento_Financeiro.Banco;
            }
            set {
                if (this.Movimento_Financeiro == null) this.Movimento_Financeiro = new Movimento_Financeiro();
                // Assigning null does not clear the bank: it stores a fresh empty Banco, so a
                // later read gets a new object rather than the one held before.
                this.Movimento_Financeiro.Banco = value == null ? new Banco() : value;
            }
        }

        /// <summary>
        /// Maps to the movement's AdministradoraCartao member, so the exposed name differs from the
        /// member it reads and writes.
        /// </summary>
        public AdministradoraCartao Admin_Cartao {
            get {
                if (this.Movimento_Financeiro == null) this.Movimento_Financeiro = new Movimento_Financeiro();
                if (this.Movimento_Financeiro.AdministradoraCartao == null)
                    this.Movimento_Financeiro.AdministradoraCartao = new AdministradoraCartao();
                return this.Movimento_Financeiro.AdministradoraCartao;
            }
            set {
                if (this.Movimento_Financeiro == null) this.Movimento_Financeiro = new Movimento_Financeiro();
                this.Movimento_Financeiro.AdministradoraCartao = value == null ? new AdministradoraCartao() : value;
            }
        }

        public FormaPagamento Forma_Pagamento {
            get {
                if (this.Movimento_Financeiro == null) this.Movimento_Financeiro = new Movimento_Financeiro();
                if (this.Movimento_Financeiro.Forma_Pagamento == null)
                    this.Movimento_Financeiro.Forma_Pagamento = new FormaPagamento();
                return this.Movimento_Financeiro.Forma_Pagamento;
            }
            set {
                if (this.Movimento_Financeiro == null) this.Movimento_Financeiro = new Movimento_Financeiro();
                this.Movimento_Financeiro.Forma_Pagamento = value == null ? new FormaPagamento() : value;
            }
        }

        public ContaBancaria Conta_Corrente {
            get {
                if (this.Movimento_Financeiro == null) this.Movimento_Financeiro = new Movimento_Financeiro();
                if (this.Movimento_Financeiro.Conta_Corrente == null)
                    this.Movimento_Financeiro.Conta_Corrente = new ContaBancaria();
                return this.Movimento_Financeiro.Conta_Corrente;
            }
            set {
                if (this.Movimento_Financeiro == null) this.Movimento_Financeiro = new Movimento_Financeiro();
                this.Movimento_Financeiro.Conta_Corrente = value == null ? new ContaBancaria() : value;
            }
        }

        /// <summary>
        /// Maps to ContaBancariaCarteira, not Conta_Corrente: the two accounts are separate members
        /// of the movement, and each pair of accessors touches only its own.
        /// </summary>
        public ContaBancariaCarteira Conta_Corrente_Carteira {
            get {
                if (this.Movimento_Financeiro == null) this.Movimento_Financeiro = new Movimento_Financeiro();
                if (this.Movimento_Financeiro.ContaBancariaCarteira == null)
                    this.Movimento_Financeiro.ContaBancariaCarteira = new ContaBancariaCarteira();
                return this.Movimento_Financeiro.ContaBancariaCarteira;
            }
            set {
                if (this.Movimento_Financeiro == null) this.Movimento_Financeiro = new Movimento_Financeiro();
                this.Movimento_Financeiro.ContaBancariaCarteira = value == null ? new ContaBancariaCarteira() : value;
            }
        }
    }
}
