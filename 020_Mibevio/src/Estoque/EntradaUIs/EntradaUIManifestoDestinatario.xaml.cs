/*
 * Runs a window that lists ManifestoDestinatario records for the logged-in branch and lets the
 * user filter and page through them. From it the user can send manifest events, mark or unmark
 * records as having generated an entry, and open one in EntradaUI. updateLinq copies the filter
 * controls into static fields and binds a new DevExpress InfiniteSource whose FetchRows handler
 * reads those fields to ask the business layer for one page at a time, ordered by customOrderBy.
 * Each action clears the status bar, validates the grid selection, calls the business layer and
 * then calls updateLinq again to rebuild the source. Synchronisation is throttled per branch:
 * createAndSaveConfig stamps the last query time, and verificaTimerProximaCydaro counts down one
 * second at a time, keeping both sync buttons disabled until an hour has passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using MibeVio.Configuracoes.OperacaoUIs;
using MibeVio.Estoque.EntradaUIs;
using Util.Extensions;
using Entity;
using BLL;
using Entity.Enumerators;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Util.Exceptions;
using System.Windows.Input;
using Entity.Configs;
using System.Windows.Documents;
using MibeVio.Configuracoes;
using Util.Collections;
using OperacaoEnumerators = Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;

namespace MibeVio.Estoque.EntradaUIs
{
    /// <summary>
    /// Interação lógica para EntradaUIManifestoDestinatario.xam
    /// </summary>
    public partial class EntradaUIManifestoDestinatario : ThemedWindow
    {
        private Operacao selOperacao = new Operacao();

        /// <summary>
        /// The filter snapshot is static because the static FetchRows reads it when the grid
        /// requests rows. It is shared by every open instance of this window, and the last
        /// updateLinq call wins.
        /// </summary>
        private static DateTime DataIN;
        private static DateTime DataFN;
        private static string nomeEmitente;
        private static string chaveNfe;
        private static string numeroNota;
        private static List<int> situacaoNfe;
        private static List<int> situacaoManifesto;
        private static bool? geradoEntrada;
        /// <summary>
        /// The timer is created only when a sync is still blocked, so it may be null. That is why
        /// the Closed handler uses a null-conditional Stop.
        /// </summary>
        private DispatcherTimer timerProximaSincronizacao;
        /// <summary>
        /// This holds the elapsed time since the last query until verificaTimerProximaCydaro turns
        /// it into the time remaining before the next allowed sync.
        /// </summary>
        private TimeSpan time;
        /// <summary>
        /// This config belongs to the current branch, and its UltimaConsulta drives the countdown.
        /// configTela is the screen-wide setting read by the static FetchRows.
        /// </summary>
        private ManifestoDestinatarioConfig configFilialAtual;
        private static ManifestoDestinatarioConfig configTela;
        /// <summary>
        /// A static guard, so the class-wide TextEdit focus handler is registered once per process
        /// and not once per window opened.
        /// </summary>
        private static bool selecionaTextoRegistrado;
        /// <summary>
        /// Keeps the source currently bound to the grid, so it can be disposed when replaced or on
        /// unload.
        /// </summary>
        private DevExpress.Xpf.Data.InfiniteSource sourceAtual;

        /// <summary>
        /// A concrete delegate type, so the SelectAll method group can be passed to
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void SimpleDelegate();

        public EntradaUIManifestoDestinatario()
        {
            InitializeComponent();

            // Picks the config whose isFilialAtual is true. When none matches, a fresh instance is
            // used.
            var ultimaCydaro = BLL.Configs.ManifestoDestinatarioConfigBLL.getUltimaCydaro();
            configFilialAtual = ultimaCydaro.FirstOrDefault(i => i.isFilialAtual()) ?? new ManifestoDestinatarioConfig();
            configTela = BLL.Configs.ManifestoDestinatarioConfigBLL.get();

            // When entries count only once made effective, the column binds to
            // GeradoEntradaEfetivada instead of its designer field.
            if (configTela.GerarEntradaEfetiva)
                colGeradoEntrada.FieldName = "GeradoEntradaEfetivada";

            // The permission check runs before the log entry and before any data is loaded. If it
            // throws, the constructor stops there.
            PermissionValidatorBLL.valPermissao(Tela.ManifestoDestinatario, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.ManifestoDestinatario.logAcessou(), Tela.ManifestoDestinatario);

            updateLinq();

            if (!selecionaTextoRegistrado)
            {
                selecionaTextoRegistrado = true;
                // Class handlers apply to every TextEdit in the application and cannot be removed,
                // which is why the static flag guards them. SelectAll is queued through the
                // dispatcher so it runs after the focus change has finished and does not get
                // undone by it.
                EventManager.RegisterClassHandler(typeof(TextEdit), UIElement.GotFocusEvent, new RoutedEventHandler(delegate (object s, RoutedEventArgs e)
                {
                    TextEdit textEdit = (TextEdit)s;
                    textEdit.Dispatcher.BeginInvoke(
                        (SimpleDelegate)textEdit.SelectAll);
                }));
            }

            Closed += delegate { timerProximaSincronizacao?.Stop(); };

            verificaTimerProximaCydaro();
        }

        private void verificaTimerProximaCydaro()
        {
            // Example: if the last query was 20 minutes ago, time is 00:20:00, which counts as
            // blocked. It then becomes 01:00:00 minus 00:20:00, which is 00:40:00 remaining.
            time = (DateTime.Now - configFilialAtual.UltimaConsulta).truncaMilissegundos();

            if (isCydaroBlocked())
            {
                // Calcula o tempo corrente até o próximo processamento liberado
                time = TimeSpan.FromHours(1).Subtract(time);

                timerProximaSincronizacao = new DispatcherTimer();
                timerProximaSincronizacao.Tick += efetuaCountdown;
                timerProximaSincronizacao.Interval = TimeSpan.FromSeconds(1);

                // Called before Start so the buttons are disabled and the timer row is visible
                // right away, not one tick later.
                updateButtonStates();
                timerProximaSincronizacao.Start();
            }
        }

        /// <summary>
        /// Blocked means less than 60 minutes have passed since the last query. Only call this
        /// while time still holds elapsed time, not remaining time.
        /// </summary>
        private bool isCydaroBlocked() => time.TotalMinutes < 60;

        private void efetuaCountdown(object sender, EventArgs e)
        {
            // Each tick removes one second and shows the rest. When whole seconds reach zero, the
            // timer stops and updateButtonStates enables both sync buttons again and hides the
            // timer row.
            if (time.TotalSeconds.toInt().isZero())
            {
                timerProximaSincronizacao.Stop();
                updateButtonStates();
            }
            else
            {
                time = time.Subtract(TimeSpan.FromSeconds(1));

                beiTimer.Content = time.ToString();
            }
        }

        private void updateButtonStates()
        {
            // Both states come from the same number, so the timer row is shown exactly when the
            // buttons are disabled.
            this.rpgTimer.IsVisible = time.TotalSeconds.toInt().isGreaterThanZero();
            biSincronizarTodas.IsEnabled = biSincronizarUltimas.IsEnabled = time.TotalSeconds.toInt().isZero();
        }

        public void updateLinq()
        {
            try
            {
                DataIN = App.getDateTimeEdit(txtSearch_DataIN.DisplayText);                
                // Extends the end date to the last second of that day. If the edit yields 10/03
                // 00:00:00, adding a day and removing a second gives 10/03 23:59:59, so the whole
                // final day is included.
                DataFN = App.getDateTimeEdit(txtSearch_DataFN.DisplayText).AddDays(1).AddSeconds(-1);

                nomeEmitente = txtEmitente.getStringValue();
                chaveNfe = txtChave.getStringValue();
                numeroNota = txtNumeroNota.getStringValue();

                // Each checked link's Tag holds the integer code of a status. When nothing is
                // checked, the list is empty.
                situacaoNfe = biSituacao.ItemLinks.Cast<BarCheckItemLink>().Where(i => i.IsChecked.Value).Select(i => i.Tag.toInt()).ToList();
                situacaoManifesto = biSituacaoManifesto.ItemLinks.Cast<BarCheckItemLink>().Where(i => i.IsChecked.Value).Select(i => i.Tag.toInt()).ToList();

                geradoEntrada = null;
                // Filters only when exactly one of the two toggles is on, using the value of
                // biFiltroGeradoEntrada. Both on or both off leaves null, which means no filter.
                if (this.biFiltroGeradoEntrada.IsChecked != this.biFiltroSemEntrada.IsChecked)
                    geradoEntrada = this.biFiltroGeradoEntrada.IsChecked.Value;

                var source = new DevExpress.Xpf.Data.InfiniteSource() { ElementType = typeof(ManifestoDestinatario), AreSourceRowsThreadSafe = true };
                // The source is disposed when it is replaced or when the window unloads.
                if (sourceAtual == null)
                    Unloaded += delegate { sourceAtual?.Dispose(); };
                source.FetchRows += delegate (object o, DevExpress.Xpf.Data.FetchRowsEventArgs e)
                {
                    var fetchRowsResult = FetchRows(e);
                    e.Result = fetchRowsResult.Rows;
                    e.HasMoreRows = fetchRowsResult.HasMoreRows;
                };
                var sourceAnterior = sourceAtual;
                sourceAtual = source;
                // The new source is bound before the old one is disposed, so the grid is never
                // left pointing at a disposed source.
                gridNotas.ItemsSource = source;
                sourceAnterior?.Dispose();

                App.DoEvents();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        static DevExpress.Xpf.Data.FetchRowsResult FetchRows(DevExpress.Xpf.Data.FetchRowsEventArgs e)
        {
            // Pages by the user's Linhas setting, starting at e.Skip, with the branch, date range
            // and the static filter snapshot.
            var fetchRows = ManifestoDestinatarioBLL.list(Login.get.Filial.Codigo, e.Skip, Login.get.User.Linhas, customOrderBy(e), new DateRangeVr(DataIN, DataFN),
                nomeEmitente, chaveNfe, situacaoNfe, situacaoManifesto, geradoEntrada, numeroNota, configTela.GerarEntradaEfetiva);

            // A full page signals more rows. With Linhas = 50, returning 50 rows asks for another
            // fetch, and returning 37 stops. If the last page is exactly 50, one extra fetch
            // returns no rows and ends paging.
            return new DevExpress.Xpf.Data.FetchRowsResult(fetchRows.ToArray(), fetchRows.Count == Login.get.User.Linhas);
        }

        /// <summary>
        /// Builds an ORDER BY list from the grid's sort columns, mapping each property through the
        /// business layer. Example: sorting by A ascending and then B descending gives "a ASC, b
        /// DESC" with the mapped names. With no sort, it returns an empty string.
        /// </summary>
        public static string customOrderBy(DevExpress.Xpf.Data.FetchRowsEventArgs e)
        {
            if (e.SortOrder.Length.isGreaterThanZero())
            {
                var orderBy = String.Empty;
                foreach (var field in e.SortOrder)
                {
                    var campo = ManifestoDestinatarioBLL.getCustomOrderByNameOnlyField(field.PropertyName);

                    // A comma is added only once something has been written, so the first field
                    // has no leading separator.
                    var virgula = String.IsNullOrEmpty(orderBy) ? String.Empty : ", ";
                    orderBy += field.Direction == System.ComponentModel.ListSortDirection.Ascending ? virgula + $"{campo} ASC" : virgula + $"{campo} DESC";
                }
                return orderBy;
            }
            else return string.Empty;
        }

        #region botoes
        /// <summary>
        /// Resumes from the last NSU stored for the branch. biSincronizarTodas passes 0 to request
        /// everything again.
        /// </summary>
        private void biSincronizarUltimas_ItemClick(object sender, ItemClickEventArgs e) => sincronizar(FilialBLL.lastNSU(Login.get.Filial.Codigo));
        private void biSincronizarTodas_ItemClick(object sender, ItemClickEventArgs e) => sincronizar(0);

        private void biManifestoConfirmar_ItemClick(object sender, ItemClickEventArgs e) => manifestoConfirmar();
        private void biManifestoCiencia_ItemClick(object sender, ItemClickEventArgs e) => manifestoCiencia();
        private void biManifestoDesconhecimento_ItemClick(object sender, ItemClickEventArgs e) => manifestoDesconhecimento();
        private void biManifestoNaoRealizado_ItemClick(object sender, ItemClickEventArgs e) => manifestoNaoRealizado();

        private void biImportarXML_ItemClick(object sender, ItemClickEventArgs e) => importarXML();
        #endregion botoes

        #region metodos

        /// <summary>
        /// Sends the Confirmada event once for each selected row's access key.
        /// </summary>
        private void manifestoConfirmar()
        {
            try
            {
                bStatus.Content = string.Empty;
                // Allows several rows. It throws before the splash screen is shown, which is why
                // the finally block hides the splash only if it is active.
                validSelectedRow();

                App.initializeSplashScreen("Enviando manifesto...");

                foreach (int linha in ((GridViewBase)tableView1).Grid.GetSelectedRowHandles())
                    ManifestoDestinatarioBLL.sendManifestoDestinatario(Login.get.Filial, gridNotas.getStringValueFromSelectedItem(linha, "ChaveAcesso"), Movimento_NFe_Evento.TIPO_EVENTO.Confirmada, Movimento_NFe_Evento.NOME_EVENTO.Confirmada.toStringDescription());

                // The first selected handle is captured before updateLinq, because rebinding the
                // source clears the grid's position. The grid scrolls back to that handle
                // afterwards.
                var linhaAtual = gridNotas.GetSelectedRowHandles().FirstOrDefault();

                updateLinq();

                gridNotas.scrollToRowHandle(linhaAtual);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                if (DXSplashScreen.IsActive)
                    CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Same sequence as manifestoConfirmar, but each selected row receives the Ciencia event.
        /// </summary>
        private void manifestoCiencia()
        {
            try
            {
                bStatus.Content = string.Empty;
                validSelectedRow();

                App.initializeSplashScreen("Enviando manifesto...");

                foreach (int linha in ((GridViewBase)tableView1).Grid.GetSelectedRowHandles())
                    ManifestoDestinatarioBLL.sendManifestoDestinatario(Login.get.Filial, gridNotas.getStringValueFromSelectedItem(linha, "ChaveAcesso"), Movimento_NFe_Evento.TIPO_EVENTO.Ciencia, Movimento_NFe_Evento.NOME_EVENTO.Ciencia.toStringDescription());

                var linhaAtual = gridNotas.GetSelectedRowHandles().FirstOrDefault();

                updateLinq();

                gridNotas.scrollToRowHandle(linhaAtual);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                if (DXSplashScreen.IsActive)
                    CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Same sequence as manifestoConfirmar, but each selected row receives the Desconhecimento
        /// event.
        /// </summary>
        private void manifestoDesconhecimento()
        {
            try
            {
                bStatus.Content = string.Empty;
                validSelectedRow();

                App.initializeSplashScreen("Enviando manifesto...");

                foreach (int linha in ((GridViewBase)tableView1).Grid.GetSelectedRowHandles())
                    ManifestoDestinatarioBLL.sendManifestoDestinatario(Login.get.Filial, gridNotas.getStringValueFromSelectedItem(linha, "ChaveAcesso"), Movimento_NFe_Evento.TIPO_EVENTO.Desconhecimento, Movimento_NFe_Evento.NOME_EVENTO.Desconhecimento.toStringDescription());

                var linhaAtual = gridNotas.GetSelectedRowHandles().FirstOrDefault();

                updateLinq();

                gridNotas.scrollToRowHandle(linhaAtual);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                if (DXSplashScreen.IsActive)
                    CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Same sequence as manifestoConfirmar, but each selected row receives the NaoRealizado
        /// event.
        /// </summary>
        private void manifestoNaoRealizado()
        {
            try
            {
                bStatus.Content = string.Empty;
                validSelectedRow();

                App.initializeSplashScreen("Enviando manifesto...");

                foreach (int linha in ((GridViewBase)tableView1).Grid.GetSelectedRowHandles())
                    ManifestoDestinatarioBLL.sendManifestoDestinatario(Login.get.Filial, gridNotas.getStringValueFromSelectedItem(linha, "ChaveAcesso"), Movimento_NFe_Evento.TIPO_EVENTO.NaoRealizado, Movimento_NFe_Evento.NOME_EVENTO.NaoRealizado.toStringDescription());

                var linhaAtual = gridNotas.GetSelectedRowHandles().FirstOrDefault();

                updateLinq();

                gridNotas.scrollToRowHandle(linhaAtual);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                if (DXSplashScreen.IsActive)
                    CommonVr.hideSplashScreen();
            }
        }

        private void importarXML()
        {
            try
            {
                bStatus.Content = string.Empty;
                // Exactly one row must be selected, because a single record is opened in
                // EntradaUI.
                validSelectedRow(false);

                var manifestoDestinatario = ManifestoDestinatarioBLL.get(gridNotas.getIdeFromSelectedItemAndValidateRow("Ide"));
                
                // The XML is downloaded only when the record exists and has no stored document. An
                // existing XmlDocumento is reused.
                if (manifestoDestinatario.Ide.isNotEmpty() && manifestoDestinatario.XmlDocumento.isEmpty())
                {
                    var xmlDownload = NFeBLL.getXmlDownloadNfe(Login.get.Filial, manifestoDestinatario.ChaveAcesso);
                    manifestoDestinatario.XmlDocumento = NFeBLL.nfeDownloadXML(Login.get.Filial, manifestoDestinatario.ChaveAcesso, xmlDownload, true);
                }

                var window = new EntradaUI(manifestoDestinatario.ChaveAcesso, manifestoDestinatario.XmlDocumento);

                // When the entry screen has no default operation, the user must pick an ENTRADA
                // operation before the screen opens.
                if (window.configTela.OperacaoPadrao.isZero())
                {
                    using (var window1 = new OperacaoSearchUI(string.Empty, OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.ENTRADA.toChar().ToString(), "", false, null, false))
                    {
                        // No dialog result or an operation code of zero aborts the import with a
                        // message in the status bar.
                        if (!window1.ShowDialog().HasValue || window1.selectedObject.Codigo.isZero())
                            throw new ExceptionFP("Não foi possível identificar a operação selecionada.");

                        // Checks that the logged-in user may use the chosen operation before it is
                        // assigned.
                        FuncionarioBLL.validOperacao(Login.get.User, window1.selectedObject.Codigo);

                        window.selObject.Operacao = window1.selectedObject;
                        window.fillOperacao();
                    }
                }

                window.ShowDialog();

                // Runs once the entry window closes, whatever its result, marking this record as
                // having generated an entry before the list is refreshed.
                ManifestoDestinatarioBLL.updateGeradoEntrada(new List<Guid> { manifestoDestinatario.Ide }, true);

                updateLinq();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void sincronizar(int nsu)
        {
            try
            {
                bStatus.Content = string.Empty;

                App.initializeSplashScreen("Retornando últimas notas...");

                // Asks the business layer to fetch invoices from the given NSU. The list is
                // refreshed before the timestamp is saved.
                ManifestoDestinatarioBLL.listNFs(Login.get.Filial, nsu);
                updateLinq();

                createAndSaveConfig();
            }
            catch (Exception ex)
            {
                if (DXSplashScreen.IsActive)
                    CommonVr.hideSplashScreen();

                bStatus.Content = ex.getExceptionMessage();

                // For the two messages listed here, the query time is not saved, so the one-hour
                // lock does not start. For any other error, it is saved as if the query had run.
                string[] results = new string[] { "Não foi encontrado um certificado válido!", "Erro de comunicação, o MibeVio não conseguiu retorno da Sefaz." };

                if (!results.Contains(ex.getExceptionMessage()))
                    createAndSaveConfig();
            }
            finally
            {
                if (DXSplashScreen.IsActive)
                    CommonVr.hideSplashScreen();

                // Runs on success and on failure. If a timestamp was just saved, this starts a
                // fresh one-hour countdown and disables the sync buttons.
                verificaTimerProximaCydaro();
            }
        }

        /// <summary>
        /// Throws with no selection. When multiRows is false, it also throws with more than one
        /// selected row.
        /// </summary>
        private void validSelectedRow(bool multiRows = true)
        {
            if (((GridViewBase)tableView1).Grid.GetSelectedRowHandles().Length.isZero())
                throw new ExceptionFP("Selecione um manifesto.");

            if (((GridViewBase)tableView1).Grid.GetSelectedRowHandles().Length > 1 && !multiRows)
                throw new ExceptionFP("Selecione apenas um manifesto.");
        }

        private void biGeradoEntrada_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;

                validSelectedRow();

                App.initializeSplashScreen("Gerado entrada...");

                var linhaAtual = gridNotas.GetSelectedRowHandles().FirstOrDefault();

                // Marks every selected row's Ide as having generated an entry.
                // biDesmarcarGeradoEntrada does the same with false.
                ManifestoDestinatarioBLL.updateGeradoEntrada(gridNotas.listIdesFromSelectedRows(), true);

                updateLinq();

                gridNotas.scrollToRowHandle(linhaAtual);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                // Unlike the manifest methods, this calls hideSplashScreen without checking
                // IsActive, including when validation threw before a splash was shown.
                CommonVr.hideSplashScreen();
            }
        }

        private void biDesmarcarGeradoEntrada_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;

                validSelectedRow();

                App.initializeSplashScreen("Desmarcando gerado entrada...");

                var linhaAtual = gridNotas.GetSelectedRowHandles().FirstOrDefault();

                ManifestoDestinatarioBLL.updateGeradoEntrada(gridNotas.listIdesFromSelectedRows(), false);

                updateLinq();

                gridNotas.scrollToRowHandle(linhaAtual);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Only resets the controls. The grid keeps its old results until the next updateLinq, for
        /// example from btnBuscar.
        /// </summary>
        private void LimpaFiltros()
        {
            this.txtSearch_DataIN.Clear();
            this.txtSearch_DataFN.Clear();

            this.txtEmitente.Clear();
            this.txtChave.Clear();

            foreach (BarCheckItemLink item in biSituacao.ItemLinks)
                item.IsChecked = false;

            foreach (BarCheckItemLink item in biSituacaoManifesto.ItemLinks)
                item.IsChecked = false;

            biFiltroGeradoEntrada.IsChecked = false;
            biFiltroSemEntrada.IsChecked = false;
        }
                #endregion metodos

        private void biLimparFiltro_ItemClick(object sender, ItemClickEventArgs e) => LimpaFiltros();

        /// <summary>
        /// Opens the screen's help page in the default browser through CommonBLL.
        /// </summary>
        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) => BLL.CommonBLL.openLinkBrowser("https://help.example/publico/post.aspx?Id=7d371315-9e6e-4707-aeeb-0cae649d00bd");

        private void ThemedWindow_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Closing the window fires the Closed handler set in the constructor, which stops the
            // countdown timer.
            if (e.Key.Equals(Key.Escape))
                this.Close();
        }

        private void biConfigurar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                this.bStatus.resetContent();
                
                // Settings loaded in the constructor are read again only when a new window of this
                // type is constructed.
                EntradaUIManifestoDestinatarioConfig window = new EntradaUIManifestoDestinatarioConfig();
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biCopiarChaveAcesso_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Requires exactly one selected row. The key is shown in the status bar after it
                // is copied.
                validSelectedRow(false);

                var manifestoDestinatario = gridNotas.getSelectedItem<ManifestoDestinatario>();
                CommonBLL.enviarClipboard(manifestoDestinatario?.ChaveAcesso);
                bStatus.Content = $"Copiado: {manifestoDestinatario?.ChaveAcesso}";
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => updateLinq();

        private void createAndSaveConfig()
        {
            // This timestamp is what verificaTimerProximaCydaro subtracts from the current time to
            // decide whether syncing is still locked.
            configFilialAtual.UltimaConsulta = DateTime.Now;
            BLL.Configs.ManifestoDestinatarioConfigBLL.save(configFilialAtual);
        }
    }
}
