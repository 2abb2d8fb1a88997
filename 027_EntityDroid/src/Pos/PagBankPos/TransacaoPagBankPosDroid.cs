/*
 * Holds the data for a PagBank POS transaction request. Valor is an int, not a decimal, so amounts
 * must already be whole numbers when stored. Printing starts enabled, while PagamentoParcial and
 * isCarne start false.
 */
namespace EntityDroid.Pos.PagBankPos
{
    public class TransacaoPagBankPosDroid
    {
        public int Tipo { get; set; }

        public int Valor { get; set; }

        public int ParcelamentoTipo { get; set; }

        public int QtdeParcela { get; set; }

        public string SequenciaVenda { get; set; }

        public bool Impressao { get; set; }

        public bool PagamentoParcial { get; set; }

        public bool isCarne { get; set; }

        public TransacaoPagBankPosDroid()
        {
            Valor = Tipo = ParcelamentoTipo = QtdeParcela = 0;

            SequenciaVenda = string.Empty;

            Impressao = true;

            PagamentoParcial = isCarne = false;
        }
    }
}
