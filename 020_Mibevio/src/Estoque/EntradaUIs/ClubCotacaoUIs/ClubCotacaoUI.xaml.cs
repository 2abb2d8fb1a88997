/*
 * A window with two modes for the quotation integration. The first constructor browses quotation
 * orders for a date range in a manually paged grid. It can import a selected order into the given
 * movement as entry items, then report the order back as integrated under the saved movement's
 * sequence. The second constructor sends open quotations straight away in the background, logs
 * progress into txtEnvio, and closes itself five seconds after a successful send. Both modes first
 * run the shared serial, permission and credential checks, and any failure is thrown out of the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Util.Exceptions;
using Util.Extensions;
using DevExpress.Xpf.Data;
using Entity;
using Entity.Models.View.ClubCotacaoViewModels;
using Util.Collections;
using Entity.Configs;
using System.Linq;
using DevExpress.Xpf.Grid;
using BLL;
using BLL.ClubCotacao;
using Entity.Enumerators;
using static BLL.PermissionValidatorBLL;
using BLL.Configs;
using Util.CustomClasses;
using DevExpress.Xpf.Core;
using static Entity.Extensions;

namespace MibeVio.Estoque.EntradaUIs.ClubCotacaoUIs
{
    public partial class ClubCotacaoUI : ThemedWindow
    {
        /// <summary>
        /// The movement that receives the imported items; only the first constructor sets it.
        /// </summary>
        private Movimento movimento;
        private ClubCotacaoConfig config;
        private Entity.Configs.Entrada_Config entradaConfig;
        private InfiniteAsyncSource source;
        private DateRangeVr periodo;
        private List<Entity.ClubCotacao> clubCotacaoList;
        /// <summary>
        /// One-based page number passed to listPedidos; the search, next and previous handlers
        /// change it, and lblPagina shows it.
        /// </summary>
        private int pagina;
        private List<ClubCotacaoConfig> configEnvio;
        /// <summary>
        /// Created by the field initializer on the UI thread, so Progress captures that thread's
        /// context. Reports made from the background import or send then run
        /// Progresso_ProgressChanged on the UI thread.
        /// </summary>
        Progress<string> progresso = new Progress<string>();

        public ClubCotacaoUI(Movimento movimento,Entity.Configs.Entrada_Config entradaConfig)
        {
            this.movimento = movimento;
            this.entradaConfig = entradaConfig;
            initializeWindow();
            initializePedidos();
        }
        /// <summary>
        /// Send mode: the order browsing is hidden and no grid source is created. If the send
        /// permission or the send configs are missing, isValidSendCotacao throws out of the
        /// constructor before sendCotacao runs.
        /// </summary>
        public ClubCotacaoUI(List<Entity.ClubCotacao> cotacao)
        {
            initializeWindow();
            configEnvio = ClubCotacaoConfigBLL.list();
            ribClub.Visibility = grpPedido.Visibility = Visibility.Collapsed;
            clubCotacaoList = ClubCotacaoBLL.listUpdated(cotacao);
            isValidSendCotacao();
            sendCotacao();

        }
        private void initializeWindow() 
        {
            InitializeComponent();
            App.valCurrentUserActive(Keys.TIPO_SERIAL.ClubCotacao);
            config = ClubCotacaoConfigBLL.get();
            isValid();
            progresso.ProgressChanged += Progresso_ProgressChanged;
            pagina = 1;
            updatePagina();
        }
        private void initializePedidos() 
        {            
            getPeriodo();
            // The grid pulls its rows through FetchRows. Each fetch returns exactly one page, and
            // the source is disposed when it is unloaded.
            source = new InfiniteAsyncSource()
            {
                ElementType = typeof(HeaderPedidoClubCotacaoViewModel),
                FetchMode = FetchMode.Append
            };            
            source.FetchRows += Source_FetchRows;
            source.Unloaded += (o, e) => source.Dispose();
            gridPedido.ItemsSource = source;
        }
        /// <summary>
        /// The first call fills the date fields with a default range, from the start of the current
        /// month to now. Later calls keep the user's edits and rebuild periodo from the fields, so
        /// every fetch uses the dates currently on screen.
        /// </summary>
        private void getPeriodo() 
        {
            if (periodo == null)
            {
                txtDataIn.EditValue = DateTimeExtension.startOfMonth(DateTime.Now);
                txtDataFn.EditValue = DateTime.Now;
            }
            periodo = new DateRangeVr(txtDataIn.getDateTimeValue(), txtDataFn.getDateTimeValue());
        }
        private void Source_FetchRows(object sender, FetchRowsAsyncEventArgs e)
        {
            getPeriodo();
            Task<FetchRowsResult> output = listAsync();
            e.Result = output;
        }
        /// <summary>
        /// There is no await here, so listPedidos runs synchronously on the calling thread, and the
        /// grid receives an already completed task.
        /// </summary>
        private async Task<FetchRowsResult> listAsync() 
        {
            List<HeaderPedidoClubCotacaoViewModel> pedidos = ClubCotacaoBLL.listPedidos(periodo,config,pagina);
            object[] items = pedidos.ToArray();
            // Paging is manual through the page buttons, so the grid never asks for more rows
            // after the current page.
            return new FetchRowsResult(items, false,null);
        }
        /// <summary>
        /// The checks run in a fixed order: serial, then screen access permission, then the user
        /// and password config. The first failure throws ExceptionFP and stops construction.
        /// </summary>
        private void isValid() 
        {
            if (StringExtension.isEmpty(KeysBLL.getSerial(Keys.TIPO.Club_Cotação, Login.get.Filial).Serie))
                throw new ExceptionFP("Não foi encontrado serial para o módulo do Club da Cotação, verifique!");
            valPermissao(Tela.ClubCotacao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            if (config.Usuario.isEmpty() || config.Senha.isEmpty())
                throw new ExceptionFP("Configuração de autenticação desta filial não encontrada");
        }
        private void isValidSendCotacao()
        {
            valPermissao(Tela.PermiteEnviarCotacao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            if (configEnvio.isEmpty())
                throw new ExceptionFP("Configuração de autenticação desta filial não encontrada");
        }
        private void Progresso_ProgressChanged(object sender, string e) =>
            txtEnvio.Text += $"{e}{Environment.NewLine}";
        /// <summary>
        /// Runs as async void, so every exception is caught here and written to the log, and the
        /// window stays open. On success the window waits five seconds so the log can be read, then
        /// closes.
        /// </summary>
        private async void sendCotacao() 
        {
            try
            {
                await Task.Run(() =>
                ClubCotacaoBLL.sendCotacao(progresso, clubCotacaoList.Where(i=>i.isAberta()).ToList(), configEnvio));
                await Task.Delay(5000);
                Close();
            }
            catch (Exception ex)
            {

                txtEnvio.Text += $"{Extensions.getExceptionMessage(ex)}{Environment.NewLine}";
            }
        }
        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) =>
            AbrirNavegador.padrao($"https://help.example/publico/post/club-da-cotacao---integracao-mibevio/fd163d64-4daf-4e82-a208-4a094eb55944");
        /// <summary>
        /// A new search always starts again at page 1 before the rows are fetched again.
        /// </summary>
        private void biBuscar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                pagina = 1;
                updatePagina();
                source.RefreshRows();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        /// <summary>
        /// Permission and selection are checked on the UI thread. The import itself is started with
        /// Task.Run and not awaited, so its errors go to the progress log and not to bStatus.
        /// </summary>
        private void Importar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                valPermissao(Tela.PermiteImportarCotacao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                gridPedido.validRegistroSelecionado();
                HeaderPedidoClubCotacaoViewModel selectedItem = gridPedido.getSelectedItem<HeaderPedidoClubCotacaoViewModel>();
                Task.Run(()=> importa(selectedItem, progresso));
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
       
        /// <summary>
        /// Fetches the order, then matches each item's internal_code to a product Codigo, taking
        /// the first match. If no item matches, it throws. Otherwise it replaces the movement's
        /// products with the matched items at the order's quantity and unit price.
        /// </summary>
        private void importa(HeaderPedidoClubCotacaoViewModel selectedItem, IProgress<string> progresso) 
        {
            try
            {
                progresso.Report("Buscando produtos do Club");
                var pedidos = ClubCotacaoBLL.importarPedido(selectedItem.id, config);
                if (pedidos.items.isEmpty())
                    throw new ExceptionFP("Erro ao retornar produtos");
                var produtos = ProdutoBLL.getByCodigoPadraoFilial(pedidos.items.Select(i => i.product.internal_code).ToList());
                // Items with no matching product keep a null Produto. Example: for an order of 3
                // items where 2 codes exist, 2 products are added, the movement is saved, and the
                // partial-import message is shown.
                pedidos.items.ForEach(i => i.Produto = produtos.FirstOrDefault(j => j.Codigo.Equals(i.product.internal_code)));
                if (pedidos.items.TrueForAll(i => i.Produto == null))
                    throw new ExceptionFP("Não encontramos nenhum produto referente a esse pedido!");
                movimento.Produtos.Clear();
                foreach (var item in pedidos.items)
                {
                    if(item.Produto == null)
                    {
                        continue;
                    }
                    // Every item is priced against the entry config's default cost table.
                    MovimentoBLL.addItemForEntrada(movimento, item.Produto, Login.get.User, entradaConfig
                        , item.quantity, item.unit_price, 0, "",
                        new TabelaPreco() { Ide = entradaConfig.Tabela_Padrao_Custo },1,true,false,new Guid(),null,false);
                }
                movimento.Tipo_Operacao = movimento.Operacao.Tipo;
                if (movimento.Produtos.isEmpty())
                    throw new ExceptionFP("Não encontramos nenhum produto referente a esse pedido!");
                MovimentoBLL.save(movimento, true, false, true, saveUnlibere: true);
                if (pedidos.items.Exists(i=>i.Produto==null))
                MessageBox.Show("Alguns produtos não puderam ser importados", "Club da Cotação", MessageBoxButton.OK, MessageBoxImage.Information);
                // The order is reported as integrated only after the save succeeded, and it uses
                // the Sequencia that the save gave the movement.
                ClubCotacaoBLL.integrarPedido(selectedItem.id,movimento.Sequencia, config);
                
                progresso.Report("Pedido importado com sucesso!");
            }
            catch (Exception ex)
            {
                progresso.Report($"Erro: {Extensions.getExceptionMessage(ex)}");
            }

        }
        /// <summary>
        /// Looks up a person by the provider's CNPJ. If the result has no Ide, it fills in the next
        /// code and the provider's name, phone, contact and CNPJ, saves it, and returns that new
        /// record.
        /// </summary>
        private Cli_For getAndCadastraFornecedorIfEmpty(HeaderPedidoClubCotacaoViewModel selectedItem) 
        {
            var output = Cli_ForBLL.getByCpfOrCnpj(selectedItem.provider.cnpj);
            if (output.Ide.isEmpty()) 
            {
                output.Codigo = Cli_ForBLL.nextCodigo();
                output.Nome = output.Fantasia = selectedItem.provider.name;
                output.Fone1 = selectedItem.provider.phone;
                output.Contato = selectedItem.provider.contact;
                output.CNPJ = selectedItem.provider.cnpj;
                Cli_ForBLL.saveTransaction(output);
            }
            return output;
        }
        /// <summary>
        /// Advances only if the current page has rows. Example: if page 3 came back empty, the page
        /// number stays at 3.
        /// </summary>
        private void biProximaPagina_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (source.Count.isZero())
                return;
            pagina++;
            source.RefreshRows();
            updatePagina();
        }
        /// <summary>
        /// The page number never goes below 1, so on page 1 this button does nothing.
        /// </summary>
        private void biPaginaAnterior_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            if (pagina > 1) 
            {
                pagina--;
                source.RefreshRows();
                updatePagina();
            }         
        }
        private void updatePagina() => lblPagina.Text = pagina.ToString();
    }
}
