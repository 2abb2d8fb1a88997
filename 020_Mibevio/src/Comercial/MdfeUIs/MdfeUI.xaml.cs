/*
 * Builds and manages an MDF-e manifest held in the Movimento field obj, through a DevExpress
 * window whose grids read either from obj or from infANTT. Both constructors run initializeWindow
 * (session and permission checks, combo sources), then clearForm (a fresh obj and default fields),
 * then fillForm, which pushes obj's active MovimentoMDFe rows into the grids by type: related
 * documents, loose notes, loading and unloading cities, route UFs and drivers. CIOT, toll-voucher,
 * contract and freight-payment entries live as lists in infANTT. fillForm parses them from JSON
 * stored on obj's rows, and saveForm serializes them back before MovimentoBLL.saveMDFeTransaction
 * persists obj. The delete-key handlers for notes, unloading, route, loading and drivers mark rows
 * DELETADO instead of removing them, and the ribbon actions open dialogs over obj and then refresh
 * the grids from it.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using MibeVio.Configuracoes.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Util.Exceptions;
using Util.Extensions;
using System.Windows.Controls;
using Entity;
using System.Windows.Input;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.LayoutControl;
using BLL;
using BLL.Configs;
using Entity.Configs;
using MibeVio.Comercial.SaidaUIs;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Enumerators;
using Newtonsoft.Json;
using DevExpress.Xpf.Docking;
using Entity.Models.View.MdfeViewModels;
using Entity.Enumerators.CommonEnumerators;
using Entity.Enumerators.TransporteEnumerators;
using System.Windows.Media;
using static Entity.Movimento_NFe;

namespace MibeVio.Comercial.MdfeUIs
{
    public partial class MdfeUI : ThemedWindow
    {
        /// <summary>
        /// The manifest being edited; every grid reads its MDFeOnlyAtivos rows. It is replaced by
        /// clearForm, by callSearchSeq and by the selObject returned from the send dialog, so code
        /// must re-read obj after those calls rather than keep a local copy.
        /// </summary>
        public Movimento obj = new Movimento();
        List<Veiculo> lv = new List<Veiculo>();
        List<Funcionario> lc = new List<Funcionario>();
        /// <summary>
        /// Search results for the "add documents" grid. Movements already linked to the manifest
        /// are removed after each search, and movements taken out of the manifest are appended
        /// back, so the same movement is not offered twice.
        /// </summary>
        List<Movimento> lmb = new List<Movimento>();
        /// <summary>
        /// Ides of the movements referenced by active DOC_ANT rows. fillForm and the finally block
        /// of addMovInMDFe recompute it, and callSearchMovNF uses it to drop already linked
        /// movements from new results.
        /// </summary>
        List<Guid> listIdeMovAdicinados = new List<Guid>();
        /// <summary>
        /// Kept in a field, not only as the combo source, so destination-city selection can search
        /// it by name with equalsIgnoreCaseAccents.
        /// </summary>
        List<Cidades> cidadesDestino = new List<Cidades>();
        /// <summary>
        /// Receives every payment entry built by createInformacaoPagamento since the last
        /// clearForm.
        /// </summary>
        List<InformacaoPagamentoFreteViewModel> listResponsaveis = new List<InformacaoPagamentoFreteViewModel>();
        /// <summary>
        /// Working list for the component grid. It is shared by reference with a payment entry:
        /// createInformacaoPagamento attaches a fresh one to the new entry, and a double-click on a
        /// payment swaps in that entry's own list, so createComponente adds straight into that
        /// payment.
        /// </summary>
        List<ComponentePagamentoFreteViewModel> listComponente = new List<ComponentePagamentoFreteViewModel>();
        /// <summary>
        /// Same sharing as listComponente, for installment (prazo) rows: createPrazo adds into the
        /// list of the payment most recently created or double-clicked.
        /// </summary>
        List<InformacoesDePagamentoAPrazoViewModel> listPrazo = new List<InformacoesDePagamentoAPrazoViewModel>();
        /// <summary>
        /// Set by double-clicking a payment row; liPessoaResponsavel_GotFocus checks it has its
        /// components and installments before hiding those groups again.
        /// </summary>
        InformacaoPagamentoFreteViewModel informacaoPagamentoSelecionada = new InformacaoPagamentoFreteViewModel();
        /// <summary>
        /// Payment method picked in cbFormaPagamento. Clear methods reset it to a new instance,
        /// whose empty Ide makes validCreateResponsavelPagamento refuse a payment entry until a
        /// method is chosen again.
        /// </summary>
        public FormaPagamento formaPagamento;
        /// <summary>
        /// Holds the CIOT, toll-voucher, contract and freight-payment lists. They exist only in
        /// memory until saveForm turns each list into one JSON string on obj.
        /// </summary>
        infAnttViewModel infANTT = new infAnttViewModel();
        /// <summary>
        /// Situation descriptions in which the manifest is treated as issued; they are compared
        /// with obj.MDFe__NFe_Situacao to disable the ANTT add buttons and, in
        /// verificacaoDeMdfeEmitida, to refuse deletes.
        /// </summary>
        List<string> statusParaBloqueioEdicaoMdfe = new List<string>() { SITUACAO.AUTORIZADA.toStringDescription(), SITUACAO.ENCERRADA.toStringDescription(), SITUACAO.CANCELADA.toStringDescription() };
        /// <summary>
        /// New manifest: clearForm leaves a fresh Movimento with startMDFeMovimento applied, and
        /// fillForm shows its empty rows.
        /// </summary>
        public MdfeUI()
        {
            initializeWindow();
            clearForm();
            fillForm();
        }
        /// <summary>
        /// clearForm must run before the assignment because it overwrites obj with a new Movimento;
        /// the emission model is set to MDFE before fillForm reads the movement's data.
        /// </summary>
        public MdfeUI(Movimento o)
        {
            initializeWindow();
            clearForm();
            obj = o;
            obj.setTipo_NFe_Emissao = MODELO.MDFE;
            fillForm();
        }
        /// <summary>
        /// InitializeComponent runs before any control is touched; the permission check and the
        /// access log follow it, and the combo sources are loaded last.
        /// </summary>
        void initializeWindow()
        {
            App.valCurrentUserActive();
            CommonBLL.verifBlockedByModoBridge();
            InitializeComponent();
            PermissionValidatorBLL.valPermissao(Tela.MDFe, TipoPermissionEnumerator.Acessar);
            LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.MDFe.logAcessou(), Tela.MDFe);

            // The blank Funcionario at index 0 has an empty Ide, which
            // cbCondutores_SelectedIndexChanged treats as a driver typed by hand;
            // clearCamposCondutor returns to this index after each add.
            lc = new List<Funcionario>() { new Funcionario() };
            lc.AddRange(FuncionarioBLL.listCondutores());
            cbCondutores.ItemsSource = lc;

            // The blank Veiculo at index 0 is what clearForm selects. In fillForm, FindIndex
            // returns -1 when the movement's vehicle is not among the active ones, which leaves
            // the combo with no selection.
            lv = new List<Veiculo>() { new Veiculo() };
            lv.AddRange(VeiculoBLL.listAllAtivos());
            cbVeiculo.ItemsSource = lv;

            // The UF combos hold the states by their siglas: what their readers compare with the
            // branch's and the cities' UF, list the cities by and store (UFIniMDFe, UFFimMDFe, the
            // route's UF).
            foreach (var cbUF in new[] { cbUFNFeAvulsa, cbUFDescarregamento, cbUFPercurso, cbUFCarregamento, cbUFOrigem, cbUFDestino })
                cbUF.Items.AddRange(EnumExtends<UF>.toList(true).Where(i => !i.Equals(UF.EX)).Select(i => new Util.CustomClasses.ItemCombobox { Text = i.toStringDescription(), Value = i.toStringDescription() }).ToArray());

            // Enum-backed combos. The two CNPJ/CPF selectors start on BRANCO, which the visibility
            // methods below read to decide which document field to show.
            Extensions.fillByEnum<TipoValePedagioEnumerator>(cbTipoValePedagio);
            Extensions.fillByEnum<CnpjCpfEnumerator>(cbCnpjCpf);
            cbCnpjCpf.selectIndexFromIntValue((int)CnpjCpfEnumerator.BRANCO);

            Extensions.fillByEnum<CnpjCpfEnumerator>(cbCnpjCpfCiot);
            cbCnpjCpfCiot.selectIndexFromIntValue((int)CnpjCpfEnumerator.BRANCO);

            Extensions.fillByEnum<TipoComponentePagamentoFreteEnumerator>(cbTipoComponente);
            Extensions.fillByEnum<TipoPermissaoAntecipacaoPagamentoPrazoEnumerator>(cbTipoPermissao);
            Extensions.fillByEnum<CategoriaCombinacaoVeicularEnumerator>(cbCategoriaVeicular);

            // Items show Descricao and carry Ide; cbFormaPagamento_EditValueChanged reads the
            // selected Guids back to load the full FormaPagamento.
            cbFormaPagamento.listToComboBoxEditItem(FormaPagamentoBLL.listFormaPagamentoCartaoPixContaBancaria(), "Descricao", "Ide");
            // As the sales list: a kind with a time widens the search dates to whole days.
            cbTipoDataMov.SelectedIndexChanged += (s, e) => cbTipoDataMov.changeMaskDate(txtDataIN, txtDataFN);

            // Registered as a class handler, so it applies to every TextEdit in the application,
            // not only this window, and it is added only once, by the first window constructed.
            // SelectAll goes through BeginInvoke so it runs after the focus change has finished
            // placing the caret; a direct call would have its selection replaced.
            if (!selectAllRegistrado)
            {
                // The flag is set before registering so a second window constructed later skips
                // the block.
                selectAllRegistrado = true;
                EventManager.RegisterClassHandler(typeof(TextEdit), UIElement.GotFocusEvent, new RoutedEventHandler((s, e) =>
                {
                    // The sender is whichever TextEdit received focus, in this window or any
                    // other.
                    var txtPeso = s as TextEdit;
                    txtPeso.Dispatcher.BeginInvoke(new SimpleDelegate(txtPeso.SelectAll));
                }));
            }
        }
        delegate void SimpleDelegate();
        private static bool selectAllRegistrado;
        /// <summary>
        /// Pushes obj into every part of the form. listIdeMovAdicinados is computed first so later
        /// searches exclude linked movements. The infANTT lists are rebuilt before their grids are
        /// filled, and fillComponente and fillPrazo run with no argument, so they show the working
        /// lists, which clearForm left empty.
        /// </summary>
        void fillForm()
        {
            lblSequencia.Label = obj.Sequencia.ToString();
            listIdeMovAdicinados = obj.MDFeOnlyAtivos.Where(i => i.Tipo.Equals((int)MovimentoMDFe.TIPO.DOC_ANT)).Select(i => i.MovimentoRelacionado.Ide).ToList();
            // The vehicle combo's change handler then assigns the matched vehicle back to obj and
            // fills the vehicle fields.
            cbVeiculo.SelectedIndex = lv.FindIndex(i => i.Ide.Equals(obj.Veiculo.Ide));

            fillMovInMDFe();
            fillNotasAvulsas();
            fillVeiculoDados();
            fillCarregamento();
            fillDescarregamento();
            fillPercurso();
            fillCondutor();
            fillDocFiscais();
            fillDadosMovimento();

            // Each active row of a given type stores a JSON array; SelectMany flattens all of them
            // into one list, and rows with empty infANTT are skipped. Example: two CIOT rows
            // holding 2 and 1 entries give a list of 3, and saveForm later writes all 3 back as
            // one JSON string.
            infANTT.ListCiot = obj.MDFeOnlyAtivos.Where(i => i.Tipo.Equals((int)MovimentoMDFe.TIPO.CIOT_AGREGADO))
                                                 .Where(i => i.infANTT.isNotEmpty())
                                                 .SelectMany(i => JsonConvert.DeserializeObject<List<CiotViewModel>>(i.infANTT))
                                                 .ToList();
            infANTT.ListValePedagio = obj.MDFeOnlyAtivos.Where(i => i.Tipo.Equals((int)MovimentoMDFe.TIPO.VALE_PEDAGIO))
                                                 .Where(i => i.infANTT.isNotEmpty())
                                                 .SelectMany(i => JsonConvert.DeserializeObject<List<ValePedagioViewModel>>(i.infANTT))
                                                 .ToList();
            infANTT.ListInformacaoContrato = obj.MDFeOnlyAtivos.Where(i => i.Tipo.Equals((int)MovimentoMDFe.TIPO.INFORMACAO_CONTRATO))
                                                 .Where(i => i.infANTT.isNotEmpty())
                                                 .SelectMany(i => JsonConvert.DeserializeObject<List<InformacaoContratoViewModel>>(i.infANTT))
                                                 .ToList();
            infANTT.ListInformacaoPagamentoFrete = obj.MDFeOnlyAtivos.Where(i => i.Tipo.Equals((int)MovimentoMDFe.TIPO.INFORMACAO_PAGAMENTO))
                                                    .Where(i => i.infANTT.isNotEmpty())
                                                    .SelectMany(i => JsonConvert.DeserializeObject<List<InformacaoPagamentoFreteViewModel>>(i.infANTT))
                                                    .ToList();
            fillValePedagio();
            fillCiot();
            fillInfoContrato();
            fillInfoPagamento();

            fillComponente();
            fillPrazo();
        }
        /// <summary>
        /// Resets obj and every input to defaults. Each UF combo is set to the logged-in branch's
        /// UF before its city list is reloaded, because the fill methods list cities for whatever
        /// UF is currently selected. The ANTT and payment lists get new instances, and the
        /// component and installment groups stay hidden until a payment row is double-clicked.
        /// </summary>
        void clearForm()
        {
            obj = new Movimento();
            obj.startMDFeMovimento();
            cbVeiculo.SelectedIndex = 0;
            lblData.Label = DateTime.Now.ToShortDateString();
            lblSequencia.Label = string.Empty;
            txtDataIN.EditValue = DateTime.Now.Date;
            txtDataFN.EditValue = DateTime.Now.Date;
            cbTipoDataMov.fillFrom_TIPO_DATA_COMPLETO();
            txtSearch_Seq.EditValue = string.Empty;
            txtNotaInicial.EditValue = string.Empty;
            txtNotaFinal.EditValue = string.Empty;
            txtPlacaSearch.EditValue = string.Empty;
            txtChaveNFeAvulsa.EditValue = string.Empty;
            txtPesoNFeAvulsa.EditValue = string.Empty;
            txtTotalNFeAvulsa.EditValue = string.Empty;
            cbUFNFeAvulsa.selectIndexFromStringValue(Login.get.Filial.UF);
            fillCidadesNFeAvulsa();
            cbUFDescarregamento.selectIndexFromStringValue(Login.get.Filial.UF);
            fillCidadesForDescarregamento();
            cbCidadeDescarregamento.SelectedIndex = 0;
            cbUFPercurso.selectIndexFromStringValue(Login.get.Filial.UF);
            cbUFCarregamento.selectIndexFromStringValue(Login.get.Filial.UF);
            fillCidadesForCarregamento();
            cbUFOrigem.selectIndexFromStringValue(Login.get.Filial.UF);
            cbUFDestino.selectIndexFromStringValue(Login.get.Filial.UF);
            fillCidadesDestino();
            // Picks the branch's city by name, ignoring case and accents; when no city matches,
            // FirstOrDefault gives null and the destination is left unselected.
            cbCidadeDestino.SelectedItem = cidadesDestino
                                            .Where(i => i.Cidade.equalsIgnoreCaseAccents(Login.get.Filial.Cidade))
                                            .FirstOrDefault();
            txtInicioViagem.EditValue = string.Empty;
            cbUnidMedidaCarga.selectIndexFromIntValue((int)Movimento.CODIGO_UNIDADE_MEDIDA_MDFE.KG);
            // These calls only reset input fields; the list and infANTT resets follow them.
            clearCamposCondutor();

            clearCamposCiot();
            clearCamposValePedagio();
            clearCamposInfoContrato();
            clearCamposInfoPagamento();
            clearCamposComponente();
            clearCamposPrazo();
            infANTT = new infAnttViewModel();
            listResponsaveis = new List<InformacaoPagamentoFreteViewModel>();
            listComponente = new List<ComponentePagamentoFreteViewModel>();
            listPrazo = new List<InformacoesDePagamentoAPrazoViewModel>();
            lgComponente.Visibility = lgPrazo.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Runs at the start of fillDescarregamento, so when no active notes remain (for example
        /// after the last one is removed) every active unloading row is marked DELETADO. The rows
        /// stay inside obj with that status, and an unloading city added while there are no notes
        /// is dropped by the very next refresh.
        /// </summary>
        void controlaUFDescarregamento()
        {
            //Caso não exista notas ao sai documentos desprezar UF descarregamento para escolher qualquer uma.
            if (obj.MDFeOnlyAtivosNotas.Count() == 0)
            {
                foreach (var item in obj.MDFeOnlyAtivosDescarregamentos) item.Status = (int)Registro.Status.DELETADO;
            }
        }
        void biGravar_ItemClick(object sender, ItemClickEventArgs e)
        {
            saveForm();
        }
        /// <summary>
        /// Copies the header controls into obj, turns each infANTT list into a JSON string (an
        /// empty string when the list is empty), and hands each string to its obj add method before
        /// MovimentoBLL.saveMDFeTransaction persists the whole movement. Any exception, including
        /// the permission check, ends in the status bar and is not rethrown, so callers such as
        /// callEnviarCondutor carry on after a failed save.
        /// </summary>
        void saveForm()
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.MDFe, TipoPermissionEnumerator.Gravar);

                obj.Data_Saida = txtInicioViagem.getDateTimeValue();
                obj.Observacao = txtObs.getStringValue();
                obj.UFIniMDFe = cbUFOrigem.getStringValue();
                obj.UFFimMDFe = cbUFDestino.getStringValue();
                obj.CodUnidMedidaCargaMDFe = cbUnidMedidaCarga.getIntValue();
                // With no destination city chosen, an empty Cidades is used and CidadeFimMDFe
                // receives its default Cidade value.
                Cidades c = (cbCidadeDestino.SelectedItem == null ? new Cidades() : cbCidadeDestino.SelectedItem as Cidades);
                obj.CidadeFimMDFe = c.Cidade;

                //Pgto ciot
                var ciot = infANTT.ListCiot.isEmpty() ? string.Empty : infANTT.ListCiot.toJson();
                obj.addMdfeCiot(ciot);

                var valepedagio = infANTT.ListValePedagio.isEmpty() ? string.Empty : infANTT.ListValePedagio.toJson();
                obj.addMdfeValePedagio(valepedagio);

                var informacaoContrato = infANTT.ListInformacaoContrato.isEmpty() ? string.Empty : infANTT.ListInformacaoContrato.toJson();
                obj.addMdfeInfoContrato(informacaoContrato);
                
                var informacaoPagamento = infANTT.ListInformacaoPagamentoFrete.isEmpty() ? string.Empty : infANTT.ListInformacaoPagamentoFrete.toJson();
                obj.addMdfeInfoPagamento(informacaoPagamento);

                MovimentoBLL.saveMDFeTransaction(obj);
                // The label is refreshed from obj.Sequencia after the transaction, so the sequence
                // obj holds once saved is what shows.
                lblSequencia.Label = obj.Sequencia.ToString();
                bStatus.Content = "Salvo com sucesso!";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        void biPrintMDFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            callPrintMDFe();
        }
        /// <summary>
        /// Needs a saved sequence. A manifest whose situation is empty or pending goes through the
        /// send dialog first instead of printing. Any other situation prints only when the
        /// description is Autorizada or Encerrada, and otherwise an ExceptionFP explains why.
        /// </summary>
        void callPrintMDFe()
        {
            try
            {
                if (obj.Sequencia > 0)
                {
                    obj.setTipo_NFe_Emissao = MODELO.MDFE;
                    // An empty situation counts as not yet sent, the same as PENDENTE.
                    if (string.IsNullOrEmpty(obj.Dados_NFe.NFe_Situacao) || obj.Dados_NFe.NFe_Situacao.Equals(((char)SITUACAO.PENDENTE).ToString()))
                    {
                        SaidaUI_EnviarNFe enviarNFe = new SaidaUI_EnviarNFe(obj, false);
                        enviarNFe.ShowDialog();
                        // The dialog's selObject replaces obj, so the authorization check and the
                        // refreshes below read the dialog's result.
                        obj = enviarNFe.selObject;

                        if (obj.Dados_NFe.NFe_Situacao.Equals(((char)SITUACAO.AUTORIZADA).ToString()))
                        {
                            //Outros movimentos acopladoas a MDFe ca possibilidade de ter o condutor deletado da MDFe. Exmeplo (MDFe avulso -> Pedido -> NFe) --OK
                            obj.Efetivado = true;
                            // Every driver row becomes non-pending once authorized;
                            // isValidForDelCondutor then refuses to delete them, and
                            // callEnviarCondutor refuses to send them again.
                            obj.MDFeCondutor.ForEach(i => i.CondutorPendente = false);
                            //Outros movimentos acopladoas a MDFe ca possibilidade de ter o condutor deletado da MDFe. Exmeplo (MDFe avulso -> Pedido -> NFe) --OK
                            MovimentoBLL.saveMDFeCondutoresTransaction(obj);
                        }

                        // The fiscal panel, header fields and driver grid are redrawn from the
                        // returned obj whether or not authorization succeeded.
                        fillDocFiscais();
                        fillDadosMovimento();
                        fillCondutor();
                    }
                    else
                    {
                        var listSitImprimir = new List<string>()
                        {
                            SITUACAO.AUTORIZADA.toStringDescription(),
                            SITUACAO.ENCERRADA.toStringDescription()
                        };

                        if (listSitImprimir.Contains(obj.Dados_NFe.NFe_Situacao))
                        {
                            NFe_Print print = new NFe_Print(obj);
                            print.ShowDialog();
                        }
                        else
                            throw new ExceptionFP("MDF-e deve estar Autorizada ou Encerrada para impressão");
                    }
                }
                else
                {
                    bStatus.Content = "Encontre ou grave uma sequência antes";
                }
            }
            catch (ExceptionFP ex)
            {
                // Rule violations raised as ExceptionFP go to the status bar; any other exception
                // reaches the message box below.
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        /// <summary>
        /// clearForm then fillForm gives the same state as the parameterless constructor without
        /// rebuilding the window.
        /// </summary>
        void biNovo_ItemClick(object sender, ItemClickEventArgs e)
        {
            clearForm();
            fillForm();
        }
        void biEnviarMDFe_ItemClick(object sender, ItemClickEventArgs e) => callEnviarMDFe();
        /// <summary>
        /// Unlike callPrintMDFe, this opens the send dialog whenever a sequence exists, whatever
        /// the current situation. Authorization is detected by comparing with the description of
        /// AUTORIZADA, after which the manifest is marked effective and its drivers are saved as no
        /// longer pending.
        /// </summary>
        void callEnviarMDFe()
        {
            try
            {
                if (obj.Sequencia.isNotZero())
                {
                    obj.setTipo_NFe_Emissao = MODELO.MDFE;
                    SaidaUI_EnviarNFe nfe = new SaidaUI_EnviarNFe(obj, false);
                    nfe.ShowDialog();
                    obj = nfe.selObject;
                    if (obj.Dados_NFe.NFe_Situacao.Equals(SITUACAO.AUTORIZADA.toStringDescription()))
                    {
                        //Outros movimentos acopladoas a MDFe ca possibilidade de ter o condutor deletado da MDFe. Exmeplo (MDFe avulso -> Pedido -> NFe) --OK
                        obj.Efetivado = true;
                        obj.MDFeCondutor.ForEach(i => i.CondutorPendente = false);
                        //Outros movimentos acopladoas a MDFe ca possibilidade de ter o condutor deletado da MDFe. Exmeplo (MDFe avulso -> Pedido -> NFe) --OK
                        MovimentoBLL.saveMDFeCondutoresTransaction(obj);
                    }
                    fillDocFiscais();
                    fillDadosMovimento();
                    fillCondutor();
                }
                else bStatus.Content = "Encontre ou grave uma sequência antes";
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
        void biEncerrarMDFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            callEncerrarMDFe();
        }
        /// <summary>
        /// The "already closed" check comes before the "must be authorized" check, so a closed
        /// manifest gets the more specific message. Permission is checked only after both pass. The
        /// dialog works on obj itself, so Dados_NFe.Encerrado is read from obj after it closes to
        /// decide whether to log.
        /// </summary>
        void callEncerrarMDFe()
        {
            try
            {
                if (obj.Sequencia != 0)
                {
                    obj.setTipo_NFe_Emissao = MODELO.MDFE;
                    if (obj.Dados_NFe.NFe_Situacao.Equals(((char)SITUACAO.ENCERRADA).ToString()))
                        throw new ExceptionFP("MDF-e já encerrada");

                    if (!obj.Dados_NFe.NFe_Situacao.Equals(((char)SITUACAO.AUTORIZADA).ToString()))
                        throw new ExceptionFP("MDF-e deve estar Autorizada para ser encerrada");

                    PermissionValidatorBLL.valPermissao(Tela.EncerrarMDFe, TipoPermissionEnumerator.Gravar);
                    SaidaUI_EncerrarMDFe e = new SaidaUI_EncerrarMDFe(obj);
                    e.ShowDialog();
                    if (obj.Dados_NFe.Encerrado)
                        LogBLL.save(TipoPermissionEnumerator.Gravar, "Encerrou MDF-e Filial " + obj.Filial.Codigo + " Ide " + obj.Ide, Tela.EncerrarMDFe);

                    fillDocFiscais();
                }
                else bStatus.Content = "Encontre ou grave uma sequência antes";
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
        void biCancelar_ItemClick(object sender, ItemClickEventArgs e)
        {
            callCancelarMDFe();
        }
        /// <summary>
        /// Only an authorized manifest can be cancelled. The log entry is written only when the
        /// dialog left obj.Dados_NFe.Cancelado true, and the fiscal panel is redrawn either way.
        /// </summary>
        void callCancelarMDFe()
        {
            try
            {
                if (obj.Sequencia != 0)
                {
                    obj.setTipo_NFe_Emissao = MODELO.MDFE;
                    if (!obj.Dados_NFe.NFe_Situacao.Equals(((char)SITUACAO.AUTORIZADA).ToString()))
                        throw new ExceptionFP("MDF-e deve estar Autorizada para ser cancelada");

                    PermissionValidatorBLL.valPermissao(Tela.CancelarMDFe, TipoPermissionEnumerator.Gravar);
                    SaidaUI_CancelarNFe cnfe = new SaidaUI_CancelarNFe(obj);
                    cnfe.ShowDialog();
                    if (obj.Dados_NFe.Cancelado)
                        LogBLL.save(TipoPermissionEnumerator.Gravar, "Cancelou MDF-e Filial " + obj.Filial.Codigo + " Ide " + obj.Ide, Tela.CancelarMDFe);

                    fillDocFiscais();
                }
                else bStatus.Content = "Encontre ou grave uma sequência antes";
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
        void biEnviarCondutorMDFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            callEnviarCondutor();
        }
        /// <summary>
        /// Checks permission, then saves the form so a driver just added is persisted before it is
        /// sent. saveForm reports its own errors and does not throw, so the flow continues to the
        /// sequence and situation checks regardless. Only the first selected driver row is sent,
        /// and only while it is still pending.
        /// </summary>
        void callEnviarCondutor()
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.AdicionarCondutorMDFe, TipoPermissionEnumerator.Gravar);
                saveForm();
                if (obj.Sequencia != 0)
                {
                    obj.setTipo_NFe_Emissao = MODELO.MDFE;
                    if (!obj.Dados_NFe.NFe_Situacao.Equals(((char)SITUACAO.AUTORIZADA).ToString()))
                        throw new ExceptionFP("MDF-e deve estar Autorizada para adicionar condutor");

                    // With no selected row, First throws an InvalidOperationException, which is
                    // not an ExceptionFP and so is shown in the message box.
                    MovimentoMDFe mdfeCond = tblCondutor.GetSelectedRows()
                                                            .Select(i => i.Row as MovimentoMDFe)
                                                            .First();
                    if (mdfeCond.CondutorPendente)
                    {
                        SaidaUI_AdicionarCondutorMDFe addCond = new SaidaUI_AdicionarCondutorMDFe(obj, mdfeCond);
                        addCond.ShowDialog();
                        fillCondutor();
                    }
                    else
                        throw new ExceptionFP("Condutor já adicionado ao MDF-e");
                }
                else bStatus.Content = "Encontre ou grave uma sequência antes";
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
        void biExportarMDFe_ItemClick(object sender, ItemClickEventArgs e)
        {
            callExportarMDFe();
        }
        /// <summary>
        /// Export is allowed for authorized, closed or cancelled manifests; every exception here,
        /// ExceptionFP or not, goes to the status bar.
        /// </summary>
        void callExportarMDFe()
        {
            try
            {
                if (obj.Sequencia != 0)
                {
                    obj.setTipo_NFe_Emissao = MODELO.MDFE;
                    if (obj.Dados_NFe.NFe_Situacao.Equals(((char)SITUACAO.AUTORIZADA).ToString()) ||
                        obj.Dados_NFe.NFe_Situacao.Equals(((char)SITUACAO.ENCERRADA).ToString()) ||
                        obj.Dados_NFe.NFe_Situacao.Equals(((char)SITUACAO.CANCELADA).ToString()))
                    {
                        SaidaUI_ExportarNFe exportar = new SaidaUI_ExportarNFe(obj);
                        exportar.ShowDialog();
                    }
                    else
                        throw new ExceptionFP("Nota Fiscal deve estar Autorizada ou Cancelada para ser exportada");
                }
                else bStatus.Content = "Encontre ou grave uma sequência antes";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        void biEmailMDFe_ItemClick(object sender, ItemClickEventArgs e) => callSendMail();
        /// <summary>
        /// No sequence check is made here; the situation must equal the description of AUTORIZADA
        /// before the e-mail dialog opens.
        /// </summary>
        void callSendMail()
        {
            try
            {
                obj.setTipo_NFe_Emissao = MODELO.MDFE;
                if (obj.Dados_NFe.NFe_Situacao.Equals(SITUACAO.AUTORIZADA.toStringDescription()))
                {
                    MibeVio.Comercial.SaidaUI_Enviar_EmailNFe email = new MibeVio.Comercial.SaidaUI_Enviar_EmailNFe(obj);
                    email.ShowDialog();
                }
                else
                    throw new ExceptionFP("Documento fiscal deve estar autorizado para impressão");
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// A null selection returns early. Choosing the blank first entry assigns the empty Veiculo
        /// to obj and clears the vehicle fields through fillVeiculoDados.
        /// </summary>
        void cbVeiculo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                if (cbVeiculo.SelectedItem == null) return;
                Veiculo z = cbVeiculo.SelectedItem as Veiculo;

                if (z != null)
                {
                    obj.Veiculo = z;
                    fillVeiculoDados();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        void grbSequencia_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            callSearchSeq();
        }
        /// <summary>
        /// After a sequence is picked, the manifest is reloaded by Ide and checked as an MDF-e type
        /// before it replaces obj, so a refused movement leaves obj and the form as they were.
        /// </summary>
        void callSearchSeq()
        {
            bStatus.Content = string.Empty;
            try
            {
                MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_Sequencia busca = new MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_Sequencia(MibeVio.Comercial.SaidaUIs.Venda_RapidaUI_Sequencia.TIPO_BUSCA_SEQUENCIA.MIBEVIO, null, Saida_ConfigBLL.get().Recalcular_Produtos_Movimento);
                busca.Owner = this;
                if (busca.ShowDialog() == true)
                {
                    Movimento mdfe = MovimentoBLL.getMDFe(busca.movimento.Ide);
                    MovimentoBLL.isValidCarregarMovimentoTipoMdfe(mdfe);
                    obj = mdfe;
                    fillForm();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally { if (DXSplashScreen.IsActive) { DXSplashScreen.Close(); } }
        }
        void txtSearch_Seq_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                callSearchMovNF();
        }
        void btnBuscarMov_Click(object sender, RoutedEventArgs e)
        {
            callSearchMovNF();
        }
        /// <summary>
        /// Validates the date range, queries candidate movements with the date kind, range,
        /// sequence, note-number range and plate, then removes those already linked to the manifest
        /// before showing the rest, newest first.
        /// </summary>
        void callSearchMovNF()
        {
            try
            {
                bStatus.Content = string.Empty;
                isValidSearchMov();

                lmb = new List<Movimento>();
                lmb = MovimentoBLL.listSearchMovByMDFe(
                    cbTipoDataMov.getIntValue(),
                    txtDataIN.getDateTimeValue(),
                    txtDataFN.getDateTimeValue(),
                    txtSearch_Seq.Text.toInt(),
                    txtNotaInicial.Text.toInt(),
                    txtNotaFinal.Text.toInt(),
                    txtPlacaSearch.Text
                    );
                lmb.RemoveAll(i => listIdeMovAdicinados.Contains(i.Ide));
                fillSearchMovNF();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Both dates are required and must be in order; for example an initial date of the 10th
        /// with a final date of the 9th raises the third message.
        /// </summary>
        void isValidSearchMov()
        {
            if (txtDataIN.getDateTimeValue().isDefaultDate()) throw new ExceptionFP("Data inicial é obrigatório");
            if (txtDataFN.getDateTimeValue().isDefaultDate()) throw new ExceptionFP("Data final é obrigatório");
            if (txtDataIN.getDateTimeValue() > txtDataFN.getDateTimeValue()) throw new ExceptionFP("Data inicial não pode ser superior a data final");
        }
        void btnAdicionarMov_Click(object sender, RoutedEventArgs e)
        {
            addMovInMDFe();
        }
        /// <summary>
        /// Each selected movement is added to obj; a client whose city has an empty Ide first gets
        /// its Cidades resolved from its UF and city name. The finally block runs even when
        /// validation or an add throws, so rows added before the failure still leave the search
        /// grid and show among the added documents.
        /// </summary>
        void addMovInMDFe()
        {
            try
            {
                bStatus.Content = string.Empty;
                isValidForAddMovInMDFe();

                List<Movimento> movs = tblNota.GetSelectedRows().Select(i => i.Row as Movimento).ToList();
                foreach (var item in movs)
                {
                    if (item.Cli_For.Cidades.Ide.Equals(Guid.Empty)) item.Cli_For.Cidades = CidadesBLL.get(item.Cli_For.UF, item.Cli_For.Cidade);
                    obj.addMDFeMovimento(item);
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                listIdeMovAdicinados = obj.MDFeOnlyAtivos.Where(i => i.Tipo.Equals((int)MovimentoMDFe.TIPO.DOC_ANT)).Select(i => i.MovimentoRelacionado.Ide).ToList();
                lmb.RemoveAll(i => listIdeMovAdicinados.Contains(i.Ide));
                fillMovInMDFe();
            }
        }
        void isValidForAddMovInMDFe()
        {
            if (tblNota.GetSelectedRows().Count.Equals(0)) throw new ExceptionFP("Selecione ao menos um movimento.");

        }
        void btnRetirarMov_Click(object sender, RoutedEventArgs e)
        {
            delMovInMDFe();
        }
        /// <summary>
        /// Removes the selected related-document rows from obj and puts their movements back into
        /// lmb, so they can be re-added without searching again.
        /// </summary>
        void delMovInMDFe()
        {
            try
            {
                bStatus.Content = string.Empty;
                isValidForDelMovInMDFe();

                List<MovimentoMDFe> movs = tblNFAdicionada.GetSelectedRows().Select(i => i.Row as MovimentoMDFe).ToList();
                obj.removeMDFeMovimento(movs);
                lmb.AddRange(movs.Select(i => i.MovimentoRelacionado).ToList());
                fillMovInMDFe();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        void isValidForDelMovInMDFe()
        {
            if (tblNFAdicionada.GetSelectedRows().Count.Equals(0)) throw new ExceptionFP("Selecione ao menos um movimento adicionado.");
        }
        /// <summary>
        /// Shows active DOC_ANT rows, newest related movement first and, within a date, highest
        /// sequence first. The search, loading and unloading grids are refreshed as well; through
        /// fillDescarregamento this also re-runs controlaUFDescarregamento. The cargo total is
        /// shown with the "n" format.
        /// </summary>
        void fillMovInMDFe()
        {
            gcNFAdicionada.ItemsSource = obj.MDFeOnlyAtivos.Where(i => i.Tipo.Equals((int)MovimentoMDFe.TIPO.DOC_ANT))
                                                            .OrderByDescending(i => i.MovimentoRelacionado.Data)
                                                            .ThenByDescending(i => i.MovimentoRelacionado.Sequencia);
            gcNFAdicionada.RefreshData();
            gcNFAdicionada.UnselectAll();

            fillSearchMovNF();
            fillCarregamento();
            fillDescarregamento();

            lblTotal_Final.Label = obj.getTotalValorCargaMDFe.ToString("n");
        }
        void fillSearchMovNF()
        {
            gcNota.ItemsSource = lmb.OrderByDescending(i => i.Data).ThenByDescending(i => i.Sequencia);
            gcNota.RefreshData();
            gcNota.UnselectAll();
        }
        #region NFe Avulso
        void cbUFNFeAvulsa_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillCidadesNFeAvulsa();
        }
        /// <summary>
        /// Lists the cities of the UF currently selected in the loose-note UF combo; clearForm and
        /// fillDadosMovimento call it right after changing that UF.
        /// </summary>
        void fillCidadesNFeAvulsa()
        {
            string uf = this.cbUFNFeAvulsa.getStringValue();
            cbCidadeNFeAvulsa.ItemsSource = CidadesBLL.listByUF(uf);
        }
        void btnAdicionarNFeAvulsa_Click(object sender, RoutedEventArgs e)
        {
            addNFeAvulsaInMDFe();
        }
        /// <summary>
        /// Passes the typed key, weight and total plus the chosen city (an empty Cidades when none)
        /// to obj.addMDFeNotaAvulsa; any exception it throws is shown in the status bar and the
        /// grid is not refreshed.
        /// </summary>
        void addNFeAvulsaInMDFe()
        {
            try
            {
                bStatus.Content = string.Empty;
                Cidades c = cbCidadeNFeAvulsa.SelectedItem == null ? new Cidades() : cbCidadeNFeAvulsa.SelectedItem as Cidades;
                obj.addMDFeNotaAvulsa(
                                        txtChaveNFeAvulsa.Text,
                                        this.txtPesoNFeAvulsa.getDecimalValue(),
                                        this.txtTotalNFeAvulsa.getDecimalValue(),
                                        c
                                       );
                fillNotasAvulsas();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        void gcNotaAvulsa_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                delNotaAvulsaInMDFe();
            }
        }
        /// <summary>
        /// The selected loose-note row is marked DELETADO, which takes it out of MDFeOnlyAtivos
        /// while keeping it in obj for the save; the refresh then recomputes the unloading rows and
        /// the total.
        /// </summary>
        void delNotaAvulsaInMDFe()
        {
            try
            {
                bStatus.Content = string.Empty;
                isValidForDelNotaAvulsaInMDFe();

                // The validation already ensured exactly one selected handle, so element 0 of the
                // handle array is the row to delete.
                MovimentoMDFe mdfe = this.gcNotaAvulsa.GetRow(int.Parse(tblNotaAvulsa.Grid.GetSelectedRowHandles().GetValue(0).ToString())) as MovimentoMDFe;
                mdfe.Status = (int)Registro.Status.DELETADO;
                fillNotasAvulsas();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Deleting is refused once the manifest is effective, and also unless exactly one row is
        /// selected.
        /// </summary>
        void isValidForDelNotaAvulsaInMDFe()
        {
            if (obj.Efetivado) throw new ExceptionFP("Movimento já efetivado.");
            if (!(tblNotaAvulsa.Grid.GetSelectedRowHandles().Length == 1)) throw new ExceptionFP("Selecione um registro antes de deletar");
        }
        /// <summary>
        /// Shows active NFE-type rows, then refreshes the unloading grid, since
        /// controlaUFDescarregamento depends on the notes, and the cargo total.
        /// </summary>
        void fillNotasAvulsas()
        {
            gcNotaAvulsa.ItemsSource = obj.MDFeOnlyAtivos.Where(i => i.Tipo.Equals((int)MovimentoMDFe.TIPO.NFE));
            gcNotaAvulsa.RefreshData();
            gcNotaAvulsa.UnselectAll();

            fillDescarregamento();

            lblTotal_Final.Label = obj.getTotalValorCargaMDFe.ToString("n");
        }
        #endregion
        #region Descarregamento
        void cbUFDescarregamento_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillCidadesForDescarregamento();
        }
        void fillCidadesForDescarregamento()
        {
            string uf = this.cbUFDescarregamento.getStringValue();
            cbCidadeDescarregamento.ItemsSource = CidadesBLL.listByUF(uf);
        }
        /// <summary>
        /// The chosen city, or an empty Cidades when none is chosen, is passed to
        /// obj.addMDFeDescarregamento; the refresh that follows may mark it deleted again when no
        /// notes exist.
        /// </summary>
        void btnAdicionarDescarregamento_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;

                Cidades c = cbCidadeDescarregamento.SelectedItem == null ? new Cidades() : cbCidadeDescarregamento.SelectedItem as Cidades;
                obj.addMDFeDescarregamento(c);
                fillDescarregamento();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        void gcDescarregamento_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                try
                {
                    bStatus.Content = string.Empty;
                    isValidForDelDescarregamento();

                    MovimentoMDFe mdfe = this.gcDescarregamento.GetRow(int.Parse(tblDescarregamento.Grid.GetSelectedRowHandles().GetValue(0).ToString())) as MovimentoMDFe;
                    mdfe.Status = (int)Registro.Status.DELETADO;
                    fillDescarregamento();
                }
                catch (Exception ex)
                {
                    bStatus.Content = ex.getExceptionMessage();
                }
            }
        }
        void isValidForDelDescarregamento()
        {
            if (obj.Efetivado) throw new ExceptionFP("Movimento já efetivado.");
            if (!(tblDescarregamento.Grid.GetSelectedRowHandles().Length == 1)) throw new ExceptionFP("Selecione um registro antes de deletar");
        }
        /// <summary>
        /// After controlaUFDescarregamento, the grid shows the active unloading rows. When the
        /// first of them has a real city whose UF differs from the unloading combo, the loose-note,
        /// unloading and destination UF combos all switch to that UF and their city lists reload.
        /// Example: branch UF SP and first unloading city in PR makes all three combos PR.
        /// </summary>
        void fillDescarregamento()
        {
            controlaUFDescarregamento();
            gcDescarregamento.ItemsSource = obj.MDFeOnlyAtivosDescarregamentos;
            gcDescarregamento.RefreshData();

            if (obj.MDFeOnlyAtivosDescarregamentos.Count > 0)
            {
                // A null CidadeDescarregamento becomes an empty Cidades, whose empty Ide skips the
                // UF switch.
                Cidades cid = obj.MDFeOnlyAtivosDescarregamentos.FirstOrDefault().CidadeDescarregamento ?? new Cidades();
                if (!cid.Ide.Equals(Guid.Empty) && !cid.UF.equalsIgnoreCaseAccents(cbUFDescarregamento.getStringValue()))
                {
                    cbUFNFeAvulsa.selectIndexFromStringValue(cid.UF);
                    cbUFDescarregamento.selectIndexFromStringValue(cid.UF);
                    cbUFDestino.selectIndexFromStringValue(cid.UF);

                    fillCidadesNFeAvulsa();
                    fillCidadesForDescarregamento();
                    fillCidadesDestino();

                    //So alterar UI cidade destino se nao existir nenhum movimento de descarregamento na cidade setada na cidade destino
                    if (obj.MDFeOnlyAtivosDescarregamentos.FindIndex(i => i.CidadeNomeDescarregamento.equalsIgnoreCaseAccents(cbCidadeDestino.getStringValue())).Equals(-1))
                        cbCidadeDestino.SelectedItem = cidadesDestino.Where(i => i.Cidade.equalsIgnoreCaseAccents(cid.Cidade)).FirstOrDefault();
                }
            }
        }
        #endregion
        #region Percurso
        /// <summary>
        /// Adds the UF chosen in the route combo as a PERCURSO row; validation of that UF is left
        /// to obj.addMDFePercurso.
        /// </summary>
        void btnAdicionarPercurso_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;

                obj.addMDFePercurso(cbUFPercurso.getStringValue());
                fillPercurso();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        void gcPercurso_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                try
                {
                    bStatus.Content = string.Empty;
                    isValidForDelPercurso();

                    MovimentoMDFe mdfe = this.gcPercurso.GetRow(int.Parse(tblPercurso.Grid.GetSelectedRowHandles().GetValue(0).ToString())) as MovimentoMDFe;
                    mdfe.Status = (int)Registro.Status.DELETADO;
                    fillPercurso();
                }
                catch (Exception ex)
                {
                    bStatus.Content = ex.getExceptionMessage();
                }
            }
        }
        /// <summary>
        /// Same rule as the other deletes: not once effective, and exactly one selected row.
        /// </summary>
        void isValidForDelPercurso()
        {
            if (obj.Efetivado) throw new ExceptionFP("Movimento já efetivado.");
            if (!(tblPercurso.Grid.GetSelectedRowHandles().Length == 1)) throw new ExceptionFP("Selecione um registro antes de deletar");
        }
        void fillPercurso()
        {
            gcPercurso.ItemsSource = obj.MDFeOnlyAtivos.Where(i => i.Tipo.Equals((int)MovimentoMDFe.TIPO.PERCURSO));
            gcPercurso.RefreshData();
        }
        #endregion
        #region Carregamento
        void cbUFCarregamento_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillCidadesForCarregamento();
        }
        void fillCidadesForCarregamento()
        {
            string uf = this.cbUFCarregamento.getStringValue();
            cbCidadeCarregamento.ItemsSource = CidadesBLL.listByUF(uf);
        }
        void btnAdicionarCarregamento_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;

                Cidades c = cbCidadeCarregamento.SelectedItem == null ? new Cidades() : cbCidadeCarregamento.SelectedItem as Cidades;
                // The chosen city, or an empty Cidades when none is chosen, becomes a CARREGAMENTO
                // row.
                obj.addMDFeCarregamento(c);
                fillCarregamento();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        void gcCarregamento_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                try
                {
                    bStatus.Content = string.Empty;
                    isValidForDelCarregamento();

                    MovimentoMDFe mdfe = this.gcCarregamento.GetRow(int.Parse(tblCarregamento.Grid.GetSelectedRowHandles().GetValue(0).ToString())) as MovimentoMDFe;
                    mdfe.Status = (int)Registro.Status.DELETADO;
                    fillCarregamento();
                }
                catch (Exception ex)
                {
                    bStatus.Content = ex.getExceptionMessage();
                }
            }
        }
        void isValidForDelCarregamento()
        {
            if (obj.Efetivado) throw new ExceptionFP("Movimento já efetivado.");
            if (!(tblCarregamento.Grid.GetSelectedRowHandles().Length == 1)) throw new ExceptionFP("Selecione um registro antes de deletar");
        }
        void fillCarregamento()
        {
            gcCarregamento.ItemsSource = obj.MDFeOnlyAtivos.Where(i => i.Tipo.Equals((int)MovimentoMDFe.TIPO.CARREGAMENTO));
            gcCarregamento.RefreshData();
        }
        #endregion
        #region Dados Docs Fiscais
        /// <summary>
        /// Copies series, number, situation, key and protocol from Dados_NFe. The coloured MDF-e
        /// panel appears only when Dados_NFe has a non-empty Ide, and its brush follows the
        /// situation.
        /// </summary>
        void fillDocFiscais()
        {
            txtSerie.EditValue = obj.Dados_NFe.Serie;
            txtNumero.EditValue = obj.Dados_NFe.Numero_Nota;
            txtSituacao.EditValue = obj.Dados_NFe.getNFe_Situacao;
            #region Chave
            txtChaveAcesso.EditValue = obj.Dados_NFe.Chave_Acesso;
            txtProtocoloAutorizacao.EditValue = obj.Dados_NFe.Protocolo_Autorizacao;
            #endregion
            if (!obj.Dados_NFe.Ide.Equals(Guid.Empty))
            {
                txtNumMDFe.Text = obj.Dados_NFe.Numero_Nota.ToString();

                lycMDFe.Visibility = Visibility.Visible;

                // A brush with no gradient stops, used when the situation matches none of the
                // checks below.
                LinearGradientBrush myLinearGradientBrush = new LinearGradientBrush();
                if (obj.Dados_NFe.NFe_Situacao.Equals(((char)SITUACAO.AUTORIZADA).ToString()))
                {
                    myLinearGradientBrush = new LinearGradientBrush(
                      Color.FromRgb(44, 79, 37),
                      Color.FromRgb(69, 112, 63),
                      new Point(0.5, 0.5),
                      new Point(0.5, 1));
                }
                else if (obj.Dados_NFe.NFe_Situacao.Equals(((char)SITUACAO.PENDENTE).ToString()))
                {
                    myLinearGradientBrush = new LinearGradientBrush(
                      Color.FromRgb(255, 175, 75),
                      Color.FromRgb(255, 146, 10),
                      new Point(0.5, 0.5),
                      new Point(0.5, 1));
                }
                else if (obj.Dados_NFe.NFe_Situacao.Equals(((char)SITUACAO.CANCELADA).ToString()))
                {
                    myLinearGradientBrush = new LinearGradientBrush(
                      Color.FromRgb(242, 0, 0),
                      Color.FromRgb(201, 0, 0),
                      new Point(0.5, 0.5),
                      new Point(0.5, 1));
                }
                else if (obj.Dados_NFe.NFe_Situacao.Equals(((char)SITUACAO.Denegada).ToString()))
                {
                    myLinearGradientBrush = new LinearGradientBrush(
                      Color.FromRgb(69, 72, 77),
                      Color.FromRgb(0, 0, 0),
                      new Point(0.5, 0.5),
                      new Point(0.5, 1));
                }
                // A separate if rather than another else-if; the situation can equal only one
                // value, so the outcome is the same.
                if (obj.Dados_NFe.NFe_Situacao.Equals(((char)SITUACAO.ENCERRADA).ToString()))
                {
                    myLinearGradientBrush = new LinearGradientBrush(
                      Color.FromRgb(51, 117, 146),
                      Color.FromRgb(1, 83, 119),
                      new Point(0.5, 0.5),
                      new Point(0.5, 1));
                }
                borderMDFe.BorderBrush = myLinearGradientBrush;
                borderNumMDFe.BorderBrush = myLinearGradientBrush;

                txtMDFe.Background = myLinearGradientBrush;
                txtNumMDFe.Background = myLinearGradientBrush;
            }
            else lycMDFe.Visibility = Visibility.Collapsed;
        }


        #endregion
        /// <summary>
        /// Numbers use the "n0" format: group separators of the current culture and no decimals, so
        /// a tara of 12345.6 shows as 12,346 under a culture using commas.
        /// </summary>
        void fillVeiculoDados()
        {
            txtTipoCarroceria.Text = obj.Veiculo.getTipoCarroceria;
            txtTipoRodado.Text = obj.Veiculo.getTipoRodado;
            txtTara.Text = obj.Veiculo.Tara.ToString("n0");
            txtCapacidadeKG.Text = obj.Veiculo.CapacidadeKG.ToString("n0");
            txtCapacidadeM3.Text = obj.Veiculo.CapacidadeM3.ToString("n0");
            txtPlaca.Text = obj.Veiculo.Placa;
            txtPlacaUF.Text = obj.Veiculo.Placa_UF;
            txtRenavam.Text = obj.Veiculo.Renavam;
            txtRNTRC.Text = obj.Veiculo.RNTC;
            txtCodigoInternoVeiculo.Text = obj.Veiculo.CodigoInternoVeiculo;
            cbCategoriaVeicular.selectIndexFromIntValue(obj.Veiculo.CategoriaVeicular);           
        }
        /// <summary>
        /// Restores header fields from obj. An empty UFIniMDFe or UFFimMDFe falls back to the
        /// branch's UF, and cities are reloaded only after the UF combos are set. The destination
        /// city is looked up from the stored UF and name, falling back to the branch city when the
        /// lookup returns null. An effective manifest disables the header inputs, and a manifest in
        /// an issued situation disables the ANTT add buttons.
        /// </summary>
        void fillDadosMovimento()
        {
            if (obj.UFIniMDFe.Equals(string.Empty))
                cbUFOrigem.selectIndexFromStringValue(Login.get.Filial.UF);
            else
                cbUFOrigem.selectIndexFromStringValue(obj.UFIniMDFe);

            if (obj.UFFimMDFe.Equals(string.Empty))
            {
                cbUFNFeAvulsa.selectIndexFromStringValue(Login.get.Filial.UF);
                cbUFDescarregamento.selectIndexFromStringValue(Login.get.Filial.UF);
                cbUFDestino.selectIndexFromStringValue(Login.get.Filial.UF);
            }
            else
            {
                cbUFNFeAvulsa.selectIndexFromStringValue(obj.UFFimMDFe);
                cbUFDescarregamento.selectIndexFromStringValue(obj.UFFimMDFe);
                cbUFDestino.selectIndexFromStringValue(obj.UFFimMDFe);
            }

            fillCidadesNFeAvulsa();
            fillCidadesForDescarregamento();
            fillCidadesDestino();

            if (obj.UFFimMDFe.Equals(string.Empty))
                cbCidadeDestino.SelectedItem = cidadesDestino.Where(i => i.Cidade.equalsIgnoreCaseAccents(Login.get.Filial.Cidade)).FirstOrDefault();
            else
            {
                // The stored city name is resolved through CidadesBLL, then matched by name in
                // cidadesDestino; a name missing from the current UF's list leaves the combo with
                // no selection.
                Cidades cid = CidadesBLL.get(obj.UFFimMDFe, obj.CidadeFimMDFe) ?? Login.get.Filial.Cidades;
                cbCidadeDestino.SelectedItem = cidadesDestino.Where(i => i.Cidade.equalsIgnoreCaseAccents(cid.Cidade)).FirstOrDefault();
            }
            // A default date leaves the field as clearForm left it (empty).
            if (!obj.Data_Saida.isDefaultDate()) txtInicioViagem.EditValue = obj.Data_Saida;
            cbUnidMedidaCarga.selectIndexFromIntValue(obj.CodUnidMedidaCargaMDFe);
            txtObs.EditValue = obj.Observacao;

            cbVeiculo.IsEnabled = !obj.Efetivado;
            cbUFOrigem.IsEnabled = !obj.Efetivado;
            cbCidadeDestino.IsEnabled = !obj.Efetivado;
            txtInicioViagem.IsEnabled = !obj.Efetivado;
            cbUnidMedidaCarga.IsEnabled = !obj.Efetivado;
            txtObs.IsEnabled = !obj.Efetivado;

            btnAdicionarCiot.IsEnabled = btnAdicionarValePedagio.IsEnabled = btnAdicionarInfoContratante.IsEnabled = btnAdicionarInfoPagamento.IsEnabled =
                btnAdicionarComponente.IsEnabled = btnAdicionarPrazo.IsEnabled = !statusParaBloqueioEdicaoMdfe.Contains(obj.MDFe__NFe_Situacao);
        }
        private void cbUFDestino_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillCidadesDestino();
        }
        /// <summary>
        /// Replaces cidadesDestino as well as the combo source, so later name matches search the
        /// cities of the UF now selected.
        /// </summary>
        void fillCidadesDestino()
        {
            string uf = this.cbUFDestino.getStringValue();
            cidadesDestino = CidadesBLL.listByUF(uf);
            cbCidadeDestino.ItemsSource = cidadesDestino;
        }
        /// <summary>
        /// Any change empties the typed name and CPF. The hand-typed driver group is visible only
        /// when the selected entry has an empty Ide, such as the blank first entry, or when nothing
        /// is selected.
        /// </summary>
        void cbCondutores_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                Guid ide = cbCondutores.SelectedItem == null ? Guid.Empty : (cbCondutores.SelectedItem as Funcionario).Ide;
                txtCondutorNome.Text = string.Empty;
                txtCondutorCPF.Text = string.Empty;

                if (ide.isEmpty())
                    this.llgCondutorAvulso.Visibility = Visibility.Visible;
                else
                    this.llgCondutorAvulso.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// The blank entry takes name and CPF from the typed fields; a real employee uses its own
        /// Nome and CPF. The row is added to obj, the grid is refreshed, and the inputs are reset
        /// to the blank entry.
        /// </summary>
        void btnAdicionarCondutor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;

                Funcionario f = cbCondutores.SelectedItem == null ? new Funcionario() : cbCondutores.SelectedItem as Funcionario;


                string nome = string.Empty, cpf = string.Empty;
                if (f.Ide.isEmpty())
                {
                    // DisplayText is the text as the editors show it, so any display formatting is
                    // kept in the stored values.
                    nome = txtCondutorNome.DisplayText;
                    cpf = txtCondutorCPF.DisplayText;
                }
                else
                {
                    nome = f.Nome;
                    cpf = f.CPF;
                }
                obj.addMDFeCondutor(nome, cpf, true);
                fillCondutor();
                clearCamposCondutor();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        void gcCondutor_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                try
                {
                    bStatus.Content = string.Empty;
                    isValidForDelCondutor();

                    MovimentoMDFe mdfe = this.gcCondutor.GetRow(int.Parse(tblCondutor.Grid.GetSelectedRowHandles().GetValue(0).ToString())) as MovimentoMDFe;
                    mdfe.Status = (int)Registro.Status.DELETADO;
                    fillCondutor();
                }
                catch (Exception ex)
                {
                    bStatus.Content = ex.getExceptionMessage();
                }
            }
        }
        /// <summary>
        /// Only pending drivers can be deleted. Unlike the other grids, Efetivado is not checked,
        /// so a driver added after effectivation can still be removed until it is sent.
        /// </summary>
        void isValidForDelCondutor()
        {
            if (!(tblCondutor.Grid.GetSelectedRowHandles().Length == 1)) throw new ExceptionFP("Selecione um registro antes de deletar");
            MovimentoMDFe o = this.gcCondutor.GetRow(int.Parse(tblCondutor.Grid.GetSelectedRowHandles().GetValue(0).ToString())) as MovimentoMDFe;
            if (!o.CondutorPendente) throw new ExceptionFP("Condutor já efetivado.");
        }
        /// <summary>
        /// Shows active CONDUTOR rows; the CondutorPendente flag on each row drives both the delete
        /// rule and callEnviarCondutor.
        /// </summary>
        void fillCondutor()
        {
            gcCondutor.ItemsSource = obj.MDFeOnlyAtivos.Where(i => i.Tipo.Equals((int)MovimentoMDFe.TIPO.CONDUTOR));
            gcCondutor.RefreshData();
        }
        /// <summary>
        /// Returns the combo to the blank entry, which also fires cbCondutores_SelectedIndexChanged
        /// when the index changes.
        /// </summary>
        void clearCamposCondutor()
        {
            cbCondutores.SelectedIndex = 0;
            txtCondutorNome.EditValue = string.Empty;
            txtCondutorCPF.EditValue = string.Empty;
        }

        #region CIOT e VALE PEDAGIO

        #region Vale Pedagio
        /// <summary>
        /// Requires supplier CNPJ, a payer document, a non-zero value and a vehicle category. The
        /// payer field takes the CNPJ when it is filled and the CPF otherwise. The entry goes into
        /// infANTT only, so it is persisted on the next saveForm.
        /// </summary>
        void btnAdicionarValePedagio_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.resetContent();

                if (txtValePedagioCnpjFornecedor.getStringValue().isEmpty()) throw new Exception("Informe o CNPJ da fornecedora.");
                if (txtValePedagioCnpjPagamento.getStringValue().isEmpty() && txtValePedagioCpfPagamento.getStringValue().isEmpty()) throw new Exception("CNPJ / CPF obrigatório.");
                if (txtValorPedagio.getDecimalValue().isZero()) throw new Exception("Informe o valor do pegadio.");
                // The category comes from the combo in the vehicle section, not from the voucher
                // inputs.
                if (cbCategoriaVeicular.getIntValue().isZero()) throw new Exception("Informe a categoria veicular.");

                ValePedagioViewModel valePedagio = new ValePedagioViewModel()
                {
                    CnpjFornecedor = txtValePedagioCnpjFornecedor.getStringValue(),
                    CnpjCpfPagamento = txtValePedagioCnpjPagamento.getStringValue().isEmpty() ? txtValePedagioCpfPagamento.getStringValue() : txtValePedagioCnpjPagamento.getStringValue(),
                    NumeroComprovante = txtNumeroComprovante.getStringValue(),
                    ValorPedagio = txtValorPedagio.getDecimalValue(),
                    TipoValePedagio = cbTipoValePedagio.getIntValue(),
                    CategoriaVeicular = cbCategoriaVeicular.getIntValue()
                };

                infANTT.ListValePedagio.Add(valePedagio);
                fillValePedagio();
                clearCamposValePedagio();
            }
            catch (Exception e2)
            {
                bStatus.setExceptionMessage(e2);
            }
        }
        /// <summary>
        /// The final visibility call also empties both payer fields, so either way they end up
        /// blank.
        /// </summary>
        void clearCamposValePedagio()
        {
            txtValorPedagio.EditValue = 0M;
            cbTipoValePedagio.selectIndexFromIntValue((int)TipoValePedagioEnumerator.POSSUI_TAG);

            cbCnpjCpf.selectIndexFromIntValue((int)CnpjCpfEnumerator.BRANCO);
            txtValePedagioCpfPagamento.EditValue = txtValePedagioCnpjPagamento.EditValue = txtValePedagioCnpjFornecedor.EditValue = txtNumeroComprovante.EditValue = string.Empty;

            changeVisibilityCnpjCpf();
        }
        void fillValePedagio()
        {
            gcValePedagio.ItemsSource = infANTT.ListValePedagio;
            gcValePedagio.RefreshData();
        }
        void cbCnpjCpf_EditValueChanged(object sender, EditValueChangedEventArgs e) => changeVisibilityCnpjCpf();
        /// <summary>
        /// The CNPJ field shows only for CNPJ; the CPF field shows for every other choice,
        /// including BRANCO. Both fields are emptied on every change, so switching type discards
        /// what was typed.
        /// </summary>
        void changeVisibilityCnpjCpf()
        {
            liValePedagioCnpjPagamento.Visibility = cbCnpjCpf.getIntValue().Equals((int)CnpjCpfEnumerator.CNPJ).toVisibility();
            liValePedagioCpfPagamento.Visibility = cbCnpjCpf.getIntValue().isNotEquals((int)CnpjCpfEnumerator.CNPJ).toVisibility();
            txtValePedagioCnpjPagamento.EditValue = txtValePedagioCpfPagamento.EditValue = string.Empty;
        }
        /// <summary>
        /// Deleting is refused when the manifest is in an issued situation or no row is selected;
        /// the removal lives in infANTT until the next save.
        /// </summary>
        void gcValePedagio_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Delete))
            {
                try
                {
                    bStatus.resetContent();
                    verificacaoDeMdfeEmitida();

                    gcValePedagio.validSelectedRow();    //Verifica se está selecionado algum registro.

                    infANTT.ListValePedagio.Remove(gcValePedagio.getSelectedItem<ValePedagioViewModel>());
                    fillValePedagio();
                }
                catch (Exception ex)
                {
                    bStatus.setExceptionMessage(ex);
                }
            }
        }
        #endregion

        #region CIOT

        void cbCnpjCpfCiot_EditValueChanged(object sender, EditValueChangedEventArgs e) => changeVisibilityCnpjCpfCiot();
        /// <summary>
        /// Unlike the toll-voucher version, CPF shows only for CPF, so BRANCO hides both fields and
        /// the add button then fails with the document-required message.
        /// </summary>
        void changeVisibilityCnpjCpfCiot()
        {
            liCiotCnpjPagamento.Visibility = cbCnpjCpfCiot.getIntValue().Equals((int)CnpjCpfEnumerator.CNPJ).toVisibility();
            liCiotCpfPagamento.Visibility = cbCnpjCpfCiot.getIntValue().Equals((int)CnpjCpfEnumerator.CPF).toVisibility();
            txtCiotCnpjPagamento.EditValue = txtCiotCpfPagamento.EditValue = string.Empty;
        }
        /// <summary>
        /// The CIOT must be exactly 12 characters: a 12-character value passes, and 11 or 13
        /// characters raise the "incomplete" message. A payer CNPJ or CPF is required, the CNPJ
        /// winning when both have text.
        /// </summary>
        void btnAdicionarCiot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.resetContent();

                //Valida ciot
                if (txtCiot.getStringValue().isEmpty()) throw new Exception("CIOT obrigatório.");
                if (txtCiot.getStringValue().Length.isNotEquals(12)) throw new Exception("O número do CIOT está incompleto.");
                if (txtCiotCnpjPagamento.getStringValue().isEmpty() && txtCiotCpfPagamento.getStringValue().isEmpty()) throw new Exception("CNPJ / CPF obrigatório.");

                CiotViewModel ciot = new CiotViewModel()
                {
                    Ciot = txtCiot.getStringValue(),
                    CnpjCpfCiot = txtCiotCnpjPagamento.getStringValue().isEmpty() ? txtCiotCpfPagamento.getStringValue() : txtCiotCnpjPagamento.getStringValue()
                };

                infANTT.ListCiot.Add(ciot);
                fillCiot();
                clearCamposCiot();
            }
            catch (Exception e2)
            {
                bStatus.setExceptionMessage(e2);
            }
        }
        void fillCiot()
        {
            gcCiot.ItemsSource = infANTT.ListCiot;
            gcCiot.RefreshData();
        }
        /// <summary>
        /// Same guards as the other ANTT deletes: not in an issued situation, and a row must be
        /// selected.
        /// </summary>
        void gcCiot_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Delete))
            {
                try
                {
                    bStatus.resetContent();
                    verificacaoDeMdfeEmitida();

                    gcCiot.validSelectedRow();    //Verifica se está selecionado algum registro.

                    infANTT.ListCiot.Remove(gcCiot.getSelectedItem<CiotViewModel>());
                    fillCiot();
                }
                catch (Exception ex)
                {
                    bStatus.setExceptionMessage(ex);
                }
            }
        }
        void clearCamposCiot()
        {
            cbCnpjCpfCiot.selectIndexFromIntValue((int)CnpjCpfEnumerator.BRANCO);
            txtCiotCnpjPagamento.EditValue = txtCiotCpfPagamento.EditValue = txtCiot.EditValue = string.Empty;
            changeVisibilityCnpjCpfCiot();
        }
        #endregion

        #endregion

        #region Informações Do Contrato

        /// <summary>
        /// A contractor is required. Number and value must be given together or both left out: an
        /// empty number with value 500 fails, as does number "A1" with value 0, while empty and 0
        /// passes. The document stored is the contractor's CNPJ field.
        /// </summary>
        void btnAdicionarInfoContratante_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                if (pessoaContratante.Pessoa.Ide.isEmpty()) throw new Exception("Informe o contratante.");
                if ((txtNumeroContrato.getStringValue().isEmpty() && txtValorContrato.getDecimalValue().isGreaterThanZero()) ||
                    (txtNumeroContrato.getStringValue().isNotEmpty() && txtValorContrato.getDecimalValue().isZero())) throw new Exception("Para adicionar informações do contrato é obrigatório informar número e valor do contrato.");

                var informacaoContrato = new InformacaoContratoViewModel()
                {
                    NomeContratante = pessoaContratante.Pessoa.Nome,
                    CnpjCpfContratante = pessoaContratante.Pessoa.CNPJ,
                    NumeroContrato = txtNumeroContrato.getStringValue(),
                    ValorContrato = txtValorContrato.getDecimalValue()
                };

                infANTT.ListInformacaoContrato.Add(informacaoContrato);
                fillInfoContrato();
                clearCamposInfoContrato();
            }
            catch (Exception e2)
            {
                bStatus.setExceptionMessage(e2);
            }
        }
        void fillInfoContrato()
        {
            gcInfoContratante.ItemsSource = infANTT.ListInformacaoContrato;
            gcInfoContratante.RefreshData();
        }
        void clearCamposInfoContrato()
        {
            pessoaContratante.Pessoa = new Cli_For();
            txtNumeroContrato.EditValue = string.Empty;
            txtValorContrato.EditValue = 0M;
        }
        void gcInfoContratante_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Delete))
            {
                try
                {
                    bStatus.resetContent();
                    verificacaoDeMdfeEmitida();

                    gcInfoContratante.validSelectedRow();    //Verifica se está selecionado algum registro.

                    infANTT.ListInformacaoContrato.Remove(gcInfoContratante.getSelectedItem<InformacaoContratoViewModel>());
                    fillInfoContrato();
                }
                catch (Exception ex)
                {
                    bStatus.setExceptionMessage(ex);
                }
            }
        }
        #endregion

        #region Informações Do Pagamento

        /// <summary>
        /// createInformacaoPagamento validates and builds the entry, which is then added to infANTT
        /// and the inputs are cleared; any validation error stops before the list changes.
        /// </summary>
        void btnAdicionarInfoPagamento_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                var ip = createInformacaoPagamento();
                infANTT.ListInformacaoPagamentoFrete.Add(ip);
                fillInfoPagamento();
                clearCamposInfoPagamento();
            }
            catch (Exception e2)
            {
                bStatus.setExceptionMessage(e2);
            }
        }
        void fillInfoPagamento()
        {
            gcInfoPagamento.ItemsSource = infANTT.ListInformacaoPagamentoFrete;
            gcInfoPagamento.RefreshData();
        }
        /// <summary>
        /// Bank and agency fields are shown but disabled by default, and Pix and institution CNPJ
        /// are hidden until a payment method is chosen.
        /// </summary>
        void clearCamposInfoPagamento()
        {
            pessoaResponsavelPagamento.Pessoa = new Cli_For();
            txtValorAdiantamentoPagamento.EditValue = txtValorContratoPagamento.EditValue = 0M;
            formaPagamento = new FormaPagamento();
            txtCodigoBanco.EditValue = txtCodigoAgencia.EditValue = txtCnpjInstituicao.EditValue = txtChavePixFormaPagamento.EditValue = string.Empty;
            chkTransporteAltoDesempenho.IsChecked = chkConcordanciaAdiantamento.IsChecked = false;
            cbTipoPermissao.selectIndexFromIntValue((int)TipoPermissaoAntecipacaoPagamentoPrazoEnumerator.Nenhuma);
            liCodigoBanco.IsEnabled = liCodigoAgencia.IsEnabled = false;
            liCodigoBanco.Visibility = liCodigoAgencia.Visibility = Visibility.Visible;
            liChavePix.Visibility = liCnpjInstituicao.Visibility = Visibility.Collapsed;
            cbFormaPagamento.UnselectAllItems();
        }

        /// <summary>
        /// The selected payment's own component and installment lists become the working lists by
        /// reference, so anything added now goes straight into that payment. Both groups are shown,
        /// and their grids are bound to the selected payment's lists.
        /// </summary>
        void gcInfoPagamento_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                gcInfoPagamento.validSelectedRow();
                informacaoPagamentoSelecionada = gcInfoPagamento.getSelectedItem<InformacaoPagamentoFreteViewModel>();

                // With no selected item or null lists, new empty lists are used; they belong to no
                // payment entry.
                listComponente = informacaoPagamentoSelecionada?.ListComponentes ?? new List<ComponentePagamentoFreteViewModel>();
                listPrazo = informacaoPagamentoSelecionada?.ListPrazo ?? new List<InformacoesDePagamentoAPrazoViewModel>();

                lgComponente.Visibility = lgPrazo.Visibility = Visibility.Visible;
                lcInformacoesPagamento.UpdateLayout();
                txtDescricaoPagamento.Focus();
                fillComponente(informacaoPagamentoSelecionada);
                fillPrazo(informacaoPagamentoSelecionada);
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Acts only when a Guid is selected. The full payment method is loaded and the extra
        /// fields are cleared and hidden. Pix shows the key field, a card shows the institution
        /// CNPJ, and anything else loads the bank account to fill bank and agency; these are shown
        /// and enabled only when isContaBancaria is true. The agency keeps digits only, so "1234-5"
        /// becomes "12345".
        /// </summary>
        void cbFormaPagamento_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (cbFormaPagamento.getSelectedGuidValues(ReturnAllSelectEnumerator.SELECIONE).isNotEmpty())
            {
                formaPagamento = FormaPagamentoBLL.get(cbFormaPagamento.getSelectedGuidValues(ReturnAllSelectEnumerator.SELECIONE).FirstOrDefault());

                clearCamposPagamento();

                liCodigoBanco.Visibility = liCodigoAgencia.Visibility = liCnpjInstituicao.Visibility = liChavePix.Visibility = Visibility.Collapsed;

                if (formaPagamento.isPix())
                    liChavePix.Visibility = Visibility.Visible;
                else if (formaPagamento.isCartao())
                    liCnpjInstituicao.Visibility = Visibility.Visible;
                else
                {
                    formaPagamento.ContaBancaria = ContaBancariaBLL.get(formaPagamento.ContaBancaria__Ide);
                    liCodigoBanco.Visibility = liCodigoAgencia.Visibility = formaPagamento.isContaBancaria().toVisibility();
                    liCodigoBanco.IsEnabled = liCodigoAgencia.IsEnabled = formaPagamento.isContaBancaria();
                    txtCodigoBanco.EditValue = formaPagamento.ContaBancaria.getBanco_Completo;
                    txtCodigoAgencia.EditValue = formaPagamento.ContaBancaria.getAgencia_Completa.removeCaracteresExcetoOnlyNumero();
                }
            }
        }

        void clearCamposPagamento()
        {
            txtCodigoBanco.EditValue = txtCodigoAgencia.EditValue = txtCnpjInstituicao.EditValue = txtChavePix.EditValue = string.Empty;
        }

        /*
         Salvar informações do Pagamento do Frete
         */
        InformacaoPagamentoFreteViewModel createInformacaoPagamento()
        {
            validCreateResponsavelPagamento();
            listComponente = new List<ComponentePagamentoFreteViewModel>();
            listPrazo = new List<InformacoesDePagamentoAPrazoViewModel>();
            // Loaded for every method, but its values are used only when isContaBancaria is true.
            var contaBancaria = ContaBancariaBLL.get(formaPagamento.ContaBancaria__Ide);
            var informacaoPagamento = new InformacaoPagamentoFreteViewModel()
            {
                IdeResponsavelPagamento = pessoaResponsavelPagamento.Pessoa.Ide,
                CodigoResponsavelPagamento = pessoaResponsavelPagamento.Pessoa.Codigo.ToString(),
                NomeResponsavelPagamento = pessoaResponsavelPagamento.Pessoa.Nome,
                ListComponentes = listComponente,
                ValorContrato = txtValorContratoPagamento.getDecimalValue(),
                IndicadorAltoDesempenho = chkTransporteAltoDesempenho.IsChecked.Value,
                IndicadorFormaPagamento = formaPagamento.ParcelaQtdeMax > 1,
                ValorAdiantamento = txtValorAdiantamentoPagamento.getDecimalValue(),
                IndicadorDeConcordancia = chkConcordanciaAdiantamento.IsChecked.Value,
                ListPrazo = listPrazo,
                TipoPermissaoAntecipacao = cbTipoPermissao.getIntValue(),
                NumeroBanco = formaPagamento.isContaBancaria() ? contaBancaria.Banco__Codigo.ToString() : txtCodigoBanco.getStringValue(),
                NumeroAgencia = formaPagamento.isContaBancaria() ? contaBancaria.Agencia : txtCodigoAgencia.getStringValue(),
                CnpjInstituicao = txtCnpjInstituicao.getStringValue(),
                ChavePix = txtChavePix.getStringValue()
            };

            listResponsaveis.Add(informacaoPagamento);
            return informacaoPagamento;
        }
        /// <summary>
        /// The extra-data rule passes when the institution CNPJ or the Pix key is filled, or when
        /// both agency and bank are filled; only a bank code with no agency fails, for example.
        /// </summary>
        void validCreateResponsavelPagamento()
        {
            if (pessoaResponsavelPagamento.Pessoa.Ide.isEmpty()) throw new ExceptionFP("Selecione um responsável pelo pagamento do frete.");
            if (formaPagamento.Ide.isEmpty()) throw new ExceptionFP("Selecione uma forma de pagamento.");
            if (txtValorContratoPagamento.getDecimalValue().isZero()) throw new ExceptionFP("Informe o valor do contrato");
            if (txtCnpjInstituicao.getStringValue().isEmpty() && txtChavePix.getStringValue().isEmpty() &&
               (txtCodigoAgencia.getStringValue().isEmpty() || txtCodigoBanco.getStringValue().isEmpty())) throw new ExceptionFP("Informe os dados adicionais relacionados a forma de pagamento");

        }

        /// <summary>
        /// When focus returns to the responsible-person field after editing a selected payment, a
        /// real selected payment must have at least one component, and an installment payment at
        /// least one installment. On failure the message is shown and the groups stay visible.
        /// </summary>
        void liPessoaResponsavel_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (informacaoPagamentoSelecionada.IdeResponsavelPagamento.isNotEmpty() && informacaoPagamentoSelecionada.ListComponentes.isEmpty()) throw new ExceptionFP("Informe um componente.");
                if (informacaoPagamentoSelecionada.IndicadorFormaPagamento && informacaoPagamentoSelecionada.ListPrazo.isEmpty()) throw new ExceptionFP("Informe o(s) prazo(s).");

                //Visibilidade
                lgComponente.Visibility = lgPrazo.Visibility = Visibility.Collapsed;
            }
            catch (ExceptionFP exceptionFP)
            {
                bStatus.setExceptionMessage(exceptionFP);
            }
        }
        /// <summary>
        /// Removes the selected payment entry from infANTT once the issued-situation and selection
        /// checks pass; it leaves the database on the next save.
        /// </summary>
        void gcInfoPagamento_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Delete))
            {
                try
                {
                    bStatus.resetContent();
                    verificacaoDeMdfeEmitida();

                    gcInfoPagamento.validSelectedRow();    //Verifica se está selecionado algum registro.

                    infANTT.ListInformacaoPagamentoFrete.Remove(gcInfoPagamento.getSelectedItem<InformacaoPagamentoFreteViewModel>());
                    fillInfoPagamento();
                }
                catch (Exception ex)
                {
                    bStatus.setExceptionMessage(ex);
                }
            }
        }

        #endregion

        #region Tab -> Componente

        /// <summary>
        /// Any change zeroes the advance and unticks agreement. The advance value shows for
        /// ANTECIPACAO or VALOR_TOTAL, the agreement box only for VALOR_TOTAL.
        /// </summary>
        void cbTipoPermissao_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            txtValorAdiantamentoPagamento.EditValue = 0.0M;
            chkConcordanciaAdiantamento.IsChecked = false;

            liValorAdiantamentoPagamento.Visibility = (cbTipoPermissao.getIntValue().Equals((int)TipoPermissaoAntecipacaoPagamentoPrazoEnumerator.ANTECIPACAO) || 
                                                       cbTipoPermissao.getIntValue().Equals((int)TipoPermissaoAntecipacaoPagamentoPrazoEnumerator.VALOR_TOTAL)).toVisibility();

            chkConcordanciaAdiantamento.Visibility = (cbTipoPermissao.getIntValue().Equals((int)TipoPermissaoAntecipacaoPagamentoPrazoEnumerator.VALOR_TOTAL)).toVisibility();
        }

        /// <summary>
        /// createComponente has already added to listComponente; the argument-free fill then shows
        /// that same list, which after a double-click is the selected payment's list.
        /// </summary>
        void btnAdicionarComponente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                var componente = createComponente();
                fillComponente();
                clearCamposComponente();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        /// <summary>
        /// With an argument, the grid binds to that payment's components; without one, to the
        /// working listComponente.
        /// </summary>
        void fillComponente(InformacaoPagamentoFreteViewModel informacaoPagamentoSelecionada = null)
        {
            gcComponente.ItemsSource = (informacaoPagamentoSelecionada != null ? informacaoPagamentoSelecionada.ListComponentes : listComponente);
            gcComponente.RefreshData();
        }
        /// <summary>
        /// Besides the component inputs, this also resets the payment method, contract and advance
        /// values and both checkboxes.
        /// </summary>
        void clearCamposComponente()
        {
            txtDescricaoPagamento.EditValue = txtCnpjFreteFormaPagamento.EditValue = txtChavePixFormaPagamento.EditValue = string.Empty;
            cbTipoComponente.selectIndexFromIntValue((int)TipoComponentePagamentoFreteEnumerator.Selecione);
            formaPagamento = new FormaPagamento();
            txtValorAdiantamentoPagamento.EditValue = txtValorContratoPagamento.EditValue = txtValorComponentePagamento.EditValue = 0M;
            chkConcordanciaAdiantamento.IsChecked = chkTransporteAltoDesempenho.IsChecked = false;
        }

        /*
         Salva informações do componente.
         */
        ComponentePagamentoFreteViewModel createComponente()
        {
            validCreateComponente();
            var componenteAdicionado = new ComponentePagamentoFreteViewModel()
            {
                IdeComponente = Guid.NewGuid(),
                TipoComponente = cbTipoComponente.getIntValue(),
                ValorComponente = txtValorComponentePagamento.getDecimalValue(),
                DescricaoComponente = txtDescricaoPagamento.getStringValue()
            };

            listComponente.Add(componenteAdicionado);
            return componenteAdicionado;
        }
        /// <summary>
        /// Type Selecione reads as 0 and is refused, as is a zero value.
        /// </summary>
        void validCreateComponente()
        {
            if (cbTipoComponente.getIntValue().isZero()) throw new ExceptionFP("Selecione um tipo de componente.");
            if (txtValorComponentePagamento.getDecimalValue().isZero()) throw new ExceptionFP("Informe o valor do componente.");
        }

        /// <summary>
        /// Removes from listComponente, the list the grid shows without an argument, after the
        /// issued-situation and selection checks.
        /// </summary>
        void gcComponente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Delete))
            {
                try
                {
                    bStatus.resetContent();
                    verificacaoDeMdfeEmitida();

                    gcComponente.validSelectedRow();    //Verifica se está selecionado algum registro.

                    listComponente.Remove(gcComponente.getSelectedItem<ComponentePagamentoFreteViewModel>());
                    fillComponente();
                }
                catch (Exception ex)
                {
                    bStatus.setExceptionMessage(ex);
                }
            }
        }

        #endregion

        #region Informações de pagamento a prazo

        /// <summary>
        /// Focus returns to the installment number so the next installment can be typed at once.
        /// </summary>
        void btnAdicionarPrazo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                var prazo = createPrazo();
                fillPrazo();
                clearCamposPrazo();
                txtNumeroParcela.Focus();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        /// <summary>
        /// With an argument, the grid binds to that payment's installments; without one, to the
        /// working listPrazo.
        /// </summary>
        void fillPrazo(InformacaoPagamentoFreteViewModel informacaoSelecionada = null)
        {
            gcPrazo.ItemsSource = (informacaoSelecionada != null ? informacaoSelecionada.ListPrazo : listPrazo);
            gcPrazo.RefreshData();
        }
        /// <summary>
        /// Due date defaults to today; installment number and value go to zero, which
        /// validCreatePrazo rejects until they are filled.
        /// </summary>
        void clearCamposPrazo()
        {
            txtNumeroParcela.EditValue = 0;
            txtDataVencimento.EditValue = DateTime.Now.Date;
            txtValorParcela.EditValue = 0M;
            cbTipoPermissao.selectIndexFromIntValue((int)TipoPermissaoAntecipacaoPagamentoPrazoEnumerator.Nenhuma);
        }
        /// <summary>
        /// Requires a non-zero installment number and value; the row goes into listPrazo and
        /// therefore into the payment entry that list belongs to.
        /// </summary>
        InformacoesDePagamentoAPrazoViewModel createPrazo()
        {
            validCreatePrazo();
            var informacoesDePagamentoAPrazo = new InformacoesDePagamentoAPrazoViewModel()
            {
                NumeroParcela = txtNumeroParcela.getIntValue(),
                DataVencimento = txtDataVencimento.getDateTimeValue(),
                ValorParcela = txtValorParcela.getDecimalValue(),

            };
            listPrazo.Add(informacoesDePagamentoAPrazo);
            return informacoesDePagamentoAPrazo;
        }
        void validCreatePrazo()
        {
            if (txtNumeroParcela.getIntValue().isZero()) throw new ExceptionFP("Informe a parcela.");
            if (txtValorParcela.getDecimalValue().isZero()) throw new ExceptionFP("Informe o valor da parcela.");
        }
        /// <summary>
        /// Unlike the other ANTT grids there is no issued-situation check; the row is removed only
        /// while obj.MDFeIdentificador is empty, and otherwise the grid is just refreshed with no
        /// message.
        /// </summary>
        void gcPrazo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Delete))
            {
                try
                {
                    bStatus.resetContent();
                    gcPrazo.validSelectedRow();    //Verifica se está selecionado algum registro.

                    if (obj.MDFeIdentificador.isEmpty())
                        listPrazo.Remove(gcPrazo.getSelectedItem<InformacoesDePagamentoAPrazoViewModel>());

                    fillPrazo();
                }
                catch (Exception ex)
                {
                    bStatus.setExceptionMessage(ex);
                }
            }
        }

        #endregion
        /// <summary>
        /// Throws when obj's situation description is in statusParaBloqueioEdicaoMdfe; the delete
        /// handlers for vouchers, CIOT, contracts, payments and components call it first.
        /// </summary>
        void verificacaoDeMdfeEmitida()
        {
            if (statusParaBloqueioEdicaoMdfe.Contains(obj.MDFe__NFe_Situacao))
                throw new ExceptionFP("MDFe já foi emitida.");

        }

        /// <summary>
        /// Public so other windows can write to this status bar; calling it with no argument clears
        /// it.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
