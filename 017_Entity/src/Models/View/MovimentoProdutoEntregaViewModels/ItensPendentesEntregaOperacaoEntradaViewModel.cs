/*
 * A pending scheduled-delivery item row for an entry operation, with its ids, product, quantities,
 * delivery date and kind, and client. Three getters format the quantities, and one names the
 * delivery kind.
 */
using Entity.Enumerators.MovimentoProdutoEntregaEnumerators;
using System;
using Util.Extensions;

namespace Entity.Models.View.MovimentoProdutoEntregaViewModels
{
    /// <summary>
    /// There is no constructor, so the strings start null and the Guids start as Guid.Empty.
    /// </summary>
    public class ItensPendentesEntregaOperacaoEntradaViewModel
    {
        public Guid Ide { get; set; }

        public int Sequencia { get; set; }

        public DateTime Movimento__Data { get; set; }

        public Guid ProdutoGrade__Ide { get; set; }

        public Guid Produto__Ide { get; set; }

        public string Produto__Codigo { get; set; }

        public string Produto__NomeComGrade { get; set; }

        public int Produto__QtdeDecimal { get; set; }

        public decimal QtdePendenteReservar { get; set; }

        public decimal Qtde { get; set; }

        public decimal QtdeSaldoFinal { get; set; }

        public DateTime DataEntrega { get; set; }

        public int TipoEntrega { get; set; }

        public string Localizacao { get; set; }

        public string Obs { get; set; }

        public long Cliente__Codigo { get; set; }

        public string Cliente__Nome { get; set; }

        public Guid Cliente__Ide { get; set; }

        /// <summary>
        /// Each quantity getter uses toStringFormat with Produto__QtdeDecimal, so all three show
        /// the same number of decimal places.
        /// </summary>
        public string getQtde { get { return Qtde.toStringFormat(Produto__QtdeDecimal); } }

        public string getQtdePendenteReservar { get { return QtdePendenteReservar.toStringFormat(Produto__QtdeDecimal); } }

        public string getQtdeSaldoFinal { get { return QtdeSaldoFinal.toStringFormat(Produto__QtdeDecimal); } }

        /// <summary>
        /// Maps the stored int to its TipoEntregaProgramadaEnumerator description through
        /// toStringDescriptionByEnumerator.
        /// </summary>
        public string getTipoEntrega { get { return TipoEntrega.toStringDescriptionByEnumerator<TipoEntregaProgramadaEnumerator>(); } }
    }
}
