/*
 * Branch summary with code, CNPJ, state and city. The constructor starts the code at zero and
 * every string as empty.
 */
namespace Entity.Models.View.DroidViewModels
{
    public class FilialDroidViewModel
    {
        public int Codigo { get; set; }
        public string CNPJ { get; set; }
        public string UF { get; set; }
        public string Cidade { get; set; }

        public FilialDroidViewModel()
        {
            Codigo = 0;
            UF = Cidade = CNPJ = string.Empty;
        }
    }
}
