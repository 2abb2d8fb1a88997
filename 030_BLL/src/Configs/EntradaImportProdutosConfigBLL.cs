/*
 * Reads and saves the product-import settings for entries as one JSON configuration stored under
 * filial -1.
 */
using Entity;
using System.Web;
using Util.Extensions;

namespace BLL.Configs
{
    public class EntradaImportProdutosConfigBLL
    {
        public static Entity.Configs.EntradaImportProdutosConfig get()
        {
            return ConfiguracaoBLL.getJson<Entity.Configs.EntradaImportProdutosConfig>(-1, "");
        }

        public static void save(Entity.Configs.EntradaImportProdutosConfig obj)
        {
            ConfiguracaoBLL.saveJson(obj, -1);
        }
    }
}
