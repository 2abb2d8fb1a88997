/*
 * Parameters for the invalid NCM product report. The caller supplies only the NCM validity end
 * date, and the base stock filters receive a new branch, an empty classification collection, false
 * and a new market classification.
 */
using System;
using Entity.Collections;
using Util.Collections;

namespace Entity.Parameters.Reports.Estoque
{
    public class RelEstoqueNcmInvalidoParameter : RelEstoqueParameter
    {
        public enum ORDEM_REL_PRODUTO_NCM_INVALIDO
        {
            CODIGO = 1,
            NOME = 2
        }

        public DateTime NcmFimVigencia { get; set; }
        public ORDEM_REL_PRODUTO_NCM_INVALIDO OrderByNCMInvalido { get; set; }

        public RelEstoqueNcmInvalidoParameter(DateTime ncmFimVigencia)
          : base(new Filial(), new ClassificacaoCollection(), false, new Classificacao_Mercadologica())
        {
            NcmFimVigencia = ncmFimVigencia;
        }
    }
}
