/*
 * Response identifying an accountant office and a client, each by name and national identity
 * number.
 */
namespace Entity.Models.View.BotXmlViewModels
{
    public class DominioConfirmKeyClienteViewModel
    {
        public string accountantOfficeName { get; set; }
        public string accountantOfficeNationalIdentity { get; set; }
        public string clientName { get; set; }
        public string clientNationalIdentity { get; set; }
    }
}
