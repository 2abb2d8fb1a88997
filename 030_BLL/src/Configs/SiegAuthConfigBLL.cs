/*
 * Reads a SiegAuthConfig stored as JSON for a given branch and saves it under the branch held in
 * config.Filial.
 */
using Entity;
using Entity.Configs;
using Util;
using Util.Extensions;

namespace BLL.Configs
{
    public class SiegAuthConfigBLL
    {
        public static SiegAuthConfig get(int filial) => ConfiguracaoBLL.getJson<SiegAuthConfig>(filial);

        public static void save(SiegAuthConfig config) => ConfiguracaoBLL.saveJson<SiegAuthConfig>(config, config.Filial);
    }
}
