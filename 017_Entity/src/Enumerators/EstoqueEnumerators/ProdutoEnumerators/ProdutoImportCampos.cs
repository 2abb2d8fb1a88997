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
        [System.ComponentModel.Description("Código")] COD_INTERNO = Codigo,
        [System.ComponentModel.Description("Nome")] DESCRICAO = Nome,
        [System.ComponentModel.Description("Tipo")] TIPO = Tipo,
        [System.ComponentModel.Description("EAN")] CODBARRAS = Ean,
        [System.ComponentModel.Description("Classe de imposto")] CLASSE_IMPOSTO = ClasseImposto,
        [System.ComponentModel.Description("NCM")] NCM = Ncm,
        [System.ComponentModel.Description("CEST")] CEST = Cest,
        [System.ComponentModel.Description("Unidade de venda")] UNIDADE = UnidadeVenda,
        [System.ComponentModel.Description("Código fabricante 1")] COD_FABRICANTE1 = Fab1,
        [System.ComponentModel.Description("Código fabricante 2")] COD_FABRICANTE2 = Fab2,
        [System.ComponentModel.Description("Códigos adicionais")] COD_ADICIONAIS = CodigosAdicionais,
        [System.ComponentModel.Description("Classe")] CLASSE = Classe,
        [System.ComponentModel.Description("Subclasse")] SUBCLASSE = Subclasse,
        [System.ComponentModel.Description("Marca")] MARCA = Marca,
        [System.ComponentModel.Description("Família")] FAMILIA = Familia,
        [System.ComponentModel.Description("Grupo")] GRUPO = Grupo,
        [System.ComponentModel.Description("Localização")] LOCALIZACAO = Localizacao,
        [System.ComponentModel.Description("Balança")] EXPORTAR_BALANCA = Balanca,
        [System.ComponentModel.Description("Fracionado")] FRACIONADO = Fracionado,
        [System.ComponentModel.Description("Decimal para Qtde")] QTD_DECIMAIS = QtdCasasFracionado,
        [System.ComponentModel.Description("Inativo")] INATIVO = Inativo,
        [System.ComponentModel.Description("Complemento")] COMPLEMENTO = Complemento,
        [System.ComponentModel.Description("Utiliza mais de 2 casas decimais")] UTILIZA_MAIS2_CASAS_DECIMAIS = PrecoDecimal,
        [System.ComponentModel.Description("Decimal para Preço")] PRECO_DECIMAL = QtdDecimaisPreco,
        [System.ComponentModel.Description("Departamento")] DEPARTAMENTO = Departamento,
        [System.ComponentModel.Description("Origem")] ORIGEM_MERCADORIA = Origem,
        [System.ComponentModel.Description("Código ABC Farma")] MEDABC = CodigoAbc,
        [System.ComponentModel.Description("Lista negativa positiva")] MEDNEGPOS = NegativaPositiva,
        [System.ComponentModel.Description("Código Anvisa")] MEDCODIGOANVISA = Anvisa,
        [System.ComponentModel.Description("Princípio ativo")] MEDPRINCIPIOATIVO = PrincipioAtivo,
        [System.ComponentModel.Description("Preço máximo ao consumidor")] MEDPRECOMAXIMOCONSUMIDOR = PrecoMaximo,
        [System.ComponentModel.Description("Fator de Conversão")] FATOR = FatorConversao,
        [System.ComponentModel.Description("Unidade Conversão")] FATOR_UNIDADE = UnidadeConversao,
        [System.ComponentModel.Description("Observação")] OBSERVACAO = Observacao,
        [System.ComponentModel.Description("Custo")] PRECO_CUSTO = Custo,
        [System.ComponentModel.Description("Venda")] CUSTO_TABELA = Venda,
        [System.ComponentModel.Description("Estoque")] ESTOQUE_FILIAL_1 = Estoque,
        [System.ComponentModel.Description("Lucro")] LUCRO_TABELA_CUSTO = Lucro
    }
}
