/*
 * Holds settings for a module that is inactive by default and has an update interval preset to 10,
 * with its own Tela key.
 */
using Util;

namespace Entity.Configs
{
    public class BridgeConfigCresceVendas : BaseConfig<BridgeConfigCresceVendas>
    {
        public override string Tela => "BRIDGE_CONFIG_CRESCE_VENDAS";

        public bool Ativo { get; set; }

        public int IntervaloAtualizacao { get; set; }

        public BridgeConfigCresceVendas()
        {
            Ativo = false;
            IntervaloAtualizacao = 10;
        }
    }
}
