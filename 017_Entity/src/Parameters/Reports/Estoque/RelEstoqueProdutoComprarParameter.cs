/*
 * Adds nothing to RelEstoqueParameter: the constructor forwards its four arguments to the base
 * unchanged.
 */
using Entity.Collections;

namespace Entity.Parameters.Reports.Estoque
{
    public class RelEstoqueProdutoComprarParameter : RelEstoqueParameter
    {
        public RelEstoqueProdutoComprarParameter(Filial filial, ClassificacaoCollection classificacaoCollection, bool inativo, Classificacao_Mercadologica classificacaoMercadologica) 
            : base(filial, classificacaoCollection, inativo, classificacaoMercadologica)
        {

        }
    }
}
