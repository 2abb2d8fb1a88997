using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using MibeVio.CRM;
using Entity;
using Entity.Configs;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Configuracoes.Components
{
    public partial class PessoaComponent : UserControl
    {
        /// <summary>
        /// Starts as an empty Cli_For, so displaying and editing work before anything is chosen.
        /// </summary>
        private Cli_For pessoa;
        /// <summary>
        /// Set on Loaded. All error handlers report through this window's "setStatus".
        /// </summary>
        public Window owner;

        public PessoaComponent()
        {
            InitializeComponent();
            pessoa = new Cli_For();
        }

        #region Propriedades
        public static readonly DependencyProperty buttonEditWidthProperty =
                DependencyProperty.Register("buttonEditWidth",
                    typeof(double),
                    typeof(PessoaComponent),
                    new FrameworkPropertyMetadata(0.00));
        public double buttonEditWidth
        {
            get { return (double)GetValue(buttonEditWidthProperty); }
            set { SetValue(buttonEditWidthProperty, value); }
        }

        public static readonly DependencyProperty addButtonVisibilityProperty =
            DependencyProperty.Register("addButtonVisibility",
                typeof(Visibility),
                typeof(PessoaComponent),
                new PropertyMetadata(Visibility.Collapsed));
        public Visibility addButtonVisibility
        {
            get { return (Visibility)GetValue(addButtonVisibilityProperty); }
            set { SetValue(addButtonVisibilityProperty, value); }
        }

        public static readonly DependencyProperty editButtonVisibilityProperty =
            DependencyProperty.Register("editButtonVisibility",
                typeof(Visibility),
                typeof(PessoaComponent),
                new PropertyMetadata(Visibility.Collapsed));
        public Visibility editButtonVisibility
        {
            get { return (Visibility)GetValue(editButtonVisibilityProperty); }
            set { SetValue(editButtonVisibilityProperty, value); }
        }

        /// <summary>
        /// Sent to the search dialog to limit which kind of person it lists.
        /// </summary>
        public static readonly DependencyProperty tipoPessoaProperty =
            DependencyProperty.Register("tipoPessoa",
                typeof(Cli_For.TIPO),
                typeof(PessoaComponent),
                new PropertyMetadata(Cli_For.TIPO.NULL));
        public Cli_For.TIPO tipoPessoa
        {
            get { return (Cli_For.TIPO)GetValue(tipoPessoaProperty); }
            set { SetValue(tipoPessoaProperty, value); }
        }

        /// <summary>
        /// Selects which search-window configuration the dialog opens with.
        /// </summary>
        public static readonly DependencyProperty configWindowSearchProperty =
           DependencyProperty.Register("configWindowSearch",
               typeof(Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH),
               typeof(PessoaComponent),
               new PropertyMetadata(Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.NULL));
        public Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH configWindowSearch
        {
            get { return (Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH)GetValue(configWindowSearchProperty); }
            set { SetValue(configWindowSearchProperty, value); }
        }

        public static readonly DependencyProperty obrigaCnpjProperty =
          DependencyProperty.Register("obrigaCnpj",
              typeof(bool),
              typeof(PessoaComponent),
              new PropertyMetadata(false));
        public bool obrigaCnpj
        {
            get { return (bool)GetValue(obrigaCnpjProperty); }
            set { SetValue(obrigaCnpjProperty, value); }
        }

        /// <summary>
        /// Assigning through this property redraws the display and raises PessoaChanged.
        /// </summary>
        public Cli_For Pessoa
        {
            get { return pessoa; }
            set { pessoa = value; fillCliente(); }
        }

        #endregion

        /// <summary>
        /// Chama a tela de pesquisa de pessoa
        /// </summary>
        /// <param name="start_filtro">String com o texto que deseja filtrar</param>
        private void callSearchCliente(string start_filtro)
        {
            // The result always replaces the held person, whatever the dialog returns, and
            // listeners are notified through fillCliente.
            using (Cliente_SearchUI form = new Cliente_SearchUI(start_filtro, this.tipoPessoa, this.configWindowSearch, null, true))
            {
                form.ShowDialog();
                pessoa = form.selectedObject;
                fillCliente();
            }
        }

        #region Metodos do componente
        /// <summary>
        /// Atualiza a exibição do componente com os dados da propriedade Pessoa
        /// </summary>
        private void fillCliente()
        {
            // A zero code is shown as an empty box rather than "0".
            txtCliente.Text = pessoa.Codigo.emptyIfZero();
            lblCliente__Nome.Label = pessoa.Nome;
            OnPessoaChanged();
        }

        #endregion

        #region Eventos do componente
        /// <summary>
        /// Evento executado no carregamento da página.
        /// Verifica em qual janela está localizado o componente e valida as propriedades obrigatórias
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            owner = Window.GetWindow(this);

            validRequiredProperties(sender, e);

        }

        /// <summary>
        /// Verifica se as propriedades obrigatórias estão consistentes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void validRequiredProperties(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    if (tipoPessoaProperty == null)
                        throw new ExceptionFP("Informe o tipo que deseja buscar.");

                    if (configWindowSearchProperty == null)
                        throw new ExceptionFP("Configuração da tela de pesquisa não definida.");
                }
            }
            catch (System.Exception ex)
            {
                e.Handled = true;
                owner.callWithParameter("setStatus", ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Receives the newly held person each time the display is refreshed.
        /// </summary>
        public delegate void pessoaChangedEventHandler(Cli_For cliente);
        public event pessoaChangedEventHandler PessoaChanged;
        protected virtual void OnPessoaChanged()
        {
            if (PessoaChanged != null)
                PessoaChanged(this.pessoa);
        }

        /// <summary>
        /// Evento executado pelo click do botão responsável por chamar a tela de pesquisa do cliente
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callSearchCliente(txtCliente.Text);
        }

        /// <summary>
        /// Evento executado pelo click do botão responsável por chamar a tela onde é feito o registro de um novo cliente
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void newCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the registration screen modally. The record it exposes becomes the current
                // person.
                using (ClienteUI form = new ClienteUI(true))
                {
                    form.ShowDialog();
                    pessoa = form.selectedObject;
                    fillCliente();
                }
            }
            catch (System.Exception ex)
            {
                owner.callWithParameter("setStatus", ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Evento que permite chamar a tela de pesquisa do cliente caperturando o evento do teclado para baixo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtCliente_KeyUp(object sender, KeyEventArgs e)
        {
            // The Down arrow opens the same search as the button, using the typed text as the
            // filter.
            if (e.Key.Equals(Key.Down))
                callSearchCliente(txtCliente.Text);
        }

        /// <summary>
        /// Evento que chama a camada BLL para buscar um cliente 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            // Codes are read as long here, unlike the int codes used by the other components.
            // Lookup errors only reach the status bar.
            try
            {
                pessoa = Cli_ForBLL.get(txtCliente.getLongValue());
                fillCliente();
            }
            catch (System.Exception ex)
            {
                owner.callWithParameter("setStatus", ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Evento executado pelo click do botão responsável por chamar a tela onde é feito a edição de um cliente
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void editCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Editing needs a stored record, so a person without an Ide is rejected before the
                // dialog opens.
                if (pessoa.Ide.isEmpty())
                    throw new ExceptionFP("Selecione um cliente");

                // The record is fetched again by Ide, so the edit screen works on current data
                // rather than the held instance.
                using (ClienteUI form = new ClienteUI(Cli_ForBLL.get(pessoa.Ide, false), false, true,false))
                    form.ShowDialog();
                // Reloads pessoa, redraws and notifies listeners once the edit screen closes.
                pessoa = Cli_ForBLL.get(pessoa.Ide, false);
                fillCliente();
            }
            catch (System.Exception ex)
            {
                owner.callWithParameter("setStatus", ex.getExceptionMessage());
            }
        }

        #endregion
    }
}
