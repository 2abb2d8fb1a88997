/*
 * Turns the stored __Ide keys of a CalvaTro bridge configuration into full objects, each loaded
 * through its own BLL lookup and written back onto the same configuration.
 */
using Entity.Configs;

namespace BLL.Configs
{
    public class BridgeConfigCalvaTroBLL
    {
        /// <summary>
        /// Needs obj.BridgeConfigCalvaTro already set, since it reads the __Ide fields from it.
        /// </summary>
        internal static void fillConfigsCalvaTro(Bridge_Config obj)
        {
            obj.BridgeConfigCalvaTro.Funcionario = FuncionarioBLL.get(obj.BridgeConfigCalvaTro.Funcionario__Ide);
            obj.BridgeConfigCalvaTro.CaixaPadrao = CaixaBLL.get(obj.BridgeConfigCalvaTro.CaixaPadrao__Ide);
            // The default client is loaded with getLight and a false flag, unlike the other
            // lookups, which take only the key.
            obj.BridgeConfigCalvaTro.ClientePadrao = Cli_ForBLL.getLight(obj.BridgeConfigCalvaTro.ClientePadrao__Ide, false);
            obj.BridgeConfigCalvaTro.PlanoContaPagarPadrao = PlanoConta1BLL.get(obj.BridgeConfigCalvaTro.PlanoContaPagarPadrao__Ide);
            // The payable and receivable defaults both go through PlanoConta1BLL.get, each with
            // its own key.
            obj.BridgeConfigCalvaTro.PlanoContaReceberPadrao = PlanoConta1BLL.get(obj.BridgeConfigCalvaTro.PlanoContaReceberPadrao__Ide);
        }
    }
}
