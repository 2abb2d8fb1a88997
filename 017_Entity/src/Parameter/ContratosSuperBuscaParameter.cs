/*
 * Search filter for contracts holding a client object and a description text, both starting
 * non-null and empty.
 */
using Util;

namespace Entity.Parameter
{
    public class ContratosSuperBuscaParameter
    {
        public Cli_For SearchCliente { get; set; }
        public string DescricaoContrato { get; set; }

        public ContratosSuperBuscaParameter()
        {
            SearchCliente = new Cli_For();
            DescricaoContrato = string.Empty;
        }
    }
}
