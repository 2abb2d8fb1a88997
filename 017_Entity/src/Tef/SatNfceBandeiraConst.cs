/*
 * Holds a code and a name; CodigoNome joins them as "Codigo|Nome", for example "3|X", and is empty
 * when Nome is empty.
 */
using Util.Extensions;

namespace Entity.Tef
{
    public class SatNfceBandeiraConst
    {
        public string Codigo { get; set; }
        public string Nome { get; set; }

        public string CodigoNome => Nome.isEmpty() ? string.Empty : Codigo + "|" + Nome;
    }
}
