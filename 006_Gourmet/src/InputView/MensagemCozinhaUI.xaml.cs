/*
 * Lets the user send a free-text message to a chosen print area, tagged with a table number. The
 * constructor loads the print areas from the Gourmet configuration, removes duplicates by
 * AreaImpressao__Ide and binds the list to the combo box. Confirming requires a selected area,
 * prints the text of txtMensagem there through Area_ImpressaoBLL and closes with the brown theme.
 * On failure the view stays open and the exception's message is passed to principal.setResult.
 */
using BLL;
using BLL.Configs;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Util.Exceptions;
using Util.Extensions;
using WpfKb.Controls;

namespace Gourmet.InputView {
    public partial class MensagemCozinhaUI : UserControl {
        Principal principal;
        private bool buttonResized = false;
        /// <summary>
        /// The table number is passed unchanged to the print call along with the message.
        /// </summary>
        private int numeroMesa = 0;
        private List<AreaImpressaoSaidaConfig> areas = new List<AreaImpressaoSaidaConfig>();

        public MensagemCozinhaUI(Venda_RapidaUI vendaRapidaUI, int numeroMesa) {
            InitializeComponent();
            this.principal = vendaRapidaUI.principal;
            changeTheme(Theme.Preto);
            principal.configInputView(this);

            this.numeroMesa = numeroMesa;

            areas = Gourmet_ConfigBLL.get().AreasImpressao
                .distinctBy(area => area.AreaImpressao__Ide).ToList();
            cbeArea.ItemsSource = areas;
            cbeArea.RefreshData();
        }

        private void changeTheme(Theme theme) {
            string style = @"pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml";
            var source = new ResourceDictionary { Source = new Uri(style, UriKind.RelativeOrAbsolute) };
            string style2 = @"pack://application:,,,/Gourmet;component/Resources/styles/" + CommonVr.getThemeFileName(theme);
            var source2 = new ResourceDictionary { Source = new Uri(style2, UriKind.RelativeOrAbsolute) };

            this.Resources.MergedDictionaries.Clear();
            this.Resources.MergedDictionaries.Add(source);
            this.Resources.MergedDictionaries.Add(source2);
            principal.changeTheme(theme);
        }

        private void closeAndSetTheme() {
            // Switches both this control's resources and principal to the brown theme before going
            // back to the main layout.
            changeTheme(Theme.Marrom);
            principal.showLayoutTelas();
        }


        private void btnVoltar_Click(object sender, RoutedEventArgs e) => closeAndSetTheme();

        private void btnConfirmar_Click(object sender, RoutedEventArgs e) {
            try {
                // Empty combo text counts as no selection and stops here, before SelectedItem is
                // cast and read below.
                if (cbeArea.Text.isEmpty()) {
                    throw new ExceptionFP("Selecione uma área de impressão");
                }

                AreaImpressaoSaidaConfig area = (AreaImpressaoSaidaConfig)cbeArea.SelectedItem;
                Area_ImpressaoBLL.imprimiMensagemAreaImpressao(txtMensagem.Text, area.AreaImpressao__Ide, numeroMesa, false, "");
                closeAndSetTheme();
            }
            catch (Exception ex) {
                principal.setResult(ex.getExceptionMessage());
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) => buttonResized = App.resizeSimpleButtons(this, buttonResized);
    }
}
