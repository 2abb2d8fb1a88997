/*
 * Loads and saves the print-layout field list (LayoutImpressaoField) of a MovimentoConfig, which
 * is selected by a window type, and plugs into the grid-config strategy so those fields can be
 * read and imported generically. Before each save, every field is tied to obj.getIdeDefault().
 * Each save path opens a transaction on the shared DbHelper instance, commits at the end, and on
 * any exception rolls back and rethrows. saveTransactionSaidasView also checks write permission
 * first and writes a log entry before committing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace BLL.Configs
{
    public class MovimentoConfigBLL : BLL.GridConfig.GridConfigStrategyBLL, BLL.GridConfig.IGridConfigStrategyBLL
    {
        public string Nome { get { return "MOVIMENTO"; } }

        /// <summary>
        /// Tells the grid-config base which enum TipoGridConfig belongs to; getGridConfigFields and
        /// Import cast TipoGridConfig to this enum.
        /// </summary>
        public Type enumType()
        {
            return typeof(Entity.Configs.MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG);
        }        

        public static void validateAndAddField(Entity.Configs.MovimentoConfig obj, Object row, DevExpress.Xpf.Grid.GridRowValidationEventArgs e)
        {
            Entity.LayoutImpressaoField field = row as Entity.LayoutImpressaoField;
            field.Grupo = Entity.LayoutImpressao.GRUPO.ITENS.toInt();
            field.LayoutImpressao__Ide = obj.getIdeDefault();
            field.Linha = 1;
            
            BLL.LayoutImpressaoFieldBLL.isValid(field);

            if (e.RowHandle.Equals(DevExpress.Xpf.Grid.DataControlBase.NewItemRowHandle))
                obj.addFieldItem(field);
        }

        /// <summary>
        /// Only the Status of fields whose Ide is listed changes to DELETED; the fields stay in the
        /// list, ides with no match are ignored, and nothing is saved here.
        /// </summary>
        public static void del(Entity.Configs.MovimentoConfig obj, List<Guid> ides)
        {
            foreach (var field in obj.Fields.Where(i => ides.Contains(i.Ide)))
                field.Status = Util.Enumerators.Registro.Status.DELETED.toInt();
        }

        /// <summary>
        /// Loads the fields by the default layout ide that the new MovimentoConfig derives from the
        /// window type.
        /// </summary>
        public static Entity.Configs.MovimentoConfig get(Entity.Configs.MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG windowsType) {
            Entity.Configs.MovimentoConfig obj = new Entity.Configs.MovimentoConfig(windowsType);
            obj.Fields = LayoutImpressaoFieldBLL.listByLayoutImpressao__Ide(obj.getIdeDefault());
            return obj;
        }

        /// <summary>
        /// Replaces the stored fields during an import.
        /// </summary>
        public static void saveForImportTransaction(Entity.Configs.MovimentoConfig obj)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();

                // Existing fields are cleared only when the incoming list has items, so an empty
                // import leaves the stored fields as they were.
                if (obj.Fields.Any())
                    LayoutImpressaoFieldBLL.clearForImport(obj.getIdeDefault());

                foreach (var field in obj.Fields)
                {
                    field.LayoutImpressao__Ide = obj.getIdeDefault();
                    LayoutImpressaoFieldBLL.saveForImport(field);
                }

                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }

        }

        public static void saveTransaction(Entity.Configs.MovimentoConfig obj)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();

                // Does the same stamping and saving as the import path, but without clearing first
                // and without a permission check or log.
                obj.Fields.ForEach(i => { i.LayoutImpressao__Ide = obj.getIdeDefault(); LayoutImpressaoFieldBLL.save(i); });

                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void saveTransactionSaidasView(Entity.Configs.MovimentoConfig obj)
        {
            // The permission check runs before the transaction opens, so a refusal never starts
            // one.
            PermissionValidatorBLL.valPermissao(Entity.Tela.SaidasViewConfig, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();

                foreach (Entity.LayoutImpressaoField field in obj.Fields)
                {
                    field.LayoutImpressao__Ide = obj.getIdeDefault();
                    LayoutImpressaoFieldBLL.save(field);
                }

                // The log is written before Commit, so a failure while logging also rolls back the
                // field saves.
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Entity.Tela.SaidasViewConfig.logGravou("SaidasViewConfig"), Entity.Tela.SaidasViewConfig);

                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Strategy hook that returns the stored fields for the window type named by
        /// TipoGridConfig.
        /// </summary>
        public List<Entity.LayoutImpressaoField> getGridConfigFields()
        {
            return get((Entity.Configs.MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG)TipoGridConfig).Fields;
        }

        /// <summary>
        /// Wraps the imported fields in a config for the same window type and saves them through
        /// the clearing import path.
        /// </summary>
        public void Import(List<Entity.LayoutImpressaoField> layoutImpressaoFields)
        {
            saveForImportTransaction(new Entity.Configs.MovimentoConfig((Entity.Configs.MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG)TipoGridConfig) { Fields = layoutImpressaoFields });
        }
    }
}
