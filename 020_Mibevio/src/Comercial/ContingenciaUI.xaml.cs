using BLL;
using BLL.Configs;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.KeyboardsUIs;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using BLL.GridConfig;
using Entity.Configs;
using FinanceiroContaEnumerators = Entity.Enumerators.FinanceiroContaEnumerators;

namespace MibeVio.Comercial
{
    public partial class ContingenciaUI : ThemedWindow, IDisposable
    {
        public const string SAIDA = "S";
        ContingenciaConfig config;
        Financeiro_Caixa_Mov caixa_mov = new Financeiro_Caixa_Mov();
        DateRangeVr dtmData = new DateRangeVr();
        int intSequencia = 0;
        string serie = string.Empty;

        HashSet<Movimento> issuesHistory = new HashSet<Movimento>();
        Movimento selObject = new Movimento();
        IntRangeVr rangeNumeroNota = new IntRangeVr();
        Keys.TIPO tipoTela = Keys.TIPO.VENDAS;
        bool naoImprimir = false;
        InfiniteSource infiniteSource;

        #region [ CONSTRUTORES ]
        /// <summary>
        /// Carrega a janela, definido o ID do elemento principal, e opcionalmente 
        /// com os elementos caso seja uma Edição, e o Status da Janela.
        /// </summary>
        /// <param name="showVisualizar">Habilita ou Desabilita o botão Visualizar e a funcionalidade de Botão direito na Lista</param>
        /// <param name="validatePermissao">Valida se usuário possui permissão de acessar a tela</param>
        /// <param name="tipo">Define o tipo da tela, caso seja gourmet, alterna para visual gourmet</param>
        public ContingenciaUI(bool showVisualizar, bool validatePermissao = false, Keys.TIPO tipo = Keys.TIPO.VENDAS)
        {
            // User and permission checks run before InitializeComponent, so a rejected user never
            // builds the window.
            App.valCurrentUserActive(tipo, Login.get.TipoSerial);
            if (validatePermissao) PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarNotasContingencia);
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            this.Unloaded += (o, e) => infiniteSource?.Dispose();
            intSequencia = 0;
            gridControl.ShowLoadingPanel = false;
            //--
            tipoTela = tipo;
            configureByTipoTela();
            cbShortcutData.fillShortcutData();
            grpVisualizar.IsVisible = showVisualizar;
            loadConfig();
        }

        void loadConfig()
        {
            config = ContingenciaConfigBLL.get();
            chkSerieFilial.EditValue = config.UtilizarSerieFilialLogada;
            // The series filter starts as the logged branch's NFC-e series when the option is on,
            // otherwise empty for all series.
            txtSerie.EditValue = serie = (config.UtilizarSerieFilialLogada ? Login.get.Filial.NFCe_Serie.toString() : string.Empty);
            
        }
        #endregion

        #region [ DISPOSABLE ]
        /// <summary>
        /// Liberar referencias
        /// </summary>
        public void Dispose() { }
        #endregion

        #region [ UPDATE ]
        /// <summary>
        /// Atualizar listagem por paginação (Usando Infinite Source)
        /// </summary>
        public void updateGrid()
        {
            bStatus.Content = string.Empty;
            // ItemsSource is cleared before a new source is assigned so the grid drops rows
            // fetched under the previous filters.
            gridControl.ItemsSource = null;

            InfiniteSource source =
            new InfiniteSource
            {
                ElementType = typeof(Movimento)
            };

            source.FetchRows +=
                (o, e) =>
                {
                    var res = FetchRows(e);
                    e.Result = res.Rows;
                    e.HasMoreRows = res.HasMoreRows;
                };
            gridControl.ItemsSource = source;
            // The replaced source is disposed here; the single Unloaded handler disposes the
            // current one when the window unloads.
            infiniteSource?.Dispose();
            infiniteSource = source;
        }
        #endregion

        #region [ BARBUTTONITEM ]

        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) => AbrirNavegador.padrao("https://ajuda.example/publico/post/notas-de-contingencia/1e9ca12e-2aec-497b-a426-408d9a20a4a4");

        private void biBuscaAtual_ItemClick(object sender, ItemClickEventArgs e) => callBuscar(true);

        private void biBuscaGeral_ItemClick(object sender, ItemClickEventArgs e) => callBuscar(false);

        private void biEnviarSel_ItemClick(object sender, ItemClickEventArgs e) => callSendNFe();

        private void biEnviarTodas_ItemClick(object sender, ItemClickEventArgs e) => callSendAllNFCe();

        private void biFechar_ItemClick(object sender, ItemClickEventArgs e) => Close();

        private void biVisualizar_ItemClick(object sender, ItemClickEventArgs e) => callEdit();

        #endregion

        #region [ CALLS ]
        /// <summary>
        /// Método que chama a busca em outras threads
        /// </summary>
        /// <param name="searchInCaixaMov">Busca somente no caixa mov atual</param>
        void callBuscar(bool searchInCaixaMov)
        {
            dtmData.StartDate = txtSearch_DataIN.getDateTimeValue();
            dtmData.EndDate = txtSearch_DataFN.getDateTimeValue();
            // An empty or non-numeric sequence presumably turns into 0, which the constructor also
            // uses as the initial value.
            intSequencia = txtSearch_Seq.Text.toInt();
            serie = txtSerie.getStringValue();
            rangeNumeroNota.StartInt = txtNotaInicial.getIntValue();
            rangeNumeroNota.EndInt = txtNotaFinal.getIntValue();
            // "Current cashier" search limits results to the open cash session of the logged user;
            // the general search uses an empty Financeiro_Caixa_Mov as no cash filter.
            if (searchInCaixaMov)
                caixa_mov = Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User, FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.POR_SUBCONTA);
            else caixa_mov = new Financeiro_Caixa_Mov();
            updateGrid();            
        }

        private void btnItensDown_Click(object sender, RoutedEventArgs e) => tableView1.scrollDown(7);

        private void btnItensUp_Click(object sender, RoutedEventArgs e) => tableView1.scrollUp(7);

        /// <summary>
        /// chama tela de visualização
        /// </summary>
        private void btnVisualizar_Click(object sender, RoutedEventArgs e) => callEdit();

        /// <summary>
        /// Chama a nota selecionada em um novo SaidaUI para exibição dos dados
        /// </summary>
        void callEdit()
        {
            try
            {
                new SaidaUI(MovimentoBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow("Ide")), tipoTela).ShowDialog();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Preenche a listagem com as notas em contingência de acordo com a busca do usuário
        /// </summary>
        void callLastContingencias()
        {
            // On load, only the dates are taken from the editors; sequence, series and note range
            // keep the values set by loadConfig and the field initializers.
            dtmData = new DateRangeVr(txtSearch_DataIN.toDateTime(), txtSearch_DataFN.toDateTime());
            updateGrid();
        }

        /// <summary>
        /// Envia todas as notas na listagem filtradas ou não
        /// </summary>
        void callSendAllNFCe()
        {
            bStatus.Content = "Aguarde enviando...";
            App.DoEvents();
            try
            {
                // Sends from offset 0 with a fixed limit of 1000 and no ordering, using the
                // filters last applied by a search, not the values currently typed; notes beyond
                // the first 1000 need another run.
                var notas = MovimentoBLL.listByContingencia(Login.get.Filial.Codigo, dtmData, intSequencia, SAIDA, caixa_mov, 0, 1000, null, rangeNumeroNota, serie);
                foreach (var item in notas)
                {
                    bStatus.Content = $"Enviando nota {item.Dados_NFe.Numero_Nota}...";
                    // Each note is reloaded by Ide, so setNfce works on the full stored Movimento,
                    // not the grid row.
                    selObject = MovimentoBLL.get(item.Ide);
                    setNfce();
                    // Each note opens its own modal send dialog, so the loop waits for one to
                    // close before the next note.
                    sendAllNfce();
                    bStatus.Content = "Aguarde enviando...";
                }
                updateGrid();
                bStatus.Content = "Processo concluído.";
                gridControl.ShowLoadingPanel = false;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Envia a nota previamente selecionada
        /// </summary>
        void callSendNFe()
        {
            try
            {
                bStatus.Content = "Aguarde enviando...";
                App.DoEvents();
                Guid ide = gridControl.getIdeFromSelectedItemAndValidateRow("Ide");
                // Row handle of the first selected row minus one, so after the refresh the view
                // scrolls to the row above the sent note, which likely left the pending list; with
                // no row above it the handle is invalid and no scroll happens.
                int hnd = gridControl.GetSelectedRowHandles().GetValue(0).toInt() - 1;
                
                selObject = MovimentoBLL.get(ide);
                setNfce();
                sendNfce();

                updateGrid();
                if (gridControl.IsValidRowHandle(hnd))
                    gridControl.scrollToRowHandle(hnd);
                bStatus.Content = "Processo concluído.";
                gridControl.ShowLoadingPanel = false;
            }

            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Chama o teclado numérico
        /// </summary>
        /// <param name="txt">Controle que receberá o valor retornado pelo teclado</param>
        void callTecladoNumerico(TextEdit txt)
        {
            Teclado_Numerico tec = new Teclado_Numerico("f0") { Owner = this };
            tec.ShowDialog();
            // The field is changed only when the keypad was confirmed; cancel or closing keeps the
            // old value.
            if (tec.DialogResult.HasValue && tec.DialogResult.Value)
                txt.EditValue = tec.Valor;
        }

        #endregion

        #region [ COMBOBOXEDIT ]
        /// <summary>
        /// Muda as datas com base no atalho selecionado
        /// </summary>
        private void cbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            cbShortcutData.setDataEdits(txtSearch_DataIN, txtSearch_DataFN);
        }
        #endregion

        #region [ VISUAIS ]
        /// <summary>
        /// Aplica design gourmet
        /// </summary>
        void configureByTipoTela()
        {
            // The touch layout shrinks the search row and shows the scroll buttons, which move
            // seven rows per press.
            if (tipoTela.Equals(Keys.TIPO.GOURMET))
            {
                lgDataSearch.Height = 35;
                txtSearch_DataIN.Width = txtSearch_DataFN.Width = 105;
                rbnControl.Margin = new Thickness(5, 0, 0, 0);
                grpScrollMesa.Visibility = Visibility.Visible;
            }
        }
        #endregion        

        #region [ KEYUP ]
        /// <summary>
        /// Chama métodos de validação ao apertar teclas no formulário
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
                callSendAllNFCe();
            else if (e.Key.Equals(Key.F3))
                callSendNFe();
            else if (e.Key.Equals(Key.F4))
                callBuscar(true);
            else if (e.Key.Equals(Key.F6))
                callBuscar(false);
            else if (e.Key.Equals(Key.Escape))
            {
                // Marked handled so Escape is not processed further after Close starts.
                e.Handled = true;
                Close();
            }
        }
        #endregion

        #region [ GRIDCONTROL ]
        /// <summary>
        /// Busca e retorna as linhas que serão trazidas da tabela aos poucos na grid
        /// </summary>
        DevExpress.Xpf.Data.FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // e.Skip comes from the grid, so pages are requested by offset under the current
            // filters; changing dtmData, serie or the ranges between fetches mixes filters across
            // pages of one source.
            var lista = MovimentoBLL.listByContingencia(Login.get.Filial.Codigo, dtmData, intSequencia, SAIDA, caixa_mov, e.Skip, Login.get.User.Linhas, GridMovimentoConfigBLL.customOrderBy(e), rangeNumeroNota, serie);
            foreach (var item in lista)
                issuesHistory.Add(item);

            var rs = lista.ToArray();
            // HasMoreRows is true only when a full page of Login.get.User.Linhas rows came back; a
            // page of exactly that size triggers one more fetch that returns empty.
            return new FetchRowsResult(rs, lista.Count == Login.get.User.Linhas);
        }

        /// <summary>
        /// Atualiza a listagem quando a busca é finalizada
        /// </summary>
        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = false;
            if (gridControl.VisibleRowCount.isZero())
                bStatus.Content = "Nenhum registro encontrado";
            else if (bStatus.Content != null && bStatus.Content.Equals("Nenhum registro encontrado"))
                bStatus.Content = string.Empty;
        }

        /// <summary>
        /// Lança o loading panel quando a busca é inicializada
        /// </summary>
        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e)
            => gridControl.ShowLoadingPanel = true;

        /// <summary>
        /// Envia a nota selecionada no duplo clique na lista
        /// </summary>
        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
            => callSendNFe();

        void sendNfce() => new SaidaUI_EnviarNFe(
                selObject, false, naoImprimir, false, false, false, false, false, false, false).ShowDialog();

        /// <summary>
        /// Differs from sendNfce in the second and ninth flags, which are set for batch sending.
        /// </summary>
        void sendAllNfce() => new SaidaUI_EnviarNFe(
                selObject, true, naoImprimir, false, false, false, false, false, true, false).ShowDialog();

        void setNfce()
        {
            // Model 65 with emission type 9 marks the note as an offline consumer invoice; the
            // access key is regenerated after these are set because they feed into it, and the
            // note is saved before it is sent.
            selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;
            selObject.Dados_NFe.Tipo_Emissao = 9;
            selObject.Dados_NFe.Chave_Acesso = selObject.genChave_AcessoNF();
            MovimentoBLL.saveNfeTransaction(selObject);
        }
        #endregion

        #region [ CHECKBOXEDIT ]

        private void chkImpressaoAutomatica_EditValueChanged(object sender, RoutedEventArgs e)
        {
            var barEdit = sender as BarEditItem;
            naoImprimir = Convert.ToBoolean(barEdit.EditValue);
        }

        #endregion

        #region [ WINDOW ]
        /// <summary>
        /// Quando a janela é mostrada, chama o método de busca principal
        /// </summary>
        private void ThemedWindow_Loaded(object sender, RoutedEventArgs e)
        {
            callLastContingencias();
        }
        #endregion
        #region [ WINDOW ]

        private void txtSearch_Seq_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // The numeric keypad opens only in touch mode on the gourmet layout.
            if (tipoTela.Equals(Keys.TIPO.GOURMET) && Login.get.Gourmet.ModoTouch)
                callTecladoNumerico(txtSearch_Seq);
        }
        #endregion

        #region [ CHECKBOXEDIT ]
        /// <summary>
        /// Quando a configuração é modificada, a série no TextEdit é alternada para filial logada ou para nenhuma
        /// </summary>
        private void chkSerieFilial_EditValueChanged(object sender, RoutedEventArgs e)
        {
            var barEdit = sender as BarEditItem;

            // EditValue is set in loadConfig before config exists? No: config is assigned first,
            // but this guard skips changes raised during InitializeComponent while config is still
            // null.
            if (config != null)
            {
                config.UtilizarSerieFilialLogada = Convert.ToBoolean(barEdit.EditValue);
                txtSerie.EditValue = serie = (config.UtilizarSerieFilialLogada ? Login.get.Filial.NFCe_Serie.toString() : string.Empty);
            }
        }
        #endregion
        #region [ FOV ]
        /// <summary>
        /// Realiza a validação de se é necessário solicitar senha com base nas permissões de acesso A OPÇÃO: Não Permite fechar tela de notas em contigência
        /// </summary>
        /// <returns>a senha foi validada com sucesso?</returns>
        bool callExigeSenhaUser()
        {
            bool senha = false;
            // With barcode password enabled the barcode prompt is used, otherwise the user
            // password prompt; any error leaves the result false, so closing stays blocked.
            if (Login.get.PDV?.UsarSenhaBarras ?? false)
            {
                try
                {
                    var exigeSenha = new SaidaUIs.Venda_RapidaUI_ExigeSenha(Tela.NaoPermiteFecharTelaDeNotasEmContigencia, true) { Owner = this };
                    exigeSenha.ShowDialog();
                    senha = exigeSenha.blnValidado;
                }
                catch (Exception ex)
                {
                    bStatus.setExceptionMessage(ex);
                }
            }
            else
            {
                try
                {
                    var exigeSenha = new SaidaUIs.Venda_RapidaUI_ExigeSenhaUser(Tela.NaoPermiteFecharTelaDeNotasEmContigencia) { Owner = this };
                    exigeSenha.ShowDialog();
                    senha = exigeSenha.blnValidado;
                }
                catch (Exception ex)
                {
                    bStatus.setExceptionMessage(ex);
                }
            }

            return senha;
        }
        #endregion
        #region [ WINDOW CLOSING ]

        /// <summary>
        /// Salva configuração e desabilita a possibilidade de fechar a janela caso tenha alguma nota pendente no caixa
        /// de contingencia e este caixa não tenha sido fechado se a permissão "Barrar fechar Tela De Notas Em Contigência" tiver true
        /// </summary>
        private void ThemedWindow_Closing(object sender, CancelEventArgs e)
        {
            // Configuration is saved before the cancel decision, so the series option is persisted
            // even when closing is blocked.
            ContingenciaConfigBLL.save(config);
            // Closing is cancelled only when all three hold: the permission flag is set, a pending
            // contingency note exists, and the password prompt fails. Short-circuit order means
            // the password dialog only appears after the first two checks are true.
            e.Cancel = PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.NaoPermiteFecharTelaDeNotasEmContigencia) && MovimentoBLL.valLastContingenciaPendente() && !callExigeSenhaUser();
            // This message is written whether or not closing was cancelled.
            bStatus.Content = "Não é possível fechar esta janela enquanto houver notas em contingência.";
        }
        #endregion
    }
}
