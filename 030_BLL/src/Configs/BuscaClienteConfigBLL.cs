/*
 * Writes and reads back the single FieldsForSearch setting of a BuscaClienteConfig as one
 * Configuracao row, keyed by the object's TELA and branch code.
 */
using Entity;
using Entity.Configs;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Configs
{
    public class BuscaClienteConfigBLL
    {
        /// <summary>
        /// Nothing is validated here: the row goes under whatever Filial__Codigo the object holds,
        /// including zero.
        /// </summary>
        public static void save(BuscaClienteConfig obj)
        {
            Configuracao configuracao = new Configuracao()
            {
                Filial = obj.Filial__Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<BuscaClienteConfig>(x => obj.FieldsForSearch),
                Valor = obj.FieldsForSearchString
            };
            ConfiguracaoBLL.save(configuracao, true);
        }

        public static BuscaClienteConfig get(int filial = 1)
        {
            BuscaClienteConfig obj = new BuscaClienteConfig();

            System.Collections.Generic.List<Configuracao> list = ConfiguracaoBLL.listByTelaFilialPadrao(filial, obj.TELA);
            // The branch code is set from the argument regardless of which rows are found, so a
            // later save writes back under the same branch.
            obj.Filial__Codigo = filial;
            foreach (var item in list)
            {
                if (item.Config.Equals(Tool.GETNAME<BuscaClienteConfig>(x => obj.FieldsForSearch)))
                {
                    obj.FieldsForSearchString = item.Valor;
                }
            }

            return obj;
        }
    }
}
