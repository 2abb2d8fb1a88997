/*
 * Lets a form choose an employee (Funcionario) by typing a code, opening a search dialog, or
 * editing the current one, and shows the code and name in two child controls. Every path that
 * replaces or edits the held funcionario ends in fillFuncionario, which redraws both controls from
 * that single field. A code lookup on lost focus and a pick from the search dialog raise
 * FuncionarioToChange before the field is replaced and FuncionarioChanged after it, so subscribers
 * can read the old and then the new value through the Funcionario property. Lookup and edit errors
 * are sent as text to the hosting window captured on load.
 */
using BLL;
using Entity;
using MibeVio.Configuracoes.FuncionarioUIs;
using System;
using System.Windows;
using System.Windows.Controls;
using Util.Exceptions;
using Util.Extensions;
using System.Windows.Input;

namespace MibeVio.Components
{
    /// <summary>
    /// Takes no arguments, so handlers read state back from the component, which still holds the
    /// previous funcionario when this fires.
    /// </summary>
    public delegate void funcionarioToChangeDelegate();
    public delegate void funcionarioChangedDelegate();
    public partial class FuncionarioComponent : UserControl
    {

        /// <summary>
        /// Default NaN, which WPF treats as automatic width; the visibility properties below
        /// default to Visible, onlyAtivos to null and EditValueForPDV to false.
        /// </summary>
        public static readonly DependencyProperty buttonEditWidthProperty = DependencyProperty.Register("buttonEditWidth", typeof(double), typeof(FuncionarioComponent), new FrameworkPropertyMetadata(double.NaN));
        public static readonly DependencyProperty editButtonVisibilityProperty = DependencyProperty.Register("editButtonVisibility", typeof(Visibility), typeof(FuncionarioComponent), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty searchButtonVisibilityProperty = DependencyProperty.Register("searchButtonVisibility", typeof(Visibility), typeof(FuncionarioComponent), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty labelVisibilityProperty = DependencyProperty.Register("labelVisibility", typeof(Visibility), typeof(FuncionarioComponent), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty onlyAtivosProperty = DependencyProperty.Register("onlyAtivos", typeof(bool?), typeof(FuncionarioComponent), new PropertyMetadata(null));
        public static readonly DependencyProperty EditValueForPDVProperty = DependencyProperty.Register("EditValueForPDV", typeof(bool), typeof(FuncionarioComponent), new FrameworkPropertyMetadata(false));
        //objetos
        private Funcionario funcionario = null;
        /// <summary>
        /// Set in UserControl_Loaded; both catch blocks report status messages through it.
        /// </summary>
        public Window owner;
        //construtor
        public FuncionarioComponent()
        {
            InitializeComponent();
            // Starts with an empty Funcionario so that fillFuncionario and callEditFuncionario
            // have an object to read before anything is selected.
            funcionario = new Funcionario();
        }

        //set and get funcionarios
        public Funcionario Funcionario
        {
            get { return funcionario; }
            // Assigning through the property redraws the display but raises neither event; only
            // the lookup, search and edit paths raise them.
            set
            {
                funcionario = value;
                fillFuncionario();
            }
        }

        public Entity.Models.View.FuncionarioViewModels.FuncionarioForComissaoViewModel toFuncionarioForComissao()
        {
            return new Entity.Models.View.FuncionarioViewModels.FuncionarioForComissaoViewModel(funcionario);
        }
        /// <summary>
        /// Copies only the identity, name, commission and inactive fields, leaving other members at
        /// their defaults, and goes through the setter, so the display refills without events.
        /// </summary>
        public void fromFuncionarioForComissao(Entity.Models.View.FuncionarioViewModels.FuncionarioForComissaoViewModel funcionarioLight)
        {
            Funcionario = new Funcionario
            {
                Ide = funcionarioLight.Ide,
                Codigo = funcionarioLight.Codigo,
                Nome = funcionarioLight.Nome,
                ComissaoVenda = funcionarioLight.ComissaoVenda,
                ComissaoServico = funcionarioLight.ComissaoServico,
                ComissaoVendaVendedor2 = funcionarioLight.ComissaoVendaVendedor2,
                ComissaoServicoVendedor2 = funcionarioLight.ComissaoServicoVendedor2,
                Inativo = funcionarioLight.Inativo
            };
        }
        public double buttonEditWidth
        {
            get { return (double)GetValue(buttonEditWidthProperty); }
            set { SetValue(buttonEditWidthProperty, value); }
        }
        public Visibility editButtonVisibility
        {
            get { return (Visibility)GetValue(editButtonVisibilityProperty); }
            set { SetValue(editButtonVisibilityProperty, value); }
        }
        public Visibility searchButtonVisibility
        {
            get { return (Visibility)GetValue(searchButtonVisibilityProperty); }
            set { SetValue(searchButtonVisibilityProperty, value); }
        }
        public Visibility labelVisibility
        {
            get { return (Visibility)GetValue(labelVisibilityProperty); }
            set { SetValue(labelVisibilityProperty, value); }
        }
        public bool? onlyAtivos
        {
            get { return (bool?)GetValue(onlyAtivosProperty); }
            set { SetValue(onlyAtivosProperty, value); }
        }
        public bool EditValueForPDV
        {
            get { return (bool)GetValue(EditValueForPDVProperty); }
            set { SetValue(EditValueForPDVProperty, value); }
        }

        private void callSearchFuncionario(string startFiltro)
        {
            // The dialog is disposed when the using block ends, after its selectedObject has been
            // read.
            using (var funcUi = new FuncionarioUI_Search(startFiltro, onlyAtivos, FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.MIBEVIO, false, false, false, false, false))
            {
                funcUi.ShowDialog();
                // Raised after the modal dialog closes but before the field is overwritten, so
                // handlers still see the old funcionario.
                onFuncionarioToChange();
                funcionario = funcUi.selectedObject;
                fillFuncionario();
                onFuncionarioChanged();
            }
        }
        private void fillFuncionario()
        {
            // With EditValueForPDV on, the box shows code and nickname, e.g. Codigo 12 and Apelido
            // Ana give "12 - Ana"; otherwise only the code, passed through emptyIfZero.
            txtFuncionario.EditValue = EditValueForPDV ? string.Format("{0} - {1}", funcionario.Codigo, funcionario.Apelido) : funcionario.Codigo.emptyIfZero();
            lblFuncionarioNome.Label = funcionario.Nome;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            owner = Window.GetWindow(this);
        }

        private void searchFuncionario_Click(object sender, RoutedEventArgs e)
        {
            // Uses the editor's raw Text as the start filter, while the Down-key path uses
            // getStringValue.
            callSearchFuncionario(txtFuncionario.Text);
        }

        private void txtFuncionario_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callSearchFuncionario(txtFuncionario.getStringValue());
        }

        private void txtFuncionario_LostFocus(object sender, RoutedEventArgs e)
        {
            // Runs on every focus loss, even when the code is unchanged, so both events fire each
            // time the lookup succeeds.
            try
            {
                onFuncionarioToChange();
                // If this lookup throws, FuncionarioToChange has already fired but
                // FuncionarioChanged will not, and the field keeps the previous funcionario.
                funcionario = FuncionarioBLL.get(txtFuncionario.getIntValue());
                fillFuncionario();
                onFuncionarioChanged();
            }
            catch (Exception ex)
            {
                owner.callWithParameter("setStatus", ex.getExceptionMessage());
            }
        }

        private void editFuncionario_Click(object sender, RoutedEventArgs e) => callEditFuncionario();

        public void callEditFuncionario()
        {
            try
            {
                // An empty Ide stops the edit; the ExceptionFP is caught below and its message
                // goes to the owner's status.
                if (funcionario.Ide.isEmpty()) throw new ExceptionFP("Não foi possível identificar o funcionário selecionado.");
                // The dialog receives the same object the component holds; afterwards the display
                // is refilled from it and only FuncionarioChanged is raised.
                var funcUi = new FuncionarioUI(funcionario);
                funcUi.ShowDialog();
                fillFuncionario();
                onFuncionarioChanged();
            }
            catch (Exception ex)
            {
                owner.callWithParameter("setStatus", ex.getExceptionMessage());
            }
        }

        public void clearContent()
        {
            // Resets to an empty object and blanks both controls without raising either event.
            funcionario = new Funcionario();
            txtFuncionario.EditValue = lblFuncionarioNome.Label = string.Empty;
        }

        public event funcionarioToChangeDelegate FuncionarioToChange;
        protected virtual void onFuncionarioToChange() { FuncionarioToChange?.Invoke(); }

        public event funcionarioChangedDelegate FuncionarioChanged;
        protected virtual void onFuncionarioChanged() { FuncionarioChanged?.Invoke(); }
    }
}
