/*
 * Runs the Gourmet login screen. It shows one tile per employee, asks for the chosen employee's
 * password through the parent window, then logs the user in and moves on to quick sale, table
 * search or waiter selection. The parent window passed to the constructor is kept for the screen's
 * whole life. It is used for the header labels, the theme, password prompts, result messages and
 * navigation. initializeWindow resets the screen each time it is reused. Closing removes the
 * active-user record, can power off the machine, and shuts the application down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using DevExpress.Xpf.LayoutControl;
using Entity;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Entity.Enumerators;
using Entity.Configs;
using static Entity.Keys;
using DevExpress.Xpf.Core;
using Util.Extensions;
using BLL.Configs;
using Util.Exceptions;
using Mibevio.Outros;
using DevExpress.Mvvm.Native;


using Theme = Entity.Enumerators.Theme;
using ConfiguracaoEnumerators = Entity.Enumerators.ConfiguracaoEnumerators;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace Gourmet
{
    public partial class LoginUI : UserControl
    {
        
        /// <summary>
        /// Holds the list currently bound to the tiles. fillFuncionarios and btnVoltar load it with
        /// the flag true and btnOutros with false, and the two buttons swap visibility to show
        /// which list is active.
        /// </summary>
        public List<Funcionario> listFuncionario = new List<Funcionario>();
        Principal principal;
        /// <summary>
        /// Holds the employee from the last tapped tile. It starts as an empty Funcionario, so the
        /// code-and-password prompt receives that empty object if no tile has been tapped yet.
        /// </summary>
        Funcionario func = new Funcionario();
        /// <summary>
        /// Distance passed to the scroll viewer on each up or down click.
        /// </summary>
        private double rangeScroll = 165;
        /// <summary>
        /// Passed to and returned from App.resizeSimpleButtons on every Loaded event, so its value
        /// carries over when the control loads again.
        /// </summary>
        private bool buttonResized = false;

        public LoginUI(Principal principalWindow)
        {
            InitializeComponent();
            principal = principalWindow;
            principal.configHeaderViews(lblPartnerTelefone, lblPartnerNome);
        }

        public void initializeWindow()
        {
            principal.clearResult();
            principal.bUserName.IsVisible = false;
            principal.configHeaderViews(lblPartnerTelefone, lblPartnerNome);
            // Every initialization switches back to the day theme, whatever theme was active
            // before.
            changeTheme(Theme.Day);
            btnOutros.Visibility = Visibility.Visible;
            btnVoltar.Visibility = Visibility.Collapsed;
            btnMenuFiscal.Visibility = Gourmet_ConfigBLL.getMenuFiscal().toVisibility(hiddenOnFalse: false);
            fillFuncionarios();
            limpaDadosLogin();
        }

       

        private void fillFuncionarios()
        {
            // The true flag gives the default list, which btnVoltar also restores.
            listFuncionario = FuncionarioBLL.listFuncsGourmet(Login.get.Gourmet.Setores, true);

            itcFuncionarios.ItemsSource = listFuncionario;

        }

       

        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            
        }


        private void limpaDadosLogin()
        {
            principal.bUserName.Content = string.Empty;
        }

        private void callClose()
        {
            // The contingency check runs only when a user is logged in and the Gourmet type equals
            // 1. A pending contingency opens the contingency notes screen before the application
            // exits.
            if (Login.get.User != null)
            {
                if (Login.get.Gourmet.Tipo.Equals(1))
                {
                    if (MovimentoBLL.valLastContingenciaPendente())    
                        principal.callTelaNotasContingencia();
                }
            }


            // Deletes the active-user record for the Gourmet system before any power-off or
            // shutdown.
            Usuarios_AtivosBLL.delCurrentFilialLogada(TIPO.SISTEMA_GOURMET);

            // In self-service opening mode the machine is turned off before the application shuts
            // down.
            if (principal.modoAbertura.Equals(Entity.Configs.Gourmet_Config.MODO_ABERTURA.Autoatendimento.toInt()))
                CommonBLL.turnOffMachine();

            Application.Current.Shutdown();
        }

        private void btnSair_Click(object sender, RoutedEventArgs e)
        {
            callClose();
        }
        
        private void changeTheme(Theme theme)
        {
            // Loads the default style dictionary and the theme-specific one. Existing merged
            // dictionaries are cleared first, then default and theme are added in that order, so
            // keys defined in the theme file override the defaults.
            string uriStringDefault = "pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml";
            ResourceDictionary rdDefault = new ResourceDictionary();
            rdDefault.Source = new Uri(uriStringDefault, UriKind.RelativeOrAbsolute);

            string uriString = "pack://application:,,,/Gourmet;component/Resources/styles/" + CommonVr.getThemeFileName(theme);
            ResourceDictionary rdLoaded = new ResourceDictionary();
            rdLoaded.Source = new Uri(uriString, UriKind.RelativeOrAbsolute);

            this.Resources.MergedDictionaries.Clear();
            this.Resources.MergedDictionaries.Add(rdDefault);
            this.Resources.MergedDictionaries.Add(rdLoaded);

            // The parent window receives the same theme so both stay in step.
            principal.changeTheme(theme);
        }

        private void btnFuncionario_Click(object sender, EventArgs e)
        {
            // The sender must be a Tile whose Content is a Funcionario, otherwise the cast throws.
            func = (Funcionario)((DevExpress.Xpf.LayoutControl.Tile)sender).Content;
            principal.callInputPassword("Login", func, Input_View.TIPO_INPUT.LOGIN);

        }

        /// <summary>
        /// Valida o login passado como argumento
        /// </summary>
        private void validLogin(Funcionario f)
        {
            if(f.Liberado == false)
                throw new ExceptionFP("Funcionário não liberado para uso do sistema");

            if (!PermissionValidatorBLL.valPermissaoBool(
                Entity.Tela.Modulo_Gourmet, 
                PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, 
                f))
            {
                throw new ExceptionFP("Este usuário não possui acesso ao módulo Gourmet");
            }            
        }

        /// <summary>
        /// Efetua login no Gourmet Desktop
        /// </summary>
        /// <param name="funcionario">Funcionario que efetuará login</param>
        public void efetuaLogin(Funcionario funcionario, bool loginAutomatico = false)
        {
            try
            {                
                // This call establishes Login.get.User, and the parameter is replaced by that
                // session user so every later step works on the logged-in object.
                FuncionarioBLL.startLoginByGourmet(funcionario);
                funcionario = Login.get.User;

                this.principal.bUserName.IsVisible = true;
                this.principal.bUserName.Content = Login.get.User.Apelido;

                // Serial, registration, release and branch checks run in sequence. Any exception
                // they throw skips the rest and lands in the catch block.
                principal.validSerial();
                principal.checandoRegistro();
                principal.checandoLiberacao();
                funcionario.checkFilial(ConfiguracaoEnumerators.FuncionarioEnumerators.PermissaoAcessoFilial.Gourmet);


                // Applies only to non-superusers with a non-empty list of active tables; an empty
                // list means no restriction. Example: allowed tables {3, 5}, default table 3 and a
                // customer-required table 7. The default passes, but 7 is missing, so login fails.
                if (!Login.get.User.Permissao_Grupo.Superusuario
                    &&Login.get.User.Permissao_Grupo.TabelasIdeOnlyAtivo().isNotEmpty()
                    &&( 
                    (!Login.get.User.Permissao_Grupo.TabelasIdeOnlyAtivo().Contains(Login.get.Gourmet.TabelaPadrao))
                    ||(Login.get.Gourmet.ClientePadraoObj.Tabela_Obrigatoria__Ide.isNotEmpty()
                    && !Login.get.User.Permissao_Grupo.TabelasIdeOnlyAtivo().Contains(Login.get.Gourmet.ClientePadraoObj.Tabela_Obrigatoria__Ide))))              
                {
                    throw new ExceptionFP("Usuário logado não possui acesso à tabela selecionada");
                }

                // The couvert product is loaded only after every access check has passed.
                Gourmet_ConfigBLL.loadProdutoCouvert();

                // In self-service mode, and when no waiter is requested, the logged user becomes
                // the waiter. The second seller comes from that user's preferred seller.
                if (Login.get.Gourmet.isModoAutoatendimento())
                {
                    Login.get.Garcom = funcionario;
                    Login.get.Vendedor2 = FuncionarioBLL.getVendedorForComissao(Login.get.Garcom.Vendedor2Preferencial__Ide);
                    principal.callVendaRapidaUI(false);
                }
                else if (Login.get.Gourmet.SolicitaGarcom == false)
                {
                    Login.get.Garcom = funcionario;
                    Login.get.Vendedor2 = FuncionarioBLL.getVendedorForComissao(Login.get.Garcom.Vendedor2Preferencial__Ide);

                    // A default table type of PEDIDO goes straight to quick sale; any other type
                    // opens table search with argument 1.
                    if (Login.get.Gourmet.TipoMesa_Padrao.Equals(Mesa.TIPO_MESA.PEDIDO.toInt()))
                        principal.callVendaRapidaUI(false);
                    else
                        principal.callMesaSearch(1);
                }
                else
                {
                    // When a waiter is requested, choosing one is left to the selection screen.
                    principal.callSelecaoGarcom();
                }


            }
            catch (Exception ex)
            {
                // Automatic logins pass the error to the caller instead of showing a message.
                if (loginAutomatico) throw ex;
                
                // A message containing the serial-not-found text ends the application after it is
                // shown; other errors are only displayed and the screen stays open.
                if (ex.getExceptionMessage().Contains("Não foi encontrado serial do Gourmet Desktop"))
                {
                    MessageBox.Show(ex.getExceptionMessage() + " \nLogin Gourmet sem encontrar serial. O sistema será encerrado.");
                    Application.Current.Shutdown();
                }
                else
                {
                    MessageBox.Show(ex.getExceptionMessage());
                }
            }

        }

        private void btnOutros_Click(object sender, RoutedEventArgs e)
        {
            // The false flag loads the alternative list, and the buttons swap so Voltar can
            // restore the default.
            listFuncionario = FuncionarioBLL.listFuncsGourmet(Login.get.Gourmet.Setores, false);

            itcFuncionarios.ItemsSource = listFuncionario;
            btnOutros.Visibility = Visibility.Collapsed;
            btnVoltar.Visibility = Visibility.Visible;
        }

        private void btnVoltar_Click(object sender, RoutedEventArgs e)
        {
            listFuncionario = FuncionarioBLL.listFuncsGourmet(Login.get.Gourmet.Setores, true);
            itcFuncionarios.ItemsSource = listFuncionario;
            btnOutros.Visibility = Visibility.Visible;
            btnVoltar.Visibility = Visibility.Collapsed;
        }

        private void btnItensUp_Click(object sender, RoutedEventArgs e)
        {
            scvFuncionarios.scrollUp(rangeScroll);
        }

        private void btnItensDown_Click(object sender, RoutedEventArgs e)
        {
            scvFuncionarios.scrollDown(rangeScroll);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            buttonResized = App.resizeSimpleButtons(this, buttonResized);
        }

        private void txtTituloLogin_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            principal.clearResult();
            try
            {
                // Opens the code-and-password prompt. Errors are reported through the parent's
                // result area instead of a message box.
                principal.callInputPassword("Entre com código e senha do usuário ", func, Input_View.TIPO_INPUT.LoginWithCodigoAndNome);


            }
            catch(Exception ex)
            {
                principal.setResult(ex);
            }
        }

        private void btnMenuFiscal_Click(object sender, RoutedEventArgs e) => callMenuFiscal();


        private void callMenuFiscal()
        {
            try
            {
                // Opens the fiscal menu as a modal dialog; any exception goes to the parent's
                // result area.
                MenuFiscalUI win = new MenuFiscalUI(false);
                win.ShowDialog();
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

    }
}
