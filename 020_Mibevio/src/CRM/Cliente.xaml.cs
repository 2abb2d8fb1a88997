/*
 * Handles the customer form's record lifecycle: resetting to a blank record, copying every control
 * into `selectedObject`, validating and saving, generating codes and showing the credit limit.
 * `saveForm` fills `selectedObject` from the controls, then calls `validForm`, then
 * `Cli_ForBLL.saveWithValidPermissionTransaction`. If validation or any step fails,
 * `selectedObject.Ide` is restored from `ideClienteBackup`. `clearForm` replaces `selectedObject`
 * with a new `Cli_For` before anything reads it, then rebuilds the lists and grids and recomputes
 * the limit labels. Bridge mode (`Login.get.ModoBridge`) skips server work: debit totals, the code
 * requirement, code generation and the history tab.
 */
using BLL;
using DAL;
using DevExpress.XtraReports.UI;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Util;
using Util.CustomClasses;
using System.Data;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using Entity.Properties;
using Entity.Enumerators;
using static Entity.Cli_For;
using Util.Extensions;
using Entity.Enumerators.SpedEnumerators;
using Util.Enumerators;
using Entity.Enumerators.CommonEnumerators;
using static Entity.Enumerators.DfeEnumerators;
using ApiImendes;
namespace MibeVio.CRM
{
    /// <summary>
    /// Lógica interna para ClienteUI.xam
    /// </summary>
    public partial class ClienteUI
    {
        /// <summary>
        /// Shows total, used and available credit as "n2" text. Total comes from `vlTotal` or the
        /// stored limit, and used comes from the server's debit total. Example: limit 1000 and
        /// debit 250 give "1,000.00", "250.00" and "750.00" under an en-US culture.
        /// `setAlteracaoLimite` runs only after all three labels are set.
        /// </summary>
        void fillLimite(decimal? vlTotal = null)
        {
            decimal totalCred = 0;
            decimal totalDeb = 0;
            decimal disp = 0;

            // The stored limit is used only when no value is passed. Passing 0 shows 0.00 even if
            // `selectedObject.Limite_Credito` is larger.
            totalCred = vlTotal == null ? selectedObject.Limite_Credito : vlTotal.Value;

            // In bridge mode no server query runs, so used and available both stay 0.00 even when
            // the total is positive.
            if (!Login.get.ModoBridge)
            {
                totalDeb = Financeiro_ContaBLL.getTotalDebitoServer(selectedObject, "");
                disp = totalCred - totalDeb;
            }


            this.lblLimiteTotal.Content = totalCred.ToString("n2");
            this.lblLimiteUsado.Content = totalDeb.ToString("n2");
            this.lblLimiteDisponivel.Content = disp.ToString("n2");
            this.setAlteracaoLimite();

        }

        /// <summary>
        /// Only acts in one direction. In bridge mode it disables the history tab, shows the
        /// load-limit button and sets a status message. Outside bridge mode it enables the tab but
        /// neither hides the button nor clears the status.
        /// </summary>
        void habilitaTabHistory()
        {
            tabItemHistory.IsEnabled = !Login.get.ModoBridge;
            if (Login.get.ModoBridge)
            {
                btnLoadLimiteCredito.Visibility = System.Windows.Visibility.Visible;
                bStatus.Content = "Histórico do cliente desabilitado no modo bridge";
            }
        }
        /// <summary>
        /// Resets the form for a new customer. `selectedObject` is replaced first, so the default
        /// limit from `configTela.getLimiteCredito` and the later `fillLimite()` call both read the
        /// new object, not the previous customer.
        /// </summary>
        void clearForm()
        {
            selectedObject = new Cli_For();
            txtCodigo.EditValue = string.Empty;
            // The code box stays editable unless the configuration blocks the code generator.
            // `newCodigo_Click` checks the same two conditions.
            txtCodigo.IsEnabled = !configTela.BloquearGeradorCodigo;
            txtIde.EditValue = string.Empty;
            txtNome.EditValue = string.Empty;
            txtFantasia.EditValue = string.Empty;
            cbTipo.SelectedIndex = 0;
            txtEndereco.EditValue = string.Empty;
            txtNum.EditValue = string.Empty;
            txtComplemento.EditValue = string.Empty;
            cbBairro.EditValue = string.Empty;
            txtReferencia.EditValue = string.Empty;
            txtCidade.EditValue = string.Empty;
            txtUF.EditValue = string.Empty;
            txtCep.EditValue = string.Empty;
            cbeFisicaJuridica.selectIndexFromStringValue(configTela.PadraoFisicaJuridica);
            fillCbFisica();
            txtCNPJ.EditValue = string.Empty;
            txtInscricao.EditValue = string.Empty;
            txtRgOrgaoExpeditor.EditValue = string.Empty;
            txtRgUfExpeditor.EditValue = string.Empty;
            txtRgEmissao.EditValue = string.Empty;
            cbTipo_IE.SelectedIndex = 0;
            txtObs.EditValue = string.Empty;
            txtFone1.EditValue = string.Empty;
            txtFone2.EditValue = string.Empty;
            txtFax.EditValue = string.Empty;
            txtEmail.EditValue = string.Empty;
            txtEmailNFe.EditValue = string.Empty;
            txtContato.EditValue = string.Empty;
            txtNascimento.EditValue = string.Empty;
            chkInativo.IsChecked = false;
            chkBloqueado.IsChecked = false;
            chkNao_Mala_Direta.IsChecked = false;
            chkSolicitaContatoSaida.IsChecked = configTela.SolicitaContatoSaida;
            txtVeiculo.EditValue = string.Empty;
            lblVeiculo__Nome.Label = string.Empty;
            txtDTLembrete.EditValue = DBNull.Value;
            txtDiaBase.EditValue = string.Empty;
            // Only the text box gets the configured default here; `selectedObject.Limite_Credito`
            // receives it when `saveForm` reads the box.
            txtLimiteCredito.EditValue = configTela.getLimiteCredito(selectedObject);
            txtDesc_Percentual.EditValue = 0.00m;
            txtAcrescimoPercentual.EditValue = 0.00m;
            txtComissaoCliente.EditValue = 0.00m;
            txtFiliacaoPaiCliente.EditValue = string.Empty;
            txtFiliacaoMaeCliente.EditValue = string.Empty;
            txtFreteValor.EditValue = 0m;
            txtFretePercentual.EditValue = 0m;
            this.cbPorConta.SelectedIndex = 0;
            this.fillFreteConta();

            txtObsFinanceiro.EditValue = string.Empty;
            txtIdMercos.EditValue = string.Empty;
            txtOsIdentificador1.EditValue = string.Empty;
            cbeSexo.SelectedIndex = Util.Enumerators.Sexo.Indefinido.toInt();
            txtProfissao.EditValue = string.Empty;
            txtEmpresaTrabalho.EditValue = string.Empty;
            txtCargo.EditValue = string.Empty;
            txtAdmissao.EditValue = null;
            cbSituacaoEstadoCivil.selectIndexFromIntValue(TipoSituacaoEstadoCivil.naoInformado.toInt());
            cbRegimeComunhao.selectIndexFromIntValue(TipoRegimeComunhao.naoInformado.toInt());
            txtNumeroDependentes.EditValue = string.Empty;
            cbRaca.selectIndexFromIntValue(TipoRaca.naoInformado.toInt());
            cbGrauInstrucao.selectIndexFromIntValue(TipoGrauInstrucao.naoInformado.toInt());
            txtCnhNumero.EditValue = string.Empty;
            txtCnhOrgaoExpeditor.EditValue = string.Empty;
            txtCnhEmissao.EditValue = string.Empty;
            txtCnhValidade.EditValue = string.Empty;
            txtCnhCategoria.EditValue = string.Empty;
            txtCtpsNumero.EditValue = string.Empty;
            txtCtpsSerie.EditValue = string.Empty;
            txtCtpsUf.EditValue = string.Empty;

            txtOsIdentificador2.EditValue = string.Empty;
            txtOsIdentificador3.EditValue = string.Empty;
            txtOsIdentificador4.EditValue = string.Empty;
            txtOsIdentificador5.EditValue = string.Empty;
            txtOsIdentificador6.EditValue = string.Empty;
            txtOsIdentificador7.EditValue = string.Empty;
            txtOsIdentificador8.EditValue = string.Empty;
            txtOsIdentificador9.EditValue = string.Empty;
            txtOsIdentificador10.EditValue = string.Empty;
            txtFuncaoCodigo.EditValue = string.Empty;
            cbTipoParentesco.selectIndexFromIntValue(TipoParentesco.Indefinido.toInt());
            cbxRegimeTributario.selectIndexFromIntValue(RegimeTributarioEnumerator.SimplesNacional.toInt());

            txtPercAproveitamentoCreditoIcms.EditValue = 0m;
            txtSuframa.EditValue = string.Empty;
            // `saveForm` assigns this same list to `selectedObject.Grupos`, so whatever the grid
            // adds to `selGruposAdd` is what gets saved.
            selGruposAdd = new List<Cli_For_Grupo_Mala_Direta>();
            cbGrupo.SelectedIndex = 0;
            gridGrupos.ItemsSource = selGruposAdd;
            gridGrupos.RefreshData();
            this.clearReceituario();
            this.clearGridReceituario();
            this.selContatos = new List<Cli_For_Contato>();
            this.contatoSelecionado = Guid.Empty;
            this.clearContato();
            // The grid receives a filtered copy holding only contacts with `Status` >= 0. Entries
            // with a negative status stay in `selContatos` and are still handed to the record on
            // save. After `selContatos` changes, the grid shows the change only when its source is
            // reassigned.
            this.gridContatos.ItemsSource = this.selContatos.Where(i => i.Status >= 0).ToList();
            this.gridContatos.RefreshData();
            this.selEnderecos = new List<EnderecoPessoa>();
            this.refreshListEnderecos();
            txtNomeContador.EditValue = string.Empty;
            txtEmailContador.EditValue = string.Empty;
            txtPais.EditValue = string.Empty;
            txtPassaporte.EditValue = string.Empty;
            txtInscricaoEstadualPf.EditValue = string.Empty;
            txtInscricaoMunicipal.EditValue = string.Empty;
            // These dates are display text only. `saveForm` never reads them; it sets
            // `DataAlteracao` to `DateTime.Now` itself.
            txtDataCadastro.EditValue = DateTime.Now.ToShortDateString();
            txtDataAlteracao.EditValue = DateTime.Now.ToShortDateString();
            txtCadastradoPor.EditValue = string.Empty;
            txtAlteradoPor.EditValue = string.Empty;
            // Index -1 leaves no price table selected. `saveForm` then stores a new `TabelaPreco`
            // instead of null.
            cbxTabela.SelectedIndex = -1;
            cbSituacaoSpc.selectIndexFromIntValue(Cli_For.SITUACAO_SPC.sem_restricao.toInt());
            txtCodigoConsulta.EditValue = string.Empty;
            txtDataConsultaSpc.EditValue = string.Empty;
            txtDataValidadeConsultaSpc.EditValue = string.Empty;
            txtSalario.EditValue = string.Empty;
            imgCliente.EditValue = null;


            bStatus.Content = string.Empty;
            txtCodigo.Focus();

            this.cbTipoMovimento.SelectedIndex = 0;
            this.cbTipoMovimentoProduto.SelectedIndex = 0;

            // Clearing the history grids keeps the previous customer's movements, cheques, cards
            // and installments from showing on the blank record.
            gcMovimento.ItemsSource = null;
            gcMovimentoProduto.ItemsSource = null;
            gcCheque.ItemsSource = null;
            gcCartao.ItemsSource = null;
            gcParcelamento.ItemsSource = null;

            tabHistory.SelectedIndex = 0;
            tabMovimentar.SelectedIndex = 0;

            fillVendedorObrigatorio();
            // Called with no argument, so the labels reflect the new object's `Limite_Credito`,
            // not the default just placed in `txtLimiteCredito`.
            fillLimite();
            fillCidadeEUfPadrao();
            txtClienteComissionadoPadrao.Pessoa = new Cli_For();

            txtSenhaVenda.Password = string.Empty;
            // New customers start with every payment method selected. `saveForm` stores the
            // selected Guid values as a comma-separated string.
            this.cbFormasPagamento.SelectAllItems();

        }
        /// <summary>
        /// Checks run in order and the first failure returns false. Each failure restores
        /// `selectedObject.Ide` from `ideClienteBackup`, because `saveForm` may already have
        /// generated a new Ide. It also shows the reason and focuses the offending field. The code
        /// check is skipped in bridge mode. The name check reads `txtNome` directly, not
        /// `cliente.Nome`.
        /// </summary>
        bool validForm(Cli_For cliente)
        {

            if (!Login.get.ModoBridge && cliente.Codigo.isZero())
            {
                selectedObject.Ide = ideClienteBackup;
                bStatus.Content = "Código é obrigatório.";
                txtCodigo.Focus();
                return false;
            }
            else if (txtNome.getStringValue().isEmpty())
            {
                selectedObject.Ide = ideClienteBackup;
                bStatus.Content = "O campo nome é obrigatório.";
                txtNome.Focus();
                return false;
            }
            else if (!configTela.PermiteCnpjRepetido == true)
            {
                try
                {
                    Cli_ForBLL.validCpfCnpjRepetidoAndValido(cliente, configTela.PermiteCnpjRepetido);
                    return true;
                }
                catch (Exception ex)
                {
                    selectedObject.Ide = ideClienteBackup;
                    bStatus.Content = ex.getExceptionMessage();
                    txtCNPJ.Focus();
                    return false;

                }
            }

            return true;

        }
        /// <summary>
        /// Copies every control into `selectedObject`, then validates and saves. `close` and
        /// `addExterno` decide what happens to the window afterwards.
        /// </summary>
        void saveForm(bool close)
        {
            // Focus moves to the save button before any control is read, so the editor that had
            // focus gives it up first.
            biSalvar.Focus();
            ideClienteBackup = selectedObject.Ide; //caso dê erro, guarda esse parametro para nao criar um novo cliente no preenchimento, ou seja, voltar com o antigo.
            try
            {
                // Existing customers keep their Ide; a new record gets a fresh Guid here.
                // Everything keyed by `selectedObject.Ide` below depends on this running first.
                selectedObject.Ide = selectedObject.Ide.genGuidIfEmpty();
                // A blank code box takes the next code from `Cli_ForBLL.nextCodigo`, even in
                // bridge mode; otherwise the typed number is used. Example: "123" stores 123.
                selectedObject.Codigo = txtCodigo.getStringValue().isEmpty() ? Cli_ForBLL.nextCodigo() : txtCodigo.getLongValue();
                selectedObject.Nome = txtNome.getStringValue();
                // clearForm and fillForm always leave one of cbTipo's items selected.
                selectedObject.Tipo = (cbTipo.SelectedItem as ItemCombobox ?? new ItemCombobox()).Value.ToString();
                selectedObject.Fantasia = txtFantasia.getStringValue();
                selectedObject.Endereco = txtEndereco.getStringValue();
                selectedObject.Numero = txtNum.getStringValue();
                selectedObject.Complemento = txtComplemento.getStringValue();
                selectedObject.Bairro = this.cbBairro.EditText;
                selectedObject.PontoReferencia = txtReferencia.getStringValue();
                selectedObject.Cidades = selCidade;
                selectedObject.Cidade = txtCidade.getStringValue();
                selectedObject.UF = txtUF.getStringValue();
                selectedObject.CEP = txtCep.getStringValue();
                selectedObject.FisicaJuridica = (cbeFisicaJuridica.SelectedItem as ItemCombobox ?? new ItemCombobox()).Value.ToString();
                selectedObject.CNPJ = txtCNPJ.getStringValue();
                selectedObject.Inscricao = txtInscricao.getStringValue();
                selectedObject.RgOrgaoExpeditor = txtRgOrgaoExpeditor.getStringValue();
                selectedObject.RgUfExpeditor = txtRgUfExpeditor.getStringValue();
                selectedObject.RgEmissao = txtRgEmissao.getDateTimeValue();
                selectedObject.Tipo_IE = (cbTipo_IE.SelectedItem as ItemCombobox ?? new ItemCombobox()).Value.ToString();
                selectedObject.Obs = txtObs.getStringValue();
                selectedObject.Fone1 = txtFone1.getStringValue();
                selectedObject.Fone2 = txtFone2.getStringValue();
                selectedObject.Fax = txtFax.getStringValue();
                selectedObject.Email = txtEmail.getStringValue();
                selectedObject.EmailNFe = txtEmailNFe.getStringValue();
                selectedObject.Contato = txtContato.getStringValue();
                selectedObject.Nascimento = txtNascimento.getDateTimeValue();
                selectedObject.DataLembrete = txtDTLembrete.getDateTimeValue();
                // `IsChecked.Value` throws `InvalidOperationException` if a checkbox is left
                // indeterminate (null). The catch below turns that into a status message.
                selectedObject.Inativo = chkInativo.IsChecked.Value;
                selectedObject.Bloqueado = chkBloqueado.IsChecked.Value;
                selectedObject.Nao_Mala_Direta = chkNao_Mala_Direta.IsChecked.Value;
                selectedObject.SolicitaContatoSaida = chkSolicitaContatoSaida.IsChecked.Value;
                selectedObject.DataAlteracao = DateTime.Now;
                selectedObject.Grupos = selGruposAdd;
                selectedObject.NomeContador = txtNomeContador.getStringValue();
                selectedObject.EmailContador = txtEmailContador.getStringValue();
                selectedObject.Tabela_Obrigatoria = cbxTabela.SelectedItem as TabelaPreco ?? new TabelaPreco();
                selectedObject.Dia_Base = txtDiaBase.getIntValue();
                selectedObject.Limite_Credito = txtLimiteCredito.getDecimalValue();
                selectedObject.Desc_Percentual = txtDesc_Percentual.getDecimalValue();
                selectedObject.AcrescimoPercentual = txtAcrescimoPercentual.getDecimalValue();
                selectedObject.Comissao = txtComissaoCliente.getDecimalValue();
                selectedObject.FiliacaoPai = txtFiliacaoPaiCliente.DisplayText;
                selectedObject.FiliacaoMae = txtFiliacaoMaeCliente.DisplayText;
                selectedObject.OsIdentificador1 = txtOsIdentificador1.DisplayText;
                selectedObject.Contatos = selContatos;
                selectedObject.Enderecos = selEnderecos;
                selectedObject.Pais = selPais;
                selectedObject.Frete_Conta = this.cbPorConta.getIntValue(false);
                selectedObject.Veiculo = selVeiculo;
                selectedObject.Passaporte = txtPassaporte.getStringValue();
                selectedObject.InscricaoEstadualPf = txtInscricaoEstadualPf.DisplayText;
                selectedObject.InscricaoMunicipal = txtInscricaoMunicipal.DisplayText;
                selectedObject.Frete_Valor = txtFreteValor.getDecimalValue();
                selectedObject.Frete_Perc = txtFretePercentual.getDecimalValue();
                selectedObject.SituacaoSpc = cbSituacaoSpc.getIntValue(false);
                selectedObject.CodigoConsultaSpc = txtCodigoConsulta.getStringValue();
                // `.Date` drops the time part, so only the day of the SPC consultation and its
                // validity is stored.
                selectedObject.DataConsultaSpc = txtDataConsultaSpc.getDateTimeValue().Date;
                selectedObject.DataValidadeConsultaSpc = txtDataValidadeConsultaSpc.getDateTimeValue().Date;
                selectedObject.Salario = txtSalario.getDecimalValue();
                selectedObject.ObsFinanceiro = txtObsFinanceiro.DisplayText;
                selectedObject.IdMercos = txtIdMercos.DisplayText.toInt();
                // The photo bytes come straight from the image editor's value.
                selectedObject.Foto.Imagem = imgCliente.EditValue.toByteArray();
                selectedObject.Sexo = cbeSexo.getIntValue(false);
                selectedObject.Profissao = txtProfissao.DisplayText;
                selectedObject.EmpresaTrabalho = txtEmpresaTrabalho.DisplayText;
                selectedObject.Cargo = txtCargo.DisplayText;
                selectedObject.Admissao = txtAdmissao.getDateTimeValue();
                // The photo is tied to this customer through the Pessoa table type and the
                // customer's Ide. This is why it must follow the Ide generation above.
                selectedObject.Foto.Tabela = TipoTabela.Pessoa.toInt();
                selectedObject.Foto.Tabela__Ide = selectedObject.Ide;
                selectedObject.SituacaoEstadoCivil = this.cbSituacaoEstadoCivil.getIntValue(false);
                selectedObject.RegimeComunhao = this.cbRegimeComunhao.getIntValue(false);
                selectedObject.NumeroDependentes = txtNumeroDependentes.getIntValue();
                selectedObject.Raca = this.cbRaca.getIntValue(false);
                selectedObject.GrauInstrucao = this.cbGrauInstrucao.getIntValue(false);
                selectedObject.CnhNumero = txtCnhNumero.getStringValue();
                selectedObject.CnhOrgaoExpeditor = txtCnhOrgaoExpeditor.getStringValue();
                selectedObject.CnhEmissao = txtCnhEmissao.getDateTimeValue();
                selectedObject.CnhValidade = txtCnhValidade.getDateTimeValue();
                selectedObject.CnhCategoria = txtCnhCategoria.getStringValue();
                selectedObject.CtpsSerie = txtCtpsSerie.getStringValue();
                selectedObject.CtpsNumero = txtCtpsNumero.getStringValue();
                selectedObject.CtpsUf = txtCtpsUf.getStringValue();
                selectedObject.TipoRegimeTributario = this.cbxRegimeTributario.getIntValue(false);
                selectedObject.PercAproveitamentoCreditoIcms = txtPercAproveitamentoCreditoIcms.getDecimalValue();
                selectedObject.OsIdentificador2 = txtOsIdentificador2.getStringValue();
                selectedObject.OsIdentificador3 = txtOsIdentificador3.getStringValue();
                selectedObject.OsIdentificador4 = txtOsIdentificador4.getStringValue();
                selectedObject.OsIdentificador5 = txtOsIdentificador5.getStringValue();
                selectedObject.OsIdentificador6 = txtOsIdentificador6.getStringValue();
                selectedObject.OsIdentificador7 = txtOsIdentificador7.getStringValue();
                selectedObject.OsIdentificador8 = txtOsIdentificador8.getStringValue();
                selectedObject.OsIdentificador9 = txtOsIdentificador9.getStringValue();
                selectedObject.OsIdentificador10 = txtOsIdentificador10.getStringValue();
                selectedObject.ClienteForSyncIntVirgula = this.cbListFilialCydaro.getSelectedFromListInt(true);
                selectedObject.ClienteComissionadoPadrao__Ide = txtClienteComissionadoPadrao.Pessoa.Ide;
                selectedObject.SenhaVenda = this.txtSenhaVenda.Password;
                selectedObject.Suframa = this.txtSuframa.getStringValue();
                // Example: two selected methods are stored as "guid1,guid2".
                selectedObject.FormasPagamento = string.Join(",", this.cbFormasPagamento.getSelectedGuidValues(CommonEnumerators.ReturnAllSelectEnumerator.Yes));


                // Validation runs only after all fields are copied. If it fails, `selectedObject`
                // still holds the form's values and only its Ide is reverted.
                if (this.validForm(selectedObject))
                {
                    Cli_ForBLL.saveWithValidPermissionTransaction(selectedObject, tipoValidacao: Cli_For.VALIDACAO_CADASTRO_CLIENTE.ModuloVendasPos);
                    // After a successful save the code box is locked and shows the code actually
                    // stored, including one just taken from `nextCodigo`.
                    txtCodigo.IsEnabled = false;
                    txtCodigo.EditValue = selectedObject.Codigo;
                    bStatus.Content = "Gravado com sucesso!";
                    // External add with close sets `DialogResult` to true. External add without
                    // close only sets `confirmOnClose`. A normal close calls `Close()`. Otherwise
                    // the window stays open for further edits.
                    if (addExterno && close)
                    {
                        this.DialogResult = true;
                    }
                    else if (addExterno == true && close == false)
                    {
                        this.confirmOnClose = true;
                    }
                    else if (close == true)
                    {
                        this.Close();
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // Any exception from reading the controls, generating the code or saving lands
                // here. It reverts only the Ide, so a retry reuses the old identifier while the
                // typed values stay on screen.
                selectedObject.Ide = ideClienteBackup;
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Does nothing once the code box is disabled, for example after a save, or when the
        /// configuration blocks the generator. In bridge mode it clears the code and explains why,
        /// since no server code can be fetched. Focus moves to the name field in both cases.
        /// </summary>
        private void newCodigo_Click(object sender, RoutedEventArgs e)
        {
            if (txtCodigo.IsEnabled && !configTela.BloquearGeradorCodigo)
            {
                if (!Login.get.ModoBridge)
                    txtCodigo.EditValue = Cli_ForBLL.nextCodigo().ToString();
                else
                {
                    txtCodigo.EditValue = string.Empty;
                    bStatus.Content = "Código não gerado enquanto em modo bridge";
                }
                txtNome.Focus();
            }
        }
    }
}
