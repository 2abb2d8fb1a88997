/*
 * Maps the current CFOP and CST values of six fiscal categories to replacement values and applies
 * them to records in a chosen period. Each category has a collection of saved mappings parsed from
 * a SPED_Config string, a query collection of the values its AjusteSped BLL finds in the period,
 * and a grid component. Loading fetches the query list into the grid, then writes the saved
 * replacements into it. Saving commits grid edits, turns each query list's filled rows into a
 * string on SPED_Config and persists it, then reparses those strings and passes them to
 * AjusteSpedStrategyBLL.updateFields. The period field must be set, by the dated constructor or
 * isValidPeriodo, before any load or save.
 */
using BLL;
using BLL.AjusteSped;
using BLL.Configs;
using DAL;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Configs;
using Entity.Enumerators.SintegraSpedEnumerators;
using static Entity.Movimento;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using Util;
using Util.Collections;
using Util.Extensions;

namespace MibeVio.Estoque.Entrada.FiscalUIs
{
    public partial class CfopCstFieldConfigUI
    {
        /// <summary>
        /// Saved mappings for each category, parsed from the matching SPED_Config string;
        /// loadConfig replaces them and fillGrid reads them.
        /// </summary>
        ObservableCollection<FromToCollection> configCfop = new ObservableCollection<FromToCollection>();
        ObservableCollection<FromToCollection> configIcmsCst = new ObservableCollection<FromToCollection>();
        ObservableCollection<FromToCollection> configPisCst = new ObservableCollection<FromToCollection>();
        ObservableCollection<FromToCollection> configCofinsCst = new ObservableCollection<FromToCollection>();
        ObservableCollection<FromToCollection> configIpiCst = new ObservableCollection<FromToCollection>();
        ObservableCollection<FromToCollection> configIssCst = new ObservableCollection<FromToCollection>();

        /// <summary>
        /// Values found in the period for each category. updateGrid replaces these through ref, and
        /// the component binds the same object, so createConfigField reads the user's grid edits
        /// from here.
        /// </summary>
        ObservableCollection<FromToCollection> queryCfop = new ObservableCollection<FromToCollection>();
        ObservableCollection<FromToCollection> queryIcmsCst = new ObservableCollection<FromToCollection>();
        ObservableCollection<FromToCollection> queryPisCst = new ObservableCollection<FromToCollection>();
        ObservableCollection<FromToCollection> queryCofinsCst = new ObservableCollection<FromToCollection>();
        ObservableCollection<FromToCollection> queryIpiCst = new ObservableCollection<FromToCollection>();
        ObservableCollection<FromToCollection> queryIssCst = new ObservableCollection<FromToCollection>();

        
        /// <summary>
        /// One BLL for each category; AjusteSpedStrategy takes one of the others to fetch or update
        /// that category's fields.
        /// </summary>
        AjusteSpedStrategyBLL AjusteSpedStrategy = new AjusteSpedStrategyBLL();
        AjusteSpedCfopBLL AjusteSpedCfop = new AjusteSpedCfopBLL();
        AjusteSpedIcmsCstBLL AjusteSpedIcmsCst = new AjusteSpedIcmsCstBLL();
        AjusteSpedPisCstBLL AjusteSpedPisCst = new AjusteSpedPisCstBLL();
        AjusteSpedCofinsCstBLL AjusteSpedCofinsCst = new AjusteSpedCofinsCstBLL();
        AjusteSpedIpiCstBLL AjusteSpedIpiCst = new AjusteSpedIpiCstBLL();
        AjusteSpedIssCstBLL AjusteSpedIssCst = new AjusteSpedIssCstBLL();        

        /// <summary>
        /// Period used by every fetch and update; it stays unset after the parameterless
        /// constructor until isValidPeriodo runs.
        /// </summary>
        DateRangeVr periodo;
        FromToCollection fromTo = new FromToCollection();
        /// <summary>
        /// Loaded at construction and reused, so saving writes back the same object after its six
        /// mapping strings and two date filters are overwritten.
        /// </summary>
        SPED_Config config = new SPED_Config();

       
        /// <summary>
        /// Opens on a given period and loads all six grids at once; the date boxes are filled last,
        /// from the same dates.
        /// </summary>
        public CfopCstFieldConfigUI(DateTime dataIN, DateTime dataFN)
        {
            periodo = new DateRangeVr(dataIN, dataFN);
            periodo.isValid();

            config = SPED_ConfigBLL.get();

            initializeWindow();

            loadAllConfig();

            txtDataInicio.EditValue = dataIN;
            txtDataFim.EditValue = dataFN;
        }

        /// <summary>
        /// Opens with no period: the date boxes get bounds derived from the previous month, but
        /// nothing is loaded until Buscar validates the dates.
        /// </summary>
        public CfopCstFieldConfigUI()
        {
            config = SPED_ConfigBLL.get();
            initializeWindow();

            txtDataInicio.EditValue = DateTimeExtension.startOfMonth(DateTime.Now.AddMonths(-1));
            txtDataFim.EditValue = DateTimeExtension.endOfMonth(DateTime.Now.AddMonths(-1));
        }

        /// <summary>
        /// InitializeComponent has to run first because the next steps touch controls. The entry
        /// date filter combo is filled from the enum and set to the value kept on Login.get, then
        /// access permission is checked and the access is logged.
        /// </summary>
        private void initializeWindow()
        {
            InitializeComponent();

            CommonBLL.verifBlockedByModoBridge();

            cbFiltroDataEntrada.Items.AddRange(Enum<FiltroDataEntradaSpedSintegraEnumerator>.toItemCombobox.ToArray());
            cbFiltroDataEntrada.selectIndexFromIntValue(Login.get.FiltroEntradasSpedSintegra.toInt());

            PermissionValidatorBLL.valPermissao(Tela.CfopCstConfig, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, null);
            LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.CfopCstConfig.logAcessou(), Tela.CfopCstConfig);

        }

        /// <summary>
        /// The period is validated before the prompt, so bad dates stop here without asking. After
        /// confirmation, every category's search box, grid, query and saved list are emptied and
        /// the period's fields are fetched again, then the result is saved and applied.
        /// </summary>
        private void clearConfigAndSave()
        {
            try
            {
                isValidPeriodo();

                if (MessageBox.Show("Apagar as configurações de CFOP / CST é um processo irreversível, tem certeza que deseja prosseguir?", "ATENÇÃO!", MessageBoxButton.OKCancel, MessageBoxImage.Warning).Equals(MessageBoxResult.OK))
                {
                    resetConfigs(ref queryCfop, configCfop, AjusteSpedCfop, viewCfop);
                    resetConfigs(ref queryIcmsCst, configIcmsCst, AjusteSpedIcmsCst, viewIcmsCst);
                    resetConfigs(ref queryPisCst, configPisCst, AjusteSpedPisCst, viewPisCst);
                    resetConfigs(ref queryCofinsCst, configCofinsCst, AjusteSpedCofinsCst, viewCofinsCst);
                    resetConfigs(ref queryIpiCst, configIpiCst, AjusteSpedIpiCst, viewIpiCst);
                    resetConfigs(ref queryIssCst, configIssCst, AjusteSpedIssCst, viewIssCst);

                    saveConfigSped();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// clearCampos clears the list the component holds, which is the object query refers to
        /// after updateGrid. ref lets updateGrid put the freshly fetched collection into the
        /// caller's field, which createConfigField reads later.
        /// </summary>
        private void resetConfigs(ref ObservableCollection<FromToCollection> query, ObservableCollection<FromToCollection> config, AjusteSpedBLL strategy, CfopCstFieldConfigComponent component)
        {
            component.clearCampos();
            query.Clear();
            config.Clear();

            updateGrid(ref query, strategy, periodo, component);
        }

        /// <summary>
        /// Checks write permission, rebuilds the six mapping strings from the grids, persists
        /// config and then applies it; if the permission check throws, nothing is written.
        /// </summary>
        private void saveConfigSped()
        {
            PermissionValidatorBLL.valPermissao(Tela.CfopCstConfig, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, null);

            createAllConfigFields();


            SPED_ConfigBLL.save(config);

            aplicarConfig();
        }

        /// <summary>
        /// The period is rebuilt from the date boxes before the confirmation text shows its start
        /// and end dates.
        /// </summary>
        private void save()
        {
            try
            {
                isValidPeriodo();    

                if (MessageBox.Show($"As configurações serão salvas e aplicadas nos registros entre {periodo.StartDate.toStringDateOrEmpty()} e {periodo.EndDate.toStringDateOrEmpty()}. Este processo é irreversível, tem certeza que deseja prosseguir?", "ATENÇÃO!", MessageBoxButton.OKCancel, MessageBoxImage.Warning).Equals(MessageBoxResult.OK))
                {

                    saveConfigSped();

                    bStatus.Content = "Configurações salvas!";
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Reparses the strings just saved instead of reading the collections, so what is applied
        /// is exactly what was persisted; every category uses the same period and sequence value.
        /// </summary>
        private void aplicarConfig()
        {
            AjusteSpedStrategy.updateFields(AjusteSpedCfop, FromToCollection.fromStringToObservableCollection(config.ConfiguracaoDeCfop), this.periodo, txtSequencia.getIntValue());
            AjusteSpedStrategy.updateFields(AjusteSpedIcmsCst, FromToCollection.fromStringToObservableCollection(config.ConfiguracaoDeIcmsCst), this.periodo, txtSequencia.getIntValue());
            AjusteSpedStrategy.updateFields(AjusteSpedPisCst, FromToCollection.fromStringToObservableCollection(config.ConfiguracaoDePisCst), this.periodo, txtSequencia.getIntValue());
            AjusteSpedStrategy.updateFields(AjusteSpedCofinsCst, FromToCollection.fromStringToObservableCollection(config.ConfiguracaoDeCofinsCst), this.periodo, txtSequencia.getIntValue());
            AjusteSpedStrategy.updateFields(AjusteSpedIpiCst, FromToCollection.fromStringToObservableCollection(config.ConfiguracaoDeIpiCst), this.periodo, txtSequencia.getIntValue());
            AjusteSpedStrategy.updateFields(AjusteSpedIssCst, FromToCollection.fromStringToObservableCollection(config.ConfiguracaoDeIssCst), this.periodo, txtSequencia.getIntValue());

        }

        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            clearConfigAndSave();
        }

        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            save();            
        }

        private void createAllConfigFields()
        {
            config.ConfiguracaoDeCfop = createConfigField(configCfop, queryCfop, viewCfop);
            config.ConfiguracaoDeIcmsCst = createConfigField(configIcmsCst, queryIcmsCst, viewIcmsCst);
            config.ConfiguracaoDePisCst = createConfigField(configPisCst, queryPisCst, viewPisCst);
            config.ConfiguracaoDeCofinsCst = createConfigField(configCofinsCst, queryCofinsCst, viewCofinsCst);
            config.ConfiguracaoDeIpiCst = createConfigField(configIpiCst, queryIpiCst, viewIpiCst);
            config.ConfiguracaoDeIssCst = createConfigField(configIssCst, queryIssCst, viewIssCst);
            // Zero means the filter was never set, so each filter gets its default strategy value
            // before saving.
            if (config.FiltroDataEntrada.isZero()) config.FiltroDataEntrada = FiltroDataEntradaSpedSintegraEnumerator.DataEntradaStrategy.toInt();
            if (config.FiltroDataSaida.isZero()) config.FiltroDataSaida = FiltroDataSaidaSpedSintegraEnumerator.DataSaidaStrategy.toInt();
        }


        /// <summary>
        /// Commits any cell still being edited so its value reaches query, keeps only rows with a
        /// non-empty To, merges rows that share a From and serializes the result. The new
        /// collection is assigned only to the parameter, so the caller's saved-mapping field keeps
        /// its old object.
        /// </summary>
        private string createConfigField(ObservableCollection<FromToCollection> config, ObservableCollection<FromToCollection> query, CfopCstFieldConfigComponent component)
        {
            component.tableView.CommitEditing();

            FromToCollection obj = new FromToCollection();
            List<FromToCollection> l = new List<FromToCollection>();

            // Rows are merged in query order, so for a repeated From the To of the later row wins.
            foreach (FromToCollection fromTo in query.Where(i => i.To.isNotEmpty()))
                changeConfiguracaoSalva(obj, fromTo, l, query);

            config = new ObservableCollection<FromToCollection>(l);

            string configuracao = config.fromObservableCollectionToString();

            return configuracao;
        }

        /// <summary>
        /// Adds fromTo unless lo already holds a row with the same From, in which case that row
        /// takes fromTo's To; for example, rows A→X then A→Y leave one entry, A→Y.
        /// </summary>
        private void changeConfiguracaoSalva(FromToCollection obj, FromToCollection fromTo, List<FromToCollection> lo, ObservableCollection<FromToCollection> query)
        {
            if (lo.Any(l => l.From.Equals(fromTo.From)))
            {
                obj = lo.FirstOrDefault(l => l.From.Equals(fromTo.From));
                obj.From = fromTo.From;
                obj.To = fromTo.To;
            }
            else
                lo.Add(fromTo);
        }

        /// <summary>
        /// Each category uses the period field, which must be set before this runs.
        /// </summary>
        private void loadAllConfig()
        {
            loadConfig(ref configCfop, config.ConfiguracaoDeCfop, ref queryCfop, AjusteSpedCfop, periodo, viewCfop);
            loadConfig(ref configIcmsCst, config.ConfiguracaoDeIcmsCst, ref queryIcmsCst, AjusteSpedIcmsCst, periodo, viewIcmsCst);
            loadConfig(ref configPisCst, config.ConfiguracaoDePisCst, ref queryPisCst, AjusteSpedPisCst, periodo, viewPisCst);
            loadConfig(ref configCofinsCst, config.ConfiguracaoDeCofinsCst, ref queryCofinsCst, AjusteSpedCofinsCst, periodo, viewCofinsCst);
            loadConfig(ref configIpiCst, config.ConfiguracaoDeIpiCst, ref queryIpiCst, AjusteSpedIpiCst, periodo, viewIpiCst);
            loadConfig(ref configIssCst, config.ConfiguracaoDeIssCst, ref queryIssCst, AjusteSpedIssCst, periodo, viewIssCst);

        }

        /// <summary>
        /// Order matters: the grid is first filled with the period's fields, then fillGrid lays the
        /// saved replacements over those rows. The fetch uses the window's period field, not the
        /// periodo parameter.
        /// </summary>
        private void loadConfig(ref ObservableCollection<FromToCollection> configField, string configSped, ref ObservableCollection<FromToCollection> query, AjusteSpedBLL strategy, DateRangeVr periodo, CfopCstFieldConfigComponent component)
        {
            configField = FromToCollection.fromStringToObservableCollection(configSped);
            updateGrid(ref query, strategy, this.periodo, component);

            fillGrid(configField, component);
        }

        /// <summary>
        /// Fetches the category's fields for the period and sequence and binds them to the
        /// component. On error the message goes to the status bar and query keeps its previous
        /// object. Each call clears the status first, so during loadAllConfig an earlier category's
        /// message is replaced by the next call.
        /// </summary>
        public void updateGrid(ref ObservableCollection<FromToCollection> query, AjusteSpedBLL strategy, DateRangeVr periodo, CfopCstFieldConfigComponent component)
        {
            try
            {
                bStatus.Content = string.Empty;

                query = AjusteSpedStrategy.getFields(strategy, periodo, txtSequencia.getIntValue());

                component.fillList(query);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Walks the grid's visible rows by handle. Each row whose displayed current value equals a
        /// saved From gets that mapping's To written into the new value column; other rows keep
        /// what the fetch gave them.
        /// </summary>
        public void fillGrid(ObservableCollection<FromToCollection> configField, CfopCstFieldConfigComponent component)
        {
            string fieldAtual;
            string valorNovo;
            for (int i = 0; i < component.gridConfigs.VisibleRowCount; i++)
            {
                fieldAtual = getDisplayTextColunaFieldAtual(i, component.gridConfigs, component.colFieldAtual);

                if (configField.Any(j => j.From.Equals(fieldAtual)))
                {
                    valorNovo = configField.getToValueFromList(fieldAtual);

                    component.gridConfigs.SetCellValue(i, component.colFieldNovo, valorNovo);
                }
            }
        }

        private string getDisplayTextColunaFieldAtual(int rowhandle, GridControl grid, GridColumn column) => grid.GetCellDisplayText(rowhandle, column);


        /// <summary>
        /// Rebuilds the period from the date boxes, then reloads every category.
        /// </summary>
        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                isValidPeriodo();                
                loadAllConfig();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Save, clear and Buscar each call this first. It builds and validates the period from the
        /// date boxes, then stores the chosen entry date filter on Login.get.
        /// </summary>
        private void isValidPeriodo()
        {
            periodo = new DateRangeVr(txtDataInicio.getDateTimeValue(), txtDataFim.getDateTimeValue());
            periodo.isValid();

            Login.get.FiltroEntradasSpedSintegra = (FiltroDataEntradaSpedSintegraEnumerator)cbFiltroDataEntrada.getIntValue(false);
        }        
    }
}
