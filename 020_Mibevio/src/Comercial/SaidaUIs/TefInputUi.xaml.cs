/*
 * Shows one SiTef TEF prompt, driven entirely by the static state in
 * Entity.Tef.SoftwareExpress.TefInput. The constructor reads Opcoes and the yes/no and OK-only
 * flags to pick one of three layouts: an option list, buttons only, or a plain or password text
 * box. Monetary input gets a numeric mask. OK or Enter writes the answer to TefInput.Retorno and
 * closes. Closing then sets TefInput.Voltar from whether Retorno is empty and clears the window
 * flags. Escape calls cancelar directly, so that delegate must be assigned before the window
 * handles keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using Entity;
using Entity.Enumerators.TefEnumerators.SoftwareExpressEnumerators;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs {
    public partial class TefInputUI : DevExpress.Xpf.Core.ThemedWindow {
        
        /// <summary>
        /// Called with the Cancelar_TEF screen, the permission type and false. Returning true is
        /// what lets Escape cancel the TEF run.
        /// </summary>
        public Func<Tela, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator, bool, bool> cancelar;

        public TefInputUI() {
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            InitializeComponent();

            hlNsu.Visibility = Visibility.Hidden;

            //Titulo da Mensagem de Entrada
            lblTitulo.Label = Entity.Tef.SoftwareExpress.TefInput.Titulo;

            //Configura as cordenadas do Header Control Layout
            if (Entity.Tef.SoftwareExpress.TefInput.Opcoes.isNotEmpty()) setBoundsForOptions();
            else if (Entity.Tef.SoftwareExpress.TefInput.IsSimNao || Entity.Tef.SoftwareExpress.TefInput.IsOnlyOk) setBoundsForYesNoOk();
            else setBoundsForInput();

            //Configura tipo de Input
            setTipoInput();

            // The editor is focused once the window is loaded, when IsVisible tells which one the
            // layout methods chose; the option list keeps the focus it got above.
            Focus();
            Loaded += (s, e) => {
                if (txtInputConfidencial.IsVisible) txtInputConfidencial.focusAndSelectAll();
                else if (txtInput.IsVisible)        txtInput.focusAndSelectAll();
            };

            // The NSU link is shown only when the prompt title contains "NSU".
            hlNsu.Visibility = Entity.Tef.SoftwareExpress.TefInput.Titulo.Contains("NSU").toVisibility(false);
            // Keeps the prompt above an active DevExpress splash screen so it is not hidden behind
            // it.
            if(DevExpress.Xpf.Core.DXSplashScreen.IsActive) this.Topmost = true;
        }

        #region Eventos HeadControl
        private void btnOk_Click(object sender, RoutedEventArgs e) { callOk(); }
        private void btnVoltar_Click(object sender, RoutedEventArgs e) {
            // In yes/no mode, NÃO answers "1" (SIM answers "0" in callOk). In other modes this
            // only closes, leaving Retorno as it was.
            if(Entity.Tef.SoftwareExpress.TefInput.IsSimNao) { Entity.Tef.SoftwareExpress.TefInput.Retorno = "1"; }

            Close(); 
        }
        #endregion Eventos HeadControl

        #region Eventos
        private void setBoundsForOptions() {
            lbeOpcao.Visibility             = Visibility.Visible;
            txtInput.Visibility             = txtInputConfidencial.Visibility = Visibility.Hidden;

            // Options arrive separated by ';'. Remove drops the first empty entry, so "A;B;"
            // becomes ["A","B"].
            var listaOpcoes                 = Entity.Tef.SoftwareExpress.TefInput.Opcoes.Split(new[] { ';' }).ToList();
            listaOpcoes.Remove(string.Empty);

            // List order matters, because callOk answers with the 1-based position: choosing "B"
            // returns "2".
            lbeOpcao.ItemsSource            = listaOpcoes;
            lbeOpcao.Focus();
        }

        private void setBoundsForInput() { 
            if(Entity.Tef.SoftwareExpress.TefInput.IsConfidencial) { 
                txtInput.Visibility             = Visibility.Hidden;
                txtInputConfidencial.Visibility = Visibility.Visible;
                txtInputConfidencial.Focus();
            } else { 
                txtInput.Visibility             = Visibility.Visible;
                txtInputConfidencial.Visibility = Visibility.Hidden;
                txtInput.Focus();
            }

            // Text-input layouts need a taller window than the button-only layout below.
            Height                          = 210;
        }
        private void setBoundsForYesNoOk() { 
            txtInput.Visibility = txtInputConfidencial.Visibility = Visibility.Hidden;

            if (Entity.Tef.SoftwareExpress.TefInput.IsSimNao) { 
                btnOk.Content                   = "SIM";
                btnVoltar.Content               = "NÃO";
            } else btnVoltar.Visibility         = Visibility.Hidden;

            Height                          = 170;
        }

        private void setTipoInput() { if(Entity.Tef.SoftwareExpress.TefInput.TipoInput.Equals(SiTefInputTipoEnumerator.Monetario)) { setInputForMonetario(); } }
        private void setInputForMonetario() {  
            // F2 gives a numeric editor with two decimal places, also used as the display format.
            txtInput.Mask           = "F2";
            txtInput.MaskUseAsDisplayFormat = true;
            txtInput.MaskType       = MaskType.Numeric; 
        }

        private void ThemedWindow_Closing(object sender, CancelEventArgs e) {
            // An empty Retorno at close means no answer was given, which the TEF flow reads as
            // going back.
            Entity.Tef.SoftwareExpress.TefInput.Voltar          = Entity.Tef.SoftwareExpress.TefInput.Retorno.isEmpty();
            // Backing out of the "Selecione a opcao" menu also ends the TEF run.
            if(Entity.Tef.SoftwareExpress.TefInput.Titulo.Contains("Selecione a opcao") && Entity.Tef.SoftwareExpress.TefInput.Voltar) Entity.Login.get.Executando_TEF = false;
            Entity.Tef.SoftwareExpress.TefInput.IsWindowOpened  = false;
            Entity.Tef.SoftwareExpress.TefInput.IsClosedByUser  = false;
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e) {
            // If cancelar refuses, Escape does nothing and the prompt stays open.
            if(e.Key.Equals(Key.Escape) && cancelar(Entity.Tela.Cancelar_TEF, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, false)) { 
                Entity.Login.get.Executando_TEF = false;
                this.Close();
            } else if(e.Key.Equals(Key.Return)) { callOk(); }
        }

        private void callOk() {

            if (Entity.Tef.SoftwareExpress.TefInput.Opcoes.isNotEmpty()) {
                // SiTef options are 1-based, so the first list item is sent as "1".
                Entity.Tef.SoftwareExpress.TefInput.Retorno         = (lbeOpcao.SelectedIndex + 1).ToString();
                Entity.Tef.SoftwareExpress.TefInput.OpcaoSelecionada= lbeOpcao.SelectedItem.toString();
            } else if (Entity.Tef.SoftwareExpress.TefInput.IsSimNao || Entity.Tef.SoftwareExpress.TefInput.IsOnlyOk) Entity.Tef.SoftwareExpress.TefInput.Retorno = "0";
            else {
                var input = getInputString();
                // Rejects input whose length falls outside TamanhoInputRange, as judged by
                // isNotBetween.
                var tamanhoInputInvalido = Entity.Tef.SoftwareExpress.TefInput.TamanhoInputRange.isNotBetween(input.Length);
                // The pattern is applied only when one is given. Regex.IsMatch accepts a match
                // anywhere in the input unless the pattern itself is anchored.
                var regexValidacao = Entity.Tef.SoftwareExpress.TefInput.RegexValidacao.isNotEmpty() &&
                                     !System.Text.RegularExpressions.Regex.IsMatch(input, Entity.Tef.SoftwareExpress.TefInput.RegexValidacao);
                if (tamanhoInputInvalido || regexValidacao) {
                    // Returning here keeps the window open and Retorno unchanged, so the user can
                    // correct the entry.
                    System.Windows.MessageBox.Show("Dados inválidos. Tente novamente."); return;
                }
                Entity.Tef.SoftwareExpress.TefInput.Retorno = input;
            }

            this.Close();

        }

        /// <summary>
        /// Confidential prompts read the password box, because the plain box is hidden and left
        /// empty in that layout.
        /// </summary>
        private string getInputString() => Entity.Tef.SoftwareExpress.TefInput.IsConfidencial ? txtInputConfidencial.Password : txtInput.getStringValue();
        #endregion Eventos
    }
}
