/*
 * Builds SmartTef credentials from a branch: the username is its formatted CNPJ passed through
 * formatString with 14 and '0', and the password is the branch's SenhaTef.
 */
using Util.Extensions;

namespace Entity.Models.Input.SmartTefInputModels
{
    public class SmartTefAuthInputModel
    {
        public SmartTefAuthInputModel(Filial filial)
        {
            username = filial.getFormatCNPJ(true).formatString(14, '0', false, true);
            password = filial.SenhaTef;
        }

        public string username { get; set; }

        public string password { get; set; }
    }
}
