/*
 * Prepares and prints label reports for a list of movements chosen elsewhere. The constructor
 * applies the user's theme and loads every report of type DAV into the model combo. When all
 * movements share one layout for their operation (the NFS-e layout when isNfse is set), it
 * preselects that layout and may lock the combo. Changing the model syncs the blank-label field's
 * visibility and the two photo checkboxes from that model. Printing, by button or F3, prepares
 * each movement with the photo flags, prints the batch with the copy count, blank count and
 * selected model, then closes; any exception is shown in the status bar and the window stays open.
 */
using Entity;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System;
using DevExpress.Xpf.Core;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class SaidaUIEtiquetaEntrega : ThemedWindow
    {
        private List<Movimento> selObject;
        private List<EtiquetaReport> selEtiquetas = new List<EtiquetaReport>();

        private bool allowFoto;
        private bool isNfse;

        public SaidaUIEtiquetaEntrega(List<Movimento> obj, Window owner, bool isNfse = false) => this.initializeWindow(obj, owner, isNfse);

        private void initializeWindow(List<Movimento> obj, Window owner, bool isNfse)
        {
            if (Login.get.isMibevio())
                App.valCurrentUserActive();

            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            this.Owner = owner;
            this.InitializeComponent();
            this.selObject = obj;
            this.isNfse = isNfse;
            this.setDavPadraoDaOperacao();
            this.changeVisibilityQuantidadeEtiqueta();
            // The copies box stays editable only when the negative-permission check on
            // NaoPermiteEditarViasDav returns true.
            this.txtQtde_Etiqueta.IsReadOnly = !BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteEditarViasDav, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
        }

        private void callImpressao()
        {
            try
            {
                foreach (var mov in this.selObject)
                {
                    // Each movement is prepared on its own pass; the whole batch is printed once
                    // afterwards.
                    BLL.EtiquetaBLL.setupMovimentoForImpressao(new List<Movimento> { mov }, this.chkCarregarFoto.IsChecked.Value, this.chkCarregarFotoProduto.IsChecked.Value);
                }
                // SelectedItem is cast directly, so with no model chosen a null report is passed
                // on; Close is reached only if printing raised no exception.
                BLL.EtiquetaBLL.printEtiquetaMovimentos(this.selObject, this.txtQtde_Etiqueta.getIntValue(), this.txtEtiquetas_Branco.getIntValue(), (EtiquetaReport)this.cbModelo.SelectedItem);
                this.Close();
            }
            catch (Exception ex) { bStatus.setExceptionMessage(ex); }
        }

        private void btnImprimir_Click(object sender, RoutedEventArgs e) => this.callImpressao();
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F3)) this.callImpressao();
        }

        private void cbModelo_SelectedIndexChanged(object sender, RoutedEventArgs e) => this.changeVisibilityQuantidadeEtiqueta();
        private void changeVisibilityQuantidadeEtiqueta()
        {
            EtiquetaReport etiq = this.cbModelo.toObj<EtiquetaReport>();
            // With no model selected, the blank-label field and both checkboxes keep their
            // previous state.
            if (etiq == null) return;

            this.layQuantidadeEtiquetaEmBranco.Visibility = etiq.isEtiqueta().toVisibility(false);
            this.chkCarregarFoto.IsChecked = etiq.CarregarFotos;
            this.chkCarregarFotoProduto.IsChecked = etiq.CarregarFotosDoProduto;
        }

        private void setDavPadraoDaOperacao()
        {
            Movimento movimento = this.selObject.FirstOrDefault() ?? new Movimento();
            var ideDavPadrao = this.getLayoutDav(movimento);
            // All is true for an empty list; for example, two movements whose operations name
            // different layouts give false, which leaves the combo unselected and enabled.
            var possuiMesmoDav = this.selObject.All(i => this.getLayoutDav(i).Equals(ideDavPadrao));

            this.selEtiquetas = this.selEtiquetas = BLL.EtiquetaReportBLL.listByTipo(EtiquetaReport.TIPO.DAV);
            this.cbModelo.ItemsSource = this.selEtiquetas;

            if (ideDavPadrao.isNotEmpty() & possuiMesmoDav)
            {
                var etiq = this.cbModelo.toObj<EtiquetaReport>() ?? new EtiquetaReport();
                this.cbModelo.SelectedItem = this.selEtiquetas.FirstOrDefault(i => i.Ide.Equals(ideDavPadrao));
                this.cbModelo.IsEnabled = BLL.PermissionValidatorBLL.valPermissaoBool(Tela.PermiteAlterarDavPadrao, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                this.chkCarregarFoto.IsChecked = etiq.CarregarFotos;
                this.chkCarregarFotoProduto.IsChecked = etiq.CarregarFotosDoProduto;
            }
        }

        /// <summary>
        /// isNfse is fixed at construction and decides which of the operation's layout ids is
        /// compared and preselected.
        /// </summary>
        private Guid getLayoutDav(Movimento movimento) => this.isNfse ? movimento.Operacao.LayoutDavNfse__Ide : movimento.Operacao.LayoutDav__Ide;
    }
}
