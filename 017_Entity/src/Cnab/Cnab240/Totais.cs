/*
 * File-level counters for batches, records and reconciliation accounts, used by the file trailer
 * and all starting at zero.
 */
namespace Entity.Cnab.Cnab240
{
    public class Totais
    {
        public int QtdeLotes { get; set; }
        public int QtdeRegistros { get; set; }
        public int QtdeContasConciliacao { get; set; }

        public Totais()
        {
            QtdeLotes = 0;
            QtdeRegistros = 0;
            QtdeContasConciliacao = 0;
        }
    }
}
