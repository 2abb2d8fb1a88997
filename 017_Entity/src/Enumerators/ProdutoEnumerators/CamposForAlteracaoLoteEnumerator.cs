/*
 * Product fields that can be chosen for batch changes, with canonical members numbered 0 to 31 and
 * many second names after them. Every alias holds a canonical value and repeats its Description,
 * so a label read by reflection is the same whichever field a value resolves to. Enum.Parse with
 * an alias name yields the canonical number. ToString on a value with several names may return any
 * of them. Enum.GetValues lists a repeated value once for each of its names.
 */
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
        /// None (0) is the default; NONE, NULL, _Nenhum and Nenhum below all equal it.
        /// </summary>
        [Description("")]
        None = 0,
        /// <summary>
        /// Numbered from 1, unlike AgrupamentoClassificacaoMercadologicaEnumerator, where Classe is
        /// 0.
        /// </summary>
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
        /// <summary>
        /// AreaImpressao (6) has three other names: AREA_IMPRESSAO, AREA_DE_IMPRESSAO and
        /// AreaIpressao.
        /// </summary>
        [Description("Área de Impressão")]
        AreaImpressao = 6,
        [Description("Classificação Mercadológica")]
        ClassificacaoMercadologica = 7,
        [Description("Classe de Imposto")]
        ClasseImposto = 8,
        /// <summary>
        /// UnidadeVenda (9) is also reached by UNIDADE_DE_MEDIDA and UnidadeMedida, so a "medida"
        /// name still stores 9.
        /// </summary>
        [Description("Unidade de Venda")]
        UnidadeVenda = 9,
        /// <summary>
        /// obsoleto - NÃO USE ESTE CAMPO, pois o parametro ncm tem todos os campos correspondentes
        /// </summary>
        [Description("CEST")]
        Cest = 10,
        /// <summary>
        /// Ncm (11) keeps the NCM / CEST label; CEST below resolves to Cest (10), not to this
        /// member.
        /// </summary>
        [Description("NCM / CEST")]
        Ncm = 11,
        [Description("Nome")]
        Nome = 12,
        /// <summary>
        /// Preco (13) is also named PRECO_VENDA.
        /// </summary>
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
        /// <summary>
        /// CydaroFiliais (19) also answers to FILIAL and SERVICO_ECOMMERCE.
        /// </summary>
        [Description("Cydaro Filiais")]
        CydaroFiliais = 19,
        [Description("Tipo item (SPED)")]
        TipoItemSped = 20,
        [Description("Não gera cashback")]
        NaoGeraCashback = 21,
        /// <summary>
        /// OrigemProduto (22) has three aliases: ORIGEM, ORIGEM_MERCADORIA and Origem.
        /// </summary>
        [Description("Origem do produto")]
        OrigemProduto = 22,
        [Description("Impressão individual")]
        ImpressaoIndividual = 23,
        [Description("Departamento")]
        Departamento = 24,
        /// <summary>
        /// ExigeSenha (25) is also EXIGE_SENHA and ExigirSenha.
        /// </summary>
        [Description("Exigir senha ao lançar produto")]
        ExigeSenha = 25,
        [Description("Insumo")]
        Insumo = 26,
        /// <summary>
        /// FilialEfetivarEstoque (27) has the alias FilialEfetivaEstoue.
        /// </summary>
        [Description("Filial para efetivar estoque")]
        FilialEfetivarEstoque = 27,
        /// <summary>
        /// Markup (28) also answers to PrecoMarkup and MarkupERecalculoPreco, while PRECO_VENDA
        /// equals Preco (13) instead.
        /// </summary>
        [Description("Markup")]
        Markup = 28,
        /// <summary>
        /// PisCofinsNatureza (29) also answers to NATUREZA_RECEITA and NaturezaRecPisConfins.
        /// </summary>
        [Description("Pis/Cofins - Natureza")]
        PisCofinsNatureza = 29,
        [Description("Controlar estoque")]
        ControlarEstoque = 30,
        /// <summary>
        /// 31 is the highest number in use, so a new field needs a number not yet taken.
        /// </summary>
        [Description("Sincronizar mercos")]
        SincronizarMercos = 31,
        /// <summary>
        /// From here on every member is a second name, and none adds a new number.
        /// </summary>
        [System.ComponentModel.Description("")] NONE = None,
        [System.ComponentModel.Description("")] NULL = None,
        [System.ComponentModel.Description("")] _Nenhum = None,
        [System.ComponentModel.Description("")] Nenhum = None,
        [System.ComponentModel.Description("Classe")] CLASSE = Classe,
        [System.ComponentModel.Description("Subclasse")] SUBCLASSE = Subclasse,
        [System.ComponentModel.Description("Grupo")] GRUPO = Grupo,
        [System.ComponentModel.Description("Familia")] FAMILIA = Familia,
        [System.ComponentModel.Description("Marca")] MARCA = Marca,
        [System.ComponentModel.Description("Área de Impressão")] AREA_IMPRESSAO = AreaImpressao,
        /// <summary>
        /// Three names map to 6, so a switch over this enum may use only one of them as a case
        /// label.
        /// </summary>
        [System.ComponentModel.Description("Área de Impressão")] AREA_DE_IMPRESSAO = AreaImpressao,
        [System.ComponentModel.Description("Área de Impressão")] AreaIpressao = AreaImpressao,
        [System.ComponentModel.Description("Classificação Mercadológica")] CLASSIFICACAO_MERCADOLOGICA = ClassificacaoMercadologica,
        [System.ComponentModel.Description("Classificação Mercadológica")] CLASSIFICACAOMERCADOLOGICA = ClassificacaoMercadologica,
        [System.ComponentModel.Description("Classe de Imposto")] CLASSE_DE_IMPOSTO = ClasseImposto,
        [System.ComponentModel.Description("Classe de Imposto")] CLASSE_IMPOSTO = ClasseImposto,
        [System.ComponentModel.Description("Unidade de Venda")] UNIDADE_DE_MEDIDA = UnidadeVenda,
        [System.ComponentModel.Description("Unidade de Venda")] UNIDADE_VENDA = UnidadeVenda,
        [System.ComponentModel.Description("Unidade de Venda")] UNIDADE_DE_VENDA = UnidadeVenda,
        [System.ComponentModel.Description("Unidade de Venda")] UnidadeMedida = UnidadeVenda,
        [System.ComponentModel.Description("CEST")] CEST = Cest,
        [System.ComponentModel.Description("NCM / CEST")] NCM = Ncm,
        [System.ComponentModel.Description("Origem do produto")] ORIGEM = OrigemProduto,
        [System.ComponentModel.Description("Origem do produto")] ORIGEM_MERCADORIA = OrigemProduto,
        [System.ComponentModel.Description("Origem do produto")] Origem = OrigemProduto,
        [System.ComponentModel.Description("Nome")] NOME = Nome,
        [System.ComponentModel.Description("Nome")] NomeProduto = Nome,
        [System.ComponentModel.Description("Preço")] PRECO_VENDA = Preco,
        [System.ComponentModel.Description("Fracionado")] FRACIONADO = Fracionado,
        /// <summary>
        /// EXPORTAR_BALANCA and ExportarBalanca both equal Balanca (15).
        /// </summary>
        [System.ComponentModel.Description("Balança")] EXPORTAR_BALANCA = Balanca,
        [System.ComponentModel.Description("Balança")] ExportarBalanca = Balanca,
        /// <summary>
        /// BLOQUEADO equals BloqueadoParaMovimento (16), not BloqueadoParaVenda (17).
        /// </summary>
        [System.ComponentModel.Description("Bloqueado para movimento")] BLOQUEADO = BloqueadoParaMovimento,
        [System.ComponentModel.Description("Bloqueado para venda")] BLOQUEADO_PARA_VENDA = BloqueadoParaVenda,
        [System.ComponentModel.Description("Inativo")] INATIVO = Inativo,
        [System.ComponentModel.Description("Insumo")] INSUMO = Insumo,
        /// <summary>
        /// CASHBACK equals NaoGeraCashback (21), whose label is "Não gera cashback".
        /// </summary>
        [System.ComponentModel.Description("Não gera cashback")] CASHBACK = NaoGeraCashback,
        [System.ComponentModel.Description("Cydaro Filiais")] FILIAL = CydaroFiliais,
        /// <summary>
        /// SERVICO_ECOMMERCE resolves to 19 and shows the Cydaro Filiais label.
        /// </summary>
        [System.ComponentModel.Description("Cydaro Filiais")] SERVICO_ECOMMERCE = CydaroFiliais,
        /// <summary>
        /// TIPO_MERCADORIA equals TipoItemSped (20).
        /// </summary>
        [System.ComponentModel.Description("Tipo item (SPED)")] TIPO_MERCADORIA = TipoItemSped,
        [System.ComponentModel.Description("Impressão individual")] IMPRIMIR_INDIVIDUAL = ImpressaoIndividual,
        [System.ComponentModel.Description("Departamento")] DEPARTAMENTO = Departamento,
        [System.ComponentModel.Description("Exigir senha ao lançar produto")] EXIGE_SENHA = ExigeSenha,
        [System.ComponentModel.Description("Exigir senha ao lançar produto")] ExigirSenha = ExigeSenha,
        [System.ComponentModel.Description("Pis/Cofins - Natureza")] NATUREZA_RECEITA = PisCofinsNatureza,
        [System.ComponentModel.Description("Pis/Cofins - Natureza")] NaturezaRecPisConfins = PisCofinsNatureza,
        [System.ComponentModel.Description("Controlar estoque")] CONTROLA_ESTOQUE = ControlarEstoque,
        [System.ComponentModel.Description("Sincronizar mercos")] SINC_WEB = SincronizarMercos,
        [System.ComponentModel.Description("Filial para efetivar estoque")] FilialEfetivaEstoue = FilialEfetivarEstoque,
        [System.ComponentModel.Description("Markup")] PrecoMarkup = Markup,
        [System.ComponentModel.Description("Markup")] MarkupERecalculoPreco = Markup,
        /// <summary>
        /// DESCONTINUADO_ITEM equals Fracionado (14) and the next name equals Balanca (15), so
        /// values read under these names cannot be told apart from those fields.
        /// </summary>
        [System.ComponentModel.Description("Fracionado")] DESCONTINUADO_ITEM = Fracionado,
        [System.ComponentModel.Description("Balança")] DESCONTINUADO_SUBONJUNTO = Balanca
    }
}
