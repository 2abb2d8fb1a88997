/*
 * Current credit balance report filter; it passes branch and client to RelCreditoParameter and
 * adds nothing.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Financeiro
{
    public class RelCreditoSaldoAtualParameter : RelCreditoParameter
    {
        #region [ CONSTRUTOR ]
        public RelCreditoSaldoAtualParameter(Filial filial, Cli_For fornecedor) : base(filial, fornecedor)
        {
        }

        #endregion
    }
}
