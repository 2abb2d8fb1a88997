/*
 * Stores and loads the CresceVendas bridge settings as JSON with first argument 0 rather than -1;
 * fillConfigsCresceVendas copies the loaded value onto a Bridge_Config.
 */
using Entity.Configs;

namespace BLL.Configs
{
    public class BridgeConfigCresceVendasBLL
    {
        public static void save(BridgeConfigCresceVendas config)
        {
            ConfiguracaoBLL.saveJson<BridgeConfigCresceVendas>(config, 0);
        }

        public static BridgeConfigCresceVendas get() => ConfiguracaoBLL.getJson<BridgeConfigCresceVendas>(0, "");

        internal static void fillConfigsCresceVendas(Bridge_Config obj)
        {
            obj.BridgeConfigCresceVendas = get();
        }
    }
}
