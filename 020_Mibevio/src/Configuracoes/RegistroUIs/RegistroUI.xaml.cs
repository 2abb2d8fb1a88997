/*
 * A registration window for the current branch that stays open until its data is saved or, while
 * the deadline has not passed, the user postpones. The constructor shows how many days are left
 * and pre-fills the form from the logged-in branch. "Carregar seriais" downloads branch data from
 * the web into serialViewModel and copies it into the form. "Registrar" validates the form, loads
 * the branch by code, overwrites it with the form values, saves it and inserts the registration.
 * If serial data was downloaded, it also saves the back-office data, and only then lets the window
 * close.
 */
using BLL;
using DAL;
using Entity;
using Entity.Enumerators;
using Entity.Models.View.BackOfficeViewModels;
using System;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using System.ComponentModel;
using Util.Extensions;
using static Entity.Extensions;
using Util.CustomClasses;
using Util.Exceptions;

namespace MibeVio.Configuracoes.RegistroUIs{
	public partial class RegistroUI : ThemedWindow {
		/// <summary>
		/// The Closing handler cancels every close while this is true. Only a successful
		/// registration and the "later" button set it to false before calling Close.
		/// </summary>
		private bool preventClose = true;
		/// <summary>
		/// Set only by the serial download. Null means nothing was downloaded, so registration
		/// skips the back-office save.
		/// </summary>
		private DownloadSerialViewModel serialViewModel = null;

		public RegistroUI(int dias) {
			InitializeComponent();
            // Zero or more shows a countdown. Exactly -1 means the deadline has passed and hides
            // the postpone button, so registering is then the only way out. Values below -1 change
            // neither the message nor the button.
            if(dias > -1)
                lblMensagem.Text = "faltam " + dias.ToString() + " dia(s) para bloquear";
            else if(dias == -1) {
                lblMensagem.Text = "Prazo limite encerrado";
                btnMaisTarde.Visibility = Visibility.Hidden;
            }
			fillForm(Login.get.Filial);
		}

		private void fillForm(Filial o) {
			// A code above zero counts as an existing branch: its fields are shown and the code is
			// locked. Otherwise the form is left blank and the code stays editable.
			if(o.Codigo > 0) {
				txtCodigo.Text = o.Codigo.ToString();
				txtFantasia.Text = o.Fantasia;
				txtRazao.Text = o.Razao;
				txtEndereco.Text = o.Endereco;
				txtNum.Text = o.Num;
				txtComp.Text = o.Comp;
				txtBairro.Text = o.Bairro;
				txtCidade.Text = o.Cidade;
				txtUF.Text = o.UF;
				txtCep.Text = o.CEP;
				txtCNPJ.Text = o.CNPJ;
				cbTipo_IE.selectIndexFromStringValue(o.Tipo_IE);
				txtIE.Text = o.Inscricao_Estadual;
				txtContato.Text = o.Contato;
				txtTelefone.Text = o.Telefone;
                txtCodigo.IsEnabled = false;
			}
		}

		/// <summary>
		/// Stops at the first missing field, so this order decides which message appears. The
		/// caller catches the ExceptionFP and shows it in the status bar.
		/// </summary>
		private void validForm() {
			if(string.IsNullOrEmpty(txtRazao.Text))
				throw new ExceptionFP("Razão social é obrigatório");

			if(string.IsNullOrEmpty(txtFantasia.Text))
				throw new ExceptionFP("Fantasia é obrigatório");

			// Special characters are stripped first, so a masked field holding only separators
			// counts as empty.
			if(txtCNPJ.Text.removeCaracteresEspeciais().isEmpty())
                throw new ExceptionFP("CNPJ é obrigatório");

			if(string.IsNullOrEmpty(txtEndereco.Text))
				throw new ExceptionFP("Endereço é obrigatório");

			if(string.IsNullOrEmpty(txtNum.Text))
				throw new ExceptionFP("Número de endereço é obrigatório");

			if(string.IsNullOrEmpty(txtBairro.Text))
				throw new ExceptionFP("Bairro é obrigatório");

			if(string.IsNullOrEmpty(txtCidade.Text))
				throw new ExceptionFP("Cidade é obrigatório");

			if(string.IsNullOrEmpty(txtUF.Text))
				throw new ExceptionFP("UF é obrigatório");

			if(string.IsNullOrEmpty(txtCep.Text))
				throw new ExceptionFP("CEP é obrigatório");

			if(string.IsNullOrEmpty(txtTelefone.Text))
				throw new ExceptionFP("Telefone é obrigatório");

			if(string.IsNullOrEmpty(txtContato.Text))
				throw new ExceptionFP("Contato é obrigatório");

			// Inscrição Estadual is required only for type "C". With no selection, a new
			// ItemCombobox is used instead of null.
			if(((cbTipo_IE.SelectedItem as ItemCombobox) ?? new ItemCombobox()).Value.ToString().Equals("C")) {
				if(string.IsNullOrEmpty(txtIE.Text)) throw new ExceptionFP("Inscrição Estadual é obrigatório");
			}
		}

		/// <summary>
		/// Every change clears the IE text. "C" shows the IE row and "I" or "N" hide it; any other
		/// value leaves its visibility unchanged.
		/// </summary>
		private void cbTipo_IE_SelectedIndexChanged(object sender, RoutedEventArgs e) {
			txtIE.Text = string.Empty;
            if (((cbTipo_IE.SelectedItem as ItemCombobox) ?? new ItemCombobox()).Value.Equals("C")) lliIE.Visibility = Visibility.Visible;
			else if(((cbTipo_IE.SelectedItem as ItemCombobox) ?? new ItemCombobox()).Value.Equals("I")) lliIE.Visibility = Visibility.Hidden;
			else if(((cbTipo_IE.SelectedItem as ItemCombobox) ?? new ItemCombobox()).Value.Equals("N")) lliIE.Visibility = Visibility.Hidden;
		}

		private void btnRegistrar_Click(object sender, RoutedEventArgs e) {
            try {
                App.initializeSplashScreen("Carregando informações da web...");

				validForm();

				//Verifica se já existe uma filial cadastrada
				var filial = FilialBLL.get(int.Parse(txtCodigo.Text), false);

				// Must run before insertRegistro, because it fills and saves the branch and
				// replaces Login.get.Filial, which the back-office save then receives.
				saveFilial(filial);

				KeysBLL.insertRegistro(filial);

                if (serialViewModel != null)
                    KeysBLL.saveDadosBackOfficeTransaction(serialViewModel, Login.get.Filial);


                CommonVr.hideSplashScreen();
                MessageBox.Show("Sistema liberado");
				// Cleared before Close, otherwise the Closing handler would cancel it.
				preventClose = false;
				Close();
			} catch(Exception ex) {
                CommonVr.hideSplashScreen();
                bStatus.Content = ex.getExceptionMessage();
			}
		}

		/// <summary>
		/// Copies every field onto the given branch, saves it, makes it the session branch and
		/// locks the code against further edits.
		/// </summary>
		private void saveFilial(Filial o) {
			o.Codigo = int.Parse(txtCodigo.Text);
			o.Fantasia = txtFantasia.Text;
			o.Razao = txtRazao.Text;
			o.Endereco = txtEndereco.Text;
			o.Num = txtNum.Text;
			o.Comp = txtComp.Text;
			o.Bairro = txtBairro.Text;
			o.Cidade = txtCidade.Text;
			o.UF = txtUF.Text;
			o.CEP = txtCep.Text;
			o.CNPJ = txtCNPJ.Text;
			o.Tipo_IE = ((cbTipo_IE.SelectedItem as ItemCombobox) ?? new ItemCombobox()).Value.ToString();
			o.Inscricao_Estadual = txtIE.Text;
			o.Contato = txtContato.Text;
			o.Telefone = txtTelefone.Text;

			FilialBLL.saveTransaction(o, false);
			Login.get.Filial = o;
            txtCodigo.IsEnabled = false;
		}

		private void btnMaisTarde_Click(object sender, RoutedEventArgs e) {
			preventClose = false;
			Close();
		}

		private void DXWindow_Closing(object sender, CancelEventArgs e) {
			e.Cancel = preventClose;
		}

        /// <summary>
        /// The CNPJ text is cleared because the mask changes: legal entity uses the CNPJ mask, any
        /// other choice uses the CPF mask.
        /// </summary>
        private void cbTipoPessoa_SelectedIndexChanged(object sender, RoutedEventArgs e) {
            txtCNPJ.Text = string.Empty;
            if (cbTipoPessoa.getIntValue(false).Equals(Cli_For.FISICA_JURIDICA.JURIDICA.toInt())) {
                lbCnpj.Label = "CNPJ";
                txtCNPJ.Mask = ">AA.AAA.AAA/AAAA-00";
            } else {                
                lbCnpj.Label = "CPF";
                txtCNPJ.Mask = "###.###.###-##";
            }
        }

        private void btnCarregarSeriais_Click(object sender, RoutedEventArgs e) {
            App.initializeSplashScreen("Carregando informações da web...");

            // Overwrites any earlier download, even with null. A null result leaves the form and
            // status unchanged.
            serialViewModel = KeysBLL.downloadSeriais(Login.get.copyFilial, false);
            if (serialViewModel != null) {
                fillFormByDownloadSerial(serialViewModel.Filial);
                bStatus.Content = "Informações carregadas com sucesso!";
            }
            CommonVr.hideSplashScreen();
        }

        private void fillFormByDownloadSerial(Entity.Models.View.FilialViewModels.FilialDownladSerialViewModel filial) {           
            // Index 1 when the document passes CNPJ validation, otherwise 2. It is set before the
            // document is written, so the handler that resets the field and mask does not erase
            // it.
            cbTipoPessoa.SelectedIndex = (Util.Tool.validCNPJ(filial.Cnpj) ? 1 : 2);
            // An IE text containing "isento" in any case selects type I, anything else type C. The
            // IE box then receives only its digits.
            cbTipo_IE.selectIndexFromStringValue(filial.Ie.ToLower().Contains("isento") ? Entity.Enumerators.DfeEnumerators.TipoIe.I.toStringDescription() : Entity.Enumerators.DfeEnumerators.TipoIe.C.toStringDescription());
            txtRazao.EditValue = filial.Nome;
            txtFantasia.EditValue = filial.Fantasia;
            txtCNPJ.EditValue = filial.Cnpj;
            txtIE.EditValue = filial.Ie.removeCaracteresExcetoOnlyNumero();
            txtEndereco.EditValue = filial.Endereco;
            txtNum.EditValue = filial.Numero;
            txtComp.EditValue = filial.Complemento;
            txtBairro.EditValue = filial.Bairro;
            txtCidade.EditValue = filial.Cidade;
            txtUF.EditValue = filial.Uf;
            txtCep.EditValue = filial.Cep;
            txtCNPJ.EditValue = filial.Cnpj;            
            txtTelefone.EditValue = filial.Fone1;
        }
    }
}
