/*
 * Loads and stores the column layout for a client and supplier search window as
 * LayoutImpressaoField rows tied to the config's getIdeDefault id. get builds the config for a
 * window type and fills Fields from that id. save checks the ConfigurarBuscaCliFor permission,
 * then saves each field and a log entry in one transaction. saveForImportTransaction writes
 * through the import calls instead, and the grid-config members cast the inherited TipoGridConfig
 * to the window enum and route through get and saveForImportTransaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL.GridConfig;
using DALCore.Databases;
using Entity;

namespace BLL.Configs
{
    public class Cli_For_Search_ConfigBLL : GridConfigStrategyBLL,IGridConfigStrategyBLL
    {
        public string Nome => "PESSOA";
        /// <summary>
        /// Reports the enum that TipoGridConfig is cast to by getGridConfigFields and Import.
        /// </summary>
        public Type enumType() => typeof(Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH);

        #region get
        public static Entity.Configs.Cli_For_Search_Config get(Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH windowsType)
        {
            Entity.Configs.Cli_For_Search_Config retorno = new Entity.Configs.Cli_For_Search_Config(windowsType);

            retorno.Fields = LayoutImpressaoFieldBLL.listByLayoutImpressao__Ide(retorno.getIdeDefault);
            return retorno;
        }
        #endregion

        #region saveForImportTransaction
        public static void saveForImportTransaction(Entity.Configs.Cli_For_Search_Config obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                // An empty Fields list skips clearForImport, so importing nothing leaves the
                // stored layout as it was.
                if (obj.Fields.Any())
                    LayoutImpressaoFieldBLL.clearForImport(obj.getIdeDefault);
                foreach (var item in obj.Fields)
                {
                    // Every field is re-pointed at this config's id before saving, whatever id it
                    // carried in.
                    item.LayoutImpressao__Ide = obj.getIdeDefault;
                    LayoutImpressaoFieldBLL.saveForImport(item);
                }
                DbHelper.instance.Commit();
            }
            catch
            {
                // Rolling back and then rethrowing undoes the clear and every field saved so far
                // when any save fails, and the caller still gets the exception.
                DbHelper.instance.Rollback();
                throw;
            }
        }
        #endregion

        #region save
        public static void save(Entity.Configs.Cli_For_Search_Config obj)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Entity.Tela.ConfigurarBuscaCliFor, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                DbHelper.instance.BeginTransaction();

                foreach (var item in obj.Fields)
                {
                    item.LayoutImpressao__Ide = obj.getIdeDefault;
                    LayoutImpressaoFieldBLL.save(item);
                }

                // The log row is written before Commit, so it is kept or dropped together with the
                // field saves.
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Entity.Tela.ConfigurarBuscaCliFor.logGravou("Gravou configurações da busca de clientes/fornecedores"), Entity.Tela.ConfigurarBuscaCliFor,false);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }
        #endregion

        #region gridConfig
        public List<LayoutImpressaoField> getGridConfigFields() => get((Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH)TipoGridConfig).Fields;

        /// <summary>
        /// Import goes through saveForImportTransaction, so it skips the permission check and the
        /// log entry that save performs.
        /// </summary>
        public void Import(List<LayoutImpressaoField> layoutImpressaoFields) => saveForImportTransaction(new Entity.Configs.Cli_For_Search_Config((Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH)TipoGridConfig) { Fields = layoutImpressaoFields });
        #endregion
    }
}
