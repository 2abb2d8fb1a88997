/*
 * Lets a user override the CFOP and tax situation codes of one sale item. The constructor shows
 * the item's current codes in the "Atual" boxes and logs the access. Saving copies each filled
 * "Novo" box onto the stored item and persists it with Movimento_ProdutoBLL.updateCfopCst. Blank
 * boxes leave the existing code as it was, so the user fills in only the codes to change.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Windows;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class AjustaCfopCstItemUI : ThemedWindow
    {
        Movimento_Produto movimentoProduto;
        public AjustaCfopCstItemUI(Movimento_Produto movimentoProduto, Movimento movimento)
        {
            InitializeComponent();
            // This runs outside any try block, so an exception here leaves the constructor before
            // any field is filled.
            CommonBLL.verifBlockedByModoBridge();
            this.movimentoProduto = movimentoProduto;
            txtSequencia.EditValue = movimento.Sequencia;
            txtProdutoCodigo.EditValue = movimentoProduto.Produto.getCodigo;
            txtProdutoNome.EditValue = movimentoProduto.Produto.getNome;
            txtCfopAtual.EditValue = movimentoProduto.CFOP;
            txtCstIcmsAtual.EditValue = movimentoProduto.ICMS_CST;
            txtCsosnAtual.EditValue = movimentoProduto.CSOSN;
            txtCstIbsCbsAtual.EditValue = movimentoProduto.CstIbsCbs;
            txtCstIsAtual.EditValue = movimentoProduto.CstIs;
            txtCstPisCofinsAtual.EditValue = movimentoProduto.PIS_CST;
            txtCstIssAtual.EditValue = movimentoProduto.IssCst;
            txtCstIpiAtual.EditValue = movimentoProduto.IPI_CST;
            // The access is logged only after every field is filled, so it records only windows
            // whose constructor got this far.
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Tela.AjustarCfopCstDoItem.logAcessou(), Tela.AjustarCfopCstDoItem);
        }
        private void biSalvar_Click(object sender, RoutedEventArgs e) => ajustarInformacoes();
        private void ajustarInformacoes()
        {
            try
            {
                // The permission check runs first inside the try. If it throws, no field of the
                // item is changed and the message appears in bStatus.
                PermissionValidatorBLL.valPermissao(Tela.AjustarCfopCstDoItem, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, null);
                // Integer codes count as blank when not above zero. For example, an empty or 0
                // CFOP box keeps the current CFOP, while 5102 replaces it. The string codes below
                // use isNotEmpty instead.
                movimentoProduto.CFOP = txtCfopNovo.getIntValue().isGreaterThanZero() ? txtCfopNovo.getIntValue() : movimentoProduto.CFOP;
                movimentoProduto.ICMS_CST = txtCstIcmsNovo.getStringValue().isNotEmpty() ? txtCstIcmsNovo.getStringValue() : movimentoProduto.ICMS_CST;
                movimentoProduto.CSOSN = txtCsosnNovo.getStringValue().isNotEmpty() ? txtCsosnNovo.getStringValue() : movimentoProduto.CSOSN;
                movimentoProduto.CstIbsCbs = txtCstIbsCbsNovo.getStringValue().isNotEmpty() ? txtCstIbsCbsNovo.getStringValue() : movimentoProduto.CstIbsCbs;
                movimentoProduto.CstIs = txtCstIsNovo.getStringValue().isNotEmpty() ? txtCstIsNovo.getStringValue() : movimentoProduto.CstIs;
                movimentoProduto.PIS_CST = txtCstPisCofinsNovo.getStringValue().isNotEmpty() ? txtCstPisCofinsNovo.getStringValue() : movimentoProduto.PIS_CST;
                // PIS and COFINS share one input box, so a value typed there sets both codes to
                // the same value.
                movimentoProduto.COFINS_CST = txtCstPisCofinsNovo.getStringValue().isNotEmpty() ? txtCstPisCofinsNovo.getStringValue() : movimentoProduto.COFINS_CST;
                movimentoProduto.IssCst = txtCstIssNovo.getIntValue().isGreaterThanZero() ? txtCstIssNovo.getIntValue() : movimentoProduto.IssCst;
                movimentoProduto.IPI_CST = txtCstIpiNovo.getStringValue().isNotEmpty() ? txtCstIpiNovo.getStringValue() : movimentoProduto.IPI_CST;

                // This runs after all assignments, so the saved item holds the merged set of kept
                // and new codes.
                Movimento_ProdutoBLL.updateCfopCst(movimentoProduto);
                // Setting DialogResult closes a window opened with ShowDialog and tells the caller
                // that the save went through.
                DialogResult = true;
            }
            catch (Exception ex) { bStatus.setExceptionMessage(ex); }
        }
    }
}
