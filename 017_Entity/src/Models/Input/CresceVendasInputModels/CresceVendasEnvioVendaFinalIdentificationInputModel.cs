using static Entity.Login;

namespace Entity.Models.Input.CresceVendasInputModels
{
    public class CresceVendasEnvioVendaFinalIdentificationInputModel
    {
        public string pdv { get; set; }
        /// <summary>
        /// Kept capitalised because "operator" is a C# keyword. The serialized name is therefore
        /// "Operator".
        /// </summary>
        public string Operator { get; set; }//não pode ser operador pois virou palavra reservada do C#

        public CresceVendasEnvioVendaFinalIdentificationInputModel()
        {
            // Reads the register and user from the current login session, so this model can only
            // be built where a session exists.
            pdv = get.CaixaMov.Caixa.ToString();
            Operator = get.User.Codigo.ToString();
        }
    }
}
