/*
 * Code-behind for a branch list screen inside the main window: it loads all branches into a grid
 * and turns toolbar clicks on that grid into edit, licensing, bridge, certificate and other
 * configuration windows or page navigations. Each handler reads the selected row's branch code,
 * looks up the branch through FilialBLL and opens the matching form. Any exception is caught and
 * its message is written into the parent window's bResult area instead of propagating. The parent
 * window reference is shared by every handler, so it must be set before anything can fail.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BLL;
using Entity;
using Util.Exceptions;
using Util.Extensions;
using MibeVio.Configuracoes.PartnerUIs;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Bars;
using Entity.Enumerators.PermissionValidatorEnumerators;
using MibeVio.Configuracoes.FeriadosUIs;
using MibeVio.Configuracoes.ConexaoUIs;
using MibeVio.Configuracoes.LiberacaoUIs;

namespace MibeVio.Configuracoes
{
    public partial class Filial_View : UserControl
    {
        private Principal winPai;

        /// <summary>
        /// The active-user check runs before the controls are built, so a rejected user never gets
        /// a grid. winPai is assigned before updateGrid because updateGrid's catch block writes to
        /// winPai.bResult and would fail if the reference were still null.
        /// </summary>
        public Filial_View(Principal p){
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();
            winPai = p;
            updateGrid();
        }

        /// <summary>
        /// Editor localizer whose string table keeps the DevExpress defaults and then swaps in a
        /// Portuguese prompt for the lookup popup search box.
        /// </summary>
        public class LocalizerLookUpSearch : DevExpress.Xpf.Editors.EditorLocalizer
        {
            protected override void PopulateStringTable()
            {
                // The base table is filled first so that only this one entry is overridden.
                base.PopulateStringTable();
                this.AddString(DevExpress.Xpf.Editors.EditorStringId.PopupEditorLookUpSearch, "Pesquisar por nome ou código");
            }
        }

        /// <summary>
        /// Reloads the whole branch list, and is also used to refresh after changes; a permission
        /// failure leaves the previous ItemsSource in place and shows the message.
        /// </summary>
        public void updateGrid(){
            try
            {
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarFilial, TipoPermissionEnumerator.Gravar);
                gridControl.ItemsSource = FilialBLL.listAll();
            }
            catch(Exception f){
                winPai.bResult.Content = f.getExceptionMessage();
            }
        }

        /// <summary>
        /// Requires exactly one selected row; zero or several selected rows raise the "Selecione um
        /// registro." message.
        /// </summary>
        private void validSelectedRow()
        {
            if (!(gridControl.GetSelectedRowHandles().Length == 1))
                throw new Exception("Selecione um registro.");
        }

        /// <summary>
        /// The bridge-mode block check comes first, so no creation form opens while it throws; the
        /// form gets this view as its owner.
        /// </summary>
        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try{
                CommonBLL.verifBlockedByModoBridge();
                new Filial_NewUI(this).Show();
            }
            catch(Exception f){
                winPai.bResult.Content = f.getExceptionMessage();
            }
        }

        /// <summary>
        /// Shared by the Edit button and row double-click, so both paths load the branch the same
        /// way through getForEdit.
        /// </summary>
        private void callEdit(){
            try{
                new FilialUI(FilialBLL.getForEdit(gridControl.getIntValueFromSelectedItemAndValidateRow("Codigo")), this).Show();
            }
            catch(Exception f){
                winPai.bResult.Content = f.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e){
            callEdit();
        }

        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            callEdit();
        }

        private void biWebServices_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                validSelectedRow();

                // The first selected row handle is turned into a code through the display text of
                // the first column, e.g. handle 3 showing "12" gives FilialBLL.get(12, false).
                string nCodigoFilial = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();

                new FilialUI_WebServices(FilialBLL.get(int.Parse(nCodigoFilial),false)).Show();
            }
            catch (Exception f)
            {
                winPai.bResult.Content = f.getExceptionMessage();
            }
        }

        private void biSerial_ItemClick(object sender, ItemClickEventArgs e){
            try{
                // Uses the same getForEdit load as editing, but opens the serial form without a
                // reference back to this view.
                new SerialUI(FilialBLL.getForEdit(gridControl.getIntValueFromSelectedItemAndValidateRow("Codigo"))).Show();
            }
            catch(Exception f){
                winPai.bResult.Content = f.getExceptionMessage();
            }
        }
        private void biLicencaUso_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                validSelectedRow();

                // Same row-to-code conversion as the web services handler.
                string nCodigoFilial = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();

                new MibeVio.Configuracoes.LiberacaoUIs.LiberacaoUI(FilialBLL.get(int.Parse(nCodigoFilial), false)).Show();

             
            }
            catch (Exception f)
            {
                winPai.bResult.Content = f.getExceptionMessage();
            }
        }

        //bridge
        private void biBridgeAtivar_ItemClick(object sender, ItemClickEventArgs e){
            try{
                PermissionValidatorBLL.valPermissao(Tela.Configuracao_Bridge,TipoPermissionEnumerator.Gravar);
                validSenhaBridge(Login.get.Filial.Codigo);

                new Bridge_AtivarUI(false).Show();
                // The bridge status in the main window is refreshed right after Show returns.
                winPai.atualizaStatusBridge();
            }
            catch(Exception f){
                winPai.bResult.Content = f.getExceptionMessage();
            }
        }

        private void biBridgeGerenciar_ItemClick(object sender, ItemClickEventArgs e) {
            try{
                // Managing needs only the Permitir level, but its password is checked against the
                // branch chosen in the grid.
                PermissionValidatorBLL.valPermissao(Tela.Configuracao_Bridge,TipoPermissionEnumerator.Permitir);
                validSelectedRow();

                string nCodigoFilial = gridControl.GetCellDisplayText(int.Parse(tableView1.Grid.GetSelectedRowHandles().GetValue(0).ToString()), tableView1.Grid.Columns[0]).ToString();

                validSenhaBridge(nCodigoFilial.toInt());

                new BridgeUI(nCodigoFilial.toInt()).Show();
            }
            catch(Exception f){
                winPai.bResult.Content = f.getExceptionMessage();
            }
        }

        /// <summary>
        /// Holds the result of the last password parse; each call to validSenhaBridge overwrites
        /// it.
        /// </summary>
        int senhaFilial;
        private void validSenhaBridge(int filial)
        {
            // TryParse sets 0 when the stored value is null, empty or not numeric, so all of those
            // cases count as a missing password.
            int.TryParse(FilialBLL.get(filial, false).CryptoSenhaBridge, out senhaFilial);
            if (senhaFilial.Equals( 0 ))
                throw new ExceptionFP("Senha não cadastrada na configuração da filial.");

            // Clears any earlier error text once the check passes.
            winPai.bResult.Content = "";
        }

        private void biPartner_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                new PartnerUI().Show();
            }
            catch (Exception ee)
            {
                winPai.bResult.Content = ee.getExceptionMessage();
            }
        }

        private void BiDroidGerenciar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The single-row check is done here because getIntValueFromSelectedItem is used
                // instead of the validating variant.
                validSelectedRow();

                int nCodigoFilial = gridControl.getIntValueFromSelectedItem("Codigo");

                new MibeVio.Configuracoes.GourmetDroidUIs.GourmetDroidUI_Gerenciar(nCodigoFilial).Show();
            }
            catch (Exception ee)
            {
                winPai.bResult.Content = ee.getExceptionMessage();
            }
        }

        private void biMotivoCancelamento_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Replaces the page shown in the main window's frame instead of opening a separate
                // window; only ExceptionFP is caught here.
                winPai.documentFrame.Navigate(new MibeVio.Estoque.MotivoUIs.MotivoView(winPai));
            }
            catch (ExceptionFP f)
            {
                winPai.bResult.Content = f.getExceptionMessage();
            }
        }

        private void biExportarConfiguracoes_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                new MibeVio.Configuracoes.FilialUIs.FilialExportarConfiguracoestUI().Show();
            }
            catch (Exception ff)
            {
                winPai.bResult.Content = ff.getExceptionMessage();
            }
        }

        private void biCriptografarArqId_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                new MibeVio.Configuracoes.ArqIdUIs.ArqIdCriptografiaUI().Show();
            }
            catch (Exception ee)
            {
                winPai.bResult.Content = ee.getExceptionMessage();
            }
        }

        private void biCertificado_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                validSelectedRow();
                // The selected Filial object from the grid is passed directly, without reloading
                // it through FilialBLL.
                new MibeVio.Configuracoes.CertificadoUIs.CertificadoUI(gridControl.getSelectedItem<Filial>()).Show();
            }
            catch (Exception ee)
            {
                winPai.bResult.Content = ee.getExceptionMessage();
            }
        }

        private void biFeriados_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new MibeVio.Configuracoes.FeriadosUIs.FeriadoView(winPai));
            }
            catch (Exception ee)
            {
                // Error display goes through the setExceptionMessage extension instead of
                // assigning Content directly.
                winPai.bResult.setExceptionMessage(ee);
            }
        }

        private void biGerenciarConexoes_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                new ConexaoUI().Show();
            }
            catch (Exception ee)
            {
                // Opens the connection manager without needing a selected row.
                winPai.bResult.setExceptionMessage(ee);
            }
        }
    }
}
