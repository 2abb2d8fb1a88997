/*
 * One line of a scheduled delivery: ordered quantity, delivered quantity, quantity pending
 * reservation and final balance, plus weights, client and place. Quantities change through
 * QtdeMovimentar, a text field holding the amount for the next step. setEntregue, setPendente and
 * baixarPendente each read it, apply it and clear it, so calcularValorBaseadoNaQtdeMovimentada has
 * to run before them.
 */
using Entity.Enumerators.MovimentoProdutoEntregaEnumerators;
using System;
using Entity.Models.View.ProdutoViewModel;
using Util;
using Util.Extensions;

namespace Entity.Models.View.MovimentoProdutoEntregaViewModels
{
    public class AdministrarEntregaProgramadaViewModel
    {
        public Guid Ide { get; set; }

        public Guid MovimentoProduto__Ide { get; set; }

        public Guid Movimento__Ide { get; set; }

        /// <summary>
        /// Este produto ja deve trazer a grade no nome.
        /// </summary>
        public ProdutoGradeBaseViewModel Produto { get; set; }

        public int QtdeDecimal { get; set; }

        public decimal Qtde { get; set; }

        public decimal QtdeEntregue { get; set; }

        public decimal QtdePendenteReservar { get; set; }

        public decimal QtdeSaldoFinal { get; set; }

        public DateTime DataEntrega { get; set; }

        public int TipoEntrega { get; set; }

        public int Filial{ get; set; }

        public int Sequencia { get; set; }

        public DateTime EfetivadoData { get; set; }

        public decimal PesoLiquido { get; set; }

        public decimal PesoBruto { get; set; }

        public long Cliente__Codigo { get; set; }

        public string Cliente__Nome { get; set; }

        public Guid Cliente__Ide { get; set; }

        public string Localizacao { get; set; }

        public string Obs { get; set; }

        public bool AlteradoManual { get; set; }

        public string Bairro { get; set; }

        public string Cidade { get; set; }

        public AdministrarEntregaProgramadaViewModel()
        {
            // Each new instance gets a fresh Ide, unlike the Guid.Empty defaults on the other ids,
            // so loaded rows need to overwrite it to keep their stored identity.
            Ide = Guid.NewGuid();
            Produto = new ProdutoGradeBaseViewModel();
            Cliente__Ide = Guid.Empty;
            Bairro = Cidade = Obs = Localizacao = Cliente__Nome = string.Empty;
            QtdeDecimal = Sequencia = 0;
            Cliente__Codigo = 0;
            PesoBruto = PesoLiquido = QtdePendenteReservar = QtdeSaldoFinal = QtdeEntregue = Qtde = 0;
            DataEntrega = EfetivadoData = Tool.getDefaultDateTime();
            TipoEntrega = TipoEntregaProgramadaEnumerator.None.toInt();
            AlteradoManual = false;
            MovimentoProduto__Ide = Movimento__Ide = Guid.Empty;
        }

        /// <summary>
        /// Formats with the "n" specifier and QtdeDecimal places under the current culture; Qtde
        /// 1234.5 with QtdeDecimal 2 gives "1,234.50" in en-US.
        /// </summary>
        public string getQtde { get { return Qtde.ToString($"n{QtdeDecimal}"); } }

        /// <summary>
        /// The setter turns the text back into QtdeEntregue through toDecimal.
        /// </summary>
        public string getQtdeEntregue { get { return QtdeEntregue.ToString($"n{QtdeDecimal}"); } set { QtdeEntregue = value.toDecimal(); } }

        public string getQtdeSaldoFinal { get { return QtdeSaldoFinal.ToString($"n{QtdeDecimal}"); } }

        public string getQtdePendenteReservar { get { return QtdePendenteReservar.ToString($"n{QtdeDecimal}"); } set { QtdePendenteReservar = value.toDecimal(); } }

        public string QtdeMovimentar { get; set; }

        public void setEntregue()
        {
            this.QtdeEntregue += this.QtdeMovimentar.toDecimal();

            // The balance removes both the delivered and the pending quantities: Qtde 10,
            // QtdeEntregue 2, QtdePendenteReservar 3 and QtdeMovimentar "4" give QtdeEntregue 6
            // and QtdeSaldoFinal 1.
            this.QtdeSaldoFinal = this.Qtde - (this.QtdeEntregue + this.QtdePendenteReservar);

            this.QtdeMovimentar = string.Empty;
        }

        private void resetQtdeMovimentar() { this.QtdeMovimentar = string.Empty; }

        /// <summary>
        /// setPendente and baixarPendente move only QtdePendenteReservar; they don't recompute
        /// QtdeSaldoFinal.
        /// </summary>
        public void setPendente() { this.QtdePendenteReservar += this.QtdeMovimentar.toDecimal(); resetQtdeMovimentar(); }

        public void baixarPendente() { this.QtdePendenteReservar -= this.QtdeMovimentar.toDecimal(); resetQtdeMovimentar(); }

        /// <summary>
        /// Unlike setEntregue, this ignores QtdePendenteReservar: Qtde 10, QtdeEntregue 6 and
        /// QtdePendenteReservar 3 give 4, not 1.
        /// </summary>
        public void recalculeSaldoFinal() { this.QtdeSaldoFinal = Qtde - QtdeEntregue; }

        public string getMaskDecimal { get { return $"n{QtdeDecimal}"; } }

        /// <summary>
        /// Both weight totals scale by QtdeSaldoFinal; for example, PesoLiquido 2.5 and
        /// QtdeSaldoFinal 4 give 10.
        /// </summary>
        public decimal getTotalPesoLiquido { get { return PesoLiquido * QtdeSaldoFinal; } }

        public decimal getTotalPesoBruto { get { return PesoBruto * QtdeSaldoFinal; } }

        /// <summary>
        /// Balance with the pending quantity also removed; QtdeSaldoFinal 4 and
        /// QtdePendenteReservar 3 give 1.
        /// </summary>
        public decimal getSaldoFinalMenosPendente() { return QtdeSaldoFinal - QtdePendenteReservar; }

        /// <summary>
        /// Calcula o valor do produto baseado na qtde movimentada.
        /// </summary>
        public decimal calcularValorBaseadoNaQtdeMovimentada(decimal valorUnitarioParaCalcular, bool arredondarDecimais = true)
        {
            // Multiplies by QtdeMovimentar as it is parsed right now, then applies getRound; a
            // value of 2.5 with QtdeMovimentar "3" gives 7.5 before rounding.
            if (arredondarDecimais) return (valorUnitarioParaCalcular * QtdeMovimentar.toDecimal()).getRound();
            return (valorUnitarioParaCalcular * QtdeMovimentar.toDecimal());
        }

    }
}
