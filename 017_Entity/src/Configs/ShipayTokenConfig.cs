/*
 * Holds a Shipay auth token, stored separately for each Caixa.
 */
using Entity.Models.View.ShipayViewModels;

namespace Entity.Configs
{
    public class ShipayTokenConfig : BaseConfig<ShipayTokenConfig>
    {
        public override string Tela { get { return "SHIPAY_TOKEN_CONFIG"; } }

        public AuthViewModel Token { get; set; }

        public ShipayTokenConfig() : base()
        {
            Token = new AuthViewModel();
        }

        public static ShipayTokenConfig createNewConfig(AuthViewModel token, Caixa caixa)
        {
            // Config is set to the Caixa's Ide as a string, so each Caixa keeps its own token. A
            // null caixa throws here.
            return new ShipayTokenConfig
            {
                Config = caixa.Ide.ToString(),
                Token = token
            };
        }
    }
}
