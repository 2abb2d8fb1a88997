/*
 * Lists a movement's active referenced documents in a grid and lets the user add one by access key
 * or mark the selected one as deleted. Adding goes through MovimentoBLL.addDocumentoReferenciado
 * with a document built by MovimentoDocumentoReferenciadoBLL. Both actions change the movement in
 * memory and then rebuild the grid from it; nothing is saved here.
 */
using System;
using System.Linq;
using System.Windows;
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Comercial
{
    /// <summary>
    /// Keeps the documents a movement's fiscal note refers to (by access key). The caller reads
    /// selObj back and saves it with the movement.
    /// </summary>
    public partial class SaidaUIDocReferenciado : ThemedWindow
    {
        public Movimento selObj;

        public SaidaUIDocReferenciado(Movimento movimento)
        {
            InitializeComponent();
            selObj = movimento;
            fillGrid();
        }

        /// <summary>
        /// Binds a fresh list each call, so the grid shows a change to the movement only after this
        /// runs again.
        /// </summary>
        private void fillGrid() => gridDocumentos.ItemsSource = selObj.DocumentosReferenciadosOnlyAtivos.ToList();

        private void btnAdicionar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                // Blank input stops before any call, and the catch shows the message in the status
                // bar.
                if (txtChaveAcesso.Text.isEmpty()) throw new ExceptionFP("Informe a chave de acesso");
                MovimentoBLL.addDocumentoReferenciado(selObj, MovimentoDocumentoReferenciadoBLL.createDocumentoReferenciado(txtChaveAcesso.Text.Trim()));
                txtChaveAcesso.Text = string.Empty;
                fillGrid();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnRemover_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (gridDocumentos.SelectedItem is MovimentoDocumentoReferenciado documento)
            {
                // Removal is a status change: the document stays on the movement, and fillGrid
                // rebuilds the grid from the active list.
                documento.Status = Registro.Status.Apagado.toInt();
                fillGrid();
            }
            else bStatus.Content = "Selecione um documento";
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}
