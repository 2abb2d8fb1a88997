/*
 * Builds Shipay credentials. The access and secret keys come from the logged-in branch through
 * Login.get.Filial, and the client id comes from the given Caixa, so Login must be set before
 * create is called.
 */
using Entity.Models;

namespace Entity.Models.Input.ShipayInputModels
{
    public class AuthInputModel
    {
        public string access_key { get; set; }
        public string secret_key { get; set; }
        public string client_id { get; set; }

        public static AuthInputModel create(Caixa caixa) => new AuthInputModel()
        {
            access_key = Login.get.Filial.ShipayAccessKey,
            secret_key = Login.get.Filial.ShipaySecretKey,
            client_id = caixa.ShipayClientId
        };
    }
}
