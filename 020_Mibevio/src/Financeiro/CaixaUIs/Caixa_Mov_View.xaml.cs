/*
 * Ribbon page for the cash register area, hosted inside the Principal window. Each command either
 * opens its own window or navigates Principal's document frame to Caixa_View. Any exception raised
 * while creating or showing the target is written to the parent's bResult status instead of
 * propagating.
 */
using Entity;
using System;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using MibeVio.Financeiro.Relatorios.CaixasUIs;

namespace MibeVio.Financeiro.CaixaUIs
{
    /// <summary>
    /// Interaction logic for Caixa_Mov_View.xaml
    /// </summary>
    public partial class Caixa_Mov_View : UserControl
    {
        /// <summary>
        /// Kept to reach the main window's bResult status and its documentFrame.
        /// </summary>
        private Principal winPai;
        public Caixa_Mov_View(Principal p)
        {
            // The active-user check runs before any control of the view is created.
            App.valCurrentUserActive(Login.get.TipoSerial);
            this.InitializeComponent();
            this.winPai = p;
        }
        #region GERAL
        private void bbiMovimentar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Show is not modal, so the handler returns at once and each click opens another
                // window.
                new Caixa_MovUI().Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        private void biRelatorios_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                new RelCaixaMovUI().Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        private void biFechamentos_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                new RelCaixaFechamentoUI().Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        private void biCaixa_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Navigates instead of opening a window, and passes winPai on so the new view can
                // use the same main window.
                winPai.documentFrame.Navigate(new Caixa_View(winPai));
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        private void biCxAbertos_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                new Caixa_ConsultaUI().Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        private void biResumoPorMovimento_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                new ResumoDeMovimentosUI().Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
        #endregion
    }
}
