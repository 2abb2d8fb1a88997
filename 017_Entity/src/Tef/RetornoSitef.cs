namespace Entity.Tef
{
    /// <summary>
    /// Classe utilizada para guardar os objetos de comunicação com o Provedor Sitef.
    /// </summary>
    public class RetornoSitef
    {
        public int Codigo { get; set; }
        public int Indice { get; set; }
        public string Valor { get; set; }

        /// <summary>
        /// Stores the arguments as given, with no checks, so valor may be null.
        /// </summary>
        public RetornoSitef(int codigo, int indice, string valor)
        {
            Codigo = codigo;
            Indice = indice;
            Valor = valor;
        }

        public string getCodigoIndiceValor()
        {
            // Codes and index are zero-padded to three digits, so codigo 5, indice 1 and valor "X"
            // give "005-001 = X".
            return string.Format("{0:000}-{1:000} = {2}", Codigo, Indice, Valor);
        }
    }
}
