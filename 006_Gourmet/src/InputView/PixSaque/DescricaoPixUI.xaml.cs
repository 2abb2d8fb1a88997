/*
 * Input screen for a Pix description. It opens with the given text already filled in and puts the
 * cursor in it. Confirm sends the typed text to the calling PixSaqueUI through recebeDescricao and
 * then shows that screen again. Back shows the same screen without sending anything, so the caller
 * keeps its old description.
 */
using Entity;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Extensions = Entity.Extensions;
using Enumerators = Entity.Enumerators;

namespace Gourmet.InputView.PixSaque
{
    public partial class DescricaoPixUI : UserControl
    {
        private Principal principal;
        PixSaqueUI telaPix;
        bool buttonResized = false;

        public DescricaoPixUI(Principal principal, PixSaqueUI telaPix, string descricao)
        {
            InitializeComponent();
            this.principal = principal;
            Principal.changeTheme(this, Enumerators.Theme.TEMA_2);
            principal.configInputView(this);
            this.telaPix = telaPix;
            txtDescricao.EditValue = descricao;
            // Focus is invoked at Background priority, so pending higher-priority dispatcher work
            // such as layout runs before the text field is focused.
            this.Dispatcher.Invoke(DispatcherPriority.Background, (System.Action)(() => { txtDescricao.Focus(); }));
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The returned flag is stored and passed back in on later Loaded events, so each call
            // sees the state left by the one before.
            buttonResized = App.resizeSimpleButtons(this, buttonResized);
        }

        private void btnVoltar_Click(object sender, RoutedEventArgs e)
        {
            principal.configInputView(telaPix);
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            // The description is handed over before the view switches back, so the Pix screen
            // already holds it when it is shown.
            telaPix.recebeDescricao(Extensions.getStringValue(txtDescricao));
            principal.configInputView(telaPix);
        }
    }
}
