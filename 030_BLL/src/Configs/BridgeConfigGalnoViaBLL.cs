/*
 * Loads the GalnoVia bridge settings as JSON through ConfiguracaoBLL, with first argument 0.
 */
using Entity.Configs;


namespace BLL.Configs
{
    public class BridgeConfigGalnoViaBLL
    {
        public static BridgeConfigGalnoVia get() => ConfiguracaoBLL.getJson<BridgeConfigGalnoVia>(0, "");

    }
}
