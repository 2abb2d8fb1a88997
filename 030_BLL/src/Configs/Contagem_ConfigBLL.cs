/*
 * Loads Contagem_Config from stored JSON with filial argument -1 and saves it back through
 * ConfiguracaoBLL.
 */
using Entity.Configs;
using Entity;
using Util.Extensions;

namespace BLL.Configs
{
    public class Contagem_ConfigBLL
    {
        public static Contagem_Config get() => ConfiguracaoBLL.getJson<Contagem_Config>(-1);

        public static void save(Contagem_Config config) => ConfiguracaoBLL.saveJson(config);
    }
}
