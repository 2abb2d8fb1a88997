/*
 * Searches the sales of one cash session and reports back what the user chose. The constructor
 * sets both date pickers to today and searches at once. buscar rebuilds the date range from the
 * pickers and lists sales from MovimentoBLL.listByCaixaMov, using the shared parameter. The super
 * busca dialog writes its filters into that same parameter, and later searches keep them. Abrir
 * and Cancelar store the selected sales, set a flag and close the window, so the caller reads the
 * public fields after the window closes.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs.BuscaVenda;
using Entity.Enumerators.ComercialEnumerators.SaidaEnumerators;
using Entity.Parameter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace MibeVio.Comercial
{
    /// <summary>
    /// The sales of a cash session between two dates, narrowed by the super busca's choices.
    /// The caller reads back what was chosen:
    /// openVenda with cellSelected (the Ide of the sale to open), or efetuarCancelamento with
    /// movimentosSelecionados and parameter.ModeloNf (the note model of the first one).
    /// </summary>
    public partial class Busca_VendaUI : DXWindow
    {
        /// <summary>
        /// Shared by every search. It holds the caixa from the constructor, the filters the super
        /// busca sets and, on cancellation, ModeloNf.
        /// </summary>
        public BuscaVendaParameter parameter = new BuscaVendaParameter();
        public Movimento selObject = new Movimento();
        public List<Movimento> movimentosSelecionados = new List<Movimento>();
        public string cellSelected = string.Empty;
        /// <summary>
        /// Both flags start false. Closing with Fechar or the window's close box leaves both false,
        /// which tells the caller nothing was chosen.
        /// </summary>
        public bool openVenda = false;
        public bool efetuarCancelamento = false;
        private int modoAberturaPDV;
        private bool usarSenhaBarras;
        private TipoBuscaVendasEnumerator tipoBusca;
        private bool modoContingencia;

        public Busca_VendaUI(Financeiro_Caixa_Mov caixaMov, int modoAberturaPDV, bool usarSenhaBarras, TipoBuscaVendasEnumerator tipoBusca, bool in_ModoContingencia = false)
        {
            InitializeComponent();
            parameter.CaixaMov = caixaMov;
            this.modoAberturaPDV = modoAberturaPDV;
            this.usarSenhaBarras = usarSenhaBarras;
            this.tipoBusca = tipoBusca;
            this.modoContingencia = in_ModoContingencia;
            // Both pickers start at today's date, so the first search runs from today to today.
            dtInicial.SelectedDate = dtFinal.SelectedDate = DateTime.Now.Date;
            // This call is not wrapped in a try, so an exception from the first search escapes the
            // constructor.
            buscar();
        }

        private void buscar()
        {
            // A picker left empty counts as today, so clearing both pickers searches today's sales
            // again.
            parameter.DataMovimentoRange = new Util.Collections.DateRangeVr(dtInicial.SelectedDate ?? DateTime.Now.Date, dtFinal.SelectedDate ?? DateTime.Now.Date);
            lbVendas.ItemsSource = MovimentoBLL.listByCaixaMov(parameter, new BuscaVendaConfig());
        }

        private bool setSelecionados()
        {
            // Cast requires every selected item to be a Movimento. When several are selected, the
            // first in SelectedItems becomes selObject.
            movimentosSelecionados = lbVendas.SelectedItems.Cast<Movimento>().ToList();
            // With nothing selected, the caller's handler returns without closing. The stored list
            // is now empty, and selObject keeps its earlier value.
            if (!movimentosSelecionados.Any()) return false;
            selObject = movimentosSelecionados.First();
            return true;
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            try { buscar(); }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        /// <summary>On confirmation, searches with the customer, seller, operations and note chosen.</summary>
        private void btnSuperBusca_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The dialog receives the current parameter. Its results are copied back only when
                // it returns true, so cancelling keeps the old filters and skips the new search.
                using (var wd = new Busca_VendaUI_SuperBusca(parameter, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO) { Owner = this })
                {
                    if (wd.ShowDialog() != true) return;
                    parameter.Cliente = wd.selCliente;
                    parameter.Vendedor = wd.selVendedor;
                    parameter.OperacaoCodigo = wd.listOperacaoCodigo;
                    parameter.Observacao = wd.observacao;
                }
                // Runs after the dialog has been disposed, using the filters just copied into
                // parameter.
                buscar();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        private void btnAbrir_Click(object sender, RoutedEventArgs e)
        {
            if (!setSelecionados()) return;
            // Only the first selected sale is opened, even when several are selected.
            cellSelected = selObject.Ide.ToString();
            openVenda = true;
            Close();
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            if (!setSelecionados()) return;
            // Dados_NFe of the first selected sale must be loaded, because its model is read here
            // before closing.
            parameter.ModeloNf = selObject.Dados_NFe.getModelo;
            efetuarCancelamento = true;
            Close();
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}
