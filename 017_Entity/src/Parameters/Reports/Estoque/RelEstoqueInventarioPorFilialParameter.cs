/*
 * Declares a per-branch inventory report parameter type that adds nothing and passes branch,
 * classification collection, inactive flag and market classification unchanged to
 * RelEstoqueParameter.
 */
using Entity.Collections;
using Util.Collections;

namespace Entity.Parameters.Reports.Estoque
{
    public class RelEstoqueInventarioPorFilialParameter : RelEstoqueParameter
    {
        public RelEstoqueInventarioPorFilialParameter(Filial filial, ClassificacaoCollection classificacaoCollection, bool inativo, Classificacao_Mercadologica classificacaoMercadologica)
                  : base(filial, classificacaoCollection, inativo, classificacaoMercadologica)
        {
        }
    }
}
