/*
 * Edits one work schedule: a code, a description, a schedule type looked up by code, a break type,
 * and for each day of the week an entry, break start, break end and exit time typed as HH:mm text.
 * initializeWindow sets the theme, fills the break-type list, checks view permission, numbers a
 * new record and fills the form. Salvar checks write permission and rebuilds every time on its
 * stored date. It then works out each day's hour and break totals through
 * JornadaTrabalhoBLL.calcTotais, saves with a log, exposes the result in jornadaTrabalho and
 * refreshes the opening list.
 */
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Configuracoes.FuncionarioUIs.JornadaTrabalhoUIs
{
    /// <summary>
    /// The register window of one jornada de trabalho: a new one takes the next code; saving hands the
    /// record back in jornadaTrabalho and refreshes the list that opened it.
    /// </summary>
    public partial class JornadaTrabalhoUI : DXWindow, IDisposable
    {
        /// <summary>
        /// Stays an empty record unless a save goes through.
        /// </summary>
        public JornadaTrabalho jornadaTrabalho { get; private set; } = new JornadaTrabalho();
        JornadaTrabalho selObj;
        JornadaTrabalhoView formPai;

        /// <summary>
        /// Without a list behind it, nothing is refreshed after a save.
        /// </summary>
        public JornadaTrabalhoUI() => initializeWindow(null);

        public JornadaTrabalhoUI(JornadaTrabalhoView pai)
        {
            formPai = pai;
            initializeWindow(null);
        }

        public JornadaTrabalhoUI(JornadaTrabalho obj, JornadaTrabalhoView pai)
        {
            formPai = pai;
            initializeWindow(obj);
        }

        void initializeWindow(JornadaTrabalho obj)
        {
            // The theme comes from the logged-in user, or the Padrao description when there is no
            // user.
            ThemeManager.SetThemeName(this, Login.get.User?.getTheme() ?? ThemeFuncionario.Padrao.toStringDescription());
            InitializeComponent();
            // Filled after InitializeComponent creates the combo and before fillForm selects the
            // record's value in it; skipZero leaves the enum's zero value out of the list.
            cmbTipoIntervalo.fillByEnum<Entity.Enumerators.ConfiguracaoEnumerators.JornadaTrabalhoEnumerators.IntervaloTipo>(skipZero: true);
            // A refused user makes the constructor throw, so the window never opens.
            BLL.PermissionValidatorBLL.valPermissao(Tela.JornadaTrabalho);
            selObj = obj ?? new JornadaTrabalho();
            // Only a new record takes its code from getLastCodigo; an edited one keeps its own.
            if (obj == null) selObj.Codigo = BLL.JornadaTrabalhoBLL.getLastCodigo();
            fillForm();
            PreviewKeyUp += (o, e) => { if (e.Key.Equals(Key.Escape)) Close(); };
        }

        public void Dispose()
        {
        }

        void fillForm()
        {
            txtCodigo.EditValue = selObj.Codigo;
            txtDescricao.Text = selObj.Descricao;
            // Shows only the code of the schedule type; on save the type is looked up again from
            // this code.
            txtTipoJornada.EditValue = selObj.objTipoJornadaTrabalho.Codigo;
            // Selects the item matching the stored break type.
            cmbTipoIntervalo.selectIndexFromIntValue(selObj.TipoIntervalo);
            // Only the time of day is shown, as HH:mm; the date part of each stored time stays in
            // selObj and is reused on save.
            txtEntradaDomingo.Text = selObj.EntradaDomingo.ToString("HH:mm");
            txtIntervaloInicioDomingo.Text = selObj.IntervaloInicioDomingo.ToString("HH:mm");
            txtIntervaloFimDomingo.Text = selObj.IntervaloFimDomingo.ToString("HH:mm");
            txtSaidaDomingo.Text = selObj.SaidaDomingo.ToString("HH:mm");
            txtEntradaSegunda.Text = selObj.EntradaSegunda.ToString("HH:mm");
            txtIntervaloInicioSegunda.Text = selObj.IntervaloInicioSegunda.ToString("HH:mm");
            txtIntervaloFimSegunda.Text = selObj.IntervaloFimSegunda.ToString("HH:mm");
            txtSaidaSegunda.Text = selObj.SaidaSegunda.ToString("HH:mm");
            txtEntradaTerca.Text = selObj.EntradaTerca.ToString("HH:mm");
            txtIntervaloInicioTerca.Text = selObj.IntervaloInicioTerca.ToString("HH:mm");
            txtIntervaloFimTerca.Text = selObj.IntervaloFimTerca.ToString("HH:mm");
            txtSaidaTerca.Text = selObj.SaidaTerca.ToString("HH:mm");
            txtEntradaQuarta.Text = selObj.EntradaQuarta.ToString("HH:mm");
            txtIntervaloInicioQuarta.Text = selObj.IntervaloInicioQuarta.ToString("HH:mm");
            txtIntervaloFimQuarta.Text = selObj.IntervaloFimQuarta.ToString("HH:mm");
            txtSaidaQuarta.Text = selObj.SaidaQuarta.ToString("HH:mm");
            txtEntradaQuinta.Text = selObj.EntradaQuinta.ToString("HH:mm");
            txtIntervaloInicioQuinta.Text = selObj.IntervaloInicioQuinta.ToString("HH:mm");
            txtIntervaloFimQuinta.Text = selObj.IntervaloFimQuinta.ToString("HH:mm");
            txtSaidaQuinta.Text = selObj.SaidaQuinta.ToString("HH:mm");
            txtEntradaSexta.Text = selObj.EntradaSexta.ToString("HH:mm");
            txtIntervaloInicioSexta.Text = selObj.IntervaloInicioSexta.ToString("HH:mm");
            txtIntervaloFimSexta.Text = selObj.IntervaloFimSexta.ToString("HH:mm");
            txtSaidaSexta.Text = selObj.SaidaSexta.ToString("HH:mm");
            txtEntradaSabado.Text = selObj.EntradaSabado.ToString("HH:mm");
            txtIntervaloInicioSabado.Text = selObj.IntervaloInicioSabado.ToString("HH:mm");
            txtIntervaloFimSabado.Text = selObj.IntervaloFimSabado.ToString("HH:mm");
            txtSaidaSabado.Text = selObj.SaidaSabado.ToString("HH:mm");
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                BLL.PermissionValidatorBLL.valPermissao(Tela.JornadaTrabalho, TipoPermissionEnumerator.Gravar);
                // The code is read back from the box, so an edit made there is what gets saved.
                selObj.Codigo = txtCodigo.getIntValue();
                selObj.Descricao = txtDescricao.Text;
                // The type is fetched by the typed code, so the saved record carries the object
                // returned for it.
                selObj.objTipoJornadaTrabalho = BLL.TipoJornadaTrabalhoBLL.get(txtTipoJornada.getIntValue());
                // Each time keeps the date already in selObj and takes the typed text as the time
                // of day: a stored 07:30 with 08:15 typed becomes 08:15 on the same date. Text
                // that TimeSpan.Parse cannot read throws a FormatException, which lands in bStatus
                // before anything is saved.
                selObj.EntradaDomingo = selObj.EntradaDomingo.Date + TimeSpan.Parse(txtEntradaDomingo.Text);
                selObj.IntervaloInicioDomingo = selObj.IntervaloInicioDomingo.Date + TimeSpan.Parse(txtIntervaloInicioDomingo.Text);
                selObj.IntervaloFimDomingo = selObj.IntervaloFimDomingo.Date + TimeSpan.Parse(txtIntervaloFimDomingo.Text);
                selObj.SaidaDomingo = selObj.SaidaDomingo.Date + TimeSpan.Parse(txtSaidaDomingo.Text);
                selObj.EntradaSegunda = selObj.EntradaSegunda.Date + TimeSpan.Parse(txtEntradaSegunda.Text);
                selObj.IntervaloInicioSegunda = selObj.IntervaloInicioSegunda.Date + TimeSpan.Parse(txtIntervaloInicioSegunda.Text);
                selObj.IntervaloFimSegunda = selObj.IntervaloFimSegunda.Date + TimeSpan.Parse(txtIntervaloFimSegunda.Text);
                selObj.SaidaSegunda = selObj.SaidaSegunda.Date + TimeSpan.Parse(txtSaidaSegunda.Text);
                selObj.EntradaTerca = selObj.EntradaTerca.Date + TimeSpan.Parse(txtEntradaTerca.Text);
                selObj.IntervaloInicioTerca = selObj.IntervaloInicioTerca.Date + TimeSpan.Parse(txtIntervaloInicioTerca.Text);
                selObj.IntervaloFimTerca = selObj.IntervaloFimTerca.Date + TimeSpan.Parse(txtIntervaloFimTerca.Text);
                selObj.SaidaTerca = selObj.SaidaTerca.Date + TimeSpan.Parse(txtSaidaTerca.Text);
                selObj.EntradaQuarta = selObj.EntradaQuarta.Date + TimeSpan.Parse(txtEntradaQuarta.Text);
                selObj.IntervaloInicioQuarta = selObj.IntervaloInicioQuarta.Date + TimeSpan.Parse(txtIntervaloInicioQuarta.Text);
                selObj.IntervaloFimQuarta = selObj.IntervaloFimQuarta.Date + TimeSpan.Parse(txtIntervaloFimQuarta.Text);
                selObj.SaidaQuarta = selObj.SaidaQuarta.Date + TimeSpan.Parse(txtSaidaQuarta.Text);
                selObj.EntradaQuinta = selObj.EntradaQuinta.Date + TimeSpan.Parse(txtEntradaQuinta.Text);
                selObj.IntervaloInicioQuinta = selObj.IntervaloInicioQuinta.Date + TimeSpan.Parse(txtIntervaloInicioQuinta.Text);
                selObj.IntervaloFimQuinta = selObj.IntervaloFimQuinta.Date + TimeSpan.Parse(txtIntervaloFimQuinta.Text);
                selObj.SaidaQuinta = selObj.SaidaQuinta.Date + TimeSpan.Parse(txtSaidaQuinta.Text);
                selObj.EntradaSexta = selObj.EntradaSexta.Date + TimeSpan.Parse(txtEntradaSexta.Text);
                selObj.IntervaloInicioSexta = selObj.IntervaloInicioSexta.Date + TimeSpan.Parse(txtIntervaloInicioSexta.Text);
                selObj.IntervaloFimSexta = selObj.IntervaloFimSexta.Date + TimeSpan.Parse(txtIntervaloFimSexta.Text);
                selObj.SaidaSexta = selObj.SaidaSexta.Date + TimeSpan.Parse(txtSaidaSexta.Text);
                selObj.EntradaSabado = selObj.EntradaSabado.Date + TimeSpan.Parse(txtEntradaSabado.Text);
                selObj.IntervaloInicioSabado = selObj.IntervaloInicioSabado.Date + TimeSpan.Parse(txtIntervaloInicioSabado.Text);
                selObj.IntervaloFimSabado = selObj.IntervaloFimSabado.Date + TimeSpan.Parse(txtIntervaloFimSabado.Text);
                selObj.SaidaSabado = selObj.SaidaSabado.Date + TimeSpan.Parse(txtSaidaSabado.Text);
                // The break type is stored before the totals are worked out, so selObj already
                // carries it when it is handed to calcTotais.
                selObj.TipoIntervalo = cmbTipoIntervalo.getIntValue(false);
                // Each day's hours and break (its length, the start and end typed) from the times.
                void dia(DateTime entrada, DateTime inicio, DateTime fim, DateTime saida, Action<decimal, decimal> totais)
                {
                    // The break length is the end minus the start time of day: 12:00 to 13:30
                    // gives 1 h 30 min, which toHora turns into the decimal passed on; an end
                    // before the start gives a negative span.
                    decimal intervalo = (fim.TimeOfDay - inicio.TimeOfDay).toHora();
                    // calcTotais receives selObj and the times in the order break start, entry,
                    // exit, break end, then the break length; the callback writes its result as
                    // the day's hour total and the break length as the day's break total.
                    totais(BLL.JornadaTrabalhoBLL.calcTotais(selObj, inicio.TimeOfDay, entrada.TimeOfDay, saida.TimeOfDay, fim.TimeOfDay, intervalo), intervalo);
                }
                // The days run after all times are parsed, since dia reads the updated fields of
                // selObj; each lambda writes that day's pair of totals.
                dia(selObj.EntradaDomingo, selObj.IntervaloInicioDomingo, selObj.IntervaloFimDomingo, selObj.SaidaDomingo, (h, i) => { selObj.TotalHorasDomingo = h; selObj.TotalIntervaloDomingo = i; });
                dia(selObj.EntradaSegunda, selObj.IntervaloInicioSegunda, selObj.IntervaloFimSegunda, selObj.SaidaSegunda, (h, i) => { selObj.TotalHorasSegunda = h; selObj.TotalIntervaloSegunda = i; });
                dia(selObj.EntradaTerca, selObj.IntervaloInicioTerca, selObj.IntervaloFimTerca, selObj.SaidaTerca, (h, i) => { selObj.TotalHorasTerca = h; selObj.TotalIntervaloTerca = i; });
                dia(selObj.EntradaQuarta, selObj.IntervaloInicioQuarta, selObj.IntervaloFimQuarta, selObj.SaidaQuarta, (h, i) => { selObj.TotalHorasQuarta = h; selObj.TotalIntervaloQuarta = i; });
                dia(selObj.EntradaQuinta, selObj.IntervaloInicioQuinta, selObj.IntervaloFimQuinta, selObj.SaidaQuinta, (h, i) => { selObj.TotalHorasQuinta = h; selObj.TotalIntervaloQuinta = i; });
                dia(selObj.EntradaSexta, selObj.IntervaloInicioSexta, selObj.IntervaloFimSexta, selObj.SaidaSexta, (h, i) => { selObj.TotalHorasSexta = h; selObj.TotalIntervaloSexta = i; });
                dia(selObj.EntradaSabado, selObj.IntervaloInicioSabado, selObj.IntervaloFimSabado, selObj.SaidaSabado, (h, i) => { selObj.TotalHorasSabado = h; selObj.TotalIntervaloSabado = i; });
                // Saving comes after all seven days' totals are set, so the record is stored with
                // totals matching the typed times.
                BLL.JornadaTrabalhoBLL.saveComLogTransaction(selObj);
                // Set only after a save that did not throw.
                jornadaTrabalho = selObj;
                formPai?.updateGrid();
                Close();
            }
            catch (Exception ex)
            {
                // A parse, lookup, permission or save error is shown here and the window stays
                // open for correction.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}
