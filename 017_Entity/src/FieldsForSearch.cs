/*
 * Lists the product columns a search can match, each with a display label held in a Description
 * attribute. The first fifteen members own the values 1 to 15, and every later member reuses one
 * of those values, so turning a stored integer back into the enum cannot tell which name was used.
 */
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
        /// <summary>
        /// Numbering starts at 1, so default(FieldsForSearch), which is 0, matches no member and
        /// has no label.
        /// </summary>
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

        /// <summary>
        /// Each alias repeats the Description of the member whose value it takes. A label lookup
        /// therefore gives the same text whichever of the equal-valued names the runtime picks, and
        /// a new alias keeps this true only if it copies the same text.
        /// </summary>
        [System.ComponentModel.Description("Classe")] ProdutoClasse = Classe,
        [System.ComponentModel.Description("Subclasse")] SubClasse = Subclasse,
        [System.ComponentModel.Description("Subclasse")] ProdutoSubClasse = Subclasse,
        [System.ComponentModel.Description("Grupo")] ProdutoGrupo = Grupo,
        [System.ComponentModel.Description("Família")] ProdutoFamilia = Familia,
        [System.ComponentModel.Description("Marca")] ProdutoMarca = Marca,
        [System.ComponentModel.Description("Código adicional")] ProdutoCodigoAdicional = CodigoAdicional,
        [System.ComponentModel.Description("Código")] CodigoERP = Codigo,
        [System.ComponentModel.Description("Código fabricante 1")] Referencia = Codigo_Fabricante1,
        [System.ComponentModel.Description("Código fabricante 2")] CodFornecedor = Codigo_Fabricante2,
        [System.ComponentModel.Description("Código de barras")] NovoCodigoDeBarras = Codigo_EAN,
        [System.ComponentModel.Description("Código de barras")] EAN = Codigo_EAN,
        [System.ComponentModel.Description("Nome")] Descricao = Nome,
        /// <summary>
        /// The column is chosen by value, not by name: Fornecedor_Principal is 6, so it searches
        /// the same column as MedPrincipioAtivo.
        /// </summary>
        [System.ComponentModel.Description("Princípio ativo")] Fornecedor_Principal = MedPrincipioAtivo,
        [System.ComponentModel.Description("Apelido")] BuscaTodasCasasCpfCnpj = NomeApelido,
        [System.ComponentModel.Description("Nome NF")] BuscaPrimeros7CasasCpfCnpj = NomeNF,
        [System.ComponentModel.Description("Código adicional")] Codigo_Atacado = CodigoAdicional,
        [System.ComponentModel.Description("Observação")] Complemento = Observacao
    }
}
