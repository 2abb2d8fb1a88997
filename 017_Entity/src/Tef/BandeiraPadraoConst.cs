/*
 * Code, name and type entry with two display strings built from them; both return empty when Nome
 * is empty, otherwise Nome A with Tipo B gives "A - B".
 */
using Util.Extensions;

namespace Entity.Tef
{
    public class BandeiraPadraoConst
    {
        public string Codigo { get; set; }
        public string Nome { get; set; }
        public string Tipo { get; set; }

        public string NomeTipo => Nome.isEmpty() ? string.Empty : Nome + " - " + Tipo;
        public string NomeTipoCodigo => Nome.isEmpty() ? string.Empty : Nome + " | " + Tipo + " | " + Codigo;
    }
}
