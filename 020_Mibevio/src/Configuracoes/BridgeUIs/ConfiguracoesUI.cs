/*
 * Holds four configuration windows. InputSenha compares a typed number with a branch's stored
 * value. ArqIdCriptografiaUI has ArqIDBLL encrypt one of two named files. ConexaoUI lists, adds,
 * edits and removes ArqID connection entries: a grid is bound to the list loaded by
 * ArqIDBLL.listarConexoes, setArqId copies the form into an ArqID, and conexaoSendoEditada carries
 * the row chosen by editarConexao to the save handler until clearForm resets it. OperacaoCloneUI
 * clones an Operacao under a new code and opens the copy.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Ribbon;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Configuracoes.BridgeUIs
{
    public partial class InputSenha : DXWindow, IDisposable
    {
        /// <summary>
        /// Last value parsed from the text box; stays 0 when the box is empty, and int.TryParse
        /// also leaves it 0 when the text is not a whole number.
        /// </summary>
        public int Senha = 0;
        /// <summary>
        /// The branch's stored value as an int; 0 when it did not parse, which is why
        /// senhaFilialValida is tracked separately.
        /// </summary>
        public int SenhaFilial = 0;
        /// <summary>
        /// Without this flag a non-numeric stored value (parsed to 0) would match a typed "0".
        /// </summary>
        private bool senhaFilialValida = false;
        /// <summary>
        /// Reads the branch's stored bridge value once at construction. When that value is not
        /// numeric, no typed password matches it.
        /// </summary>
        public InputSenha(int codFilial)
        {
            this.InitializeComponent();
            Senha = 0;
            senhaFilialValida = int.TryParse(FilialBLL.get(codFilial).CryptoSenhaBridge, out SenhaFilial);
            // PreviewKeyDown is used so Escape and Return are caught at window level before the
            // focused text box handles them.
            this.PreviewKeyDown += HandleEsc;
        }
        public void Dispose()
        {
        }
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape sets DialogResult to false, unlike the cancel button, which sets it to
                // null.
                this.DialogResult = false;
                this.Close();
            }
            if (e.Key == Key.Return)
            {
                click_OK();
            }
        }
        private void click_OK()
        {
            // Empty input only resets Senha and closes; DialogResult is not assigned on this path.
            if (string.IsNullOrEmpty(txtSenha.Text))
            {
                Senha = 0;
            }
            else
            {
                // Non-numeric input, or a non-numeric stored value, never matches.
                bool senhaValida = int.TryParse(txtSenha.Text, out Senha);
                // Comparison is numeric, not textual: with a stored "1234", typing "1234" or
                // "01234" both parse to 1234 and give true; "abc" fails the parse and gives false.
                this.DialogResult = senhaValida && senhaFilialValida && SenhaFilial.Equals(Senha);
            }
            this.Close();
        }
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            click_OK();
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            // Cancel explicitly sets DialogResult to null, so it differs from both a wrong
            // password and Escape.
            this.DialogResult = null;
            this.Close();
        }

        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Finds the template's close button by its part name and hides it, leaving OK, cancel
            // and the keys as the ways to close.
            DXButton dXButton = LayoutHelper.FindElement(sender as FrameworkElement, (FrameworkElement frameworkElement) => frameworkElement?.Name == "PART_CloseButton") as DXButton;
            if (dXButton != null)
            {
                dXButton.Visibility = Visibility.Hidden;
            }
            txtSenha.Focus();
        }
    }
}
namespace MibeVio.Configuracoes.ArqIdUIs
{
    public partial class ArqIdCriptografiaUI : ThemedWindow
    {
        public ArqIdCriptografiaUI()
        {
            // The permission check and the access log entry both come before InitializeComponent
            // builds the window.
            PermissionValidatorBLL.valPermissao(Tela.CriptografarArqId);
            LogBLL.save(TipoPermissionEnumerator.Permitir, Tela.CriptografarArqId.logAcessou(), Tela.CriptografarArqId);
            InitializeComponent();
        }
        private void btnCriptografarArqId_Click(object sender, EventArgs e)
        {
            try
            {
                ArqIDBLL.criptografaArqId("ArqID.txt");
                this.bStatus.Content = "ArqID criptografado com sucesso!";
            }
            catch (Exception ex)
            {
                // Any failure is shown in the status bar instead of propagating out of the click
                // handler.
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnCriptografarArqIdServidor_Click(object sender, EventArgs e)
        {
            try
            {
                ArqIDBLL.criptografaArqId("ArqIDServidor.txt");
                this.bStatus.Content = "ArqID Servidor criptografado com sucesso!";
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}
namespace MibeVio.Configuracoes.ConexaoUIs
{
    public partial class ConexaoUI : ThemedWindow
    {
        ArqID ArqID = new ArqID();
        /// <summary>
        /// Bound to the grid and passed to the create, save and remove calls; replaced by a fresh
        /// list on every listConexoes.
        /// </summary>
        private List<ArqID> conexoes;
        /// <summary>
        /// Row loaded into the form for editing; null means the form is in add mode.
        /// </summary>
        private ArqID conexaoSendoEditada;

        public ConexaoUI()
        {
            InitializeComponent();
            PermissionValidatorBLL.valPermissao(Tela.PermiteAcessarTelaDeConexoes);
            clearForm();
            fillForm();
        }
        private void fillForm()
        {
            listConexoes();
        }
        private void clearForm()
        {
            // Returns the form to add mode: fields blank, port 0, timeout 30, add button shown and
            // save hidden.
            txtNome.EditValue = txtDatasource.EditValue = txtUser.EditValue = txtPassword.Password = string.Empty;
            txtPorta.EditValue = 0;
            txtTimeout.EditValue = 30;
            conexaoSendoEditada = null;
            btnAdicionar.Visibility = Visibility.Visible;
            btnSalvar.Visibility = Visibility.Hidden;
        }
        private void btnAdicionarConexao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                ArqID conexao = new ArqID();
                setArqId(conexao);
                // Validated before being added; SqlException is shown shortened by
                // showSqlException, ExceptionFP through the status bar, and any other exception
                // type is not caught here.
                ArqIDBLL.validarConexao(conexao);
                ArqIDBLL.criarNovaConexao(conexoes, conexao);
                clearForm();                
                fillForm();
                gridControl.RefreshData();
                bStatus.Content = "Conexão adicionada.";
            }
            catch (SqlException ex)
            {
                showSqlException(ex);
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        private void btnRemover_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                var selected = gridControl.getSelectedItem<ArqID>();
                gridControl.validSelectedRow();
                string nome = selected.Nome;
                string datasource = selected.DataSource;
                bool Is_Selected = selected.Selected;
                // The connection flagged as current cannot be removed.
                if (Is_Selected)
                    throw new Util.Exceptions.ExceptionFP("Impossível apagar conexão atual.");
                if (selected.Equals(null))
                    throw new Util.Exceptions.ExceptionFP("Conexão não selecionada.");
                // The last remaining connection cannot be removed either.
                if (conexoes.Count.Equals(1))
                    throw new Util.Exceptions.ExceptionFP("Impossível apagar conexão única.");
                // The entry to remove is identified by its data source and name pair.
                ArqIDBLL.removerConexao(conexoes, datasource, nome);
                listConexoes();
                gridControl.RefreshData();
                clearForm();
                bStatus.Content = "Conexão removida.";
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        private void listConexoes()
        {
            conexoes = ArqIDBLL.listarConexoes();
            // A single entry with an empty name is shown as "Default"; only the in-memory object
            // is renamed.
            if (conexoes.Count.Equals(1))
                conexoes.First().Nome = conexoes.First().Nome.isEmpty() ? "Default" : conexoes.First().Nome;
            gridControl.ItemsSource = conexoes;
            // When no entry is flagged current, the first one is marked in memory; an empty list
            // leaves nothing marked.
            if (conexoes.All(i => !i.Selected))
            {
                var defaultSelected = conexoes.FirstOrDefault();
                if (defaultSelected != null)
                    defaultSelected.Selected = true;
            }
        }
        private void btnSalvarConexao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                var conexao = this.conexaoSendoEditada;
                // The current connection cannot be edited.
                if (conexao.Selected)
                    throw new Util.Exceptions.ExceptionFP("Impossível editar conexão atual.");
                // The form is validated on a throwaway object first, so a failed validation leaves
                // the grid row untouched; only afterwards are the values copied into the edited
                // row.
                ArqID conexaoTeste = new ArqID();
                setArqId(conexaoTeste);
                ArqIDBLL.validarConexao(conexaoTeste);
                setArqId(conexao);
                ArqIDBLL.salvarConexao(conexoes, conexao);
                clearForm();                
                fillForm();
                gridControl.RefreshData();
                bStatus.Content = "Conexão alterada.";
            }
            catch (SqlException ex)
            {
                showSqlException(ex);
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            editarConexao();
        }
        private void btnEditarConexao_Click(object sender, RoutedEventArgs e)
        {
            editarConexao();
        }
        public void editarConexao()
        {
            bStatus.Content = string.Empty;
            try
            {
                var conexao = gridControl.getSelectedItem<ArqID>();
                conexaoSendoEditada = conexao;

                if (conexaoSendoEditada == null)
                    throw new Util.Exceptions.ExceptionFP("Selecione uma conexão.");
                // Editing is refused for the current connection, and also whenever only one
                // connection exists, and the edit reference is cleared again.
                if (conexao.Selected || conexoes.Count.Equals(1))
                {
                    conexaoSendoEditada = null;
                    throw new Util.Exceptions.ExceptionFP("Impossível editar conexão atual.");
                }
                

                if (conexao != null)
                {
                    // A stored data source of the form "server,port" is split back into two
                    // fields: "srv01,1433" gives data source "srv01" and port "1433".
                    if(conexao.DataSource.Contains(","))
                    {
                        string[] ds = conexao.DataSource.Split(',');
                        txtDatasource.EditValue = ds[0];
                        txtPorta.EditValue = (ds.Length > 1 ? ds[1] : string.Empty);
                    }
                    else
                    {
                        txtDatasource.EditValue = conexao.DataSource;
                        txtPorta.EditValue = string.Empty;
                    }
                    
                    txtNome.EditValue = conexao.Nome;                    
                    txtUser.EditValue = conexao.User;
                    // Password is written through EditValue here, while setArqId reads it back
                    // through the Password property.
                    txtPassword.EditValue = conexao.Password;
                    txtTimeout.EditValue = conexao.Timeout;



                    // Switches the buttons to edit mode so the save handler, not the add handler,
                    // is used.
                    btnAdicionar.Visibility = Visibility.Hidden;
                    btnSalvar.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        private void setArqId(ArqID arqId)
        {
            //CONEXAO
            arqId.Nome = txtNome.getStringValue();            
            var ds = txtDatasource.getStringValue();
            var porta = txtPorta.getIntValue();
            // Reverses the split in editarConexao: data source "srv01" with port 1433 gives
            // "srv01,1433"; port 0 gives just "srv01".
            arqId.DataSource = porta.isZero() ? ds : string.Format("{0},{1}", ds, porta);
            arqId.User = txtUser.getStringValue();
            arqId.Password = txtPassword.Password;
            arqId.Timeout = txtTimeout.getIntValue();
            // Fields not present on the form are reset to empty, zero or Guid.Empty on every copy.
            arqId.PasswordEncrypted = string.Empty;
            arqId.Filial__Codigo = 0;
            //DADOS 
            arqId.Funcionario__Ide = Guid.Empty;
            arqId.Funcionario__Password = string.Empty;
        }
        private void showSqlException(SqlException ex)
        {
            // Breaks the message after each period; the status bar shows the first 55 characters
            // plus "..." and the tooltip holds the full text.
            var content = ex.getError().Replace(".", ". \n");
            this.bStatus.Content = content.left(55) + "...";
            this.bStatus.ToolTip = content;
        }
    }
}
namespace MibeVio.Configuracoes.OperacaoUIs
{
    public partial class OperacaoCloneUI : ThemedWindow
    {
        /// <summary>
        /// Replaced by the constructor argument right after the window is built.
        /// </summary>
        private Operacao selOperacaoOriginal = new Operacao();
        public OperacaoCloneUI(Operacao operacaoOriginal)
        {
            initializeWindow();
            selOperacaoOriginal = operacaoOriginal;
        }
        private void initializeWindow()
        {
            // Checks that the current user is active before the window's controls are created.
            App.valCurrentUserActive(); InitializeComponent(); clearForm();
        }
        private void clearForm()
        {
            txtCodigo.EditValue = string.Empty;
            bStatus.resetContent();
            txtCodigo.Focus();
        }
        private void saveForm()
        {
            try
            {
                bStatus.resetContent();
                // The copy is opened modally, so this window closes only after that dialog
                // returns; any failure leaves this window open with the message shown.
                var newOperacao = OperacaoBLL.cloneOperacao(selOperacaoOriginal, txtCodigo.getIntValue());
                new OperacaoUI(newOperacao).ShowDialog();
                this.Close();
            }
            catch (Exception ex)
            {
                this.bStatus.setExceptionMessage(ex);
            }
        }
        private void newCodigo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Outside bridge mode the next code is fetched; in bridge mode the field is set to
                // 0 and a notice is shown instead.
                if (Login.get.isNotModoBridge)
                    txtCodigo.EditValue = OperacaoBLL.nextCodigo();
                else
                {
                    txtCodigo.EditValue = 0;
                    bStatus.Content = "Código não gerado enquanto em modo bridge";
                }
                    
            }
            catch (Exception ex)
            {
                this.bStatus.setExceptionMessage(ex);
            }
        }
        private void btnClonar_Click(object sender, RoutedEventArgs e) => saveForm();
    }
}
