/*
 * Edits one branch (Filial) record in a DevExpress window. The constructors pick a blank or an
 * existing record. intializeWindow checks access, fills every combo and resets the controls, and
 * fillForm copies a loaded record into them. Saving runs validForm, then createFilial, which
 * reloads the stored record by code and overwrites it from the controls, before
 * FilialBLL.saveTransaction writes it. Several buttons skip the full save and write one part at
 * once: invoice numbering, NFS-e certificate and RPS data, authorized XML downloaders and
 * partners.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Core;
using Entity;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using MibeVio.Configuracoes.OperacaoUIs;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;

namespace MibeVio.Configuracoes
{
    public partial class FilialUI : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Record the window works on: a new Filial for a new branch, or the one passed in for
        /// editing. When a code is typed instead, fillForm copies only the partner and
        /// authorized-download lists into this field. The grids, FilialSocioUI, the NFS-e calls and
        /// createFilial read those lists from here.
        /// </summary>
        public Filial filial;

        /// <summary>
        /// Set by btnAutenticar_Click when the password check succeeds, or by fillForm when the
        /// loaded record already names SELVEDOR as technical responsible. fillRespTecnico and
        /// getDadosRespTec refuse SELVEDOR while it is false.
        /// </summary>
        bool twoFactorAuth = false;
        /// <summary>
        /// Raised by createFilial when the PM3956 start-up option is newly selected. saveForm
        /// stamps the credit adjustment date only after the record is saved, then clears the flag.
        /// </summary>
        bool updateAjusteCredito = false;
        /// <summary>
        /// Shared by every FilialUI instance, because the handler it guards is registered on the
        /// TextEdit class.
        /// </summary>
        private static bool selectAllHandlerRegistered = false;

        /// <summary>
        /// Operation shown beside txtOperacaoMercos. It starts as an empty Operacao and is loaded
        /// by code in the editing constructor. The search dialog or a code typed and left on lost
        /// focus replaces it.
        /// </summary>
        private Operacao selOperacaoMercos = new Operacao();

        /// <summary>
        /// Assigned from cbTipoData in clearForm. createFilial reads the report date kind from
        /// cbTipoData directly, not from this field.
        /// </summary>
        Movimento_NFe.TIPO_DATA_RELATORIO tipoDataRelatorio = Movimento_NFe.TIPO_DATA_RELATORIO.DATA_CADASTRO;

        /// <summary>
        /// Parameterless delegate that lets Dispatcher.BeginInvoke queue TextEdit.SelectAll.
        /// </summary>
        private delegate void SimpleDelegate();

        /// <summary>
        /// Listing window that win_Closed refreshes. It stays null when the window is built with
        /// the bool constructor.
        /// </summary>
        private Filial_View formPai;
        /// <summary>
        /// New-branch window. The fresh Filial has code 0, so clearForm gives it an empty partner
        /// list and fillForm is not called.
        /// </summary>
        public FilialUI(Filial_View pai)
        {
            filial = new Filial();
            formPai = pai;
            intializeWindow();
        }

        /// <summary>
        /// Editing window. The record is assigned before intializeWindow because selectTipoPessoa
        /// and the chkZipArquivos state read it there. fillForm runs after the combos are filled
        /// and the defaults set, so stored values overwrite the defaults. The linked operation is
        /// loaded first so fillForm can show its code and name.
        /// </summary>
        public FilialUI(Filial filial, Filial_View pai)
        {
            this.filial = filial;
            selOperacaoMercos = BLL.OperacaoBLL.get(filial.OperacaoMercos__Codigo);
            intializeWindow();
            fillForm(this.filial);
            formPai = pai;
        }

        /// <summary>
        /// Window for a new branch with no parent listing. The argument is not read, and win_Closed
        /// skips the refresh because formPai stays null.
        /// </summary>
        public FilialUI(bool close)
        {
            this.filial = new Filial();
            intializeWindow();
        }

        /// <summary>
        /// Kept so fillForm can match a stored layout to a list item by Ide. SelectedItem must be
        /// given the same object the combo holds.
        /// </summary>
        private List<LayoutImpressao> listLayoutNfce;
        private List<LayoutImpressao> listLayoutCfe;
        private List<LayoutImpressao> listLayoutReceb;

        /// <summary>
        /// Order matters here. InitializeComponent creates the controls before anything touches
        /// them, and the permission check runs before any data is loaded. fillCombos runs before
        /// clearForm because clearForm selects indexes in those combos.
        /// </summary>
        private void intializeWindow()
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();


            // The access is logged only after valPermissao returns.
            BLL.PermissionValidatorBLL.valPermissao(Tela.Filial, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            BLL.LogBLL.save(Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Filial.logAcessou());

            fillCombos();
            clearForm();

            // The handler is registered on the TextEdit class, not on this window, so it affects
            // every TextEdit in the application, so it is registered only once per application.
            // BeginInvoke defers SelectAll until focus handling is done, so the click that gave
            // focus does not clear the selection straight away.
            if (!selectAllHandlerRegistered)
            EventManager.RegisterClassHandler(typeof(DevExpress.Xpf.Editors.TextEdit), UIElement.GotFocusEvent, new RoutedEventHandler((s, e) =>
            {
                DevExpress.Xpf.Editors.TextEdit obj = (DevExpress.Xpf.Editors.TextEdit)s;
                obj.Dispatcher.BeginInvoke(new SimpleDelegate(obj.SelectAll), new object[] { });
            }));
            selectAllHandlerRegistered = true;

            // Locks the sections that may not be edited while the login is in bridge mode.
            configLayoutBridge();

            // Local certificates are listed after clearForm has set the selection to -1. If
            // listing fails, the combo stays empty and the window still opens. On save,
            // createFilial then keeps the certificate fields as stored.
            try {
                cbxCertificado.ItemsSource = BLL.Filial_CertificadoBLL.listCertificadosLocais();
                cbxCertificado.DisplayMemberPath = "getIssueTo";
                cbxCertificado.SelectedValuePath = "getSerialNumber";
            } catch { }

            // Only TEF models with a value below 50 are added, and TECNOSPEED_SAT is left out. A
            // model numbered 50 or more is never offered here, so fillForm cannot select it.
            var l = cbModeloTEF.Items;
            l.AddRange(
                EnumExtends<Enumerators.Tef.ModeloTef>.getRangeItemComboBoxByEnum()
                .Where(i => i.Value.toInt() < 50 && i.Value.toInt().isNotEquals(Enumerators.Tef.ModeloTef.TECNOSPEED_SAT.toInt())).ToArray());
            // Filled after clearForm: a new branch's model (none), which else stored -1.
            cbModeloTEF.selectIndexFromIntValue(Enumerators.Tef.ModeloTef.None.toInt());

            // Picks JURIDICA or FISICA from the record. This runs before fillForm, so the CNPJ box
            // that cbTipoPessoa_SelectedIndexChanged empties is filled afterwards.
            selectTipoPessoa();

            // The zip option can be changed only when link sending is forced.
            // ChkForcarEnvioLink_Checked and _Unchecked keep this in step later.
            chkZipArquivos.IsEnabled = filial.ForcarEnvioLink;
        }

        /// <summary>
        /// Gives every combo its items before clearForm and fillForm select values in them. The
        /// three layout lists are also kept in fields for lookup by Ide.
        /// </summary>
        private void fillCombos()
        {
            fillComboTipoLayoutNfce();
            fillComboTipoLayoutCfe();
            fillComboTipoLayoutReceb();
            // The four environment combos are filled from the same enum, so their values map the
            // same way.
            foreach (var cb in new[] { cbxNFe_Ambiente, cbxNFCe_Ambiente, cbxMDFe_Ambiente, cbNfseAmbiente })
                cb.fillByEnum<Movimento_NFe.AMBIENTE>();
            cbxMDFeTipoTransportador.fillByEnum<Filial.TIPO_TRANSPORTADOR>();
            cbxNfseTipoIntegracao.fillByEnum<Filial.TIPO_INTEGRACAO_NFSE>(false, true);
            cbTipoData.fillFrom_TIPO_DATA_RELATORIO();
            cbBot_Comportamento.fillByEnum<Enumerators.BridgeEnumerators.BotXmlEnumerators.ComportamentoBotXmlEnumerator>();
            cbxEixoHorizontalGrade.fillByEnum<Enumerators.EstoqueEnumerators.ProdutoEnumerators.ProdutoGradeEnumerators.TipoGrade>();
            cbSPED_Perfil.fillFrom_PERFIL_SPED();
            cbSPED_Atividade.fillFrom_INDICADOR_ATIVIDADE_SPED();
            cbSPED_IncidenciaTributaria.fillFrom_REGIME_INCIDENCIA_TRIBUTARIA();
            cbSPED_NaturezaPJ.fillFrom_INDICADOR_NATUREZA_PESSOA_JURIDICA();
            cbSPED_TipoContribuicaoApurada.fillFrom_TIPO_CONTRIBUICAO_APURADA();
            cbxModeloSat.fillFrom_MODELO_SAT();
            cbxTipoRespTecnico.fillFrom_TECNICO_RESPONSAVEL();
            cbxMdfe_ModoEnvio.fillFrom_MODO_DE_ENVIO();
            cbxNfe_ModoEnvio.fillFrom_MODO_DE_ENVIO();
            cbxNFCe_ModeloImpressao.fillFrom_ModeloImpressaoNfce();
            cbRegimeEspecialMunicipal.fillByEnum<Enumerators.DfeEnumerators.RegimeEspecialMunicipalEnumerator>(false, false, false);
            cbRegApTribSN.fillByEnum<Enumerators.DfeEnumerators.RegimeApuracaoSimplesNacional>(false, false, false);
        }

        /// <summary>
        /// Layout lists are read from the database by kind: NFC-e, CF-e and receivable print
        /// layouts each fill their own combo.
        /// </summary>
        private void fillComboTipoLayoutNfce()
        {
            listLayoutNfce = BLL.LayoutImpressaoBLL.listByTipo(LayoutImpressao.TIPO.NFCE);
            cbxNfceLayout.ItemsSource = listLayoutNfce;
        }

        private void fillComboTipoLayoutCfe()
        {
            listLayoutCfe = BLL.LayoutImpressaoBLL.listByTipo(LayoutImpressao.TIPO.CFE);
            cbxCfeLayout.ItemsSource = listLayoutCfe;
        }

        private void fillComboTipoLayoutReceb()
        {
            listLayoutReceb = BLL.LayoutImpressaoBLL.listByTipo(LayoutImpressao.TIPO.RECEBIVEL);
            cbxLayoutRecebivel.ItemsSource = listLayoutReceb;
        }

        /// <summary>
        /// Puts the controls in their new-branch state. Most text boxes become empty, and numbering
        /// starts at series 1 with models 55, 58 and 65. NF-e and MDF-e start at number 1 and NFC-e
        /// at 0. The constructor that edits a record also runs this before fillForm, so only
        /// controls fillForm does not set keep these defaults.
        /// </summary>
        void clearForm()
        {
            txtCodigo.EditValue = string.Empty;
            txtCodigo.IsEnabled = true;
            this.txtNome.EditValue = string.Empty;
            this.txtFantasia.EditValue = string.Empty;
            this.txtRazao.EditValue = string.Empty;
            this.txtEndereco.EditValue = string.Empty;
            this.txtNum.EditValue = string.Empty;
            this.txtComp.EditValue = string.Empty;
            this.txtBairro.EditValue = string.Empty;
            this.txtCidade.EditValue = string.Empty;
            this.txtUF.EditValue = string.Empty;
            this.txtCep.EditValue = string.Empty;
            this.txtCNPJ.EditValue = string.Empty;
            this.cbTipo_IE.SelectedIndex = 0;
            this.txtIE.EditValue = string.Empty;
            this.txtIM.EditValue = string.Empty;
            this.txtContato.EditValue = string.Empty;
            this.txtTelefone.EditValue = string.Empty;
            this.txtTelefone2.EditValue = string.Empty;
            this.txtEmailComercial.EditValue = string.Empty;
            this.txtSite.EditValue = string.Empty;
            this.txtEmail.EditValue = string.Empty;
            this.txtUltimaSeq.EditValue = string.Empty;

            this.bStatus.Content = string.Empty;
            this.cbxRegimeTributario.SelectedIndex = 0;
            this.chkInativo.IsChecked = false;

            this.cbRegimeEspecialMunicipal.SelectedIndex = 
                this.cbRegApTribSN.SelectedIndex = 0;

            this.cbSPED_Perfil.SelectedIndex = 0;
            this.cbSPED_IncidenciaTributaria.SelectedIndex = 0;
            this.cbSPED_NaturezaPJ.SelectedIndex = 0;
            // A new branch's activity (industrial 0) and contribution kind (basic rate 1), which else stored -1.
            this.cbSPED_Atividade.SelectedIndex = this.cbSPED_TipoContribuicaoApurada.SelectedIndex = 0;

            clearContador();

            this.txtCarencia.EditValue = string.Empty;
            // Fine, interest and discount start at zero, and Saturday and Sunday count as working
            // days by default.
            this.txtMulta.EditValue = this.txtJuros.EditValue = this.txtDesconto.EditValue = decimal.Zero;
            this.chkSabado.EditValue = this.chkDomingo.EditValue = true;

            this.chkNFe_SSL.IsChecked = false;
            this.chkNFeTSL12.IsChecked = false;
            this.txtTimeoutEnvioNota.EditValue = 9999;

            // No certificate is selected yet; intializeWindow loads the certificate list after
            // this method.
            this.cbxCertificado.SelectedIndex = -1;
            this.cbxNfe_ModoEnvio.selectIndexFromIntValue(0);
            this.txtNFe_Serie.EditValue = 1;
            this.txtNFe_Modelo.EditValue = 55;
            this.txtNFe_Numero.EditValue = 1;
            this.cbxNFe_Ambiente.SelectedIndex = 0;
            this.txtUltimoNSU.EditValue = 0;
            this.chkAtivaFSDA.EditValue = 0;

            this.txtMDFe_Serie.EditValue = 1;
            this.txtMDFe_Modelo.EditValue = 58;
            this.txtMDFe_Numero.EditValue = 1;
            this.cbxMDFe_Ambiente.SelectedIndex = 0;
            this.cbxMDFeTipoEmitente.SelectedIndex = 0;
            this.cbxMDFeTipoTransportador.SelectedIndex = 0;
            this.cbxMdfe_ModoEnvio.selectIndexFromIntValue(0);

            this.txtNFCe_Serie.EditValue = 1;
            this.txtNFCe_Modelo.EditValue = 65;
            this.txtNFCe_Numero.EditValue = 0;
            this.cbxNFCe_Ambiente.SelectedIndex = 0;
            this.txtNFCe_Cod_Seq.EditValue = 0;
            this.txtNFCe_Token.EditValue = string.Empty;
            this.txtNFCe_Tam_QrCode.EditValue = 0;
            this.cbxNFCe_ModeloImpressao.SelectedIndex = 0;
            lblNfceLayout.Visibility = System.Windows.Visibility.Collapsed;

            cbxNfseTipoIntegracao.SelectedIndex = 0;
            txtNfseCertificado.EditValue = string.Empty;
            txtSenhaCertificado.EditValue = string.Empty;
            lblIdCertificado.Content = string.Empty;
            txtUsuarioNfse.EditValue = string.Empty;
            txtSenhaNfse.EditValue = string.Empty;
            txtSerieRpsNfse.EditValue = string.Empty;
            txtNumeroRpsNfse.EditValue = 0;
            txtLoteRpsNfse.EditValue = 0;
            cbNfseAmbiente.SelectedIndex = 0;
            this.txtNfseNacionalSerie.EditValue = string.Empty;
            this.txtNfseUltimaNota.EditValue = 0;
            this.txtNfseUltimaDps.EditValue = 0;

            chkBot_Ativo.IsChecked = true;
            this.cbBot_Periodo.SelectedIndex = 0;
            txtContador_Nome.EditValue = string.Empty;
            txtContador_Email.EditValue = string.Empty;
            txtContador_Email2.EditValue = string.Empty;
            txtContador_Email3.EditValue = string.Empty;
            txtContador_Email4.EditValue = string.Empty;
            txtEmail_CC.EditValue = string.Empty;
            cbBot_Comportamento.SelectedIndex = 0;

            txtXmlBackupUrl.EditValue = string.Empty;
            // For a record without a backup path, the XML backup folder defaults to XmlBackup
            // under the program folder. GetFullPath folds the doubled separator, so a base of
            // C:\App\ gives C:\App\XmlBackup\. A record that has a path gets an empty box here,
            // and fillForm fills it.
            txtXmlPathBackup.EditValue = filial.XmlPathBackup.isEmpty() ? Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "\\XmlBackup\\") : string.Empty;
            chkForcarEnvioLink.IsChecked = false;
            chkZipArquivos.IsChecked = true;
            // Copies into the field the report date kind that cbTipoData starts with.
            tipoDataRelatorio = (Movimento_NFe.TIPO_DATA_RELATORIO)cbTipoData.getIntValue();

            cbxPriorizarCodigo.SelectedIndex = 0;
            cbxFreteNaMargem.SelectedIndex = 0;
            cbxInicializar.SelectedItems.Clear();
            // The grid axis index is taken from the enum value. This works only while VERTICAL's
            // number equals its position in the combo.
            cbxEixoHorizontalGrade.SelectedIndex = Enumerators.EstoqueEnumerators.ProdutoEnumerators.ProdutoGradeEnumerators.TipoGrade.VERTICAL.toInt();

            chkLiberacaoData.IsChecked = false;

            chkLogAvancado.IsChecked = false;
            chkAtivarTEF.IsChecked = false;
            this.txtCaminhoTEF.EditValue = this.txtRegistroTEF.EditValue = txtSenhaTef.EditValue = string.Empty;

            this.cbxModeloSat.SelectedIndex = 0;
            this.txtNumeroSessaoSat.EditValue = string.Empty;
            this.txtUltimaNotaCFe.EditValue = string.Empty;
            this.txtCodAtivacaoCFe.EditValue = string.Empty;
            this.txtNumSerieCFe.EditValue = string.Empty;
            this.txtCodVinculacaoSat.EditValue = string.Empty;
            this.cbxCFe_ModeloImpressao.SelectedIndex = 0;
            this.txtCFe_Tam_QrCode.EditValue = 0;
            // The CF-e layout version and software-house CNPJ get defaults. fillForm uses the same
            // defaults when the stored values are empty.
            this.txtCfeVersaoLayout.EditValue = "0.08";
            this.txtCnpjSoftwareHouse.EditValue = "11222333000181";
            this.txtTokenConsultaClienteApi.EditValue = string.Empty;
            lblCfeLayout.Visibility = System.Windows.Visibility.Collapsed;
            txtNumSessaoSat.EditValue = 0;
            txtTokenApiStock.EditValue = string.Empty;
            chkAtualizarCotacao.EditValue = false;
            txtValorMinimoDesconto.EditValue = 0;
            this.txtCompanyToken.EditValue = string.Empty;
            this.txtOperacaoMercos.EditValue = string.Empty;

            lblOperacaoMercos__Nome.Label = string.Empty;

            // A new branch starts with an empty partner list, so refreshLGridSocios and
            // FilialSocioUI have a list to work on. An existing branch keeps the list it was
            // loaded with.
            if (this.filial.Codigo.isZero())
                this.filial.FilialSocios = new List<FilialSocio>();
            refreshLGridSocios();

            // The technical responsible boxes start empty and hidden, as for EU_MESMO.
            clearFieldsRespTec(Filial.RESPONSAVEL_TECNICO.EU_MESMO.toInt());

            // Focus goes to the code box, whose LostFocus loads a branch by the typed code. The
            // first tab is shown.
            this.txtCodigo.Focus();
            this.tabMovimentar.SelectedIndex = 0;
            this.txtCresceVendasEmail.EditValue =
                this.txtCresceVendasToken.EditValue = string.Empty;
            this.txtShipayAccessKey.EditValue =
                this.txtShipaySecretKey.EditValue = string.Empty;
            this.txtTokenApiPlacas.EditValue = string.Empty;
        }

        /// <summary>
        /// Checks the form in order and stops at the first problem. A missing code or name, or an
        /// out-of-range rate, returns false with a status message and focus on that field. An
        /// invalid company token or incomplete OUTRA_EMPRESA data throws ExceptionFP, which
        /// saveForm shows in the status line.
        /// </summary>
        bool validForm()
        {
            if (this.txtCodigo.DisplayText.isEmpty())
            {
                bStatus.Content = "Código é obrigatório.";
                this.txtCodigo.Focus();
                return false;
            }

            if (this.txtNome.DisplayText.isEmpty())
            {
                bStatus.Content = "Nome é obrigatório.";
                this.txtNome.Focus();
                return false;
            }

            // The limits are set on the editors themselves; this only reads their error state.
            if (txtJuros.HasValidationError)
            {
                bStatus.Content = "O campo juros mensal está fora do limite máximo.";
                this.txtJuros.Focus();
                return false;
            }

            if (txtMulta.HasValidationError)
            {
                bStatus.Content = "O campo multa diária está fora do limite máximo.";
                this.txtMulta.Focus();
                return false;
            }

            if (txtDesconto.HasValidationError)
            {
                bStatus.Content = "O campo desconto diário está fora do limite máximo.";
                this.txtDesconto.Focus();
                return false;
            }

            // A TEF path is required only when TEF is on, the path is empty and isIgnoreCaminhoTef
            // is true. For example, HIPAY with an empty path passes, while PAYGO with an empty
            // path fails.
            if (chkAtivarTEF.IsChecked.Value && this.txtCaminhoTEF.getStringValue().isEmpty() && isIgnoreCaminhoTef())
            {
                bStatus.Content = "O caminho do TEF é obrigatório quando o TEF está ativo.";
                this.txtCaminhoTEF.Focus();
                return false;
            }

            // A filled company token must parse as a Guid. An empty box is allowed, and
            // createFilial then stores Guid.Empty.
            Guid convertedGuid;
            if (txtCompanyToken.DisplayText.isNotEmpty() && !Guid.TryParse(txtCompanyToken.DisplayText, out convertedGuid))
                throw new ExceptionFP("O company token não é válido.");

            // Applies only to OUTRA_EMPRESA. Name, e-mail and phone must be filled. The document,
            // stripped of special characters, must have at least 14 characters and pass
            // isNotValidCpfCnpj.
            if (this.cbxTipoRespTecnico.getIntValue().Equals(Filial.RESPONSAVEL_TECNICO.OUTRA_EMPRESA.toInt()))
            {
                String uf = this.txtRespTec_Cnpj.DisplayText.removeCaracteresEspeciais();
                if (this.txtRespTec_Nome.DisplayText.isEmpty())
                    throw new ExceptionFP("Nome do responsável técnico obrigatório");
                if (uf.isEmpty() || uf.Length < 14)
                    throw new ExceptionFP("CNPJ do responsável técnico obrigatório");
                if (Util.Tool.isNotValidCpfCnpj(uf))
                    throw new ExceptionFP("CPF do responsável técnico inválido");
                if (this.txtRespTec_Email.DisplayText.isEmpty())
                    throw new ExceptionFP("Email do responsável técnico obrigatório");
                if (this.txtRespTec_Fone.DisplayText.isEmpty())
                    throw new ExceptionFP("Telefone do responsável técnico obrigatório");
            }

            return true;
        }

        /// <summary>
        /// True when the chosen TEF model is none of the four listed; only then does validForm
        /// demand a path.
        /// </summary>
        private bool isIgnoreCaminhoTef() =>
            !new[] 
            { 
                Enumerators.Tef.ModeloTef.HISHOP.toInt(), 
                Enumerators.Tef.ModeloTef.HIPAY.toInt(), 
                Enumerators.Tef.ModeloTef.TECNOFI.toInt(),
                Enumerators.Tef.ModeloTef.ANYCUSTOM.toInt() 
            }.Contains(cbModeloTEF.getIntValue());

        /// <summary>
        /// Full save: validForm, the Gravar permission, createFilial, then saveTransaction. The
        /// credit adjustment date is stamped only after the save succeeds. The code box is then
        /// locked, so later saves update the same branch. ExceptionFP messages go to the status
        /// line and other errors to a message box; in both cases the window stays open.
        /// </summary>
        void saveForm(bool close)
        {
            try
            {
                if (!validForm()) return;

                BLL.PermissionValidatorBLL.valPermissao(Tela.Filial, Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

                Filial filial = createFilial();

                BLL.FilialBLL.saveTransaction(filial, false);

               if(updateAjusteCredito) { BLL.Financeiro_ContaBLL.upLastDataAjusteCredito(DateTime.Now); updateAjusteCredito = false; }

                this.txtCodigo.IsEnabled = false;
                this.bStatus.Content = "Gravado.";

                // Shown after every successful save, whether or not the window then closes.
                MessageBox.Show("Reinicie o sistema, no servidor e estações, para que as alterações tenham efeito.");

                if (close) this.Close();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }

        }

        /// <summary>
        /// Builds the record to save. It loads the stored branch with its logo by the typed code
        /// and overwrites it from the controls, so properties this window does not set keep their
        /// stored values. On any error the message goes to the status line and the exception is
        /// rethrown to the caller.
        /// </summary>
        Filial createFilial()
        {
            try
            {
                Filial obj = BLL.FilialBLL.getWithLogo(this.txtCodigo.getIntValue());

                obj.Codigo = this.txtCodigo.getIntValue();
                obj.Nome = this.txtNome.DisplayText;
                obj.Fantasia = this.txtFantasia.DisplayText;
                obj.Razao = this.txtRazao.DisplayText;
                obj.Endereco = this.txtEndereco.DisplayText;
                obj.Num = this.txtNum.DisplayText;
                obj.Comp = this.txtComp.DisplayText;
                obj.Bairro = this.txtBairro.DisplayText;
                obj.Cidade = this.txtCidade.DisplayText;
                obj.UF = this.txtUF.DisplayText;
                obj.CEP = this.txtCep.DisplayText;
                obj.CNPJ = this.txtCNPJ.DisplayText;
                obj.Tipo_IE = this.cbTipo_IE.getStringValue();
                obj.Inscricao_Estadual = this.txtIE.DisplayText;
                obj.Inscricao_Municipal = this.txtIM.DisplayText;
                obj.Contato = this.txtContato.DisplayText;
                obj.Telefone = this.txtTelefone.DisplayText;
                obj.Telefone2 = this.txtTelefone2.getStringValue();
                obj.EmailComercial = this.txtEmailComercial.getStringValue();
                obj.Site = this.txtSite.getStringValue();
                obj.Email = this.txtEmail.DisplayText;
                obj.Liberacao_Data = chkLiberacaoData.IsChecked.Value;
                obj.LogAvancado = chkLogAvancado.IsChecked.Value;
                obj.Simples_Perc_Aprov = this.txtSimplesPercAproveitamento.getDecimalValue();
                obj.PriorizarCodigo = this.cbxPriorizarCodigo.getStringValue();
                obj.Calculo_Custo = this.cbxFreteNaMargem.getIntValue();

                // updateAjusteCredito is raised only when PM3956 was missing from the stored
                // start-up options and is now selected. This check must run before Inicializacoes
                // is overwritten below. Keeping the option selected on later saves does not raise
                // the flag again.
                if (!obj.Inicializacoes.Contains(Enumerators.ConfiguracaoEnumerators.FilialEnumerators.OpcaoInicializar.PM3956.toInt().ToString()))
                    if(this.cbxInicializar.getStringValues().Contains(Enumerators.ConfiguracaoEnumerators.FilialEnumerators.OpcaoInicializar.PM3956.toInt().ToString()))
                        updateAjusteCredito = true;


                obj.Inicializacoes = this.cbxInicializar.getStringValues();
                obj.CryptoSenhaBridge = this.txtSenhaBridge.Text;
                obj.Fuso_Horario = this.txtFuso.getIntValue();
                obj.RegimeTributario = this.cbxRegimeTributario.getIntValue();
                obj.RegimeEspecial = this.txtRegimeEspecial.getStringValue();
                obj.Cnae = this.txtCnae.getStringValue();
                obj.Faixa = this.txtFaixa.getIntValue();
                obj.EixoHorizontalGrade = this.cbxEixoHorizontalGrade.getIntValue();
                obj.Inativo = chkInativo.IsChecked.Value;
                obj.RegEspTrib = this.cbRegimeEspecialMunicipal.getIntValue();
                obj.RegApTribSN = this.cbRegApTribSN.getIntValue();
                obj.IdLocalScanntech = this.txtIdLocalScanntech.getIntValue();
                obj.Ind_Atividade = this.cbSPED_Atividade.getIntValue();
                obj.Ind_Perfil = this.cbSPED_Perfil.getIntValue();
                obj.CodIncidenciaTrib = this.cbSPED_IncidenciaTributaria.getIntValue();
                obj.NaturezaPessoaJuridica = this.cbSPED_NaturezaPJ.getIntValue();
                obj.TipoContribuicaoApurada = this.cbSPED_TipoContribuicaoApurada.getIntValue();

                obj.Carencia = this.txtCarencia.getShortValue();
                obj.Multa = this.txtMulta.getDecimalValue();
                obj.Juros = this.txtJuros.getDecimalValue();
                obj.Desconto = this.txtDesconto.getDecimalValue();
                obj.DiaUtilSabado = this.chkSabado.IsChecked.Value;
                obj.DiaUtilDomingo = this.chkDomingo.IsChecked.Value;

                obj.Nome_Contador = this.txtNomeContador.DisplayText;
                obj.CPF_Contador = this.txtCPFContador.DisplayText.removeCaracteresEspeciais();
                obj.CNPJ_Contador = this.txtCNPJContador.DisplayText.removeCaracteresEspeciais();
                obj.CRC_Contador = this.txtCRCContador.DisplayText;
                obj.Endereco_Contador = this.txtEnderecoContador.DisplayText;
                obj.Numero_Contador = this.txtNumContador.DisplayText;
                obj.Complemento_Contador = this.txtCompContador.DisplayText;
                obj.Bairro_Contador = this.txtBairroContador.DisplayText;
                obj.Cidade_Contador = this.txtCidadeContador.DisplayText;
                obj.UF_Contador = this.txtUFContador.DisplayText;
                obj.CEP_Contador = this.txtCepContador.DisplayText.filterNumbers();
                obj.Telefone_Contador = this.txtTelefoneContador.DisplayText;
                obj.Email_Contador = this.txtContadorEmail.DisplayText;

                obj.Ativar_TEF = chkAtivarTEF.IsChecked.Value;
                obj.Caminho_TEF = this.txtCaminhoTEF.DisplayText;
                obj.Registro_Certificacao = this.txtRegistroTEF.DisplayText;
                obj.ModeloTEF = this.cbModeloTEF.getIntValue();
                // ModeloTEF is assigned first because isTefSmartTef reads the record. When that
                // check is false, the TEF password is stored empty.
                obj.SenhaTef = obj.isTefSmartTef() ? this.txtSenhaTef.getStringValue() : string.Empty;

                obj.NFe_SSL = chkNFe_SSL.IsChecked.Value;
                obj.NFeTSL12 = chkNFeTSL12.IsChecked.Value;
                obj.TimeoutEnvioNota = this.txtTimeoutEnvioNota.getIntValue();
                // Certificate data changes only when a certificate is selected. Otherwise the
                // record keeps the name, serial, expiry and warning days it was loaded with.
                if (this.cbxCertificado.SelectedItem != null)
                {
                    var certificado = (Filial_Certificado)this.cbxCertificado.SelectedItem;
                    obj.NFe_Cert_Nome = certificado.getIssueTo;
                    obj.NFe_Cert_Serie = certificado.getSerialNumber;
                    obj.NFe_Cert_Validade = certificado.Certificado.GetExpirationDateString().toDateTime();
                    obj.AvisoDiasValidadeCertificado = this.txtAvisoValidadeCertificado.getIntValue();
                }
                obj.ModoEnvioNfe = this.cbxNfe_ModoEnvio.getIntValue();
                // With nothing selected, a fresh ItemCombobox is read in place of the selection.
                obj.NFe_Ambiente = int.Parse(((ItemCombobox)this.cbxNFe_Ambiente.SelectedItem ?? new ItemCombobox()).Value.ToString());
                // Read as the numbering button reads them: once typed, EditValue holds text.
                obj.NFe_Serie = this.txtNFe_Serie.getIntValue();
                obj.NFe_Modelo = this.txtNFe_Modelo.getIntValue();
                obj.NFe_Numero = this.txtNFe_Numero.getIntValue();
                obj.NfeUltimoNsu = this.txtUltimoNSU.getIntValue();
                obj.AtivaContingenciaFSDA = chkAtivaFSDA.IsChecked.Value;

                obj.MDFe_Ambiente = this.cbxMDFe_Ambiente.getIntValue();
                obj.TipoEmitente = this.cbxMDFeTipoEmitente.getIntValue();
                obj.TipoTransportador = this.cbxMDFeTipoTransportador.getIntValue();
                obj.MDFe_Serie = this.txtMDFe_Serie.getIntValue();
                obj.MDFe_Modelo = this.txtMDFe_Modelo.getIntValue();
                obj.MDFe_Numero = this.txtMDFe_Numero.getIntValue();
                obj.ModoEnvioMdfe = this.cbxMdfe_ModoEnvio.getIntValue();

                obj.NFCe_Ambiente = this.cbxNFCe_Ambiente.getIntValue();
                obj.NFCe_Serie = this.txtNFCe_Serie.getIntValue();
                obj.NFCe_Modelo = this.txtNFCe_Modelo.getIntValue();
                obj.NFCe_Numero = this.txtNFCe_Numero.getIntValue();
                obj.NFCe_Cod_Seq = this.txtNFCe_Cod_Seq.getIntValue();
                obj.NFCe_Token = this.txtNFCe_Token.DisplayText;
                obj.NFCe_Tam_QrCode = this.txtNFCe_Tam_QrCode.getIntValue();
                obj.NFCe_ModeloImpressao = this.cbxNFCe_ModeloImpressao.getIntValue();

                obj.Bot_Ativo = chkBot_Ativo.IsChecked.Value;
                // Combo value 0 stores MANUAL. Any other choice stores the number typed in
                // txtBot_Periodo.
                obj.Bot_Periodo = ((ItemCombobox)(object)cbBot_Periodo.SelectedItem ?? new ItemCombobox()).Value.ToString().Equals(0.ToString()) ? Filial.BOT_PERIODO.MANUAL.toInt() : this.txtBot_Periodo.getIntValue();
                obj.BotVerificaPendencias = this.txtVerificaPendenciasACada.getIntValue();
                obj.Contador_Nome = this.txtContador_Nome.DisplayText;
                obj.Contador_Email = this.txtContador_Email.DisplayText;
                obj.Contador_Email2 = this.txtContador_Email2.DisplayText;
                obj.Contador_Email3 = this.txtContador_Email3.DisplayText;
                obj.Contador_Email4 = this.txtContador_Email4.DisplayText;
                obj.Email_CC = this.txtEmail_CC.DisplayText;
                obj.Bot_Comportamento = this.cbBot_Comportamento.getIntValue();

                obj.XmlBackupUrl = this.txtXmlBackupUrl.DisplayText;
                obj.XmlPathBackup = this.txtXmlPathBackup.DisplayText;
                obj.ForcarEnvioLink = chkForcarEnvioLink.IsChecked.Value;

                // An NFC-e layout is kept only for the CUPOM_NAO_FISCAL print model. Any other
                // model, or no selected layout, stores an empty LayoutImpressao.
                obj.LayoutImpressaoNfce = this.cbxNFCe_ModeloImpressao.getIntValue().Equals(Filial.MODELO_IMPRESSAO_NFCE.CUPOM_NAO_FISCAL.toInt()) ? ((LayoutImpressao)cbxNfceLayout.SelectedItem ?? new LayoutImpressao()) : new LayoutImpressao();
                obj.BotZiparArquivos = chkZipArquivos.IsChecked.Value;
                obj.TipoDataRelatorio = this.cbTipoData.getIntValue();

                obj.NfseTipoIntegracao = this.cbxNfseTipoIntegracao.getIntValue();
                // The NFS-e certificate id comes from the label that findCertificadoNfse,
                // sendCertificado or fillForm set, not from an editable box.
                obj.NfseIdCertificado = this.lblIdCertificado.Content.ToString();
                obj.NfseUsuario = this.txtUsuarioNfse.DisplayText;
                obj.CryptoSenhaNfse = this.txtSenhaNfse.DisplayText;
                obj.NfseRpsSerie = this.txtSerieRpsNfse.DisplayText;
                obj.NfseRpsNumero = this.txtNumeroRpsNfse.getIntValue();
                obj.NfseRpsLote = this.txtLoteRpsNfse.getIntValue();
                obj.NfseTokenTerceiro = this.txtNfseTokenTerceiro.DisplayText;
                obj.NfseAmbiente = this.cbNfseAmbiente.getIntValue();
                obj.NfseSerie = this.txtNfseNacionalSerie.getIntValue();
                obj.NfseNumero = this.txtNfseUltimaNota.getIntValue();
                obj.NfseDps = this.txtNfseUltimaDps.getIntValue();

                obj.CFeModeloEquipamento = this.cbxModeloSat.getIntValue();
                // While the SAT model is 0 this box shows Automático (see setupNumeroSessao), and
                // it is skipped.
                if (!this.txtNumeroSessaoSat.DisplayText.Equals("Automático"))
                    obj.CFeNumeroSessaoSat = this.txtNumeroSessaoSat.getIntValue();
                obj.CFeCodigoAtivacao = this.txtCodAtivacaoCFe.DisplayText;
                obj.CFeNumero = this.txtUltimaNotaCFe.getIntValue();
                obj.CFeSerie = this.txtNumSerieCFe.getIntValue();
                obj.CFeCodigoVinculacaoSat = this.txtCodVinculacaoSat.DisplayText;
                obj.CFeTamQrCode = this.txtCFe_Tam_QrCode.getIntValue();
                obj.CFeModeloImpressao = this.cbxCFe_ModeloImpressao.getIntValue();
                obj.CfeVersaoLayout = this.txtCfeVersaoLayout.DisplayText;
                obj.CnpjSoftwareHouse = this.txtCnpjSoftwareHouse.DisplayText;
                obj.TokenConsultaClienteApi = this.txtTokenConsultaClienteApi.DisplayText;

                // A CF-e layout is kept only for the CFE print model; otherwise an empty
                // LayoutImpressao is stored.
                obj.LayoutImpressaoCfe = this.cbxCFe_ModeloImpressao.getIntValue().Equals(Filial.MODELO_IMPRESSAO_CFE.CFE.toInt()) ? ((LayoutImpressao)cbxCfeLayout.SelectedItem ?? new LayoutImpressao()) : new LayoutImpressao();
                obj.CFeNumeroSessaoSat = this.txtNumSessaoSat.getIntValue();

                obj.TokenApiStock = this.txtTokenApiStock.DisplayText;
                obj.SincronizarMoedaCotacao = this.chkAtualizarCotacao.IsChecked.Value;
                obj.ValorMinimoDescontoVenda = this.txtValorMinimoDesconto.getDecimalValue();

                // An empty token stores Guid.Empty; validForm has already checked that a filled
                // one parses.
                obj.CompanyTokenMercos = txtCompanyToken.DisplayText.isEmpty() ? Guid.Empty : txtCompanyToken.DisplayText.toGuid();
                obj.OperacaoMercos__Codigo = txtOperacaoMercos.getIntValue().isZero() ? 0 : txtOperacaoMercos.getIntValue();
                // Partner and authorized-download lists come from the filial field, where
                // fillForm, FilialSocioUI and the grids keep them.
                obj.FilialSocios = filial.FilialSocios;

                getDadosRespTec(obj, (Filial.RESPONSAVEL_TECNICO)this.cbxTipoRespTecnico.getIntValue());

                // Without an image the logo is set to null, so clearing the picture removes the
                // stored logo.
                if (imgLogo.HasImage)
                    obj.Logo = (byte[])imgLogo.EditValue;
                else
                    obj.Logo = null;
                obj.LayoutImpressaoRecebivel = (LayoutImpressao)this.cbxLayoutRecebivel.SelectedItem ?? new LayoutImpressao();
                obj.AutorizadoDefaultDownloadXmlNfe = filial.AutorizadoDefaultDownloadXmlNfe;

                obj.CresceVendasEmail = this.txtCresceVendasEmail.getStringValue();
                obj.CresceVendasToken = this.txtCresceVendasToken.getStringValue();
                obj.ShipayAccessKey = this.txtShipayAccessKey.getStringValue();
                obj.ShipaySecretKey = this.txtShipaySecretKey.getStringValue();
                obj.TokenApiPlacas = this.txtTokenApiPlacas.getStringValue();
                return obj;
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
                throw;
            }
        }

        /// <summary>
        /// Sends the branch to the NFS-e service only when a CHAVE_API_PLUGNOTAS key exists and
        /// integration is API. The city record is resolved from UF and city name first. The splash
        /// screen is hidden on every path, and errors end in a message box instead of reaching the
        /// caller.
        /// </summary>
        void updateFilialNfse(Filial filial, bool updateRPS = false)
        {
            try
            {
                if (!BLL.KeysBLL.listByTipo(Keys.TIPO.CHAVE_API_PLUGNOTAS.toShort()).isEmpty() && filial.NfseTipoIntegracao.Equals(Filial.TIPO_INTEGRACAO_NFSE.API.toInt()))
                {
                    App.initializeSplashScreen("Atualizando a Filial no servidor da NFS-e.");

                    filial.Cidades = BLL.CidadesBLL.get(filial.UF, filial.Cidade);
                    BLL.FilialBLL.sendFilialNFSe(filial, updateRPS);
                }

                CommonVr.hideSplashScreen();
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Writes the technical responsible data for the chosen kind. EU_MESMO clears all of it.
        /// SELVEDOR writes fixed data and takes the CSRT id and code from the record. PARTNER
        /// copies the registered partner and uses the typed CSRT, and OUTRA_EMPRESA takes
        /// everything typed. Any other value leaves the loaded data as is.
        /// </summary>
        private void getDadosRespTec(Filial obj, Filial.RESPONSAVEL_TECNICO typeRespTec)
        {
            if (typeRespTec.Equals(Filial.RESPONSAVEL_TECNICO.EU_MESMO))
            {
                obj.ResponsavelTipo = Filial.RESPONSAVEL_TECNICO.EU_MESMO.toInt();
                obj.ResponsavelNome = obj.ResponsavelCnpj = obj.ResponsavelEmail = obj.ResponsavelFone = obj.ResponsavelCsrt = string.Empty;
                obj.ResponsavelIdCsrt = 0;
            }
            else if (typeRespTec.Equals(Filial.RESPONSAVEL_TECNICO.SELVEDOR))
            {
                // Refuses SELVEDOR while twoFactorAuth is false. The ExceptionFP passes through
                // createFilial's catch to saveForm's status line.
                if (!twoFactorAuth && !obj.ResponsavelTipo.Equals(Filial.RESPONSAVEL_TECNICO.SELVEDOR))
                    throw new ExceptionFP("Necessário estar autenticado para utilizar Softnorte como responsável técnico");

                obj.ResponsavelTipo = Filial.RESPONSAVEL_TECNICO.SELVEDOR.toInt();
                obj.ResponsavelNome = "SOFTNORTE SISTEMAS";
                obj.ResponsavelCnpj = "11222333000181";
                obj.ResponsavelEmail = "suporte@softnorte.example";
                obj.ResponsavelFone = "2400000000";
                // UF was set from txtUF earlier in createFilial, before this CSRT lookup by state.
                obj.ResponsavelIdCsrt = obj.getIdCsrtMelleTiaByUf();
                obj.ResponsavelCsrt = obj.getCsrtMelleTiaByUf();
            }
            else if (typeRespTec.Equals(Filial.RESPONSAVEL_TECNICO.PARTNER))
            {
                var partner = BLL.PartnerBLL.get();
                // If no partner with an Ide is registered, the save stops with a status message.
                if (partner.Ide.isEmpty())
                    throw new ExceptionFP("Não foi encontrado partner cadastrado para utilizar como responsável técnico");

                obj.ResponsavelTipo = Filial.RESPONSAVEL_TECNICO.PARTNER.toInt();
                // Name and e-mail are limited to 60 characters, and the CNPJ and phone to 14 after
                // stripping special characters.
                obj.ResponsavelNome = partner.Nome.formatMaxLenght(60);
                obj.ResponsavelCnpj = partner.CNPJ.removeCaracteresEspeciais().formatMaxLenght(14);
                obj.ResponsavelEmail = partner.Email.formatMaxLenght(60);
                obj.ResponsavelFone = partner.Fone1.removeCaracteresEspeciais().formatMaxLenght(14);

                obj.ResponsavelIdCsrt = txtTecResp_IdCsrt.DisplayText.toInt();
                obj.ResponsavelCsrt = txtTecResp_Csrt.DisplayText;

            }
            else if (typeRespTec.Equals(Filial.RESPONSAVEL_TECNICO.OUTRA_EMPRESA))
            {
                obj.ResponsavelTipo = Filial.RESPONSAVEL_TECNICO.OUTRA_EMPRESA.toInt();
                obj.ResponsavelNome = this.txtRespTec_Nome.DisplayText.formatMaxLenght(60);
                // The CNPJ is not shortened here; validForm has already required at least 14
                // characters for this kind.
                obj.ResponsavelCnpj = this.txtRespTec_Cnpj.DisplayText.removeCaracteresEspeciais();
                obj.ResponsavelEmail = this.txtRespTec_Email.DisplayText.formatMaxLenght(60);
                obj.ResponsavelFone = this.txtRespTec_Fone.DisplayText.removeCaracteresEspeciais().formatMaxLenght(14);

                obj.ResponsavelIdCsrt = this.txtTecResp_IdCsrt.getIntValue();
                obj.ResponsavelCsrt = txtTecResp_Csrt.DisplayText;
            }
        }

        /// <summary>
        /// Loads a branch by the code in txtCodigo, if the box is not empty; txtCodigo_LostFocus
        /// calls it.
        /// </summary>
        void fillForm()
        {
            if (this.txtCodigo.DisplayText.isNotEmpty())
            {
                Filial obj = BLL.FilialBLL.getForEdit(this.txtCodigo.getIntValue());
                fillForm(obj);
            }
        }

        /// <summary>
        /// Copies a stored record into the controls. A record whose code is 0 changes nothing, so
        /// clearForm's defaults remain. The method ends by locking the code box.
        /// </summary>
        void fillForm(Filial obj)
        {
            if (obj.Codigo.isNotZero())
            {
                this.txtCodigo.EditValue = obj.Codigo.ToString();
                this.txtNome.EditValue = obj.Nome;
                this.txtFantasia.EditValue = obj.Fantasia;
                this.txtRazao.EditValue = obj.Razao;
                this.txtEndereco.EditValue = obj.Endereco;
                this.txtNum.EditValue = obj.Num;
                this.txtComp.EditValue = obj.Comp;
                this.txtBairro.EditValue = obj.Bairro;
                this.txtCidade.EditValue = obj.Cidade;
                this.txtUF.EditValue = obj.UF;
                this.txtCep.EditValue = obj.CEP;
                this.txtCNPJ.EditValue = obj.CNPJ;
                // Tipo_IE is selected before the IE number is written, because
                // cbTipo_IE_SelectedIndexChanged empties txtIE.
                this.cbTipo_IE.selectIndexFromStringValue(obj.Tipo_IE);
                this.txtIE.EditValue = obj.Inscricao_Estadual;
                this.txtIM.EditValue = obj.Inscricao_Municipal;
                this.txtContato.EditValue = obj.Contato;
                this.txtTelefone.EditValue = obj.Telefone;
                this.txtTelefone2.EditValue = obj.Telefone2;
                this.txtSite.EditValue = obj.Site;
                this.txtEmailComercial.EditValue = obj.EmailComercial;
                this.txtEmail.EditValue = obj.Email;
                chkLiberacaoData.IsChecked = obj.Liberacao_Data;
                chkLogAvancado.IsChecked = obj.LogAvancado;

                // The Simples percentage box is enabled from the record's regime. Selecting the
                // regime below can zero and disable it again for NORMAL.
                this.txtSimplesPercAproveitamento.IsEnabled = obj.isRegimeSimples();
                this.txtSimplesPercAproveitamento.EditValue = obj.Simples_Perc_Aprov;

                this.txtUltimaSeq.EditValue = obj.Sequencia.ToString();
                this.txtUltimaOS.EditValue = obj.Ultimo_Codigo_OS.ToString();

                cbxPriorizarCodigo.selectIndexFromStringValue(obj.PriorizarCodigo);
                cbxFreteNaMargem.selectIndexFromStringValue(obj.Calculo_Custo.ToString());
                cbxInicializar.selectIndexFromStringValues(obj.Inicializacoes);
                this.txtSenhaBridge.EditValue = obj.CryptoSenhaBridge;
                this.txtFuso.EditValue = obj.Fuso_Horario.ToString();
                this.cbxRegimeTributario.selectIndexFromIntValue(obj.RegimeTributario);
                this.txtRegimeEspecial.EditValue = obj.RegimeEspecial;
                this.txtCnae.EditValue = obj.Cnae;
                this.txtFaixa.EditValue = obj.Faixa;
                this.cbxEixoHorizontalGrade.selectIndexFromIntValue(obj.EixoHorizontalGrade);
                chkInativo.IsChecked = obj.Inativo;
                this.cbRegimeEspecialMunicipal.selectIndexFromIntValue(obj.RegEspTrib);
                this.cbRegApTribSN.selectIndexFromIntValue(obj.RegApTribSN);
                this.txtIdLocalScanntech.EditValue = obj.IdLocalScanntech;

                this.cbSPED_Perfil.selectIndexFromIntValue(obj.Ind_Perfil);
                this.cbSPED_Atividade.selectIndexFromIntValue(obj.Ind_Atividade);
                this.cbSPED_NaturezaPJ.selectIndexFromIntValue(obj.NaturezaPessoaJuridica);
                this.cbSPED_IncidenciaTributaria.selectIndexFromIntValue(obj.CodIncidenciaTrib);
                this.cbSPED_TipoContribuicaoApurada.selectIndexFromIntValue(obj.TipoContribuicaoApurada);

                fillContador(obj);

                // The partner list is assigned by reference, so FilialSocioUI and createFilial
                // work on the loaded partners through the filial field.
                filial.FilialSocios = obj.FilialSocios;
                // createFilial saves the authorized-download list from the filial field.
                filial.AutorizadoDefaultDownloadXmlNfe = obj.AutorizadoDefaultDownloadXmlNfe;
                // Binds the full partner list here, while refreshLGridSocios later shows only
                // active partners.
                gridSocios.ItemsSource = filial.FilialSocios;

                this.txtCarencia.EditValue = obj.Carencia.ToString();
                this.txtMulta.EditValue = obj.Multa;
                this.txtJuros.EditValue = obj.Juros;
                this.txtDesconto.EditValue = obj.Desconto;
                this.chkSabado.IsChecked = obj.DiaUtilSabado;
                this.chkDomingo.IsChecked = obj.DiaUtilDomingo;

                chkAtivarTEF.IsChecked = obj.Ativar_TEF;
                this.txtCaminhoTEF.EditValue = obj.Caminho_TEF;
                this.txtRegistroTEF.EditValue = obj.Registro_Certificacao;
                this.cbModeloTEF.selectIndexFromIntValue(obj.ModeloTEF);
                this.txtSenhaTef.EditValue = obj.SenhaTef;

                this.chkNFe_SSL.IsChecked = obj.NFe_SSL;
                this.chkNFeTSL12.IsChecked = obj.NFeTSL12;
                this.txtTimeoutEnvioNota.EditValue = obj.TimeoutEnvioNota;
                // Looks for the local certificate whose serial matches the stored one, and the
                // counter gives its position for SelectedIndex. With no match, the selection and
                // labels stay as clearForm left them and the warning days are not filled.
                var index = 0;
                foreach (Filial_Certificado filialCert in this.cbxCertificado.Items)
                {
                    if (obj.NFe_Cert_Serie.Equals(filialCert.getSerialNumber))
                    {

                        this.cbxCertificado.SelectedIndex = index;
                        this.lblCertNumSerie.Content = obj.NFe_Cert_Serie;
                        this.lblCertValidade.Content = obj.NFe_Cert_Validade.ToShortDateString();
                        this.txtAvisoValidadeCertificado.EditValue = obj.AvisoDiasValidadeCertificado.toInt();
                        break;

                    }
                    index++;

                }
                this.cbxNfe_ModoEnvio.selectIndexFromIntValue(obj.ModoEnvioNfe);
                this.cbxNFe_Ambiente.selectIndexFromStringValue(obj.NFe_Ambiente.ToString());
                this.txtNFe_Serie.EditValue = obj.NFe_Serie;
                this.txtNFe_Modelo.EditValue = obj.NFe_Modelo;
                this.txtNFe_Numero.EditValue = obj.NFe_Numero;
                this.txtUltimoNSU.EditValue = obj.NfeUltimoNsu;
                chkAtivaFSDA.IsChecked = obj.AtivaContingenciaFSDA;

                this.cbxMDFe_Ambiente.selectIndexFromStringValue(obj.MDFe_Ambiente.ToString());
                this.cbxMDFeTipoEmitente.selectIndexFromStringValue(obj.TipoEmitente.ToString());
                this.cbxMDFeTipoTransportador.selectIndexFromStringValue(obj.TipoTransportador.ToString());
                this.txtMDFe_Serie.EditValue = obj.MDFe_Serie;
                this.txtMDFe_Modelo.EditValue = obj.MDFe_Modelo;
                this.txtMDFe_Numero.EditValue = obj.MDFe_Numero;
                this.cbxMdfe_ModoEnvio.selectIndexFromIntValue(obj.ModoEnvioMdfe);

                this.cbxNFCe_Ambiente.selectIndexFromStringValue(obj.NFCe_Ambiente.ToString());
                this.txtNFCe_Serie.EditValue = obj.NFCe_Serie;
                this.txtNFCe_Modelo.EditValue = obj.NFCe_Modelo;
                this.txtNFCe_Numero.EditValue = obj.NFCe_Numero;
                this.txtNFCe_Cod_Seq.EditValue = obj.NFCe_Cod_Seq;
                this.txtNFCe_Token.EditValue = obj.NFCe_Token;
                this.txtNFCe_Tam_QrCode.EditValue = obj.NFCe_Tam_QrCode;
                this.cbxNFCe_ModeloImpressao.selectIndexFromStringValue(obj.NFCe_ModeloImpressao.ToString());

                this.chkBot_Ativo.IsChecked = obj.Bot_Ativo;
                // Period 0 selects the manual entry (index 0), and any other value the periodic
                // one. The stored period is written after fillBot_Periodo. So a stored 60 replaces
                // the 30 that cbBot_Periodo_SelectedIndexChanged writes when the selection
                // changes.
                this.cbBot_Periodo.SelectedIndex = obj.Bot_Periodo.Equals(0) ? 0 : 1;
                fillBot_Periodo();
                this.txtBot_Periodo.EditValue = obj.Bot_Periodo;
                this.txtVerificaPendenciasACada.EditValue = obj.BotVerificaPendencias;
                this.cbBot_Comportamento.selectIndexFromStringValue(obj.Bot_Comportamento.ToString());
                this.txtContador_Nome.EditValue = obj.Contador_Nome;
                this.txtContador_Email.EditValue = obj.Contador_Email;
                this.txtContador_Email2.EditValue = obj.Contador_Email2;
                this.txtContador_Email3.EditValue = obj.Contador_Email3;
                this.txtContador_Email4.EditValue = obj.Contador_Email4;
                this.txtEmail_CC.EditValue = obj.Email_CC;

                txtXmlBackupUrl.EditValue = obj.XmlBackupUrl;
                // An empty stored backup path falls back to the XmlBackup folder under the program
                // folder, as in clearForm.
                txtXmlPathBackup.EditValue = obj.XmlPathBackup.isEmpty() ? Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "\\XmlBackup\\") : obj.XmlPathBackup;
                chkForcarEnvioLink.IsChecked = obj.ForcarEnvioLink;

                // Find returns null when no list item has the stored layout's Ide, which leaves
                // the combo with no selection.
                cbxNfceLayout.SelectedItem = listLayoutNfce.Find(i => i.Ide.Equals(obj.LayoutImpressaoNfce.Ide));
                chkZipArquivos.IsChecked = obj.BotZiparArquivos;
                cbTipoData.selectIndexFromIntValue(obj.TipoDataRelatorio);

                this.cbxNfseTipoIntegracao.selectIndexFromIntValue(obj.NfseTipoIntegracao);
                this.lblIdCertificado.Content = obj.NfseIdCertificado;
                this.txtUsuarioNfse.EditValue = obj.NfseUsuario;
                this.txtSenhaNfse.EditValue = obj.CryptoSenhaNfse;
                this.txtSerieRpsNfse.EditValue = obj.NfseRpsSerie;
                this.txtNumeroRpsNfse.EditValue = obj.NfseRpsNumero;
                this.txtLoteRpsNfse.EditValue = obj.NfseRpsLote;
                this.txtNfseTokenTerceiro.EditValue = obj.NfseTokenTerceiro;
                this.cbNfseAmbiente.selectIndexFromIntValue(obj.NfseAmbiente);
                this.txtNfseNacionalSerie.EditValue = obj.NfseSerie;
                this.txtNfseUltimaNota.EditValue = obj.NfseNumero;
                this.txtNfseUltimaDps.EditValue = obj.NfseDps;

                this.cbxModeloSat.selectIndexFromIntValue(obj.CFeModeloEquipamento);
                // Writes the stored session number; setupNumeroSessao below replaces it with
                // Automático when the SAT model is 0.
                this.txtNumeroSessaoSat.Text = obj.CFeNumeroSessaoSat.ToString();
                this.txtCodAtivacaoCFe.Text = obj.CFeCodigoAtivacao;
                this.txtUltimaNotaCFe.Text = obj.CFeNumero.ToString();
                this.txtNumSerieCFe.Text = obj.CFeSerie.ToString();
                this.txtCodVinculacaoSat.Text = obj.CFeCodigoVinculacaoSat;
                this.txtCFe_Tam_QrCode.Text = obj.CFeTamQrCode.ToString();
                this.cbxCFe_ModeloImpressao.selectIndexFromIntValue(obj.CFeModeloImpressao);
                // Empty stored values get the same defaults clearForm uses.
                this.txtCfeVersaoLayout.EditValue = obj.CfeVersaoLayout.isEmpty() ? "0.08" : obj.CfeVersaoLayout;
                this.txtCnpjSoftwareHouse.EditValue = obj.CnpjSoftwareHouse.isEmpty() ? "11222333000181" : obj.CnpjSoftwareHouse;
                this.txtTokenConsultaClienteApi.EditValue = obj.TokenConsultaClienteApi;
                cbxCfeLayout.SelectedItem = listLayoutCfe.Find(i => i.Ide.Equals(obj.LayoutImpressaoCfe.Ide));
                this.txtNumSessaoSat.EditValue = obj.CFeNumeroSessaoSat;
                this.txtTokenApiStock.EditValue = obj.TokenApiStock;
                this.chkAtualizarCotacao.IsChecked = obj.SincronizarMoedaCotacao;
                this.txtValorMinimoDesconto.EditValue = obj.ValorMinimoDescontoVenda;

                // Selecting the kind clears and hides the responsible boxes through
                // fillRespTecnico, so the boxes are filled only afterwards.
                this.cbxTipoRespTecnico.selectIndexFromIntValue(obj.ResponsavelTipo);

                // A record that already uses SELVEDOR counts as authenticated. The auth controls
                // are hidden, and saving does not ask again.
                if (obj.ResponsavelTipo.Equals(Filial.RESPONSAVEL_TECNICO.SELVEDOR.toInt()))
                {
                    twoFactorAuth = true;
                    this.btnAutenticar.Visibility = this.txtSenhaAuth.Visibility = Visibility.Collapsed;
                }

                this.txtRespTec_Nome.EditValue = obj.ResponsavelNome;
                this.txtRespTec_Cnpj.EditValue = obj.ResponsavelCnpj;
                this.txtRespTec_Email.EditValue = obj.ResponsavelEmail;
                this.txtRespTec_Fone.EditValue = obj.ResponsavelFone;
                // An id of 0 is shown as an empty box.
                this.txtTecResp_IdCsrt.EditValue = obj.ResponsavelIdCsrt.isZero() ? string.Empty : obj.ResponsavelIdCsrt.ToString();
                this.txtTecResp_Csrt.EditValue = obj.ResponsavelCsrt;

                setupNumeroSessao(obj.CFeModeloEquipamento);

                // Guid.Empty is shown as an empty box.
                txtCompanyToken.EditValue = obj.CompanyTokenMercos.isEmpty() ? string.Empty : obj.CompanyTokenMercos.ToString();
                fillOperacaoMercos();

                // A record without a logo leaves the picture editor unchanged.
                if (obj.Logo != null)
                    this.imgLogo.EditValue = obj.Logo;


                this.cbxLayoutRecebivel.SelectedItem = listLayoutReceb.Find(i => i.Ide.Equals(obj.LayoutImpressaoRecebivel.Ide));

                // The authorized-download grid is read for the filial field, whose list was just
                // copied from the record.
                fillAutorizadosDownload();

                this.txtCresceVendasEmail.EditValue = obj.CresceVendasEmail;
                this.txtCresceVendasToken.EditValue = obj.CresceVendasToken;
                this.txtShipayAccessKey.EditValue = obj.ShipayAccessKey;
                this.txtShipaySecretKey.EditValue = obj.ShipaySecretKey;
                this.txtTokenApiPlacas.EditValue = obj.TokenApiPlacas;

                txtCodigo.IsEnabled = false;
            }
        }

        /// <summary>
        /// Leaving the code box loads the branch for the typed code, if one is filled.
        /// </summary>
        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            fillForm();
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            saveForm(true);
        }



        private void btnSalvarContinue_Click(object sender, RoutedEventArgs e)
        {
            saveForm(false);
        }



        /// <summary>
        /// F2 saves and closes, and F3 saves and keeps the window open, matching the two save
        /// buttons.
        /// </summary>
        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2)
                this.saveForm(true);
            else if (e.Key == Key.F3)
                this.saveForm(false);
        }

        /// <summary>
        /// Refreshes the parent listing so it shows the saved changes.
        /// </summary>
        private void win_Closed(object sender, EventArgs e)
        {
            if(formPai != null)
                this.formPai.updateGrid();
        }

        /// <summary>
        /// When a code is already shown, focus moves to the name, because fillForm has locked the
        /// code box.
        /// </summary>
        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.txtCodigo.DisplayText.Length.isNotZero())
                this.txtNome.Focus();
        }

        /// <summary>
        /// Rejects an image whose stream is longer than 250000 bytes by cancelling the change, so
        /// the previous logo stays. Values that are not a BitmapImage are not checked.
        /// </summary>
        private void imgLogo_EditValueChanging(object sender, DevExpress.Xpf.Editors.EditValueChangingEventArgs e)
        {
            // Até 250kb
            BitmapImage image = e.NewValue as BitmapImage;
            if (image == null)
                return;
            if (image.StreamSource.Length > 250000)
            {
                e.IsCancel = true;
                e.Handled = true;
                this.bStatus.Content = "Imagem muito grande. O tamanho máximo permitido é 250kb";
            }
        }

        private void cbTipo_IE_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            txtIE.EditValue = string.Empty;

            if (((ItemCombobox)(object)cbTipo_IE.SelectedItem ?? new ItemCombobox()).Value.Equals("C"))
                this.txtIE.IsEnabled = true;
            else if (((ItemCombobox)(object)cbTipo_IE.SelectedItem ?? new ItemCombobox()).Value.Equals("I"))
                this.txtIE.IsEnabled = false;
            else if (((ItemCombobox)(object)cbTipo_IE.SelectedItem ?? new ItemCombobox()).Value.Equals("N"))
                this.txtIE.IsEnabled = false;
        }

        /// <summary>
        /// Shows the serial and expiry of the chosen certificate and reveals the warning-days
        /// group. With no selection both labels are emptied.
        /// </summary>
        private void cbxCertificadoDigital_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbxCertificado.SelectedItem != null)
            {
                var certificado = (Filial_Certificado)this.cbxCertificado.SelectedItem;
                this.lblCertNumSerie.Content = certificado.getSerialNumber;
                this.lblCertValidade.Content = DateTime.Parse(certificado.Certificado.GetExpirationDateString()).ToShortDateString();
                this.llgAvisoValidadeCertificado.Visibility = Visibility.Visible;
            }
            else
            {
                this.lblCertValidade.Content = string.Empty;
                this.lblCertNumSerie.Content = string.Empty;
            }
        }

        /// <summary>
        /// Changing the period kind resets the period to 30 before the periodic group is shown or
        /// hidden.
        /// </summary>
        private void cbBot_Periodo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.txtBot_Periodo.EditValue = "30";
            this.fillBot_Periodo();
        }

        /// <summary>
        /// Value 1 shows the period group; any other value, or no selection, hides it.
        /// </summary>
        void fillBot_Periodo()
        {
            if (((ItemCombobox)(object)cbBot_Periodo.SelectedItem ?? new ItemCombobox()).Value.Equals(1.ToString()))
            {
                this.llgPeriodico.Visibility = Visibility.Visible;
            }
            else
            {
                this.llgPeriodico.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Hides the TEF password first. For PAYGO with an empty path, it fills the PGWebLib folder
        /// under the common application data folder, such as C:\ProgramData\PGWebLib\ on a default
        /// Windows install. For TECNOFI it shows the password again.
        /// </summary>
        private void CbModeloTEF_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            this.llySenhaTef.Visibility = System.Windows.Visibility.Collapsed;

            if (this.cbModeloTEF.getIntValue().Equals(Enumerators.Tef.ModeloTef.PAYGO.toInt()) && this.txtCaminhoTEF.getStringValue().isEmpty())
                this.txtCaminhoTEF.EditValue = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\PGWebLib\\";
            else if (this.cbModeloTEF.getIntValue().Equals(Enumerators.Tef.ModeloTef.TECNOFI.toInt()))
                this.llySenhaTef.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Cancelling the folder dialog leaves the TEF path unchanged.
        /// </summary>
        private void btnLocalizarCaminhoTEF_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            System.Windows.Forms.DialogResult result = folderBrowserDialog1.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                this.txtCaminhoTEF.EditValue = folderBrowserDialog1.SelectedPath;
            }
        }

        /// <summary>
        /// All these sections share one value: enabled unless the current login is in bridge mode.
        /// </summary>
        private void configLayoutBridge()
        {
            layDadosCadastrais.IsEnabled
            = layEndereco.IsEnabled =
            layAdicionais.IsEnabled =
            layBot.IsEnabled =
            layFinanceiro.IsEnabled =
            chkNFe_SSL.IsEnabled =
            chkNFeTSL12.IsEnabled =
            cbxFreteNaMargem.IsEnabled =
            cbxInicializar.IsEnabled =
            chkLiberacaoData.IsEnabled =
            chkLogAvancado.IsEnabled =
            layFilialContador.IsEnabled =
            layFilialSocio.IsEnabled = !Login.get.ModoBridge;
        }

        /// <summary>
        /// Reads from the record passed to fillForm, which may be a branch loaded by its code.
        /// </summary>
        private void fillContador(Filial filial)
        {
            this.txtNomeContador.EditValue = filial.Nome_Contador;
            this.txtCPFContador.EditValue = filial.CPF_Contador;
            this.txtCNPJContador.EditValue = filial.CNPJ_Contador;
            this.txtCRCContador.EditValue = filial.CRC_Contador;
            this.txtEnderecoContador.EditValue = filial.Endereco_Contador;
            this.txtNumContador.EditValue = filial.Numero_Contador;
            this.txtCompContador.EditValue = filial.Complemento_Contador;
            this.txtBairroContador.EditValue = filial.Bairro_Contador;
            this.txtCidadeContador.EditValue = filial.Cidade_Contador;
            this.txtUFContador.EditValue = filial.UF_Contador;
            this.txtCepContador.EditValue = filial.CEP_Contador;
            this.txtTelefoneContador.EditValue = filial.Telefone_Contador;
            this.txtContadorEmail.EditValue = filial.Email_Contador;
        }

        /// <summary>
        /// Empties the accountant boxes; clearForm calls it.
        /// </summary>
        private void clearContador()
        {
            this.txtNomeContador.EditValue = string.Empty;
            this.txtCPFContador.EditValue = string.Empty;
            this.txtCNPJContador.EditValue = string.Empty;
            this.txtCRCContador.EditValue = string.Empty;
            this.txtEnderecoContador.EditValue = string.Empty;
            this.txtNumContador.EditValue = string.Empty;
            this.txtCompContador.EditValue = string.Empty;
            this.txtBairroContador.EditValue = string.Empty;
            this.txtCidadeContador.EditValue = string.Empty;
            this.txtUFContador.EditValue = string.Empty;
            this.txtCepContador.EditValue = string.Empty;
            this.txtTelefoneContador.EditValue = string.Empty;
            this.txtContadorEmail.EditValue = string.Empty;
        }

        /// <summary>
        /// Enables or disables all accountant boxes together; the chkUtilizaContador check and
        /// uncheck handlers drive it.
        /// </summary>
        void habilitaGuiaContador(Boolean habilita)
        {
            this.txtNomeContador.IsEnabled = habilita;
            this.txtCPFContador.IsEnabled = habilita;
            this.txtCNPJContador.IsEnabled = habilita;
            this.txtCRCContador.IsEnabled = habilita;
            this.txtEnderecoContador.IsEnabled = habilita;
            this.txtNumContador.IsEnabled = habilita;
            this.txtCompContador.IsEnabled = habilita;
            this.txtBairroContador.IsEnabled = habilita;
            this.txtCidadeContador.IsEnabled = habilita;
            this.txtUFContador.IsEnabled = habilita;
            this.txtCepContador.IsEnabled = habilita;
            this.txtTelefoneContador.IsEnabled = habilita;
            this.txtContadorEmail.IsEnabled = habilita;
        }

        private void chkUtilizaContador_Checked(object sender, RoutedEventArgs e)
        {
            habilitaGuiaContador(true);
        }

        private void chkUtilizaContador_Unchecked(object sender, RoutedEventArgs e)
        {
            habilitaGuiaContador(false);
        }

        /// <summary>
        /// Only an OK result with a non-blank path replaces the backup folder.
        /// </summary>
        private void SearchPathBackup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
                {
                    System.Windows.Forms.DialogResult result = dialog.ShowDialog();
                    if (result == System.Windows.Forms.DialogResult.OK && !string.IsNullOrWhiteSpace(dialog.SelectedPath))
                        this.txtXmlPathBackup.EditValue = dialog.SelectedPath;
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// SAT model 0 means automatic session numbering. The box is locked and shows Automático,
        /// which createFilial skips. Any other model unlocks the box and restores the session
        /// number held in the filial field.
        /// </summary>
        private void setupNumeroSessao(int modelo)
        {
            // Número sessão automático
            if (modelo.isZero())
            {
                this.txtNumeroSessaoSat.IsEnabled = false;
                this.txtNumeroSessaoSat.EditValue = "Automático";
                this.txtNumeroSessaoSat.HorizontalContentAlignment = HorizontalAlignment.Left;
            }
            else
            {
                this.txtNumeroSessaoSat.IsEnabled = true;
                this.txtNumeroSessaoSat.EditValue = filial.CFeNumeroSessaoSat.ToString();
                this.txtNumeroSessaoSat.HorizontalContentAlignment = HorizontalAlignment.Right;
            }
        }

        /// <summary>
        /// Reads the selected SAT model and reapplies the session-number rules.
        /// </summary>
        void cbxModeloSat_SelectIndexChanged(object sender, RoutedEventArgs e)
        {
            var modelo = ((ItemCombobox)(object)cbxModeloSat.SelectedItem ?? new ItemCombobox()).Value.toInt();
            setupNumeroSessao(modelo);
        }

        /// <summary>
        /// Hides the responsible groups and the auth controls, then shows the name and CSRT groups
        /// only for OUTRA_EMPRESA.
        /// </summary>
        void setVisibilityFieldsRespTec(int typeRespTec)
        {
            this.grpRespTec.Visibility =
                this.grpRespTecCSRT.Visibility =
                    this.btnAutenticar.Visibility =
                        this.txtSenhaAuth.Visibility = Visibility.Collapsed;

            if (typeRespTec.Equals(Filial.RESPONSAVEL_TECNICO.OUTRA_EMPRESA.toInt()))
                this.grpRespTec.Visibility = this.grpRespTecCSRT.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Empties every responsible box. Because this runs on each kind change, values typed for
        /// one kind are lost when switching.
        /// </summary>
        void clearFieldsRespTec(int typeRespTec)
        {
            setVisibilityFieldsRespTec(typeRespTec);

            txtRespTec_Nome.EditValue =
                this.txtRespTec_Cnpj.EditValue =
                    this.txtRespTec_Email.EditValue =
                        this.txtRespTec_Fone.EditValue =
                            this.txtTecResp_IdCsrt.EditValue =
                                this.txtTecResp_Csrt.EditValue = string.Empty;
        }

        /// <summary>
        /// Runs on each kind change. For SELVEDOR, while not authenticated and when the stored
        /// record does not already use it, it shows the password box and button. It then throws, so
        /// the status line asks for authentication. For PARTNER it shows the CSRT group and throws
        /// if no partner is registered.
        /// </summary>
        void fillRespTecnico(int typeRespTec)
        {
            this.bStatus.Content = string.Empty;
            clearFieldsRespTec(typeRespTec);

            if (!twoFactorAuth && (typeRespTec.Equals(Filial.RESPONSAVEL_TECNICO.SELVEDOR.toInt()) && !filial.ResponsavelTipo.Equals(Filial.RESPONSAVEL_TECNICO.SELVEDOR.toInt())))
            {
                this.btnAutenticar.Visibility = this.txtSenhaAuth.Visibility = Visibility.Visible;
                if (!twoFactorAuth) throw new ExceptionFP("Necessário estar autenticado para utilizar Softnorte como responsável técnico");
            }
            else if (typeRespTec.Equals(Filial.RESPONSAVEL_TECNICO.PARTNER.toInt()))
            {
                this.grpRespTecCSRT.Visibility = Visibility.Visible;

                var partner = BLL.PartnerBLL.get();
                if (partner.Ide.isEmpty())
                    throw new ExceptionFP("Não foi encontrado partner cadastrado para utilizar como responsável técnico");
            }

            return;
        }

        /// <summary>
        /// An ExceptionFP from fillRespTecnico goes to the status line; other errors go to a
        /// message box.
        /// </summary>
        private void cbxTipoRespTecnico_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                fillRespTecnico(this.cbxTipoRespTecnico.getIntValue());
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Checks the typed password for the logged-in user and branch. Success hides the controls
        /// and lets SELVEDOR be saved. A false result changes nothing on screen.
        /// </summary>
        private void btnAutenticar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.twoFactorAuth = BLL.FuncionarioBLL.validTwoFactorAuth(Login.get.Filial, Login.get.User, txtSenhaAuth.DisplayText);
                
                if (twoFactorAuth)
                {
                    this.btnAutenticar.Visibility = this.txtSenhaAuth.Visibility = Visibility.Collapsed;
                    bStatus.Content = "Autenticado com sucesso";
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// NORMAL zeroes and locks the Simples percentage. Other regimes unlock it without changing
        /// its value.
        /// </summary>
        private void cbxRegimeTributario_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (this.cbxRegimeTributario.getIntValue().Equals(Enumerators.DfeEnumerators.RegimeTributarioEnumerator.NORMAL.toInt()))
            {
                this.txtSimplesPercAproveitamento.EditValue = decimal.Zero;
                this.txtSimplesPercAproveitamento.IsEnabled = false;
            }
            else
            {
                this.txtSimplesPercAproveitamento.IsEnabled = true;
            }
        }

        /// <summary>
        /// Shows the balance for the typed consultation token; errors go to the status line with
        /// the full message.
        /// </summary>
        private void BtnConsultaSaldo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MessageBox.Show(BLL.ReceitaWs.ReceitaWsBLL.consultaSaldoSintegraWs(this.txtTokenConsultaClienteApi.DisplayText));
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// The NFC-e layout picker is shown only for CUPOM_NAO_FISCAL, the same rule createFilial
        /// uses to keep the layout.
        /// </summary>
        private void cbxNFCe_ModeloImpressao_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lblNfceLayout.Visibility = cbxNFCe_ModeloImpressao.getIntValue().Equals(Filial.MODELO_IMPRESSAO_NFCE.CUPOM_NAO_FISCAL.toInt()) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The CF-e layout picker is shown only for the CFE print model, matching createFilial.
        /// </summary>
        private void cbxCFe_ModeloImpressao_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            lblCfeLayout.Visibility = cbxCFe_ModeloImpressao.getIntValue().Equals(Filial.MODELO_IMPRESSAO_CFE.CFE.toInt()) ? Visibility.Visible : Visibility.Collapsed;
        }

        private void ChkForcarEnvioLink_Checked(object sender, RoutedEventArgs e)
        {
            chkZipArquivos.IsEnabled = true;
        }

        /// <summary>
        /// Without forced link sending, files are always zipped: the box is locked and checked.
        /// </summary>
        private void ChkForcarEnvioLink_Unchecked(object sender, RoutedEventArgs e)
        {
            chkZipArquivos.IsEnabled = false;
            chkZipArquivos.IsChecked = true;
        }

        /// <summary>
        /// Shows the selected operation's code and name; code 0 leaves the code box empty.
        /// </summary>
        void fillOperacaoMercos()
        {
            this.txtOperacaoMercos.EditValue = selOperacaoMercos.Codigo.ToString();
            this.lblOperacaoMercos__Nome.Label = selOperacaoMercos.Nome;

            if (selOperacaoMercos.Codigo.isZero())
                this.txtOperacaoMercos.EditValue = string.Empty;
        }

        /// <summary>
        /// Opens the operation search, filtered by the typed text and by output kind. The dialog's
        /// selectedObject becomes the selection.
        /// </summary>
        void callSearchOperacaoMercos(string start_filtro, OperacaoTipoEntradaSaidaEnumerator entradaSaida)
        {
            using (OperacaoSearchUI search = new OperacaoSearchUI(start_filtro, entradaSaida.toStringDescription(), string.Empty, false))
            {
                search.ShowDialog();
                selOperacaoMercos = search.selectedObject;
                fillOperacaoMercos();
            }
        }

        /// <summary>
        /// The down arrow opens the operation search.
        /// </summary>
        private void txtOperacaoMercos_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchOperacaoMercos(this.txtOperacaoMercos.DisplayText, OperacaoTipoEntradaSaidaEnumerator.Saida);
        }

        /// <summary>
        /// A typed code that matches no output operation becomes an empty Operacao, which clears
        /// the box and the name.
        /// </summary>
        private void txtOperacaoMercos_LostFocus(object sender, RoutedEventArgs e)
        {
            selOperacaoMercos = BLL.OperacaoBLL.get(this.txtOperacaoMercos.getIntValue(), OperacaoTipoEntradaSaidaEnumerator.Saida) ?? new Operacao();
            fillOperacaoMercos();
        }

        private void searchOperacaoMercos_Click(object sender, RoutedEventArgs e)
        {
            callSearchOperacaoMercos(this.txtOperacaoMercos.DisplayText, OperacaoTipoEntradaSaidaEnumerator.Saida);
        }

        private void SearchCep_Click(object sender, RoutedEventArgs e)
        {
            searchEnderecoByCep();
        }

        /// <summary>
        /// An entry with no digits only focuses the box. Otherwise the address is fetched and
        /// filled. The finally block hides the splash screen on every path, and errors go to the
        /// status line.
        /// </summary>
        void searchEnderecoByCep()
        {
            try
            {

                if (this.txtCep.DisplayText.removeCaracteresExcetoOnlyNumero().isEmpty())
                {
                    this.txtCep.focusAndSelectAll();
                    return;
                }

                App.initializeSplashScreen("Buscando endereço. Aguarde...");
                fillEnderecoByApi(BLL.BuscaCep.EnderecoBLL.getEnderecoByCep(this.txtCep.DisplayText));
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Fills street, complement, district, city and state from the lookup. The house number is
        /// not changed, and it gets focus only when the result carries a CEP.
        /// </summary>
        void fillEnderecoByApi(Entity.BuscaCep.Endereco endereco)
        {
            this.txtEndereco.EditValue = endereco.logradouro;
            this.txtComp.EditValue = endereco.complemento;
            this.txtBairro.EditValue = endereco.bairro;
            this.txtCidade.EditValue = endereco.localidade;
            this.txtUF.EditValue = endereco.uf;

            if (endereco.cep.isNotEmpty())
                this.txtNum.Focus();
        }

        /// <summary>
        /// The certificate and municipal login groups and the RPS button are shown only for API
        /// integration.
        /// </summary>
        private void CbxNfseTipoIntegracao_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.grpCertificadoNFSe.Visibility = this.grpLoginPrefeitura.Visibility = this.btnEnviarRps.Visibility = Visibility.Collapsed;
            if (cbxNfseTipoIntegracao.getIntValue().Equals(Filial.TIPO_INTEGRACAO_NFSE.API.toInt()))
            {
                this.grpCertificadoNFSe.Visibility = this.grpLoginPrefeitura.Visibility = this.btnEnviarRps.Visibility = Visibility.Visible;
            }
        }

        private void btnAbrirCertificado_Click(object sender, RoutedEventArgs e)
        {
            openCertificado();
        }

        /// <summary>
        /// Lets the user pick an A1 certificate file. Only its path goes into the box;
        /// sendCertificado reads the file later.
        /// </summary>
        void openCertificado()
        {
            System.Windows.Forms.OpenFileDialog oDlgAbrir = new System.Windows.Forms.OpenFileDialog()
            {
                InitialDirectory = Convert.ToString(AppDomain.CurrentDomain.BaseDirectory),
                Multiselect = false,
                DefaultExt = ".pfx",
                Filter = "Certificado A1(*.pfx;*.p12)|*.pfx;*.p12|All files(*.*)|*.*",
                CheckFileExists = true,
                CheckPathExists = true
            };

            System.Windows.Forms.DialogResult result = oDlgAbrir.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                this.txtNfseCertificado.Text = oDlgAbrir.FileName;
            }
        }

        private void btnConsultarCertificado_Click(object sender, RoutedEventArgs e)
        {
            findCertificadoNfse();
        }

        /// <summary>
        /// Does nothing without a CHAVE_API_PLUGNOTAS key. Otherwise it asks the NFS-e service for
        /// the certificate id linked to the branch CNPJ and shows it in the label that createFilial
        /// saves.
        /// </summary>
        void findCertificadoNfse()
        {
            try
            {
                if (!BLL.KeysBLL.listByTipo(Keys.TIPO.CHAVE_API_PLUGNOTAS.toShort()).isEmpty())
                {
                    App.initializeSplashScreen("Consultando certificado digital atrelado à este CPF.");
                    this.lblIdCertificado.Content = BLL.PlugNotas.CertificadoPlugNotasBLL.getIdCertificadosByCNPJ(txtCNPJ.DisplayText);
                    CommonVr.hideSplashScreen();
                }

            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void btnEnviarCertificado_Click(object sender, RoutedEventArgs e)
        {
            sendCertificado();
        }

        /// <summary>
        /// Uploads the chosen certificate with its password for the branch CNPJ. Path and password
        /// must be filled, and the file is read whole. The returned id goes to the label, to the
        /// filial field and straight to the database through upIdCertificado, without a full save.
        /// </summary>
        void sendCertificado()
        {
            try
            {
                if (!BLL.KeysBLL.listByTipo(Keys.TIPO.CHAVE_API_PLUGNOTAS.toShort()).isEmpty())
                {
                    if (txtNfseCertificado.DisplayText.isEmpty()) throw new ExceptionFP("O certificado informado não é válido.");
                    if (txtSenhaCertificado.DisplayText.isEmpty()) throw new ExceptionFP("A senha do certificado informado não é válida.");

                    App.initializeSplashScreen("Atualizando dados de RPS no servidor da NFS-e.");

                    byte[] bytes = File.ReadAllBytes(this.txtNfseCertificado.DisplayText);

                    string idCertificado = BLL.PlugNotas.CertificadoPlugNotasBLL.saveCertificado(txtCNPJ.DisplayText, System.IO.Path.GetFileName(txtNfseCertificado.DisplayText), bytes, this.txtSenhaCertificado.Text, this.txtEmail.DisplayText);

                    this.lblIdCertificado.Content = idCertificado;
                    filial.NfseIdCertificado = idCertificado;
                    BLL.FilialBLL.upIdCertificado(filial);

                    CommonVr.hideSplashScreen();
                }
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void btnEnviaRPS_Click(object sender, RoutedEventArgs e)
        {
            sendRps();
        }

        /// <summary>
        /// Builds a record from the controls, as a save would, and sends it to the NFS-e service
        /// with the RPS update on. Nothing is written to the local database. If createFilial raises
        /// updateAjusteCredito here, the flag stays set until saveForm next succeeds.
        /// </summary>
        void sendRps()
        {
            try
            {
                if (!BLL.KeysBLL.listByTipo(Keys.TIPO.CHAVE_API_PLUGNOTAS.toShort()).isEmpty())
                {
                    App.initializeSplashScreen("Atualizando dados de RPS no servidor da NFS-e.");

                    Filial _filial = createFilial();
                    _filial.NfseRpsSerie = this.txtSerieRpsNfse.DisplayText;
                    _filial.NfseRpsNumero = this.txtNumeroRpsNfse.getIntValue();
                    _filial.NfseRpsLote = this.txtLoteRpsNfse.getIntValue();
                    this.updateFilialNfse(_filial, true);

                    CommonVr.hideSplashScreen();
                }
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();

                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Changing the person kind empties the document and swaps the label and mask. Value 1 uses
        /// the CPF mask; anything else uses the CNPJ mask.
        /// </summary>
        private void cbeAutorizadoTipoFisicaOuJuridica_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.txtAutorizadoCnpj.EditValue = string.Empty;

            if (this.cbeAutorizadoTipoFisicaOuJuridica.getIntValue().Equals(1))
            {
                this.lblAutorizadoCnpj.Label = "CPF";
                this.txtAutorizadoCnpj.Mask = "###.###.###-##";
            }
            else
            {
                this.lblAutorizadoCnpj.Label = "CNPJ";
                this.txtAutorizadoCnpj.Mask = ">AA.AAA.AAA/AAAA-00";
            }

            this.txtAutorizadoCnpj.focusAndSelectAll();
        }

        private void btnAutorizadoInserir_Click(object sender, RoutedEventArgs e)
        {
            insertAutorizadoDownload();
        }

        /// <summary>
        /// The document is stripped of special characters, and the box is emptied before the
        /// insert. A failing insert shows its message in the status line and refocuses the empty
        /// box. The insert is stored at once for the filial field.
        /// </summary>
        private void insertAutorizadoDownload()
        {
            try
            {
                string cnpj = this.txtAutorizadoCnpj.getStringValue().removeCaracteresEspeciais();
                this.txtAutorizadoCnpj.EditValue = string.Empty;

                BLL.FilialBLL.insertNewAutorizadoDefaultDownloadXml(filial, cnpj);

                fillAutorizadosDownload();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
                this.txtAutorizadoCnpj.focusAndSelectAll();
            }
        }

        /// <summary>
        /// Reloads the authorized-download grid for the filial field; errors go to the status line.
        /// </summary>
        void fillAutorizadosDownload()
        {
            try
            {
                this.gridAutorizados.ItemsSource = BLL.FilialBLL.listAutorizadosDefualtDownloadXml(filial);
                this.gridAutorizados.RefreshData();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Deletes the selected row by its cnpj column, stripped of special characters, then
        /// reloads the grid.
        /// </summary>
        void deleteAutorizado()
        {
            try
            {
                string cnpj = this.gridAutorizados.getStringValueFromSelectedItem("cnpj").removeCaracteresEspeciais();
                BLL.FilialBLL.deleteAutorizadoDefaultDownloadXml(cnpj, filial);
                this.txtAutorizadoCnpj.focusAndSelectAll();
                fillAutorizadosDownload();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void gridAutorizados_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Delete))
                    deleteAutorizado();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Shows only active partners from the filial field's list.
        /// </summary>
        private void refreshLGridSocios()
        {
            this.gridSocios.ItemsSource = filial.FilialSocioOnlyAtivo();
            this.gridSocios.RefreshData();
        }

        /// <summary>
        /// Sets the selected partner's status through setStatusToApagado and reloads, so the
        /// partner drops out of the active-only grid.
        /// </summary>
        private void eraseSocioAndRefreshGrid()
        {
            try
            {
                FilialSocio socio = this.gridSocios.getSelectedItem<FilialSocio>();
                
                socio = BLL.FilialSocioBLL.setStatusToApagado(socio);

                refreshLGridSocios();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void atualizaGridSocio()
        {
            refreshLGridSocios();
        }

        /// <summary>
        /// Opens the partner dialog on the filial field and reloads the grid once it closes,
        /// whatever the dialog did.
        /// </summary>
        void callAddSocioAdicional()
        {
            try
            {
                using (MibeVio.Configuracoes.FilialUIs.FilialSocioUI socio = new MibeVio.Configuracoes.FilialUIs.FilialSocioUI(filial))
                {
                    socio.ShowDialog();
                    atualizaGridSocio();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Same as adding, with the selected partner passed to the dialog for editing.
        /// </summary>
        void callEditSocioAdicional()
        {
            try
            {
                using (MibeVio.Configuracoes.FilialUIs.FilialSocioUI socio = new MibeVio.Configuracoes.FilialUIs.FilialSocioUI(filial, this.gridSocios.getSelectedItem<FilialSocio>()))
                {
                    socio.ShowDialog();
                    atualizaGridSocio();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void BtnInserirSocio_Click(object sender, RoutedEventArgs e)
        {
            callAddSocioAdicional();
        }

        private void TableSocios_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            callEditSocioAdicional();
        }

        private void GridSocios_KeyUp(object sender, KeyEventArgs e)
        {
            if(e.Key.Equals(Key.Delete))
                eraseSocioAndRefreshGrid();
        }

        /// <summary>
        /// Shows the SAT communication test result, or the error message.
        /// </summary>
        private void btnTestarSat_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MessageBox.Show(BLL.Sat.Sat.testarComunicacaoCFe());
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Writes the NF-e series and last number straight to the database for the typed code,
        /// without a full save.
        /// </summary>
        private void btnSalvarNumeracaoNfe_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                BLL.FilialBLL.updateSerieUltimaNotaNfe(this.txtCodigo.getIntValue(), this.txtNFe_Serie.getIntValue(), this.txtNFe_Numero.getIntValue());

                this.bStatus.Content = "Série e número nota salvo com sucesso: NF-e";
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Writes the NFC-e series and last number straight to the database for the typed code.
        /// </summary>
        private void btnSalvarNumeroNfce_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                BLL.FilialBLL.updateSerieUltimaNotaNfce(this.txtCodigo.getIntValue(), this.txtNFCe_Serie.getIntValue(), this.txtNFCe_Numero.getIntValue());

                this.bStatus.Content = "Série e número nota salvo com sucesso: NFC-e";
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Writes the MDF-e series and last number straight to the database for the typed code.
        /// </summary>
        private void btnSalvarNumeroMdfe_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                BLL.FilialBLL.updateSerieUltimaNotaMdfe(this.txtCodigo.getIntValue(), this.txtMDFe_Serie.getIntValue(), this.txtMDFe_Numero.getIntValue());

                this.bStatus.Content = "Série e número nota salvo com sucesso: MDF-e";
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Writes the CF-e series, last number and session number straight to the database for the
        /// typed code.
        /// </summary>
        private void btnSalvarNumeroCfe_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                BLL.FilialBLL.updateSerieUltimaNotaCfe(this.txtCodigo.getIntValue(), this.txtNumSerieCFe.getIntValue(), this.txtUltimaNotaCFe.getIntValue(), this.txtNumSessaoSat.getIntValue());

                this.bStatus.Content = "Série e número nota salvo com sucesso: CF-e";
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Selects JURIDICA or FISICA according to the filial field.
        /// </summary>
        void selectTipoPessoa() => cbTipoPessoa.selectIndexFromIntValue((filial.isPessoaJuridica() ? Cli_For.FISICA_JURIDICA.JURIDICA : Cli_For.FISICA_JURIDICA.FISICA).toInt());

        /// <summary>
        /// Every change empties the document and swaps the label and mask. JURIDICA uses the CNPJ
        /// mask; anything else uses the CPF mask.
        /// </summary>
        private void cbTipoPessoa_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.txtCNPJ.Text = string.Empty;

            if (cbTipoPessoa.getIntValue().Equals(Cli_For.FISICA_JURIDICA.JURIDICA.toInt()))
            {
                lbCnpjCpf.Label = "CNPJ";
                this.txtCNPJ.Mask = ">AA.AAA.AAA/AAAA-00";
            }
            else
            {
                lbCnpjCpf.Label = "CPF";
                this.txtCNPJ.Mask = "###.###.###-##";
            }
        }

        /// <summary>
        /// Writes the NFS-e series, last note and last DPS straight to the database for the typed
        /// code.
        /// </summary>
        private void btnSalvarNumeracaoNfse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                BLL.FilialBLL.updateSerieUltimaNotaNfse(this.txtCodigo.getIntValue(), this.txtNfseNacionalSerie.getIntValue(), this.txtNfseUltimaNota.getIntValue(), this.txtNfseUltimaDps.getIntValue());

                this.bStatus.Content = "Série e número nota salvo com sucesso: NFS-e";
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
    }

}
