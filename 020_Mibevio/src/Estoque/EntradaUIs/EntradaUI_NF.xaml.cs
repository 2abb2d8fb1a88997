/*
 * Edits the invoice data of an entry movement in a modal dialog and sends recipient manifest
 * events for its access key. The constructor copies the movement's model, series, number, dates
 * and key into the fields, then lists the events recorded for that key. Confirming writes the
 * fields back into the same movement object and closes with DialogResult true, so the caller reads
 * the changes from the object it passed in. Each manifest button requires the movement to be
 * effected, sends one event type through the business layer for the logged-in branch, and then
 * reloads the event grid.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Core;
using Entity;
using Util.Extensions;

namespace MibeVio.Estoque.EntradaUIs
{
    /// <summary>
    /// Lógica interna para EntradaUI_NF.xaml
    /// </summary>
    public partial class EntradaUI_NF : ThemedWindow, IDisposable
    {
        #region Declaration

        private Entity.Movimento selObj;
        /// <summary>
        /// Holds the events shown in the manifest grid; it is replaced on each reload and is never
        /// null.
        /// </summary>
        private List<Entity.Movimento_NFe_Evento> lo = new List<Entity.Movimento_NFe_Evento>();

        public void Dispose()
        {

        }

        #endregion Declaration

        #region Default Methods

        public EntradaUI_NF(Entity.Movimento o)
        {
            InitializeComponent();

            selObj = o;

            fillCamposNF();
        }

        #endregion Default Methods

        #region Methods

        private void fillCamposNF()
        {
            cbTipoNF.selectIndexFromIntValue(selObj.Nota_Entrada_Modelo);
            this.txtSerie.Text = selObj.Nota_Entrada_Serie.ToString();
            this.txtNota.Text = selObj.Nota_Entrada.ToString();
            // A default date means no emission date was stored, so the field is left blank instead
            // of showing that value.
            if (selObj.Nota_Entrada_Emissao.isDefaultDate())
                this.txtData_Original.Text = string.Empty;
            else
                this.txtData_Original.EditValue = selObj.Nota_Entrada_Emissao;

            if (selObj.NotaEntradaRecebimento.isDefaultDate())
                this.txtNotaEntradaRecebimento.Text = string.Empty;
            else
                this.txtNotaEntradaRecebimento.EditValue = selObj.NotaEntradaRecebimento;

            this.txtChave.Text = selObj.Nota_Entrada_Chave_Acesso;
            // This uses the key just placed in txtChave, so it must run after that assignment.
            fillManifestos();

            // An effected movement can no longer have its invoice data confirmed, while the
            // manifest buttons require exactly that state.
            if (selObj.Efetivado)
                this.btnConfirmar.IsEnabled = false;
        }

        private void fillManifestos()
        {
            // Only a 44-character key is looked up; any other length, including an empty field,
            // gives an empty grid without a query.
            if (this.txtChave.DisplayText.Length == 44)
                lo = BLL.MovimentoNfeEventoBLL.listByChave(this.txtChave.DisplayText);
            else
                lo = new List<Entity.Movimento_NFe_Evento>();

            this.gridManifesto.DataContext = lo;
            this.gridManifesto.RefreshData();
        }

        private void fillNF()
        {
            // This writes straight into the movement passed to the constructor, so if a later
            // parse throws, the fields already written stay changed on that object.
            selObj.Nota_Entrada_Modelo = cbTipoNF.getIntValue(false);
            // Series and number parse the raw text; an empty field throws here, and the confirm
            // handler reports the exception in the status bar.
            selObj.Nota_Entrada_Serie = int.Parse(this.txtSerie.Text);
            selObj.Nota_Entrada = int.Parse(this.txtNota.Text);
            selObj.Nota_Entrada_Emissao = this.txtData_Original.getDateTimeValue();
            selObj.Nota_Entrada_Chave_Acesso = this.txtChave.Text;
            selObj.NotaEntradaRecebimento = txtNotaEntradaRecebimento.getDateTimeValue();
        }

        #endregion Methods

        #region Events

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The status is cleared so that a message from an earlier attempt is not mistaken
                // for this one's.
                this.bStatus.Content = string.Empty;

                fillNF();

                // DialogResult true is what tells the caller, through ShowDialog, to keep the
                // edited movement.
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.Message;
            }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void validManifestos()
        {
            // Manifest events are refused until the movement is effected, and the message reaches
            // the status bar through each button's catch.
            if (!this.selObj.Efetivado)
                throw new Util.Exceptions.ExceptionFP("O movimento deve estar efetivado para fazer o manifesto.");
        }

        private void btnCienciaOperacao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.bStatus.Content = string.Empty;

                validManifestos();

                // The key comes from the field's display text, not from the movement, so an
                // unconfirmed edit to txtChave is what gets sent; the grid is reloaded afterwards
                // to show the new event.
                BLL.ManifestoDestinatarioBLL.sendManifestoDestinatario(Entity.Login.get.Filial, this.txtChave.DisplayText, Entity.Movimento_NFe_Evento.TIPO_EVENTO.Ciência_da_Emissão, Entity.Movimento_NFe_Evento.NOME_EVENTO.Ciência_da_Operação.toStringDescription());

                fillManifestos();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.Message;
            }
        }

        private void btnConfirmarOperacao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.bStatus.Content = string.Empty;

                validManifestos();

                // This follows the same flow as the awareness button, with the confirmation event
                // type and name.
                BLL.ManifestoDestinatarioBLL.sendManifestoDestinatario(Entity.Login.get.Filial, this.txtChave.DisplayText, Entity.Movimento_NFe_Evento.TIPO_EVENTO.Confirmação_da_Operação, Entity.Movimento_NFe_Evento.NOME_EVENTO.Confirmação_da_Operação.toStringDescription());

                fillManifestos();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.Message;
            }
        }

        private void btnDesconhecimentoOperacao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.bStatus.Content = string.Empty;

                validManifestos();

                // This follows the same flow, sending the event type and name for an operation the
                // recipient does not recognise.
                BLL.ManifestoDestinatarioBLL.sendManifestoDestinatario(Entity.Login.get.Filial, this.txtChave.DisplayText, Entity.Movimento_NFe_Evento.TIPO_EVENTO.Desconhecimento_da_Operação, Entity.Movimento_NFe_Evento.NOME_EVENTO.Desconhecimento_da_Operação.toStringDescription());

                fillManifestos();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.Message;
            }
        }

        private void btnNaoRealizadaOperacao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.bStatus.Content = string.Empty;

                validManifestos();

                // This follows the same flow, sending the event type and name for an operation
                // that was not carried out.
                BLL.ManifestoDestinatarioBLL.sendManifestoDestinatario(Entity.Login.get.Filial, this.txtChave.DisplayText, Entity.Movimento_NFe_Evento.TIPO_EVENTO.Operação_não_Realizada, Entity.Movimento_NFe_Evento.NOME_EVENTO.Operação_não_Realizada.toStringDescription());

                fillManifestos();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.Message;
            }
        }

        #endregion Events
    }
}
