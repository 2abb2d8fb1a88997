/*
 * Shows the contacts that Cli_For_ContatoBLL lists for the person's Ide and returns the one the
 * user picks. Button, double-click and Enter all go through selecionar, while Escape and Fechar
 * close the dialog with false.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Entity;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.CRM.PessoaUIs
{
    /// <summary>
    /// Picks one of a person's contacts; the dialog returns true with the choice in
    /// selectedObject (an empty contact otherwise).
    /// </summary>
    public partial class PessoaUIContatoSearch : ThemedWindow
    {
        public Cli_For_Contato selectedObject { get; private set; } = new Cli_For_Contato();

        public PessoaUIContatoSearch(Cli_For pessoa)
        {
            // The user's theme is set before InitializeComponent, so it is already in place when
            // the controls are created.
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            // Loaded once when the dialog opens. The grid does not reload while it stays open.
            gridControl.ItemsSource = BLL.Cli_For_ContatoBLL.listByCliFor(pessoa.Ide);
        }

        private void selecionar()
        {
            try
            {
                // With no row selected, this throws, so the message appears in bStatus and
                // selectedObject keeps its previous value.
                selectedObject = (gridControl.SelectedItem as Cli_For_Contato) ?? throw new Util.Exceptions.ExceptionFP("Selecione um contato.");
                DialogResult = true;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnSelecionar_Click(object sender, RoutedEventArgs e) => selecionar();

        private void btnFechar_Click(object sender, RoutedEventArgs e) => DialogResult = false;

        private void tableView_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => selecionar();

        private void gridControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Enter))
                selecionar();
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                DialogResult = false;
        }
    }
}
