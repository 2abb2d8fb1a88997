using System.ComponentModel;

namespace Entity
{
    /// <summary>
    /// The product columns a product search looks the typed text up in (the search screens' field
    /// selector; the branch's search settings keep the chosen values). The later names are the
    /// ones other callers give the same columns.
    /// </summary>
    public enum FieldsForSearch
    {
        [Description("Código")]
        Codigo = 1,
        [Description("Código fabricante 1")]
        Codigo_Fabricante1 = 2,
        [Description("Código fabricante 2")]
        Codigo_Fabricante2 = 3,
        [Description("Código de barras")]
        Codigo_EAN = 4,
        [Description("Nome")]
        Nome = 5,
        [Description("Princípio ativo")]
        MedPrincipioAtivo = 6,
        [Description("Apelido")]
        NomeApelido = 7,
        [Description("Nome NF")]
        NomeNF = 8,
        [Description("Classe")]
        Classe = 9,
        [Description("Subclasse")]
        Subclasse = 10,
        [Description("Grupo")]
        Grupo = 11,
        [Description("Família")]
        Familia = 12,
        [Description("Marca")]
        Marca = 13,
        [Description("Observação")]
        Observacao = 14,
        [Description("Código adicional")]
        CodigoAdicional = 15,

        ProdutoClasse = Classe,
        SubClasse = Subclasse,
        ProdutoSubClasse = Subclasse,
        ProdutoGrupo = Grupo,
        ProdutoFamilia = Familia,
        ProdutoMarca = Marca,
        ProdutoCodigoAdicional = CodigoAdicional,
        CodigoERP = Codigo,
        Referencia = Codigo_Fabricante1,
        CodFornecedor = Codigo_Fabricante2,
        NovoCodigoDeBarras = Codigo_EAN,
        EAN = Codigo_EAN,
        Descricao = Nome,
        Fornecedor_Principal = MedPrincipioAtivo,
        BuscaTodasCasasCpfCnpj = NomeApelido,
        BuscaPrimeros7CasasCpfCnpj = NomeNF,
        Codigo_Atacado = CodigoAdicional,
        Complemento = Observacao
    }
}
