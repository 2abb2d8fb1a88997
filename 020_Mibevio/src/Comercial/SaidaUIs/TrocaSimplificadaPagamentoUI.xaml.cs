using System;
using System.Windows;
using DevExpress.Xpf.Core;
using Entity;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// Asks how the change of a sale is given back: in cash, or as a credit for the customer.
    /// Confirmed only by one of the two choices; TipoPagamento holds it.
    /// </summary>
    public partial class TrocaSimplificadaPagamentoUI : ThemedWindow, IDisposable
    {
        public Movimento_Financeiro.TIPO TipoPagamento { get; private set; } = Movimento_Financeiro.TIPO.TROCO;

        public TrocaSimplificadaPagamentoUI()
        {
            InitializeComponent();
        }

        private void escolher(Movimento_Financeiro.TIPO tipo)
        {
            TipoPagamento = tipo;
            DialogResult = true;
        }

        private void btnDinheiro_Click(object sender, RoutedEventArgs e) => escolher(Movimento_Financeiro.TIPO.TROCO);

        private void btnCredito_Click(object sender, RoutedEventArgs e) => escolher(Movimento_Financeiro.TIPO.GERAR_CREDITO);

        public void Dispose() { }
    }
}
