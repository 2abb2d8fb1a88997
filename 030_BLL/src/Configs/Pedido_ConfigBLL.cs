/*
 * Keeps the order grid layout. A stored configuration row holds the Guid of the default print
 * layout, and that layout's fields are stored against the Guid. get reads the Guid and loads its
 * fields. save validates, then writes the Guid and the fields. saveForImportTransaction replaces
 * the stored layout and its fields with an imported field list. The grid-config strategy members
 * reach these methods through getGridConfigFields and Import.
 */
using BLL.GridConfig;
using Entity;
using Entity.Configs;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Util;
using static Util.Enumerators.Registro;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Configs
{

    public class Pedido_ConfigBLL : GridConfigStrategyBLL, IGridConfigStrategyBLL
    {
        /// <summary>
        /// Name of the print layout row that is looked up, and created if needed, during import.
        /// </summary>
        private const string pedido = "PEDIDOS";

        public string Nome => "PEDIDO";

        public System.Type enumType()
        {
            // Returns no enum type, unlike the product search strategy, which returns its window
            // enum.
            return null;
        }

        public static Pedido_Config get()
        {
            Pedido_Config ped_config = new Pedido_Config();
            List<Configuracao> list = ConfiguracaoBLL.listByTela(ped_config.TELA);
            foreach (var item in list)
            {
                if (item.Config.Equals(Tool.GETNAME(() => ped_config.IdeDefault)))
                {
                    ped_config.IdeDefault = item.Valor.toGuid();
                    // Stops at the first matching row, so later rows with the same name are
                    // ignored.
                    break;
                }
            }

            // With no stored Guid, a fresh one is generated and Fields keeps the Pedido_Config
            // default, so nothing is loaded for a layout that has never been saved.
            if (ped_config.IdeDefault.Equals(System.Guid.Empty))
                ped_config.IdeDefault = System.Guid.NewGuid();
            else
                ped_config.Fields = LayoutImpressaoFieldBLL.listByLayoutImpressao__Ide(ped_config.IdeDefault);

            return ped_config;
        }

        /// <summary>
        /// Throws ExceptionFP when more than 20 branch fields or more than 20 price-table fields
        /// are selected; exactly 20 passes.
        /// </summary>
        private static void isValid(Pedido_Config obj)
        {
            // * Validações
            if (obj.getFieldsPedido(Pedido_Config.TIPO_FIELD.FILIAL).Count() > 20) // * Verifica o máximo de 20 filiais
                throw new ExceptionFP("Um máximo de 20 filiais podem ser configuradas ao mesmo tempo");
            if (obj.getFieldsPedido(Pedido_Config.TIPO_FIELD.TABELA_PRECO).Count() > 20) // * Verifica o máximo de 20 tabelas de preço
                throw new ExceptionFP("Um máximo de 20 tabelas de preço podem ser configuradas ao mesmo tempo");
        }

        public static void save(Pedido_Config obj)
        {
            try
            {
                // * Válida Objeto
                isValid(obj);

                // * Salva configuração do IdeDefault
                Configuracao config = new Configuracao();
                config.Filial = Login.get.Filial.Codigo;
                config.Tela = obj.TELA;
                config.Config = Tool.GETNAME(() => obj.IdeDefault);
                config.Valor = obj.IdeDefault.ToString();
                ConfiguracaoBLL.save(config);

                // Only the field saves sit between BeginTransaction and Commit.
                DALCore.Databases.DbHelper.instance.BeginTransaction();

                // * Salva Fields
                foreach (var item in obj.Fields)
                {
                    // Every field is re-pointed to the default layout Guid before saving, whatever
                    // it held before.
                    item.LayoutImpressao__Ide = obj.IdeDefault;
                    LayoutImpressaoFieldBLL.save(item);
                }

                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void saveForImportTransaction(Pedido_Config obj)
        {
            try
            {
                // * Salva configuração do IdeDefault
                Configuracao config = new Configuracao();
                config.Filial = Login.get.Filial.Codigo;
                config.Tela = obj.TELA;
                // Valor is left unset here. The row is first used as a lookup key to read the
                // current Guid, then filled and saved further down.
                config.Config = Tool.GETNAME(() => obj.IdeDefault);

                DALCore.Databases.DbHelper.instance.BeginTransaction();

                LayoutImpressao lim = LayoutImpressaoBLL.getByNome(pedido);

                // The stored Guid, or a new one when none is stored, becomes the layout id for
                // this import.
                obj.IdeDefault = ConfiguracaoBLL.get(config).Valor.toGuid();
                obj.IdeDefault = obj.IdeDefault.genGuidIfEmpty();

                // A PEDIDOS layout whose id differs from the stored Guid is marked EXCLUIDO, and a
                // new row with the stored Guid is created below. For example, an existing layout A
                // with stored Guid B ends with A excluded and B active.
                if (lim.Ide.isNotEmpty() && lim.Ide.isNotEquals(obj.IdeDefault))
                {
                    lim.Status = Status.EXCLUIDO.toInt();
                    LayoutImpressaoBLL.saveOnlyLayoutImpressao(lim);
                }


                // Creates the layout row when no "PEDIDOS" layout exists with the default id.
                if (lim.Ide.isEmpty() || lim.Ide.isNotEquals(obj.IdeDefault))
                {
                    LayoutImpressaoBLL.saveOnlyLayoutImpressao(new LayoutImpressao()
                    {
                        Ide = obj.IdeDefault,
                        Nome = pedido,
                        DataAlteracao = System.DateTime.Now,
                        Tipo = LayoutImpressao.TIPO.PEDIDO.toInt()
                    });
                }

                config.Valor = obj.IdeDefault.ToString();
                ConfiguracaoBLL.save(config);

                // Existing fields under the Guid are cleared before the imported ones are written,
                // so the import replaces rather than merges.
                LayoutImpressaoFieldBLL.clearForImport(obj.IdeDefault);

                foreach (var item in obj.Fields)
                {
                    item.LayoutImpressao__Ide = obj.IdeDefault;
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

        public List<LayoutImpressaoField> getGridConfigFields() => get().Fields;

        /// <summary>
        /// The new Pedido_Config carries only the imported fields. Its IdeDefault is overwritten
        /// from the stored row inside saveForImportTransaction.
        /// </summary>
        public void Import(List<LayoutImpressaoField> layoutImpressaoFields) => saveForImportTransaction(new Pedido_Config { Fields = layoutImpressaoFields });
    }
}
