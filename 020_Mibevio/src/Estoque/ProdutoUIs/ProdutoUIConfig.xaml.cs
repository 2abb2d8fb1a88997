/*
 * Edits the product registration rules that ProdutoConfigBLL.get returns. The constructor copies
 * eight flags into checkboxes and the scale indicator into a text box. The save handler copies
 * them back into the same object and saves it. A checkbox counts as true only when checked. The
 * window closes only after a save that did not throw; an ExceptionFP leaves it open with its
 * message in the status bar, and any other exception shows a message box.
 */
using BLL.Configs;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using System;
using System.Windows;

namespace MibeVio.Estoque.ProdutoUIs
{
    /// <summary>
    /// The product registration rules (ProdutoConfig), read and saved through ProdutoConfigBLL.
    /// </summary>
    public partial class ProdutoUIConfig : ThemedWindow
    {
        /// <summary>
        /// Kept from load to save, so any field this window does not edit is saved with the value
        /// it was loaded with.
        /// </summary>
        private ProdutoConfig config;

        public ProdutoUIConfig()
        {
            InitializeComponent();
            config = ProdutoConfigBLL.get();
            chkBloquearCodProduto.IsChecked = config.BloquearCodProduto;
            chkBloquearGeracaoCodigoAutomatico.IsChecked = config.BloquearGeracaoCodigoAutomatico;
            chkValidarEan.IsChecked = config.ValidarEan;
            chkBloquearEan.IsChecked = config.BloquearEan;
            chkBloquearCadastroSemEanInformado.IsChecked = config.BloquearCadastroSemEanInformado;
            chkBloquearDuplicadoCodigoAdicional.IsChecked = config.BloquearDuplicadoCodigoAdicional;
            chkBloquearPrecoMenorQueCusto.IsChecked = config.BloquearPrecoMenorQueCusto;
            chkGerarHistoricoDescricao.IsChecked = config.GerarHistoricoDescricao;
            txtIndicadorEscala.Text = config.Produto__IndicadorEscala;
        }

        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // IsChecked is nullable; comparing with true turns both false and null into false.
                config.BloquearCodProduto = chkBloquearCodProduto.IsChecked == true;
                config.BloquearGeracaoCodigoAutomatico = chkBloquearGeracaoCodigoAutomatico.IsChecked == true;
                config.ValidarEan = chkValidarEan.IsChecked == true;
                config.BloquearEan = chkBloquearEan.IsChecked == true;
                config.BloquearCadastroSemEanInformado = chkBloquearCadastroSemEanInformado.IsChecked == true;
                config.BloquearDuplicadoCodigoAdicional = chkBloquearDuplicadoCodigoAdicional.IsChecked == true;
                config.BloquearPrecoMenorQueCusto = chkBloquearPrecoMenorQueCusto.IsChecked == true;
                config.GerarHistoricoDescricao = chkGerarHistoricoDescricao.IsChecked == true;
                config.Produto__IndicadorEscala = txtIndicadorEscala.getStringValue();
                // If this throws, Close is skipped and the edited values stay on screen for
                // another try.
                ProdutoConfigBLL.save(config);
                Close();
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
    }
}
