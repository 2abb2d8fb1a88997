using Entity.Enumerators.TefEnumerators;
using System.Linq;
using Util.Extensions;

namespace Entity.Tef.SoftwareExpress
{
    /// <summary>
    /// One operation with the SiTef library: the fiscal document it is tied to, its type ("CRT"
    /// sale, "CNC" cancellation...), the amount and the fields the library returned.
    /// </summary>
    public class CupomSitef
    {
        public string DocumentoVinculado { get; set; }
        public string TipoOperacao { get; set; }
        public decimal ValorTotal { get; set; }
        public TransacaoSitef Transacao { get; set; }

        public CupomSitef()
        {
            DocumentoVinculado = string.Empty;
            TipoOperacao = string.Empty;
            Transacao = new TransacaoSitef();
        }

        /// <summary>
        /// True when the library returned a receipt (customer or establishment copy) to print.
        /// </summary>
        public bool hasComprovante() => Transacao.Retornos.Any(i =>
            (i.Codigo.Equals(CodigoNtkEnumerator.ViaCliente.toInt()) || i.Codigo.Equals(CodigoNtkEnumerator.ViaEstabelecimento.toInt())) && i.Valor.isNotEmpty());
    }
}
