/*
 * Holds one nullable inactive filter. It is false by default and after resetBuscaDefault, while a
 * null passed to the constructor is kept as is.
 */
namespace Entity.Parameter
{
    public class SuperBuscaFormaPagamentoParameter
    {
        public bool? filtroInativo { get; set; }
        public SuperBuscaFormaPagamentoParameter(bool? filtroInativo = false)
        {
            this.filtroInativo = filtroInativo;
        }
        public void resetBuscaDefault() => filtroInativo = false;
    }
}
