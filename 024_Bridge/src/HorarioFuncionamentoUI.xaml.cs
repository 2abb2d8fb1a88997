/*
 * Edits the stored opening-hour records, each holding week days and Bridge modules as bit flags
 * plus an opening and a closing time. The grid wraps each record in a Linha that renders those
 * flags and times as text. Selecting a row or pressing New sets selObject, the record the form
 * shows and edits. Save and Delete write through HorarioFuncionamentoBLL and reload the grid, and
 * any exception text goes to lblStatus.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators;
using System;
using System.Linq;
using System.Windows;
using Util;
using Util.Extensions;

namespace Bridge
{
    /// <summary>
    /// The branch's opening hours for the Bridge's order modules (CCM Pedido, iFood, TelriBex):
    /// the week days and modules each row is for, and its opening and closing times.
    /// </summary>
    public partial class HorarioFuncionamentoUI : ThemedWindow
    {
        /// <summary>
        /// A row of the grid, with its days and modules as text.
        /// </summary>
        public class Linha
        {
            public HorarioFuncionamento Registro { get; set; }
            public string Dias => Tool.Dia_Semana(Registro.DiaSemana);
            /// <summary>
            /// Distinct drops enum names that share a value, and None and ALL are skipped; each
            /// remaining module whose bit is set in Modulo adds its description. For example,
            /// Modulo holding CcmPedido and IFood lists both descriptions joined by ", ".
            /// </summary>
            public string Modulos => string.Join(", ", Enum.GetValues(typeof(ModuloBridge)).Cast<System.Enum>().Distinct().Cast<ModuloBridge>()
                .Where(i => !i.Equals(ModuloBridge.None) && !i.Equals(ModuloBridge.ALL) && Registro.Modulo.containsBitwise(i.toInt())).Select(i => i.toStringDescription()));
            public string Abertura => Registro.HorarioAbertura.ToString("HH:mm");
            public string Fechamento => Registro.HorarioFechamento.ToString("HH:mm");
        }

        /// <summary>
        /// Starts as an empty record so the form and Save work before any row is picked.
        /// </summary>
        private HorarioFuncionamento selObject = new HorarioFuncionamento();

        public HorarioFuncionamentoUI()
        {
            InitializeComponent();
            fillGrid();
        }

        private void fillGrid() => gridHorarios.ItemsSource = HorarioFuncionamentoBLL.list().Select(i => new Linha { Registro = i }).ToList();

        private void fillForm()
        {
            var dias = selObject.DiaSemana;
            // Sunday's flag comes from the eighth argument, and the first argument is always
            // false; btnSalvar_Click passes the days in the same positions, so loading and saving
            // agree.
            chkDomingo.IsChecked = dias.containsBitwise(Tool.getFlagDia_Semana(false, false, false, false, false, false, false, true));
            chkSegunda.IsChecked = dias.containsBitwise(Tool.getFlagDia_Semana(false, true, false, false, false, false, false, false));
            chkTerca.IsChecked = dias.containsBitwise(Tool.getFlagDia_Semana(false, false, true, false, false, false, false, false));
            chkQuarta.IsChecked = dias.containsBitwise(Tool.getFlagDia_Semana(false, false, false, true, false, false, false, false));
            chkQuinta.IsChecked = dias.containsBitwise(Tool.getFlagDia_Semana(false, false, false, false, true, false, false, false));
            chkSexta.IsChecked = dias.containsBitwise(Tool.getFlagDia_Semana(false, false, false, false, false, true, false, false));
            chkSabado.IsChecked = dias.containsBitwise(Tool.getFlagDia_Semana(false, false, false, false, false, false, true, false));
            chkCcmPedido.IsChecked = selObject.Modulo.containsBitwise(ModuloBridge.CcmPedido.toInt());
            chkIFood.IsChecked = selObject.Modulo.containsBitwise(ModuloBridge.IFood.toInt());
            chkTelriBex.IsChecked = selObject.Modulo.containsBitwise(ModuloBridge.TelriBex.toInt());
            // An empty Ide marks a record not yet saved, so the time boxes start blank instead of
            // showing its default times.
            txtAbertura.Text = selObject.Ide.isEmpty() ? string.Empty : selObject.HorarioAbertura.ToString("HH:mm");
            txtFechamento.Text = selObject.Ide.isEmpty() ? string.Empty : selObject.HorarioFechamento.ToString("HH:mm");
        }

        private void gridHorarios_SelectedItemChanged(object sender, DevExpress.Xpf.Grid.SelectedItemChangedEventArgs e)
        {
            // A cleared selection is not a Linha, so the form keeps the record it had.
            if (gridHorarios.SelectedItem is Linha linha)
            {
                selObject = linha.Registro;
                fillForm();
            }
        }

        private void btnNovo_Click(object sender, RoutedEventArgs e)
        {
            selObject = new HorarioFuncionamento();
            fillForm();
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                lblStatus.Text = string.Empty;
                // Both boxes must parse as a time span, for example "08:30"; if either fails,
                // nothing on the record is changed.
                if (!TimeSpan.TryParse(txtAbertura.Text, out TimeSpan abertura) || !TimeSpan.TryParse(txtFechamento.Text, out TimeSpan fechamento))
                    throw new Util.Exceptions.ExceptionFP("Informe os horários de abertura e de fechamento (HH:mm).");

                selObject.DiaSemana = Tool.getFlagDia_Semana(false, chkSegunda.IsChecked.toBool(), chkTerca.IsChecked.toBool(), chkQuarta.IsChecked.toBool(),
                    chkQuinta.IsChecked.toBool(), chkSexta.IsChecked.toBool(), chkSabado.IsChecked.toBool(), chkDomingo.IsChecked.toBool());
                // The value is the sum of the checked modules' values, so with no box checked it
                // is zero.
                selObject.Modulo = (chkCcmPedido.IsChecked.toBool() ? ModuloBridge.CcmPedido.toInt() : 0)
                    + (chkIFood.IsChecked.toBool() ? ModuloBridge.IFood.toInt() : 0)
                    + (chkTelriBex.IsChecked.toBool() ? ModuloBridge.TelriBex.toInt() : 0);
                // Only the time of day is kept in use; the date is today's, so "08:30" becomes
                // today at 08:30.
                selObject.HorarioAbertura = DateTime.Today.Add(abertura);
                selObject.HorarioFechamento = DateTime.Today.Add(fechamento);

                HorarioFuncionamentoBLL.save(selObject);
                fillGrid();
            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.getExceptionMessage();
            }
        }

        private void btnExcluir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                lblStatus.Text = string.Empty;
                // A record with no Ide was never saved, so there is nothing to delete.
                if (selObject.Ide.isEmpty()) return;
                HorarioFuncionamentoBLL.del(selObject);
                // After deleting, the form switches to a fresh record so a later Save creates a
                // new one.
                selObject = new HorarioFuncionamento();
                fillForm();
                fillGrid();
            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.getExceptionMessage();
            }
        }
    }
}
