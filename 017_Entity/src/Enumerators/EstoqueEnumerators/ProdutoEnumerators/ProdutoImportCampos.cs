namespace Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Campos a serem importados.
    /// </summary>
    public enum ProdutoImportCampos
    {
        #region None

        /// <summary>
        /// Nulo.
        /// </summary>
        [Description("")]
        None,

        #endregion

        #region Codigo

        /// <summary>
        /// Código.
        /// </summary>
        [Description("Código")]
        Codigo = 1,
        #endregion

        #region Nome

        /// <summary>
        /// Nome.
        /// </summary>
        [Description("Nome")]
        Nome = 2,
        #endregion

        #region Tipo

        /// <summary>
        /// Tipo S/P.
        /// </summary>
        [Description("Tipo")]
        Tipo = 3,
        #endregion

        #region ClasseImposto

        /// <summary>
        /// Classe de imposto.
        /// </summary>
        [Description("Classe de imposto")]
        ClasseImposto = 4,
        #endregion

        #region Ncm

        /// <summary>
        /// NCM.
        /// </summary>
        [Description("NCM")]
        Ncm = 5,
        #endregion

        #region UnidadeVenda

        /// <summary>
        /// Unidade de venda.
        /// </summary>
        [Description("Unidade de venda")]
        UnidadeVenda = 6,
        #endregion

        #region Custo

        /// <summary>
        /// Custo.
        /// </summary>
        [Description("Custo")]
        Custo = 7,
        #endregion

        #region Venda

        /// <summary>
        /// Venda.
        /// </summary>
        [Description("Venda")]
        Venda = 8,
        #endregion

        #region Lucro

        /// <summary>
        /// Lucro.
        /// </summary>
        [Description("Lucro")]
        Lucro = 9,
        #endregion

        #region Fab1

        /// <summary>
        /// Código fabricante 1.
        /// </summary>
        [Description("Código fabricante 1")]
        Fab1 = 10,
        #endregion

        #region Fab2

        /// <summary>
        /// Código fabricante 2.
        /// </summary>
        [Description("Código fabricante 2")]
        Fab2 = 11,
        #endregion

        #region Classe

        /// <summary>
        /// Classe.
        /// </summary>
        [Description("Classe")]
        Classe = 12,
        #endregion

        #region Subclasse

        /// <summary>
        /// Subclasse.
        /// </summary>
        [Description("Subclasse")]
        Subclasse = 13,
        #endregion

        #region Localizacao

        /// <summary>
        /// Localização.
        /// </summary>
        [Description("Localização")]
        Localizacao = 14,
        #endregion

        #region Ean

        /// <summary>
        /// EAN.
        /// </summary>
        [Description("EAN")]
        Ean = 15,
        #endregion

        #region Marca

        /// <summary>
        /// Marca.
        /// </summary>
        [Description("Marca")]
        Marca = 16,
        #endregion

        #region Estoque

        /// <summary>
        /// Entra no estoque.
        /// </summary>
        [Description("Estoque")]
        Estoque = 17,
        #endregion

        #region CodigoAbc

        /// <summary>
        /// Código ABC.
        /// </summary>
        [Description("Código ABC Farma")]
        CodigoAbc = 18,
        #endregion

        #region NegativaPositiva

        /// <summary>
        /// Lista negativa positiva.
        /// </summary>
        [Description("Lista negativa positiva")]
        NegativaPositiva = 19,
        #endregion

        #region Anvisa

        /// <summary>
        /// Anvisa.
        /// </summary>
        [Description("Código Anvisa")]
        Anvisa = 20,
        #endregion

        #region PrincipioAtivo

        /// <summary>
        /// Princípio ativo.
        /// </summary>
        [Description("Princípio ativo")]
        PrincipioAtivo = 21,
        #endregion

        #region PrecoMaximo

        /// <summary>
        /// Preço máximo.
        /// </summary>
        [Description("Preço máximo ao consumidor")]
        PrecoMaximo = 22,
        #endregion

        #region Cest

        /// <summary>
        /// CEST.
        /// </summary>
        [Description("CEST")]
        Cest = 23,
        #endregion

        #region Balanca

        /// <summary>
        /// Balança.
        /// </summary>
        [Description("Balança")]
        Balanca = 24,
        #endregion

        #region Inativo

        /// <summary>
        /// Inativo.
        /// </summary>
        [Description("Inativo")]
        Inativo = 25,
        #endregion

        #region CodigosAdicionais

        /// <summary>
        /// Códigos adicionais.
        /// </summary>
        [Description("Códigos adicionais")]
        CodigosAdicionais = 26,
        #endregion

        #region Familia

        /// <summary>
        /// Família.
        /// </summary>
        [Description("Família")]
        Familia = 27,
        #endregion

        #region Grupo

        /// <summary>
        /// Grupo.
        /// </summary>
        [Description("Grupo")]
        Grupo = 28,
        #endregion

        #region Departamento

        /// <summary>
        /// Departamento
        /// </summary>
        [Description("Departamento")]
        Departamento = 29,
        #endregion

        #region Origem

        /// <summary>
        /// Origem.
        /// </summary>
        [Description("Origem")]
        Origem = 30,
        #endregion

        #region Complemento

        /// <summary>
        /// Complemento.
        /// </summary>
        [Description("Complemento")]
        Complemento = 31,
        #endregion

        #region Fracionado

        /// <summary>
        /// Fracionado.
        /// </summary>
        [Description("Fracionado")]
        Fracionado = 32,
        #endregion

        #region QtdCasasFracionado

        /// <summary>
        /// Qtd de casas decimais de fracionado.
        /// </summary>
        [Description("Decimal para Qtde")]
        QtdCasasFracionado = 33,
        #endregion

        #region PrecoDecimal

        /// <summary>
        /// Preço decimal.
        /// </summary>
        [Description("Utiliza mais de 2 casas decimais")]
        PrecoDecimal = 34,
        #endregion

        #region QtdDecimaisPreco

        /// <summary>
        /// Qtd de casas decimais do preço.
        /// </summary>
        [Description("Decimal para Preço")]
        QtdDecimaisPreco = 35,
        #endregion

        #region FatorConversao

        /// <summary>
        /// Fator de conversão.
        /// </summary>
        [Description("Fator de Conversão")]
        FatorConversao = 36,
        #endregion

        #region UnidadeConversao

        /// <summary>
        /// Unidade de conversão.
        /// </summary>
        [Description("Unidade Conversão")]
        UnidadeConversao = 37,
        #endregion

        #region Observacao

        /// <summary>
        /// Observação.
        /// </summary>
        [Description("Observação")]
        Observacao = 38,
        #endregion
    }
}
