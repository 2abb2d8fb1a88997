/*
 * Abstract base for the credit reports. ReportBase gets only the branch, while the period lives in
 * Data and starts empty. The client is kept as passed, and ordering starts at NOME.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Financeiro
{
    public abstract class RelCreditoParameter : ParameterReportBase
    {
        #region [ PROPRIEDADES ]
        public DateRangeVr Data { get; set; }
        public Cli_For Cliente { get; set; }
        public ORDEM Ordem { get; set; }

        #endregion

        #region [ CONSTRUTOR ]
        public RelCreditoParameter(Filial filial, Cli_For fornecedor)
        {
            this.ReportBase = new Collections.ReportBaseColletion(filial);
            this.Data = new DateRangeVr();
            this.Cliente = fornecedor;
            this.Ordem = ORDEM.NOME;
        }
        #endregion

        #region [ ENUM ]
        /// <summary>
        /// COD_CLIENTE and VALOR are aliases of CODIGO (1) and SALDO (2). NOME is 0, the value an
        /// unset ORDEM holds.
        /// </summary>
        public enum ORDEM
        {
            // The names callers also use for these values.
            COD_CLIENTE = CODIGO,
            VALOR = SALDO,
            NOME = 0x00,
            CODIGO = 0x01,
            SALDO = 0x02
        }
        #endregion
    }
}
