/*
 * A CIOT number with its CNPJ or CPF, both starting as empty strings.
 */
namespace Entity.Models.View.MdfeViewModels
{
    public class CiotViewModel
    {
        public string Ciot { get; set; }

        public string CnpjCpfCiot { get; set; }

        public CiotViewModel()
        {
            Ciot = CnpjCpfCiot = string.Empty;
        }
    }
}
