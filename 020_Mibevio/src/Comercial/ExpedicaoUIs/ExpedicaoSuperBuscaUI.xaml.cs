/*
 * Edits a SuperBuscaExpedicaoParameter in a modal window. The operation combo lists the operations
 * OperacaoBLL returns for the SaidaMercadoria type, showing Nome and keyed by Ide, and the
 * efetivação combo lists TIPO_BUSCA_MOVIMENTO values. Both selections start from the parameter's
 * current values, and confirming writes them back into that same object before closing with
 * DialogResult true.
 */
using DevExpress.Xpf.Core;
using Entity.Parameter;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using static Entity.Extensions;
using Entity.Enumerators.CommonEnumerators;
using static Util.Extensions.EnumExtension;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using BLL;

namespace MibeVio.Comercial.ExpedicaoUIs
{
    /// <summary>
    /// Interação lógica para ExpedicaoSuperBuscaUI.xaml
    /// </summary>
    public partial class ExpedicaoSuperBuscaUI : ThemedWindow
    {
        public SuperBuscaExpedicaoParameter expedicaoParameter;
        public ExpedicaoSuperBuscaUI(SuperBuscaExpedicaoParameter parameter)
        {
            InitializeComponent();
            expedicaoParameter = parameter;
            // Filled before fillCombos, which selects its current index from
            // expedicaoParameter.Efetivacao.
            cbEfetivacao.fillFrom_TIPO_BUSCA_MOVIMENTO();
            fillCombos();
        }

        private void fillCombos()
        {
            cbOperacao.listToComboBoxEditItem(OperacaoBLL.list(string.Empty, new List<String> { OperacaoTipoEntradaSaidaEnumerator.SaidaMercadoria.toStringDescription() }), "Nome", "Ide");
            cbOperacao.selectIndexFromGuidValues(expedicaoParameter.OperacoesIde);
            cbEfetivacao.selectIndexFromIntValue(expedicaoParameter.Efetivacao);
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            saveForm();
            this.DialogResult = true;
            this.Close();
        }

        private void saveForm()
        {
            // The caller's object is overwritten only on confirm; closing any other way leaves its
            // values untouched.
            expedicaoParameter.OperacoesIde = cbOperacao.getSelectedGuidValues(ReturnAllSelectEnumerator.Yes);
            expedicaoParameter.Efetivacao = cbEfetivacao.getIntValue();
        }
    }
}
