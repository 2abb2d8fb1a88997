/*
 * Registers or edits a table record (Mesa) as a table, a card/comanda or a delivery person, either
 * one at a time or as a numbered range in sequence mode. Both constructors run initializeWindow,
 * which checks access, logs it, resets the form and adapts the layout to the mode; the edit
 * constructor then loads the given record with fillForm. The obj field is shared state: clearForm,
 * fillForm, the radio handlers and the deliverer lookups read or replace it, and saveForm copies
 * the controls into it before MesaBLL.save. Closing the window asks a non-null parent view to
 * refresh its grid.
 */
using BLL;
using DevExpress.Data;
using DevExpress.XtraReports.UI;
using Entity;
using Entity.Enumerators;
using System;
using System.Windows;
using System.Windows.Controls;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Outros.GourmetUIs.MesaUIs
{
    public partial class MesaUI : DevExpress.Xpf.Core.ThemedWindow, IDisposable
    {
        #region Properties
        /// <summary>
        /// Parent list view, refreshed through updateGrid in win_Closed when it is not null.
        /// </summary>
        private Mesa_View formPai;
        /// <summary>
        /// Record being edited; clearForm replaces it with a fresh MESA-type instance and saveForm
        /// writes the control values into it.
        /// </summary>
        public Mesa obj = new Mesa();
        /// <summary>
        /// Registration mode; EM_SEQUENCIA turns the number field into the start of a range and
        /// hides the delivery-person option.
        /// </summary>
        Mesa.TIPO_CADASTRO tipoTela = Mesa.TIPO_CADASTRO.NORMAL;
        #endregion

        #region Construtores
        public MesaUI(Mesa_View pai, Mesa.TIPO_CADASTRO tipoTela)
        {
            formPai = pai;
            // Must be set before initializeWindow, because fillTela runs from there and branches
            // on tipoTela; assigned later, a sequence window would get the normal layout and skip
            // its extra permission check.
            this.tipoTela = tipoTela;
            this.initializeWindow();
            //Ao abrir a mesa, a tela já vem com tipo mesa marcado
            rdbMesa.IsChecked = true;

            // Without the delivery-person radio, a generated range can only be tables or cards.
            if (tipoTela.Equals(Mesa.TIPO_CADASTRO.EM_SEQUENCIA))
                rdbEntregador.Visibility = lgEntregador.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Edit constructor, which leaves tipoTela as NORMAL. initializeWindow first builds a blank
        /// obj, then obj is replaced and fillForm overwrites the blank control values with the
        /// record's.
        /// </summary>
        public MesaUI(Mesa obj, Mesa_View pai)
        {
            this.initializeWindow();
            this.obj = obj;
            this.fillForm();
            this.formPai = pai;
        }
        #endregion

        #region Calculated Properties

        #endregion

        #region Public, internal and private methods
        public void Dispose()
        {
        }

        private void initializeWindow()
        {
            // These checks run before InitializeComponent with no catch, so an exception from them
            // leaves the constructor and the window is never created.
            CommonBLL.verifBlockedByModoBridge();
            App.valCurrentUserActive();
            InitializeComponent();
            PermissionValidatorBLL.valPermissao(Entity.Tela.Mesa);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Mesa.logAcessou(), Tela.Mesa, false);
            // clearForm resets the labels and collapses the range row, then fillTela reapplies the
            // sequence-mode layout on top of that.
            this.clearForm();
            this.fillTela();
        }

        /// <summary>
        /// Also runs from the Novo button, so it restores the normal labels, re-enables the number
        /// and ends by pushing the fresh obj into the controls through fillForm.
        /// </summary>
        private void clearForm()
        {
            filialComponent.clearContent();
            txtLimite.EditValue = txtLugares.EditValue = txtNumero.EditValue = null;
            rdbMesa.IsChecked = true;
            obj = new Mesa();
            obj.Tipo = (int)Mesa.TIPO_MESA.MESA;
            this.fillForm();
            this.filialComponent.txtFilial.Focus();
            this.setStatus(string.Empty);

            txtNumero.IsEnabled = true;
            llgFinal.Visibility = Visibility.Collapsed;
            biSalvar.Content = "Salvar";
            lblNumero.Label = "Número";

            lgCatraca.Visibility = Visibility.Collapsed;
            txtCodigoCatraca.EditValue = string.Empty;
        }

        /// <summary>
        /// Validation, field copying, the permission check and the save share one try, so the first
        /// failure stops the rest and its message goes to the status bar; close is true for Salvar
        /// and false for save-and-continue.
        /// </summary>
        private void saveForm(bool close)
        {
            try
            {
                this.validaForm();
                this.obj.Filial__Codigo = this.filialComponent.Filial.Codigo;
                this.obj.Limite = txtLimite.getDecimalValue();
                this.obj.Lugares = txtLugares.getIntValue();
                // The checked radio decides the type: Mesa gives MESA, Cartão gives COMANDA, and
                // otherwise ENTREGADOR.
                this.obj.Tipo = rdbMesa.IsChecked.Value ? (int)Mesa.TIPO_MESA.MESA : rdbCartao.IsChecked.Value ? (int)Mesa.TIPO_MESA.COMANDA : (int)Mesa.TIPO_MESA.ENTREGADOR;
                // Only cards keep a turnstile code; the other types store an empty string.
                this.obj.CodigoCatraca = rdbCartao.IsChecked.Value ? txtCodigoCatraca.getStringValue() : string.Empty;
                this.obj.Setor = this.setorComponent.Setor ?? new Entity.Setor();
                this.obj.Inativo = chkInativo.IsChecked.Value;

                // The deliverer is reloaded from the code box, replacing the employee set earlier
                // by the lookup or the search.
                if (obj.Tipo.Equals((int)Mesa.TIPO_MESA.ENTREGADOR))
                    obj.Funcionario = BLL.FuncionarioBLL.get(txtCodigoEntregador.getIntValue());

                PermissionValidatorBLL.valPermissao(Tela.Mesa, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                // The numbers go apart from obj; in sequence mode txtNumero is the first number of
                // the range and txtNumeroFinal the last.
                MesaBLL.save(obj, this.tipoTela, txtNumero.getIntValue(), txtNumeroFinal.getIntValue());
                this.setStatus("Gravado");
                // After save-and-continue, obj and the inputs stay as they were, so the next save
                // works on the same record.
                if (close)
                    this.Close();
            }
            catch (Exception ex)
            {
                this.setStatus(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// The displayed text is parsed as decimal and compared with Int32.MaxValue, so a value too
        /// large for getIntValue is rejected with a message first; for example "3000000000" exceeds
        /// 2147483647 and throws.
        /// </summary>
        private void validaForm()
        {
            if (App.getDecimalTextBox(this.txtNumero.DisplayText) > Int32.MaxValue)
                throw new ExceptionFP("O código excede o valor máximo");

            if (App.getDecimalTextBox(this.txtLugares.DisplayText) > Int32.MaxValue)
                throw new ExceptionFP("O lugar excede o valor máximo");

            if (txtLimite.getDecimalValue() > decimal.MaxValue)
                throw new ExceptionFP("O limite excede o valor máximo");
        }

        /// <summary>
        /// The radio is chosen by isMesa, then isComanda, with delivery person as the fallback;
        /// cards also show the turnstile group, and fillEntregador syncs the deliverer code and
        /// name.
        /// </summary>
        private void fillForm()
        {
            this.filialComponent.getAndFillContent(this.obj.Filial__Codigo);
            this.txtNumero.EditValue = this.obj.Numero;
            this.txtLimite.EditValue = this.obj.Limite;
            this.txtLugares.EditValue = this.obj.Lugares;
            this.txtCodigoCatraca.EditValue = this.obj.CodigoCatraca;
            this.setorComponent.Setor = obj.Setor;
            chkInativo.IsChecked = obj.Inativo;
            if (obj.isMesa())
                rdbMesa.IsChecked = true;
            else if (obj.isComanda())
            {
                rdbCartao.IsChecked = true;
                lgCatraca.Visibility = Visibility.Visible;
            }
            else
                rdbEntregador.IsChecked = true;
            fillEntregador();
        }
        #endregion

        #region Events subscribers
        private void newNumero_Click(object sender, RoutedEventArgs e)
        {
            // Only when the number is editable; the next code is fetched for the selected branch.
            if (this.txtNumero.IsEnabled)
                this.txtNumero.Text = MesaBLL.nextCodigo(filialComponent.Filial.Codigo, true).ToString();
        }

        private void win_Closed(object sender, System.EventArgs e)
        {
            if (this.formPai != null)
                this.formPai.updateGrid();
        }
        #endregion

        /// <summary>
        /// Sequence mode needs the PermiteCadastrarSequenciaMesas permission, and a failed check
        /// throws out of the constructor. In normal mode the deliverer group starts disabled until
        /// setupLayoutGroups enables it.
        /// </summary>
        private void fillTela()
        {
            if (tipoTela.Equals(Mesa.TIPO_CADASTRO.EM_SEQUENCIA))
            {
                PermissionValidatorBLL.valPermissao(Tela.PermiteCadastrarSequenciaMesas, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                this.telaCadastroEmSequencia();
                lgCatraca.IsEnabled = false;
            }
            else
                lgEntregador.IsEnabled = false;
        }

        private void telaCadastroEmSequencia()
        {
            lblNumero.Label = "De";
            biSalvar.Content = "Gerar";
            llgFinal.Visibility = Visibility.Visible;
            this.tipoTela = Mesa.TIPO_CADASTRO.EM_SEQUENCIA;
            // With save-and-continue and new hidden, Gerar is the only save action, and it closes
            // the window.
            biSalvarContinue.IsVisible = biNovo.IsVisible = false;
        }

        // Configura os LayoutGroups de acordo com o tipo de mesa
        private void setupLayoutGroups(bool isEntregador)
        {
            // Configura o estado dos LayoutGroups
            lgEntregador.IsEnabled = isEntregador;
            // A delivery-person record has no sector, seats or limit, so those groups are disabled
            // and hidden while the deliverer group is shown.
            lgSetor.IsEnabled = lgLugaresAndLimite.IsEnabled = !isEntregador;

            // Configura a visibilidade dos LayoutGroups
            lgEntregador.Visibility = isEntregador ? Visibility.Visible : Visibility.Collapsed;
            lgLugaresAndLimite.Visibility = isEntregador ? Visibility.Collapsed : Visibility.Visible;

            // Switching to delivery person clears seats, limit, sector and turnstile code in both
            // obj and the controls so old values are not saved; switching away drops the linked
            // employee.
            if (isEntregador)
            {
                // Limpa os campos quando entregador é selecionado
                obj.Lugares = 0;
                obj.Limite = 0.0m;
                obj.Setor = new Entity.Setor();
                setorComponent.Setor = obj.Setor;
                txtLimite.Clear();
                txtLugares.Clear();
                txtCodigoCatraca.EditValue = string.Empty;
            }
            else
            {
                // Limpa o entregador quando mesa é selecionada
                obj.Funcionario = new Entity.Funcionario();
                fillEntregador();
            }
        }

        private void RdbEntregador_Checked(object sender, RoutedEventArgs e) => setupLayoutGroups(true);

        private void RdbEntregador_Unchecked(object sender, RoutedEventArgs e) => setupLayoutGroups(false);

        private void txtCodigoEntregador_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Down))
                callSearchEntregador();
        }

        private void txtCodigoEntregador_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // The employee is reset first, so an empty code or an employee whose Entregador
                // flag is false leaves an empty Funcionario, and fillEntregador then clears the
                // box.
                obj.Funcionario = new Entity.Funcionario();
                if (txtCodigoEntregador.DisplayText.isNotEmpty())
                {
                    Entity.Funcionario funcionario = FuncionarioBLL.get(txtCodigoEntregador.DisplayText.toInt());
                    if (funcionario.Entregador)
                        obj.Funcionario = funcionario;
                }
                this.fillEntregador();
            }
            catch (Exception ex)
            {
                this.setStatus(ex.getExceptionMessage());
            }
        }

        private void fillEntregador()
        {
            // An empty Ide means no employee is linked, so the box is cleared; the name label is
            // always taken from obj.Funcionario.Nome.
            if (obj.Funcionario.Ide.isEmpty())
                txtCodigoEntregador.Clear();
            else
                txtCodigoEntregador.EditValue = obj.Funcionario.Codigo;

            lblEntregador__Nome.Label = obj.Funcionario.Nome;
        }

        private void callSearchEntregador()
        {
            try
            {
                // The search starts from the current text, and its selectedObject replaces
                // obj.Funcionario without the Entregador check used on LostFocus.
                using (Configuracoes.FuncionarioUIs.FuncionarioUI_Search ui = new Configuracoes.FuncionarioUIs.FuncionarioUI_Search(txtCodigoEntregador.DisplayText, true, Configuracoes.FuncionarioUIs.FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.MIBEVIO, false, false, false, true, false))
                {
                    ui.ShowDialog();
                    obj.Funcionario = ui.selectedObject;
                    fillEntregador();
                }
            }
            catch (Exception ex)
            {
                this.setStatus(ex.getExceptionMessage());
            }
        }

        private void searchEntregador_Click(object sender, RoutedEventArgs e) => callSearchEntregador();

        private void rdbCartao_Checked(object sender, RoutedEventArgs e)
        {
            // The turnstile code is asked for only when a card is saved outside sequence mode.
            if (tipoTela.Equals(Mesa.TIPO_CADASTRO.EM_SEQUENCIA))
                lgCatraca.Visibility = Visibility.Collapsed;
            else
                lgCatraca.Visibility = Visibility.Visible;
        }

        private void rdbCartao_Unchecked(object sender, RoutedEventArgs e) => lgCatraca.Visibility = Visibility.Collapsed;

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => AbrirNavegador.padrao("https://ajuda.example/publico/post/cadastro-de-mesas/63223f1a-ad29-4b97-abcb-7cf742565233");
        #region Bars Events
        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => this.saveForm(true);
        private void biSalvarContinue_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => this.saveForm(false);
        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => this.clearForm();

        /// <summary>
        /// Called with no argument, it clears the status bar.
        /// </summary>
        public void setStatus(string status = "") => this.bStatus.Content = status;
        #endregion
    }
}
