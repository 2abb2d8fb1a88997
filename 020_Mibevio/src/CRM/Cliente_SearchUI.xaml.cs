/*
 * Runs a person search window that returns a chosen record to the window that opened it, through
 * selectedObject and DialogResult, and also offers a quick-registration form for point-of-sale
 * use. Search text, the type and field combos, and the filters from the super search are stored in
 * fields, and the grid's infinite source reads those fields page by page through Cli_ForBLL.list.
 * A chosen or newly saved person goes through validCliente, then the delivery address and area
 * checks, before the window closes with a result. habilitaComponentes switches the one window
 * between the search layout and the quick-add layout, and modoAdicionarCliente and
 * modoEditarCliente decide what Enter, Escape and Save do. Helpers fill the quick-add form from a
 * CEP lookup, the tax registry, the city search and the delivery areas.
 */
#region using directives

using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Data;
using MibeVio.GeneralUIs;
using MibeVio.Comercial.SaidaUIs;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using BLL.Configs;
using BLL.GridConfig;
using BLL.ReceitaWs;
using System.Windows;
using System.Windows.Input;
using DevExpress.Data;
using Entity.BuscaCep;
using static Entity.Configs.Cli_For_Search_Config;
using static Entity.Enumerators.DfeEnumerators;
using Util.Extensions;
using BLL.BuscaCep;
using DevExpress.Xpf.Printing;
using DevExpress.Mvvm;
using MibeVio.CRM.CidadesUIs;
using MibeVio.CRM.PessoaUIs.EnderoPessoaUIs;
using MibeVio.Outros.GourmetUIs.AreaEntregaUIs;
#endregion

namespace MibeVio.CRM
{
    /// <summary>
    /// Interaction logic for Cliente_SearchUI.xaml
    /// </summary>
    public partial class Cliente_SearchUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// The search state is per window, so a search window opened from this one (the
        /// registration's partner search) neither shares its grid source nor replaces its filters.
        /// </summary>
        private string strFiltro = string.Empty;
        private static string strTipo = string.Empty;

        #region variables

        /// <summary>
        /// This source is created once in setGrid and reused while gridCarregada is true. On
        /// Unloaded it is disposed and the flag is cleared.
        /// </summary>
        private InfiniteSource source;

        /// <summary>
        /// Holds the rows of the most recent page fetched; each FetchRows call replaces it.
        /// </summary>
        private List<Cli_For> issues = null;
        /// <summary>
        /// Holds the last page result handed to the infinite source; only the FetchRows handler
        /// writes it.
        /// </summary>
        private FetchRowsResult fetchRowsResult = null;
        /// <summary>
        /// Person types passed to every fetch. The constructors seed it with one type, and
        /// fillTiposForSearch replaces it from the combo only when the user may change types.
        /// </summary>
        private List<Cli_For.TIPO> listTipos = new List<Cli_For.TIPO>();
        /// <summary>
        /// Columns the search text is matched against; fillFieldsForSearch rebuilds it from
        /// cbFields.
        /// </summary>
        private List<Cli_For.FIELDS_FOR_SEARCH> listFields = new List<Cli_For.FIELDS_FOR_SEARCH>();
        /// <summary>
        /// Guards setGrid so the source and its handlers are created only once per load; the
        /// Unloaded handler clears it.
        /// </summary>
        private bool gridCarregada = false;

        // Filtros
        private int filterInativos = 0;
        private int filterBloqueados = 0;
        private int filterIdMercos = 0;
        private List<int> listIntSitucaoSpc = new List<int>();

        /// <summary>
        /// Loaded once, when the window is constructed, for the logged-in branch; fillCbFields uses
        /// its FieldsForSearch to preselect columns.
        /// </summary>
        public BuscaClienteConfig buscaClienteConfig = BuscaClienteConfigBLL.get(Login.get.Filial.Codigo);

        CliForConfig config = null;
        Saida_Config configTelaSaidaOrOs = null;
        WINDOWS_CLI_FOR_SEARCH windowsType = WINDOWS_CLI_FOR_SEARCH.ONLY_DEFINE_CLIENT; // tratamento de segurança, sempre será definido na inicialização

        private Cidades selCidade = new Cidades();
        private bool obrigaCNPJ = false;
        private bool fillCampos = false;
        /// <summary>
        /// True while the quick-add layout is shown; habilitaComponentes is the only place that
        /// sets it.
        /// </summary>
        private bool modoAdicionarCliente = false;
        /// <summary>
        /// Set by callEditClienteForDelivery so createObjectCliente updates the existing person
        /// instead of creating one, and so Enter saves instead of searching.
        /// </summary>
        private bool modoEditarCliente = false;
        private bool isDelivery = false;
        /// <summary>
        /// When false, validCliente skips the blocked-person check.
        /// </summary>
        private bool validaBloqueado = true;
        #endregion

        /// <summary>
        /// Result read by the caller. It holds a fresh Cli_For whenever nothing valid was chosen,
        /// so callers can test Ide for empty.
        /// </summary>
        public Cli_For selectedObject { get; private set; }
        /// <summary>
        /// The filter is stored in strFiltro. When it is not empty, InitializeWindow
        /// runs a search right away (except in SELECT_SAIDA_ABERTA mode).
        /// </summary>
        public Cliente_SearchUI(string filtro, Cli_For.TIPO tipo, WINDOWS_CLI_FOR_SEARCH winType, Saida_Config configSaidaOrOs = null, bool validaBloqueado = true)
        {
            // windowsType must be set before InitializeWindow, which uses it for the grid layout
            // and for the choice between searching at once and focusing the box.
            this.windowsType = winType;
            strFiltro = filtro;
            listTipos = new List<Cli_For.TIPO>() { tipo };
            this.configTelaSaidaOrOs = configSaidaOrOs;
            this.validaBloqueado = validaBloqueado;
            selectedObject = new Cli_For();
            InitializeWindow();
        }

        Guid cliForIde = Guid.Empty;
        public Movimento selMov = new Movimento();

        /// <summary>
        /// Opens on a movement, usually from the point of sale. Passing fill prefills the quick-add
        /// form from cliSelecionado, and isSetDelivery turns on the delivery address and area
        /// steps.
        /// </summary>
        public Cliente_SearchUI(Cli_For cliSelecionado, Movimento m, bool fill = false, bool obrigaCNPJ = false, Cli_For.TIPO tipo = Cli_For.TIPO.CLIENT, WINDOWS_CLI_FOR_SEARCH winType = WINDOWS_CLI_FOR_SEARCH.PADRAO, bool isSetDelivery = false, Saida_Config configSaidaOrOs = null)
        {
            this.windowsType = winType;
            // The movement is validated before any state is set, so an exception here means no
            // window is built.
            MovimentoBLL.isValidOperacoesBridge(m);
            this.selMov = m;
            this.obrigaCNPJ = obrigaCNPJ;
            this.selectedObject = cliSelecionado;
            this.isDelivery = isSetDelivery;
            listTipos = new List<Cli_For.TIPO>() { tipo };
            fillCampos = fill;
            // No start filter here, so the non-PADRAO branch of InitializeWindow focuses the
            // search box instead of searching.
            strFiltro = string.Empty;
            this.configTelaSaidaOrOs = configSaidaOrOs;
            InitializeWindow();

            // A delivery sale that already has a real person, meaning not the PDV's default
            // client, opens straight into the quick form in edit mode with that person's data.
            if (Login.get.PDV != null && isDelivery && cliSelecionado.Ide.isNotEmpty() && !cliSelecionado.Ide.Equals(Login.get.PDV.ClientePadrao))
                callEditClienteForDelivery();
        }

        /// <summary>
        /// Shared setup for both constructors. InitializeComponent must run before anything touches
        /// the named controls, and the combos are filled before habilitaComponentes and any search
        /// so that the first fetch can read them.
        /// </summary>
        public void InitializeWindow()
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            InitializeComponent();

            // Loaded before configureGrid and before the phone-mask check at the end, both of
            // which rely on it.
            config = CliForConfigBLL.get();
            configureGrid();

            filterInativos = Entity.Cli_For.FILTRO_INATIVO.mostraSomenteAtivo.toInt();
            // Each new window starts its filters at the same defaults: only active people,
            // and the blocked-for-delivery filter; the super search can change them afterwards.
            filterBloqueados = Entity.Cli_For.FILTRO_BLOQUEADO.aBloquearVendaDelivery.toInt();
            filterIdMercos = 0;

            listIntSitucaoSpc = new List<int>();

            txtBuscar.EditValue = strFiltro;
            fillCbTipo();
            fillCbFields();
            fillCbFisica();
            fillCbAreaEntrega();

            habilitaComponentes(false); // Controle :> Controle {Busca / Add Cliente}

            switch (windowsType)
            {
                case WINDOWS_CLI_FOR_SEARCH.PADRAO:
                    // In point-of-sale mode with fill, the quick form opens and is prefilled. A
                    // person without Ide gets the branch's city and UF as a starting address.
                    if (fillCampos) { callNewClientePDV(); fillCliente(); } // preeche campos
                    // preenche cidade e uf padrão caso não tenha sido preenchido
                    if (this.selectedObject.Ide.isEmpty())
                        fillCidadeEUfPadrao();
                    break;
                default:
                    if (strFiltro.isNotEmpty())// Controle :> Quando há filtro pulo para o início do filtro 
                        callSearch();
                    else
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => { txtBuscar.Focus(); }));

                    break;
            }

            // With the setting on, Fone1 takes a regex mask that requires a two-digit area code
            // before the number, and the mask also formats the displayed value.
            if (config.UtilizaMascaraDddParaFone1)
            {
                txtFone1.Mask = "[1-9]{2} ([2-8]|9[1-9])[0-9]{3}\\-[0-9]{4}";
                txtFone1.MaskType = MaskType.RegEx;
                txtFone1.MaskUseAsDisplayFormat = true;
            }

            txtBuscar.focusAndSelectAll();
        }

        /// <summary>
        /// Lets callers wrap the window in using; disposing just closes it.
        /// </summary>
        public void Dispose()
        {
            this.Close();
        }

        /// <summary>
        /// Busca tipos e preenche controle
        /// </summary>
        void fillCbTipo()
        {
            try
            {
                cbTipo.Items.Clear();

                // OTHERS is never offered as a choice. When listTipos contains OTHERS, every
                // listed type starts selected; otherwise only the types passed in start selected.
                foreach (Cli_For.TIPO e in Enum.GetValues(typeof(Cli_For.TIPO)).Cast<System.Enum>().Distinct())
                {
                    if (e.Equals(Cli_For.TIPO.OTHERS))
                        continue;

                    ItemCombobox i = new ItemCombobox
                    {
                        Text = e.ToString(),
                        Value = e.toStringDescription()
                    };

                    cbTipo.Items.Add(i);

                    if (listTipos.Contains(e) || listTipos.Contains(Cli_For.TIPO.OTHERS))// Controle :> Quando recebe dados independente da tela ele converte os tipos permitidos (Ex.: "Cliente/Fornecedor" TypeConverter)
                        cbTipo.SelectedItems.Add(i);
                    else
                        cbTipo.SelectedItems.Remove(i);
                }


                // Without permission to change types, the combo is disabled and fillTiposForSearch
                // leaves listTipos as the constructor set it.
                if (!PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteAlterarTipoClienteNasPesquisas))
                    cbTipo.IsEnabled = false;


            }
            catch (Exception e)
            {
                bStatus.Content = e.getCompleteExceptionMessage();
            }
        }

        void fillCbFields()
        {
            try
            {
                cbFields.Items.Clear();
                cbFields.SelectedItems.Clear();
                foreach (Cli_For.FIELDS_FOR_SEARCH e in Enum.GetValues(typeof(Cli_For.FIELDS_FOR_SEARCH)).Cast<System.Enum>().Distinct())
                {
                    ItemCombobox i = new ItemCombobox
                    {
                        Text = e.toStringDescription(),
                        Value = e.toInt().ToString()
                    };

                    cbFields.Items.Add(i);
                    // An empty FieldsForSearch in the branch configuration selects every field.
                    // Otherwise only the configured field numbers are selected.
                    if (!buscaClienteConfig.FieldsForSearch.Any() || buscaClienteConfig.FieldsForSearch.Contains(e.toInt()))
                        cbFields.SelectedItems.Add(i);
                }
            }
            catch (Exception e)
            {
                bStatus.Content = e.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Throws when the grid shows no rows and puts focus back in the search box; callers catch
        /// it and show the message in bStatus.
        /// </summary>
        void validSelectedRow()
        {
            try
            {
                if (gridControl.VisibleRowCount.isNotZero())
                    gridControl.validSelectedRow();
                else
                    throw new Exception("Selecione um registro.");
            }
            catch (Exception error)
            {
                txtBuscar.Focus();
                throw error;
            }
        }

        /// <summary>
        /// Runs after selectedObject is set and before the window closes. Each check throws
        /// ExceptionFP, so the caller's catch keeps the window open with the message.
        /// </summary>
        void validCliente()
        {
            List<WINDOWS_CLI_FOR_SEARCH> listWindowsTypeNaoPermite = new List<WINDOWS_CLI_FOR_SEARCH> { WINDOWS_CLI_FOR_SEARCH.Os, WINDOWS_CLI_FOR_SEARCH.SELECT_TABELA, WINDOWS_CLI_FOR_SEARCH.PADRAO };

            // A blocked person is rejected unless all of these hold: the window type is Os,
            // SELECT_TABELA or PADRAO, the sale or service configuration allows blocked clients,
            // and, in PADRAO, the PDV allows them too. Example: Os with ClienteBloqueado true on
            // the configuration passes. Any type outside the list, or a null configuration,
            // rejects and resets selectedObject.
            if (selectedObject.Bloqueado && validaBloqueado)
                if (!listWindowsTypeNaoPermite.Contains(windowsType) || !(this.configTelaSaidaOrOs?.ClienteBloqueado ?? false) || (windowsType.Equals(WINDOWS_CLI_FOR_SEARCH.PADRAO) && !(Login.get.PDV?.ClienteBloqueado ?? false)))
                {
                    selectedObject = new Cli_For();
                    throw new ExceptionFP("Cliente bloqueado.");
                }

            // Code 1 is refused for a movement with a non-zero delivery status when the PDV
            // forbids it.
            if ((Login.get.PDV?.BloqueiaDeliveryParaConsumidor ?? false) && selMov.Delivery_Status.isNotZero() && selectedObject.Codigo.Equals(1))
                throw new ExceptionFP("Não é possível definir cliente 1 - Consumidor para movimento delivery");

            // Users who are not superusers and have a list of active tables may only pick people
            // whose mandatory table is in that list; an empty list skips the check.
            if (!Login.get.User.Permissao_Grupo.Superusuario && selectedObject.Tabela_Obrigatoria__Ide.isNotEmpty() && Login.get.User.Permissao_Grupo.TabelasIdeOnlyAtivo().Any())
                if (!Login.get.User.Permissao_Grupo.TabelasIdeOnlyAtivo().Contains(selectedObject.Tabela_Obrigatoria__Ide))
                    throw new ExceptionFP("Usuário logado não possui acesso à tabela selecionada");
        }

        /// <summary>
        /// Delivery sales of a person with delivery addresses first ask which address to use.
        /// Cancelling the dialog keeps the movement's current address, and the delivery-area
        /// validation runs in both cases.
        /// </summary>
        void showEnderecoEntregaAndValidAreaEntrega()
        {
            // Mostra campos para informar o endereço de entrega quando a venda é de delivery.
            if (isDelivery && selectedObject.EnderecosOnlyEntrega().Any())
            {
                EnderecoPessoaUISearch win = new EnderecoPessoaUISearch(selectedObject, EnderecoPessoa.TIPO_ENDERECO.BILLING)
                {
                    Owner = this
                };
                if (win.ShowDialog().Value)
                    this.selMov.EnderecoEntrega = win.SelEndereco;
            }
            // The last argument is true only for a delivery sale on a PDV that charges the fee for
            // the same state in another city.
            Cli_ForBLL.validAreaEntregaToAddCliente(this.selMov, this.selectedObject, (isDelivery && Login.get.PDV != null && Login.get.PDV.TipoCobrancaTaxaEntrega.Equals(Gourmet_Config.COBRANCA_TAXA_ENTREGA.MESMO_ESTADO_OUTRA_CIDADE.toInt())));
        }

        /// <summary>
        /// Selection path for double-click, Enter on the grid and the Select button. It loads the
        /// full record by the row's Ide, validates it, resolves the delivery address and closes.
        /// Any exception leaves the window open with the message in bStatus.
        /// </summary>
        void selectedRowDataGrid()
        {
            try
            {
                validSelectedRow();

                cliForIde = gridControl.getGuidValueFromSelectedItem("Ide");

                // An empty Ide leaves the previous selectedObject in place, so the checks below
                // run on whatever was held before.
                if (cliForIde.isNotEmpty())
                    selectedObject = Cli_ForBLL.get(cliForIde, false);

                validCliente();
                showEnderecoEntregaAndValidAreaEntrega();
                // The caller gets true only when a real record was chosen.
                this.DialogResult = selectedObject.Ide.isNotEmpty();
                this.Close();
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            try
            {
                selectedRowDataGrid();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        // Método que configura o grid conforme a configuração da tela
        void configureGrid()
        {
            try
            {
                // Column layout comes from the search configuration saved for this window type,
                // which callOpenConfiguracao lets the user edit.
                GridCliForConfigBLL.configureGrid(Cli_For_Search_ConfigBLL.get(windowsType), gridControl);
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        /// <summary>
        /// Atualiza o grid.
        /// </summary>
        public void updateGrid()
        {
            try
            {
                //validações

                if (cbTipo.SelectedItems.Cast<ItemCombobox>().Any(i => i.Value.Equals(Cli_For.TIPO.CLIENT.toStringDescription())))
                    PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarCliente);

                if (cbTipo.SelectedItems.Cast<ItemCombobox>().Any(i => i.Value.Equals(Cli_For.TIPO.SUPPLIER.toStringDescription())))
                    PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarFornecedor);

                if (cbTipo.SelectedItems.Cast<ItemCombobox>().Any(i => i.Value.Equals(Cli_For.TIPO.PARTINER.toStringDescription())))
                    PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarComissionado);

                if (cbTipo.SelectedItems.Cast<ItemCombobox>().Any(i => i.Value.Equals(Cli_For.TIPO.CARRIER.toStringDescription())))
                    PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarTransportadora);

                if (cbTipo.SelectedItems.Cast<ItemCombobox>().Any(i => i.Value.Equals(Cli_For.TIPO.MEMBER.toStringDescription())))
                    PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarSocio);

                // Only the first load in a window reads the combos into listTipos and listFields.
                // Later refreshes use the window's lists, which the combos'
                // PopupClosed handlers update.
                if (!gridCarregada)
                    setGrid();

                // ItemsSource is assigned on every refresh, which is harmless once the same source
                // is already bound.
                gridControl.ItemsSource = source;
                // RefreshRows drops the loaded pages and fetches again from Skip 0 with the
                // window's current filters.
                source.RefreshRows();
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        /// <summary>
        /// Builds the infinite source and wires its handlers once, then sets gridCarregada so later
        /// refreshes reuse it.
        /// </summary>
        private void setGrid()
        {
            try
            {
                // Tipos, fields etc
                fillTiposForSearch();
                fillFieldsForSearch();

                gridCarregada = true;
                source = new InfiniteSource { ElementType = typeof(Cli_For) };
                // The handler releases the source when the window unloads. A later updateGrid
                // would then call setGrid again and create a new source.
                this.Unloaded += (o, e) =>
                {
                    gridCarregada = false;
                    source.Dispose();
                };

                source.FetchRows += (o, e) =>
                {
                    // The source asks for more pages as the user scrolls. Skip rises by the number
                    // of rows already loaded, and HasMoreRows stops further requests.
                    fetchRowsResult = FetchRows(e);
                    e.Result = fetchRowsResult.Rows;
                    e.HasMoreRows = fetchRowsResult.HasMoreRows;
                };
            }
            catch (Exception e)
            {
                bStatus.Content = e.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Called by the infinite source for each page. It reads the window's search fields, never
        /// the controls.
        /// </summary>
        private FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            try
            {
                // Page size is the user's Linhas setting, and the sort order comes from the grid
                // through the event args.
                issues = Cli_ForBLL.list(strFiltro, listTipos, listFields, e.getOrderBy(""), e.Skip, Login.get.User.Linhas, (Cli_For.FILTRO_INATIVO)filterInativos, (Cli_For.FILTRO_BLOQUEADO)filterBloqueados, filterIdMercos, listIntSitucaoSpc).ToList();

                // A full page means more rows may follow. Example: with Linhas 50, a 50-row page
                // asks for the next page at Skip 50, and a 37-row page ends the list.
                return new FetchRowsResult(issues.ToArray(), issues.Count.Equals(Login.get.User.Linhas), null);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Copies the typed text into strFiltro, which FetchRows reads, then refreshes and queues
        /// selection of the first row.
        /// </summary>
        void callSearch()
        {
            try
            {
                strFiltro = txtBuscar.DisplayText;
                updateGrid();

                selectFirstRow();
            }
            catch (Exception e)
            {
                bStatus.Content = e.getCompleteExceptionMessage();
            }
        }

        void selectFirstRow()
        {
            // Queued on the dispatcher so it runs after the current handler returns instead of
            // during the refresh.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                gridControl.selectFirstItem();
            }));
        }

        void fillTiposForSearch()
        {
            try
            {
                // The combo values are the types' description strings, and each is cast back
                // through its single character. A missing selection is reported in bStatus and
                // leaves listTipos unchanged, so the caller goes on with the previous types.
                if (PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteAlterarTipoClienteNasPesquisas))
                {
                    if (cbTipo.EditValue == null)
                        throw new Exception("Informe o tipo que deseja buscar.");

                    listTipos.Clear();
                    List<object> strTipos = cbTipo.EditValue as List<object>;
                    foreach (object strTipo in strTipos)
                        listTipos.Add((Cli_For.TIPO)Convert.ToChar(strTipo.ToString()));
                }
            }
            catch (Exception e)
            {
                bStatus.Content = e.getCompleteExceptionMessage();
            }
        }

        void fillFieldsForSearch()
        {
            try
            {
                // With nothing selected the message goes to bStatus and listFields keeps its
                // earlier contents.
                if (cbFields.EditValue == null)
                    throw new Exception("Selecione um ou mais campos para realizar a busca.");

                listFields.Clear();
                List<object> strFlds = cbFields.EditValue as List<object>;
                foreach (object strFld in strFlds)
                    listFields.Add((Cli_For.FIELDS_FOR_SEARCH)strFld.ToString().toInt());
            }
            catch (Exception e)
            {
                bStatus.Content = e.getCompleteExceptionMessage();
            }
        }

        #region new edit

        /// <summary>
        /// Switches to the quick-add form and copies the search text into the name.
        /// </summary>
        void callNewClientePDV()
        {
            habilitaComponentes(true); // Cadastro rápido
        }

        /// <summary>
        /// Opens the full registration screen. In quick-add mode it is seeded with an object built
        /// from the quick form; otherwise it gets the current selectedObject.
        /// </summary>
        void callNewCliente()
        {
            bStatus.Content = string.Empty;

            try
            {
                // In point-of-sale mode the user also needs the permission to register people at
                // the PDV.
                if (windowsType.Equals(WINDOWS_CLI_FOR_SEARCH.PADRAO)) // Controle :> Cadastro no PDV
                    PermissionValidatorBLL.valPermissao(Tela.Permite_Acessar_Cadastro_Cliente_No_PDV);


                if (modoAdicionarCliente)
                    createObjectCliente();

                using (ClienteUI ClienteUI = new ClienteUI(selectedObject, false, false, false))
                {
                    ClienteUI.Owner = this;
                    ClienteUI.ShowDialog();

                    // Whatever the registration screen returns is kept only if it exists,
                    // according to Cli_ForBLL.valNotExists; otherwise the result is an empty
                    // person.
                    selectedObject = Cli_ForBLL.valNotExists(ClienteUI.selectedObject) ? new Cli_For() : ClienteUI.selectedObject;
                }

                // The window closes with true only after a saved person has gone through the
                // delivery address and area steps.
                if (selectedObject.Ide.isNotEmpty())
                {
                    showEnderecoEntregaAndValidAreaEntrega();
                    this.DialogResult = true;
                    this.Close();
                }
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        /// <summary>
        /// Puts the quick form in edit mode and copies the person's data into it, so Enter or Save
        /// calls addAndReturn, which updates this same object.
        /// </summary>
        void callEditClienteForDelivery()
        {
            this.modoEditarCliente = true;

            habilitaComponentes(true);


            txtNomeAdd.EditValue = selectedObject.Nome;

            cbFisica.selectIndexFromStringValue(selectedObject.FisicaJuridica);
            cbTipo_IE.selectIndexFromStringValue(selectedObject.Tipo_IE);
            txtCNPJ.EditValue = selectedObject.CNPJ;
            txtInscricao.EditValue = selectedObject.Inscricao;
            txtNascimento.EditValue = selectedObject.Nascimento.toDateTimeOrNull();
            txtEndereco.EditValue = selectedObject.Endereco;
            txtNum.EditValue = selectedObject.Numero;
            txtComplemento.EditValue = selectedObject.Complemento;
            cbBairro.EditValue = selectedObject.Bairro;
            txtCidade.EditValue = selectedObject.Cidade;
            txtUF.EditValue = selectedObject.UF;
            this.txtCep.EditValue = selectedObject.getFormatCEP;
            txtFone1.EditValue = selectedObject.Fone1;
        }

        /// <summary>
        /// Edits the highlighted row in the full registration screen. Only a confirmed dialog that
        /// returns a person with Ide selects that person and closes; cancelling leaves the search
        /// open.
        /// </summary>
        void callEdit()
        {
            bStatus.Content = string.Empty;
            try
            {
                validSelectedRow();
                // Guid.Parse throws on a blank or malformed Ide, and the catch shows the message.
                Guid ide = Guid.Parse(gridControl.getStringValueFromSelectedItem("Ide"));

                using (ClienteUI ClienteUI = new ClienteUI(Cli_ForBLL.get(ide, false), true, false, false))
                {
                    if (ClienteUI.ShowDialog().GetValueOrDefault())
                        if (ClienteUI.selectedObject.Ide.isNotEmpty())
                        {
                            selectedObject = ClienteUI.selectedObject;
                            validCliente();
                            // The delivery-area check runs here and again inside
                            // showEnderecoEntregaAndValidAreaEntrega, once before and once after
                            // an address may be chosen.
                            Cli_ForBLL.validAreaEntregaToAddCliente(this.selMov, this.selectedObject, (isDelivery && Login.get.PDV != null && Login.get.PDV.TipoCobrancaTaxaEntrega.Equals(Gourmet_Config.COBRANCA_TAXA_ENTREGA.MESMO_ESTADO_OUTRA_CIDADE.toInt())));
                            showEnderecoEntregaAndValidAreaEntrega();

                            this.DialogResult = selectedObject.Ide.isNotEmpty();
                            this.Close();
                        }
                }
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        void callOpenConfiguracao()
        {
            try
            {
                // Edits the saved grid layout for this window type. The change shows when
                // configureGrid runs again, which happens in InitializeWindow.
                Cliente_SearchUI_Config win = new Cliente_SearchUI_Config(windowsType) { Owner = this };
                win.ShowDialog();
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        #endregion

        #region events

        private void biSelecionar_Click(object sender, ItemClickEventArgs e)
        {
            callSelectOrAdd();
        }

        private void BiCadCompleto_ItemClick(object sender, ItemClickEventArgs e)
        {
            callNewCliente();
        }

        private void BiConfigurar_ItemClick(object sender, ItemClickEventArgs e)
        {
            callOpenConfiguracao();
        }

        private void BiNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            callNewCliente();
        }

        private void BiEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            callEdit();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            callSearch();
        }

        private void biSelecionar_Click(object sender, RoutedEventArgs e)
        {
            selectedRowDataGrid();
        }


        /// <summary>
        /// Starts true, so the first KeyUp the window sees is ignored unless a key went down in the
        /// search box first. A key released without being pressed here does not fire a shortcut.
        /// </summary>
        private bool skipKeyUp = true;

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            skipKeyUp = false;
        }

        private void TxtBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Arrow down from the search box moves to the first grid row.
                if (e.Key.Equals(Key.Down))
                    selectFirstRow();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void TableView1_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Return))
                {
                    // Marked handled so the window-level KeyUp does not also treat this Enter as a
                    // search.
                    e.Handled = true;
                    selectedRowDataGrid();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void gridControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Arrow up on the first row returns focus to the search box.
                if (e.Key.Equals(Key.Up) && tableView1.FocusedRowHandle.isZero())
                    txtBuscar.Focus();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (skipKeyUp)
                {
                    skipKeyUp = false;
                    return;
                }

                // Shortcuts are checked in this order, and the first match wins: F2 opens quick
                // add only if it is hidden, F3 searches, F8 opens full registration, F4 edits,
                // Ctrl+G opens the layout settings, Ctrl+B opens the super search, Escape leaves
                // quick add or cancels the window, Enter saves in add or edit mode and otherwise
                // searches, and F9 looks up the CEP.
                if (e.Key.Equals(Key.F2) && this.llcAddCliente.Visibility.Equals(Visibility.Collapsed))
                    callNewClientePDV();
                else
                    if (e.Key.Equals(Key.F3))
                    callSearch();
                else
                    if (e.Key.Equals(Key.F8))
                    callNewCliente();
                else


                if (e.Key.Equals(Key.F4))
                    callEdit();
                else
                    if (e.Key.Equals(Key.G) && Keyboard.Modifiers.Equals(ModifierKeys.Control))
                    callOpenConfiguracao();
                else
                    if (e.Key.Equals(Key.B) && Keyboard.Modifiers.Equals(ModifierKeys.Control))
                    callSuperBusca();
                else
                    if (e.Key.Equals(Key.Escape) && modoAdicionarCliente)
                    habilitaComponentes(false);
                else
                    if (e.Key.Equals(Key.Escape) && !modoAdicionarCliente)
                {
                    this.DialogResult = false;
                    this.Close();
                }
                else
                    if (e.Key.Equals(Key.Return) && (modoAdicionarCliente || modoEditarCliente))
                    addAndReturn();
                else
                    if (e.Key.Equals(Key.Return) && !modoAdicionarCliente)
                    callSearch();
                else
                    if (e.Key.Equals(Key.F9))
                    searchEnderecoByCep();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// In quick-add mode it returns to the search layout. Otherwise it hides the window without
        /// closing it or setting DialogResult. Either way it leaves edit mode.
        /// </summary>
        void callClose()
        {
            modoEditarCliente = false;
            if (modoAdicionarCliente)
                habilitaComponentes(false);
            else
                if (modoAdicionarCliente == false)
                this.Hide();
        }

        private void biFechar_ItemClick(object sender, ItemClickEventArgs e) => callClose();

        private void BiSalvar_ItemClick(object sender, ItemClickEventArgs e) => callSelectOrAdd();
        #endregion

        /// <summary>
        /// Always resets to the search layout first and then, when addCliente is true, swaps to the
        /// quick-add layout, so each call gives a complete state whatever the previous one was. It
        /// also clears the grid selection.
        /// </summary>
        private void habilitaComponentes(bool addCliente)
        {
            try
            {
                modoAdicionarCliente = addCliente;

                // Controle :> Limpar todos itens selecionados
                gridControl.UnselectAll();

                // configurando componentes
                llcAddCliente.Visibility = Visibility.Collapsed;
                llcBuscar.Visibility = cbTipo.Visibility = cbFields.Visibility = gridControl.Visibility = Visibility.Visible;
                btnSalvar.IsVisible = false; // Salvar está oculto por padrão, Controle :> AreaEntrega{Personalisado janela principal}, Nova pessoa {Personalisado janela principal}
                biSearch.IsVisible = btnCadastroPDV.IsVisible = btnEditar.IsVisible = btnSelecionar.IsVisible = true;

                // desabilitando ou habilitando menu Area de Entrega
                btnAreaEntrega.IsVisible = isDelivery;
                // fim configurando componentes

                if (addCliente)
                {
                    llcAddCliente.Visibility = Visibility.Visible;
                    // The typed search text becomes the new person's name.
                    txtNomeAdd.EditValue = txtBuscar.DisplayText;
                    llcBuscar.Visibility = cbTipo.Visibility = cbFields.Visibility = gridControl.Visibility = Visibility.Collapsed;
                    biSearch.IsVisible = btnCadastroPDV.IsVisible = btnEditar.IsVisible = btnSelecionar.IsVisible = false;

                    // Save is shown, and the name box focused, only after the layout change has
                    // been processed at Background priority.
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                    {
                        btnSalvar.IsVisible = true; // Salvar está oculto por padrão, Controle :> AreaEntrega{Personalisado janela principal} Nova pessoa {Personalisado janela principal}
                        txtNomeAdd.Focus();
                    }));
                }
                else
                {
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                    {
                        // Rewriting EditValue from DisplayText keeps the typed filter when the
                        // user comes back to search.
                        txtBuscar.EditValue = txtBuscar.DisplayText; // Controle :> Reaproveitando filtro quando volta para busca
                        txtBuscar.Focus();
                    }));
                }
            }
            catch (Exception e)
            {
                bStatus.Content = e.getCompleteExceptionMessage();
            }
        }

        #region Junção de textos (Cadastro Rápido)

        private void cbFisica_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                fillCbFisica();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }

        }

        private void cbTipoIESelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.fillTipoIE();
        }

        private void BtnSearchInfoSefaz_Click(object sender, RoutedEventArgs e)
        {
            searchInformacaoClienteIeSefaz();
        }

        private void BtnSearchInfoReceita_Click(object sender, RoutedEventArgs e)
        {
            searchInformacaoClienteCnpjReceita();
        }

        /// <summary>
        /// Switches the document fields between an individual and a company. An individual gets CPF
        /// and RG labels, a CPF mask, combo index 2, a hidden IE type and SEFAZ button, and a birth
        /// date field. A company gets CNPJ and IE labels and the opposite settings. The document
        /// number is cleared in both cases so it does not keep a value typed under the other mask.
        /// </summary>
        void fillCbFisica()
        {
            if (cbFisica.getStringValue().Equals(Cli_For.FISICA_JURIDICA.FISICA.toStringDescription()))
            {
                lblCNPJ.Label = "CPF";
                this.lblRG.Label = "RG";
                txtInscricao.IsEnabled = true;
                txtCNPJ.Text = string.Empty;
                txtCNPJ.Mask = "###.###.###-##"; // mascara cpf
                cbTipo_IE.SelectedIndex = 2;
                lblTipo_IE.Visibility = Visibility.Collapsed;
                btnSearchInfoSefaz.Visibility = Visibility.Collapsed;
                lyiNascimento.Visibility = Visibility.Visible;
            }
            else
            {
                lblCNPJ.Label = "CNPJ";
                this.lblRG.Label = "IE";
                txtCNPJ.Text = string.Empty;
                txtCNPJ.Mask = ">AA.AAA.AAA/AAAA-00"; // mascara cnpj
                cbTipo_IE.SelectedIndex = 0;
                lblTipo_IE.Visibility = Visibility.Visible;
                btnSearchInfoSefaz.Visibility = Visibility.Visible;
                lyiNascimento.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Clears the IE number on every type change. For a company, the IE label shows only for
        /// contributors; for an individual it always shows.
        /// </summary>
        void fillTipoIE()
        {
            try
            {
                txtInscricao.EditValue = string.Empty;
                if (cbFisica.getStringValue().Equals(Cli_For.FISICA_JURIDICA.JURIDICA.toStringDescription()))
                {
                    if (cbTipo_IE.getStringValue().Equals(TipoIe.CONTRIBUINTE.toStringDescription()))
                        lblRG.Visibility = Visibility.Visible;
                    else if (cbTipo_IE.getStringValue().Equals(TipoIe.ISENTO.toStringDescription()))
                        lblRG.Visibility = Visibility.Collapsed;
                    else if (cbTipo_IE.getStringValue().Equals(TipoIe.NAO_CONTRIBUINTE.toStringDescription()))
                        lblRG.Visibility = Visibility.Collapsed;
                }
                else
                    lblRG.Visibility = Visibility.Visible;
            }
            catch (Exception e)
            {
                bStatus.Content = e.getCompleteExceptionMessage();
            }
        }


        /// <summary>
        /// Copies the registry result into the quick form, but leaves the document number and the
        /// person type as the user entered them.
        /// </summary>
        void fillFormDadosReceita(Cli_For obj)
        {
            txtNomeAdd.EditValue = obj.Nome;
            txtEndereco.EditValue = obj.Endereco;
            txtNum.EditValue = obj.Numero;
            txtComplemento.EditValue = obj.Complemento;
            cbBairro.EditValue = obj.Bairro;
            txtCidade.EditValue = obj.Cidade;
            txtUF.EditValue = obj.UF;
            txtFone1.EditValue = obj.Fone1;
            txtCep.EditValue = obj.CEP;
            txtInscricao.EditValue = obj.Inscricao;
        }

        /// <summary>
        /// Prefills only type, document, UF and phone from the person passed in; the other quick
        /// fields stay as they are.
        /// </summary>
        void fillCliente()
        {
            try
            {
                cbFisica.selectIndexFromStringValue(selectedObject.FisicaJuridica);
                txtCNPJ.EditValue = selectedObject.CNPJ;

                txtUF.EditValue = selectedObject.UF;
                txtFone1.EditValue = selectedObject.Fone1;
            }
            catch (Exception error)
            {
                bStatus.Content = error.getExceptionMessage();
            }

        }

        void fillCidadeEUfPadrao()
        {
            try
            {
                txtCidade.EditValue = Login.get.Filial.Cidade;
                txtUF.EditValue = Login.get.Filial.UF;
            }
            catch (Exception error)
            {
                bStatus.Content = error.getExceptionMessage();
            }
        }

        /// <summary>
        /// With no document typed, opens the quick form and focuses the document box. Otherwise it
        /// validates the document and UF, copies the digits to the clipboard, and opens the address
        /// stored as the description of the UF's SintegraUrl value. A UF with no matching value
        /// throws in Enum.Parse and the message is shown.
        /// </summary>
        void searchInformacaoClienteIeSefaz()
        {
            try
            {
                if (this.txtCNPJ.DisplayText.isEmpty())
                {
                    habilitaComponentes(true);
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                    new System.Action(() =>
                    {
                        this.txtCNPJ.Focus();
                    }));
                    return;
                }
                else
                {
                    ReceitaWsBLL.isValidInformacaoIeSintegra(txtCNPJ.DisplayText, txtUF.DisplayText);
                    CommonBLL.enviarClipboard(this.txtCNPJ.DisplayText.removeCaracteresEspeciais());
                    System.Diagnostics.Process.Start(((SintegraUrl)Enum.Parse(typeof(SintegraUrl), txtUF.DisplayText)).toStringDescription());
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        void searchInformacaoClienteCnpjReceita()
        {
            try
            {
                if (this.txtCNPJ.DisplayText.isEmpty())
                {
                    habilitaComponentes(true);
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                    new System.Action(() =>
                    {
                        this.txtCNPJ.Focus();
                    }));
                    return;
                }
                // Individuals get the digits copied and the public CPF page opened. Companies are
                // looked up through ReceitaWsBLL, with a splash screen that is closed on success
                // and in the catch.
                if (cbFisica.getStringValue().Equals(Cli_For.FISICA_JURIDICA.FISICA.toStringDescription()))
                {
                    CommonBLL.enviarClipboard(this.txtCNPJ.DisplayText.removeCaracteresEspeciais());
                    System.Diagnostics.Process.Start("https://servicos.receita.fazenda.gov.br/Servicos/CPF/ConsultaSituacao/ConsultaPublica.asp");
                }
                else
                {
                    DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreen_View>(startupLocation: WindowStartupLocation.CenterScreen);

                    fillFormDadosReceita(ReceitaWsBLL.getDadosCliente(this.txtCNPJ.DisplayText));

                    if (DXSplashScreen.IsActive)
                        DXSplashScreen.Close();
                }
            }
            catch (Exception ex)
            {
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();

                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        #endregion

        #region funcionalidades "update, save and validations"

        /// <summary>
        /// Copies the quick form into selectedObject. In edit mode the existing person keeps its
        /// Ide, code, type and credit limit, and only the form fields are overwritten. A new person
        /// gets a fresh Guid, type CLIENT, the default credit limit, and code 0 in bridge mode or
        /// the next code otherwise.
        /// </summary>
        private void createObjectCliente()
        {
            if (!modoEditarCliente)
            {
                selectedObject = new Cli_For();
                selectedObject.Ide = Guid.NewGuid();
                selectedObject.Codigo = Login.get.ModoBridge ? 0 : Cli_ForBLL.nextCodigo();
                selectedObject.Tipo = Cli_For.TIPO.CLIENT.toStringDescription();
                selectedObject.Limite_Credito = config.LimiteCreditoPadrao;
            }
            selectedObject.Nome = txtNomeAdd.DisplayText;
            selectedObject.Endereco = txtEndereco.DisplayText;
            selectedObject.Numero = txtNum.DisplayText;
            selectedObject.Complemento = txtComplemento.DisplayText;
            selectedObject.Bairro = cbBairro.DisplayText;
            selectedObject.Cidade = this.txtCidade.DisplayText;
            selectedObject.UF = this.txtUF.DisplayText;
            selectedObject.CEP = this.txtCep.DisplayText;
            selectedObject.FisicaJuridica = cbFisica.getStringValue();
            selectedObject.CNPJ = txtCNPJ.getStringValue();
            selectedObject.Inscricao = this.txtInscricao.DisplayText;
            selectedObject.Nascimento = txtNascimento.getDateTimeValue();
            selectedObject.Tipo_IE = this.cbTipo_IE.getStringValue();
            selectedObject.Fone1 = this.txtFone1.DisplayText;
            // The city record is looked up by the UF and city text as typed.
            selectedObject.Cidades = CidadesBLL.get(this.txtUF.DisplayText, this.txtCidade.DisplayText);
        }

        void callSelectOrAdd()
        {
            try
            {
                if (modoAdicionarCliente || modoEditarCliente)
                    addAndReturn();
                else
                    selectedRowDataGrid();
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }
        #endregion

        private void BiCadastroPDV_ItemClick(object sender, ItemClickEventArgs e)
        {
            callNewClientePDV();
        }

        /// <summary>
        /// Passes the current filters into the super search. Only a confirmed dialog replaces them
        /// and refreshes the grid; cancelling keeps the earlier ones.
        /// </summary>
        private void callSuperBusca()
        {
            try
            {
                using (MibeVio.CRM.ClienteUIs.Cliente_SearchUI_SuperBusca superBusca = new MibeVio.CRM.ClienteUIs.Cliente_SearchUI_SuperBusca(filterInativos, filterBloqueados, listIntSitucaoSpc, true))
                {
                    superBusca.Owner = this;
                    if (superBusca.ShowDialog().GetValueOrDefault())
                    {
                        // The new filters are stored in the window's fields and apply to every later
                        // fetch, not only to this refresh.
                        filterInativos = superBusca.filtroInativos;
                        filterBloqueados = superBusca.filtroBloqueados;
                        filterIdMercos = superBusca.filtroIdMercos;

                        listIntSitucaoSpc = superBusca.listIntSituacaoSpc;

                        this.updateGrid();
                    }
                }
            }
            catch (Exception e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
        }

        private void biSuperBusca_ItemClick(object sender, ItemClickEventArgs e)
        {
            callSuperBusca();
        }

        /// <summary>
        /// Builds or updates the person, checks the delivery area, saves through the PDV path,
        /// resolves the delivery address and closes. Any failure resets selectedObject to an empty
        /// person and keeps the window open.
        /// </summary>
        private void addAndReturn()
        {
            try
            {
                createObjectCliente();
                Cli_ForBLL.validAreaEntregaToAddCliente(this.selMov, this.selectedObject, (isDelivery && Login.get.PDV != null && Login.get.PDV.TipoCobrancaTaxaEntrega.Equals(Gourmet_Config.COBRANCA_TAXA_ENTREGA.MESMO_ESTADO_OUTRA_CIDADE.toInt())));
                Cli_ForBLL.saveFromPDV(selectedObject, this.selMov, Cli_For.VALIDACAO_CADASTRO_CLIENTE.CADASTRO_PDV);
                showEnderecoEntregaAndValidAreaEntrega();
                this.DialogResult = selectedObject.Ide.isNotEmpty();
                this.Close();
            }
            catch (Exception ex)
            {
                selectedObject = new Cli_For();
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The city dialog's selObj is taken whatever the dialog result, and fillCidade overwrites
        /// the city and UF boxes with it.
        /// </summary>
        void callCidadeClienteSearch(string start_filtro)
        {
            using (CidadesSearch CidadesSearch = new CidadesSearch(start_filtro))
            {
                CidadesSearch.ShowDialog();
                selCidade = CidadesSearch.selObj;
                fillCidade();
            }
        }

        private void txtCidadeCliente_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callCidadeClienteSearch(((TextEdit)sender).DisplayText);
        }

        /// <summary>
        /// Looks up the typed city within the typed UF first, then by name alone when that finds
        /// nothing, and writes the match back so city and UF agree.
        /// </summary>
        private void txtCidadeCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            selCidade = CidadesBLL.get(this.txtUF.DisplayText, this.txtCidade.DisplayText);
            if (selCidade.Ide.isEmpty())
                selCidade = CidadesBLL.get(this.txtCidade.DisplayText);
            fillCidade();
        }

        private void searchCidadeCliente_Click(object sender, RoutedEventArgs e)
        {
            callCidadeClienteSearch(this.txtCidade.DisplayText);
        }

        void fillCidade()
        {
            this.txtCidade.EditValue = selCidade.Cidade;
            this.txtUF.EditValue = selCidade.UF;
        }

        private void fillEnderecoByAreaEntrega(AreaEntrega areaEntrega)
        {
            this.txtUF.EditValue = areaEntrega.UF;
            this.txtCidade.EditValue = areaEntrega.Cidade;
            this.cbBairro.EditValue = areaEntrega.Bairro;
        }

        private List<AreaEntrega> listAreaEntrega = new List<AreaEntrega>();
        /// <summary>
        /// The neighbourhood combo lists only the Bairro names. The full list is kept for
        /// callAddAreaEntrega to find an existing fee by neighbourhood, city and UF.
        /// </summary>
        void fillCbAreaEntrega()
        {
            listAreaEntrega = AreaEntregaBLL.list(0, 0);
            cbBairro.ItemsSource = listAreaEntrega.Select(i => i.Bairro).ToList();
            cbBairro.RefreshData();
        }

        /// <summary>
        /// Opens the delivery-fee dialog when the user may write delivery areas, or when another
        /// user's password grants it. The exception for an empty neighbourhood is shown in bStatus.
        /// </summary>
        void validOpenAreaEntrega()
        {
            try
            {
                if (PermissionValidatorBLL.valPermissaoBool(Tela.AreaEntrega, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Login.get.User) || callLiberarPassword(Tela.AreaEntrega, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, false))
                    callAddAreaEntrega();
                else
                    return;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        void callAddAreaEntrega()
        {
            string bairro = cbBairro.DisplayText,
                cidade = this.txtCidade.DisplayText,
                uf = this.txtUF.DisplayText;

            if (bairro.isEmpty())
                throw new Exception("Selecione o bairro");

            // An exact match prefills the dialog with its fee; with no match, a new AreaEntrega
            // supplies the default fee.
            AreaEntrega ae = listAreaEntrega.FirstOrDefault(i => i.Bairro.Equals(bairro) && i.Cidade.Equals(cidade) && i.UF.Equals(uf)) ?? new AreaEntrega();

            using (InformarTaxaEntregaUI win = new InformarTaxaEntregaUI(ae.Valor))
            {
                win.ShowDialog();
                if (win?.DialogResult ?? false)
                {

                    decimal taxaEntrega = win?.valorTaxaEntrega ?? 0;
                    // After saving, the combo is reloaded so the new neighbourhood appears, and
                    // the address boxes take the saved area's UF, city and neighbourhood.
                    AreaEntrega obj = AreaEntregaBLL.createNewAreaEntregaIfNotExists(uf, cidade, bairro, taxaEntrega);
                    this.fillCbAreaEntrega();
                    this.fillEnderecoByAreaEntrega(obj);
                }
            }
        }

        private void btnInsertAreaEntrega_Click(object sender, RoutedEventArgs e)
        {
            validOpenAreaEntrega();
        }

        private void SearchCep_Click(object sender, RoutedEventArgs e)
        {
            searchEnderecoByCep();
        }

        void searchEnderecoByCep()
        {
            try
            {
                // A CEP with no digits only focuses the box. The finally block hides the splash on
                // every path, including when none was shown.
                if (this.txtCep.DisplayText.removeCaracteresExcetoOnlyNumero().isEmpty())
                {
                    this.txtCep.focusAndSelectAll();
                }
                else
                {

                    App.initializeSplashScreen("Buscando endereço. Aguarde...");

                    this.fillEnderecoByApi(EnderecoBLL.getEnderecoByCep(this.txtCep.DisplayText));
                }
            }
            catch (Exception error)
            {
                bStatus.Content = error.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        private void biAreaEntrega_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Opened without an owner and not modal, so the search stays usable.
                AreaEntregaUI win = new AreaEntregaUI();
                win.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void cbFields_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter refreshes using the window's lists. After the first load these change only
            // when a combo popup closes, so the lists can differ from a combo still open.
            if (e.Key.Equals(Key.Return))
                updateGrid();
        }

        private void cbFields_PopupClosed(object sender, ClosePopupEventArgs e)
        {
            try
            {
                fillFieldsForSearch();
            }
            catch (Exception error)
            {
                bStatus.Content = error.getExceptionMessage();
            }
        }

        private void cbTipo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                updateGrid();
        }

        private void cbTipo_PopupClosed(object sender, ClosePopupEventArgs e)
        {
            try
            {
                this.fillTiposForSearch();
            }
            catch (Exception error)
            {
                bStatus.Content = error.getExceptionMessage();
            }
        }

        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e)
        {
            Util.CustomClasses.AbrirNavegador.padrao("https://ajuda.example/publico/post/pesquisa-de-pessoas/8f3603f8-e46a-4e5b-8aa7-9654bdbdc4be");
        }

        /// <summary>
        /// The number box is focused only when the lookup returned a CEP, so an empty result leaves
        /// focus where it was.
        /// </summary>
        private void fillEnderecoByApi(Endereco endereco)
        {
            txtEndereco.EditValue = endereco.logradouro;
            txtComplemento.EditValue = endereco.complemento;
            cbBairro.EditValue = endereco.bairro;
            txtCidade.EditValue = endereco.localidade;
            txtUF.EditValue = endereco.uf;

            if (endereco.cep.isNotEmpty())
                txtNum.Focus();
        }

        private void cbBairro_KeyDown(object sender, KeyEventArgs e)
        {
            // The numeric keypad plus key adds a delivery area; marking it handled keeps the plus
            // sign out of the box.
            if (e.Key.Equals(Key.Add))
            {
                e.Handled = true;
                validOpenAreaEntrega();
            }
        }

        /// <summary>
        /// Asks for a releasing user's password through the barcode dialog or the user dialog,
        /// depending on the PDV setting. It returns whether the release was granted, and a granted
        /// release is logged under the delivery-area screen with the employee who granted it.
        /// </summary>
        public bool callLiberarPassword(Tela telaPermissao, PermissionValidatorEnumerators.TipoPermissionEnumerator type = PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, bool validaPermissaoNegativa = false)
        {
            bool blnPass = false;
            Funcionario fn = new Funcionario();

            try
            {
                if (Login.get.PDV != null && Login.get.PDV.UsarSenhaBarras)
                {
                    Venda_RapidaUI_ExigeSenha win = new Venda_RapidaUI_ExigeSenha(telaPermissao, validaPermissaoNegativa, type)
                    {
                        Owner = this
                    };
                    win.ShowDialog();

                    fn = win.userLiberou;
                    blnPass = win.blnValidado;
                }
                else
                {
                    Venda_RapidaUI_ExigeSenhaUser win = new Venda_RapidaUI_ExigeSenhaUser(telaPermissao, type, validaPermissaoNegativa)
                    {
                        Owner = this
                    };
                    win.ShowDialog();

                    blnPass = win.blnValidado;
                    fn = win.userLiberou;
                }
            }
            catch (Exception)
            {
                throw;
            }

            if (blnPass)
                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.AreaEntrega.logPermitiu("Permitiu alterar informações sobre área de entrega"), Tela.AreaEntrega, fn);

            return blnPass;
        }
    }
}
