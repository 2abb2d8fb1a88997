/*
 * Edits one employee record in a DevExpress themed window: the record is loaded into the editors,
 * changed by the user and copied back and saved through FuncionarioBLL in saveForm. The chosen
 * cash register, vehicle, permission group and photo are held in the sel fields until saving,
 * while function, sector and work schedule are written straight onto the funcionario object. Each
 * lookup field works the same way: leaving the code box resolves the typed code through a BLL get,
 * the Down key or a search button opens a modal search window, a new button opens the registration
 * window, and a fill method redraws the code box and name label. Errors are mostly shown in the
 * bStatus status bar rather than thrown. Every constructor runs initializeWindow first, which
 * checks the user and permission and clears the form, so any record must be assigned after it.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using BLL;
using BLL.BuscaCep;
using BLL.Configs;
using BLL.GalnoVia;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using MibeVio.Configuracoes.FuncionarioUIs.FuncionarioFuncaoUIs;
using MibeVio.Configuracoes.FuncionarioUIs.FuncionarioSetorUIs;
using MibeVio.Configuracoes.FuncionarioUIs.JornadaTrabalhoUIs;
using MibeVio.Configuracoes.FuncionarioUIs.PermissaoUIs;
using MibeVio.Financeiro.CaixaUIs;
using MibeVio.Outros.GourmetUIs.VeiculoUIs;
using System;
using System.Windows;
using System.Windows.Input;
using Entity.BuscaCep;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using Util;
using Util.Exceptions;
using Util.Extensions;
using Util.Enumerators;

namespace MibeVio.Configuracoes.FuncionarioUIs
{
    public partial class FuncionarioUI : ThemedWindow
    {
        /// <summary>
        /// Record being edited. clearForm replaces it with a new instance, txtCodigo_LostFocus
        /// replaces it with one loaded by code, and the second constructor replaces it with its
        /// argument; saveForm copies every editor onto it and persists this same instance.
        /// </summary>
        private Funcionario funcionario = new Funcionario();
        /// <summary>
        /// Related records picked in the lookups, kept here until saveForm copies them onto
        /// funcionario; they start as empty instances so the fill methods always have an object
        /// whose Codigo and Nome they can read.
        /// </summary>
        private Caixa selCaixa = new Caixa();
        private Veiculo selVeiculo = new Veiculo();
        private Permissao_Grupo selPermissaoGrupo = new Permissao_Grupo();
        private Foto selFoto = new Foto();

        /// <summary>
        /// Parameterless delegate used to queue TextEdit.SelectAll on the dispatcher.
        /// </summary>
        private delegate void SimpleDelegate();

        /// <summary>
        /// Static, so it is shared by every instance of this window in the process; the class
        /// handler below is global to all TextEdit controls, and registering it on each window
        /// opening would stack duplicate handlers.
        /// </summary>
        private static bool selectAllHandlerRegistered;

        /// <summary>
        /// Opens an empty form for a new employee, with the defaults set by clearForm.
        /// </summary>
        public FuncionarioUI()
        {
            initializeWindow();
        }

        /// <summary>
        /// initializeWindow calls clearForm, which replaces funcionario with a new instance, so the
        /// passed record is assigned only after it and then shown by fillForm; reversing the order
        /// would discard the argument.
        /// </summary>
        public FuncionarioUI (Funcionario funcionario)
        {
            initializeWindow();
            this.funcionario = funcionario;
            fillForm();
        }

        /// <summary>
        /// Checks the active user before the controls are built, then needs InitializeComponent
        /// before any control is touched, validates the screen permission and logs the access; the
        /// combo boxes are filled before clearForm because clearForm selects items in them.
        /// </summary>
        private void initializeWindow()
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();
            PermissionValidatorBLL.valPermissao(Tela.Funcionario);
            LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.Funcionario.logAcessou(), Tela.Funcionario, false);
            Extensions.fillShortcutData(cbShortcutData);
            cbTheme.fillByEnum<ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario>();
            cbeSexo.fillByEnum<Sexo>();
            cbeFormaPagamentoSalario.fillByEnum<Funcionario.FormaPagamentoFuncionario>();
            clearForm();

            // The handler below applies to every TextEdit in the application, not just this
            // window, so it is registered only once per process.
            if (selectAllHandlerRegistered) return;
            // SelectAll is queued with BeginInvoke so it runs after the focus change has been
            // processed; calling it directly inside GotFocus could have the selection reset by the
            // editor's own focus handling.
            EventManager.RegisterClassHandler(typeof(TextEdit), UIElement.GotFocusEvent, new RoutedEventHandler(delegate (object s, RoutedEventArgs e) { TextEdit txtEdit = s as TextEdit; txtEdit.Dispatcher.BeginInvoke(new SimpleDelegate(txtEdit.SelectAll)); }));
            selectAllHandlerRegistered = true;
        }

        /// <summary>
        /// Copies every field of funcionario into the editors, but only when its Ide is not empty,
        /// so a new or not-found record leaves the form as it is; any exception is shown in the
        /// status bar instead of propagating.
        /// </summary>
        private void fillForm()
        {
            try
            {
                if (this.funcionario.Ide.isNotEmpty())
                {
                    txtCodigo.Text = this.funcionario.Codigo.ToString();
                    txtNome.Text = this.funcionario.Nome;
                    txtApelido.Text = this.funcionario.Apelido;
                    this.txtSenha.Password = this.funcionario.CryptoSenha;
                    txtEndereco.Text = funcionario.Endereco;
                    txtNum.Text = funcionario.Num;
                    txtComp.Text = funcionario.Comp;
                    txtBairro.Text = funcionario.Bairro;
                    txtCidade.Text = funcionario.Cidade;
                    txtUF.Text = funcionario.UF;
                    txtCep.Text = funcionario.CEP;
                    txtCPF.Text = funcionario.CPF;
                    txtRG.Text = funcionario.RG;
                    txtTelefone.Text = funcionario.Telefone;
                    this.txtIde.Text = funcionario.Ide.stringEmptyIfGuidEmpty();
                    this.txtCargo.Text = funcionario.Cargo;
                    this.chkLiberado.IsChecked = funcionario.Liberado;
                    this.chkVendedor.IsChecked = funcionario.Vendedor;
                    this.chkTecnico.IsChecked = funcionario.Tecnico;
                    this.chkGarcom.IsChecked = funcionario.Garcom;
                    this.chkCaixa.IsChecked = funcionario.Caixa;
                    this.chkInativo.IsChecked = funcionario.Inativo;
                    this.chkExibirAgenda.IsChecked = funcionario.ExibirAgendaInicial;
                    this.txtComissaoVenda.EditValue = funcionario.ComissaoVenda;
                    this.txtComissaoServico.EditValue = funcionario.ComissaoServico;
                    this.txtDescontoMaximo.EditValue = funcionario.DescontoMaximo;
                    this.chkAutorizaDesconto.IsChecked = funcionario.AutorizaDesconto;
                    // Each related record is first stored in its sel field and then drawn by its
                    // fill method, so a later save writes back the same object that was shown.
                    selCaixa = funcionario.CaixaPadrao;
                    fillCaixa();
                    this.chkEntregador.IsChecked = funcionario.Entregador;
                    selVeiculo = funcionario.Veiculo;
                    fillVeiculo();
                    scSetor.Setor = this.funcionario.Setor;
                    selPermissaoGrupo = funcionario.Permissao_Grupo;
                    this.txtLinhas.EditValue = funcionario.Linhas;
                    // Theme and shortcut are stored as integers and the combo boxes are matched by
                    // their string form.
                    cbTheme.selectIndexFromStringValue(funcionario.Theme.ToString());
                    this.cbShortcutData.selectIndexFromStringValue(funcionario.DefaultShortcutData.ToString());
                    this.txtUserMercos.EditValue = funcionario.UserMercos;
                    this.txtUserIdMercos.EditValue = funcionario.IdMercos;
                    // toDateTimeOrNull lets a missing birth date show as a blank editor.
                    this.txtNascimento.EditValue = funcionario.Nascimento.toDateTimeOrNull();
                    fillPermissaoGrupo();
                    cbeSexo.selectIndexFromIntValue(funcionario.Sexo);
                    this.txtPis.EditValue = funcionario.Pis;
                    this.txtTituloEleitor.EditValue = funcionario.TituloEleitor;
                    this.txtCnh.EditValue = funcionario.Cnh;
                    this.txtCnhCategoria.EditValue = funcionario.CnhCategoria;
                    this.txtCnhValidade.EditValue = funcionario.CnhValidade.toDateTimeOrNull();
                    this.txtCtps.EditValue = funcionario.Ctps;
                    this.txtCtpsSerie.EditValue = funcionario.CtpsSerie;
                    this.txtCtpsUf.EditValue = funcionario.CtpsUf;
                    this.txtEmail.EditValue = funcionario.Email;
                    this.cbeFormaPagamentoSalario.selectIndexFromIntValue(funcionario.FormaPagamentoSalario);
                    this.cbeTipoContaSalario.selectIndexFromIntValue(funcionario.TipoContaSalario);
                    this.txtBancoSalario.EditValue = funcionario.BancoSalario;
                    this.txtAgenciaSalario.EditValue = funcionario.AgenciaSalario;
                    this.txtContaSalario.EditValue = funcionario.ContaSalario;
                    this.txtCartaoPonto.EditValue = funcionario.CartaoPonto;
                    this.funcionario.FuncionarioFuncao = this.funcionario.FuncionarioFuncao;
                    this.fillFuncionarioFuncao();
                    this.funcionario.FuncionarioSetor = this.funcionario.FuncionarioSetor;
                    this.fillFuncionarioSetor();
                    this.funcionario.JornadaTrabalho = this.funcionario.JornadaTrabalho;
                    this.txtPrivateTokenGalnoVia.EditValue = this.funcionario.PrivateTokenGalnoVia.stringEmptyIfGuidEmpty();
                    this.fillFuncionarioJornadaTrabalho();
                    this.selFoto = this.funcionario.Foto;
                    this.fillFoto();
                    txtComissaoVendaVendedor2.EditValue = funcionario.ComissaoVendaVendedor2;
                    txtComissaoServicoVendedor2.EditValue = funcionario.ComissaoServicoVendedor2;
                    // The preferred second seller is stored only as an Ide, so the full employee
                    // is fetched each time the form is filled.
                    txtPreferenciaVendedor2.Funcionario = BLL.FuncionarioBLL.get(funcionario.Vendedor2Preferencial__Ide);
                    // Once a record is shown its code can no longer be edited; clearForm enables
                    // the box again.
                    txtCodigo.IsEnabled = false;
                    // Runs at Background priority so the focus and selection happen after pending
                    // higher-priority dispatcher work for the newly filled editors.
                    Dispatcher.Invoke(new Action(() => { txtNome.focusAndSelectAll(); }), System.Windows.Threading.DispatcherPriority.Background);
                }
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        /// <summary>
        /// Shows the photo only when its status is not Apagado; otherwise the image editor keeps
        /// whatever it already holds.
        /// </summary>
        private void fillFoto()
        {
            if (this.selFoto.Status.isNotApagado()) this.imgFuncionario.EditValue = this.selFoto.getImagem();
        }

        /// <summary>
        /// Converts the image editor's value into bytes for storage. A BitmapImage with a source
        /// stream is read whole from the start of that stream; any other value is cast straight to
        /// byte[], so null stays null and an object of another type raises an InvalidCastException
        /// that saveForm reports in the status bar.
        /// </summary>
        private static byte[] getImagemBytes(object value)
        {
            var bitmap = value as System.Windows.Media.Imaging.BitmapImage;
            if (bitmap == null || bitmap.StreamSource == null) return (byte[])value;
            using (var ms = new System.IO.MemoryStream())
            {
                // CopyTo starts at the current position, which may already be at the end after the
                // bitmap was decoded, so the stream is rewound to copy all of it.
                bitmap.StreamSource.Position = 0;
                bitmap.StreamSource.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Resets the window to a new employee: blank text fields, zero commissions and empty
        /// lookups, with these defaults: Liberado checked, 50 lines, CTRLP shortcut, first theme,
        /// sex NaoInformado, salary paid by Conta into a Corrente account. It is public and is also
        /// called by F5 and the Novo button.
        /// </summary>
        public void clearForm()
        {
            this.funcionario = new Funcionario();
            this.txtCodigo.Text = string.Empty;
            this.txtNome.Text = string.Empty;
            this.txtApelido.Text = string.Empty;
            this.txtSenha.Password = string.Empty;
            this.txtEndereco.Text = string.Empty;
            this.txtNum.Text = string.Empty;
            this.txtComp.Text = string.Empty;
            this.txtBairro.Text = string.Empty;
            this.txtCidade.Text = string.Empty;
            this.txtUF.Text = string.Empty;
            this.txtCep.Text = string.Empty;
            this.txtCPF.Text = string.Empty;
            this.txtRG.Text = string.Empty;
            this.txtTelefone.Text = string.Empty;
            this.txtCargo.Text = string.Empty;
            this.txtIde.Text = string.Empty;
            this.chkLiberado.IsChecked = true;
            this.chkVendedor.IsChecked = false;
            this.chkTecnico.IsChecked = false;
            this.chkGarcom.IsChecked = false;
            this.chkCaixa.IsChecked = false;
            this.chkInativo.IsChecked = false;
            // Taken from the freshly created Funcionario, so this default comes from the entity
            // rather than from the window.
            this.chkExibirAgenda.IsChecked = this.funcionario.ExibirAgendaInicial;
            this.txtComissaoServico.EditValue = 0.0M;
            this.txtComissaoVenda.EditValue = 0.0M;
            this.txtDescontoMaximo.EditValue = 0.0M;
            this.chkAutorizaDesconto.IsChecked = false;
            bStatus.Content = string.Empty;
            txtLinhas.EditValue = 50;
            this.selCaixa = new Caixa();
            fillCaixa();
            this.chkVendedor.IsChecked = false;
            this.selVeiculo = new Veiculo();
            fillVeiculo();
            scSetor.Setor = new Setor();
            this.selPermissaoGrupo = new Permissao_Grupo();
            fillPermissaoGrupo();
            // Re-enabled so a code can be typed or generated for the new record.
            txtCodigo.IsEnabled = true;
            this.cbTheme.SelectedIndex = 0;
            this.cbShortcutData.selectIndexFromIntValue(AtalhoData.CTRLP.toInt());
            this.txtUserIdMercos.EditValue = 0;
            this.txtUserMercos.EditValue = string.Empty;
            this.txtNascimento.EditValue = null;
            this.cbeSexo.selectIndexFromIntValue(Sexo.NaoInformado.toInt());
            this.txtPis.EditValue = string.Empty;
            this.txtTituloEleitor.EditValue = string.Empty;
            this.txtCnh.EditValue = string.Empty;
            this.txtCnhCategoria.EditValue = string.Empty;
            this.txtCnhValidade.EditValue = string.Empty;
            this.txtCtps.EditValue = string.Empty;
            this.txtCtpsSerie.EditValue = string.Empty;
            this.txtCtpsUf.EditValue = string.Empty;
            this.txtEmail.EditValue = string.Empty;
            this.cbeFormaPagamentoSalario.selectIndexFromIntValue(Funcionario.FormaPagamentoFuncionario.Conta.toInt());
            this.cbeTipoContaSalario.selectIndexFromIntValue(Funcionario.TipoContaFuncionario.Corrente.toInt());
            this.txtBancoSalario.EditValue = string.Empty;
            this.txtAgenciaSalario.EditValue = string.Empty;
            this.txtContaSalario.EditValue = string.Empty;
            this.txtCartaoPonto.EditValue = string.Empty;
            // Both fill methods read from the new funcionario, so they show whatever function and
            // sector a fresh entity carries.
            fillFuncionarioFuncao();
            fillFuncionarioSetor();
            this.txtFuncionarioJornadaTrabalho.EditValue = string.Empty;
            this.txtPrivateTokenGalnoVia.EditValue = string.Empty;
            this.selFoto = new Foto();
            fillFoto();
            this.txtComissaoVendaVendedor2.EditValue = this.txtComissaoServicoVendedor2.EditValue = 0.0M;
            this.txtPreferenciaVendedor2.clearContent();
            // Places the cursor in the code box, where entering a new record starts.
            Dispatcher.Invoke(new Action(() => { txtCodigo.selectAllAndFocus(); }), System.Windows.Threading.DispatcherPriority.Background);
        }
        /// <summary>
        /// Copies every editor onto funcionario, checks the Gravar permission, logs the save and
        /// stores the record in one transaction; on success it shows "Gravado com sucesso!" and
        /// closes when close is true. Every failure is caught and shown in the status bar, so
        /// callers cannot detect failure through an exception; biRegistrarGalnoVia_ItemClick checks
        /// the status text instead.
        /// </summary>
        private void saveForm(bool close)
        {
            try
            {
                // Moving focus to the save button makes the editor being typed in lose focus, so
                // its LostFocus handler commits the value before it is read below; if focus cannot
                // move, the save stops with "Registro inválido".
                if (!biSalvar.Focus()) throw new ExceptionFP("Registro inválido");
                bStatus.Content = "Aguarde salvando...";
                // Invoking an empty delegate at Background priority lets queued higher-priority
                // work, including drawing the "Aguarde salvando..." text, run before the save
                // blocks the UI thread.
                Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new System.Threading.ThreadStart(delegate { }));
                funcionario.Codigo = txtCodigo.getIntValue();
                funcionario.Nome = this.txtNome.Text;
                funcionario.Apelido = this.txtApelido.Text;
                funcionario.CryptoSenha = this.txtSenha.Password;
                funcionario.Endereco = txtEndereco.Text;
                funcionario.Num = txtNum.Text;
                funcionario.Comp = txtComp.Text;
                funcionario.Bairro = txtBairro.Text;
                funcionario.Cidade = txtCidade.Text;
                funcionario.UF = txtUF.Text;
                funcionario.CEP = txtCep.Text;
                funcionario.CPF = txtCPF.Text;
                funcionario.RG = txtRG.Text;
                funcionario.Telefone = txtTelefone.Text;
                funcionario.Cargo = this.txtCargo.Text;
                funcionario.Liberado = this.chkLiberado.IsChecked.Value;
                funcionario.Vendedor = this.chkVendedor.IsChecked.Value;
                funcionario.Tecnico = this.chkTecnico.IsChecked.Value;
                funcionario.Garcom = this.chkGarcom.IsChecked.Value;
                funcionario.Caixa = this.chkCaixa.IsChecked.Value;
                funcionario.Inativo = this.chkInativo.IsChecked.Value;
                funcionario.ExibirAgendaInicial = this.chkExibirAgenda.IsChecked.Value;
                this.funcionario.ComissaoVenda = this.txtComissaoVenda.getDecimalValue();
                this.funcionario.ComissaoServico = this.txtComissaoServico.getDecimalValue();
                funcionario.DescontoMaximo = this.txtDescontoMaximo.getDecimalValue();
                funcionario.AutorizaDesconto = this.chkAutorizaDesconto.IsChecked.Value;
                funcionario.Linhas = this.txtLinhas.getIntValue();
                funcionario.CaixaPadrao = selCaixa;
                funcionario.Veiculo = selVeiculo;
                funcionario.Setor = scSetor.Setor;
                // Unlike the other checkboxes, a null state here is treated as unchecked.
                funcionario.Entregador = chkEntregador.IsChecked.HasValue && chkEntregador.IsChecked.Value;
                funcionario.Permissao_Grupo = selPermissaoGrupo;
                // The combo boxes hold the enum values as strings, so they are converted back to
                // integers for the record.
                this.funcionario.Theme = cbTheme.getStringValue().toInt();
                this.funcionario.DefaultShortcutData = cbShortcutData.getStringValue().toInt();
                this.funcionario.UserMercos = this.txtUserMercos.DisplayText;
                funcionario.Nascimento = this.txtNascimento.getDateTimeValue();
                funcionario.Sexo = this.cbeSexo.getIntValue();
                funcionario.Pis = this.txtPis.DisplayText;
                funcionario.TituloEleitor = this.txtTituloEleitor.DisplayText;
                funcionario.Cnh = this.txtCnh.DisplayText;
                funcionario.CnhCategoria = this.txtCnhCategoria.DisplayText;
                funcionario.CnhValidade = this.txtCnhValidade.getDateTimeValue();
                funcionario.Ctps = this.txtCtps.DisplayText;
                funcionario.CtpsSerie = this.txtCtpsSerie.DisplayText;
                funcionario.CtpsUf = this.txtCtpsUf.DisplayText;
                // The stored token is tied to the stored e-mail: when the typed address differs
                // from the one on the record, the token is reset to an empty Guid and its box
                // blanked, so it has to be registered again; otherwise the token box value is
                // kept. For example, changing the address from a@x to b@x clears the token.
                if (!funcionario.Email.Equals(this.txtEmail.getStringValue()))
                {
                    funcionario.PrivateTokenGalnoVia = new Guid();
                    this.txtPrivateTokenGalnoVia.EditValue = string.Empty;
                }
                else funcionario.PrivateTokenGalnoVia = this.txtPrivateTokenGalnoVia.getGuidValue();
                // The e-mail is overwritten only after the comparison above, which needs the old
                // value.
                funcionario.Email = this.txtEmail.DisplayText;
                funcionario.FormaPagamentoSalario = this.cbeFormaPagamentoSalario.getIntValue();
                funcionario.BancoSalario = this.txtBancoSalario.DisplayText;
                funcionario.TipoContaSalario = this.cbeTipoContaSalario.getIntValue();
                funcionario.AgenciaSalario = this.txtAgenciaSalario.DisplayText;
                funcionario.ContaSalario = this.txtContaSalario.DisplayText;
                funcionario.CartaoPonto = this.txtCartaoPonto.DisplayText;
                // Marks the photo as belonging to the employee table before its bytes are
                // attached.
                funcionario.Foto.Tabela = TipoTabela.Funcionario.toInt();
                funcionario.Foto.Imagem = getImagemBytes(this.imgFuncionario.EditValue);
                funcionario.ComissaoVendaVendedor2 = this.txtComissaoVendaVendedor2.getDecimalValue();
                funcionario.ComissaoServicoVendedor2 = this.txtComissaoServicoVendedor2.getDecimalValue();
                funcionario.Vendedor2Preferencial__Ide = txtPreferenciaVendedor2.Funcionario.Ide;
                // The permission is checked after all fields are copied, so a denial leaves
                // funcionario holding the edited values in memory while nothing is stored.
                PermissionValidatorBLL.valPermissao(Tela.Funcionario, TipoPermissionEnumerator.Gravar);
                LogBLL.save(TipoPermissionEnumerator.Gravar, log: Tela.Funcionario.logGravou(funcionario.Codigo.ToString()), tela: Tela.Funcionario, ignoraMetodo: false);
                FuncionarioBLL.saveTransaction(funcionario);
                this.txtCodigo.IsEnabled = false;
                // A new record gets its Ide from the save, so the box is refreshed here; an empty
                // Guid is not shown.
                if (!this.funcionario.Ide.Equals(Guid.Empty)) this.txtIde.Text = this.funcionario.Ide.ToString();
                // When the saved employee is the logged-in user, the session user is reloaded so
                // it matches what was just stored.
                if (this.funcionario.Ide.Equals(Login.get.User.Ide)) Login.get.User = FuncionarioBLL.getAndValidFuncionario(this.funcionario.Ide);
                bStatus.Content = "Gravado com sucesso!";
                if (close) this.Close();
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        /// <summary>
        /// Loads an existing employee when a code above zero is typed, replacing funcionario with
        /// the full record. A code of 0 or a blank box keeps the current record. In bridge mode a
        /// record that has a code but no Ide is rejected with a message and the code box is
        /// cleared. For example, typing 12 for an existing employee fills the whole form; typing 0
        /// leaves it unchanged.
        /// </summary>
        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.txtCodigo.getIntValue().isGreaterThanZero()) this.funcionario = FuncionarioBLL.getFullFuncionario(this.txtCodigo.getIntValue());
                if (this.funcionario.Codigo.isGreaterThanZero())
                {
                    fillForm();
                    bStatus.Content = string.Empty;
                }
                if (this.txtCodigo.getIntValue().isGreaterThanZero() && Login.get.ModoBridge && this.funcionario.Codigo.isGreaterThanZero() && this.funcionario.Ide.isEmpty())
                {
                    bStatus.Content = "Código não gerado enquanto em modo bridge";
                    txtCodigo.Text = string.Empty;
                }
                // fillForm does nothing when the Ide is empty, so this call only redraws a record
                // that has one.
                fillForm();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Works only while the code box is enabled, that is, for a new record. Outside bridge mode
        /// the next free code comes from FuncionarioBLL; in bridge mode the code is set to "0" and
        /// the user is told no code is generated.
        /// </summary>
        private void newCodigo_Click(object sender, RoutedEventArgs e)
        {
            if (txtCodigo.IsEnabled)
            {
                if (!Login.get.ModoBridge) txtCodigo.Text = Convert.ToString(FuncionarioBLL.nextCodigo());
                else
                {
                    txtCodigo.Text = "0";
                    bStatus.Content = "Código não gerado enquanto em modo bridge";
                }
                Dispatcher.Invoke(new Action(() => { txtNome.focusAndSelectAll(); }), System.Windows.Threading.DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// Keyboard equivalents of the ribbon buttons: F2 saves and closes, F3 saves and keeps the
        /// window open, F5 clears the form.
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2) saveForm(true);
            else if (e.Key == Key.F3) saveForm(false);
            else if (e.Key == Key.F5) clearForm();
        }

        /// <summary>
        /// A code is already present only when a record was passed to the constructor, so the
        /// cursor then starts in the name box instead of the code box.
        /// </summary>
        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (txtCodigo.Text.Length > 0)
            {
                Dispatcher.Invoke(new Action(() => { txtNome.focusAndSelectAll(); }), System.Windows.Threading.DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// Shows the cash register's code and name; code 0 means none is selected and leaves the
        /// box blank.
        /// </summary>
        private void fillCaixa()
        {
            this.txtCaixa.Text = selCaixa.Codigo.ToString();
            lblCaixa__Nome.Label = selCaixa.Nome;
            if (this.selCaixa.Codigo == 0) this.txtCaixa.Text = string.Empty;
        }

        /// <summary>
        /// Opens the cash register search prefiltered by the typed text. Its selected object is
        /// taken whatever the dialog result is, and a selection with code 0 leaves the box blank.
        /// </summary>
        private void callSearchCaixa(string start_filtro)
        {
            using (CaixaUI_Search caixa = new CaixaUI_Search(start_filtro))
            {
                var result = caixa.ShowDialog();
                this.selCaixa = caixa.selectedObject;
                this.txtCaixa.Text = selCaixa.Codigo.ToString();
                lblCaixa__Nome.Label = selCaixa.Nome;
                if (caixa.selectedObject.Codigo == 0) this.txtCaixa.Text = string.Empty;
            }
        }

        private void txtCaixa_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                this.callSearchCaixa(this.txtCaixa.Text);
            }
        }

        /// <summary>
        /// Resolves the typed cash register code. Empty or non-numeric text, for example "abc",
        /// clears the selection and label. A number, for example 7, is looked up with
        /// CaixaBLL.get(7), and the result's name is shown; if the result has code 0, the box is
        /// blanked.
        /// </summary>
        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(this.txtCaixa.Text))
            {
                int codigo;
                bool res = Int32.TryParse(txtCaixa.Text, out codigo);
                if (res)
                {
                    this.selCaixa = CaixaBLL.get(Int32.Parse(txtCaixa.Text));
                    lblCaixa__Nome.Label = selCaixa.Nome;
                    if (selCaixa.Codigo == 0) this.txtCaixa.Text = string.Empty;
                }
                else
                {
                    this.selCaixa = new Caixa();
                    this.lblCaixa__Nome.Label = string.Empty;
                    this.txtCaixa.Text = string.Empty;
                }
            }
            else
            {
                this.selCaixa = new Caixa();
                this.lblCaixa__Nome.Label = string.Empty;
                this.txtCaixa.Text = string.Empty;
            }
        }

        private void searchCaixa_Click(object sender, RoutedEventArgs e)
        {
            callSearchCaixa(this.txtCaixa.Text);
        }

        /// <summary>
        /// Down opens the vehicle search; ExceptionFP messages go to the status bar and other
        /// exceptions to a message box.
        /// </summary>
        private void txtVeiculo_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Down) this.callSearchVeiculo();
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Exceptions are rethrown so the calling handler decides where they are shown.
        /// </summary>
        private void callSearchVeiculo()
        {
            try
            {
                using (VeiculoUI_Search vs = new VeiculoUI_Search(txtVeiculo.Text))
                {
                    var result = vs.ShowDialog();
                    this.selVeiculo = vs.SelObject;
                    fillVeiculo();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same rules as the cash register box: empty or non-numeric text clears the vehicle, and a
        /// number is looked up through VeiculoBLL; fillVeiculo then redraws it. Errors here go to a
        /// message box.
        /// </summary>
        private void txtVeiculo_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.txtVeiculo.Text))
                {
                    int Codigo;
                    bool res = Int32.TryParse(txtVeiculo.Text, out Codigo);
                    if (res) this.selVeiculo = VeiculoBLL.get(Int32.Parse(txtVeiculo.Text));
                    else this.selVeiculo = new Veiculo();
                }
                else this.selVeiculo = new Veiculo();
                fillVeiculo();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The code is set through EditValue and blanked through Text when it is 0, which means no
        /// vehicle.
        /// </summary>
        private void fillVeiculo()
        {
            this.txtVeiculo.EditValue = selVeiculo.Codigo.ToString();
            this.lblVeiculo__Nome.Label = selVeiculo.getNome;
            if (this.selVeiculo.Codigo.Equals(0)) this.txtVeiculo.Text = string.Empty;
        }

        private void searchVeiculo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callSearchVeiculo();
            }
            catch (ExceptionFP ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Whatever object the vehicle registration window holds when it closes becomes the
        /// selected vehicle.
        /// </summary>
        private void newVeiculo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (VeiculoUI v = new VeiculoUI())
                {
                    v.ShowDialog();
                    selVeiculo = v.obj;
                    this.fillVeiculo();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Function is kept on funcionario itself rather than in a sel field; emptyIfZero shows
        /// code 0 as blank.
        /// </summary>
        private void fillFuncionarioFuncao()
        {
            this.txtFuncionarioFuncao__Codigo.Text = this.funcionario.FuncionarioFuncao.Codigo.emptyIfZero();
            this.lblNomeFuncionarioFuncao.Label = this.funcionario.FuncionarioFuncao.Nome;
        }

        /// <summary>
        /// Opens the function registration window and adopts its funcao as the employee's function.
        /// </summary>
        private void newCodigoFuncionarioFuncao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (FuncionarioFuncaoUI funUI = new FuncionarioFuncaoUI())
                {
                    funUI.ShowDialog();
                    this.funcionario.FuncionarioFuncao = funUI.funcao;
                    fillFuncionarioFuncao();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtCodigoFuncionarioFuncao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Resolves whatever integer the box holds through FuncionarioFuncaoBLL, then
                // redraws code and name.
                funcionario.FuncionarioFuncao = FuncionarioFuncaoBLL.get(this.txtFuncionarioFuncao__Codigo.getIntValue());
                fillFuncionarioFuncao();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchFuncionarioFuncao_Click(object sender, RoutedEventArgs e) => callSearchFuncionarioFuncao(this.txtFuncionarioFuncao__Codigo.DisplayText);

        /// <summary>
        /// Function search prefiltered by the typed text; its selected object replaces the
        /// employee's function.
        /// </summary>
        private void callSearchFuncionarioFuncao(string startFiltro)
        {
            try
            {
                using (FuncionarioFuncaoUISearch ui = new FuncionarioFuncaoUISearch(startFiltro))
                {
                    ui.ShowDialog();
                    funcionario.FuncionarioFuncao = ui.FuncionarioFuncaoSelecionado;
                    this.fillFuncionarioFuncao();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Sector is kept on funcionario itself; code 0 shows as blank.
        /// </summary>
        private void fillFuncionarioSetor()
        {
            this.txtFuncionarioSetorCodigo.EditValue = this.funcionario.FuncionarioSetor.Codigo.emptyIfZero();
            this.lblNomeFuncionarioSetor.Label = this.funcionario.FuncionarioSetor.Nome;
        }

        /// <summary>
        /// Sector search prefiltered by the given text; its selected object replaces the employee's
        /// sector.
        /// </summary>
        private void callSearchFuncionarioSetor(string filtro)
        {
            try
            {
                using (FuncionarioSetorUISearch ui = new FuncionarioSetorUISearch(filtro))
                {
                    ui.ShowDialog();
                    this.funcionario.FuncionarioSetor = ui.funcionarioSetorSelecionado;
                    this.fillFuncionarioSetor();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchFuncionarioSetor_Click(object sender, RoutedEventArgs e) => callSearchFuncionarioSetor(this.txtFuncionarioSetorCodigo.getStringValue());

        /// <summary>
        /// Resolves the typed sector code through FuncionarioSetorBLL and redraws it.
        /// </summary>
        private void txtFuncionarioSetorCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                funcionario.FuncionarioSetor = FuncionarioSetorBLL.get(this.txtFuncionarioSetorCodigo.getIntValue());
                fillFuncionarioSetor();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the sector registration window and adopts its funcionarioSetor as the employee's
        /// sector.
        /// </summary>
        private void newFuncionarioSetor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FuncionarioSetorUI ui = new FuncionarioSetorUI();
                ui.ShowDialog();
                funcionario.FuncionarioSetor = ui.funcionarioSetor;
                fillFuncionarioSetor();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The vehicle group is editable only while the employee is marked as a delivery person.
        /// </summary>
        private void chkEntregador_Checked(object sender, RoutedEventArgs e)
        {
            grbVeiculo.IsEnabled = true;
        }

        /// <summary>
        /// Unchecking also clears the selected vehicle, so an employee who is not a delivery person
        /// is saved without one.
        /// </summary>
        private void chkEntregador_Unchecked(object sender, RoutedEventArgs e)
        {
            grbVeiculo.IsEnabled = false;
            selVeiculo = new Veiculo();
            fillVeiculo();
        }

        /// <summary>
        /// The scSetor control is editable only while the employee is marked as a waiter.
        /// </summary>
        private void chkGarcom_Checked(object sender, RoutedEventArgs e)
        {
            scSetor.IsEnabled = true;
        }

        /// <summary>
        /// Unchecking resets scSetor to an empty Setor, so that selection is not saved.
        /// </summary>
        private void chkGarcom_Unchecked(object sender, RoutedEventArgs e)
        {
            scSetor.IsEnabled = false;
            scSetor.Setor = new Setor();
        }

        /// <summary>
        /// Shows the permission group's code and name; code 0 leaves the box blank.
        /// </summary>
        private void fillPermissaoGrupo()
        {
            this.txtGrupo.EditValue = selPermissaoGrupo.Codigo.ToString();
            this.lblGrupo__Nome.Label = selPermissaoGrupo.Nome;
            if (this.selPermissaoGrupo.Codigo.Equals(0)) this.txtGrupo.Text = string.Empty;            
        }
        /// <summary>
        /// Permission group search prefiltered by the box text; its selObject becomes the selected
        /// group.
        /// </summary>
        private void callSearchPermissaoGrupo()
        {
            try
            {
                using (Permissao_GrupoUI_Search prs = new Permissao_GrupoUI_Search(txtGrupo.Text))
                {
                    var result = prs.ShowDialog();
                    this.selPermissaoGrupo = prs.selObject;
                    this.fillPermissaoGrupo();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchGrupo_Click(object sender, RoutedEventArgs e)
        {
            callSearchPermissaoGrupo();
        }

        /// <summary>
        /// Same rules as the other code boxes: empty or non-numeric text clears the group, and a
        /// number is looked up through PermissaoGrupoBLL.
        /// </summary>
        private void txtGrupo_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.txtGrupo.Text))
                {
                    int codigo;
                    bool res = Int32.TryParse(txtGrupo.Text, out codigo);
                    if (res) this.selPermissaoGrupo = PermissaoGrupoBLL.get(Int32.Parse(txtGrupo.Text));
                    else this.selPermissaoGrupo = new Permissao_Grupo();
                }
                else this.selPermissaoGrupo = new Permissao_Grupo();
                fillPermissaoGrupo();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtGrupo_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Down) this.callSearchPermissaoGrupo();
        }
        /// <summary>
        /// Fingerprint capture requires a reader model configured in the PDV settings; when it is
        /// Nenhum, a message is shown instead. The current funcionario instance is handed to the
        /// capture window.
        /// </summary>
        private void captureDigital()
        {
            try
            {
                if (Venda_Rapida_PDV_ConfigBLL.getModeloLeitorDigital().Equals(GourmetEnumerators.ModeloLeitorDigitalEnumerator.Nenhum.toInt()))
                    throw new ExceptionFP("Modelo de digital não configurado no PDV.");
                FuncionarioCapturarDigitalUI d = new FuncionarioCapturarDigitalUI(funcionario);
                d.ShowDialog();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biCapturarDigital_ItemClick(object sender, ItemClickEventArgs e) => captureDigital();

        private void SearchCep_Click(object sender, RoutedEventArgs e) => searchEnderecoByCep();

        /// <summary>
        /// A postal code with no digits only moves focus back to its box; otherwise a splash screen
        /// is shown while EnderecoBLL looks up the address. The finally block hides the splash
        /// screen on every path, including the one that never showed it.
        /// </summary>
        private void searchEnderecoByCep()
        {
            try
            {
                if (this.txtCep.DisplayText.removeCaracteresExcetoOnlyNumero().isEmpty()) this.txtCep.focusAndSelectAll();
                else
                {
                    App.initializeSplashScreen("Buscando endereço. Aguarde...");
                    fillEnderecoByApi(EnderecoBLL.getEnderecoByCep(this.txtCep.DisplayText));
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Copies street, complement, district, city and state from the lookup result; the lookup
        /// does not provide the house number, so focus moves to that box when the result carries a
        /// postal code.
        /// </summary>
        private void fillEnderecoByApi(Endereco endereco)
        {
            this.txtEndereco.EditValue = endereco.logradouro;
            this.txtComp.EditValue = endereco.complemento;
            this.txtBairro.EditValue = endereco.bairro;
            this.txtCidade.EditValue = endereco.localidade;
            this.txtUF.EditValue = endereco.uf;
            if (endereco.cep.isNotEmpty()) this.txtNum.Focus();
        }

        /// <summary>
        /// Opens the cash register registration window and adopts its selObj; a result with code
        /// zero leaves the box empty.
        /// </summary>
        private void newCaixa_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (CaixaUI c = new CaixaUI())
                {
                    c.ShowDialog();
                    this.selCaixa = c.selObj;
                    fillCaixa();
                    if (c.selObj.Codigo.isZero()) this.txtCaixa.EditValue = string.Empty;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Down opens the function search with the typed text as filter.
        /// </summary>
        private void txtFuncionarioFuncao__Codigo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callSearchFuncionarioFuncao(this.txtFuncionarioFuncao__Codigo.getStringValue());
        }

        /// <summary>
        /// Down opens the sector search with the typed text as filter.
        /// </summary>
        private void txtFuncionarioSetorCodigo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callSearchFuncionarioSetor(this.txtFuncionarioSetorCodigo.getStringValue());
        }

        /// <summary>
        /// Work schedule is kept on funcionario itself and labelled by its Descricao; code 0 shows
        /// as blank.
        /// </summary>
        private void fillFuncionarioJornadaTrabalho()
        {
            this.txtFuncionarioJornadaTrabalho.EditValue = this.funcionario.JornadaTrabalho.Codigo.emptyIfZero();
            this.lblJornadaTrabalho.Label = this.funcionario.JornadaTrabalho.Descricao;
        }

        /// <summary>
        /// Resolves the typed work schedule code through JornadaTrabalhoBLL and redraws it.
        /// </summary>
        private void txtCodigoFuncionarioJornadaTrabalho_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                funcionario.JornadaTrabalho = JornadaTrabalhoBLL.get(this.txtFuncionarioJornadaTrabalho.getIntValue());
                fillFuncionarioJornadaTrabalho();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchFuncionarioJornadaTrabalho_Click(object sender, RoutedEventArgs e) => callSearchFuncionarioJornadaTrabalho(this.txtFuncionarioJornadaTrabalho.getStringValue());

        /// <summary>
        /// Work schedule search prefiltered by the given text; its selection replaces the
        /// employee's schedule.
        /// </summary>
        private void callSearchFuncionarioJornadaTrabalho(string startFiltro)
        {
            try
            {
                using (JornadaTrabalhoUISearch ui = new JornadaTrabalhoUISearch(startFiltro))
                {
                    ui.ShowDialog();
                    funcionario.JornadaTrabalho = ui.selJornadaTrabalho;
                    fillFuncionarioJornadaTrabalho();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Unlike the other lookups, this one reacts on KeyUp rather than PreviewKeyDown.
        /// </summary>
        private void txtFuncionarioJornadaTrabalho_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callSearchFuncionarioJornadaTrabalho(this.txtFuncionarioJornadaTrabalho.getStringValue());
        }

        /// <summary>
        /// Ribbon buttons share the keyboard behaviour: save and close, save and stay, clear.
        /// </summary>
        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e) => saveForm(true);

        private void biSalvarContinue_ItemClick(object sender, ItemClickEventArgs e) => saveForm(false);

        private void biNovo_ItemClick(object sender, ItemClickEventArgs e) => clearForm();

        private void biRegistrarGalnoVia_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Saves first so the token is registered against the stored record. saveForm
                // reports its own errors in the status bar and does not throw, so registration
                // stops unless the status shows a successful save.
                saveForm(false);
                if (!"Gravado com sucesso!".Equals(bStatus.Content)) return;
                // After a successful save, the token is registered for this employee, and the box
                // then shows whatever token funcionario holds, blank when it is an empty Guid.
                LoadBalancerGalnoViaBLL.registerPrivateTokenByFuncionario(funcionario);
                this.txtPrivateTokenGalnoVia.EditValue = funcionario.PrivateTokenGalnoVia.stringEmptyIfGuidEmpty();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the help page for this screen in the browser.
        /// </summary>
        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) => 
            Util.CustomClasses.AbrirNavegador.padrao("https://help.example/publico/post/cadastro-de-funcionarios/27534261-2049-4ea4-895a-86c73a8a6f5c");

        /// <summary>
        /// Rejects a new photo whose source stream is longer than 250000 bytes: the change is
        /// cancelled and the message is shown in the status bar. For example, a 300000-byte file is
        /// refused and a 200000-byte file is accepted. A value that is not a BitmapImage, such as a
        /// cleared image, passes without a check.
        /// </summary>
        private void imgFuncionario_EditValueChanging(object sender, EditValueChangingEventArgs e)
        {
            try
            {
                this.bStatus.Content = string.Empty;
                var x = e.NewValue as System.Windows.Media.Imaging.BitmapImage;
                if (x == null) return;
                if (x.StreamSource.Length > 250000)
                {
                    e.IsCancel = true;
                    e.Handled = true;
                    throw new ExceptionFP("Imagem muito grande. O tamanho máximo permitido é 250kb.");
                }
                this.imgFuncionario.EditValue = x;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Every activation, including returning from a lookup dialog, puts the cursor in the name
        /// box with its text selected.
        /// </summary>
        private void ThemedWindow_Activated(object sender, EventArgs e)
        {
            Dispatcher.Invoke(new Action(() => { txtNome.selectAllAndFocus(); }), System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>
        /// Lets other code set or, with the default empty text, clear the status bar message.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
