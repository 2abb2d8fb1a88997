using System.ComponentModel;

namespace Entity.Enumerators.ProdutoEnumerators
{
    /// <summary>
    /// tabela parametrotela com o parametro naotelapermiteproduto_X_X
    /// 
    /// campo
    /// </summary>
    public enum CamposForAlteracaoLoteEnumerator
    {
        /// <summary>
        /// The numbers are parts of parameter names, so they must stay fixed; a new field takes the
        /// next free value, 32.
        /// </summary>
        [Description("")]
        None = 0,
        [Description("Classe")]
        Classe = 1,
        [Description("Subclasse")]
        Subclasse = 2,
        [Description("Grupo")]
        Grupo = 3,
        [Description("Familia")]
        Familia = 4,
        [Description("Marca")]
        Marca = 5,
        [Description("Área de Impressão")]
        AreaImpressao = 6,
        [Description("Classificação Mercadológica")]
        ClassificacaoMercadologica = 7,
        [Description("Classe de Imposto")]
        ClasseImposto = 8,
        [Description("Unidade de Venda")]
        UnidadeVenda = 9,
        /// <summary>
        /// obsoleto - NÃO USE ESTE CAMPO, pois o parametro ncm tem todos os campos correspondentes
        /// </summary>
        [Description("CEST")]
        Cest = 10,
        /// <summary>
        /// Ncm also covers CEST, which is why Cest = 10 is kept only for values already stored.
        /// </summary>
        [Description("NCM / CEST")]
        Ncm = 11,
        [Description("Nome")]
        Nome = 12,
        [Description("Preço")]
        Preco = 13,
        [Description("Fracionado")]
        Fracionado = 14,
        [Description("Balança")]
        Balanca = 15,
        [Description("Bloqueado para movimento")]
        BloqueadoParaMovimento = 16,
        [Description("Bloqueado para venda")]
        BloqueadoParaVenda = 17,
        [Description("Inativo")]
        Inativo = 18,
        [Description("Cydaro Filiais")]
        CydaroFiliais = 19,
        [Description("Tipo item (SPED)")]
        TipoItemSped = 20,
        /// <summary>
        /// Member names and numbers must stay in step with the stored parameters, whatever the
        /// labels say.
        /// </summary>
        [Description("Não gera cashback")]
        NaoGeraCashback = 21,
        [Description("Origem do produto")]
        OrigemProduto = 22,
        [Description("Impressão individual")]
        ImpressaoIndividual = 23,
        [Description("Departamento")]
        Departamento = 24,
        [Description("Exigir senha ao lançar produto")]
        ExigeSenha = 25,
        [Description("Insumo")]
        Insumo = 26,
        [Description("Filial para efetivar estoque")]
        FilialEfetivarEstoque = 27,
        [Description("Markup")]
        Markup = 28,
        [Description("Pis/Cofins - Natureza")]
        PisCofinsNatureza = 29,
        [Description("Controlar estoque")]
        ControlarEstoque = 30,
        [Description("Sincronizar mercos")]
        SincronizarMercos = 31,
    }
}
