using System.ComponentModel;

namespace Entity
{
    public partial class Movimento
    {
        /// <summary>
        /// How much of a movement MovimentoBLL.get(Ide, int) reads, as its callers name it: NAO
        /// (0), or any other value (the sale search hands the branch code), reads the whole
        /// movement (items, payments, documents); SOMENTE_CABECALHO, which no branch code is,
        /// reads only the header with its joined records.
        /// </summary>
        public enum LerRateios
        {
            [Description("Movimento completo")]
            NAO = 0,
            [Description("Somente cabeçalho")]
            SOMENTE_CABECALHO = -1
        }
    }
}
