/*
 * Drives a themed client/supplier edit window. Every constructor calls initializeWindow first. It
 * checks access, fills the combos, sets which controls are enabled from permissions, loads the
 * mailing groups, clears the form and sets up the custom OS fields. The constructor that receives
 * a Cli_For then assigns selectedObject and calls fillForm, which copies the entity into the
 * controls. configTela, osConfig, selectedObject and the sel* lists are shared state that these
 * steps read after earlier steps have set them, so the constructors' call order matters.
 */
using DAL;
using Entity;
using TipoMovimentoProduto = Entity.Movimento_Produto.TIPO;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Parameter;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace MibeVio.CRM
{
  /// <summary>
  /// Interaction logic for ClienteUI.xaml
  /// </summary>
  public partial class ClienteUI : DevExpress.Xpf.Core.ThemedWindow, IDisposable
  {
    /// <summary>
    /// The parameterless constructor replaces this with a new Foto; hasFoto shows the image from
    /// selectedObject.Foto, not from this field.
    /// </summary>
    public Foto selFoto = new Foto();

    //Endereços.
    private Pais selPais = new Pais();
    /// <summary>
    /// Holds the logged-in branch's city after fillCidadeEUfPadrao; only the parameterless
    /// constructor runs that.
    /// </summary>
    private Cidades selCidade = new Cidades();
    /// <summary>
    /// fillForm sets this from selectedObject.Veiculo and shows its Codigo (blank when zero) and
    /// getNome.
    /// </summary>
    private Veiculo selVeiculo = new Veiculo();
    /// <summary>
    /// This instance only lasts until initializeWindow replaces it with CliForConfigBLL.get().
    /// </summary>
    private CliForConfig configTela = new CliForConfig();

    /// <summary>
    /// When true, fillForm copies the record into the controls even when its Codigo is zero.
    /// </summary>
    private bool addExterno = false;

    private PessoaReceituario pessoa = new PessoaReceituario();
    /// <summary>
    /// Index 0 is always a blank TabelaPreco added by fillComboTabelas, so the combo can show no
    /// table.
    /// </summary>
    private List<TabelaPreco> selTabelaPreco = new List<TabelaPreco>();
    /// <summary>
    /// Set from EnderecosOnlyAtivo, so inactive addresses never reach gridEnderecos.
    /// </summary>
    private List<EnderecoPessoa> selEnderecos = new List<EnderecoPessoa>();
    private List<Cli_For_Contato> selContatos = new List<Cli_For_Contato>();
    private List<Grupo_Mala_Direta> selGrupos = new List<Grupo_Mala_Direta>();
    private List<Cli_For_Grupo_Mala_Direta> selGruposAdd = new List<Cli_For_Grupo_Mala_Direta>();
    private List<AreaEntrega> listAreaEntrega = new List<AreaEntrega>();

    private bool confirmOnClose = false;
    private bool permiteHistorico = false;

    /// <summary>
    /// Holds the enum member's name ("S") as a string, not its numeric value.
    /// </summary>
    private string tipoMovimentoProduto = TipoMovimentoProduto.S.ToString();
    private Guid ideClienteBackup = System.Guid.Empty;

    /// <summary>
    /// selectedObject is set before initializeWindow because initializeWindow calls
    /// fillCampoPersonalizadoOS, which reads the OsIdentificador fields of selectedObject.
    /// </summary>
    public ClienteUI()
    {
      selectedObject = new Cli_For();
      selFoto = new Foto();
      closeOnSave = false;
      initializeWindow();

      // This check runs after initializeWindow, so it reads the loaded configuration rather than
      // the default instance.
      if(configTela.BloquearGeradorCodigo)
        txtCodigo.IsEnabled = false;

      fillCidadeEUfPadrao();
      fillReceituario();
    }

    // Enviar true no terceiro parametro valida se o usuario logado tem acesso a essa tela. (Padrão true).
    public ClienteUI(Cli_For o , bool addExt = false, bool validUser = true, bool goToParcelamentos = false)
    {
      // The same validUser flag both skips the active-user check and sets permiteHistorico.
      addExterno = addExt;
      permiteHistorico = validUser;

      // initializeWindow runs clearForm and fillCampoPersonalizadoOS before o is assigned;
      // fillForm later rewrites those fields from the real record.
      initializeWindow(validUser);

      selectedObject = o;

      // The access check runs here and again inside fillForm. A failure here propagates to whoever
      // creates the window, while the same failure inside fillForm is caught and shown in bStatus.
      BLL.Cli_ForBLL.isValidAcessarPessoa(selectedObject);
      fillForm();

      // Runs after fillForm so the instalment tab opens with the record already loaded.
      if (goToParcelamentos)
        selectAndShowAbaParcelamentos();
    }
    /// <summary>
    /// Unlike the parameterless constructor, this one fills neither the default city nor the
    /// receituario; it only sets closeOnSave from the argument.
    /// </summary>
    public ClienteUI(Boolean close)
    {
      selectedObject = new Cli_For();
      closeOnSave = close;
      initializeWindow();
    }


    /// <summary>
    /// Has no body, so disposing the window releases nothing beyond what the window itself does.
    /// </summary>
    public void Dispose()
    {
    }

    /// <summary>
    /// Leaves selCidade set, the city shown and the IBGE code looked up. The bare throw rethrows
    /// with the original stack trace.
    /// </summary>
    void fillCidadeEUfPadrao()
    {
      try
      {
        selCidade = Entity.Login.get.Filial.Cidades.deepCloneByExpressionTree();
        fillCidade();
        getCodigoIbge();
      }
      catch (Exception)
      {
        throw;
      }
    }

    public RecebiveisSuperBuscaParameter recebiveisSuperBuscaParameter = new RecebiveisSuperBuscaParameter();
    Util.Collections.DateRangeVr dateRange = new Util.Collections.DateRangeVr();
    private MovimentoOsConfig osConfig = new MovimentoOsConfig();
    /// <summary>
    /// Static, so it is shared by every ClienteUI instance; once one window sets it, later windows
    /// skip registration.
    /// </summary>
    private static bool selectAllHandlerRegistered = false;

    /// <summary>
    /// When validUser is false, only the active-user serial check is skipped; the screen permission
    /// check further down still runs.
    /// </summary>
    private void initializeWindow(bool validUser = true)
    {
      if (validUser)
        App.valCurrentUserActive(Entity.Login.get.TipoSerial);

      // The theme is set before InitializeComponent so the controls are created with it applied.
      DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Entity.Login.get.User.getTheme());
      InitializeComponent();

      configTela = BLL.Configs.CliForConfigBLL.get();
      // The plate-lookup page is shown only when the branch has a non-empty plate API token.
      rpgApiPlacas.IsVisible = Entity.Login.get.Filial.TokenApiPlacas.isNotEmpty();
      fillComboTabelas();

      cbTipo_Contato.fillFrom_TIPO_CONTATO();

      cbSituacaoSpc.fillFrom_SituacaoSpc();
      cbTipoParentesco.ItemsSource = Util.Enum<Util.Enumerators.TipoParentesco>.toItemCombobox;
      cbeSexo.fillByEnum<Util.Enumerators.Sexo>();
      cbDependenteTipo.fillByEnum<Util.Enumerators.TipoParentesco>();
      cbRaca.fillByEnum<Cli_For.TipoRaca>();
      cbGrauInstrucao.fillByEnum<Cli_For.TipoGrauInstrucao>();
      cbSituacaoEstadoCivil.fillByEnum<Cli_For.TipoSituacaoEstadoCivil>();
      cbRegimeComunhao.fillByEnum<Cli_For.TipoRegimeComunhao>();
      cbPorConta.fillTipoFreteForConfig();
      // All four date-type combos get the same enum list, called with true.
      foreach (var cb in new[] { cbTipoDataCheque, cbTipoDataCartao, cbTipoDataParcelado, cbTipoDataPix })
        cb.fillByEnum<Entity.Enumerators.CommonEnumerators.TipoDataFinanceiroEnumerators>(true);

      // Fills the delivery-area combo.
      fillCbAreaEntrega();

      //Validação da Permissao
      BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.ClienteFornecedor, TipoPermissionEnumerator.Acessar);
      // Logs the access only after valPermissao has returned, so the entry follows a successful
      // check.
      BLL.LogBLL.save(TipoPermissionEnumerator.Acessar, Entity.Tela.ClienteFornecedor.logAcessou(), Entity.Tela.ClienteFornecedor);

      // Each call checks a "not allowed" screen entry, and its boolean result becomes IsEnabled as
      // is, with no negation.
      tabItemFinanceiro.IsEnabled = BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.CliForNaoAlteraAbaFinanceira, TipoPermissionEnumerator.Permitir);
      this.chkInativo.IsEnabled = BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteInativarClienteFornecedor, TipoPermissionEnumerator.Permitir);
      this.chkBloqueado.IsEnabled = BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteBloquearClienteFornecedor, TipoPermissionEnumerator.Permitir);
      this.chkNao_Mala_Direta.IsEnabled = BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteRemoverClienteFornecedorMalaDireta, TipoPermissionEnumerator.Permitir);
      this.chkSolicitaContatoSaida.IsChecked = configTela.SolicitaContatoSaida;

      // Without this permission, the password button keeps its default visibility.
      if (BLL.PermissionValidatorBLL.valPermissaoBool(Tela.PermiteVisualizarSenha, TipoPermissionEnumerator.Permitir))
        this.txtSenhaVenda.ShowPasswordButtonVisibility = DevExpress.Xpf.Editors.ShowPasswordButtonVisibility.FormView;

      // The result is negated here because it feeds IsReadOnly rather than IsEnabled.
      this.txtSenhaVenda.IsReadOnly = !BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermitirAlterarSenhaCliente, TipoPermissionEnumerator.Permitir);

      selGrupos = BLL.Grupo_Mala_DiretaBLL.listAll();
      cbGrupo.ItemsSource = selGrupos;
      cbGrupo.RefreshData();

      // Runs after every combo and grid source is assigned, so the cleared state applies to
      // populated controls.
      clearForm();


      // Turns off the loading overlay on the five transaction grids.
      gcMovimento.ShowLoadingPanel = false;
      gcMovimentoProduto.ShowLoadingPanel = false;
      gcCheque.ShowLoadingPanel = false;
      gcCartao.ShowLoadingPanel = false;
      gcParcelamento.ShowLoadingPanel = false;

      // This registers a class handler for every TextEdit in the application, not just this
      // window, and it is added only once per application session.
      if (!selectAllHandlerRegistered)
      {
        // The flag is set before the handler is registered; the handler selects all text whenever
        // any TextEdit gains focus.
        selectAllHandlerRegistered = true;
        EventManager.RegisterClassHandler(typeof(DevExpress.Xpf.Editors.TextEdit), GotFocusEvent,
            new RoutedEventHandler((o, e) => { ((DevExpress.Xpf.Editors.TextEdit)o).SelectAll(); }));
      }

      // Needs selectedObject to be non-null, because it reads its OsIdentificador fields.
      fillCampoPersonalizadoOS();
      createFiliasCydaros();

      // With this mask, "11 3456-7890" is accepted (a digit from 2 to 8 after the area code) and
      // so is "11 91234-5678" ("91" then three digits). Text such as "11 1234-5678" is rejected.
      if (configTela.UtilizaMascaraDddParaFone1)
      {
        this.txtFone1.MaskType = DevExpress.Xpf.Editors.MaskType.Regular;
        this.txtFone1.Mask = @"[1-9]{2} ([2-8]|9[1-9])[0-9]{3}\-[0-9]{4}";
        this.txtFone1.MaskUseAsDisplayFormat = true;
      }

      // Lists only active payment methods, showing Descricao and keeping Ide as the value.
      cbFormasPagamento.listToComboBoxEditItem<FormaPagamento>(BLL.FormaPagamentoBLL.listAllOnlyAtivo(), "Descricao", "Ide");
    }

    /// <summary>
    /// Enables or disables the credit-limit editor from the limit permission.
    /// </summary>
    private void setAlteracaoLimite()
    {
      txtLimiteCredito.IsEnabled = BLL.PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPodeAlterarLimite, TipoPermissionEnumerator.Permitir);
    }

    /// <summary>
    /// Items are appended to the existing list, so each call adds another blank entry and another
    /// copy of the tables.
    /// </summary>
    void fillComboTabelas()
    {
      selTabelaPreco.Add(new TabelaPreco()); //Item vazio
      selTabelaPreco.AddRange(BLL.TabelaPrecoBLL.listAll(false));
      cbxTabela.ItemsSource = selTabelaPreco;

      cbxTabela.RefreshData();
    }

    void fillForm()
    {
      try
      {
        BLL.Cli_ForBLL.isValidAcessarPessoa(selectedObject);

        // For example, a new record with Codigo 0 outside bridge mode and without addExterno skips
        // this block and keeps the cleared form; fillReceituario still runs below it.
        if (addExterno || selectedObject.Codigo.isNotZero() || (Entity.Login.get.ModoBridge && selectedObject.Codigo.isZero()))
        {
          txtIde.EditValue = selectedObject.Ide.ToString();
          txtCodigo.EditValue = selectedObject.Codigo.ToString();
          txtNome.EditValue = selectedObject.Nome;
          cbTipo.selectIndexFromStringValue(selectedObject.Tipo);

          txtFantasia.EditValue = selectedObject.Fantasia;
          txtEndereco.EditValue = selectedObject.Endereco;
          txtNum.EditValue = selectedObject.Numero;
          txtComplemento.EditValue = selectedObject.Complemento;
          cbBairro.EditValue = selectedObject.Bairro;
          txtReferencia.EditValue = selectedObject.PontoReferencia;

          //Caso o cliente se localize em outra cidade, possibilita colocar os campos txtCidade e txtUF.
          txtCidade.EditValue = selectedObject.Cidade;
          txtUF.EditValue = selectedObject.UF;
          // Runs after txtCidade and txtUF are filled so the lookup uses this record's city and
          // state.
          getCodigoIbge();

          txtCep.EditValue = selectedObject.CEP;
          cbeFisicaJuridica.selectIndexFromStringValue(selectedObject.FisicaJuridica);
          // Called right after the person-type combo is set, since it depends on that selection.
          fillCbFisica();
          txtCNPJ.EditValue = selectedObject.CNPJ;
          cbTipo_IE.selectIndexFromStringValue(selectedObject.Tipo_IE);
          txtInscricao.EditValue = selectedObject.Inscricao;
          txtRgOrgaoExpeditor.EditValue = selectedObject.RgOrgaoExpeditor;
          txtRgUfExpeditor.EditValue = selectedObject.RgUfExpeditor;
          txtRgEmissao.EditValue = selectedObject.RgEmissao.toDateTimeOrNull();
          txtObs.EditValue = selectedObject.Obs;

          txtFone1.EditValue = selectedObject.Fone1;
          txtFone2.EditValue = selectedObject.Fone2;
          txtFax.EditValue = selectedObject.Fax;
          txtEmail.EditValue = selectedObject.Email;
          txtEmailNFe.EditValue = selectedObject.EmailNFe;
          txtContato.EditValue = selectedObject.Contato;
          txtNascimento.EditValue = selectedObject.Nascimento.toDateTimeOrNull();
          chkInativo.IsChecked = selectedObject.Inativo;
          chkBloqueado.IsChecked = selectedObject.Bloqueado;
          chkNao_Mala_Direta.IsChecked = selectedObject.Nao_Mala_Direta;
          chkSolicitaContatoSaida.IsChecked = selectedObject.SolicitaContatoSaida;
          txtDTLembrete.EditValue = selectedObject.DataLembrete.toDateTimeOrNull();
          txtDiaBase.EditValue = selectedObject.Dia_Base.ToString();
          // The shown limit comes from configTela.getLimiteCredito(selectedObject), not directly
          // from a field of the record.
          txtLimiteCredito.EditValue = configTela.getLimiteCredito(selectedObject);
          txtDesc_Percentual.EditValue = selectedObject.Desc_Percentual;
          txtAcrescimoPercentual.EditValue = selectedObject.AcrescimoPercentual;
          txtComissaoCliente.EditValue = selectedObject.Comissao;
          txtFiliacaoPaiCliente.EditValue = selectedObject.FiliacaoPai;
          txtFiliacaoMaeCliente.EditValue = selectedObject.FiliacaoMae;
          txtObsFinanceiro.EditValue = selectedObject.ObsFinanceiro;
          cbeSexo.selectIndexFromIntValue(selectedObject.Sexo);
          txtProfissao.EditValue = selectedObject.Profissao;
          txtEmpresaTrabalho.EditValue = selectedObject.EmpresaTrabalho;
          txtCargo.EditValue = selectedObject.Cargo;
          txtAdmissao.EditValue = selectedObject.Admissao.toDateTimeOrNull();
          cbxRegimeTributario.selectIndexFromIntValue(selectedObject.TipoRegimeTributario);
          txtPercAproveitamentoCreditoIcms.EditValue = selectedObject.PercAproveitamentoCreditoIcms;
          txtSuframa.EditValue = selectedObject.Suframa;

          fillFuncao();

          cbRaca.selectIndexFromIntValue(selectedObject.Raca);
          cbGrauInstrucao.selectIndexFromIntValue(selectedObject.GrauInstrucao);
          selGruposAdd = selectedObject.Grupos;
          // Without ToList, the grid holds a deferred query over selGruposAdd that is evaluated
          // again each time it is enumerated. Contacts below are copied into a list at this
          // moment.
          gridGrupos.ItemsSource = selGruposAdd.Where(i => i.Status.isNotApagado());
          gridGrupos.RefreshData();

          selContatos = selectedObject.Contatos;
          gridContatos.ItemsSource = selContatos.Where(i => i.Status.isNotApagado()).ToList();
          gridContatos.RefreshData();

          selEnderecos = selectedObject.EnderecosOnlyAtivo();
          gridEnderecos.ItemsSource = selEnderecos;

          txtNomeContador.EditValue = selectedObject.NomeContador;
          txtEmailContador.EditValue = selectedObject.EmailContador;

          // List.Find returns null when no table has the same Ide, which leaves the combo with no
          // selection.
          cbxTabela.SelectedItem = selTabelaPreco.Find(i => i.Ide.Equals(selectedObject.Tabela_Obrigatoria.Ide));

          selPais = selectedObject.Pais;
          txtPais.EditValue = selPais.Codigo.emptyIfZero();
          lblPais__Nome.Label = selPais.Nome;

          txtPassaporte.EditValue = selectedObject.Passaporte;
          txtInscricaoEstadualPf.EditValue = selectedObject.InscricaoEstadualPf;
          txtInscricaoMunicipal.EditValue = selectedObject.InscricaoMunicipal;
          txtDataCadastro.EditValue = selectedObject.DataCadastro.toStringOrEmpty(); //se for 01/01/0001 coloca vazio.
          txtCadastradoPor.EditValue = selectedObject.Funcionario_Cadastro.Nome.ToString();
          txtDataAlteracao.EditValue = selectedObject.DataAlteracao.toStringOrEmpty(); //se for 01/01/0001 coloca vazio.
          txtAlteradoPor.EditValue = selectedObject.Funcionario_Alteracao.Nome.ToString();
          cbSituacaoEstadoCivil.selectIndexFromIntValue(selectedObject.SituacaoEstadoCivil);
          cbRegimeComunhao.selectIndexFromIntValue(selectedObject.RegimeComunhao);
          txtNumeroDependentes.EditValue = selectedObject.NumeroDependentes.emptyIfZero();
          txtCnhNumero.EditValue = selectedObject.CnhNumero;
          txtCnhOrgaoExpeditor.EditValue = selectedObject.CnhOrgaoExpeditor;
          txtCnhCategoria.EditValue = selectedObject.CnhCategoria;
          txtCnhEmissao.EditValue = selectedObject.CnhEmissao.toDateTimeOrNull();
          txtCnhValidade.EditValue = selectedObject.CnhValidade.toDateTimeOrNull();
          txtCtpsNumero.EditValue = selectedObject.CtpsNumero;
          txtCtpsSerie.EditValue = selectedObject.CtpsSerie;
          txtCtpsUf.EditValue = selectedObject.CtpsUf;
          cbPorConta.selectIndexFromStringValue(selectedObject.Frete_Conta.ToString());
          // Runs after the freight-payer combo is set from Frete_Conta.
          fillFreteConta();
          selVeiculo = selectedObject.Veiculo;
          txtVeiculo.EditValue = selVeiculo.Codigo.emptyIfZero();
          lblVeiculo__Nome.Label = selVeiculo.getNome;
          txtFreteValor.EditValue = selectedObject.Frete_Valor.ToString();
          txtFretePercentual.EditValue = selectedObject.Frete_Perc.ToString();

          cbSituacaoSpc.selectIndexFromIntValue(selectedObject.SituacaoSpc);
          txtCodigoConsulta.EditValue = selectedObject.CodigoConsultaSpc;
          // The validity date is written only when both the consultation date and the validity
          // date are not the default date; otherwise txtDataValidadeConsultaSpc keeps its earlier
          // value.
          txtDataConsultaSpc.EditValue = string.Empty;
          if (!selectedObject.DataConsultaSpc.isDefaultDate())
          {
            txtDataConsultaSpc.EditValue = selectedObject.DataConsultaSpc.Date;
            if (!selectedObject.DataValidadeConsultaSpc.isDefaultDate())
              txtDataValidadeConsultaSpc.EditValue = selectedObject.DataValidadeConsultaSpc.Date;
          }

          txtSalario.EditValue = selectedObject.Salario;

          // Blank identifiers from integrations show as empty text rather than "0" or an empty
          // value.
          txtIdIfood.EditValue = selectedObject.IdIfood.isNotEmpty() ? selectedObject.IdIfood.ToString() : string.Empty;
          txtIdMercos.EditValue = selectedObject.IdMercos.isNotZero() ? selectedObject.IdMercos.ToString() : string.Empty;

          // For example, Codigo 0 outside bridge mode with the generator not blocked leaves the
          // field editable; any non-zero Codigo disables it.
          txtCodigo.IsEnabled = (selectedObject.Codigo.isNotZero() || (Entity.Login.get.ModoBridge && selectedObject.Codigo.isZero()) || configTela.BloquearGeradorCodigo) ? false : true;
          hasFoto();
          fillLimite();

          txtNome.Focus();

          fillVendedorObrigatorio();

          fillCampoPersonalizadoOS();

          // Selects the branches listed in the comma-separated sync string.
          cbListFilialCydaro.setSelectedFromListIntForFiltro(selectedObject.ClienteForSyncIntVirgula);

          // Loads the default commissioned client with getLight only when its Ide is set.
          if (selectedObject.ClienteComissionadoPadrao__Ide.isNotEmpty())
            txtClienteComissionadoPadrao.Pessoa = BLL.Cli_ForBLL.getLight(selectedObject.ClienteComissionadoPadrao__Ide);

          txtSenhaVenda.Password = selectedObject.SenhaVenda;

          cbFormasPagamento.selectIndexFromGuidValues(selectedObject.getListFormaPagamento());
        }

        // Runs whether or not the fill block above executed.
        fillReceituario();
      }
      catch (Exception er)
      {
        // On failure, only the code and selectedObject are reset; controls already filled keep
        // their values, and the message goes to the status bar.
        txtCodigo.EditValue = string.Empty;
        selectedObject = new Cli_For();

        bStatus.Content = er.getCompleteExceptionMessage();
      }
    }

    /// <summary>
    /// With an empty CampoNome, only the group is collapsed and the item and text keep their state.
    /// With a name, both become visible and the text takes valueField.
    /// </summary>
    void customizeControlePersonalizadoOS(DevExpress.Xpf.LayoutControl.LayoutItem lly,
                                         DevExpress.Xpf.LayoutControl.LayoutGroup lg,
                                         DevExpress.Xpf.Editors.TextEdit txt,
                                              CampoConfigOs configOs,
                                              string valueField)
    {
      if (configOs.CampoNome.isNotEmpty())
      {
        lly.Visibility = lg.Visibility = Visibility.Visible;
        lly.Label = configOs.CampoNome;
        txt.EditValue = valueField;
      }
      else
        lg.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Reloads the OS configuration on every call, so each call reflects the current settings.
    /// </summary>
    void fillCampoPersonalizadoOS()
    {
      osConfig = BLL.Configs.DadosOSConfigBLL.get();

      customizeControlePersonalizadoOS(llyDinamico, lgDinamico, txtOsIdentificador1, osConfig.Campo1, selectedObject.OsIdentificador1);
      customizeControlePersonalizadoOS(llyDinamico2, lgDinamico2, txtOsIdentificador2, osConfig.Campo2, selectedObject.OsIdentificador2);
      customizeControlePersonalizadoOS(llyDinamico3, lgDinamico3, txtOsIdentificador3, osConfig.Campo3, selectedObject.OsIdentificador3);
      customizeControlePersonalizadoOS(llyDinamico4, lgDinamico4, txtOsIdentificador4, osConfig.Campo4, selectedObject.OsIdentificador4);
      customizeControlePersonalizadoOS(llyDinamico5, lgDinamico5, txtOsIdentificador5, osConfig.Campo5, selectedObject.OsIdentificador5);
      customizeControlePersonalizadoOS(llyDinamico6, lgDinamico6, txtOsIdentificador6, osConfig.Campo6, selectedObject.OsIdentificador6);
      customizeControlePersonalizadoOS(llyDinamico7, lgDinamico7, txtOsIdentificador7, osConfig.Campo7, selectedObject.OsIdentificador7);
      customizeControlePersonalizadoOS(llyDinamico8, lgDinamico8, txtOsIdentificador8, osConfig.Campo8, selectedObject.OsIdentificador8);
      customizeControlePersonalizadoOS(llyDinamico9, lgDinamico9, txtOsIdentificador9, osConfig.Campo9, selectedObject.OsIdentificador9);
      customizeControlePersonalizadoOS(llyDinamico10, lgDinamico10, txtOsIdentificador10, osConfig.Campo10, selectedObject.OsIdentificador10);

      // The extra-fields group depends only on fields 5 to 10; fields 1 to 4 never affect its
      // visibility.
      llgAdicinaisOS.Visibility = (lgDinamico5.Visibility.Equals(Visibility.Visible)
                                 || lgDinamico6.Visibility.Equals(Visibility.Visible)
                                 || lgDinamico7.Visibility.Equals(Visibility.Visible)
                                 || lgDinamico8.Visibility.Equals(Visibility.Visible)
                                 || lgDinamico9.Visibility.Equals(Visibility.Visible)
                                 || lgDinamico10.Visibility.Equals(Visibility.Visible)
                                   ) == false ? Visibility.Collapsed : Visibility.Visible;
    }

    /// <summary>
    /// When there is no photo or the image has zero bytes, imgCliente keeps its current value
    /// instead of being cleared.
    /// </summary>
    void hasFoto()
    {
      if (selectedObject.Foto != null && selectedObject.Foto.Imagem.Length.isGreaterThanZero())
        imgCliente.EditValue = selectedObject.Foto.Imagem;
    }

    /// <summary>
    /// The condition tests the stored validity date, but the shown validity is recomputed as
    /// DataConsultaSpc plus ValidadeConsultaSpc days, time included. For example, a check on day D
    /// with a setting of 30 shows D+30.
    /// </summary>
    void fillDataValidadeConsultaSpc()
    {
      if (!selectedObject.DataValidadeConsultaSpc.isDefaultDate())
      {
        txtDataConsultaSpc.EditValue = selectedObject.DataConsultaSpc.Date;
        txtDataValidadeConsultaSpc.EditValue = selectedObject.DataConsultaSpc.AddDays(configTela.ValidadeConsultaSpc);
      }
    }

    /// <summary>
    /// Calling it with no argument clears the status bar.
    /// </summary>
    public void setStatus(string status = "") => bStatus.Content = status;
  }
}
