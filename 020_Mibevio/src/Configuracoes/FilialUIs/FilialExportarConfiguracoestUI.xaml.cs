/*
 * Shows a window for exporting and importing saved grid settings to and from an .ecx file, limited
 * to the screens the user ticks in three lists. Construction checks the active user's serial and
 * access permission and logs the access, then fills the lists from enums and selects every entry.
 * Exportar and Importar both collect the tags of the ticked items through allChecked and pass
 * them, with the chosen path, to GridConfigStrategyBLL. A splash screen covers the work, and the
 * bStatus label reports progress, success or the exception message.
 */
using BLL;
using BLL.GridConfig;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using MibeVio;
using Entity;
using Entity.Enumerators;
using Entity.Configs;
using static Entity.Keys;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Util.Extensions;

namespace MibeVio.Configuracoes.FilialUIs
{
    public partial class FilialExportarConfiguracoestUI : ThemedWindow
    {
        #region Collections
        /// <summary>
        /// Each collection is bound to one list box, and allChecked reads the IsSelected flag of
        /// these items, so the bound instance and the field must stay the same object.
        /// </summary>
        private ObservableCollection<ListBoxEditItem> collectionProdutos = new ObservableCollection<ListBoxEditItem>();
        private ObservableCollection<ListBoxEditItem> collectionCliFor = new ObservableCollection<ListBoxEditItem>();
        private ObservableCollection<ListBoxEditItem> collectionMovimento = new ObservableCollection<ListBoxEditItem>();
        #endregion

        #region Construtor
        public FilialExportarConfiguracoestUI()
        {
            // InitializeComponent inside initializeWindow creates listProdutos, listCliFor and
            // listMovimento, so it must run before fillLists and the SelectAll calls.
            initializeWindow();

            fillLists();

            // SelectAll runs after ItemsSource is set, so by default every screen in all three
            // lists is included in an export or import.
            listProdutos.SelectAll();
            listCliFor.SelectAll();
            listMovimento.SelectAll();
        }
        #endregion

        #region Metodos
        private void initializeWindow()
        {
            InitializeComponent();

            App.valCurrentUserActive(TIPO_SERIAL.COMPLETO);
            PermissionValidatorBLL.valPermissao(Tela.AcessarExportarConfiguracoes, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, null);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.AcessarExportarConfiguracoes.logAcessou(), Tela.AcessarExportarConfiguracoes, false);
        }

        private void biExportar_ItemClick(object sender, ItemClickEventArgs e)
        {
            Exportar();
        }

        private void biFechar_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Close();
        }

        private void biImportar_ItemClick(object sender, ItemClickEventArgs e)
        {
            Importar();
        }

        private void fillLists()
        {
            // fillLists replaces the field-initialized collections with new ones built from the
            // enum values, then binds each to its list.
            collectionProdutos = EnumExtends<Produto_Search_Config.WINDOWS_PROD_SEARCH>.toListBoxEditItem(false).toObservableCollection();
            listProdutos.ItemsSource = collectionProdutos;

            collectionCliFor = EnumExtends<Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH>.toListBoxEditItem(false).toObservableCollection();
            listCliFor.ItemsSource = collectionCliFor;

            collectionMovimento = EnumExtends<MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG>.toListBoxEditItem(false).toObservableCollection();
            // The added "Pedidos" entry has a null Tag, so when it is ticked allChecked returns a
            // null element alongside the enum values.
            collectionMovimento.Add(new ListBoxEditItem()
            {
                Content = "Pedidos",
                Tag = null,
                IsSelected = true
            });

            listMovimento.ItemsSource = collectionMovimento;
        }

        private void Importar()
        {
            try
            {
                bStatus.Content = string.Empty;

                OpenFileDialog dialog = new OpenFileDialog()
                {
                    Title = "Selecione o arquivo .ecx",
                    Filter = "Arquivo ECX|*.ecx",
                    InitialDirectory = AppDomain.CurrentDomain.BaseDirectory,
                    CheckFileExists = true,
                    CheckPathExists = true,
                    Multiselect = false
                };

                // ShowDialog returns a nullable bool that is true only when a file was confirmed;
                // on cancel nothing runs and the status stays empty.
                if (dialog.ShowDialog().Value)
                {
                    bStatus.Content = "Aguarde...";

                    App.initializeSplashScreen("Importando configurações.");

                    GridConfigStrategyBLL.import(dialog.FileName, allChecked().Select(i => i).ToList());

                    CommonVr.hideSplashScreen();

                    // ErrosIdeTabelas is shown only when its text is non-empty, and the status
                    // still ends as "Concluído." after the message box closes.
                    if (GridConfigStrategyBLL.ErrosIdeTabelas.ToString().isNotEmpty())
                        DXMessageBox.Show(GridConfigStrategyBLL.ErrosIdeTabelas.ToString());

                    bStatus.Content = "Concluído.";
                }
            }
            catch (Exception ex)
            {
                // The splash screen is hidden here too, so a failure during import does not leave
                // it open; the error goes to the status bar, not a dialog.
                CommonVr.hideSplashScreen();

                bStatus.Content = ex.Message;
            }
        }

        private List<Enum> allChecked()
        {
            List<ListBoxEditItem> all = new List<ListBoxEditItem>();

            all.AddRange(collectionProdutos.Where(i => i.IsSelected).ToList());
            all.AddRange(collectionCliFor.Where(i => i.IsSelected).ToList());
            all.AddRange(collectionMovimento.Where(i => i.IsSelected).ToList());

            // Tags come out in list order: products first, then client/supplier entries, then
            // movement entries.
            return all.Select(i => (Enum)i.Tag).ToList();
        }

        private void Exportar()
        {
            try
            {
                bStatus.Content = string.Empty;

                SaveFileDialog dialog = new SaveFileDialog()
                {
                    Title = "Selecione o arquivo .ecx",
                    Filter = "Arquivo ECX|*.ecx",
                    InitialDirectory = AppDomain.CurrentDomain.BaseDirectory,
                    CheckPathExists = true
                };

                if (dialog.ShowDialog().Value)
                {
                    bStatus.Content = "Aguarde...";

                    App.initializeSplashScreen("Exportando configurações.");

                    GridConfigStrategyBLL.Export(dialog.FileName, allChecked());

                    CommonVr.hideSplashScreen();

                    bStatus.Content = "Gerado com sucesso!";
                }
            }
            catch (Exception ex)
            {
                // As in Importar, the splash is closed on failure and the exception message
                // replaces the status text.
                CommonVr.hideSplashScreen();

                bStatus.Content = ex.Message;
            }
        }
        #endregion
    }
}
