namespace Entity.Models.View.CresceVendasViewModels
{
    /// <summary>
    /// The customer's address in the reply to the final sale; nothing reads its fields.
    /// </summary>
    public class CresceVendasEnvioVendaFinalAddressViewModel
    {
    }
}
