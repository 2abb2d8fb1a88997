/*
 * Represents one row that pairs a bank movement with either a parent movement or a financial
 * account. Whenever ContaBancariaMovPai has a non-empty Ide, the Mov* columns come from it;
 * otherwise they come from FinanceiroConta. The constructor fills every reference, so the getters
 * can be read on a fresh instance.
 */
using Entity.Models.View.ContaBancariaViewModels;
using Util;
using Util.Extensions;
using System;

namespace Entity
{
    [Serializable]
    public class ContaBancariaMovLink
    {
        public ContaBancariaMov ContaBancariaMovPai { get; set; }
        public FinanceiroContaForContaBancariaMovViewModel FinanceiroConta { get; set; }
        public FinanceiroCaixaForContaBancariaMovViewModel FinanceiroCaixa { get; set; }
        public Boolean Credito { get; set; }

        // O contaBancariaMovOrigemTransferencia foi criado para salvar a origem de uma movimentação em tranferência caso essa origem esteja caindo como origem em tranferencia
        public ContaBancariaMov ContaBancariaMovOrigemTransferencia { get; set; }

        public ContaBancariaMovLink()
        {
            this.ContaBancariaMovPai = new ContaBancariaMov();
            this.FinanceiroConta = new FinanceiroContaForContaBancariaMovViewModel();
            this.FinanceiroCaixa = new FinanceiroCaixaForContaBancariaMovViewModel();
            this.ContaBancariaMovOrigemTransferencia = new ContaBancariaMov();
        }

        private Boolean isMovPai() => this.ContaBancariaMovPai.Ide.isNotEmpty();
        private Boolean isFinanceiroConta() => this.FinanceiroConta.Ide.isNotEmpty();
        /// <summary>
        /// Signs the account value by its direction and by Credito. A receivable counts positive on
        /// a credit link and negative otherwise, and a payable works the other way round. For
        /// example, a receivable of 100 on a debit link yields the negative form of 100.
        /// </summary>
        private Decimal getValorFinanceiroContaPositivoOuNegativo() => this.FinanceiroConta.isReceber() ? this.Credito ? this.FinanceiroConta.Valor : this.FinanceiroConta.Valor.toNegativeValue() : this.Credito ? this.FinanceiroConta.Valor.toNegativeValue() : this.FinanceiroConta.Valor;

        #region grid
        public Guid MovIde => this.isMovPai() ? this.ContaBancariaMovPai.Ide : this.FinanceiroConta.Ide;
        public String MovTipo => this.isMovPai() ? String.Empty : this.FinanceiroConta.PagarReceber;
        public String MovFilial => this.isMovPai() ? String.Empty : this.FinanceiroConta.Filial__Codigo.ToString();
        public String MovDescricaoCliente => this.isMovPai() ? this.ContaBancariaMovPai.Descricao : this.FinanceiroConta.CliForNome;
        public String MovReferenciaPlanoConta => this.isMovPai() ? this.ContaBancariaMovPai.Referencia : this.FinanceiroConta.PlanoContaNome;
        public Decimal FinContaValorQuitado => this.FinanceiroConta.Valor;

        public Decimal getMovimentoContaPaiValor => this.ContaBancariaMovPai.Valor;
        /// <summary>
        /// Zero when FinanceiroConta has an empty Ide, so rows with no account add nothing.
        /// </summary>
        public Decimal getFinanceiroContaValor => this.isFinanceiroConta() ? this.getValorFinanceiroContaPositivoOuNegativo() : Decimal.Zero;
        /// <summary>
        /// Null when OfxData holds the default date, so an unset date comes out as no value.
        /// </summary>
        public DateTime? DataAssociacao => !this.ContaBancariaMovPai.OfxData.isDefaultDate() ? (DateTime?)this.ContaBancariaMovPai.OfxData : null;
        #endregion

        #region enable_cells
        /// <summary>
        /// Unlike the other members, this one tolerates a null FinanceiroConta and then reports
        /// false.
        /// </summary>
        public Boolean IsSugestao => this.FinanceiroConta?.IsSugestao ?? false;
        public String getSituacao => this.ContaBancariaMovPai.Ide.isNotEmpty() ? String.Empty : this.FinanceiroConta.getSituacao;
        #endregion
    }
}
