/*
 * Reads and writes the domain token settings as a JSON configuration kept separately for each
 * filial passed in.
 */
using Entity;
using Entity.Configs;
using System.Web;

namespace BLL.Configs
{
    public class DominioTokenConfigBLL
    {
        public static DominioTokenConfig get(int filial)
        {
            return ConfiguracaoBLL.getJson<DominioTokenConfig>(filial, "");
        }

        public static void save(DominioTokenConfig config, int filial)
        {
            ConfiguracaoBLL.saveJson(config, filial);
        }
    }
}
