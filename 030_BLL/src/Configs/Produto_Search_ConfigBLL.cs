/*
 * Keeps the product search grid layout for each search window type. The Produto_Search_Config
 * built from a WINDOWS_PROD_SEARCH value supplies the layout Guid, and the layout's fields are
 * read and written against that Guid. As a grid-config strategy, the class maps TipoGridConfig
 * onto that enum to read and import fields.
 */
using BLL.GridConfig;
using Entity;
using Entity.Configs;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace BLL.Configs
{
    public class Produto_Search_ConfigBLL : GridConfigStrategyBLL, IGridConfigStrategyBLL
    {
        public string Nome => "BUSCAPRODUTO";

        public System.Type enumType() => typeof(Produto_Search_Config.WINDOWS_PROD_SEARCH);       

        public static Produto_Search_Config get(Produto_Search_Config.WINDOWS_PROD_SEARCH windowsType)
        {
            Produto_Search_Config prod_conf = new Produto_Search_Config(windowsType);
            prod_conf.Fields = LayoutImpressaoFieldBLL.listByLayoutImpressao__Ide(prod_conf.getIdeDefault);
            return prod_conf;
        }

        public static void saveForImportTransaction(Produto_Search_Config obj)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();

                // An empty import leaves the existing fields in place instead of clearing them.
                if (obj.Fields.Any())
                    LayoutImpressaoFieldBLL.clearForImport(obj.getIdeDefault);

                foreach (var item in obj.Fields)
                {
                    item.LayoutImpressao__Ide = obj.getIdeDefault;
                    LayoutImpressaoFieldBLL.saveForImport(item);
                }

                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }
        public static void save(Produto_Search_Config obj)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();

                // Unlike the import path, save writes fields over the existing ones without
                // clearing first.
                obj.Fields.ForEach(i =>
                {
                    i.LayoutImpressao__Ide = obj.getIdeDefault;
                    LayoutImpressaoFieldBLL.save(i);
                });

                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// TipoGridConfig is boxed and then unboxed as WINDOWS_PROD_SEARCH, so its runtime value
        /// must be that enum or its underlying integer type.
        /// </summary>
        public List<LayoutImpressaoField> getGridConfigFields() => get((Produto_Search_Config.WINDOWS_PROD_SEARCH)(object)TipoGridConfig).Fields;
        public void Import(List<LayoutImpressaoField> layoutImpressaoFields) => saveForImportTransaction(new Produto_Search_Config((Produto_Search_Config.WINDOWS_PROD_SEARCH)(object)TipoGridConfig) { Fields = layoutImpressaoFields });
    }
}
