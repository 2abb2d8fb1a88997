/*
 * Keeps one reason record in a form next to a grid of all reasons. selObj holds the record the
 * form edits. fillForm sets it, either from a new object or from a record reloaded by Ide on
 * double click. Save copies the boxes into it, stores it, reloads the grid and resets the form to
 * a new reason. Delete acts on the grid's selected row, not on the form.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using Entity;
using Util.CustomClasses;

namespace MibeVio.Estoque.MotivoUIs
{
    /// <summary>
    /// The register of cancellation, discount and return reasons: the list of every reason and
    /// the form of the one picked (double click) or of a new one.
    /// </summary>
    public partial class MotivoView : UserControl
    {
        private readonly Principal winPai;
        /// <summary>
        /// Starts as a new reason, so save always has an object to fill even before any double
        /// click.
        /// </summary>
        private MotivoCancelamento selObj = new MotivoCancelamento();

        public MotivoView(Principal p)
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();
            winPai = p;
            // The kind combo lists each enum value above zero, with its description as the text
            // and its number, as a string, as the value.
            cbTipo.Items.AddRange(Enum.GetValues(typeof(MotivoCancelamento.TIPO_CANCELAMENTO)).Cast<System.Enum>().Distinct().Cast<MotivoCancelamento.TIPO_CANCELAMENTO>().Where(i => i > 0).Distinct()
                .Select(i => new ItemCombobox { Text = i.toStringDescription(), Value = i.toInt().ToString() }).ToArray());
            fillForm(new MotivoCancelamento());
            updateList();
        }

        // NFCE lists every reason, whatever its kind or state.
        private void updateList() => gridControl.ItemsSource = BLL.MotivoCancelamentoBLL.listByTipo(MotivoCancelamento.TIPO_CANCELAMENTO.NFCE.toInt()).OrderBy(i => i.Codigo).ToList();

        private void fillForm(MotivoCancelamento motivo)
        {
            selObj = motivo;
            // A code of zero marks a new reason, so the box shows the next code from
            // MotivoCancelamentoBLL; an existing reason keeps its own code.
            txtCodigo.EditValue = motivo.Codigo.isZero() ? BLL.MotivoCancelamentoBLL.nextCodigo() : motivo.Codigo;
            txtNome.EditValue = motivo.Nome;
            cbTipo.selectIndexFromIntValue(motivo.Tipo);
            chkInativo.IsChecked = motivo.Inativo;
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e) => fillForm(new MotivoCancelamento());

        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The record is reloaded by Ide rather than edited through the grid row, so the row
            // object is not changed by the form.
            if (gridControl.SelectedItem is MotivoCancelamento motivo) fillForm(BLL.MotivoCancelamentoBLL.get(motivo.Ide));
        }

        private void biSave_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.bResult.Content = string.Empty;
                selObj.Codigo = txtCodigo.getIntValue();
                selObj.Nome = txtNome.Text;
                selObj.Tipo = cbTipo.getIntValue(true);
                // An unset (null) checkbox saves as not inactive.
                selObj.Inativo = chkInativo.IsChecked == true;
                BLL.MotivoCancelamentoBLL.saveTransaction(selObj);
                updateList();
                // After a save the form starts again from a new object, so the next save does not
                // reuse the one just stored.
                fillForm(new MotivoCancelamento());
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.bResult.Content = string.Empty;
                if (!(gridControl.SelectedItem is MotivoCancelamento motivo)) throw new Util.Exceptions.ExceptionFP("Selecione um registro.");
                // Cancel or closing the box returns before deleting, leaving the list and the form
                // as they were.
                if (MessageBox.Show(motivo.Codigo + " - " + motivo.Nome, "Tem certeza que deseja remover o item?", MessageBoxButton.OKCancel) != MessageBoxResult.OK) return;
                BLL.MotivoCancelamentoBLL.del(motivo.Ide);
                updateList();
                fillForm(new MotivoCancelamento());
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
    }
}
