/*
 * Shows and edits the web service URLs that a branch uses for each electronic fiscal document type
 * chosen in cbTipo. The constructor checks access, logs it and stores the branch; fillForm then
 * calls mostraCampos to show only that type's fields and loads each URL through
 * BLL.NfeWebServiceBLL by the branch's UF and environment. Saving, by button or F2, checks the
 * write permission and sends each shown field's text through saveURL, which updates the matching
 * record or fills in a new one. Changing the combo reruns fillForm, so selectedObject must be set
 * before any fillForm call because every lookup reads its UF.
 */
using Entity;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MibeVio.Configuracoes
{
    public partial class FilialUI_WebServices : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Branch whose URLs are shown and saved. The constructor sets it before the first
        /// fillForm. getURL, getURLServico and saveURL read its UF and city from here.
        /// </summary>
        public Entity.Filial selectedObject;
        /// <summary>
        /// Document model matching the type last loaded by fillForm. CTe is mapped to the NFe
        /// model, not a model of its own.
        /// </summary>
        public Entity.Movimento_NFe.MODELO tipoNFe;

        /// <summary>
        /// When nothing is selected in cbTipo, the Value of a new ItemCombobox is used instead, so
        /// no null SelectedItem is dereferenced here.
        /// </summary>
        public FilialUI_WebServices(Entity.Filial filial)
        {
            // Must run first: InitializeComponent inside it creates cbTipo and the text fields
            // that the fillForm call below reads and writes.
            initializeWindow();
            this.selectedObject = filial;
            // Assigning selectedObject first matters, because fillForm reads its Codigo, Nome, UF
            // and environments straight away.
            this.fillForm((this.cbTipo.SelectedItem as Util.CustomClasses.ItemCombobox ?? new Util.CustomClasses.ItemCombobox()).Value);
        }

        /// <summary>
        /// Checks the active user, builds the XAML controls, checks the access permission for the
        /// NFe_WebServices screen and logs the access, in that order.
        /// </summary>
        private void initializeWindow()
        {
            App.valCurrentUserActive(Entity.Login.get.TipoSerial);
            this.InitializeComponent();

            // Checks the "Acessar" permission. The write permission is checked separately in
            // saveForm.
            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.NFe_WebServices, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            // Logs the access to this screen with the screen's own access message.
            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar,
                            Entity.Tela.NFe_WebServices.logAcessou(),
                            Entity.Tela.NFe_WebServices,
                            false);
        }

        /// <summary>
        /// Loads the form for one document type string. It first sets field visibility, then the
        /// branch header labels, then picks the environment and loads every URL for that type.
        /// Fields the type does not use are set to empty so values from the previously chosen type
        /// are not left behind. Finally it clears bStatus, so an earlier save message disappears
        /// when the type changes.
        /// </summary>
        private void fillForm(string tipo)
        {
            mostraCampos(tipo);
            lblObject__Codigo.Label = selectedObject.Codigo.ToString();
            lblObject__Nome.Label = selectedObject.Nome;
            lblObject__UF.Label = selectedObject.UF;
            // Stays 0 when tipo matches none of the five types below. In that case no URL is
            // loaded and the fields keep their old values.
            int ambiente = 0;

            // Each branch compares against the enum member's name, so the combo item Values must
            // be those exact names.
            if (tipo.Equals(Entity.NFe_WebService.TIPO.NFE.ToString()))
            {
                this.tipoNFe = Entity.Movimento_NFe.MODELO.NFe;
                lblObjectNFeAmbiente.Label = selectedObject.NFe_Ambiente;
                lblObjectNFeAmbienteDesc.Label = selectedObject.getNFe_Ambiente_Desc();

                // NFe uses the branch's own NFe environment for both the label and every lookup.
                ambiente = selectedObject.NFe_Ambiente;
                this.txtServicoConsulta.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.Consulta, ambiente);
                this.txtServicoInutilizacao.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.Inutilizacao, ambiente);
                this.txtServicoAutorizacao.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.Autorizacao, ambiente);
                this.txtServicoRetornoAutorizacao.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.RetAutorizacao, ambiente);
                this.txtServicoStatusServico.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.StatusServico, ambiente);
                this.txtServicoRecepcaoEvento.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.RecepcaoEvento, ambiente);
                this.txtServicoRecepcaoEventoNacional.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.RecepcaoEventoNacional, ambiente);
                // When no URL is stored for the national event service, the field falls back to
                // the BLL default for the same environment. Saving then stores that default as a
                // real record.
                if (this.txtServicoRecepcaoEventoNacional.getStringValue().isEmpty())
                    this.txtServicoRecepcaoEventoNacional.EditValue = BLL.NfeWebServiceBLL.getDefaultRecepcaoEventoNacional(ambiente);

                this.txtServicoConsultaDestinados.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.Destinados, ambiente);
                this.txtServicoDownloadNFe.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.DownloadNFe, ambiente);
                this.txtServicoConsultarGtin.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.ConsultarGtin, ambiente);
                // These three fields are hidden for NFe by mostraCampos and are cleared here.
                this.txtServicoUrlQRcode.EditValue = this.txtServicoConsultaNaoEnc.EditValue = this.txtServicoChaveUrl.EditValue = string.Empty;
            }
            else if (tipo.Equals(Entity.NFe_WebService.TIPO.MDFE.ToString()))
            {
                this.tipoNFe = Entity.Movimento_NFe.MODELO.MDFE;
                lblObjectNFeAmbiente.Label = selectedObject.MDFe_Ambiente;
                lblObjectNFeAmbienteDesc.Label = selectedObject.getMDFe_Ambiente_Desc();

                // MDFe reads its own environment field on the branch, which is kept apart from the
                // NFe and NFCe ones.
                ambiente = selectedObject.MDFe_Ambiente;
                this.txtServicoConsulta.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.ConsultaMDFE, ambiente);
                this.txtServicoInutilizacao.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.InutilizacaoMDFE, ambiente);
                this.txtServicoAutorizacao.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.AutorizacaoMDFE, ambiente);
                this.txtServicoRetornoAutorizacao.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.RetAutorizacaoMDFE, ambiente);
                this.txtServicoStatusServico.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.StatusServicoMDFE, ambiente);
                this.txtServicoRecepcaoEvento.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.RecepcaoEventoMDFE, ambiente);
                this.txtServicoConsultaDestinados.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.DestinadosMDFE, ambiente);
                this.txtServicoDownloadNFe.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.DownloadMDFE, ambiente);
                this.txtServicoConsultaNaoEnc.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.ConsultaNaoEncerradoMDFE, ambiente);
                this.txtServicoUrlQRcode.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.QRCodeMdfe, ambiente);
                // Clears the two fields that mostraCampos hides for MDFe.
                this.txtServicoRecepcaoEventoNacional.EditValue = this.txtServicoChaveUrl.EditValue = string.Empty;
            }
            else if (tipo.Equals(Entity.NFe_WebService.TIPO.NFCE.ToString()))
            {
                this.tipoNFe = Entity.Movimento_NFe.MODELO.NFCe;
                lblObjectNFeAmbiente.Label = selectedObject.NFCe_Ambiente;
                lblObjectNFeAmbienteDesc.Label = selectedObject.getNFCe_Ambiente_Desc();

                // NFCe reads its own environment field on the branch.
                ambiente = selectedObject.NFCe_Ambiente;
                this.txtServicoConsulta.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.ConsultaNFCe, ambiente);
                this.txtServicoInutilizacao.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.InutilizacaoNFCe, ambiente);
                this.txtServicoAutorizacao.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.AutorizacaoNFCe, ambiente);
                this.txtServicoRetornoAutorizacao.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.RetAutorizacaoNFCe, ambiente);
                this.txtServicoStatusServico.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.StatusServicoNFCe, ambiente);
                this.txtServicoRecepcaoEvento.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.RecepcaoEventoNFCe, ambiente);
                this.txtServicoConsultaDestinados.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.DestinadosNFCe, ambiente);
                this.txtServicoDownloadNFe.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.DownloadNFCe, ambiente);
                this.txtServicoUrlQRcode.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.QRcodeURL, ambiente);
                this.txtServicoChaveUrl.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.ChaveURL, ambiente);
                // Clears the two fields that mostraCampos hides for NFCe.
                this.txtServicoRecepcaoEventoNacional.EditValue = this.txtServicoConsultaNaoEnc.EditValue = string.Empty;
            }
            else if (tipo.Equals(Entity.NFe_WebService.TIPO.NFSE.ToString()))
            {
                this.tipoNFe = Entity.Movimento_NFe.MODELO.NFSe;
                // NFSe ignores the branch's environments. It is homologation when the logged-in
                // session is in DebugMode and production otherwise. saveForm computes it the same
                // way, so a load and a save in one session address the same record.
                ambiente = Entity.Login.get.DebugMode ? Entity.Movimento_NFe.AMBIENTE.HOMOLOGACAO.toInt() : Entity.Movimento_NFe.AMBIENTE.PRODUCAO.toInt();
                // Unlike the other types, the label shows the computed environment number instead
                // of a branch field.
                lblObjectNFeAmbiente.Label = ambiente;
                lblObjectNFeAmbienteDesc.Label = Entity.Login.get.DebugMode ? Entity.Movimento_NFe.AMBIENTE.HOMOLOGACAO.toStringDescription() : Entity.Movimento_NFe.AMBIENTE.PRODUCAO.toStringDescription();

                this.txtServicoConsulta.EditValue = this.txtServicoInutilizacao.EditValue = string.Empty;
                // Only the authorization URL is looked up, and by city as well as UF, through
                // getURLServico. Every other field is blanked.
                this.txtServicoAutorizacao.EditValue = this.getURLServico(Entity.NFe_WebService.Servico_ID.AutorizacaoNFSE, ambiente);

                this.txtServicoRetornoAutorizacao.EditValue = this.txtServicoStatusServico.EditValue = this.txtServicoRecepcaoEvento.EditValue =
                this.txtServicoConsultaDestinados.EditValue = this.txtServicoDownloadNFe.EditValue = this.txtServicoUrlQRcode.EditValue =
                this.txtServicoChaveUrl.EditValue = this.txtServicoRecepcaoEventoNacional.EditValue = this.txtServicoConsultaNaoEnc.EditValue = string.Empty;
            }
            else if (tipo.Equals(Entity.NFe_WebService.TIPO.CTe.ToString()))
            {
                // CTe reuses the NFe model and the branch's NFe environment. saveForm also saves
                // CTe URLs with NFe_Ambiente, so both sides stay aligned.
                this.tipoNFe = Entity.Movimento_NFe.MODELO.NFe;
                lblObjectNFeAmbiente.Label = selectedObject.NFe_Ambiente;
                lblObjectNFeAmbienteDesc.Label = selectedObject.getNFe_Ambiente_Desc();

                ambiente = selectedObject.NFe_Ambiente;
                this.txtServicoConsulta.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.CTeConsulta, ambiente);
                this.txtServicoInutilizacao.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.CTeInutilizacao, ambiente);

                this.txtServicoAutorizacao.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.CTeAutorizacao, ambiente);
                this.txtServicoRetornoAutorizacao.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.CTeRetornoAutorizacao, ambiente);
                this.txtServicoStatusServico.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.CTeStatusServico, ambiente);
                this.txtServicoRecepcaoEvento.EditValue = this.getURL(Entity.NFe_WebService.Servico_ID.CTeRecepcaoEvento, ambiente);
                // Clears every field that mostraCampos hides for CTe.
                this.txtServicoConsultaDestinados.EditValue = this.txtServicoDownloadNFe.EditValue = this.txtServicoUrlQRcode.EditValue =
                this.txtServicoChaveUrl.EditValue = this.txtServicoRecepcaoEventoNacional.EditValue = this.txtServicoConsultaNaoEnc.EditValue = string.Empty;
            }

            // Clears any earlier "saved" or error message, since the shown values were just
            // reloaded.
            bStatus.Content = string.Empty;
        }

        /// <summary>
        /// Shows only the layout groups a document type uses. Every group is made visible first and
        /// then the unused ones are collapsed. Without the reset, groups collapsed for an earlier
        /// type would stay hidden after switching. For each type, the groups left visible are
        /// exactly the fields saveForm writes for it.
        /// </summary>
        private void mostraCampos(string tipo)
        {
            // Each lly layout group wraps the txt field of the same suffix.
            this.llyServicoConsulta.Visibility = System.Windows.Visibility.Visible;
            this.llyServicoInutilizacao.Visibility = System.Windows.Visibility.Visible;
            this.llyServicoAutorizacao.Visibility = System.Windows.Visibility.Visible;
            this.llyServicoRetornoAutorizacao.Visibility = System.Windows.Visibility.Visible;
            this.llyServicoStatusServico.Visibility = System.Windows.Visibility.Visible;
            this.llyServicoRecepcaoEvento.Visibility = System.Windows.Visibility.Visible;
            this.llyServicoRecepcaoEventoNacional.Visibility = System.Windows.Visibility.Visible;
            this.llyServicoConsultaDestinados.Visibility = System.Windows.Visibility.Visible;
            this.llyServicoDownloadNFe.Visibility = System.Windows.Visibility.Visible;
            this.llyServicoUrlQRcode.Visibility = System.Windows.Visibility.Visible;
            this.llyServicoConsultaNaoEnc.Visibility = System.Windows.Visibility.Visible;
            this.llyServicoChaveUrl.Visibility = System.Windows.Visibility.Visible;
            this.llyServicoConsultarGtin.Visibility = System.Windows.Visibility.Visible;

            if (tipo.Equals(Entity.NFe_WebService.TIPO.NFE.ToString()))
            {
                // NFe has no QR code, unclosed-query or key URL fields.
                this.llyServicoUrlQRcode.Visibility = this.llyServicoConsultaNaoEnc.Visibility = this.llyServicoChaveUrl.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (tipo.Equals(Entity.NFe_WebService.TIPO.NFCE.ToString()))
            {
                // NFCe keeps QR code and key URL but drops the unclosed query, the national event
                // service and GTIN.
                this.llyServicoConsultaNaoEnc.Visibility = this.llyServicoRecepcaoEventoNacional.Visibility = this.llyServicoConsultarGtin.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (tipo.Equals(Entity.NFe_WebService.TIPO.MDFE.ToString()))
            {
                // MDFe keeps the unclosed query and QR code but drops the key URL, the national
                // event service and GTIN.
                this.llyServicoChaveUrl.Visibility = this.llyServicoRecepcaoEventoNacional.Visibility = this.llyServicoConsultarGtin.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (tipo.Equals(Entity.NFe_WebService.TIPO.NFSE.ToString()))
            {
                // NFSe keeps only the authorization group visible. This matches the single URL
                // fillForm loads and saveForm writes for it.
                this.llyServicoConsulta.Visibility = this.llyServicoInutilizacao.Visibility = this.llyServicoRetornoAutorizacao.Visibility =
                this.llyServicoStatusServico.Visibility = this.llyServicoRecepcaoEvento.Visibility = this.llyServicoRecepcaoEventoNacional.Visibility =
                this.llyServicoConsultaDestinados.Visibility = this.llyServicoDownloadNFe.Visibility = this.llyServicoUrlQRcode.Visibility =
                this.llyServicoConsultaNaoEnc.Visibility = this.llyServicoChaveUrl.Visibility = this.llyServicoConsultarGtin.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (tipo.Equals(Entity.NFe_WebService.TIPO.CTe.ToString()))
            {
                // CTe keeps the six groups from consulta through event reception.
                this.llyServicoConsultaDestinados.Visibility = this.llyServicoDownloadNFe.Visibility = this.llyServicoUrlQRcode.Visibility =
                this.llyServicoConsultaNaoEnc.Visibility = this.llyServicoChaveUrl.Visibility = this.llyServicoRecepcaoEventoNacional.Visibility = 
                this.llyServicoConsultarGtin.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Looks up the record for the branch's UF, the given environment and the service, and
        /// returns its URL. The result is dereferenced directly, so the BLL must return an object
        /// even when nothing is stored; saveURL relies on that too, through its ID check.
        /// </summary>
        private string getURL(Entity.NFe_WebService.Servico_ID servico, int ambiente)
        {
            return BLL.NfeWebServiceBLL.get(this.selectedObject.UF, ambiente, servico).URL;
        }

        /// <summary>
        /// Same as getURL but adds the branch city code to the key. fillForm and saveURL use this
        /// city-level lookup only for NFSe.
        /// </summary>
        private string getURLServico(Entity.NFe_WebService.Servico_ID servico, int ambiente)
        {
            return BLL.NfeWebServiceBLL.get(this.selectedObject.UF, this.selectedObject.Cidades.Cod_Cidade, ambiente, servico).URL;
        }

        /// <summary>
        /// Writes one URL. It picks the record by city for NFSe and by UF otherwise. An ID of zero
        /// marks a record not yet stored, whose key fields are filled from the branch and
        /// arguments. Either way only URL is then replaced and the record is saved. An existing
        /// record keeps its stored version and other fields.
        /// </summary>
        private void saveURL(string url, int ambiente, Entity.NFe_WebService.Servico_ID servico)
        {
            Entity.NFe_WebService select = new Entity.NFe_WebService();

            // Reads the combo through getStringValue here, while fillForm reads SelectedItem's
            // Value. The NFSe test relies on the combo's string value equalling the NFSE enum
            // name.
            if (this.cbTipo.getStringValue().Equals(Entity.NFe_WebService.TIPO.NFSE.ToString()))
                select = BLL.NfeWebServiceBLL.get(this.selectedObject.UF, this.selectedObject.Cidades.Cod_Cidade, ambiente, servico);
            else
                select = BLL.NfeWebServiceBLL.get(this.selectedObject.UF, ambiente, servico);

            // Zero ID means the lookup found nothing stored. Example: NFCe, production, "ChaveURL"
            // with no row yet gives ID 0, so a new record is built for the branch's UF.
            if (select.ID.isZero())
            {
                select.Ambiente = ambiente;
                select.UF = this.selectedObject.UF;
                // The city code is set on new records for UF-level services too, not only NFSe.
                select.CodCidade = this.selectedObject.Cidades.Cod_Cidade;
                // The service is stored by its enum name, the same key the lookups take as
                // Servico_ID.
                select.Servico = servico.ToString();
                // New records get version 3.1. Existing records keep the version they already
                // have.
                select.Versao = 3.1m;
            }
            // DisplayText from the field is stored as shown. An empty field saves an empty URL
            // rather than deleting the record.
            select.URL = url;

            BLL.NfeWebServiceBLL.save(select);
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            this.saveForm();
        }

        /// <summary>
        /// Saves the URLs of the selected type. The permission check sits inside the try, so any
        /// exception it raises shows in bStatus and stops the writes after it. Each saveURL is its
        /// own save, so a failure partway leaves the earlier URLs stored. The success message
        /// appears only after every call for the type has returned.
        /// </summary>
        private void saveForm()
        {
            try
            {
                // Save needs the "Gravar" permission, separate from the access check made when the
                // window opened.
                BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.NFe_WebServices, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

                // The same null fallback as the constructor, repeated for each type test.
                if ((this.cbTipo.SelectedItem as Util.CustomClasses.ItemCombobox ?? new Util.CustomClasses.ItemCombobox()).Value.Equals(Entity.NFe_WebService.TIPO.NFE.ToString()))
                {
                    this.saveURL(this.txtServicoConsulta.DisplayText, selectedObject.NFe_Ambiente, Entity.NFe_WebService.Servico_ID.Consulta);
                    this.saveURL(this.txtServicoInutilizacao.DisplayText, selectedObject.NFe_Ambiente, Entity.NFe_WebService.Servico_ID.Inutilizacao);
                    this.saveURL(this.txtServicoAutorizacao.DisplayText, selectedObject.NFe_Ambiente, Entity.NFe_WebService.Servico_ID.Autorizacao);
                    this.saveURL(this.txtServicoRetornoAutorizacao.DisplayText, selectedObject.NFe_Ambiente, Entity.NFe_WebService.Servico_ID.RetAutorizacao);
                    this.saveURL(this.txtServicoStatusServico.DisplayText, selectedObject.NFe_Ambiente, Entity.NFe_WebService.Servico_ID.StatusServico);
                    this.saveURL(this.txtServicoRecepcaoEvento.DisplayText, selectedObject.NFe_Ambiente, Entity.NFe_WebService.Servico_ID.RecepcaoEvento);
                    // This may hold the default that fillForm put in the field when no URL was
                    // stored, and that default is then saved as a new record.
                    this.saveURL(this.txtServicoRecepcaoEventoNacional.DisplayText, selectedObject.NFe_Ambiente, Entity.NFe_WebService.Servico_ID.RecepcaoEventoNacional);
                    this.saveURL(this.txtServicoConsultaDestinados.DisplayText, selectedObject.NFe_Ambiente, Entity.NFe_WebService.Servico_ID.Destinados);
                    this.saveURL(this.txtServicoDownloadNFe.DisplayText, selectedObject.NFe_Ambiente, Entity.NFe_WebService.Servico_ID.DownloadNFe);
                    this.saveURL(this.txtServicoConsultarGtin.DisplayText, selectedObject.NFe_Ambiente, Entity.NFe_WebService.Servico_ID.ConsultarGtin);
                }
                else if ((this.cbTipo.SelectedItem as Util.CustomClasses.ItemCombobox ?? new Util.CustomClasses.ItemCombobox()).Value.Equals(Entity.NFe_WebService.TIPO.MDFE.ToString()))
                {
                    this.saveURL(this.txtServicoConsulta.DisplayText, selectedObject.MDFe_Ambiente, Entity.NFe_WebService.Servico_ID.ConsultaMDFE);
                    this.saveURL(this.txtServicoInutilizacao.DisplayText, selectedObject.MDFe_Ambiente, Entity.NFe_WebService.Servico_ID.InutilizacaoMDFE);
                    this.saveURL(this.txtServicoAutorizacao.DisplayText, selectedObject.MDFe_Ambiente, Entity.NFe_WebService.Servico_ID.AutorizacaoMDFE);
                    this.saveURL(this.txtServicoRetornoAutorizacao.DisplayText, selectedObject.MDFe_Ambiente, Entity.NFe_WebService.Servico_ID.RetAutorizacaoMDFE);
                    this.saveURL(this.txtServicoStatusServico.DisplayText, selectedObject.MDFe_Ambiente, Entity.NFe_WebService.Servico_ID.StatusServicoMDFE);
                    this.saveURL(this.txtServicoRecepcaoEvento.DisplayText, selectedObject.MDFe_Ambiente, Entity.NFe_WebService.Servico_ID.RecepcaoEventoMDFE);
                    this.saveURL(this.txtServicoConsultaDestinados.DisplayText, selectedObject.MDFe_Ambiente, Entity.NFe_WebService.Servico_ID.DestinadosMDFE);
                    this.saveURL(this.txtServicoDownloadNFe.DisplayText, selectedObject.MDFe_Ambiente, Entity.NFe_WebService.Servico_ID.DownloadMDFE);
                    this.saveURL(this.txtServicoConsultaNaoEnc.DisplayText, selectedObject.MDFe_Ambiente, Entity.NFe_WebService.Servico_ID.ConsultaNaoEncerradoMDFE);
                    this.saveURL(this.txtServicoUrlQRcode.DisplayText, selectedObject.MDFe_Ambiente, Entity.NFe_WebService.Servico_ID.QRCodeMdfe);
                }
                else if ((this.cbTipo.SelectedItem as Util.CustomClasses.ItemCombobox ?? new Util.CustomClasses.ItemCombobox()).Value.Equals(Entity.NFe_WebService.TIPO.NFCE.ToString()))
                {
                    this.saveURL(this.txtServicoConsulta.DisplayText, selectedObject.NFCe_Ambiente, Entity.NFe_WebService.Servico_ID.ConsultaNFCe);
                    this.saveURL(this.txtServicoInutilizacao.DisplayText, selectedObject.NFCe_Ambiente, Entity.NFe_WebService.Servico_ID.InutilizacaoNFCe);
                    this.saveURL(this.txtServicoAutorizacao.DisplayText, selectedObject.NFCe_Ambiente, Entity.NFe_WebService.Servico_ID.AutorizacaoNFCe);
                    this.saveURL(this.txtServicoRetornoAutorizacao.DisplayText, selectedObject.NFCe_Ambiente, Entity.NFe_WebService.Servico_ID.RetAutorizacaoNFCe);
                    this.saveURL(this.txtServicoStatusServico.DisplayText, selectedObject.NFCe_Ambiente, Entity.NFe_WebService.Servico_ID.StatusServicoNFCe);
                    this.saveURL(this.txtServicoRecepcaoEvento.DisplayText, selectedObject.NFCe_Ambiente, Entity.NFe_WebService.Servico_ID.RecepcaoEventoNFCe);
                    this.saveURL(this.txtServicoConsultaDestinados.DisplayText, selectedObject.NFCe_Ambiente, Entity.NFe_WebService.Servico_ID.DestinadosNFCe);
                    this.saveURL(this.txtServicoDownloadNFe.DisplayText, selectedObject.NFCe_Ambiente, Entity.NFe_WebService.Servico_ID.DownloadNFCe);
                    this.saveURL(this.txtServicoUrlQRcode.DisplayText, selectedObject.NFCe_Ambiente, Entity.NFe_WebService.Servico_ID.QRcodeURL);
                    this.saveURL(this.txtServicoChaveUrl.DisplayText, selectedObject.NFCe_Ambiente, Entity.NFe_WebService.Servico_ID.ChaveURL);
                }
                else if (this.cbTipo.getStringValue().Equals(Entity.NFe_WebService.TIPO.NFSE.ToString()))
                {
                    // Recomputed the same way as in fillForm so that the record written is the one
                    // the form showed.
                    int ambiente = Entity.Login.get.DebugMode ? Entity.Movimento_NFe.AMBIENTE.HOMOLOGACAO.toInt() : Entity.Movimento_NFe.AMBIENTE.PRODUCAO.toInt();
                    // Only the authorization URL exists for NFSe, and saveURL sends it through the
                    // city-level lookup.
                    this.saveURL(this.txtServicoAutorizacao.DisplayText, ambiente, Entity.NFe_WebService.Servico_ID.AutorizacaoNFSE);
                }
                else if (this.cbTipo.getStringValue().Equals(Entity.NFe_WebService.TIPO.CTe.ToString()))
                {
                    // CTe saves its six URLs under the branch's NFe environment, matching what
                    // fillForm loaded. Their order here differs from the field order but not from
                    // the records written.
                    this.saveURL(this.txtServicoInutilizacao.DisplayText, selectedObject.NFe_Ambiente, Entity.NFe_WebService.Servico_ID.CTeInutilizacao);
                    this.saveURL(this.txtServicoConsulta.DisplayText, selectedObject.NFe_Ambiente, Entity.NFe_WebService.Servico_ID.CTeConsulta);
                    this.saveURL(this.txtServicoStatusServico.DisplayText, selectedObject.NFe_Ambiente, Entity.NFe_WebService.Servico_ID.CTeStatusServico);
                    this.saveURL(this.txtServicoRecepcaoEvento.DisplayText, selectedObject.NFe_Ambiente, Entity.NFe_WebService.Servico_ID.CTeRecepcaoEvento);
                    this.saveURL(this.txtServicoAutorizacao.DisplayText, selectedObject.NFe_Ambiente, Entity.NFe_WebService.Servico_ID.CTeAutorizacao);
                    this.saveURL(this.txtServicoRetornoAutorizacao.DisplayText, selectedObject.NFe_Ambiente, Entity.NFe_WebService.Servico_ID.CTeRetornoAutorizacao);
                }

                // Reached only when every saveURL call for the type returned without an exception.
                bStatus.Content = "Salvo com sucesso";
            }
            catch (Exception ex)
            {
                // Any exception, from the permission check or from a save, is shown in the status
                // bar instead of escaping the handler.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Reloads the whole form for the new type, so unsaved edits in the fields are discarded
        /// without warning.
        /// </summary>
        private void cbTipo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.fillForm((this.cbTipo.SelectedItem as Util.CustomClasses.ItemCombobox ?? new Util.CustomClasses.ItemCombobox()).Value);
        }

        /// <summary>
        /// Keyboard shortcuts on key release: F2 runs the same save as the button, Escape closes
        /// the window.
        /// </summary>
        private void ThemedWindow_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2)) this.saveForm();
            else if (e.Key.Equals(Key.Escape)) this.Close();
        }
    }
}
