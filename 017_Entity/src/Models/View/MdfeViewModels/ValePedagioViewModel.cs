/*
 * A toll voucher entry: supplier CNPJ, payer CNPJ or CPF, receipt number, value, voucher kind and
 * vehicle category.
 */
using Entity.Enumerators.TransporteEnumerators;
using Util.Extensions;

namespace Entity.Models.View.MdfeViewModels
{
    public class ValePedagioViewModel
    {
        public string CnpjFornecedor { get; set; }

        public string CnpjCpfPagamento { get; set; }

        public string NumeroComprovante { get; set; }

        public decimal ValorPedagio { get; set; }

        public int TipoValePedagio { get; set; }

        public int CategoriaVeicular { get; set; }

        public ValePedagioViewModel()
        {
            CnpjCpfPagamento = NumeroComprovante = CnpjFornecedor = string.Empty;
            ValorPedagio = 0;
            // Both kinds are stored as ints, each starting at its enum's None.toInt().
            TipoValePedagio = TipoValePedagioEnumerator.None.toInt();
            CategoriaVeicular = CategoriaCombinacaoVeicularEnumerator.None.toInt();
        }

        /// <summary>
        /// Derived from CnpjCpfPagamento only; CnpjFornecedor is not passed through
        /// removeCaracteresEspeciais here.
        /// </summary>
        public string getFormatCnpjCpf { get { return CnpjCpfPagamento.removeCaracteresEspeciais(); } }
    }
}
