/*
 * Credit statement report filter; branch and client go to RelCreditoParameter, and nothing is
 * added.
 */
using Util.Collections;

namespace Entity.Parameters.Reports.Financeiro
{
    public class RelCreditoExtratoParameter : RelCreditoParameter
    {
        #region [ CONSTRUTOR ]
        public RelCreditoExtratoParameter(Filial filial, Cli_For fornecedor) : base(filial, fornecedor)
        {
        }

        #endregion

    }
}
