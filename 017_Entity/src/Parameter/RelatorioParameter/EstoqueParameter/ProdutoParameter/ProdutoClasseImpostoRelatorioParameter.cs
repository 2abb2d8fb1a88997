/*
 * Product-by-tax-class filter that adds an operation code, a state string and the tax class. The
 * same classeImposto argument is passed to the base constructor and also stored in ClasseImposto
 * here.
 */
namespace Entity.Parameter.RelatorioParameter.EstoqueParameter.ProdutoParameter
{
    public class ProdutoClasseImpostoRelatorioParameter : ProdutoRelatorioBaseParameter
    {
        public int Operacao { get; set; }
        public string Uf { get; set; }
        public ClasseImposto ClasseImposto { get; set; }

        public ProdutoClasseImpostoRelatorioParameter(Filial filial, Produto produto, Collections.ClassificacaoCollection classificacaoCollection, Classificacao_Mercadologica classificacaoMercadologica, int operacao, string uf, ClasseImposto classeImposto) : base(filial, produto, classificacaoCollection, classificacaoMercadologica, classeImposto)
        {
            Operacao = operacao;
            Uf = uf;
            ClasseImposto = classeImposto;
        }
    }
}
