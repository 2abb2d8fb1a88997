/*
 * Service part of the batch header: an operation string, a service type, a filler string and a
 * batch layout number, starting empty or zero.
 */
namespace Entity.Cnab.Cnab240
{
    public class ServicoHeader
    {
        public string Operacao { get; set; }
        public int TipoServico { get; set; }
        public string Cnab { get; set; }
        public int LayoutLote { get; set; }

        public ServicoHeader()
        {
            Operacao = string.Empty;
            TipoServico = 0;
            Cnab = string.Empty;
            LayoutLote = 0;
        }
    }
}
