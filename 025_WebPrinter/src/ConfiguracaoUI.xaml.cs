/*
 * Edits the printing settings stored as JSON at App.configFilePath. The constructor loads the
 * saved config, or a new one when the file is missing or parses to null, fills the four combo
 * boxes, and then fillForm selects the entries that match the stored values. fillForm casts each
 * ItemsSource back to a list or array, so the sources must be assigned before it runs. Saving
 * validates the selections, copies them into the same config object with fillConfig, writes the
 * JSON back and closes the window. Any exception is shown in a message box, and the window stays
 * open.
 */
using Entity;
using System.IO;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using BLL;
using Entity.Configs;
using System.Drawing.Printing;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using Newtonsoft.Json;
using Entity.Enumerators.WebPrinterEnumerators;
using Util.Extensions;
using Util.Exceptions;
using Util.CustomClasses;

namespace WebPrinter
{
    public partial class ConfiguracaoUI : Window
    {
        WebPrinterConfig config;

        public ConfiguracaoUI()
        {
            InitializeComponent();

            // A missing file gives empty text, which deserializes to null, so the ?? fallback
            // supplies default settings.
            config = JsonConvert.DeserializeObject<WebPrinterConfig>(File.Exists(App.configFilePath) ? File.ReadAllText(App.configFilePath) : string.Empty) ?? new WebPrinterConfig();
            cbImpressoraPadrao.ItemsSource = PrinterSettings.InstalledPrinters.Cast<string>().ToList();
            cbFilial.ItemsSource = FilialBLL.listAllFiliaisAtivas();
            // Only operations of the exit (SAIDA) type are offered as the default operation.
            cbOperacaoPadrao.ItemsSource = OperacaoBLL.list(string.Empty, new List<string>() { OperacaoTipoEntradaSaidaEnumerator.SAIDA.toString() });
            cbTipoIntegracao.ItemsSource = EnumExtends<TipoIntegracaoEnumerator>.getRangeItemComboBoxByEnum(true, true);
            fillForm();
        }

        void fillForm()
        {
            // If the saved printer is no longer installed, the selection falls back to an empty
            // string.
            cbImpressoraPadrao.SelectedItem = (cbImpressoraPadrao.ItemsSource as List<string>).FirstOrDefault(i => i.Equals(config.DefaultPrinter)) ?? string.Empty;
            cbFilial.SelectedItem = (cbFilial.ItemsSource as List<Filial>).FirstOrDefault(i => i.Codigo.Equals(config.Filial)) ?? new Filial();
            cbOperacaoPadrao.SelectedItem = (cbOperacaoPadrao.ItemsSource as List<Operacao>).FirstOrDefault(i => i.Ide.Equals(config.Operacao__Ide)) ?? new Operacao();
            // There is no fallback here, so a stored type with no matching item leaves
            // SelectedItem null.
            cbTipoIntegracao.SelectedItem = (cbTipoIntegracao.ItemsSource as ItemCombobox[]).FirstOrDefault(i => i.Value.toInt().Equals(config.TipoIntegracao));
        }

        void fillConfig()
        {
            config.DefaultPrinter = cbImpressoraPadrao.SelectedItem as string;
            config.Filial = (cbFilial.SelectedItem as Filial).Codigo;
            config.Operacao__Ide = (cbOperacaoPadrao.SelectedItem as Operacao).Ide;
            config.TipoIntegracao = ((ItemCombobox)cbTipoIntegracao.SelectedItem).Value.toInt();
        }

        private void btnSalvar_click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Validation runs before fillConfig, so invalid input throws before the in-memory
                // config is changed.
                isValid();
                fillConfig();
                File.WriteAllText(App.configFilePath, JsonConvert.SerializeObject(config));
                Close();
            }catch(System.Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        void isValid()
        {
            // The as cast yields null when nothing is selected, which makes the branch required.
            if (!(cbFilial.SelectedItem as Filial != null)) throw new ExceptionFP("Filial é obrigatório.");
            if (!(cbOperacaoPadrao.SelectedItem as Operacao != null)) throw new ExceptionFP("Operação é obrigatório");
            if ((cbImpressoraPadrao.SelectedItem as string).isEmpty()) throw new ExceptionFP("Selecione uma impressora!");
            
        }

    }
}
