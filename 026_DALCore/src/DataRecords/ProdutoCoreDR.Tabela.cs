/*
 * Maps the Produto entity to its database table by overriding the table name, an aliased table
 * expression and the full column list from the DataRecord<Produto> base. allFields builds one
 * comma-separated string with one SqlField.get entry per member, each given a lambda that names
 * the member and the same optional alias. This part of the class also declares 24 record objects
 * for related tables and lookups. Each one is created as a field initializer, so every new
 * ProdutoCoreDR constructs its own full set.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using Util;

namespace DALCore.DataRecords
{
    public partial class ProdutoCoreDR : DataRecord<Produto>
    {
        #region SETTINGS

        /// <summary>
        /// Plain table name with no alias; TABLE_ALIAS below is the form that carries an AS clause,
        /// so the two are not interchangeable where SQL expects a bare name.
        /// </summary>
        public override string TABLE_NAME { get; } = "Produto";

        /// <summary>
        /// Table expression that renames Produto to ProdutoCoreDR, the class's own name, so SQL
        /// built from it must refer to the columns through that alias rather than through Produto.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Produto AS ProdutoCoreDR";

        /// <summary>
        /// The alias argument, null by default, is passed unchanged to every SqlField.get call, so
        /// one value qualifies the whole list at once. Each lambda names its member in code rather
        /// than in a text literal, so renaming a property with a refactoring tool also updates its
        /// entry here.
        /// </summary>
        public override string allFields(string alias = null)
        {
            // Entries are separated by commas, with none after the final CodigoNbs entry.
            // Appending a column means adding a comma to the previous last entry, and leaving a
            // stray trailing comma would end the list in a comma. The verbatim interpolated
            // literal keeps its line breaks and indentation, so the result starts with a newline
            // and ends with a newline. The text columns Classe, Subclasse, Grupo and Familia and
            // their __Ide counterparts are all listed, so both forms come back together.
            return $@"
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => Codigo_Ordenacao, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => Tipo, alias)},
                {SqlField.get(() => Adicional, alias)},
                {SqlField.get(() => Classificacao_Mercadologica__Ide, alias)},
                {SqlField.get(() => Venda_Por_Preco, alias)},
                {SqlField.get(() => Classe, alias)},
                {SqlField.get(() => Subclasse, alias)},
                {SqlField.get(() => Grupo, alias)},
                {SqlField.get(() => Familia, alias)},
                {SqlField.get(() => ClasseImposto__Ide, alias)},
                {SqlField.get(() => Area_Impressao__Ide, alias)},
                {SqlField.get(() => NCM, alias)},
                {SqlField.get(() => Controlar_Estoque, alias)},
                {SqlField.get(() => Fracionado, alias)},
                {SqlField.get(() => Inativo, alias)},
                {SqlField.get(() => Complemento, alias)},
                {SqlField.get(() => Obs, alias)},
                {SqlField.get(() => Codigo_Fabricante1, alias)},
                {SqlField.get(() => Codigo_Fabricante2, alias)},
                {SqlField.get(() => Custo1, alias)},
                {SqlField.get(() => Preco1, alias)},
                {SqlField.get(() => Preco2, alias)},
                {SqlField.get(() => Preco3, alias)},
                {SqlField.get(() => Preco4, alias)},
                {SqlField.get(() => Preco5, alias)},
                {SqlField.get(() => Preco6, alias)},
                {SqlField.get(() => Data_Cadastro, alias)},
                {SqlField.get(() => Ultima_Alteracao, alias)},
                {SqlField.get(() => Comissao_Sobrepoe, alias)},
                {SqlField.get(() => Comissao_Perc, alias)},
                {SqlField.get(() => Comissao_Valor, alias)},
                {SqlField.get(() => Exportar_Balanca, alias)},
                {SqlField.get(() => Departamento, alias)},
                {SqlField.get(() => Margem, alias)},
                {SqlField.get(() => Localizacao, alias)},
                {SqlField.get(() => CEST, alias)},
                {SqlField.get(() => Insumo, alias)},
                {SqlField.get(() => Fabricado, alias)},
                {SqlField.get(() => Produto_Especifico, alias)},
                {SqlField.get(() => CProdANP, alias)},
                {SqlField.get(() => UFCons, alias)},
                {SqlField.get(() => Marca, alias)},
                {SqlField.get(() => Codigo_EAN, alias)},
                {SqlField.get(() => Codigo_Fabricante1_Ordenacao, alias)},
                {SqlField.get(() => Codigo_Fabricante2_Ordenacao, alias)},
                {SqlField.get(() => Codigo_EAN_Ordenacao, alias)},
                {SqlField.get(() => Unidade_Venda__Ide, alias)},
                {SqlField.get(() => Tipo_Comissao, alias)},
                {SqlField.get(() => Utiliza_Mais_De_2_Casas_Decimais, alias)},
                {SqlField.get(() => Qtde_Decimal, alias)},
                {SqlField.get(() => Preco_Decimal, alias)},
                {SqlField.get(() => Produto_Couvert, alias)},
                {SqlField.get(() => Relacionado_Ide, alias)},
                {SqlField.get(() => Tipo_Promocao, alias)},
                {SqlField.get(() => Adicional_Max, alias)},
                {SqlField.get(() => Fator, alias)},
                {SqlField.get(() => Fator_Unidade__Ide, alias)},
                {SqlField.get(() => Indicador_Escala, alias)},
                {SqlField.get(() => CNPJ_Fabricante, alias)},
                {SqlField.get(() => Beneficio_UF, alias)},
                {SqlField.get(() => Validade_Dias, alias)},
                {SqlField.get(() => Bloqueado, alias)},
                {SqlField.get(() => Desc_ANP, alias)},
                {SqlField.get(() => pGLP, alias)},
                {SqlField.get(() => pGNn, alias)},
                {SqlField.get(() => pGNi, alias)},
                {SqlField.get(() => vPart, alias)},
                {SqlField.get(() => Peso_Liquido, alias)},
                {SqlField.get(() => Peso_Bruto, alias)},
                {SqlField.get(() => Origem_Mercadoria, alias)},
                {SqlField.get(() => Desconto_Maximo_Perc, alias)},
                {SqlField.get(() => Combinado, alias)},
                {SqlField.get(() => Combinado_Qtde_Maxima, alias)},
                {SqlField.get(() => Combinado_Classificacao__Ide, alias)},
                {SqlField.get(() => xPed, alias)},
                {SqlField.get(() => nItemPed, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => UtilizaKit, alias)},
                {SqlField.get(() => PermiteAlterarKit, alias)},
                {SqlField.get(() => MedAbc, alias)},
                {SqlField.get(() => MedNegPos, alias)},
                {SqlField.get(() => MedCodigoAnvisa, alias)},
                {SqlField.get(() => MedPrincipioAtivo, alias)},
                {SqlField.get(() => Compra_Por_Preco, alias)},
                {SqlField.get(() => ImprimeDataEmbalagem, alias)},
                {SqlField.get(() => NomeApelido, alias)},
                {SqlField.get(() => NomeNF, alias)},
                {SqlField.get(() => MedPrecoMaximoConsumidor, alias)},
                {SqlField.get(() => Desagregado, alias)},
                {SqlField.get(() => BloqueadoParaVenda, alias)},
                {SqlField.get(() => EditarFator, alias)},
                {SqlField.get(() => IdMercos, alias)},
                {SqlField.get(() => NatRecPisCofins, alias)},
                {SqlField.get(() => SincronizarIfood, alias)},
                {SqlField.get(() => SincronizaWeb, alias)},
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => IdIfood, alias)},
                {SqlField.get(() => IssCodTributacao, alias)},
                {SqlField.get(() => IssCnae, alias)},
                {SqlField.get(() => NomeServico, alias)},
                {SqlField.get(() => ConfirmarPeso, alias)},
                {SqlField.get(() => CodigoServico, alias)},
                {SqlField.get(() => PermiteAlterarImposto, alias)},
                {SqlField.get(() => InformacaoNutricional__Ide, alias)},
                {SqlField.get(() => Comprimento, alias)},
                {SqlField.get(() => Largura, alias)},
                {SqlField.get(() => Altura, alias)},
                {SqlField.get(() => PreCadastro, alias)},
                {SqlField.get(() => AnexoSimplesNacional, alias)},
                {SqlField.get(() => UnidadeTributavel__Ide, alias)},
                {SqlField.get(() => UnidadeTributavelFator, alias)},
                {SqlField.get(() => VendaPorDimensao, alias)},
                {SqlField.get(() => ImpressaoIndividual, alias)},
                {SqlField.get(() => ExibirObsVenda, alias)},
                {SqlField.get(() => AlteradoPor__Ide, alias)},
                {SqlField.get(() => Foto__RelacionadoIde, alias)},
                {SqlField.get(() => SincronizarNuvemShop, alias)},
                {SqlField.get(() => IdNuvemShop, alias)},
                {SqlField.get(() => IdVariantNuvemShop, alias)},
                {SqlField.get(() => TipoVariacao1__Ide, alias)},
                {SqlField.get(() => TipoVariacao2__Ide, alias)},
                {SqlField.get(() => TipoVariacao3__Ide, alias)},
                {SqlField.get(() => Variavel, alias)},
                {SqlField.get(() => DesagruparKitVenda, alias)},
                {SqlField.get(() => TipoMercadoria, alias)},
                {SqlField.get(() => ProdutoFilialCodigo, alias)},
                {SqlField.get(() => MotivoIsencaoAnvisa, alias)},
                {SqlField.get(() => SaveWeb, alias)},
                {SqlField.get(() => TempoPreparo, alias)},
                {SqlField.get(() => NaoGeraCashback, alias)},
                {SqlField.get(() => PercentualBiodiesel, alias)},
                {SqlField.get(() => OrigemCombustivel, alias)},
                {SqlField.get(() => Classe__Ide, alias)},
                {SqlField.get(() => Subclasse__Ide, alias)},
                {SqlField.get(() => Grupo__Ide, alias)},
                {SqlField.get(() => Familia__Ide, alias)},
                {SqlField.get(() => ExTipi, alias)},
                {SqlField.get(() => ExigeSenha, alias)},
                {SqlField.get(() => ComissaoPercVendedor2, alias)},
                {SqlField.get(() => ComissaoValorVendedor2, alias)},
                {SqlField.get(() => IdTelriBex, alias)},
                {SqlField.get(() => CodigoNbs, alias)}
";
        }

        #endregion SETTINGS

        #region PROPRIEDADES

        /// <summary>
        /// Matches the CEST column in allFields. Like every field below, it is built when a
        /// ProdutoCoreDR is constructed, not on first use, so creating the record always allocates
        /// all 24 objects.
        /// </summary>
        public CestCoreDR CestDR = new CestCoreDR();

        /// <summary>
        /// Named after the Classe and Classe__Ide columns, both of which appear in the column list.
        /// </summary>
        public ClasseCoreDR ClasseDR = new ClasseCoreDR();

        /// <summary>
        /// Matches Classification_Mercadologica__Ide; Combinado_ClassificacaoDR below is a second,
        /// separate instance of the same type.
        /// </summary>
        public Classificacao_MercadologicaCoreDR Classificacao_MercadologicaDR = new Classificacao_MercadologicaCoreDR();

        /// <summary>
        /// Named after the Subclasse and Subclasse__Ide columns.
        /// </summary>
        public SubclasseCoreDR SubclasseDR = new SubclasseCoreDR();

        /// <summary>
        /// Named after the Grupo and Grupo__Ide columns.
        /// </summary>
        public GrupoCoreDR GrupoDR = new GrupoCoreDR();

        /// <summary>
        /// Named after the Marca column, which has no __Ide counterpart in the list.
        /// </summary>
        public MarcaCoreDR MarcaDR = new MarcaCoreDR();

        /// <summary>
        /// Named after the Familia and Familia__Ide columns.
        /// </summary>
        public FamiliaCoreDR FamiliaDR = new FamiliaCoreDR();

        /// <summary>
        /// Its own object of the same type as Classificacao_MercadologicaDR, matching
        /// Combinado_Classificacao__Ide, so the two fields never point at one shared instance.
        /// </summary>
        public Classificacao_MercadologicaCoreDR Combinado_ClassificacaoDR = new Classificacao_MercadologicaCoreDR();

        /// <summary>
        /// The field name is singular while its type name is plural; no column in allFields carries
        /// either name.
        /// </summary>
        public Produto_FornecedoresCoreDR Produto_FornecedorDR = new Produto_FornecedoresCoreDR();

        /// <summary>
        /// First of three distinct UnidadeMedidaCoreDR instances; this one matches
        /// Unidade_Venda__Ide.
        /// </summary>
        public UnidadeMedidaCoreDR Unidade_VendaDR = new UnidadeMedidaCoreDR();

        /// <summary>
        /// Second UnidadeMedidaCoreDR instance, matching Fator_Unidade__Ide, the unit column that
        /// sits beside Fator.
        /// </summary>
        public UnidadeMedidaCoreDR Unidade_FatorDR = new UnidadeMedidaCoreDR();

        /// <summary>
        /// Third UnidadeMedidaCoreDR instance, matching UnidadeTributavel__Ide next to
        /// UnidadeTributavelFator.
        /// </summary>
        public UnidadeMedidaCoreDR UnidadeTributavelDR = new UnidadeMedidaCoreDR();

        /// <summary>
        /// No column in allFields carries this name.
        /// </summary>
        public ProdutoGradeCoreDR ProdutoGradeDR = new ProdutoGradeCoreDR();

        /// <summary>
        /// Held apart from the Preco1 to Preco6 columns, which are read straight from this table.
        /// </summary>
        public ProdutoPrecoCoreDR ProdutoPrecoDR = new ProdutoPrecoCoreDR();

        /// <summary>
        /// Matches the ClasseImposto__Ide column.
        /// </summary>
        public ClasseImpostoCoreDR ClasseImpostoDR = new ClasseImpostoCoreDR();

        /// <summary>
        /// The field is named exactly like its type, so any change to the type name must keep that
        /// in mind.
        /// </summary>
        public ClasseImpostoOperacaoCoreDR ClasseImpostoOperacaoCoreDR = new ClasseImpostoOperacaoCoreDR();

        /// <summary>
        /// Matches the Area_Impressao__Ide column.
        /// </summary>
        public Area_ImpressaoCoreDR Area_ImpressaoDR = new Area_ImpressaoCoreDR();

        /// <summary>
        /// The field name keeps an underscore that its type name, ProdutoPromocaoCoreDR, does not
        /// have.
        /// </summary>
        public ProdutoPromocaoCoreDR Produto_PromocaoDR = new ProdutoPromocaoCoreDR();

        /// <summary>
        /// Matches the NCM column, which is stored without an __Ide suffix.
        /// </summary>
        public NcmCoreDR NcmDR = new NcmCoreDR();

        /// <summary>
        /// A FuncionarioCoreDR instance matching AlteradoPor__Ide, so the lookup behind that column
        /// goes through the funcionario record type.
        /// </summary>
        public FuncionarioCoreDR AlteradoPorDR = new FuncionarioCoreDR();

        /// <summary>
        /// Named like its type, as ClasseImpostoOperacaoCoreDR above is.
        /// </summary>
        public ClasseImpostoOperacaoUfCoreDR ClasseImpostoOperacaoUfCoreDR = new ClasseImpostoOperacaoUfCoreDR();

        /// <summary>
        /// No column in allFields carries this name.
        /// </summary>
        public ProdutoImendesCoreDR ProdutoImendesDR = new ProdutoImendesCoreDR();

        /// <summary>
        /// Matches the Foto__RelacionadoIde column.
        /// </summary>
        public FotoCoreDR FotoDR = new FotoCoreDR();

        /// <summary>
        /// Matches InformacaoNutricional__Ide; it is the last of the 24 eagerly created fields.
        /// </summary>
        public InformacaoNutricionalCoreDR InformacaoNutricionalDR = new InformacaoNutricionalCoreDR();

        #endregion PROPRIEDADES
    }
}
