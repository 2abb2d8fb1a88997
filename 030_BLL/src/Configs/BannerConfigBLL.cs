/*
 * Reads and saves the banner settings as JSON through ConfiguracaoBLL, with first argument -1.
 */
using Entity.Configs;


namespace BLL.Configs
{
    public class BannerConfigBLL
    {
        public static BannerConfig get() => ConfiguracaoBLL.getJson<BannerConfig>(-1, "");
        public static void save(BannerConfig obj) => ConfiguracaoBLL.saveJson<BannerConfig>(obj, -1);

    }
}
