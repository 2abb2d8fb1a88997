/*
 * Extension helpers that let WPF screens built on DevExpress editors read and write their values
 * through one shared convention. Enum fillers add ItemCombobox entries whose Text is the member's
 * description and whose Value is its integer as text. getIntValue, selectIndexFromIntValue and
 * setDataEdits read that Value back. Multi-select readers and setters share a marker: a full
 * selection can come back as the single code 0, and a list containing 0 selects every item again.
 * Other groups cover grid selection checks and cell reads, pipe-delimited SPED fields, report
 * layouts and exception messages. The on-screen keyboard keeps its Shift and Caps handling in
 * static lists that criaTecladoAlpha must fill before any key is pressed.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.BarCodes;
using DevExpress.Utils;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.XtraReports.UI;
using Entity.Collections;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.MovimentoEnumerators;
using Entity.Sintegra;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using WpfKb.Controls;
using WpfKb.LogicalKeys;
using DevExpress.Drawing.Extensions;
using Entity.Enumerators.CommonEnumerators;
#endregion
 
namespace Entity
{
    /// <summary>
    /// All members are static helpers. The only state is the three keyboard lists below, and every
    /// alpha keyboard built here shares them, so the keyboard built most recently is the one whose
    /// Shift and Caps handling they drive.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Every on-screen key of the last keyboard built by criaTecladoAlpha; each key's press
        /// event is wired to OnScreenKeyPress. Null until that method first runs.
        /// </summary>
        private static List<OnScreenKey> _allOnScreenKeys;
        /// <summary>
        /// The logical keys behind those on-screen keys. The Shift and Caps handlers scan this list
        /// to switch each case-sensitive or shift-sensitive key between its two labels.
        /// </summary>
        private static List<ILogicalKey> _allLogicalKeys;
        /// <summary>
        /// The modifier keys among the logical keys, Shift and Caps in the keyboard built here,
        /// whose state is resynchronised after presses.
        /// </summary>
        private static List<ModifierKeyBase> _modifierKeys;

        #region ComboBox
        /// <summary>
        /// Turns the selected date shortcut into a start and an end written to the two date
        /// editors. The combo's Value is read as an int and cast to AtalhoData, so the items must
        /// come from fillShortcutData or another filler using the same enum values.
        /// getCurrentUserShortcutData repeats the same table of ranges, so a change to one range
        /// belongs in both.
        /// </summary>
        public static void setDataEdits(this ComboBoxEdit cbe, DateEdit datain, DateEdit datafn)
        {
            // Taking the date part once anchors every branch to the same midnight, even if the
            // clock passes a day boundary while the method runs.
            var now = DateTime.Now.Date;

            // With nothing selected getIntValue yields -1, and a value matching none of the
            // branches below reaches the final throw.
            var atalho = (AtalhoData)cbe.getIntValue();
            if (atalho.Equals(AtalhoData.Hoje))
            {
                datain.EditValue = now.Date;
                datafn.EditValue = now.endOfDay();
            }
            else if (atalho.Equals(AtalhoData.Ontem))
            {
                // Moves back one day before taking the end, so the range covers the whole previous
                // day.
                datain.EditValue = now.Date.AddDays(-1);
                datafn.EditValue = now.Date.AddDays(-1).endOfDay();
            }
            else if (atalho.Equals(AtalhoData.EssaSemana))
            {
                // Weeks start on Monday here; the next-week and last-week cases shift both ends of
                // this range by seven days.
                datain.EditValue = now.startOfWeek(DayOfWeek.Monday);
                datafn.EditValue = now.endOfWeek(DayOfWeek.Monday);
            }
            else if (atalho.Equals(AtalhoData.EsseAno))
            {
                datain.EditValue = now.startOfYear();
                datafn.EditValue = now.endOfYear();
            }
            else if (atalho.Equals(AtalhoData.EsseMes))
            {
                datain.EditValue = now.startOfMonth();
                // The month-end helper is followed by endOfDay for month ranges, while the week
                // and year helpers are used alone.
                datafn.EditValue = now.endOfMonth().endOfDay();
            }
            else if (atalho.Equals(AtalhoData.ProximaSemana))
            {
                datain.EditValue = now.startOfWeek(DayOfWeek.Monday).AddDays(7);
                datafn.EditValue = now.endOfWeek(DayOfWeek.Monday).AddDays(7);
            }
            else if (atalho.Equals(AtalhoData.ProximoAno))
            {
                datain.EditValue = now.AddYears(1).startOfYear();
                datafn.EditValue = now.AddYears(1).endOfYear();
            }
            else if (atalho.Equals(AtalhoData.ProximoMes))
            {
                datain.EditValue = now.AddMonths(1).startOfMonth();
                datafn.EditValue = now.AddMonths(1).endOfMonth().endOfDay();
            }
            else if (atalho.Equals(AtalhoData.UltimaSemana))
            {
                datain.EditValue = now.startOfWeek(DayOfWeek.Monday).AddDays(-7);
                datafn.EditValue = now.endOfWeek(DayOfWeek.Monday).AddDays(-7);
            }
            else if (atalho.Equals(AtalhoData.Ultimos7Dias))
            {
                // Counting today, six days back gives seven calendar days: run on the 10th, the
                // range starts on the 4th at midnight and ends at the end of the 10th.
                datain.EditValue = now.AddDays(-6);
                datafn.EditValue = now.endOfDay();
            }
            else if (atalho.Equals(AtalhoData.Ultimos30Dias))
            {
                // Likewise 29 days back gives thirty days including today: run on the 30th of a
                // month, the start is the 1st.
                datain.EditValue = now.AddDays(-29);
                datafn.EditValue = now.endOfDay();
            }
            else if (atalho.Equals(AtalhoData.UltimoAno))
            {
                datain.EditValue = now.AddYears(-1).startOfYear();
                datafn.EditValue = now.AddYears(-1).endOfYear();
            }
            else if (atalho.Equals(AtalhoData.UltimoMes))
            {
                datain.EditValue = now.AddMonths(-1).startOfMonth();
                datafn.EditValue = now.AddMonths(-1).endOfMonth().endOfDay();
            }
            else if (atalho.Equals(AtalhoData.Customizado))
            {
                // Clearing both editors leaves the range for the user to type by hand.
                datain.EditValue = null;
                datafn.EditValue = null;
            }
            else throw new ExceptionFP("Não foi possível determinar o atalho");
        }
        /// <summary>
        /// Returns the same ranges as setDataEdits for the shortcut stored on the logged-in user,
        /// without touching any editor. Unlike setDataEdits it never throws: Customizado and any
        /// unknown value fall through to a default DateRangeVr.
        /// </summary>
        public static DateRangeVr getCurrentUserShortcutData()
        {
            var now = DateTime.Now.Date;

            // DefaultShortcutData is the same number fillShortcutData uses as the combo's selected
            // index.
            var atalho = Login.get.User.DefaultShortcutData.toEnum<AtalhoData>();
            if (atalho.Equals(AtalhoData.Hoje)) return new DateRangeVr(now.Date, now.endOfDay());
            else if (atalho.Equals(AtalhoData.Ontem)) return new DateRangeVr(now.Date.AddDays(-1), now.Date.AddDays(-1).endOfDay());
            else if (atalho.Equals(AtalhoData.EssaSemana)) return new DateRangeVr(now.startOfWeek(DayOfWeek.Monday), now.endOfWeek(DayOfWeek.Monday));
            else if (atalho.Equals(AtalhoData.EsseAno)) return new DateRangeVr(now.startOfYear(), now.endOfYear());
            else if (atalho.Equals(AtalhoData.EsseMes)) return new DateRangeVr(now.startOfMonth(), now.endOfMonth().endOfDay());
            else if (atalho.Equals(AtalhoData.ProximaSemana)) return new DateRangeVr(now.startOfWeek(DayOfWeek.Monday).AddDays(7), now.endOfWeek(DayOfWeek.Monday).AddDays(7));
            else if (atalho.Equals(AtalhoData.ProximoAno)) return new DateRangeVr(now.AddYears(1).startOfYear(), now.AddYears(1).endOfYear());
            else if (atalho.Equals(AtalhoData.ProximoMes)) return new DateRangeVr(now.AddMonths(1).startOfMonth(), now.AddMonths(1).endOfMonth().endOfDay());
            else if (atalho.Equals(AtalhoData.UltimaSemana)) return new DateRangeVr(now.startOfWeek(DayOfWeek.Monday).AddDays(-7), now.endOfWeek(DayOfWeek.Monday).AddDays(-7));
            else if (atalho.Equals(AtalhoData.Ultimos7Dias)) return new DateRangeVr(now.AddDays(-6), now.endOfDay());
            else if (atalho.Equals(AtalhoData.Ultimos30Dias)) return new DateRangeVr(now.AddDays(-29), now.endOfDay());
            else if (atalho.Equals(AtalhoData.UltimoAno)) return new DateRangeVr(now.AddYears(-1).startOfYear(), now.AddYears(-1).endOfYear());
            else if (atalho.Equals(AtalhoData.UltimoMes)) return new DateRangeVr(now.AddMonths(-1).startOfMonth(), now.AddMonths(-1).endOfMonth().endOfDay());
            else return new DateRangeVr();
        }
        #endregion

        #region DateEdit
        /// <summary>
        /// Reads the editor's displayed text rather than EditValue. A blank mask still shows
        /// slashes and underscores, so those are stripped first; if nothing is left, a fixed
        /// fallback in year 1900 is returned. Any other text goes to DateTime.Parse in the current
        /// culture, which throws on a partly typed date.
        /// </summary>
        public static DateTime toDateTime(this DateEdit txtDate)
        {
            if (string.IsNullOrEmpty(txtDate.DisplayText.Replace("/", string.Empty).Replace("_", string.Empty))) return new DateTime(1900, 1, 1);
            return DateTime.Parse(txtDate.DisplayText);
        }
        /// <summary>
        /// Midnight of the next day minus one second: a reading of day D at 14:30 becomes D at
        /// 23:59:59. A blank editor's fallback goes through the same steps.
        /// </summary>
        public static DateTime getEndOfDay(this DateEdit txtDate)
        {
            var day = txtDate.toDateTime();
            day = day.Date;
            day = day.AddDays(1);
            return day.AddSeconds(-1);
        }
        /// <summary>
        /// Keeps only the date part of the same reading, so the time becomes midnight.
        /// </summary>
        public static DateTime getStartOfDay(this DateEdit txtDate)
        {
            return txtDate.toDateTime().Date;
        }
        /// <summary>
        /// Unlike toDateTime this never throws: a null editor, empty text or text rejected by
        /// DateTime.TryParse all give Tool.getDefaultDateTime(). Text that parses is then converted
        /// by the string toDateTime helper.
        /// </summary>
        public static DateTime getDateTimeValue(this DateEdit txt)
        {
            return txt != null
                    ? !txt.DisplayText.isEmpty()
                            ? DateTime.TryParse(txt.DisplayText, out _)
                                    ? txt.DisplayText.toDateTime()
                                    : Tool.getDefaultDateTime()
                            : Tool.getDefaultDateTime()
                    : Tool.getDefaultDateTime();
        }
        /// <summary>
        /// Substitutes the current moment, time included, when the editor holds the default date.
        /// </summary>
        public static DateTime getDateTimeValueOrDateTimeNow(this DateEdit txt) => getDateTimeValue(txt).isDefaultDate() ? DateTime.Now : getDateTimeValue(txt);
        #endregion

        #region Popular

        /// <summary>
        /// Fillers in this region share one shape: one ItemCombobox per enum value, with Text from
        /// the description and Value the integer as text, the form getIntValue reads back. Like
        /// many fillers here this one appends without clearing, so a second call lists every value
        /// twice.
        /// </summary>
        public static void fillFrom_TIPO_CONTATO(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(TipoContato)))
            {
                var item = new ItemCombobox
                {
                    Text = ((TipoContato)tipoData).toStringDescription(),
                    Value = ((TipoContato)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_TIPO_COBRANCA_COUVERT(this ComboBoxEdit cbe)
        {
            // Enum.GetValues returns one entry per name, so two names sharing a number would
            // appear twice; casting to Enum and taking Distinct keeps one item per number.
            foreach (var tipoData in Enum.GetValues(typeof(Configs.Gourmet_Config.TIPO_COBRANCA_COUVERT)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Configs.Gourmet_Config.TIPO_COBRANCA_COUVERT)tipoData).toStringDescription(),
                    Value = ((Configs.Gourmet_Config.TIPO_COBRANCA_COUVERT)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_APOS_EFETIVAR_ToGourmet(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Configs.Gourmet_Config.APOS_EFETIVAR)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Configs.Gourmet_Config.APOS_EFETIVAR)tipoData).toStringDescription(),
                    Value = ((Configs.Gourmet_Config.APOS_EFETIVAR)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_APOS_EFETIVAR_ToPdv(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Configs.Saida_Config.APOS_EFETIVAR)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Configs.Saida_Config.APOS_EFETIVAR)tipoData).toStringDescription(),
                    Value = ((Configs.Saida_Config.APOS_EFETIVAR)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_TIPO_DATA_REAJUSTE(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Produto.TIPO_DATA_REAJUSTE)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Produto.TIPO_DATA_REAJUSTE)tipoData).toStringDescription(),
                    Value = ((Produto.TIPO_DATA_REAJUSTE)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_TIPO_IMPRESSAO_AUTO_ITEM(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(TipoImpressaoAutomaticaItem)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((TipoImpressaoAutomaticaItem)tipoData).toStringDescription(),
                    Value = ((TipoImpressaoAutomaticaItem)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_TIPO_IMPRESSAO_AUTO_MOV(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(TipoImpressaoAutomaticaMovimento)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((TipoImpressaoAutomaticaMovimento)tipoData).toStringDescription(),
                    Value = ((TipoImpressaoAutomaticaMovimento)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_MODO_ABERTURA(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Gourmet_Config.MODO_ABERTURA)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Gourmet_Config.MODO_ABERTURA)tipoData).toStringDescription(),
                    Value = ((Gourmet_Config.MODO_ABERTURA)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_STATUS_MESA(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Movimento_Mesa.STATUS_MESA)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Movimento_Mesa.STATUS_MESA)tipoData).equalsEnum(Movimento_Mesa.STATUS_MESA.FECHADA) ? "Fechada" : ((Movimento_Mesa.STATUS_MESA)tipoData).toStringDescription(),
                    Value = ((Movimento_Mesa.STATUS_MESA)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_TIPO_MESA(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Mesa.TIPO_MESA)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Mesa.TIPO_MESA)tipoData).toStringDescription(),
                    Value = ((Mesa.TIPO_MESA)tipoData).toInt().ToString()
                };

                // ENTREGADOR is left out, so it cannot be chosen from this list even though it is
                // a member of the enum.
                if (!((Mesa.TIPO_MESA)tipoData).toInt().Equals(Mesa.TIPO_MESA.ENTREGADOR.toInt()))
                {
                    cbe.Items.Add(item);
                }
            }
        }
        public static void fillFrom_TIPO_ADICIONAL(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Adicional.TIPO_ADICIONAL)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Adicional.TIPO_ADICIONAL)tipoData).toStringDescription(),
                    Value = ((Adicional.TIPO_ADICIONAL)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFromDiasSemanaSql(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(DiasSemanaSql)))
            {
                if (!((DiasSemanaSql)tipoData).equalsEnum(DiasSemanaSql.todos))
                {
                    var item = new ItemCombobox
                    {
                        Text = ((DiasSemanaSql)tipoData).toStringDescription(),
                        Value = ((DiasSemanaSql)tipoData).toInt().ToString()
                    };

                    cbe.Items.Add(item);
                    cbe.SelectedItems.Add(item);
                }
            }
        }
        public static void fillFrom_COBRANCA_TAXA_ENTREGA(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Gourmet_Config.COBRANCA_TAXA_ENTREGA)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Gourmet_Config.COBRANCA_TAXA_ENTREGA)tipoData).toStringDescription(),
                    Value = ((Gourmet_Config.COBRANCA_TAXA_ENTREGA)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_FORMATO_TEMPO_PRE_BLOQUEIO_RESERVA(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Gourmet_Config.FORMATO_TEMPO_PRE_BLOQUEIO_RESERVA)))
            {
                var item = new ItemCombobox
                {
                    Text = ((Gourmet_Config.FORMATO_TEMPO_PRE_BLOQUEIO_RESERVA)tipoData).toStringDescription(),
                    Value = ((Gourmet_Config.FORMATO_TEMPO_PRE_BLOQUEIO_RESERVA)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_MODO_CARREGAR_ITENS(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Gourmet_Config.MODO_CARREGAR_ITENS)))
            {
                var item = new ItemCombobox
                {
                    Text = ((Gourmet_Config.MODO_CARREGAR_ITENS)tipoData).toStringDescription(),
                    Value = ((Gourmet_Config.MODO_CARREGAR_ITENS)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_TIPO_VEICULO(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Veiculo.TIPO_VEICULO)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Veiculo.TIPO_VEICULO)tipoData).toStringDescription(),
                    Value = ((Veiculo.TIPO_VEICULO)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_BALANCA_MARCA(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Impressoras.BALANCA_MARCA)))
            {
                var item = new ItemCombobox
                {
                    Text = ((Impressoras.BALANCA_MARCA)tipoData).toStringDescription(),
                    Value = ((Impressoras.BALANCA_MARCA)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_TIPO_COMBUSTIVEL(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Veiculo.TIPO_COMBUSTIVEL)))
            {
                var item = new ItemCombobox
                {
                    Text = ((Veiculo.TIPO_COMBUSTIVEL)tipoData).toStringDescription(),
                    Value = ((Veiculo.TIPO_COMBUSTIVEL)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_ORIGEM_MERCADORIA(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Produto.ORIGEM_MERCADORIA)))
            {
                var item = new ItemCombobox
                {
                    Text = string.Format("{0} - {1}", ((Produto.ORIGEM_MERCADORIA)tipoData).toInt(), ((Produto.ORIGEM_MERCADORIA)tipoData).toStringDescription()),
                    Value = ((Produto.ORIGEM_MERCADORIA)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        /// <summary>
        /// The same list for a grid column's editor settings, whose Items take the same
        /// ItemCombobox objects.
        /// </summary>
        public static void fillFromOrigemMercadoria(this DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Produto.ORIGEM_MERCADORIA)))
            {
                var item = new ItemCombobox
                {
                    Text = string.Format("{0} - {1}", ((Produto.ORIGEM_MERCADORIA)tipoData).toInt(), ((Produto.ORIGEM_MERCADORIA)tipoData).toStringDescription()),
                    Value = ((Produto.ORIGEM_MERCADORIA)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_PERFIL_SPED(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Filial.PERFIL_APRESENTACAO_SPED)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Filial.PERFIL_APRESENTACAO_SPED)tipoData).toStringDescription(),
                    Value = ((Filial.PERFIL_APRESENTACAO_SPED)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_INDICADOR_ATIVIDADE_SPED(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Filial.INDICADOR_ATIVIDADE_SPED)))
            {
                var item = new ItemCombobox
                {
                    Text = ((Filial.INDICADOR_ATIVIDADE_SPED)tipoData).toStringDescription(),
                    Value = ((Filial.INDICADOR_ATIVIDADE_SPED)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_REGIME_INCIDENCIA_TRIBUTARIA(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Filial.REGIME_INCIDENCIA_TRIBUTARIA)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Filial.REGIME_INCIDENCIA_TRIBUTARIA)tipoData).toStringDescription(),
                    Value = ((Filial.REGIME_INCIDENCIA_TRIBUTARIA)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_INDICADOR_NATUREZA_PESSOA_JURIDICA(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Filial.INDICADOR_NATUREZA_PESSOA_JURIDICA)))
            {
                var item = new ItemCombobox
                {
                    Text = ((Filial.INDICADOR_NATUREZA_PESSOA_JURIDICA)tipoData).toStringDescription(),
                    Value = ((Filial.INDICADOR_NATUREZA_PESSOA_JURIDICA)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_TIPO_CONTRIBUICAO_APURADA(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Filial.TIPO_CONTRIBUICAO_APURADA)))
            {
                var item = new ItemCombobox
                {
                    Text = ((Filial.TIPO_CONTRIBUICAO_APURADA)tipoData).toStringDescription(),
                    Value = ((Filial.TIPO_CONTRIBUICAO_APURADA)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        /// <summary>
        /// With firstItemEmpty the list opens with an item that has no Text and the Value "0",
        /// which getIntValue reads back as 0.
        /// </summary>
        public static void fillFrom_PRIORIDADE(this ComboBoxEdit cbe, bool firstItemEmpty = false)
        {
            if (firstItemEmpty)
                cbe.Items.Add(new ItemCombobox
                {
                    Value = 0.ToString()
                });

            foreach (var tipoData in Enum.GetValues(typeof(Movimento_OS.PRIORIDADE)))
            {
                var item = new ItemCombobox
                {
                    Text = ((Movimento_OS.PRIORIDADE)tipoData).toStringDescription(),
                    Value = ((Movimento_OS.PRIORIDADE)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_TIPO_BAIXA_ESTOQUE(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Operacao.TIPO_BAIXA_ESTOQUE)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Operacao.TIPO_BAIXA_ESTOQUE)tipoData).toStringDescription(),
                    Value = ((Operacao.TIPO_BAIXA_ESTOQUE)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_TIPO_DATA_OS(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Movimento_OS.TIPO_DATA_OS)))
            {
                var item = new ItemCombobox
                {
                    Text = ((Movimento_OS.TIPO_DATA_OS)tipoData).toStringDescription(),
                    Value = ((Movimento_OS.TIPO_DATA_OS)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        /// <summary>
        /// Blank entry with Value "0". fillFrom_TIPO_NATUREZA_OPERACAO calls it so that choosing no
        /// operation reads back as 0.
        /// </summary>
        private static void insertEmptyValue(this ComboBoxEdit cbe)
        {
            cbe.Items.Add(new ItemCombobox
            {
                Text = string.Empty,
                Value = 0.ToString()
            });
        }

        public static void fillFrom_PRECO_CALCULO_COMBINACOES(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Gourmet_Config.TIPO_CALCULO_COMBINACOES)))
            {
                var item = new ItemCombobox
                {
                    Text = ((Gourmet_Config.TIPO_CALCULO_COMBINACOES)tipoData).toStringDescription(),
                    Value = ((Gourmet_Config.TIPO_CALCULO_COMBINACOES)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_CAMPO_ORDENACAO(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(LayoutImpressao.CAMPO_ORDENACAO)))
            {
                var item = new ItemCombobox
                {
                    Text = ((LayoutImpressao.CAMPO_ORDENACAO)tipoData).toStringDescription(),
                    Value = ((LayoutImpressao.CAMPO_ORDENACAO)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        /// <summary>
        /// Clears and refills from AtalhoData, then selects the user's stored shortcut. That number
        /// is used as an item index, not matched against Value, so it lands on the right item only
        /// while the enum's values run 0, 1, 2 and so on, the ascending order in which GetValues
        /// lists them.
        /// </summary>
        public static void fillShortcutData(this ComboBoxEdit cbe)
        {
            cbe.Items.Clear();
            foreach (var tipoData in Enum.GetValues(typeof(AtalhoData)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((AtalhoData)tipoData).toStringDescription(),
                    Value = ((AtalhoData)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }

            cbe.SelectedIndex = Login.get.User.DefaultShortcutData;
        }
        /// <summary>
        /// Clears and fills the TipoData list and selects the first entry; changeMaskDate reads
        /// whichever TipoData list a screen uses.
        /// </summary>
        public static void fillFrom_TIPO_DATA_COMPLETO(this ComboBoxEdit cbe)
        {
            cbe.Items.Clear();
            foreach (var tipoData in Enum.GetValues(typeof(TipoData)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((TipoData)tipoData).toStringDescription(),
                    Value = ((TipoData)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }

            cbe.SelectedIndex = 0;
        }
        public static void fillFrom_TIPO_DATA(this ComboBoxEdit cbe)
        {
            cbe.Items.Clear();
            foreach (var tipoData in Enum.GetValues(typeof(TipoData)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((TipoData)tipoData).toStringDescription(),
                    Value = ((TipoData)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            } 
            cbe.SelectedIndex = 0;
        }
        public static void fillFrom_TIPO_BUSCA_MOVIMENTO(this ComboBoxEdit cbe, bool visualizarOpcaoApagado = true, bool visualizarOpcaoDesefetivado = true, bool isBuscaMovimento = false)
        {
            cbe.Items.Clear();
            foreach (var tipoData in Enum.GetValues(typeof(Movimento.TIPO_BUSCA_MOVIMENTO)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Movimento.TIPO_BUSCA_MOVIMENTO)tipoData).equalsEnum(Movimento.TIPO_BUSCA_MOVIMENTO.TODOS) && isBuscaMovimento ? "Todos" : ((Movimento.TIPO_BUSCA_MOVIMENTO)tipoData).toStringDescription(),
                    Value = ((Movimento.TIPO_BUSCA_MOVIMENTO)tipoData).toInt().ToString()
                };

                // A skipped member is built but never added; selecting index 0 afterwards still
                // applies to whatever items remain.
                if (((Movimento.TIPO_BUSCA_MOVIMENTO)tipoData).equalsEnum(Movimento.TIPO_BUSCA_MOVIMENTO.Apagado) && !visualizarOpcaoApagado)
                    continue;
                else if (((Movimento.TIPO_BUSCA_MOVIMENTO)tipoData).equalsEnum(Movimento.TIPO_BUSCA_MOVIMENTO.DESEFETIVADOS) && !visualizarOpcaoDesefetivado)
                    continue; 

                cbe.Items.Add(item);
            }

            cbe.SelectedIndex = 0;
        }
        public static void fillFrom_MODELO_SAT(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Filial.MODELO_SAT)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Filial.MODELO_SAT)tipoData).toStringDescription(),
                    Value = ((Filial.MODELO_SAT)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_TECNICO_RESPONSAVEL(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Filial.RESPONSAVEL_TECNICO)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Filial.RESPONSAVEL_TECNICO)tipoData).toStringDescription(),
                    Value = ((Filial.RESPONSAVEL_TECNICO)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_SITUACAO_BUSCA_VENDA(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Movimento_NFe.SITUACAO_BUSCA_VENDA)))
            {
                var item = new ItemCombobox
                {
                    Text = ((Movimento_NFe.SITUACAO_BUSCA_VENDA)tipoData).toStringDescription(),
                    Value = ((Movimento_NFe.SITUACAO_BUSCA_VENDA)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_TOTALIZADOR_VENDAS_ORDER_BY(this ComboBoxEdit cbe)
        {
            cbe.Items.Clear();
            foreach (var tipoData in Enum.GetValues(typeof(Parameters.Reports.Comercial.RelTotalizadorVendaParameter.ORDEM_REL_VENDA)))
            {
                var item = new ItemCombobox
                {
                    Text = ((Parameters.Reports.Comercial.RelTotalizadorVendaParameter.ORDEM_REL_VENDA)tipoData).toStringDescription(),
                    Value = ((Parameters.Reports.Comercial.RelTotalizadorVendaParameter.ORDEM_REL_VENDA)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_TIPO_DATA_RELATORIO(this ComboBoxEdit cbe)
        {
            cbe.Items.Clear();
            foreach (var tipoData in Enum.GetValues(typeof(Movimento_NFe.TIPO_DATA_RELATORIO)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Movimento_NFe.TIPO_DATA_RELATORIO)tipoData).toStringDescription(),
                    Value = ((Movimento_NFe.TIPO_DATA_RELATORIO)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }

            cbe.SelectedIndex = 0;
        }
        public static void fillFrom_filtroCartao(this ComboBoxEdit cbe)
        {
            cbe.Items.Clear();
            foreach (var tipoData in Enum.GetValues(typeof(Financeiro_Conta.FILTRO_CARTAO)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Financeiro_Conta.FILTRO_CARTAO)tipoData).toStringDescription(),
                    Value = ((Financeiro_Conta.FILTRO_CARTAO)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }

            cbe.SelectedIndex = 0;
        }
        public static void fillFrom_SituacaoSpc(this ComboBoxEdit cbe)
        {
            cbe.Items.Clear();
            foreach (var tipoData in Enum.GetValues(typeof(Cli_For.SITUACAO_SPC)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Cli_For.SITUACAO_SPC)tipoData).toStringDescription(),
                    Value = ((Cli_For.SITUACAO_SPC)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }

            cbe.SelectedIndex = 0;
        }
        public static void fillFrom_MODO_DE_ENVIO(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(Filial.MODO_DE_ENVIO)))
            {
                var item = new ItemCombobox
                {
                    Text = ((Filial.MODO_DE_ENVIO)tipoData).toStringDescription(),
                    Value = ((Filial.MODO_DE_ENVIO)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_ModeloImpressaoNfce(this ComboBoxEdit cbe)
        {
            cbe.Items.Clear();
            foreach (var tipoData in Enum.GetValues(typeof(Filial.MODELO_IMPRESSAO_NFCE)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Filial.MODELO_IMPRESSAO_NFCE)tipoData).toStringDescription(),
                    Value = ((Filial.MODELO_IMPRESSAO_NFCE)tipoData).toInt().ToString()
                };

                cbe.Items.Add(item);
            }

            cbe.SelectedIndex = 0;
        }
        public static void fillFrom_TIPO_NATUREZA_OPERACAO(this ComboBoxEdit cbe)
        {
            cbe.insertEmptyValue();
            foreach (var tipoData in Enum.GetValues(typeof(Sintegra.Sintegra.TIPO_NATUREZA_OPERACAO)).Cast<System.Enum>().Distinct())
            {
                var item = new ItemCombobox
                {
                    Text = ((Sintegra.Sintegra.TIPO_NATUREZA_OPERACAO)tipoData).toStringDescription(),
                    Value = ((int)((Sintegra.Sintegra.TIPO_NATUREZA_OPERACAO)tipoData)).ToString()
                };

                cbe.Items.Add(item);
            }
        }
        public static void fillFrom_ORDENACAO_ESTOQUE(this ComboBoxEdit cbe)
        {
            foreach (var tipoData in Enum.GetValues(typeof(OrdenacaoEstoque)))
            {
                var item = new ItemCombobox
                {
                    Text = ((OrdenacaoEstoque)tipoData).toStringDescription(),
                    Value = ((int)((OrdenacaoEstoque)tipoData)).ToString()
                };

                cbe.Items.Add(item);
            }
        }
        #endregion

        #region ComboBoxEdit
        /// <summary>
        /// Shows the description of the member whose integer equals index by setting SelectedText.
        /// With no match FirstOrDefault yields default(T), the value 0, and the description of that
        /// value is shown.
        /// </summary>
        public static void fillTextComboBoxEdit<T>(this ComboBoxEdit cbe, int index) where T : Enum
        {
            cbe.SelectedText = Enum.GetValues(typeof(T)).OfType<T>()
                .FirstOrDefault(i => index.Equals(i.toInt()))
                .toStringDescription();
        }
        /// <summary>
        /// Four fixed items in this order, built by getItemFromEnum instead of looping over the
        /// enum, so any member left out of this array never appears.
        /// </summary>
        public static void fillTipoFreteForConfig(this ComboBoxEdit cbe)
        {
            cbe.Items.AddRange(new ItemCombobox[]
            {
                TipoFreteEnumerator.Emitente.getItemFromEnum(),
                TipoFreteEnumerator.Destinatario.getItemFromEnum(),
                TipoFreteEnumerator.Terceiros.getItemFromEnum(),
                TipoFreteEnumerator.SemFrete.getItemFromEnum()
            });
        }
        /// <summary>
        /// Finds the public property of importColunaConfig whose name matches valor, ignoring case
        /// and accents, and shows that property's current value; no match shows empty text.
        /// </summary>
        public static void fillTextComboBoxEdit<T>(this ComboBoxEdit cbe, T importColunaConfig, string valor)
        {
            var property = importColunaConfig.GetType().GetProperties().FirstOrDefault(i => valor.equalsIgnoreCaseAccents(i.Name));
            cbe.SelectedText = property != null ? property.GetValue(importColunaConfig).ToString() : string.Empty;
        }
        /// <summary>
        /// Projects each object to a ComboBoxEditItem through reflection, so content and tag must
        /// name public properties on each item's runtime type. Tag is stored as text through
        /// string.Format, which is why readers here turn it back with toInt or toGuidObject. The
        /// new list replaces ItemsSource.
        /// </summary>
        public static void listToComboBoxEditItem<T>(this ComboBoxEdit cbe, List<T> listObj, string content, string tag) where T : class
        {
            cbe.ItemsSource = listObj.Select(i => new ComboBoxEditItem
            {
                Content = i.GetType().GetProperty(content).GetValue(i, null),
                Tag = string.Format("{0}", i.GetType().GetProperty(tag).GetValue(i, null))
            }).ToList();
        }
        /// <summary>
        /// Watch the order of the optional flags: skipZero comes first here, while
        /// fillByEnumAsComboBoxEditItem takes orderByDescription first, so positional calls are not
        /// interchangeable. Both pass (orderByDescription, skipZero) to the helper.
        /// usesItemsSourceInstead replaces ItemsSource instead of appending to Items.
        /// </summary>
        public static void fillByEnum<T>(this ComboBoxEdit cbe, bool skipZero = false, bool orderByDescription = false, bool usesItemsSourceInstead = false) where T : struct, IConvertible
        {
            if (usesItemsSourceInstead)
                cbe.ItemsSource = EnumExtends<T>.getRangeItemComboBoxByEnum(orderByDescription, skipZero);
            else
                cbe.Items.AddRange(EnumExtends<T>.getRangeItemComboBoxByEnum(orderByDescription, skipZero));
        }
        /// <summary>
        /// Same as fillByEnum for enums whose values are characters, always appending to Items.
        /// </summary>
        public static void fillByCharEnum<T>(this ComboBoxEdit cbe, bool skipZero = false, bool orderByDescription = false) where T : struct, IConvertible
        {
            cbe.Items.AddRange(EnumExtends<T>.getRangeItemComboBoxByCharEnum(orderByDescription, skipZero));
        }
        public static void fillByEnumAsComboBoxEditItem<T>(this ComboBoxEdit cbe, bool orderByDescription = true, bool skipZero = false, bool usesItemsSourceInstead = false) where T : struct, IConvertible
        {
            if (usesItemsSourceInstead)
                cbe.ItemsSource = EnumExtends<T>.getRangeComboBoxEditItemByEnum(orderByDescription, skipZero);
            else
                cbe.Items.AddRange(EnumExtends<T>.getRangeComboBoxEditItemByEnum(orderByDescription, skipZero));
        }
        /// <summary>
        /// Removes the first item whose Value equals the number's text, ignoring case. The break is
        /// required: removing from Items while the foreach still enumerates it would fail on the
        /// next step.
        /// </summary>
        public static void removeItemFromIntValue(this ComboBoxEdit combo, int value)
        {
            var intValue = value.ToString();
            foreach (ItemCombobox item in combo.Items)
            {
                if (item.Value.equalsIgnoreCase(intValue))
                {
                    combo.Items.Remove(item);
                    break;
                }
            }
        }
        /// <summary>
        /// Guid.Parse throws when the selected Value is not a GUID; with no selection the result is
        /// Guid.Empty.
        /// </summary>
        public static System.Guid getGuidValue(this ComboBoxEdit cbe)
        {
            if (cbe.SelectedItem != null) return System.Guid.Parse(((ItemCombobox)cbe.SelectedItem ?? new ItemCombobox()).Value);
            return System.Guid.Empty;
        }
        /// <summary>
        /// For multi-select editors EditValue holds a List&lt;object&gt; of strings; entries that
        /// are not GUIDs are dropped.
        /// </summary>
        public static List<System.Guid> getGuidValues(this ComboBoxEdit cbe)
        {
            var guids = new List<System.Guid>();
            if (cbe.EditValue != null)
            {
                foreach (string guid in cbe.EditValue as List<object>)
                {
                    if (System.Guid.TryParse(guid, out System.Guid parsedGuid))
                        guids.Add(parsedGuid);
                }
            }
            return guids;
        }
        /// <summary>
        /// Reads GUIDs from the Tag of the selected ComboBoxEditItem objects of an
        /// ItemsSource-bound editor. Nothing selected gives an empty list. With every item
        /// selected, ReturnEmpty also gives an empty list and ReturnDefault gives a single
        /// Guid.Empty, so callers can either treat all and none alike or mark "all" explicitly; any
        /// other option lists every GUID.
        /// </summary>
        public static List<System.Guid> getSelectedGuidValues(this ComboBoxEdit cbe, ReturnAllSelectEnumerator returnAllSelect = ReturnAllSelectEnumerator.ReturnEmpty)
        {
            var guids = new List<System.Guid>();
            if (cbe.SelectedItems.Count.isZero() || (((System.Collections.IList)cbe.ItemsSource).Count.Equals(cbe.SelectedItems.Count) && returnAllSelect.Equals(ReturnAllSelectEnumerator.ReturnEmpty)))
                return guids;
            else if (((System.Collections.IList)cbe.ItemsSource).Count.Equals(cbe.SelectedItems.Count) && returnAllSelect.Equals(ReturnAllSelectEnumerator.ReturnDefault))
                return new List<System.Guid> { System.Guid.Empty };
            foreach (ComboBoxEditItem i in cbe.SelectedItems)
                guids.Add(i.Tag.toGuidObject());
            return guids;
        }
        /// <summary>
        /// Reads the selected Value as an int. The fallback, -1 by default or 0 with
        /// returnZeroNoneSelected, covers both no selection and a Value that is not a number.
        /// </summary>
        public static int getIntValue(this ComboBoxEdit cbe, bool returnZeroNoneSelected = false)
        {
            if (cbe.SelectedItem != null)
            {
                if (int.TryParse(((ItemCombobox)cbe.SelectedItem ?? new ItemCombobox()).Value, out int valueInt))
                    return valueInt;
                else return returnZeroNoneSelected ? 0 : -1;
            }
            return returnZeroNoneSelected ? 0 : -1;
        }
        /// <summary>
        /// Multi-select reader with several outcomes. With returnAllCodesNoneSelected and nothing
        /// selected, it returns every item's code, read by reflection from the property named by
        /// ValueMember. With nothing selected otherwise, the list is empty. With
        /// returnZeroAllSelect and every item selected, counted from ItemsSource or else Items, it
        /// returns [0], the "all" marker that setSelectedFromListIntForFiltro turns back into a
        /// full selection. Otherwise EditValue entries are parsed and non-numbers skipped.
        /// </summary>
        public static List<int> getIntValues(this ComboBoxEdit cbe, bool returnZeroAllSelect = false, bool returnAllCodesNoneSelected = false)
        {
            var values = new List<int>();

            if (returnAllCodesNoneSelected && cbe.SelectedItems.Count.isZero())
            {
                // An ItemsSource that is not a sequence of reference objects leaves the list empty
                // even in this mode.
                if (cbe.ItemsSource is IEnumerable<object> itens)
                {
                    values = itens.Select(i =>
                    {
                        PropertyInfo property = i.GetType().GetProperty(cbe.ValueMember);
                        return property.GetValue(i).toInt();
                    }).ToList();
                }
            }
            else if (cbe.SelectedItems.Count.isZero())
                return values;
            else if (returnZeroAllSelect && ((cbe.ItemsSource as System.Collections.IList)?.Count ?? cbe.Items?.Count ?? 0).Equals(cbe.SelectedItems.Count))
                return new List<int> { 0 };
            else if (cbe.EditValue != null)
            {
                foreach (object value in cbe.EditValue as List<object>)
                {
                    if (int.TryParse(value.ToString(), out int valueInt))
                        values.Add(valueInt);
                }
            }
            return values;
        }
        /// <summary>
        /// Each selected item's Tag as an int; nothing selected gives an empty list.
        /// </summary>
        public static List<int> getEnumIntValues(this ComboBoxEdit cbe)
        {
            var values = new List<int>();
            if (cbe.SelectedItems.Count.isZero()) return values;
            return cbe.SelectedItems.Select(i => ((ComboBoxEditItem)i).Tag.toInt()).ToList();
        }
        /// <summary>
        /// Value of the selected item, or empty text when nothing is selected.
        /// </summary>
        public static string getStringValue(this ComboBoxEdit cbe)
        {
            if (cbe.SelectedItem != null) return ((ItemCombobox)cbe.SelectedItem ?? new ItemCombobox()).Value;
            return string.Empty;
        }
        /// <summary>
        /// EditValue entries must be strings, since the Cast throws on any other type.
        /// </summary>
        public static List<string> getStringValues(this ComboBoxEdit cbe)
        {
            var Values = new List<string>();
            if (cbe.EditValue != null) Values = (cbe.EditValue as List<object>).Cast<string>().ToList();
            return Values;
        }
        /// <summary>
        /// First character of the selected Value; an empty Value or no selection gives
        /// char.MinValue.
        /// </summary>
        public static char getCharValue(this ComboBoxEdit cbe)
        {
            if (cbe.SelectedItem != null)
            {
                char[] charArray = ((ItemCombobox)cbe.SelectedItem ?? new ItemCombobox()).Value.ToCharArray();
                return charArray.Length.isGreaterThanZero() ? charArray[0] : char.MinValue;
            }
            return char.MinValue;
        }
        /// <summary>
        /// char.TryParse accepts only single-character strings, so longer entries are skipped.
        /// </summary>
        public static List<char> getCharValues(this ComboBoxEdit cbe)
        {
            var Values = new List<char>();
            if (cbe.EditValue != null)
            {
                foreach (string Value in cbe.EditValue as List<object>)
                {
                    if (char.TryParse(Value, out char ValueInt))
                        Values.Add(ValueInt);
                }
            }
            return Values;
        }
        /// <summary>
        /// Selects the first item whose Value equals value exactly, case included. Index 0 is
        /// selected before the scan, so with no match the first item stays selected.
        /// </summary>
        public static void selectIndexFromStringValue(this ComboBoxEdit combo, string value)
        {
            var index = 0;
            combo.SelectedIndex = 0;
            foreach (ItemCombobox item in combo.Items)
            {
                if (item.Value.Equals(value))
                {
                    combo.SelectedIndex = index;
                    return;
                }
                index++;
            }
            if (index == combo.Items.Count) 
            {
                combo.SelectedIndex = 0;
            }
            else
            {
                combo.SelectedIndex = index;
            }
        }
        /// <summary>
        /// Makes the selection match the list: items whose Value is listed are added and all others
        /// removed.
        /// </summary>
        public static void selectIndexFromStringValues(this ComboBoxEdit combo, List<string> values)
        {
            foreach (ItemCombobox item in combo.Items)
            {
                if (values.Contains(item.Value))
                    combo.SelectedItems.Add(item);
                else
                    combo.SelectedItems.Remove(item);
            }
        }
        /// <summary>
        /// Runs through Dispatcher.Invoke at ApplicationIdle priority, which waits until
        /// higher-priority work queued on this thread's dispatcher, such as binding and layout, has
        /// run, and returns only once the selection is applied. An empty list clears the selection;
        /// otherwise each item's Tag decides, and the Guid made from 0 selects every item.
        /// </summary>
        public static void selectIndexFromGuidValues(this ComboBoxEdit combo, List<System.Guid> values)
        {
            Dispatcher.CurrentDispatcher.Invoke(delegate
            {
                if (values.isNotEmpty())
                {
                    combo.UnselectAllItems();
                    foreach (ComboBoxEditItem item in (System.Collections.IList)combo.ItemsSource)
                    {
                        // Both the item's own IsSelected flag and the editor's SelectedItems are
                        // set, so the two agree.
                        item.IsSelected = values.Contains(0.toGuidObject()) || values.Contains(item.Tag.toGuidObject());
                        if (item.IsSelected) combo.SelectedItems.Add(item);
                    }
                }
                else combo.UnselectAllItems();

                combo.RefreshData();
            }, DispatcherPriority.ApplicationIdle);
        }
        /// <summary>
        /// The int counterpart of selectIndexFromGuidValues, with the same dispatcher timing. A
        /// list containing 0 selects every item, which restores a full selection from the [0] that
        /// getIntValues and getSelectedFromListInt return for it. ItemsSource must hold
        /// ComboBoxEditItem objects whose Tag converts to int.
        /// </summary>
        public static void setSelectedFromListIntForFiltro(this ComboBoxEdit comboBox, List<int> codigosSelecionados)
        {
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                if (codigosSelecionados.isNotEmpty())
                {
                    comboBox.UnselectAllItems();

                    foreach (ComboBoxEditItem item in (System.Collections.IList)comboBox.ItemsSource)
                    {
                        var itemValue = item.Tag.toInt();

                        item.IsSelected = codigosSelecionados.Contains(0) || codigosSelecionados.Contains(itemValue);

                        if (item.IsSelected)
                            comboBox.SelectedItems.Add(item);
                    }
                }
                else
                {
                    // The empty case also resets each item's IsSelected flag before clearing the
                    // editor's selection.
                    foreach (ComboBoxEditItem item in (System.Collections.IList)comboBox.ItemsSource)
                    {
                        item.IsSelected = false;
                    }

                    comboBox.UnselectAllItems();
                }

                comboBox.RefreshData();

            }, DispatcherPriority.ApplicationIdle);
        }

        /// <summary>
        /// Nothing selected gives an empty list, a full selection with returnZeroAllSelect gives
        /// [0], and otherwise the list holds each selected Tag as an int.
        /// </summary>
        public static List<int> getSelectedFromListInt(this ComboBoxEdit value, bool returnZeroAllSelect)
        {
            if (value.SelectedItems.Count.isZero()) return new List<int>();
            else if (((System.Collections.IList)value.ItemsSource).Count.Equals(value.SelectedItems.Count) & returnZeroAllSelect) return new List<int> { 0 };
            return value.SelectedItems.Cast<ComboBoxEditItem>().Select(i => i.Tag.toInt()).ToList();
        }
        /// <summary>
        /// A full selection, counted against Items rather than ItemsSource, gives an empty list
        /// meaning no filter; any other selection goes through getIntValues with its defaults.
        /// </summary>
        public static List<int> getSelectedFromListIntOrEmpty(this ComboBoxEdit cbe) => cbe.SelectedItems.Count.Equals(cbe.Items.Count)
            ? new List<int>()
            : getIntValues(cbe);

        /// <summary>
        /// Matches the number's text against Value through selectIndexFromStringValue, with the
        /// same fallback to the first item.
        /// </summary>
        public static void selectIndexFromIntValue(this ComboBoxEdit combo, int value) => combo.selectIndexFromStringValue(value.ToString());
        #endregion

        #region DateEdit e ComboBoxEdit
        /// <summary>
        /// Sets both date editors' masks to suit the date type chosen in cb. setDefault or
        /// EntradaSaida give a date-only mask. MovimentoIntegracao and Cadastro show the time as
        /// well, and the current readings are widened to the start and end of their days so the
        /// range covers whole days; an editor whose reading is the default date is left as it is.
        /// Any other type leaves the masks unchanged.
        /// </summary>
        public static void changeMaskDate(this ComboBoxEdit cb, DateEdit txtSearch_DataIN, DateEdit txtSearch_DataFN, bool setDefault = false)
        {
            if (setDefault)
            {
                txtSearch_DataIN.Mask = txtSearch_DataFN.Mask = "dd/MM/yyyy";
            }
            else
            {
                // cb must hold items from a TipoData filler such as fillFrom_TIPO_DATA, because
                // its Value is cast to that enum.
                var op = (TipoData)cb.getIntValue();
                if (op.Equals(TipoData.EntradaSaida))
                {
                    txtSearch_DataIN.Mask = txtSearch_DataFN.Mask = "dd/MM/yyyy";
                }
                else if (op.Equals(TipoData.MovimentoIntegracao) || op.Equals(TipoData.Cadastro))
                {
                    txtSearch_DataIN.Mask = txtSearch_DataFN.Mask = "dd/MM/yyyy HH:mm:ss";

                    var txtIn = txtSearch_DataIN.getStartOfDay();
                    var txtFn = txtSearch_DataFN.getEndOfDay();

                    if (txtIn.isNotDefaultDate()) txtSearch_DataIN.EditValue = txtIn;
                    if (txtFn.isNotDefaultDate()) txtSearch_DataFN.EditValue = txtFn;
                }
            }
        }
        #endregion

        #region ComboBoxEdit Generic
        /// <summary>
        /// Casts the selected item to T; with no selection a new T is returned, so callers always
        /// receive an object.
        /// </summary>
        public static T toObj<T>(this ComboBoxEdit cb) where T : new() => (T)(cb.SelectedItem ?? new T());

        #endregion

        #region SpinEdit
        /// <summary>
        /// Parses the displayed text; a null editor, null text or text that is not a number all
        /// give 0.
        /// </summary>
        public static int getIntValue(this SpinEdit txt)
        {
            return txt != null && txt.DisplayText != null && int.TryParse(txt.DisplayText, out int valueInt) ? valueInt : 0;
        }
        /// <summary>
        /// Same rule applied to EditValue, which holds the raw number rather than its formatted
        /// text.
        /// </summary>
        public static int getIntEditValue(this SpinEdit txt)
        {
            return txt != null && txt.EditValue != null && int.TryParse(txt.EditValue.ToString(), out int valueInt) ? valueInt : 0;
        }
        /// <summary>
        /// A null editor passes null to TryParse, which returns false, so the result is 0.
        /// </summary>
        public static short getShortValue(this SpinEdit txt) => short.TryParse(txt?.DisplayText, out short valueShort) ? valueShort : (short)0;
        #endregion

        #region TextEdit
        /// <summary>
        /// Zero for a null editor, empty text or anything int.TryParse rejects, such as text with
        /// group separators.
        /// </summary>
        public static int getIntValue(this TextEdit txt)
        {
            if (txt != null)
            {
                if (string.IsNullOrEmpty(txt.DisplayText)) return 0;

                if (int.TryParse(txt.DisplayText, out int valueInt))
                    return valueInt;
                else return 0;
            }
            return 0;
        }
        public static decimal getDecimalValue(this TextEdit txt)
        {
            if (txt != null)
            {
                if (string.IsNullOrEmpty(txt.DisplayText)) return decimal.Zero;

                // An amount editor with a currency mask shows "R$ 1.234,56": its symbol is read too.
                if (decimal.TryParse(txt.DisplayText, NumberStyles.Currency, CultureInfo.CurrentCulture, out decimal numberDecimal))
                    return numberDecimal;
                else return decimal.Zero;
            }
            return decimal.Zero;
        }
        /// <summary>
        /// Chooses the decimal separator from EditValue's raw text once TryParse in the current
        /// culture accepts it. A comma after a point means comma decimals: in "1.234,56" the point
        /// is at 1 and the comma at 5, so it reads as 1234.56, while "1,234.56" uses point
        /// decimals. IndexOf gives -1 for a missing sign, so "12,5" reads as 12.5 and text with
        /// neither sign takes the point rule. When EditValue already is a decimal, Convert returns
        /// it unchanged.
        /// </summary>
        public static decimal getDecimalValueEditValue(this TextEdit value)
        {
            var separador = ".";
            var separadorReverso = ",";
            if (value.isNotNull() && value.EditValue.isNotNull() && decimal.TryParse(value.EditValue.ToString(), out _))
            {
                if (value.EditValue.ToString().IndexOf('.') < value.EditValue.ToString().IndexOf(','))
                {
                    separador = ",";
                    separadorReverso = ".";
                }
                return Convert.ToDecimal(value.EditValue, new NumberFormatInfo()
                {
                    NumberDecimalSeparator = separador,
                    NumberGroupSeparator = separadorReverso,
                });
            }
            return decimal.Zero;
        }
        /// <summary>
        /// Same rules as the int reader, for values beyond int range.
        /// </summary>
        public static long getLongValue(this TextEdit txt)
        {
            if (txt != null)
            {
                if (string.IsNullOrEmpty(txt.DisplayText)) return 0;

                if (long.TryParse(txt.DisplayText, out long valueLong))
                    return valueLong;
                else return 0;
            }
            return 0;
        }
        /// <summary>
        /// Parses the displayed text in the current culture; empty or invalid text gives
        /// Tool.getDefaultDateTime().
        /// </summary>
        public static DateTime getDateTimeValue(this TextEdit txt)
        {
            if (txt != null)
            {
                if (string.IsNullOrEmpty(txt.DisplayText)) return Tool.getDefaultDateTime();

                if (DateTime.TryParse(txt.DisplayText, out DateTime valueDataTime))
                    return valueDataTime;
                else return Tool.getDefaultDateTime();
            }
            return Tool.getDefaultDateTime();
        }
        /// <summary>
        /// Returns the formatted display text, but only when EditValue is not empty, so an empty
        /// editor never yields the mask's placeholder text.
        /// </summary>
        public static string getStringValue(this TextEdit value)
        {
            if (value != null)
            {
                if (value.EditValue.isNull() || value.EditValue.ToString().isEmpty()) return string.Empty;
                return value.DisplayText;
            }
            return string.Empty;
        }
        /// <summary>
        /// Raw EditValue as text, without display formatting.
        /// </summary>
        public static string getStringEditValue(this TextEdit value) => value?.EditValue != null ? value.EditValue.ToString() : string.Empty;
        /// <summary>
        /// A fixed date in year 1900 is put in front so that time-only text such as "08:30" parses;
        /// the result carries that fixed date.
        /// </summary>
        public static DateTime getHourValue(this TextEdit txt)
        {
            if (txt != null)
            {
                if (string.IsNullOrEmpty(txt.DisplayText)) return Tool.getDefaultDateTime();

                if (DateTime.TryParse("1900-1-1 " + txt.DisplayText, out DateTime valueDataTime))
                    return valueDataTime;
                else return Tool.getDefaultDateTime();
            }
            return Tool.getDefaultDateTime();
        }
        /// <summary>
        /// Empty or non-GUID text gives Guid.Empty.
        /// </summary>
        public static System.Guid getGuidValue(this TextEdit txt)
        {
            if (txt != null)
            {
                if (string.IsNullOrEmpty(txt.DisplayText)) return System.Guid.Empty;

                if (System.Guid.TryParse(txt.DisplayText, out System.Guid guid))
                    return guid;
                else return System.Guid.Empty;
            }
            return System.Guid.Empty;
        }
        /// <summary>
        /// Leaves the whole text selected in a focused editor, so typing replaces it.
        /// </summary>
        public static void focusAndSelectAll(this TextEdit txt)
        {
            txt.Focus();
            txt.SelectAll();
        }
        /// <summary>
        /// Same two steps in the same order, under the reversed name.
        /// </summary>
        public static void selectAllAndFocus(this TextEdit value) => value.focusAndSelectAll();
        /// <summary>
        /// TotalMinutes divided by 60 gives hours with a fraction: 1 h 30 min is 90 minutes, so
        /// 1.5. The toDecimal helper then turns that double into a decimal using the separators
        /// given.
        /// </summary>
        public static decimal toHora(this TimeSpan timeSpan)
        {
            var minutos = timeSpan.TotalMinutes / 60;
            return minutos.toDecimal(",", ".");
        }
        /// <summary>
        /// A null editor or unparsable text gives 0.
        /// </summary>
        public static float getFloatValue(this TextEdit txt) => float.TryParse(txt?.DisplayText, out var valueFloat) ? valueFloat : 0;
        #endregion

        #region Label
        /// <summary>
        /// Parses the label's Content text in the current culture; empty or invalid text gives
        /// zero.
        /// </summary>
        public static decimal getDecimalValue(this Label txt)
        {
            if (txt != null)
            {
                if (string.IsNullOrEmpty(txt.Content.ToString())) return decimal.Zero;

                if (decimal.TryParse(txt.Content.ToString(), out decimal numberDecimal))
                    return decimal.Parse(txt.Content.ToString());
                else return decimal.Zero;
            }
            return decimal.Zero;
        }
        #endregion

        #region GridControl e TableView
        /// <summary>
        /// Focuses the grid, moves focus to its first row and selects the item at index 0.
        /// </summary>
        public static void selectFirstItem(this GridControl gridControl)
        {
            gridControl.Focus();
            gridControl.View.MoveFirstRow();
            gridControl.SelectItem(0);
        }
        /// <summary>
        /// rowIndex -1 means the first selected row, read from the table's grid; any other value is
        /// a visible index turned into a row handle. The cell's display text, not its value, is
        /// converted for Guid, string, int or decimal. Any other T receives the text itself, so the
        /// final cast works only for string or object, and parse errors in the text throw.
        /// </summary>
        public static T getValueFromRow<T>(this GridControl gridControl, TableView table, string fieldName, int rowIndex = -1)
        {
            var rowHandle = 0;
            Type oType = typeof(T);

            if (rowIndex.Equals(-1))
                rowHandle = Int32.Parse(table.Grid.GetSelectedRowHandles().GetValue(0).ToString());
            else
                rowHandle = gridControl.GetRowHandleByVisibleIndex(rowIndex);

            var column = table.Grid.Columns[fieldName];
            var str = gridControl.GetCellDisplayText(rowHandle, column);
            var vlr = (object)str;

            if (oType == typeof(System.Guid))
                vlr = new System.Guid(vlr.ToString());
            else if (oType == typeof(string))
                vlr = vlr.ToString();
            else if (oType == typeof(int))
                vlr = int.Parse(vlr.ToString());
            else if (oType == typeof(decimal))
                vlr = decimal.Parse(vlr.ToString());

            return (T)vlr;
        }
        /// <summary>
        /// Reads the cell's underlying value and converts it with Convert.ChangeType, so any
        /// IConvertible T works without display formatting; a null cell throws for value types.
        /// rowIndex -1 again means the first selected row.
        /// </summary>
        public static T getValueFromRow<T>(this GridControl gridControl, string fieldName, int rowIndex = -1)
        {
            if (rowIndex.Equals(-1))
                rowIndex = gridControl.GetSelectedRowHandles().First<int>();
            else
                rowIndex = gridControl.GetRowHandleByVisibleIndex(rowIndex);

            return (T)Convert.ChangeType(gridControl.GetCellValue(rowIndex, gridControl.Columns[fieldName]), typeof(T));
        }
        /// <summary>
        /// Exactly one selected row is required, otherwise an Exception carrying the message to
        /// show.
        /// </summary>
        public static void validSelectedRow(this GridControl grid)
        {
            if (grid.GetSelectedRowHandles().Length != 1) 
                throw new Exception("Selecione um registro.");
        }
        /// <summary>
        /// At least one selected row is required.
        /// </summary>
        public static void validSelectedRows(this GridControl grid)
        {
            if (grid.GetSelectedRowHandles().Length.isLessThanEqualToZero()) 
                throw new Exception("Selecione um registro.");
        }
        /// <summary>
        /// At most one selected row; an empty selection passes.
        /// </summary>
        public static void validSelectedUnicoRegistro(this GridControl grid)
        {
            if (grid.GetSelectedRowHandles().Length > 1)
                throw new Exception("Selecione apenas um registro.");
        }
        /// <summary>
        /// Display text of the first selected row. With no selection GetValue(0) throws, which is
        /// why the AndValidateRow variants check the selection first.
        /// </summary>
        public static string getStringValueFromSelectedItem(this GridControl grid, string fieldName) => grid.GetCellDisplayText(grid.GetSelectedRowHandles().GetValue(0).ToString().toInt(), grid.Columns[fieldName]).ToString();
        public static System.Guid getGuidValueFromSelectedItem(this GridControl grid, string fieldName) => grid.GetCellDisplayText(grid.GetSelectedRowHandles().GetValue(0).ToString().toInt(), grid.Columns[fieldName]).toGuid();
        public static System.Guid getGuidValueFromSelectedItemAndValidateRow(this GridControl value, string fieldName)
        {
            value.validSelectedRow();
            return value.GetCellDisplayText(value.GetSelectedRowHandles().GetValue(0).ToString().toInt(), value.Columns[fieldName]).toGuid();
        }
        /// <summary>
        /// Shortcut for the key column, named "Ide" by default.
        /// </summary>
        public static System.Guid getIdeFromSelectedItemAndValidateRow(this GridControl value, string fieldName = "Ide")
        {
            value.validSelectedRow();
            return value.getGuidValueFromSelectedItem(fieldName);
        }
        public static string getStringValueFromSelectedItemAndValidateRow(this GridControl grid, string fieldName)
        {
            grid.validSelectedRow();
            return grid.GetCellDisplayText(grid.GetSelectedRowHandles().GetValue(0).ToString().toInt(), grid.Columns[fieldName]).ToString();
        }

        /// <summary>
        /// Row object for a given row handle.
        /// </summary>
        private static object getSelectedItem(this GridControl value, int tableViewFocusedRowHandled) => value.GetRow(tableViewFocusedRowHandled);

        /// <summary>
        /// Uses CurrentItem, the focused row, which can differ from the selected rows read by the
        /// list helpers below.
        /// </summary>
        public static T getSelectedItem<T>(this GridControl value) => (T)value.CurrentItem;
        public static T getSelectedItemAndValidateRow<T>(this GridControl value)
        {
            value.validSelectedRow();
            return (T)value.CurrentItem;
        }


        /// <summary>
        /// Row objects in the order of the selected row handles.
        /// </summary>
        public static List<T> getListSelectedItens<T>(this GridControl value) => value.GetSelectedRowHandles().Select(i => (T)value.GetRow(i)).ToList();
        public static List<T> getListSelectedItensAndValidateRows<T>(this GridControl value)
        {
            value.validSelectedRows();
            return value.GetSelectedRowHandles().Select(i => (T)value.GetRow(i)).ToList();
        }
        /// <summary>
        /// Same row objects read through SelectedItems instead of row handles.
        /// </summary>
        public static List<T> getListSelectedItems<T>(this GridControl value) => value.SelectedItems.Cast<T>().ToList();


        public static string getStringValueFromSelectedItem(this GridControl grid, int rowHandle, string fieldName) => grid.GetCellDisplayText(rowHandle, grid.Columns[fieldName]).ToString();
        /// <summary>
        /// int.Parse of the display text, so a formatted number with group separators throws.
        /// </summary>
        public static int getIntValueFromSelectedItem(this GridControl grid, string fieldName) => int.Parse(grid.getStringValueFromSelectedItem(fieldName));
        public static int getIntValueFromSelectedItemAndValidateRow(this GridControl value, string fieldName)
        {
            value.validSelectedRow();
            return value.getIntValueFromSelectedItem(fieldName);
        }
        public static decimal getDecimalValueFromSelectedItem(this GridControl grid, string fieldName) => decimal.Parse(grid.getStringValueFromSelectedItem(fieldName));
        public static System.Guid getGuidValueFromSelectedItem(this GridControl grid, int rowHandle, string fieldName) => grid.GetCellDisplayText(rowHandle, grid.Columns[fieldName]).toGuid();
        /// <summary>
        /// One GUID per selected row, taken from each row's display text in fieldName.
        /// </summary>
        public static List<System.Guid> listGuidFromSelectedRows(this GridControl grid, string fieldName) => grid.GetSelectedRowHandles().Select(i => grid.getGuidValueFromSelectedItem(i, fieldName)).ToList();
        public static List<System.Guid> listIdesFromSelectedRows(this GridControl grid) => grid.listGuidFromSelectedRows("Ide");
        public static List<System.Guid> listIdesFromSelectedItemsAndValidateRow(this GridControl grid)
        {
            grid.validSelectedRows();
            return grid.listIdesFromSelectedRows();
        }

        /// <summary>
        /// Same check as validSelectedRow, but it throws ExceptionFP.
        /// </summary>
        public static void validRegistroSelecionado(this GridControl grid)
        {
            if (grid.GetSelectedRowHandles().Length != 1) throw new ExceptionFP("Selecione um registro.");
        }

        /// <summary>
        /// Counts selected cells, not rows, so a row with two selected cells also fails.
        /// </summary>
        public static void validQtdeCellSelecionadas(this TableView tableView)
        {
            if (tableView.GetSelectedCells().Count() != 1) throw new ExceptionFP("Selecione um registro.");
        }
        /// <summary>
        /// Returns true when the selection is anything other than one row, the case that the
        /// throwing checks reject.
        /// </summary>
        public static bool validRegistroSelecionadoBool(this GridControl grid) => grid.GetSelectedRowHandles().Length != 1;

        public static void scrollToRowHandle(this GridControl grid, int rowHandle)
        {
            grid.View.scrollToRowHandle(rowHandle);
        }
        /// <summary>
        /// Scrolls the grid by the difference between the viewer's offset and the given value: a
        /// viewer at 300 and a value of 120 move the grid by 180.
        /// </summary>
        public static void scrollToHorizontalOffset(this GridControl grid, ScrollViewer scrollViewer, double AtualOffSetValue)
        {
            grid.View.ChangeHorizontalScrollOffsetBy(scrollViewer.HorizontalOffset - AtualOffSetValue);
        }
        /// <summary>
        /// Focuses the view and puts both the focused row and the selected cell at indexRow, which
        /// is used as a row handle. Without a column, the first visible column is chosen.
        /// </summary>
        public static void selectFirstVisibleOrAnyCellGrid(this GridControl gridControl, GridColumn gridColumnFocused = null, int indexRow = 0)
        {
            gridControl.View.Focus();
            gridControl.View.FocusedRowHandle = indexRow;

            if (gridColumnFocused == null)
            {
                gridControl.CurrentColumn = gridControl.Columns.FirstOrDefault(i => i.Visible);
                ((gridControl.View as TableView)).SelectCell(indexRow, gridControl.CurrentColumn as GridColumn);
            }
            else
            {
                gridControl.CurrentColumn = gridColumnFocused;
                ((gridControl.View as TableView)).SelectCell(indexRow, gridColumnFocused);
            }
        }
        /// <summary>
        /// Handle 0 stays at 0 and any other handle moves up one, so 5 becomes 4. The selection is
        /// cleared first so only that row ends up selected.
        /// </summary>
        public static void selectRowAbove(this GridControl gridControl, int currentRowHandle)
        {
            currentRowHandle = currentRowHandle.isZero() ? 0 : currentRowHandle - 1;
            gridControl.UnselectAll();
            (gridControl.View as TableView).MoveFocusedRow(currentRowHandle);
            gridControl.SelectItem(currentRowHandle);
        }

        /// <summary>
        /// Every overload appends its value followed by a pipe, so fields run as value|value|, and
        /// only the record's first field also writes the leading pipe, giving |A|B|. Null writes an
        /// empty field. Text goes through removeCaracteresEspeciaisSPED, then formatMaxLenght with
        /// maxLenght unless it is 0, and is trimmed last.
        /// </summary>
        public static void writeSPEDField(this StringBuilder str, string valor, bool first = false, int maxLenght = 255)
        {
            if (first) str.Append("|");

            if (valor == null)
                str.Append("|");
            else
            {
                if (maxLenght.Equals(0))
                    str.Append(valor.removeCaracteresEspeciaisSPED().Trim() + "|");
                else
                    str.Append(valor.removeCaracteresEspeciaisSPED().formatMaxLenght(maxLenght).Trim() + "|");
            }
 
        }
        /// <summary>
        /// With casas 0 the number is written as is; otherwise it is left-padded with zeros, so 7
        /// with casas 3 gives 007|. PadLeft never cuts a longer number.
        /// </summary>
        public static void writeSPEDField(this StringBuilder str, int valor, int casas = 0)
        {
            if (casas.Equals(0))
                str.Append(valor.ToString() + "|");
            else
                str.Append(valor.ToString().PadLeft(casas, '0') + "|");
        }
        /// <summary>
        /// Null writes an empty field; otherwise the value is written as in the int overload.
        /// </summary>
        public static void writeSPEDField(this StringBuilder str, int? valor, int casas = 0)
        {
            if (!valor.HasValue)
                str.Append("|");
            else if (casas.Equals(0))
                str.Append(valor.Value.ToString() + "|");
            else
                str.Append(valor.Value.ToString().PadLeft(casas, '0') + "|");
        }
        /// <summary>
        /// Format "n" with casasDecimais places, a comma as decimal separator and no grouping:
        /// 1234.5 with two places gives 1234,50|.
        /// </summary>
        public static void writeSPEDField(this StringBuilder str, decimal valor, int casasDecimais = 2)
        {
            var nfi = new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSeparator = "" };
            str.Append(valor.ToString("n" + casasDecimais, nfi) + "|");
        }
        public static void writeSPEDField(this StringBuilder str, decimal? valor, int casasDecimais = 2)
        {
            if (!valor.HasValue)
                str.Append("|");
            else
            {
                var nfi = new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSeparator = "" };
                str.Append(valor.Value.ToString("n" + casasDecimais, nfi) + "|");
            }
        }
        /// <summary>
        /// Null writes an empty field; otherwise day, month and four-digit year with no separators.
        /// </summary>
        public static void writeSPEDField(this StringBuilder str, DateTime? valor)
        {
            if (!valor.HasValue)
                str.Append("|");
            else
                str.Append(valor.GetValueOrDefault().ToString("ddMMyyyy") + "|");
        }
        public static void writeSPEDField(this StringBuilder str, DateTime valor) => str.Append(valor.ToString("ddMMyyyy") + "|");
        /// <summary>
        /// The form the ICMS-ST restitution records call with named arguments. obrigatorio marks
        /// the record's type field, the one every line must open with, so it opens the line with
        /// its pipe. Text is cut to maximumSize; other values are written as the typed overloads
        /// write them.
        /// </summary>
        public static void writeSPEDField(this StringBuilder str, object valor, bool obrigatorio = false, int maximumSize = 255)
        {
            // Decimals always get two places through the typed overload's default. Everything
            // else, ints included, is written from its ToString text, so it passes through the
            // text rules and the length limit without zero padding; null becomes an empty field.
            if (valor is decimal d) { if (obrigatorio) str.Append("|"); str.writeSPEDField(d); }
            else if (valor is DateTime dt) { if (obrigatorio) str.Append("|"); str.writeSPEDField(dt); }
            else str.writeSPEDField(valor?.ToString(), obrigatorio, maximumSize);
        }

        /// <summary>
        /// A missing row returns a new T from its parameterless constructor; a row of another type
        /// becomes null through as.
        /// </summary>
        public static T toObjectFromRowIndex<T>(this TableView table, int rowIndex) where T : class
        {
            var obj = table.Grid.GetRow(rowIndex);

            if (obj == null)
                return (T)Activator.CreateInstance(typeof(T));
            return obj as T;
        }
        /// <summary>
        /// Finds the ScrollViewer that templates the view's content presenter and moves its
        /// vertical offset by range through the ScrollViewer helpers below.
        /// </summary>
        public static void scrollDown(this TableView tableView, int range)
        {
            var ScrollContentPresenter = tableView.ScrollContentPresenter as ScrollContentPresenter;
            var scrollViewer = (ScrollViewer)ScrollContentPresenter.TemplatedParent;
            scrollViewer.scrollDown(range);
        }
        public static void scrollUp(this TableView tableView, int range)
        {
            var ScrollContentPresenter = tableView.ScrollContentPresenter as ScrollContentPresenter;
            var scrollViewer = (ScrollViewer)ScrollContentPresenter.TemplatedParent;
            scrollViewer.scrollUp(range);
        }
        /// <summary>
        /// Scrolls the row into view before focusing it.
        /// </summary>
        public static void scrollToRowHandle(this DataViewBase tableView, int rowHandle)
        {
            tableView.ScrollIntoView(rowHandle);
            tableView.FocusedRowHandle = rowHandle;
        }
        #endregion

        #region PasswordBoxEdit
        /// <summary>
        /// Unlike the TextEdit reader, this reads Text and lets int.Parse throw on non-numeric
        /// text; only a null editor or empty text gives 0.
        /// </summary>
        public static int getIntValue(this PasswordBoxEdit txt)
        {
            if (txt != null)
            {
                if (string.IsNullOrEmpty(txt.Text)) return 0;
                return int.Parse(txt.Text);
            }
            return 0;
        }
        /// <summary>
        /// A null editor gives empty text.
        /// </summary>
        public static string getStringValue(this PasswordBoxEdit txt) => txt?.DisplayText ?? string.Empty;
        public static void focusAndSelectAll(this PasswordBoxEdit txt)
        {
            txt.Focus();
            txt.SelectAll();
        }
        #endregion

        #region Exception
        /// <summary>
        /// Builds a message for display. A DbEntityValidationException, matched by exact type, gets
        /// every validation message joined with semicolons. Otherwise the chain is followed to the
        /// innermost exception, whose message is split on carriage returns and line feeds, with
        /// blank lines dropped and at most 15 lines kept. Once an exception has an inner one, its
        /// own message is left out.
        /// </summary>
        public static string getExceptionMessage(this Exception ex)
        {
            if (ex.GetType() == typeof(System.Data.Entity.Validation.DbEntityValidationException))
            {
                var errors = ((System.Data.Entity.Validation.DbEntityValidationException)ex)
                       .EntityValidationErrors
                       .SelectMany(x => x.ValidationErrors)
                       .Select(x => x.ErrorMessage);

                var fullErrorMessage = string.Join(";", errors);

                return ex.Message + " Entity validation exceptions: " + fullErrorMessage;
            }
            else if (ex.InnerException == null)
                return string.Join(Environment.NewLine, ex.Message.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Take(15).ToArray());

            return getExceptionMessage(ex.InnerException);
        }
        /// <summary>
        /// Outer message, then " - ", then the display message of the inner chain, so both ends of
        /// the chain remain.
        /// </summary>
        public static string getCompleteExceptionMessage(this Exception ex)
        {
            if (ex.InnerException == null)
                return ex.Message;

            return ex.Message + " - " + getExceptionMessage(ex.InnerException);
        }
        /// <summary>
        /// Follows InnerException until it is null and returns that innermost exception, or ex
        /// itself when it has none.
        /// </summary>
        public static Exception getInnerException(this Exception ex)
        {
            return ex.InnerException == null ? ex : ex.InnerException.getInnerException();
        }
        #endregion

        #region Report
        /// <summary>
        /// An empty list throws ExceptionFP instead of producing an empty report.
        /// </summary>
        public static void fillRelatorioFromList<T>(this XtraReport report, List<T> lo)
        {
            if (lo.Any())
                report.DataSource = lo;
            else
                throw new ExceptionFP("Não foram encontrados registros para o relatório.");
        }
        /// <summary>
        /// Serialises the report layout; fromByteArray loads the same bytes back.
        /// </summary>
        public static byte[] toByteArray(this XtraReport report)
        {
            using (var ms = new MemoryStream())
            {
                report.SaveLayout(ms);
                return ms.ToArray();
            }
        }
        /// <summary>
        /// Loads layout bytes such as those from toByteArray into this report; errors are rethrown
        /// unchanged.
        /// </summary>
        public static void fromByteArray(this XtraReport report, byte[] bytes)
        {
            try
            {
                var ms = new MemoryStream(bytes);
                report.LoadLayout(ms);
            }
            catch (Exception) { throw; }
        }
        /// <summary>
        /// The layout must define parameters named Filial, DataIN and DataFN; the date pair comes
        /// from reportBase.DateRange.
        /// </summary>
        public static void fillDefaultParameters(this XtraReport report, ReportBaseColletion reportBase)
        {
            report.Parameters["Filial"].Value = reportBase.Filial.getCodigoNome;
            report.Parameters["DataIN"].Value = reportBase.DateRange.StartDate;
            report.Parameters["DataFN"].Value = reportBase.DateRange.EndDate;
        }

        #endregion

        #region CheckEdit
        /// <summary>
        /// bool.TryParse on the value's text accepts "true" or "false" in any case, even with
        /// surrounding spaces; anything else gives defaultValue.
        /// </summary>
        public static bool toBoolOrDefault(this object value, bool defaultValue) => bool.TryParse(value.ToString(), out bool boolValue) ? boolValue : defaultValue;
        public static DefaultBoolean toDevExpressDefaultBoolean(this bool value) => value ? DefaultBoolean.True : DefaultBoolean.False;
        /// <summary>
        /// Null maps to DefaultBoolean.Default, so the DevExpress control keeps its default
        /// behaviour instead of receiving false.
        /// </summary>
        public static DefaultBoolean toDevExpressDefaultBoolean(this bool? val) => val.HasValue ? val.GetValueOrDefault() ? DefaultBoolean.True : DefaultBoolean.False : DefaultBoolean.Default;
        #endregion

        #region UserControl
        /// <summary>
        /// Acts only when the control sits directly in a Window, and does nothing for any other
        /// parent. DialogResult can be set only on a window opened with ShowDialog; otherwise WPF
        /// throws, and the exception is rethrown to the caller.
        /// </summary>
        public static void Close(this UserControl userControl, bool result)
        {
            if (userControl.Parent is Window)
            {
                try
                {
                    var window = (Window)userControl.Parent;
                    window.DialogResult = result;
                    window.Close();
                }
                catch (Exception) { throw; }
            }
        }
        #endregion

        #region ScrollViewer
        /// <summary>
        /// Subtracts range from the vertical offset; scrollDown adds it.
        /// </summary>
        public static void scrollUp(this ScrollViewer scr, double range)
        {
            try
            {
                scr.ScrollToVerticalOffset(scr.VerticalOffset - range);
            }
            catch (Exception) { throw; }
        }
        public static void scrollDown(this ScrollViewer scr, double range)
        {
            try
            {
                scr.ScrollToVerticalOffset(scr.VerticalOffset + range);
            }
            catch (Exception) { throw; }
        }
        #endregion

        #region List
        /// <summary>
        /// The distinct Pedido_Filial codes of the items; duplicates collapse in the set.
        /// </summary>
        public static HashSet<int> getFiliais_Pedido(this List<Movimento_Produto> lo)
        {
            var filiais = new HashSet<int>();
            lo.ForEach(i =>
            {
                filiais.Add(i.Pedido_Filial);
            });
            return filiais;
        }
        /// <summary>
        /// Keeps the branches whose Codigo is in the set, in list order.
        /// </summary>
        public static List<Filial> filterByIds(this List<Filial> lo, HashSet<int> filiais)
        {
            return lo.Where(i => filiais.Contains(i.Codigo)).Select(i => i).ToList();
        }
        #endregion

        /// <summary>
        /// Turns the grid's sort order into an ORDER BY list without the keywords. Each property
        /// gets the optional alias plus a dot and then ASC or DESC, joined by a comma and a space:
        /// sorting Nome up and Codigo down with alias p gives "p.Nome ASC, p.Codigo DESC". No sort
        /// gives empty text.
        /// </summary>
        public static string getOrderBy(this FetchRowsEventArgs val, string aliasTabela = "")
        {
            if (val.SortOrder.Count() != 0)
            {
                var orderBy = string.Empty;

                if (aliasTabela.isNotEmpty())
                    aliasTabela = aliasTabela + ".";

                foreach (var sortedPropety in val.SortOrder)
                {
                    var separador = string.IsNullOrEmpty(orderBy) ? string.Empty : ", ";
                    orderBy = sortedPropety.Direction == System.ComponentModel.ListSortDirection.Ascending ? orderBy + separador + aliasTabela + sortedPropety.PropertyName + " ASC" : orderBy + separador + aliasTabela + sortedPropety.PropertyName + " DESC";
                }
                return orderBy;
            }
            return string.Empty;
        }

        /// <summary>
        /// Replaces the keyboard's keys with a four-row keypad: 7 8 9, 4 5 6, 1 2 3, then Del
        /// (backspace), 0 and OK, which sends F13. The optional fifth-row keys put a comma in
        /// column 0 and a plus in column 2, with column 1 left empty.
        /// </summary>
        public static void criaTecladoNumerico(this UniformOnScreenKeyboard keyboard, bool incluiVirgula = false, bool incluiMais = false)
        {
            var acoesRec = new ObservableCollection<OnScreenKey>
            {
                new OnScreenKey{GridRow = 0, GridColumn = 0, Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_7, "7")},
                new OnScreenKey{GridRow = 0, GridColumn = 1, Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_8, "8")},
                new OnScreenKey{GridRow = 0, GridColumn = 2, Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_9, "9")},

                new OnScreenKey{GridRow = 1, GridColumn = 0, Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_4, "4")},
                new OnScreenKey{GridRow = 1, GridColumn = 1, Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_5, "5")},
                new OnScreenKey{GridRow = 1, GridColumn = 2, Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_6, "6")},

                new OnScreenKey{GridRow = 2, GridColumn = 0, Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_1, "1")},
                new OnScreenKey{GridRow = 2, GridColumn = 1, Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_2, "2")},
                new OnScreenKey{GridRow = 2, GridColumn = 2, Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_3, "3")},

                new OnScreenKey{GridRow = 3, GridColumn = 0, Key = new VirtualKey(WindowsInput.VirtualKeyCode.BACK, "Del")},
                new OnScreenKey{GridRow = 3, GridColumn = 1, Key = new VirtualKey(WindowsInput.VirtualKeyCode.VK_0, "0")},
                new OnScreenKey{GridRow = 3, GridColumn = 2, Key = new VirtualKey(WindowsInput.VirtualKeyCode.F13, "OK")},
            };

            if (incluiVirgula)
                acoesRec.Add(new OnScreenKey { GridRow = 4, GridColumn = 0, Key = new VirtualKey(WindowsInput.VirtualKeyCode.OEM_COMMA, ",") });
            if (incluiMais)
                acoesRec.Add(new OnScreenKey { GridRow = 4, GridColumn = 2, Key = new VirtualKey(WindowsInput.VirtualKeyCode.ADD, "+") });

            keyboard.Keys = acoesRec;
        }
        /// <summary>
        /// Builds a five-row letter keyboard as one section and rebuilds the shared static lists
        /// from it. A second call replaces those lists, so Shift and Caps handling follows only the
        /// latest keyboard, while handlers on earlier keys stay subscribed and act on the new
        /// lists.
        /// </summary>
        public static void criaTecladoAlpha(this WpfKb.Controls.OnScreenKeyboard keyboard)
        {
            _allOnScreenKeys = new List<OnScreenKey>();
            _allLogicalKeys = new List<ILogicalKey>();
            _modifierKeys = new List<ModifierKeyBase>();

            var theOnScreenKeyboardSection = new OnScreenKeyboardSection();

            // Digit and punctuation keys switch label with Shift alone, and letter keys follow the
            // Shift and Caps rule in HandleShiftKeyPressed. In each label list index 0 is the
            // unshifted label and index 1 the shifted one.
            var collection = new ObservableCollection<OnScreenKey>
            {
                new OnScreenKey{GridRow = 0, GridColumn = 0, Key = new ShiftSensitiveKey(WindowsInput.VirtualKeyCode.VK_1, new List<string> { "1", "!" })},
                new OnScreenKey{GridRow = 0, GridColumn = 1, Key = new ShiftSensitiveKey(WindowsInput.VirtualKeyCode.VK_2, new List<string> { "2", "@" })},
                new OnScreenKey{GridRow = 0, GridColumn = 2, Key = new ShiftSensitiveKey(WindowsInput.VirtualKeyCode.VK_3, new List<string> { "3", "#" })},
                new OnScreenKey{GridRow = 0, GridColumn = 3, Key = new ShiftSensitiveKey(WindowsInput.VirtualKeyCode.VK_4, new List<string> { "4", "$" })},
                new OnScreenKey{GridRow = 0, GridColumn = 4, Key = new ShiftSensitiveKey(WindowsInput.VirtualKeyCode.VK_5, new List<string> { "5", "%" })},
                new OnScreenKey{GridRow = 0, GridColumn = 5, Key = new ShiftSensitiveKey(WindowsInput.VirtualKeyCode.VK_6, new List<string> { "6", "¨" })},
                new OnScreenKey{GridRow = 0, GridColumn = 6, Key = new ShiftSensitiveKey(WindowsInput.VirtualKeyCode.VK_7, new List<string> { "7", "&" })},
                new OnScreenKey{GridRow = 0, GridColumn = 7, Key = new ShiftSensitiveKey(WindowsInput.VirtualKeyCode.VK_8, new List<string> { "8", "*" })},
                new OnScreenKey{GridRow = 0, GridColumn = 8, Key = new ShiftSensitiveKey(WindowsInput.VirtualKeyCode.VK_9, new List<string> { "9", "(" })},
                new OnScreenKey{GridRow = 0, GridColumn = 9, Key = new ShiftSensitiveKey(WindowsInput.VirtualKeyCode.VK_0, new List<string> { "0", ")" })},
                new OnScreenKey{GridRow = 0, GridColumn = 10 , GridWidth = new GridLength(2, GridUnitType.Star), Key = new VirtualKey(WindowsInput.VirtualKeyCode.BACK, "Bksp") },


                new OnScreenKey { GridRow = 1, GridColumn = 0, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_Q, new List<string> { "q", "Q" }) },
                new OnScreenKey { GridRow = 1, GridColumn = 1, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_W, new List<string> { "w", "W" }) },
                new OnScreenKey { GridRow = 1, GridColumn = 2, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_E, new List<string> { "e", "E" }) },
                new OnScreenKey { GridRow = 1, GridColumn = 3, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_R, new List<string> { "r", "R" }) },
                new OnScreenKey { GridRow = 1, GridColumn = 4, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_T, new List<string> { "t", "T" }) },
                new OnScreenKey { GridRow = 1, GridColumn = 5, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_Y, new List<string> { "y", "Y" }) },
                new OnScreenKey { GridRow = 1, GridColumn = 6, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_U, new List<string> { "u", "U" }) },
                new OnScreenKey { GridRow = 1, GridColumn = 7, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_I, new List<string> { "i", "I" }) },
                new OnScreenKey { GridRow = 1, GridColumn = 8, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_O, new List<string> { "o", "O" }) },
                new OnScreenKey { GridRow = 1, GridColumn = 9, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_P, new List<string> { "p", "P" }) },
                new OnScreenKey { GridRow = 1, GridColumn = 10, GridWidth = new GridLength(1.6, GridUnitType.Star), Key = new InstantaneousModifierKey("Shift", WindowsInput.VirtualKeyCode.SHIFT) },


                new OnScreenKey { GridRow = 2, GridColumn = 0, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_A, new List<string> { "a", "A" }) },
                new OnScreenKey { GridRow = 2, GridColumn = 1, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_S, new List<string> { "s", "S" }) },
                new OnScreenKey { GridRow = 2, GridColumn = 2, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_D, new List<string> { "d", "D" }) },
                new OnScreenKey { GridRow = 2, GridColumn = 3, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_F, new List<string> { "f", "F" }) },
                new OnScreenKey { GridRow = 2, GridColumn = 4, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_G, new List<string> { "g", "G" }) },
                new OnScreenKey { GridRow = 2, GridColumn = 5, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_H, new List<string> { "h", "H" }) },
                new OnScreenKey { GridRow = 2, GridColumn = 6, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_J, new List<string> { "j", "J" }) },
                new OnScreenKey { GridRow = 2, GridColumn = 7, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_K, new List<string> { "k", "K" }) },
                new OnScreenKey { GridRow = 2, GridColumn = 8, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_L, new List<string> { "l", "L" }) },
                new OnScreenKey { GridRow = 2, GridColumn = 9, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.OEM_1, new List<string> { "ç", "Ç" }) },
                new OnScreenKey { GridRow = 2, GridColumn = 10, GridWidth = new GridLength(1.9, GridUnitType.Star), Key = new VirtualKey(WindowsInput.VirtualKeyCode.RETURN, "Enter") },


                new OnScreenKey { GridRow = 3, GridColumn = 0, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_Z, new List<string> { "z", "Z" }) },
                new OnScreenKey { GridRow = 3, GridColumn = 1, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_X, new List<string> { "x", "X" }) },
                new OnScreenKey { GridRow = 3, GridColumn = 2, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_C, new List<string> { "c", "C" }) },
                new OnScreenKey { GridRow = 3, GridColumn = 3, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_V, new List<string> { "v", "V" }) },
                new OnScreenKey { GridRow = 3, GridColumn = 4, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_B, new List<string> { "b", "B" }) },
                new OnScreenKey { GridRow = 3, GridColumn = 5, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_N, new List<string> { "n", "N" }) },
                new OnScreenKey { GridRow = 3, GridColumn = 6, Key = new CaseSensitiveKey(WindowsInput.VirtualKeyCode.VK_M, new List<string> { "m", "M" }) },
                new OnScreenKey { GridRow = 3, GridColumn = 7, Key = new ShiftSensitiveKey(WindowsInput.VirtualKeyCode.OEM_COMMA, new List<string> { ",", "<" }) },
                new OnScreenKey { GridRow = 3, GridColumn = 8, Key = new ShiftSensitiveKey(WindowsInput.VirtualKeyCode.OEM_PERIOD, new List<string> { ".", ">" }) },
                new OnScreenKey { GridRow = 3, GridColumn = 9, Key = new ShiftSensitiveKey(WindowsInput.VirtualKeyCode.MULTIPLY, new List<string> { "*", "*" }) },
                new OnScreenKey { GridRow = 3, GridColumn = 10, GridWidth = new GridLength(1.6, GridUnitType.Star), Key = new TogglingModifierKey("Caps", WindowsInput.VirtualKeyCode.CAPITAL) },


                new OnScreenKey { GridRow = 4, GridColumn = 0, GridWidth = new GridLength(5, GridUnitType.Star), Key = new VirtualKey(WindowsInput.VirtualKeyCode.SPACE, " ") }
            };
            theOnScreenKeyboardSection.Keys = collection;

            // The section is appended, not swapped in, so a second call on the same keyboard adds
            // another section.
            keyboard.Children.Add(theOnScreenKeyboardSection);

            _allOnScreenKeys.AddRange(theOnScreenKeyboardSection.Keys);
            _allLogicalKeys.AddRange(collection.Select(x => x.Key));
            _modifierKeys.AddRange(_allLogicalKeys.OfType<ModifierKeyBase>());

            // Every key, modifier or not, reports its presses to OnScreenKeyPress.
            _allOnScreenKeys.ForEach(x => x.OnScreenKeyPress += OnScreenKeyPress);

            // Brings each modifier key's state into step through SynchroniseKeyState before the
            // first press.
            SynchroniseModifierKeyState();
        }

        /// <summary>
        /// A Shift or Caps press recomputes the letter labels. Any other press first releases every
        /// one-shot modifier still in effect, so Shift applies to a single character. Afterwards
        /// the instantaneous modifiers resynchronise their state.
        /// </summary>
        private static void OnScreenKeyPress(DependencyObject sender, OnScreenKeyEventArgs e)
        {
            if (e.OnScreenKey.Key is ModifierKeyBase)
            {
                var modifierKey = ((ModifierKeyBase)e.OnScreenKey.Key);

                if (modifierKey.KeyCode == WindowsInput.VirtualKeyCode.SHIFT)
                    HandleShiftKeyPressed(modifierKey);
                else if (modifierKey.KeyCode == WindowsInput.VirtualKeyCode.CAPITAL)
                    HandleCapsLockKeyPressed(modifierKey);
            }
            else
                ResetInstantaneousModifierKeys();

            _modifierKeys.OfType<InstantaneousModifierKey>().ToList().ForEach(x => x.SynchroniseKeyState());
        }

        private static void SynchroniseModifierKeyState()
        {
            _modifierKeys.ToList().ForEach(x => x.SynchroniseKeyState());
        }

        /// <summary>
        /// Pressing an instantaneous modifier that is in effect toggles it off.
        /// </summary>
        private static void ResetInstantaneousModifierKeys()
        {
            _modifierKeys.OfType<InstantaneousModifierKey>().ToList().ForEach(x =>
            {
                if (x.IsInEffect) x.Press();
            });
        }

        /// <summary>
        /// Letter keys take the upper label when exactly one of Caps and Shift is on: Caps on with
        /// Shift on gives lower case, Caps off with Shift on gives upper. Shift-sensitive keys
        /// follow Shift alone.
        /// </summary>
        private static void HandleShiftKeyPressed(ModifierKeyBase shiftKey)
        {
            _allLogicalKeys.OfType<CaseSensitiveKey>().ToList().ForEach(x => x.SelectedIndex = WindowsInput.InputSimulator.IsTogglingKeyInEffect(WindowsInput.VirtualKeyCode.CAPITAL) ^ shiftKey.IsInEffect ? 1 : 0);
            _allLogicalKeys.OfType<ShiftSensitiveKey>().ToList().ForEach(x => x.SelectedIndex = shiftKey.IsInEffect ? 1 : 0);
        }

        /// <summary>
        /// Reads Shift's live key state: Caps now on with Shift up gives upper labels (index 1),
        /// Caps on with Shift down gives lower, and Caps off with Shift up gives lower.
        /// </summary>
        private static void HandleCapsLockKeyPressed(ModifierKeyBase capsLockKey)
        {
            _allLogicalKeys.OfType<CaseSensitiveKey>().ToList().ForEach(x => x.SelectedIndex = (capsLockKey.IsInEffect == (WindowsInput.InputSimulator.IsKeyDownAsync(WindowsInput.VirtualKeyCode.SHIFT))) ? 0 : 1);
        }
        #region ComboBox
        /// <summary>
        /// A list containing 0 selects every item, the counterpart of the [0] that
        /// getSelectedToListInt returns for a full selection. Each Tag must be an enum value.
        /// </summary>
        public static void setSelectedFromListInt(this ObservableCollection<ListBoxEditItem> values, List<int> itensSeparadoPorVirgula)
        {
            foreach (ListBoxEditItem item in values)
                item.IsSelected = itensSeparadoPorVirgula.Contains(0) || itensSeparadoPorVirgula.Contains(((Enum)item.Tag).toInt());
        }
        /// <summary>
        /// None selected gives an empty list and all selected gives [0]; otherwise the list holds
        /// the selected enum values as ints. An empty collection counts as none selected, because
        /// that test runs first.
        /// </summary>
        public static List<int> getSelectedToListInt(this ObservableCollection<ListBoxEditItem> values)
        {
            if (values.All(i => !i.IsSelected))
                return new List<int>();
            else if (values.All(i => i.IsSelected))
                return new List<int> { 0 };
            return values.Where(i => i.IsSelected).Select(i => ((Enum)i.Tag).toInt()).ToList();
        }
        /// <summary>
        /// Marks each item whose value is contained in the combined bitwise number.
        /// </summary>
        public static void setSelectedFromEnumBitwise(this ObservableCollection<ListBoxEditItem> values, int itemBitwise)
        {
            foreach (ListBoxEditItem item in values)
                item.IsSelected = itemBitwise.containsBitwise(((Enum)item.Tag).toInt());
        }
        /// <summary>
        /// Sums the selected values, which equals a bitwise combination only while each member is a
        /// distinct single bit: 1 and 4 give 5.
        /// </summary>
        public static int getSelectedFromEnumToIntForBitwise(this ObservableCollection<ListBoxEditItem> values) => values.Where(i => i.IsSelected).Select(i => ((Enum)i.Tag).toInt()).Sum();
        #endregion

        #region BarStaticItem
        /// <summary>
        /// Clears both Content and ToolTip through one chained assignment.
        /// </summary>
        public static void resetContent(this BarStaticItem value) => value.Content = value.ToolTip = string.Empty;
        /// <summary>
        /// Convert.ToBoolean returns false for a null EditValue and throws for a string that is not
        /// a boolean.
        /// </summary>
        public static bool getBoolValue(this BarEditItem value) => Convert.ToBoolean(value.EditValue);
        /// <summary>
        /// Shows the same text as getExceptionMessage: the innermost message, trimmed to 15 lines.
        /// </summary>
        public static void setExceptionMessage(this BarStaticItem value, Exception ex) => value.Content = ex.getExceptionMessage();
        #endregion

        #region StatusBarItem
        public static void resetContent(this System.Windows.Controls.Primitives.StatusBarItem value) => value.Content = string.Empty;
        /// <summary>
        /// Same message rule as the BarStaticItem overload, for a plain WPF status bar item.
        /// </summary>
        public static void setExceptionMessage(this System.Windows.Controls.Primitives.StatusBarItem value, Exception ex) => value.Content = ex.getExceptionMessage();
        #endregion

        #region BarCode
        /// <summary>
        /// Renders conteudo as a black-on-white QR code image with no text below it, using byte
        /// compaction and error level M. The encoded bytes come from Encoding.Default, so non-ASCII
        /// characters are encoded as that encoding produces them. Resolution and module size are
        /// the fixed values set below.
        /// </summary>
        public static System.Drawing.Image geraQRCode(string conteudo)
        {
            try
            {
                var qrcode = new BarCode();
                qrcode.Symbology = DevExpress.BarCodes.Symbology.QRCode;
                qrcode.CodeText = conteudo;
                qrcode.BackColor = Color.White;
                qrcode.ForeColor = Color.Black;
                qrcode.RotationAngle = 0;
                qrcode.CodeBinaryData = Encoding.Default.GetBytes(qrcode.CodeText);
                qrcode.Options.QRCode.CompactionMode = DevExpress.BarCodes.QRCodeCompactionMode.Byte;
                qrcode.Options.QRCode.ErrorLevel = DevExpress.BarCodes.QRCodeErrorLevel.M;
                qrcode.Options.QRCode.ShowCodeText = false;
                qrcode.DpiX = 72;
                qrcode.DpiY = 72;
                qrcode.Module = 2;

                return qrcode.BarCodeImage.ConvertToGdiPlusImage();
            }
            catch { throw; }
        }
        #endregion

        #region Reflection

        /// <summary>
        /// Invokes a public method found by exact name with no arguments. A missing name gives a
        /// null MethodInfo and the call fails, an overloaded name throws AmbiguousMatchException,
        /// and exceptions from the method arrive wrapped in TargetInvocationException.
        /// </summary>
        public static void call(this DXWindow window, string methodName) => window.GetType().GetMethod(methodName).Invoke(window, new object[0]);
        /// <summary>
        /// Same lookup, passing one argument.
        /// </summary>
        public static void callWithParameter(this DXWindow window, string methodName, object parameter) => window.GetType().GetMethod(methodName).Invoke(window, new object[] { parameter });
        public static void callWithParameter(this ThemedWindow window, string methodName, object parameter) => window.GetType().GetMethod(methodName).Invoke(window, new object[] { parameter });
        #endregion

        /// <summary>
        /// Short name of the runtime type; null gives empty text.
        /// </summary>
        public static string getTypeName<T>(this T value) => value?.GetType().Name ?? string.Empty;

        /// <summary>
        /// Only Visible counts; Hidden and Collapsed both give false.
        /// </summary>
        public static bool isVisible(this Visibility visibility) => visibility.equalsEnum(Visibility.Visible);
    }
}
