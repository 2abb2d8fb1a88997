/*
 * Edits the freight and transport data of a Movimento in a modal window and, on save, writes the
 * form back into it. The constructor keeps the result of deepClone in the movimento field, fills
 * the controls through fillTranspRealizado and fillForm, and then loads the entry and exit
 * configs. User actions only change controls or the local address, receiver and vehicle fields:
 * transport-by, person type, carrier search, CEP lookup, the address, receiver and vehicle
 * pickers, and the totals buttons. saveForm is the one method that validates the form and copies
 * it into movimento, and it then either updates the freight data or recalculates item freight. The
 * public movimento, transportadoraFixada and DialogResult hold the outcome once the window closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using MibeVio.Estoque.EntradaUIs;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Bars;
using BLL;
using BLL.Configs;
using MibeVio.CRM;
using Entity;
using static Entity.Enumerators.DfeEnumerators;
using Entity.Configs;
using Util.Extensions;
using Util.CustomClasses;
using Util.Exceptions;
using MibeVio.CRM.PessoaUIs;
using MibeVio.CRM.PessoaUIs.EnderoPessoaUIs;
using BLL.BuscaCep;
using MibeVio.Outros.GourmetUIs.VeiculoUIs;
using Entity.Enumerators;
using DevExpress.Xpf.Core;
using System.Windows.Controls;

using Util;

namespace MibeVio.Comercial
{
    /// <summary>
    /// Interação lógica para SaidaUIFrete.xam
    /// </summary>
    public partial class SaidaUIFrete : ThemedWindow
    {
        #region Atributos
        
        /// <summary>
        /// Holds the Movimento being edited. The constructor replaces this initial instance with
        /// the deepClone result, and financeiroFrete can replace it again with the payment window's
        /// result, so it is only final once the dialog closes.
        /// </summary>
        public Movimento movimento = new Movimento();
        /// <summary>
        /// Ids of products marked for pickup, or null when the caller omits the argument. saveForm
        /// compares its count with the movement's products to refuse freight when every product is
        /// a pickup, and it passes the list on to calcFreteItens.
        /// </summary>
        readonly List<Guid> produtosRetirada;
        /// <summary>
        /// Set to true by fixarFrete just before saving, so that after the dialog a fixarFrete save
        /// can be told apart from a plain save. Nothing in this window sets it back to false.
        /// </summary>
        public bool transportadoraFixada = false;
        /// <summary>
        /// Passed unchanged to MovimentoBLL.calcFreteItens when saving a movement that isn't
        /// efetivado.
        /// </summary>
        public bool skipCalcImposto = false;
        /// <summary>
        /// The constructor replaces it with Entrada_ConfigBLL.get(). financeiroFrete passes it to
        /// the freight payment validation and to the payment window.
        /// </summary>
        public Entrada_Config configTela = new Entrada_Config();
        /// <summary>
        /// The delivery address, billing address and receiver are kept apart from movimento while
        /// the window is open. The pick and cancel buttons swap them and saveForm writes them back.
        /// The constructor overwrites these initial instances with the movement's values.
        /// </summary>
        EnderecoPessoa enderecoEntrega = new EnderecoPessoa();
        EnderecoPessoa enderecoCobranca = new EnderecoPessoa();
        Cli_For_Contato recebedor = new Cli_For_Contato();
        /// <summary>
        /// Last vehicle returned by the vehicle search. fillVeiculo copies only its plate, plate UF
        /// and RNTC into the form.
        /// </summary>
        Veiculo veiculo = new Veiculo();
        /// <summary>
        /// The constructor loads it from Saida_ConfigBLL when Login.get.isMibevio() is true, and
        /// otherwise takes Login.get.PDV. It decides whether picking a delivery address
        /// recalculates the freight value.
        /// </summary>
        Saida_Config configSaida = new Saida_Config();
        /// <summary>
        /// Static, so the GotFocus class handler below is registered once per process rather than
        /// once per window opened. Without it, each new window would add another handler for every
        /// TextEdit.
        /// </summary>
        private static bool selecionarTextoRegistrado = false;

        #endregion

        #region Construtores

        public SaidaUIFrete(Movimento movimento, bool showBotaoFixar = false, bool skipCalcImposto = false, bool showBotaoFinanceiroFrete = false, List<Guid> produtosRetirada = null)
        {
            // The user's theme is set on the window before InitializeComponent builds its content.
            ThemeManager.SetThemeName(this, Entity.Login.get.User.getTheme());

            InitializeComponent();

            // Clears the status bar. Every handler in this window writes exception messages there
            // instead of letting them escape.
            bStatus.Content = string.Empty;
            
            //Botão fixar
            biFixar.IsVisible = showBotaoFixar && !movimento.Efetivado;

            // The fixarFrete and payment buttons appear only when the caller asks for them and the
            // movement isn't efetivado yet. This reads the argument, not the cloned field.
            this.biFinanceiro.IsVisible = showBotaoFinanceiroFrete && !movimento.Efetivado;

            // The tool's default date becomes the null value of the exit date editor, so that
            // default stands for an empty exit date.
            txtDataSaida.NullValue = Util.Tool.getDefaultDateTime();

            this.skipCalcImposto = skipCalcImposto;

            // From here on the window works on the deepClone result. The address and receiver
            // lines below still read from the argument.
            this.movimento = movimento.deepClone<Movimento>();

            this.produtosRetirada = produtosRetirada;

            enderecoEntrega = movimento.EnderecoEntrega;

            enderecoCobranca = movimento.EnderecoCobranca;

            recebedor = movimento.Recebedor;

            // The freight-type items must be loaded before fillForm selects movimento.Frete_Tipo
            // among them.
            cbeFreteTipo.fillTipoFreteForConfig();
            
            // Runs once before fillForm, using whatever transport-by value the combo holds at this
            // point. It decides which carrier fields are enabled, and fillForm then writes their
            // values from movimento.
            fillTranspRealizado();

            fillForm();

            // Both configs are loaded after fillForm, so filling the form can't depend on them.
            // They are used later by the payment, delivery-address and freight-enabling logic.
            configTela = Entrada_ConfigBLL.get();

            configSaida = Login.get.isMibevio() ? Saida_ConfigBLL.get() : Login.get.PDV;

            //Objetivo Específico - Selecionar texto no Got Focus

            if (!selecionarTextoRegistrado)
            {
            selecionarTextoRegistrado = true;
            // RegisterClassHandler attaches this to every TextEdit in the application, in any
            // window: focusing one selects its text. SelectAll is queued with
            // Dispatcher.BeginInvoke so it runs after the current focus handling finishes, not
            // inside it.
            EventManager.RegisterClassHandler(typeof(TextEdit), UIElement.GotFocusEvent, new RoutedEventHandler((s, e) =>
            {
                TextEdit textEdit = (TextEdit)s;
                textEdit.Dispatcher.BeginInvoke(new SimpleDelegate(textEdit.SelectAll));
            }));
            }
        }

        #endregion

        #region Eventos dos campos do formulário

        #region txtTransportadora

        private void txtTransportadora_KeyUp(object sender, KeyEventArgs e)
        {
            // Pressing the Down arrow in the carrier code box opens the same search as the search
            // button.
            if (e.Key.Equals(Key.Down)) callSearchCliente();
        }

        private void txtTransportadora_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the code box reloads the carrier by the typed code and overwrites the
            // carrier identity and address fields. Plate data is also replaced when that carrier
            // has a vehicle.
            fillTransportadora(BLL.Cli_ForBLL.get(txtTransportadora.getLongValue()));
        }

        #endregion

        #region searchTransportadora

        private void searchTransportadora_Click(object sender, RoutedEventArgs e)
        {
            callSearchCliente();
        }

        #endregion

        #region callSearchCliente

        private void callSearchCliente()
        {
            // The search starts from the text in the code box and is limited to transport-type
            // partners in the exit-search context. The using block disposes it after its
            // selectedObject has been read.
            using (Cliente_SearchUI search = new Cliente_SearchUI(txtTransportadora.DisplayText, Cli_For.TIPO.TRANSPORTE, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SAIDAS, null, true))
            {
                search.ShowDialog();
                // selectedObject is passed on whether or not the user picked a row, so the fields
                // take whatever the search holds when its dialog closes.
                fillTransportadora(search.selectedObject);
            }
        }

        #endregion

        #region fillForm

        /// <summary>
        /// Preenche os campos do formulário
        /// </summary>
        private void fillForm()
        {
            // Copies movimento into the controls. Order matters here: the person type is selected
            // and fillCbeTransportadoraFisicaJuridica runs before the CNPJ and IE type are
            // written. That method clears the CNPJ text, swaps its mask and picks a default IE
            // type, so writing those values afterwards keeps the stored ones.
            cbeTransportadoPor.selectIndexFromStringValue(movimento.Transp_Por);
            txtTransportadora.EditValue = movimento.Transportadora_ID.ToString();
            txtTransportadoraNome.EditValue = movimento.Transp_Nome;
            cbeTransportadoraFisicaJuridica.selectIndexFromStringValue(movimento.Transp_Fisica_Juridica);
            fillCbeTransportadoraFisicaJuridica();
            txtTransportadoraCnpj.EditValue = movimento.Transp_CNPJ;
            cbeTransportadoraTipoInscricaoEstadual.selectIndexFromStringValue(movimento.Transp_Tipo_IE);
            txtTransportadoraInscricaoEstadual.EditValue = movimento.Transp_IE;
            txtTransportadoraLogradouro.EditValue = movimento.Transp_Endereco;
            txtTransportadoraNumero.EditValue = movimento.Transp_Numero;
            txtTransportadoraComplemento.EditValue = movimento.Transp_Complemento;
            txtTransportadoraBairro.EditValue = movimento.Transp_Bairro;
            txtTransportadoraCidade.EditValue = movimento.Transp_Cidade;
            txtTransportadoraUf.EditValue = movimento.Transp_UF;
            txtTransportadoraCep.EditValue = movimento.TransportadoraCep;

            cbeFreteTipo.selectIndexFromIntValue(movimento.Frete_Tipo);
            txtTransportadoraPesoBruto.EditValue = movimento.Peso_Bruto;
            txtTransportadoraPesoLiquido.EditValue = movimento.Peso_Liquido;
            txtTransportadoraQtde.EditValue = movimento.Transp_Qtde;
            txtTransportadoraEspecie.EditValue = movimento.Transp_Especie;
            txtTransportadoraMarca.EditValue = movimento.Transp_Marca;
            txtTransportadoraNumeracao.EditValue = movimento.Transp_Numeracao;
            txtTransportadoraPlaca.EditValue = movimento.Transp_Placa;
            txtTransportadoraPlacaUf.EditValue = movimento.Transp_Placa_UF;
            txtTransportadoraRntc.EditValue = movimento.Transp_RNTC;
            txtValorFrete.EditValue = movimento.Valor_Frete;
            txtDataSaida.EditValue = movimento.Data_Saida;

            // The plate, plate UF and RNTC boxes stay editable only where the client's own vehicle
            // leaves that value empty. For example, a client vehicle with a plate but no RNTC
            // locks the plate box and leaves RNTC open.
            txtTransportadoraPlaca.IsEnabled = movimento.Cli_For.Veiculo.Placa.isEmpty();
            txtTransportadoraPlacaUf.IsEnabled = movimento.Cli_For.Veiculo.Placa_UF.isEmpty();
            txtTransportadoraRntc.IsEnabled = movimento.Cli_For.Veiculo.RNTC.isEmpty();

            // Enables or locks the freight controls from the efetivado state, the permissions and
            // the client's freight settings.
            habilitaAlterarFrete();

            // Lists only indicator values whose int is zero or above. Items are added rather than
            // replaced, which holds because fillForm runs only from the constructor.
            cbIndPres.Items.AddRange(EnumExtends<IndicadorPresencaEnumerator>.toList(false, true).Where(i => i.toInt().isGreaterThanEqualToZero()).Select(i => i.getItemFromEnum()).ToArray());
            cbIndPres.selectIndexFromIntValue(movimento.getInd_Presencial);

            // The address and receiver panels are filled from the local fields set in the
            // constructor, not from movimento directly.
            fillEnderecoEntrega();
            fillEnderecoCobranca();
            fillRecebedor();
        }

        #endregion

        #region fillTransportadora

        /// <summary>
        /// Preenche as informações referentes a transportadora
        /// </summary>
        /// <param name="transportadora">Transportadora acionada</param>
        private void fillTransportadora(Cli_For transportadora)
        {
            // A carrier code of zero shows as an empty box instead of 0.
            txtTransportadora.EditValue = transportadora.Codigo.emptyIfZero();
            txtTransportadoraNome.EditValue = transportadora.Nome;
            txtTransportadoraLogradouro.EditValue = transportadora.Endereco;
            txtTransportadoraNumero.EditValue = transportadora.Numero;
            txtTransportadoraComplemento.EditValue = transportadora.Complemento;
            // The person type is selected before the CNPJ and IE type are written. If
            // fillCbeTransportadoraFisicaJuridica clears the CNPJ on that combo change, the
            // clearing comes before the carrier's CNPJ arrives.
            cbeTransportadoraFisicaJuridica.selectIndexFromStringValue(transportadora.FisicaJuridica);
            txtTransportadoraCnpj.EditValue = transportadora.CNPJ;
            cbeTransportadoraTipoInscricaoEstadual.selectIndexFromStringValue(transportadora.Tipo_IE);
            txtTransportadoraInscricaoEstadual.EditValue = transportadora.Inscricao;
            txtTransportadoraBairro.EditValue = transportadora.Bairro;
            txtTransportadoraCidade.EditValue = transportadora.Cidade;
            txtTransportadoraUf.EditValue = transportadora.UF;
            txtTransportadoraCep.EditValue = transportadora.CEP;
            // Plate data is replaced only when the carrier has a vehicle; otherwise the plate
            // already in the form stays. The plate is uppercased and stripped of special
            // characters other than the dot.
            if (transportadora.Veiculo__Ide.isNotEmpty())
            {
                txtTransportadoraPlaca.EditValue = transportadora.Veiculo.Placa.ToUpper().removeCaracteresEspeciaisExcetoPonto();
                txtTransportadoraPlacaUf.EditValue = transportadora.Veiculo.Placa_UF.ToUpper();
                txtTransportadoraRntc.EditValue = transportadora.Veiculo.RNTC;
            }
        }

        #endregion

        #region saveForm

        /// <summary>
        /// Grava as informações do formulário na propriedade da classe
        /// </summary>
        private void saveForm()
        {
            //Valida as informações dos campos do frete
            MovimentoBLL.validSaveFrete(movimento,
                                        txtTransportadoraPesoBruto.getDecimalValue(),
                                        txtTransportadoraPesoLiquido.getDecimalValue(),
                                        txtTransportadoraPlaca.DisplayText,
                                        txtTransportadoraPlacaUf.DisplayText,
                                        txtValorFrete.getDecimalValue());

            //caso o valor do frete tenha sido maior que 0 e a lista de produto retirada tenha sido preenchida
            if (txtValorFrete.getDecimalValue().isGreaterThanZero() && produtosRetirada.isNotEmpty() &&
                produtosRetirada.Count.Equals(movimento.ProdutosOnlyEntradaSaida.Count))
            {
                // With 3 products in ProdutosOnlyEntradaSaida, 3 pickup ids and a freight value of
                // 10 this throws; with 2 pickup ids, or a freight of 0, saving goes on. Like any
                // failure in validSaveFrete, it happens before form values are copied into
                // movimento. It reaches salvarForm or financeiroFrete, which show the message and
                // keep the window open.
                throw new ExceptionFP("Impossível aplicar frete com todos os produtos como retirada.");
            }

            //Salva as informações no movimento
            movimento.Transp_Por = cbeTransportadoPor.getStringValue();

            // From here every control is copied into movimento. Text boxes contribute their
            // DisplayText, the text as shown in the editor.
            movimento.Transportadora_ID = txtTransportadora.getLongValue();
            movimento.Transp_Nome = txtTransportadoraNome.DisplayText;
            movimento.Transp_Fisica_Juridica = cbeTransportadoraFisicaJuridica.getStringValue();
            movimento.Transp_CNPJ = txtTransportadoraCnpj.DisplayText;
            movimento.Transp_Tipo_IE = cbeTransportadoraTipoInscricaoEstadual.getStringValue();
            movimento.Transp_IE = txtTransportadoraInscricaoEstadual.DisplayText;
            movimento.Transp_Endereco = txtTransportadoraLogradouro.DisplayText;
            movimento.Transp_Numero = txtTransportadoraNumero.DisplayText;
            movimento.Transp_Complemento = txtTransportadoraComplemento.DisplayText;
            movimento.Transp_Bairro = txtTransportadoraBairro.DisplayText;
            movimento.Transp_Cidade = txtTransportadoraCidade.DisplayText;
            movimento.Transp_UF = txtTransportadoraUf.DisplayText;
            movimento.TransportadoraCep = txtTransportadoraCep.DisplayText;
            // Pagamento_Frete and Frete_Tipo both receive the same selected freight-type value.
            movimento.Pagamento_Frete = movimento.Frete_Tipo =cbeFreteTipo.getIntValue(false);
            movimento.Peso_Bruto = txtTransportadoraPesoBruto.getDecimalValue();
            movimento.Peso_Liquido = txtTransportadoraPesoLiquido.getDecimalValue();
            movimento.Transp_Qtde = txtTransportadoraQtde.DisplayText;
            movimento.Transp_Especie = txtTransportadoraEspecie.DisplayText;
            movimento.Transp_Marca = txtTransportadoraMarca.DisplayText;
            movimento.Transp_Numeracao = txtTransportadoraNumeracao.DisplayText;
            // The plate and plate UF are stored uppercased, whatever case the user typed.
            movimento.Transp_Placa = txtTransportadoraPlaca.DisplayText.ToUpper();
            movimento.Transp_Placa_UF = txtTransportadoraPlacaUf.DisplayText.ToUpper();
            movimento.Transp_RNTC = txtTransportadoraRntc.DisplayText;
            movimento.Data_Saida = txtDataSaida.getDateTimeValue();
            movimento.Valor_Frete = txtValorFrete.getDecimalValue();
            // The address and receiver objects picked or cleared in this window replace the
            // movement's own. A cleared one is a new empty instance.
            movimento.EnderecoEntrega = enderecoEntrega;
            movimento.EnderecoCobranca = enderecoCobranca;
            movimento.Recebedor = recebedor;
            movimento.IndicadorPresenca = cbIndPres.getIntValue(false);

            // An efetivado movement only has its freight data updated. Otherwise the item freight
            // is recalculated, passing skipCalcImposto and the pickup list.
            if (movimento.Efetivado)
            {
                MovimentoBLL.updateDadosFrete(movimento);
            }
            else
            {
                MovimentoBLL.calcFreteItens(movimento, this.skipCalcImposto, false, produtosRetirada);
            }
        }

        #endregion

        #region cbTransp_Por_SelectedIndexChanged
        /// <summary>
        /// Evento de alteração da combo box, chama o método fillTranspRealizado
        /// </summary>
        private void cbTransp_Por_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Changing the transport-by choice rebuilds the carrier fields, discarding anything
            // typed in them.
            fillTranspRealizado();
        }

        #endregion

        #region fillTranspRealizado

        /// <summary>
        /// Preenche as informações da transportadora com baseado no "Transporte Por"
        /// </summary>
        private void fillTranspRealizado()
        {
            // Every carrier field starts disabled and both the person-type and IE-type combos go
            // to index 0. Only the TERCEIROS branch below enables them again, so every other
            // choice shows read-only or empty data.
            txtTransportadoraNome.IsEnabled = txtTransportadoraLogradouro.IsEnabled = txtTransportadoraNumero.IsEnabled = txtTransportadoraComplemento.IsEnabled =
                cbeTransportadoraFisicaJuridica.IsEnabled = txtTransportadoraCnpj.IsEnabled = txtTransportadoraInscricaoEstadual.IsEnabled = txtTransportadoraBairro.IsEnabled =
                txtTransportadoraCidade.IsEnabled = txtTransportadoraUf.IsEnabled = txtTransportadoraCep.IsEnabled = false;

            cbeTransportadoraFisicaJuridica.SelectedIndex = cbeTransportadoraTipoInscricaoEstadual.SelectedIndex = 0;
            cbeTransportadoraTipoInscricaoEstadual.IsEnabled = false;

            lblTransportadora.Visibility = Visibility.Hidden;

            // Transport by the sender: the carrier fields show the branch (Filial), the person
            // type is forced to index 1 and the code box is emptied.
            if (cbeTransportadoPor.getStringValue().Equals(Movimento.TRANSPORTE_POR.REMETENTE_EMITENTE.toStringDescription()))
            {
                txtTransportadora.EditValue = string.Empty;
                lblTransportadora.Visibility = Visibility.Hidden;
                txtTransportadoraNome.EditValue = movimento.Filial.Nome;
                txtTransportadoraLogradouro.EditValue = movimento.Filial.Endereco;
                txtTransportadoraNumero.EditValue = movimento.Filial.Num;
                txtTransportadoraComplemento.EditValue = movimento.Filial.Comp;
                cbeTransportadoraFisicaJuridica.SelectedIndex = 1;
                txtTransportadoraCnpj.EditValue = movimento.Filial.CNPJ;
                cbeTransportadoraTipoInscricaoEstadual.selectIndexFromStringValue(movimento.Filial.Tipo_IE);
                txtTransportadoraInscricaoEstadual.EditValue = movimento.Filial.Inscricao_Estadual;
                txtTransportadoraBairro.EditValue = movimento.Filial.Bairro;
                txtTransportadoraCidade.EditValue = movimento.Filial.Cidade;
                txtTransportadoraUf.EditValue = movimento.Filial.UF;
                txtTransportadoraCep.EditValue = movimento.Filial.CEP;
            }
            else if (cbeTransportadoPor.getStringValue().Equals(Movimento.TRANSPORTE_POR.DESTINATARIO_REMETENTE.toStringDescription()))
            {
                // Transport by the recipient: the code box is emptied and the carrier fields show
                // the movement's client.
                txtTransportadora.EditValue = string.Empty;
                lblTransportadora.Visibility = Visibility.Hidden;
                txtTransportadoraNome.EditValue = movimento.Cli_For.Nome;
                txtTransportadoraLogradouro.EditValue = movimento.Cli_For.Endereco;
                txtTransportadoraNumero.EditValue = movimento.Cli_For.Numero;
                txtTransportadoraComplemento.EditValue = movimento.Cli_For.Complemento;
                cbeTransportadoraFisicaJuridica.selectIndexFromStringValue(movimento.Cli_For.FisicaJuridica);
                txtTransportadoraCnpj.EditValue = movimento.Cli_For.CNPJ;
                cbeTransportadoraTipoInscricaoEstadual.selectIndexFromStringValue(movimento.Cli_For.Tipo_IE);
                txtTransportadoraInscricaoEstadual.EditValue = movimento.Cli_For.Inscricao;
                txtTransportadoraBairro.EditValue = movimento.Cli_For.Bairro;
                txtTransportadoraCidade.EditValue = movimento.Cli_For.Cidade;
                txtTransportadoraUf.EditValue = movimento.Cli_For.UF;
                txtTransportadoraCep.EditValue = movimento.Cli_For.CEP;
            }
            else if (cbeTransportadoPor.getStringValue().Equals(Movimento.TRANSPORTE_POR.TRANSPORTADOR.toStringDescription()))
            {
                // Transport by a carrier: the fields are emptied and the code label is shown. The
                // user then fills them through the code box or the search, both of which go
                // through fillTransportadora.
                lblTransportadora.Visibility = Visibility.Visible;
                cbeTransportadoraFisicaJuridica.SelectedIndex = 0;
                txtTransportadora.EditValue =
                txtTransportadoraNome.EditValue =
                txtTransportadoraLogradouro.EditValue =
                txtTransportadoraNumero.EditValue =
                txtTransportadoraComplemento.EditValue =
                txtTransportadoraCnpj.EditValue =
                txtTransportadoraInscricaoEstadual.EditValue =
                txtTransportadoraBairro.EditValue =
                txtTransportadoraCidade.EditValue =
                txtTransportadoraUf.EditValue =
                txtTransportadoraCep.EditValue = string.Empty;
            }
            else if (cbeTransportadoPor.getStringValue().Equals(Movimento.TRANSPORTE_POR.TERCEIROS.toStringDescription()))
            {
                // Third parties: the fields are emptied and, unlike with the other choices,
                // enabled for free typing, the IE type combo included.
                lblTransportadora.Visibility = Visibility.Hidden;
                cbeTransportadoraFisicaJuridica.SelectedIndex = 0;
                txtTransportadora.EditValue =
                txtTransportadoraNome.EditValue =
                txtTransportadoraLogradouro.EditValue =
                txtTransportadoraNumero.EditValue =
                txtTransportadoraComplemento.EditValue =
                txtTransportadoraCnpj.EditValue =
                txtTransportadoraInscricaoEstadual.EditValue =
                txtTransportadoraBairro.EditValue =
                txtTransportadoraCidade.EditValue =
                txtTransportadoraUf.EditValue =
                txtTransportadoraCep.EditValue = string.Empty;
                cbeTransportadoraTipoInscricaoEstadual.SelectedIndex = 0;
                cbeTransportadoraTipoInscricaoEstadual.IsEnabled = true;

                txtTransportadoraNome.IsEnabled = txtTransportadoraLogradouro.IsEnabled = txtTransportadoraNumero.IsEnabled = txtTransportadoraComplemento.IsEnabled =
                    cbeTransportadoraFisicaJuridica.IsEnabled = txtTransportadoraCnpj.IsEnabled = txtTransportadoraInscricaoEstadual.IsEnabled = txtTransportadoraBairro.IsEnabled =
                    txtTransportadoraCidade.IsEnabled = txtTransportadoraUf.IsEnabled = txtTransportadoraCep.IsEnabled = true;
                
            }
            else
            {
                // Any other value, including no selection, empties the fields and leaves them
                // disabled.
                lblTransportadora.Visibility = Visibility.Hidden;
                cbeTransportadoraFisicaJuridica.SelectedIndex = 0;
                txtTransportadora.EditValue =
                txtTransportadoraNome.EditValue =
                txtTransportadoraLogradouro.EditValue =
                txtTransportadoraNumero.EditValue =
                txtTransportadoraComplemento.EditValue =
                txtTransportadoraCnpj.EditValue =
                txtTransportadoraInscricaoEstadual.EditValue =
                txtTransportadoraBairro.EditValue =
                txtTransportadoraCidade.EditValue =
                txtTransportadoraUf.EditValue =
                txtTransportadoraCep.EditValue = string.Empty;
            }
        }

        #endregion

        #region cbTransp_Tipo_IE_SelectedIndexChanged
        /// <summary>
        /// Evento de alteração da combo box de tipo de inscrição de estadual
        /// Preenche o valor do campo com ""
        /// </summary>
        private void cbTransp_Tipo_IE_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Each change of IE type empties the IE number. The number is editable only for the
            // TipoIe.C type and only while the UF box is enabled, which in this window happens
            // only in the TERCEIROS branch.
            txtTransportadoraInscricaoEstadual.EditValue = string.Empty;
            txtTransportadoraInscricaoEstadual.IsEnabled = cbeTransportadoraTipoInscricaoEstadual.getStringValue().Equals(TipoIe.C.toStringDescription()) && txtTransportadoraUf.IsEnabled;
        }

        #endregion

        #region cbTransp_Fisica_Juridica_SelectedIndexChanged
        /// <summary>
        /// Evento de alteração da combo box chama o método fillCbeTransportadoraFisicaJuridica
        /// </summary>
        private void cbTransp_Fisica_Juridica_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillCbeTransportadoraFisicaJuridica();
        }

        #endregion

        #region fillCbeTransportadoraFisicaJuridica
        /// <summary>
        /// Preenche as informações referentes a Fisica ou Juridica
        /// </summary>
        private void fillCbeTransportadoraFisicaJuridica()
        {
            // A physical person turns the document box into a CPF with a digit mask and sets the
            // IE type to index 2. Any other value is handled as a company, with the CNPJ mask and
            // IE type index 1. The text is cleared before the mask changes, so a document typed
            // under the old mask is lost.
            if (cbeTransportadoraFisicaJuridica.getStringValue().Equals(Cli_For.FISICA_JURIDICA.FISICA.toStringDescription()))
            {
                lblCNPJ.Label = "CPF";
                txtTransportadoraCnpj.Text = string.Empty;
                txtTransportadoraCnpj.Mask = "###.###.###-##";
                cbeTransportadoraTipoInscricaoEstadual.SelectedIndex = 2;
            }
            else
            {
                lblCNPJ.Label = "CNPJ";
                txtTransportadoraCnpj.Text = string.Empty;
                txtTransportadoraCnpj.Mask = ">AA.AAA.AAA/AAAA-00";
                cbeTransportadoraTipoInscricaoEstadual.SelectedIndex = 1;
            }
        }

        #endregion

        #region financeiroFrete
        /// <summary>
        /// Evento de abertura da tela de pagamento diretamente pela tela de frete
        /// </summary>
        private void financeiroFrete()
        {
            try
            {
                // The visibility check also guards the F3 shortcut, which calls this method even
                // when the button is hidden.
                if (biFinanceiro.IsVisible)
                {
                    // The form is saved into movimento first, so validFinanceiroFrete and the
                    // payment window see the current freight. If the save fails, the payment
                    // window never opens and the message goes to the status bar.
                    saveForm();

                    MovimentoBLL.validFinanceiroFrete(movimento, configTela);

                    EntradaUI_Pagamento frmPagamento = new EntradaUI_Pagamento(movimento, Movimento_Financeiro.FINALIDADE.FRETE, configTela.IgnorarDescontoCusto, configTela.AdicionarDifalAntecipacaoIcmsCusto)
                    {
                        Owner = this
                    };
                    frmPagamento.ShowDialog();

                    // The movement returned by the payment window replaces the one in this window,
                    // and later saves build on it.
                    movimento = frmPagamento.selObject;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #endregion

        #region Eventos dos botões

        #region biCarregarTodos_ItemClick

        private void biCarregarTodos_ItemClick(object sender, ItemClickEventArgs e)
        {
            getFields();
        }

        #endregion

        #region getFields

        private void getFields()
        {
            try
            {
                // Fills quantity, gross weight, net weight and species in that order. Quantity and
                // species catch their own errors; the two weight steps don't. An error in gross
                // weight therefore skips net weight and species and lands in the catch below.
                getTotalQtde();
                getTotalPesoBruto();
                getTotalPesoLiquido();
                getPrimeiraEspecie();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region getQtde_Click

        private void getQtde_Click(object sender, RoutedEventArgs e)
        {
            getTotalQtde();
        }

        private void getTotalQtde()
        {
            try
            {
                // The quantity comes from calculateAndValidQtdeItensMovimento, which can throw. In
                // that case the message goes to the status bar and the box keeps its old value.
                txtTransportadoraQtde.EditValue = MovimentoBLL.calculateAndValidQtdeItensMovimento(movimento);
                txtTransportadoraQtde.Focus();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region getEspecie_Click

        private void getEspecie_Click(object sender, RoutedEventArgs e)
        {
            getPrimeiraEspecie();
        }

        private void getPrimeiraEspecie()
        {
            try
            {
                // Species is written through Text with the string from
                // getPrimeiraUnidadeVendaDoMovimentoProduto; errors are shown in the status bar.
                txtTransportadoraEspecie.Text = MovimentoBLL.getPrimeiraUnidadeVendaDoMovimentoProduto(movimento);
                txtTransportadoraEspecie.Focus();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region getPesoBruto_Click

        private void getPesoBruto_Click(object sender, RoutedEventArgs e)
        {
            getTotalPesoBruto();
        }

        private void getTotalPesoBruto()
        {
            // Gross and net weight are read directly from the movement's totals, with no error
            // handling of their own.
            txtTransportadoraPesoBruto.EditValue = movimento.getTotalPesoBruto;
        }

        #endregion

        #region getPesoLiquido_Click

        private void getPesoLiquido_Click(object sender, RoutedEventArgs e)
        {
            getTotalPesoLiquido();
        }

        private void getTotalPesoLiquido()
        {
            txtTransportadoraPesoLiquido.EditValue = movimento.getTotalPesoLiquido;
        }
        #endregion

        #region SearchCep_Click

        private void SearchCep_Click(object sender, RoutedEventArgs e)
        {
            searchEnderecoByCep();
        }

        private void searchEnderecoByCep()
        {
            try
            {
                // A CEP with no digits doesn't reach the lookup: the box is focused with its text
                // selected. The finally block still hides the splash screen.
                if (txtTransportadoraCep.DisplayText.removeCaracteresExcetoOnlyNumero().isEmpty())
                {
                    txtTransportadoraCep.focusAndSelectAll();
                    return;
                }

                // The splash screen is shown right before the lookup and hidden in both the catch
                // and the finally, so an error still closes it.
                App.initializeSplashScreen("Buscando endereço. Aguarde...");

                fillEnderecoByApi(BLL.BuscaCep.EnderecoBLL.getEnderecoByCep(txtTransportadoraCep.DisplayText));
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        private void fillEnderecoByApi(Entity.BuscaCep.Endereco endereco)
        {
            // Only street, complement, district, city and UF are replaced. The number box keeps
            // its value, and focus moves to it when the lookup returned a CEP.
            txtTransportadoraLogradouro.EditValue = endereco.logradouro;
            txtTransportadoraComplemento.EditValue = endereco.complemento;
            txtTransportadoraBairro.EditValue = endereco.bairro;
            txtTransportadoraCidade.EditValue = endereco.localidade;
            txtTransportadoraUf.EditValue = endereco.uf;

            if (endereco.cep.isNotEmpty())
            {
                txtTransportadoraNumero.Focus();
            }
        }

        #endregion

        #region salvarForm

        /// <summary>
        /// Evento salvar, realiza todo o processamento necessário para gravar os dados do frete
        /// </summary>
        void salvarForm()
        {
            try
            {
                // DialogResult and Close run only when saveForm doesn't throw. On an error the
                // window stays open with the message in the status bar.
                saveForm();
                this.DialogResult = true;
                Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }


        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e)
        {
            salvarForm();
        }

        #endregion

        #region fixarFrete

        /// <summary>
        /// Gravar as informação do frete e fixar os mesmo fixando disabilitando a atualização ao alterar quantidade do produto.
        /// </summary>
        void fixarFrete()
        {
            // The flag is raised before saving, so it is already true even when the save fails and
            // the window stays open.
            transportadoraFixada = true;
            salvarForm();
        }

        private void biFixar_ItemClick(object sender, ItemClickEventArgs e)
        {
            fixarFrete();
        }

        private void biFinanceiro_ItemClick(object sender, ItemClickEventArgs e)
        {
            financeiroFrete();
        }

        #endregion biFixar_Click

        #region biFechar_ItemClick

        private void biFechar_ItemClick(object sender, ItemClickEventArgs e)
        {
            fecharForm();
        }

        void fecharForm()
        {
            // Closing this way sets DialogResult to false and writes nothing back, so everything
            // edited in the form is discarded.
            this.DialogResult = false;
            Close();
        }

        #endregion

        #region Escolhar ou cancelar endereços/recebedor

        #region biEscolherEnderecoEntrega

        private void biEscolherEnderecoEntrega_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The search lists the client's delivery addresses. ShowDialog's nullable result
                // is read through Value, so an address is taken only on a true result.
                EnderecoPessoaUISearch frmEnderecoPessoaUISearch = new EnderecoPessoaUISearch(movimento.Cli_For, EnderecoPessoa.TIPO_ENDERECO.ENTREGA)
                {
                    Owner = this
                };

                if (frmEnderecoPessoaUISearch.ShowDialog().Value)
                {
                    // The new address replaces only the local field; movimento gets it on save.
                    // When configSaida allows automatic freight for this client, the freight value
                    // box is also overwritten with AreaEntregaBLL's value for that address.
                    enderecoEntrega = frmEnderecoPessoaUISearch.SelEndereco;

                    //Recelcula o frete caso o parâmetro esteja configurado
                    if (configSaida.canCalcularFreteAutomatico(movimento.Cli_For__Codigo))
                        this.txtValorFrete.EditValue = BLL.AreaEntregaBLL.getValorByEndereco(enderecoEntrega);

                    fillEnderecoEntrega();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        void fillEnderecoEntrega()
        {
            // Shows the local delivery address. After a cancel it is a new empty EnderecoPessoa,
            // so the panel shows that instance's default values.
            txtDescricaoEntrega.EditValue = enderecoEntrega.Descricao;
            txtCepEntrega.EditValue = enderecoEntrega.Cep;
            txtLogradouroEntrega.EditValue = enderecoEntrega.Logradouro;
            txtNumeroEntrega.EditValue = enderecoEntrega.Numero;
            txtComplementoEntrega.EditValue = enderecoEntrega.Complemento;
            txtBairroEntrega.EditValue = enderecoEntrega.Bairro;
            txtReferenciaEntrega.EditValue = enderecoEntrega.PontoReferencia;
            txtCidadeEntrega.EditValue = enderecoEntrega.Cidade;
            txtUFEntrega.EditValue = enderecoEntrega.Uf;
        }

        #endregion

        #region biEscolherEnderecoCobranca

        private void biEscolherEnderecoCobranca_ItemClick(object sender, ItemClickEventArgs e)
        {

            try
            {
                EnderecoPessoaUISearch frmEnderecoPessoaUISearch = new EnderecoPessoaUISearch(movimento.Cli_For, EnderecoPessoa.TIPO_ENDERECO.COBRANCA)
                {
                    Owner = this
                };

                // Unlike the delivery address, choosing a billing address never touches the
                // freight value.
                if (frmEnderecoPessoaUISearch.ShowDialog().Value)
                {
                    enderecoCobranca = frmEnderecoPessoaUISearch.SelEndereco;
                    fillEnderecoCobranca();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }

        }

        void fillEnderecoCobranca()
        {
            txtDescricaoCobranca.EditValue = enderecoCobranca.Descricao;
            txtCepCobranca.EditValue = enderecoCobranca.Cep;
            txtLogradouroCobranca.EditValue = enderecoCobranca.Logradouro;
            txtNumeroCobranca.EditValue = enderecoCobranca.Numero;
            txtComplementoCobranca.EditValue = enderecoCobranca.Complemento;
            txtBairroCobranca.EditValue = enderecoCobranca.Bairro;
            txtReferenciaCobranca.EditValue = enderecoCobranca.PontoReferencia;
            txtCidadeCobranca.EditValue = enderecoCobranca.Cidade;
            txtUFCobranca.EditValue = enderecoCobranca.Uf;
        }

        #endregion

        #region biCancelarEnderecoEntrega

        private void biCancelarEnderecoEntrega_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Cancelling replaces the address with a new empty instance, and saveForm writes
                // that instance to movimento as is.
                enderecoEntrega = new EnderecoPessoa();
                fillEnderecoEntrega();
            }

            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        #endregion

        #region biCancelarEnderecoCobranca

        private void biCancelarEnderecoCobranca_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                enderecoCobranca = new EnderecoPessoa();
                fillEnderecoCobranca();
            }

            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        #endregion

        #region biCancelarRecebedor

        private void biCancelarRecebedor_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Cancelling the receiver works the same way: a new empty contact replaces it and
                // is saved as is.
                recebedor = new Cli_For_Contato();
                fillRecebedor();
            }

            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        #endregion

        #region biEscolherRecebedor

        private void biEscolherRecebedor_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The contact search is limited to the movement's client.
                PessoaUIContatoSearch search = new PessoaUIContatoSearch(movimento.Cli_For)
                {
                    Owner = this
                };
                search.ShowDialog();

                // The selected contact is taken only when one was actually chosen.
                if (search.selectedObject.Ide.isNotEmpty())
                {
                    recebedor = search.selectedObject;
                    fillRecebedor();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }

        }

        void fillRecebedor()
        {
            txtRecebedorRazao.EditValue = recebedor.Nome;
            txtRecebedorCnpj.EditValue = recebedor.Cnpj;
            txtRecebedorInscricaoEstadual.EditValue = recebedor.InscricaoEstadual;
            txtRecebedorFone.EditValue = recebedor.Telefone;
            txtRecebedorEmail.EditValue = recebedor.Email;

            // The labels follow the receiver's person type, compared as an int with FISICA. Any
            // other value gets the company labels Razão, CNPJ and IE.
            if (recebedor.TipoFisicaOuJuridica.Equals(Cli_For.FISICA_JURIDICA.FISICA.toInt()))
            {
                lblRecebedorRazao.Label = "Nome";
                lblRecebedorCnpj.Label = "CPF";
                lblRecebedorInscricaoEstadual.Label = "RG";
            }
            else
            {
                lblRecebedorRazao.Label = "Razão";
                lblRecebedorCnpj.Label = "CNPJ";
                lblRecebedorInscricaoEstadual.Label = "IE";
            }
        }

        #endregion

        #region biEscolherVeiculo

        private void biEscolherVeiculo_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The vehicle search starts with empty text, and its SelObject always replaces
                // veiculo. fillVeiculo skips a vehicle with an empty Ide, so closing without a
                // choice leaves the plate boxes as they were.
                VeiculoUI_Search frmVeiculoUI_Search = new VeiculoUI_Search(string.Empty, false)
                {
                    Owner = this
                };
                frmVeiculoUI_Search.ShowDialog();
                veiculo = frmVeiculoUI_Search.SelObject;
                fillVeiculo();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        void fillVeiculo()
        {
            if (veiculo.Ide.isEmpty()) return;

            txtTransportadoraPlaca.EditValue = veiculo.Placa;
            txtTransportadoraPlacaUf.EditValue = veiculo.Placa_UF;
            txtTransportadoraRntc.EditValue = veiculo.RNTC;
        }

        #endregion

        #endregion

        #endregion

        #region Outros eventos

        #region calcFreteBaseadoBairro_Click

        private void calcFreteBaseadoBairro_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This uses the delivery address chosen in this window, or the client's main
                // address when none is chosen.
                this.txtValorFrete.EditValue = BLL.AreaEntregaBLL.getValorByEndereco(enderecoEntrega.Ide.isNotEmpty() ? enderecoEntrega : movimento.Cli_For.EnderecoPrincipal);
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        #endregion

        #region DXRibbonWindow_KeyUp

        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape closes without saving, F2 saves, F3 opens the freight payment only when its
            // button is visible, and F4 loads the totals. Other keys do nothing.
            if (e.Key.Equals(Key.Escape)) fecharForm();
            else if (e.Key.Equals(Key.F2)) salvarForm();
            else if (e.Key.Equals(Key.F3)) financeiroFrete();
            else if (e.Key.Equals(Key.F4)) getFields();
        }
        #endregion

        #region habilitaAlterarFrete

        public void habilitaAlterarFrete()
        {
            // The fixarFrete, load-all, address, receiver and cancel buttons are enabled only
            // while the movement isn't efetivado.
            this.biFixar.IsEnabled = this.biCarregarTodos.IsEnabled = this.biEscolherEnderecoEntrega.IsEnabled =
                this.biEscolherEnderecoCobranca.IsEnabled = this.biEscolherRecebedor.IsEnabled =
                this.biCancelarEscolha.IsEnabled = movimento.isNotEfetivado();


            // The freight type is editable when the permission check allows it or the movement has
            // Liberou_Saida. In both cases the movement must not be efetivado and its client must
            // be isSemFrete.
            this.cbeFreteTipo.IsEnabled = (BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteAlterarTipoFrete, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, null)
                || movimento.Liberou_Saida) && movimento.isNotEfetivado() && movimento.Cli_For.isSemFrete();
            // The freight value follows the same permission rule, but the client's fixed freight
            // value and freight percentage must also be zero. For example, a client with
            // Frete_Perc 5 locks the box whatever the permission says.
            this.txtValorFrete.IsEnabled = (BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteAlterarValorFrete, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, null)
                || movimento.Liberou_Saida) && movimento.isNotEfetivado() && movimento.Cli_For.Frete_Valor.isZero() && movimento.Cli_For.Frete_Perc.isZero();

        }

        #endregion
        #endregion

        /// <summary>
        /// Parameterless void delegate matching SelectAll, so the constructor can queue it through
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void SimpleDelegate();
    }
}
