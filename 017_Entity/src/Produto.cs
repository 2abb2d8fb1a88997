/*
 * Defines the product entity shared by stock, sale and invoice code. It holds stored fields,
 * nested lookup objects such as class, group, family, brand, tax class, units and CEST, and
 * read-only properties that format codes, names, prices and quantities for display and XML. The
 * constructor attaches a fresh object to almost every reference, because many Ide and Codigo
 * pass-through properties dereference them without checks. Display helpers read shared state: the
 * selected grade item and price table stored on the instance, and the logged-in branch's code
 * preference from Login.get.Filial. Add-ons are handled in place by soft delete and renumbering,
 * and product relations by a shared Relacionado_Ide.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using Util.Extensions;
using Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators;

namespace Entity
{
    /// <summary>
    /// Under DataContractSerializer only members marked [DataMember] are written. That serializer
    /// also builds the object without running the constructor, so a deserialized instance keeps
    /// null in every reference the constructor would have created.
    /// </summary>
    [Serializable()]
    [DataContract]
    public class Produto
    {

        #region Constants
        /// <summary>
        /// Placeholder returned by getCodigo_EAN__NF when neither the selected grade item nor the
        /// product has an EAN.
        /// </summary>
        public const string SEM_GETIN = "SEM GTIN";

        /// <summary>
        /// Validation messages kept as public constants so callers can raise or compare the same
        /// text.
        /// </summary>
        public const string EXCEPTION_CAMPOS_IGUAIS = "Os campos de e para devem ser diferentes.";
        public const string EXCEPTION_UNIDADE_VENDA_EMPTY = "Informe uma unidade de venda. Esse campo é obrigatório";
        public const string EXCEPTION_NCM_EMPTY = "Informe um NCM. Esse campo é obrigatório";
        public const string EXCEPTION_CLASSE_IMPOSTO_EMPTY = "Informe uma Classe de Imposto. Esse campo é obrigatório";
        #endregion

        #region Enumerators
        public enum TIPO_CODIGO_PRODUTO
        {
            // The names callers also use for these values.
            [System.ComponentModel.Description("Codigo")]
            Codigo = CODIGO,
            [System.ComponentModel.Description("CodigoAdicional")]
            Codigo_Adicional = CodigoAdicional,
            [System.ComponentModel.Description("Codigo_EAN")]
            Codigo_EAN = EAN,
            [System.ComponentModel.Description("Codigo_Fabricante1")]
            Codigo_Fabricante_1 = CODIGO_FABRICANTE1,
            [System.ComponentModel.Description("Codigo_Fabricante2")]
            Codigo_Fabricante_2 = CODIGO_FABRICANTE2,
            [System.ComponentModel.Description("Codigo")]
            CODIGO = 0,
            [System.ComponentModel.Description("Codigo_Fabricante1")]
            CODIGO_FABRICANTE1,
            [System.ComponentModel.Description("Codigo_Fabricante2")]
            CODIGO_FABRICANTE2,
            [System.ComponentModel.Description("Codigo_EAN")]
            EAN,
            [System.ComponentModel.Description("All")]
            TODOS,
            [System.ComponentModel.Description("CodigoAdicional")]
            CodigoAdicional,
            [System.ComponentModel.Description("Codigo")]
            CODIGO_PADRAO = CODIGO,
        }

        /// <summary>
        /// Each type is stored as the character code of its letter, so NORMAL is 'N', 78. The Tipo
        /// string instead holds text compared with these members' Descriptions. Several names are
        /// aliases of one value, and Enum.ToString on such a value may return any of its names, so
        /// compare by value or Description rather than by name.
        /// </summary>
        public enum TIPO
        {
            // The names callers also use for these values.
            [System.ComponentModel.Description("G")]
            G = GRADE,
            [System.ComponentModel.Description("T")]
            NONE = 'T',
            [System.ComponentModel.Description("N")]
            NORMAL = 'N',
            [System.ComponentModel.Description("G")]
            GRADE = 'G',
            [System.ComponentModel.Description("R")]
            SERVICO = 'R',
            [System.ComponentModel.Description("V")]
            Variante = 'V',
            [System.ComponentModel.Description("N")] Normal = NORMAL,
            [System.ComponentModel.Description("G")] GradeProduto = GRADE,
            [System.ComponentModel.Description("R")] Servico = SERVICO,
            [System.ComponentModel.Description("R")] Serviço = SERVICO,
            [System.ComponentModel.Description("N")] Produto = NORMAL,
            [System.ComponentModel.Description("N")] PRODUTO = NORMAL,
            [System.ComponentModel.Description("G")] Matriz = GRADE,
            [System.ComponentModel.Description("N")] Kit = NORMAL,
            // The names the sale's product search uses: products and services alike, services only.
            [System.ComponentModel.Description("T")] F_PRODUTO_SERVICO = NONE,
            [System.ComponentModel.Description("R")] OS_SERVICO = SERVICO

        }

        /// <summary>
        /// None and EAN8 both equal 0, so a stored 0 maps to both names. EAN13 is 1.
        /// </summary>
        public enum TIPO_CODIGO_EAN
        {
            [System.ComponentModel.Description("")]
            None = 0,
            [System.ComponentModel.Description("EAN 8")]
            EAN8 = 0,
            [System.ComponentModel.Description("EAN 13")]
            EAN13 = 1
        }

        /// <summary>
        /// PORC is an alias of NAO_DEFINIDO (0) and VALOR is an alias of FIXA (1); VARIAVEL is the
        /// only value with a single name.
        /// </summary>
        public enum TIPO_COMISSAO
        {
            // The names callers also use for these values.
            [System.ComponentModel.Description("")]
            PORC = NAO_DEFINIDO,
            [System.ComponentModel.Description("Fixa")]
            VALOR = FIXA,
            [System.ComponentModel.Description("")]
            NAO_DEFINIDO = 0,
            [System.ComponentModel.Description("Fixa")]
            FIXA = 1,
            [System.ComponentModel.Description("Variável")]
            VARIAVEL = 2
        }

        /// <summary>
        /// Values are explicit, 0 to 8, so reordering the members does not change what is stored;
        /// each Description carries the label for its code.
        /// </summary>
        public enum ORIGEM_MERCADORIA
        {
            [System.ComponentModel.Description("Nacional")]
            NACIONAL = 0,
            [System.ComponentModel.Description("Estrangeira - Importação direta")]
            ESTRANGEIRA_IMPORTACAO_DIRETA = 1,
            [System.ComponentModel.Description("Estrangeira - Adquirida no mercado interno")]
            ESTRANGEIRA_MERCADO_INTERNO = 2,
            [System.ComponentModel.Description("Nacional - Com conteúdo de importação > 40% e <= 70%")]
            NACIONAL_IMPORTACAO_40A70 = 3,
            [System.ComponentModel.Description("Nacional - Com produção por processo produtivo básico")]
            NACIONAL_PROCESSO_BASICO = 4,
            [System.ComponentModel.Description("Nacional - Com conteúdo de importação <= 40%")]
            NACIONAL_IMPORTACAO_ATE40 = 5,
            [System.ComponentModel.Description("Estrangeira - Importação direta e consta na lista da CAMEX e gás natural")]
            ESTRANGEIRA_IMPORTACAO_DIRETA_CAMEX_GASNATURAL = 6,
            [System.ComponentModel.Description("Estrangeira - Adquirida no mercado interno e consta na lista CAMEX e gás natural")]
            ESTRANGEIRA_MERCADO_INTERNO_CAMEX_GASNATURAL = 7,
            [System.ComponentModel.Description("Nacional - Com conteúdo de importação > 70%")]
            NACIONAL_IMPORTACAO_ACIMA70 = 8
        }

        public enum TIPO_DATA_REAJUSTE
        {
            [System.ComponentModel.Description("Não filtrar")]
            NAO_FILTRAR = 0,
            [System.ComponentModel.Description("Comprados a partir de...")]
            COMPRADOS_A_PARTIR = 1,
            [System.ComponentModel.Description("Cadastrados a partir de...")]
            CADASTRADOS_A_PARTIR = 2,
            [System.ComponentModel.Description("Sem alteração de preço desde...")]
            SEM_ALTERACAO_PRECO_DESDE = 3,
            [System.ComponentModel.Description("Com alteração de preço desde...")]
            ComAlteracaoPrecoDesde = 4,
            [System.ComponentModel.Description("Não filtrar")] None = NAO_FILTRAR,
            [System.ComponentModel.Description("Não filtrar")] TODOS = NAO_FILTRAR,
            [System.ComponentModel.Description("Não filtrar")] DATA_REAJUSTE = NAO_FILTRAR,
            [System.ComponentModel.Description("Comprados a partir de...")] VendaProduto = COMPRADOS_A_PARTIR,
            [System.ComponentModel.Description("Cadastrados a partir de...")] CadastroProduto = CADASTRADOS_A_PARTIR,
            [System.ComponentModel.Description("Sem alteração de preço desde...")] TabelaPreco = SEM_ALTERACAO_PRECO_DESDE,
            [System.ComponentModel.Description("Com alteração de preço desde...")] PrecoMedioTabelaPrecoProduto = ComAlteracaoPrecoDesde
        }

        /// <summary>
        /// Values are character codes, 'S', 'N', 'X' and a space for NONE, while the
        /// Indicador_Escala field itself is typed as string.
        /// </summary>
        public enum INDICADOR_ESCALA
        {
            RELEVANTE = 'S',
            NAO_RELEVANTE = 'N',
            SEM_INFORMACAO = 'X',
            NONE = ' '
        }

        /// <summary>
        /// NAO_APLICA is 0, the same value the constructor gives Produto_Especifico.
        /// </summary>
        public enum PRODUTO_ESPECIFICO
        {
            NAO_APLICA = 0,
            COMBUSTIVEL = 1
        }

        /// <summary>
        /// Selecionado, SINCRONIZAR and EDITAR are aliases of INCLUIR (1), and Bloqueado is an
        /// alias of FAZER_NADA (0), so these five names collapse into three stored values.
        /// </summary>
        public enum SINCRONIZAR_IFOOD
        {
            FAZER_NADA = 0,
            INCLUIR = 1,
            APAGAR = 2,
            Selecionado = INCLUIR,
            SINCRONIZAR = INCLUIR,
            EDITAR = INCLUIR,
            Bloqueado = FAZER_NADA
        }

        /// <summary>
        /// SIMPLES (0) means no sale by dimensions, and isVendaPorDimensao treats any other stored
        /// value as dimension-based. UNIDADE and LARGURA_X_ALTURA_X_PROFUNDIDADE are aliases.
        /// </summary>
        public enum VENDA_POR_DIMENSAO
        {
            [System.ComponentModel.Description("Não")]
            SIMPLES = 0,
            [System.ComponentModel.Description("Largura x altura")]
            LxA = 1,
            [System.ComponentModel.Description("Largura x altura x profundidade")]
            LxAxP = 2,
            [System.ComponentModel.Description("Não")] UNIDADE = SIMPLES,
            [System.ComponentModel.Description("Largura x altura x profundidade")] LARGURA_X_ALTURA_X_PROFUNDIDADE = LxAxP
        }
        #endregion

        #region Atributos
        /// <summary>
        /// Cache for the object parsed from the OrigemCombustivel JSON;
        /// getIndicadorOrigemCombustivelInstance fills it on first use.
        /// </summary>
        private IndicadorOrigemCombustivel indicadorOrigemCombustivel = null;
        #endregion

        #region Campos

        public Guid Ide { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Codigo and Nome are [DataMember]s, so they are among the few fields kept by a
        /// DataContractSerializer round trip.
        /// </summary>
        [DataMember]
        public string Codigo { get; set; }

        /// <summary>
        /// Sort key computed from Codigo in the constructor by stripping leading zeros and
        /// left-padding with '+' to 30 characters. It is not recomputed when Codigo is assigned
        /// later.
        /// </summary>
        public string Codigo_Ordenacao { get; set; }

        [DataMember]
        public string Nome { get; set; }

        /// <summary>
        /// Type text compared exactly with TIPO Descriptions by isGrade, isServico, isVariante and
        /// isTipoNormal. isValid_Relacionado compares it with the one-character text of
        /// TIPO.GRADE's char value.
        /// </summary>
        public string Tipo { get; set; }

        public bool Adicional { get; set; }

        public Classificacao_Mercadologica Classificacao_Mercadologica { get; set; }

        /// <summary>
        /// Reading this creates an empty Classificacao_Mercadologica when none is attached, so even
        /// a getter call changes the instance. The setter does the same before writing the Ide.
        /// </summary>
        public Guid Classificacao_Mercadologica__Ide
        {
            get
            {
                if (this.Classificacao_Mercadologica == null) this.Classificacao_Mercadologica = new Classificacao_Mercadologica();
                return this.Classificacao_Mercadologica.Ide;
            }
            set
            {
                if (this.Classificacao_Mercadologica == null) this.Classificacao_Mercadologica = new Classificacao_Mercadologica();
                this.Classificacao_Mercadologica.Ide = value;
            }
        }

        [DataMember]
        public bool Venda_Por_Preco { get; set; }

        public Classe objClasse { get; set; }

        /// <summary>
        /// Classe and Classe__Ide forward to objClasse without a null check and throw
        /// NullReferenceException when objClasse is null. That happens if it is set to null or
        /// after a constructor-less deserialization. Subclasse, Grupo, Familia and Marca below work
        /// the same way.
        /// </summary>
        public int Classe
        {
            get { return this.objClasse.Codigo; }
            set { this.objClasse.Codigo = value; }
        }

        public Guid Classe__Ide
        {
            get { return this.objClasse.Ide; }
            set { this.objClasse.Ide = value; }
        }

        public Subclasse objSubclasse { get; set; }

        public int Subclasse
        {
            get { return this.objSubclasse.Codigo; }
            set { this.objSubclasse.Codigo = value; }
        }

        public Guid Subclasse__Ide
        {
            get { return this.objSubclasse.Ide; }
            set { this.objSubclasse.Ide = value; }
        }

        public Grupo objGrupo { get; set; }

        public int Grupo
        {
            get { return this.objGrupo.Codigo; }
            set { this.objGrupo.Codigo = value; }
        }

        public Guid Grupo__Ide
        {
            get { return this.objGrupo.Ide; }
            set { this.objGrupo.Ide = value; }
        }

        public Familia objFamilia { get; set; }

        public int Familia
        {
            get { return this.objFamilia.Codigo; }
            set { this.objFamilia.Codigo = value; }
        }

        public Guid Familia__Ide
        {
            get { return this.objFamilia.Ide; }
            set { this.objFamilia.Ide = value; }
        }

        public Marca objMarca { get; set; }

        /// <summary>
        /// The brand exposes only its Guid here, unlike the int code wrappers of the other levels;
        /// Marca__Codigo reads its code.
        /// </summary>
        public Guid Marca
        {
            get { return this.objMarca.Ide; }
            set { this.objMarca.Ide = value; }
        }

        public ClasseImposto ClasseImposto { get; set; }

        /// <summary>
        /// The getter creates an empty ClasseImposto when it is missing, but the setter and
        /// ClasseImposto__Ide do not. Writing to a null ClasseImposto before any read therefore
        /// throws.
        /// </summary>
        public int Classe_Imposto
        {
            get
            {
                if (this.ClasseImposto == null) this.ClasseImposto = new ClasseImposto();
                return this.ClasseImposto.Codigo;
            }
            set { this.ClasseImposto.Codigo = value; }
        }

        public Guid ClasseImposto__Ide
        {
            get { return this.ClasseImposto.Ide; }
            set { this.ClasseImposto.Ide = value; }
        }

        public Area_Impressao Area_Impressao { get; set; }

        /// <summary>
        /// Only the Ide is a [DataMember]. DataContractSerializer skips the constructor, so
        /// Area_Impressao is null when this setter runs during deserialization, and the null check
        /// creates it to receive the value.
        /// </summary>
        [DataMember]
        public Guid Area_Impressao__Ide
        {
            get
            {
                if (this.Area_Impressao == null) this.Area_Impressao = new Area_Impressao();
                return this.Area_Impressao.Ide;
            }
            set
            {
                if (this.Area_Impressao == null) this.Area_Impressao = new Area_Impressao();
                this.Area_Impressao.Ide = value;
            }
        }

        public string NCM { get; set; }

        public bool Controlar_Estoque { get; set; }

        [DataMember]
        public bool Fracionado { get; set; }

        public bool Inativo { get; set; }

        public bool Complemento { get; set; }

        public string Obs { get; set; }

        public string Codigo_Fabricante1 { get; set; }

        public string Codigo_Fabricante2 { get; set; }

        public decimal Custo1 { get; set; }

        public DateTime Data_Cadastro { get; set; }

        public DateTime Ultima_Alteracao { get; set; }

        public bool Comissao_Sobrepoe { get; set; }

        public decimal Comissao_Perc { get; set; }

        public decimal Comissao_Valor { get; set; }

        public bool Exportar_Balanca { get; set; }

        public int Departamento { get; set; }

        public decimal Margem { get; set; }

        public string Localizacao { get; set; }

        public Cest CESTobj { get; set; }

        /// <summary>
        /// Pass-through to CESTobj.Ide with lazy creation on both get and set. CEST__Codigo and
        /// CEST__Nome read CESTobj directly without that guard.
        /// </summary>
        public Guid CEST
        {
            get
            {
                if (CESTobj == null) CESTobj = new Cest();
                return CESTobj.Ide;
            }
            set
            {
                if (CESTobj == null) CESTobj = new Cest();
                CESTobj.Ide = value;
            }
        }

        public bool Insumo { get; set; }

        public bool Fabricado { get; set; }

        public int Produto_Especifico { get; set; }

        public string CProdANP { get; set; }

        public string UFCons { get; set; }

        public string Codigo_EAN { get; set; }

        /// <summary>
        /// These three keys are built like Codigo_Ordenacao and likewise computed only in the
        /// constructor; getCodigo_PadraoFilialOrdenado reads them.
        /// </summary>
        public string Codigo_Fabricante1_Ordenacao { get; set; }

        public string Codigo_Fabricante2_Ordenacao { get; set; }

        public string Codigo_EAN_Ordenacao { get; set; }

        public UnidadeMedida Unidade { get; set; }

        /// <summary>
        /// The getter creates the unit when missing, but the setter does not; the constructor
        /// assigns Unidade before writing this so the setter finds an object.
        /// </summary>
        public Guid Unidade_Venda__Ide
        {
            get
            {
                if (Unidade == null) Unidade = new UnidadeMedida();
                return Unidade.Ide;
            }
            set { Unidade.Ide = value; }
        }

        public int Tipo_Comissao { get; set; }

        public bool Utiliza_Mais_De_2_Casas_Decimais { get; set; }

        /// <summary>
        /// Qtde_Decimal sets the decimal places used by the quantity mask, getStrEstoqueComposicao
        /// and getQtdeFator. Preco_Decimal sets those of getMaskValor. The constructor starts them
        /// at 0 and 2.
        /// </summary>
        [DataMember]
        public int Qtde_Decimal { get; set; }

        [DataMember]
        public int Preco_Decimal { get; set; }

        [DataMember]
        public bool Produto_Couvert { get; set; }

        public Guid Relacionado_Ide { get; set; }

        public int Tipo_Promocao { get; set; }

        public int Adicional_Max { get; set; }

        /// <summary>
        /// Multiplier between the sale unit and Fator_Unidade, used by getQtdeConvertidaViaFator
        /// and getQtdeFator. While it is 0, the default, the unit getters fall back to Unidade.
        /// </summary>
        public decimal Fator { get; set; }

        public Guid Fator_Unidade__Ide
        {
            get
            {
                if (Fator_Unidade == null) Fator_Unidade = new UnidadeMedida();
                return Fator_Unidade.Ide;
            }
            set
            {
                if (Fator_Unidade == null) Fator_Unidade = new UnidadeMedida();
                Fator_Unidade.Ide = value;
            }
        }

        public UnidadeMedida Fator_Unidade { get; set; }

        public string Indicador_Escala { get; set; }

        public string CNPJ_Fabricante { get; set; }

        public string Beneficio_UF { get; set; }

        public int Validade_Dias { get; set; }

        public bool Bloqueado { get; set; }

        public string Desc_ANP { get; set; }

        public decimal pGLP { get; set; }

        public decimal pGNn { get; set; }

        public decimal pGNi { get; set; }

        public decimal vPart { get; set; }

        public decimal Peso_Liquido { get; set; }

        public decimal Peso_Bruto { get; set; }

        public int Origem_Mercadoria { get; set; }

        public decimal Desconto_Maximo_Perc { get; set; }

        [DataMember]
        public bool Combinado { get; set; }

        [DataMember]
        public int Combinado_Qtde_Maxima { get; set; }

        /// <summary>
        /// Not created by the constructor, so it stays null until Combinado_Classificacao__Ide is
        /// read or written; that wrapper, a [DataMember], creates it on demand.
        /// </summary>
        public Classificacao_Mercadologica Combinado_Classificacao { get; set; }

        [DataMember]
        public Guid Combinado_Classificacao__Ide
        {
            get
            {
                if (Combinado_Classificacao == null) Combinado_Classificacao = new Classificacao_Mercadologica();
                return Combinado_Classificacao.Ide;
            }
            set
            {
                if (Combinado_Classificacao == null) Combinado_Classificacao = new Classificacao_Mercadologica();
                Combinado_Classificacao.Ide = value;
            }
        }

        public int Status { get; set; }

        public string xPed { get; set; }

        public string nItemPed { get; set; }

        public bool UtilizaKit { get; set; }

        public bool PermiteAlterarKit { get; set; }

        public string MedAbc { get; set; }

        public string MedNegPos { get; set; }

        public string MedCodigoAnvisa { get; set; }

        public string MedPrincipioAtivo { get; set; }

        public decimal MedPrecoMaximoConsumidor { get; set; }

        public bool Compra_Por_Preco { get; set; }

        public bool ImprimeDataEmbalagem { get; set; }

        public string NomeApelido { get; set; }

        public string NomeNF { get; set; }

        public bool Desagregado { get; set; }

        public bool BloqueadoParaVenda { get; set; }

        public bool EditarFator { get; set; }

        public int IdMercos { get; set; }

        public string NatRecPisCofins { get; set; }

        public int SincronizarIfood { get; set; }

        public bool SincronizaWeb { get; set; }

        public Guid IdIfood { get; set; }

        public string IssCodTributacao { get; set; }

        public string IssCnae { get; set; }

        public string NomeServico { get; set; }

        public bool ConfirmarPeso { get; set; }

        public string CodigoServico { get; set; }

        public bool PermiteAlterarImposto { get; set; }

        public decimal Comprimento { get; set; }

        public decimal Largura { get; set; }

        public decimal Altura { get; set; }

        public bool PreCadastro { get; set; }

        public int AnexoSimplesNacional { get; set; }

        /// <summary>
        /// No null guard: reading or writing this needs UnidadeTributavel attached, which the
        /// constructor provides.
        /// </summary>
        public Guid UnidadeTributavel__Ide
        {
            get { return UnidadeTributavel.Ide; }
            set { UnidadeTributavel.Ide = value; }
        }

        public UnidadeMedida UnidadeTributavel { get; set; }

        public decimal UnidadeTributavelFator { get; set; }

        public bool ImpressaoIndividual { get; set; }

        public int VendaPorDimensao { get; set; }

        public bool ExibirObsVenda { get; set; }

        public Funcionario AlteradoPor { get; set; }

        /// <summary>
        /// No null guard; relies on the Funcionario the constructor creates.
        /// </summary>
        public Guid AlteradoPor__Ide
        {
            get { return AlteradoPor.Ide; }
            set { AlteradoPor.Ide = value; }
        }

        public Guid Foto__RelacionadoIde { get; set; }

        public List<Foto> Fotos { get; set; }

        public bool SincronizarNuvemShop { get; set; }

        public long IdNuvemShop { get; set; }

        public long IdVariantNuvemShop { get; set; }

        public ProdutoImendes ProdutoImendes { get; set; }

        public int TempoPreparo { get; set; }

        /// <summary>
        /// The three TipoVariacao Ide wrappers forward to objects the constructor creates, and they
        /// throw NullReferenceException if one of those is set to null.
        /// </summary>
        public Guid TipoVariacao1__Ide
        {
            get { return TipoVariacao1.Ide; }
            set { TipoVariacao1.Ide = value; }
        }

        public Guid TipoVariacao2__Ide
        {
            get { return TipoVariacao2.Ide; }
            set { TipoVariacao2.Ide = value; }
        }

        public Guid TipoVariacao3__Ide
        {
            get { return TipoVariacao3.Ide; }
            set { TipoVariacao3.Ide = value; }
        }

        public bool Variavel { get; set; }

        public TipoVariacao TipoVariacao1 { get; set; }

        public TipoVariacao TipoVariacao2 { get; set; }

        public TipoVariacao TipoVariacao3 { get; set; }

        public bool DesagruparKitVenda { get; set; }

        public int TipoMercadoria { get; set; }

        /// <summary>
        /// Comma-separated integers parsed and rebuilt by ProdutoForSyncIntVirgula; the constructor
        /// seeds it with the text "0".
        /// </summary>
        public string ProdutoFilialCodigo { get; set; }

        public string MotivoIsencaoAnvisa { get; set; }

        public bool SaveWeb { get; set; }

        public bool NaoGeraCashback { get; set; }

        public decimal PercentualBiodiesel { get; set; }

        public string OrigemCombustivel { get; set; }

        public string ExTipi { get; set; }

        public bool ExigeSenha { get; set; }

        public decimal ComissaoPercVendedor2 { get; set; }

        public decimal ComissaoValorVendedor2 { get; set; }

        public string IdTelriBex { get; set; }

        /// <summary>
        /// Left null by the constructor, unlike the other lists, so readers must check it before
        /// use.
        /// </summary>
        public List<Models.View.EstoqueAtualViewModels.EstoqueProdutoSearchViewModel> ListEstoqueProdutoSearch { get; set; }

        public string CodigoNbs { get; set; }

        #endregion

        #region Constructors
        /// <summary>
        /// Builds a product in which every referenced object exists, so the pass-through properties
        /// work at once. Order matters: each nested object is assigned before any wrapper that
        /// writes into it, such as objClasse before Classe, Unidade before Unidade_Venda__Ide and
        /// objMarca before Marca. Otherwise the setters without a null guard would throw.
        /// </summary>
        public Produto()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;
            this.Codigo = string.Empty;
            // Computed from the empty Codigo just assigned, this yields 30 '+' characters. A code
            // "00123" would give 27 '+' then "123". Under an ordinal comparison '+' sorts below
            // digits, so a padded "9" sorts before a padded "10".
            this.Codigo_Ordenacao = Codigo.TrimStart('0').PadLeft(30, '+');
            this.Nome = string.Empty;
            // Tipo starts as the Description text of TIPO.NORMAL, which isTipoNormal tests for.
            this.Tipo = Util.Extensions.EnumExtension.toStringDescription(TIPO.NORMAL);
            this.objClasse = new Classe();
            this.objSubclasse = new Subclasse();
            this.objGrupo = new Grupo();
            this.objFamilia = new Familia();
            this.ClasseImposto = new ClasseImposto();
            this.Classificacao_Mercadologica = new Classificacao_Mercadologica();
            this.NCM = string.Empty;
            this.Controlar_Estoque = true;
            this.Fracionado = false;
            this.Inativo = false;
            this.Complemento = false;
            this.Obs = string.Empty;
            this.Codigo_Fabricante1 = string.Empty;
            this.Codigo_Fabricante2 = string.Empty;
            this.Custo1 = 0;
            this.Preco1 = 0.00M;
            this.Preco2 = 0.00M;
            this.Preco3 = 0.00M;
            this.Preco4 = 0.00M;
            this.Preco5 = 0.00M;
            this.Preco6 = 0.00M;
            this.Preco1_Promocao = 0.00M;
            this.Qtde1_Promocao = 0;
            this.Preco2_Promocao = 0.00M;
            this.Qtde2_Promocao = 0;
            this.Preco3_Promocao = 0.00M;
            this.Qtde3_Promocao = 0;
            this.Preco4_Promocao = 0.00M;
            this.Qtde4_Promocao = 0;
            this.Preco5_Promocao = 0.00M;
            this.Qtde5_Promocao = 0;
            this.Preco6_Promocao = 0.00M;
            this.Qtde6_Promocao = 0;
            this.Data_Cadastro = Util.Tool.getDefaultDateTime();
            this.Ultima_Alteracao = Util.Tool.getDefaultDateTime();
            this.Comissao_Sobrepoe = false;
            this.Comissao_Perc = 0.00M;
            this.Comissao_Valor = 0.00M;
            this.Precos = new List<ProdutoPreco>();
            this.Comissoes = new List<Produto_Comissao>();
            this.Exportar_Balanca = false;
            this.Departamento = 0;
            this.Margem = 0.00M;
            this.Localizacao = string.Empty;
            this.CESTobj = new Cest();
            this.Insumo = false;
            this.Fabricado = false;
            this.Venda_Por_Preco = false;

            // These setters write into objClasse, objSubclasse, objFamilia and objGrupo, which
            // must already exist; they were created a few lines above.
            this.Classe = 0;
            this.Subclasse = 0;
            this.Familia = 0;
            this.Grupo = 0;

            // Goes through the lazy wrapper, which finds the object created above and stores
            // Guid.Empty. CEST, set next through new Guid(), receives the same empty value.
            this.Classificacao_Mercadologica__Ide = System.Guid.Empty;
            this.CEST = new Guid();
            this.objMarca = new Marca();
            this.Codigo_EAN = string.Empty;
            // Computed from the empty codes assigned above, so each key starts as 30 '+'
            // characters. getCodigo_PadraoFilialOrdenado reads such a key as no code and falls
            // back to Codigo_Ordenacao.
            this.Codigo_Fabricante1_Ordenacao = Codigo_Fabricante1.TrimStart('0').PadLeft(30, '+');
            this.Codigo_Fabricante2_Ordenacao = Codigo_Fabricante2.TrimStart('0').PadLeft(30, '+');
            this.Codigo_EAN_Ordenacao = Codigo_EAN.TrimStart('0').PadLeft(30, '+');
            this.CProdANP = string.Empty;
            this.UFCons = string.Empty;
            this.Produto_Especifico = 0;
            this.SelectedGrade = new ProdutoGrade();
            this.SelectedTabela_Preco = new TabelaPreco();
            this.ProdutoComposicao = new HashSet<ProdutoComposicao>();
            this.Unidade = new UnidadeMedida();
            // Unidade was assigned on the previous line; this setter has no null check and would
            // throw otherwise.
            this.Unidade_Venda__Ide = Guid.Empty;
            this.Tipo_Comissao = 0;
            this.Comissoes = new List<Produto_Comissao>();
            this.Utiliza_Mais_De_2_Casas_Decimais = false;
            this.Qtde_Decimal = 0;
            // Prices default to two decimals, giving getMaskValor "n2"; quantities default to
            // none.
            this.Preco_Decimal = 2;
            this.Fornecedores = new List<Produto_Fornecedores>();
            this.Area_Impressao = new Area_Impressao();
            this.Area_Impressao__Ide = Guid.Empty;
            this.Relacionado_Ide = Guid.Empty;
            this.Relacionados = new List<Produto>();
            this.Produto_Couvert = false;
            this.Adicionais = new List<Adicional>();
            this.Tipo_Promocao = 0;
            this.Promocao = new List<ProdutoPromocao>();
            this.Adicional_Max = 0;
            this.Fator = 0.00M;
            this.Fator_Unidade = new UnidadeMedida();
            this.Fator_Unidade__Ide = Guid.Empty;
            this.Indicador_Escala = string.Empty;
            this.CNPJ_Fabricante = string.Empty;
            this.Beneficio_UF = string.Empty;
            this.Validade_Dias = 0;
            this.Bloqueado = false;
            this.Desc_ANP = string.Empty;
            this.pGLP = 0.00M;
            this.pGNn = 0.00M;
            this.pGNi = 0.00M;
            this.vPart = 0.00M;
            this.Peso_Liquido = 0.00M;
            this.Peso_Bruto = 0.00M;
            this.Origem_Mercadoria = 0;
            this.Desconto_Maximo_Perc = 0.00M;
            this.CEST_XML = string.Empty;
            this.Unidade_XML = string.Empty;
            this.xPed = string.Empty;
            this.nItemPed = string.Empty;
            this.QtdeColetada = 0;
            // Status starts as the int value of Registro.Status.Ativo, converted through
            // EnumExtension.toInt.
            this.Status = Util.Extensions.EnumExtension.toInt(Util.Enumerators.Registro.Status.Ativo);
            this.UtilizaKit = false;
            this.PermiteAlterarKit = false;
            this.MedAbc = string.Empty;
            this.MedNegPos = string.Empty;
            this.MedCodigoAnvisa = string.Empty;
            this.MedPrincipioAtivo = string.Empty;
            this.MedPrecoMaximoConsumidor = 0.00M;
            this.ImprimeDataEmbalagem = false;
            this.NomeApelido = string.Empty;
            this.NomeNF = string.Empty;
            this.Desagregado = false;
            this.BloqueadoParaVenda = false;
            this.EditarFator = false;
            this.IdMercos = 0;
            this.NatRecPisCofins = string.Empty;
            // Each price slot gets its own ProdutoPreco; PrecosParaRemarcar dereferences every
            // slot.
            this.Custo = new ProdutoPreco();
            this.Produto_Preco1 = new ProdutoPreco();
            this.Produto_Preco2 = new ProdutoPreco();
            this.Produto_Preco3 = new ProdutoPreco();
            this.Produto_Preco4 = new ProdutoPreco();
            this.Produto_Preco5 = new ProdutoPreco();
            this.Produto_Preco6 = new ProdutoPreco();
            this.SincronizarIfood = 0;
            this.SincronizaWeb = false;
            this.SelectedGrades = new List<ProdutoGrade>();
            this.IdIfood = System.Guid.Empty;

            //Adicional para NFSe
            this.IssCodTributacao = string.Empty;
            this.IssCnae = string.Empty;
            this.NomeServico = string.Empty;
            this.ConfirmarPeso = false;
            this.CodigoServico = string.Empty;
            // The lists behind the OnlyAtivo properties are filtered with LINQ, which throws on
            // null, so each is created here.
            this.CodigoAdicional = new List<ProdutoCodigoAdicional>();
            this.ProdutoValidade = new List<ProdutoValidade>();
            this.ConfirmarPeso = false;
            this.PermiteAlterarImposto = false;
            this.InformacaoNutricional = new InformacaoNutricional();
            // Chained assignment sets Altura, Largura and Comprimento to 0.
            this.Altura = this.Largura = this.Comprimento = 0;
            this.PreCadastro = false;
            this.AnexoSimplesNacional = 0;
            this.UnidadeTributavel = new UnidadeMedida();
            this.UnidadeTributavelFator = 0;
            this.ImpressaoIndividual = false;
            // Stored as the int of VENDA_POR_DIMENSAO.SIMPLES, so isVendaPorDimensao starts false.
            this.VendaPorDimensao = Util.Extensions.EnumExtension.toInt(VENDA_POR_DIMENSAO.SIMPLES);
            this.NomeAlterarTag = this.NomeAlterar = string.Empty;
            this.ExibirObsVenda = false;
            this.AlteradoPor = new Funcionario();
            this.Foto__RelacionadoIde = Guid.Empty;
            this.Fotos = new List<Foto>();
            this.SincronizarNuvemShop = false;
            // TempoPreparo is int and the two NuvemShop ids are long; the chained 0 converts
            // implicitly to each.
            this.IdNuvemShop = this.IdVariantNuvemShop = this.TempoPreparo = 0;
            this.ProdutoImendes = new ProdutoImendes();
            this.Variavel = false;
            this.TipoVariacao1 = new TipoVariacao();
            this.TipoVariacao2 = new TipoVariacao();
            this.TipoVariacao3 = new TipoVariacao();
            this.DesagruparKitVenda = false;
            this.TipoMercadoria = Util.Extensions.EnumExtension.toInt(TipoMercadoriaProduto.MercadoriaRevenda);
            // ProdutoForSyncIntVirgula reads this text as a single entry parsed from "0".
            this.ProdutoFilialCodigo = (0).ToString();
            this.MotivoIsencaoAnvisa = string.Empty;
            this.SaveWeb = this.NaoGeraCashback = false;
            this.PercentualBiodiesel = 0;
            this.ExTipi = this.OrigemCombustivel = string.Empty;
            // The chained Ide writes rely on objClasse, objSubclasse, objGrupo and objFamilia
            // created above; Marca relies on objMarca.
            this.Classe__Ide = this.Subclasse__Ide = this.Grupo__Ide = this.Familia__Ide = Guid.Empty;
            this.Marca = System.Guid.Empty;
            this.ExigeSenha = false;
            this.ComissaoValorVendedor2 = this.ComissaoPercVendedor2 = 0.00M;
            this.IdTelriBex = String.Empty;
            this.ListEstoqueProdutoSearch = null;
            this.CodigoNbs = String.Empty;
        }
        #endregion

        #region Properties

        /// <summary>
        /// The main photo is the first one flagged Principal. With none flagged, the getter returns
        /// a fresh Foto that is not added to Fotos, so the result is never null but edits to it are
        /// not kept. The setter clears the flag on every photo, then flags value and appends it
        /// unless Fotos already contains it. Assigning null leaves no photo flagged.
        /// </summary>
        public Foto FotoPrincipal
        {
            get
            {
                return Fotos.FirstOrDefault(i => i.Principal == true) ?? new Foto();

            }
            set
            {
                foreach (Foto item in Fotos) item.Principal = false;

                if (value != null)
                {
                    value.Principal = true;

                    if (!Fotos.Contains(value))
                        Fotos.Add(value);
                }
            }
        }

        public List<ProdutoCodigoAdicional> CodigoAdicional { get; set; }

        /// <summary>
        /// Excludes soft-deleted codes by Status and builds a new list on each read, so adding to
        /// the result does not reach CodigoAdicional.
        /// </summary>
        public List<ProdutoCodigoAdicional> CodigoAdicionalOnlyAtivo
        {
            get
            {
                return CodigoAdicional.Where(i => i.Status.isNotApagado()).ToList();
            }
        }

        /// <summary>
        /// Same status filter for photos, as a method rather than a property.
        /// </summary>
        public List<Foto> FotosOnlyAtivo()
        {
            return Fotos.Where(i => i.Status.isNotApagado()).ToList();
        }

        public List<ProdutoGrade> SelectedGrades { get; set; }

        public List<ProdutoValidade> ProdutoValidade { get; set; }

        public List<ProdutoValidade> ProdutoValidadeOnlyAtivo
        {
            get
            {
                return ProdutoValidade.Where(i => i.Status.isNotApagado()).ToList();
            }
        }

        public InformacaoNutricional InformacaoNutricional { get; set; }

        public Guid InformacaoNutricional__Ide
        {
            get { return this.InformacaoNutricional.Ide; }
            set { this.InformacaoNutricional.Ide = value; }
        }

        /// <summary>
        /// Inputs to getStrEstoqueComposicao: the composition stock figure and whether stock comes
        /// from a production order.
        /// </summary>
        public decimal EstoqueAtualComposicao { get; set; }

        public bool EstoqueAtualOrdemProducao { get; set; }

        /// <summary>
        /// For a manufactured product whose stock is not from a production order, the composition
        /// stock is truncated down to Qtde_Decimal places, not rounded. For example, 2.3456 with
        /// Qtde_Decimal 2 becomes 234.56, floored to 234, divided back to 2.34. Negative values
        /// floor away from zero: -1.005 becomes -1.01. The mask comes from getMaskQtde, so a
        /// product that is not Fracionado still prints no decimals. Other products show
        /// getStrEstoque.
        /// </summary>
        public string getStrEstoqueComposicao
        {
            get
            {
                if (Fabricado && !EstoqueAtualOrdemProducao)
                    return (Math.Floor(EstoqueAtualComposicao * Convert.ToDecimal(Math.Pow(10, Qtde_Decimal))) / Convert.ToDecimal(Math.Pow(10, Qtde_Decimal))).ToString(this.getMaskQtde);
                else
                    return this.getStrEstoque;
            }
        }

        public string CEST_XML { get; set; }

        public string Unidade_XML { get; set; }

        public decimal QtdeColetada { get; set; }

        public List<ProdutoPreco> Precos { get; set; }

        /// <summary>
        /// Skips prices whose Status equals the int of Registro.Status.Apagado. [JsonIgnore] keeps
        /// this derived list out of Json.NET output.
        /// </summary>
        [JsonIgnore]
        public List<ProdutoPreco> PrecosOnlyAtivo
        {
            get
            {
                return Precos.Where(i => !i.Status.Equals(Util.Extensions.EnumExtension.toInt(Util.Enumerators.Registro.Status.Apagado))).ToList<ProdutoPreco>();
            }
        }

        public List<Produto_Comissao> Comissoes { get; set; }

        public ProdutoComposicao ProdutosComposicao { get; set; }

        /// <summary>
        /// When this is a grade product and the selected item has a non-empty Ide, the code, name
        /// and sort-key helpers use the item's values instead of the product's.
        /// </summary>
        public ProdutoGrade SelectedGrade { get; set; }

        /// <summary>
        /// Price table used by the parameterless getPrecoTabela; an empty Ide there gives a price
        /// of 0.
        /// </summary>
        public TabelaPreco SelectedTabela_Preco { get; set; }

        /// <summary>
        /// Campo setado apenas durante um movimentoTemp de composição
        /// </summary>
        public decimal SelectedPreco { get; set; }

        #region Relacionados

        public List<ProdutoPromocao> Promocao { get; set; }

        public List<Produto> Relacionados { get; set; }

        public List<Adicional> Adicionais { get; set; }

        public string NomeAlterar { get; set; }

        public string NomeAlterarTag { get; set; }

        public string CodigoEnvioImendes { get; set; }

        public decimal EstoqueAtualBlocoK { get; set; }

        public List<Produto_Fornecedores> Fornecedores { get; set; }

        public virtual HashSet<ProdutoComposicao> ProdutoComposicao { get; set; }

        #endregion

        #region Extension

        /// <summary>
        /// These checks compare Tipo case-sensitively with the Description of a TIPO member, and a
        /// null Tipo throws.
        /// </summary>
        public bool isGrade()
        {
            return this.Tipo.Equals(Util.Extensions.EnumExtension.toStringDescription(TIPO.GRADE));
        }

        public bool isNotGrade()
        {
            return !isGrade();
        }

        public bool isServico()
        {
            return this.Tipo.Equals(Util.Extensions.EnumExtension.toStringDescription(TIPO.SERVICO));
        }

        public bool isNotServico()
        {
            return !isServico();
        }

        public bool isVendaPorDimensao()
        {
            return VendaPorDimensao != Util.Extensions.EnumExtension.toInt(VENDA_POR_DIMENSAO.SIMPLES);
        }

        public bool isVariante()
        {
            return this.Tipo.Equals(Util.Extensions.EnumExtension.toStringDescription(TIPO.Variante));
        }

        public bool isNotVariante()
        {
            return !isVariante();
        }
        #endregion

        public int Sequencia__Etiqueta { get; set; }
        /// <summary>
        /// Estoque_Atual backs getStrEstoque, estaAbaixoDoMinimo and estaAbaixoDoIdeal.
        /// </summary>
        public decimal Estoque_Atual { get; set; } //Atributo inexistente no Banco de Dados

        /// <summary>
        /// Formats Estoque_Atual with getMaskQtde; the private setter discards whatever is
        /// assigned.
        /// </summary>
        public string getStrEstoque
        {
            get { return this.Estoque_Atual.ToString(this.getMaskQtde); }
            private set { }
        }

        public decimal EstoqueTotal { get; set; }

        public string EstoqueAtual__LocalizacaoFilial { get; set; }

        public string getStrEstoqueTotal
        {
            get { return EstoqueTotal.ToString(getMaskQtde); }
        }

        /// <summary>
        /// Each getPrecoN returns "R$ " plus the price formatted with getMaskValor when the price
        /// is positive, and empty text for zero or negative. The "n" format uses the current
        /// culture's group and decimal separators.
        /// </summary>
        public decimal Preco1 { get; set; }

        public string getPreco1
        {
            get { return Preco1 > 0 ? "R$ " + Preco1.ToString(this.getMaskValor) : string.Empty; }
        }

        public decimal Preco2 { get; set; }

        public string getPreco2
        {
            get { return Preco2 > 0 ? "R$ " + Preco2.ToString(this.getMaskValor) : string.Empty; }
        }

        public decimal Preco3 { get; set; }

        public string getPreco3
        {
            get { return Preco3 > 0 ? "R$ " + Preco3.ToString(this.getMaskValor) : string.Empty; }
        }

        public decimal Preco4 { get; set; }

        public string getPreco4
        {
            get { return Preco4 > 0 ? "R$ " + Preco4.ToString(this.getMaskValor) : string.Empty; }
        }

        public decimal Preco5 { get; set; }

        public string getPreco5
        {
            get { return Preco5 > 0 ? "R$ " + Preco5.ToString(this.getMaskValor) : string.Empty; }
        }

        public decimal Preco6 { get; set; }

        public string getPreco6
        {
            get { return Preco6 > 0 ? "R$ " + Preco6.ToString(this.getMaskValor) : string.Empty; }
        }

        public decimal Preco1_Promocao { get; set; }

        public string getPreco1_Promocao
        {
            get { return Preco1_Promocao > 0 ? "R$ " + Preco1_Promocao.ToString(this.getMaskValor) : string.Empty; }
        }

        /// <summary>
        /// The getQtdeN_Promocao texts follow the same positive-only rule but use the quantity mask
        /// and no currency prefix.
        /// </summary>
        public decimal Qtde1_Promocao { get; set; }

        public string getQtde1_Promocao
        {
            get { return Qtde1_Promocao > 0 ? Qtde1_Promocao.ToString(this.getMaskQtde) : string.Empty; }
        }

        public decimal Preco2_Promocao { get; set; }

        public string getPreco2_Promocao
        {
            get { return Preco2_Promocao > 0 ? "R$ " + Preco2_Promocao.ToString(this.getMaskValor) : string.Empty; }
        }

        public decimal Qtde2_Promocao { get; set; }

        public string getQtde2_Promocao
        {
            get { return Qtde2_Promocao > 0 ? Qtde2_Promocao.ToString(this.getMaskQtde) : string.Empty; }
        }

        public decimal Preco3_Promocao { get; set; }

        public string getPreco3_Promocao
        {
            get { return Preco3_Promocao > 0 ? "R$ " + Preco3_Promocao.ToString(this.getMaskValor) : string.Empty; }
        }

        public decimal Qtde3_Promocao { get; set; }
        public string getQtde3_Promocao
        {
            get { return Qtde3_Promocao > 0 ? Qtde3_Promocao.ToString(this.getMaskQtde) : string.Empty; }
        }

        public decimal Preco4_Promocao { get; set; }

        public string getPreco4_Promocao
        {
            get { return Preco4_Promocao > 0 ? "R$ " + Preco4_Promocao.ToString(this.getMaskValor) : string.Empty; }
        }

        public decimal Qtde4_Promocao { get; set; }

        public string getQtde4_Promocao
        {
            get { return Qtde4_Promocao > 0 ? Qtde4_Promocao.ToString(this.getMaskQtde) : string.Empty; }
        }

        public decimal Preco5_Promocao { get; set; }

        public string getPreco5_Promocao
        {
            get { return Preco5_Promocao > 0 ? "R$ " + Preco5_Promocao.ToString(this.getMaskValor) : string.Empty; }
        }

        public decimal Qtde5_Promocao { get; set; }

        public string getQtde5_Promocao
        {
            get { return Qtde5_Promocao > 0 ? Qtde5_Promocao.ToString(this.getMaskQtde) : string.Empty; }
        }

        public decimal Preco6_Promocao { get; set; }

        public string getPreco6_Promocao
        {
            get { return Preco6_Promocao > 0 ? "R$ " + Preco6_Promocao.ToString(this.getMaskValor) : string.Empty; }
        }

        public decimal Qtde6_Promocao { get; set; }

        public string getQtde6_Promocao
        {
            get { return Qtde6_Promocao > 0 ? Qtde6_Promocao.ToString(this.getMaskQtde) : string.Empty; }
        }

        /// <summary>
        /// Label sequence number, shown only when positive.
        /// </summary>
        public string getSequencia
        {
            get { return Sequencia__Etiqueta > 0 ? Sequencia__Etiqueta.ToString() : string.Empty; }
        }

        #region Encarte
        /// <summary>
        /// Flyer prices and their start and end dates follow the same pattern: empty text unless
        /// the price passes isGreaterThanZero or the date passes isNotDefaultDate.
        /// </summary>
        public decimal Preco1Encarte { get; set; }
        public string getPreco1_Encarte
        {
            get { return Preco1Encarte.isGreaterThanZero() ? "R$ " + Preco1Encarte.ToString(this.getMaskValor) : string.Empty; }
        }
        public decimal Preco2Encarte { get; set; }
        public string getPreco2_Encarte
        {
            get { return Preco2Encarte.isGreaterThanZero() ? "R$ " + Preco2Encarte.ToString(this.getMaskValor) : string.Empty; }
        }
        public decimal Preco3Encarte { get; set; }
        public string getPreco3_Encarte
        {
            get { return Preco3Encarte.isGreaterThanZero() ? "R$ " + Preco3Encarte.ToString(this.getMaskValor) : string.Empty; }
        }
        public decimal Preco4Encarte { get; set; }
        public string getPreco4_Encarte
        {
            get { return Preco4Encarte.isGreaterThanZero() ? "R$ " + Preco4Encarte.ToString(this.getMaskValor) : string.Empty; }
        }
        public decimal Preco5Encarte { get; set; }
        public string getPreco5_Encarte
        {
            get { return Preco5Encarte.isGreaterThanZero() ? "R$ " + Preco5Encarte.ToString(this.getMaskValor) : string.Empty; }
        }
        public decimal Preco6Encarte { get; set; }
        public string getPreco6_Encarte
        {
            get { return Preco6Encarte.isGreaterThanZero() ? "R$ " + Preco6Encarte.ToString(this.getMaskValor) : string.Empty; }
        }

        public DateTime DataInicio1Encarte { get; set; }
        public string getDataInicio1_Encarte
        {
            get { return DataInicio1Encarte.isNotDefaultDate() ? DataInicio1Encarte.toStringDateTimeOrEmpty() : string.Empty; }
        }
        public DateTime DataInicio2Encarte { get; set; }
        public string getDataInicio2_Encarte
        {
            get { return DataInicio2Encarte.isNotDefaultDate() ? DataInicio2Encarte.toStringDateTimeOrEmpty() : string.Empty; }
        }
        public DateTime DataInicio3Encarte { get; set; }
        public string getDataInicio3_Encarte
        {
            get { return DataInicio3Encarte.isNotDefaultDate() ? DataInicio3Encarte.toStringDateTimeOrEmpty() : string.Empty; }
        }
        public DateTime DataInicio4Encarte { get; set; }
        public string getDataInicio4_Encarte
        {
            get { return DataInicio4Encarte.isNotDefaultDate() ? DataInicio4Encarte.toStringDateTimeOrEmpty() : string.Empty; }
        }
        public DateTime DataInicio5Encarte { get; set; }
        public string getDataInicio5_Encarte
        {
            get { return DataInicio5Encarte.isNotDefaultDate() ? DataInicio5Encarte.toStringDateTimeOrEmpty() : string.Empty; }
        }
        public DateTime DataInicio6Encarte { get; set; }
        public string getDataInicio6_Encarte
        {
            get { return DataInicio6Encarte.isNotDefaultDate() ? DataInicio6Encarte.toStringDateTimeOrEmpty() : string.Empty; }
        }
        public DateTime DataFim1Encarte  { get; set; }
        public string getDataFim1_Encarte
        {
            get { return DataFim1Encarte.isNotDefaultDate() ? DataFim1Encarte.toStringDateTimeOrEmpty() : string.Empty; }
        }
        public DateTime DataFim2Encarte  { get; set; }
        public string getDataFim2_Encarte
        {
            get { return DataFim2Encarte.isNotDefaultDate() ? DataFim2Encarte.toStringDateTimeOrEmpty() : string.Empty; }
        }
        public DateTime DataFim3Encarte  { get; set; }
        public string getDataFim3_Encarte
        {
            get { return DataFim3Encarte.isNotDefaultDate() ? DataFim3Encarte.toStringDateTimeOrEmpty() : string.Empty; }
        }
        public DateTime DataFim4Encarte  { get; set; }
        public string getDataFim4_Encarte
        {
            get { return DataFim4Encarte.isNotDefaultDate() ? DataFim4Encarte.toStringDateTimeOrEmpty() : string.Empty; }
        }
        public DateTime DataFim5Encarte  { get; set; }
        public string getDataFim5_Encarte
        {
            get { return DataFim5Encarte.isNotDefaultDate() ? DataFim5Encarte.toStringDateTimeOrEmpty() : string.Empty; }
        }
        public DateTime DataFim6Encarte  { get; set; }
        public string getDataFim6_Encarte
        {
            get { return DataFim6Encarte.isNotDefaultDate() ? DataFim6Encarte.toStringDateTimeOrEmpty() : string.Empty; }
        }

        #endregion

        /// <summary>
        /// Custo and the six Produto_PrecoN slots are created by the constructor; CustoMedio is
        /// not, and stays null until assigned.
        /// </summary>
        public ProdutoPreco Custo { get; set; }

        public ProdutoPreco CustoMedio { get; set; }

        public ProdutoPreco Produto_Preco1 { get; set; }

        public ProdutoPreco Produto_Preco2 { get; set; }

        public ProdutoPreco Produto_Preco3 { get; set; }

        public ProdutoPreco Produto_Preco4 { get; set; }

        public ProdutoPreco Produto_Preco5 { get; set; }

        public ProdutoPreco Produto_Preco6 { get; set; }

        /// <summary>
        /// Gathers the six price slots in order and keeps those linked to a price table, meaning a
        /// non-empty TabelaPreco Ide, whose price isPrecoAlterado reports as changed. Every slot
        /// and its TabelaPreco must be non-null, since the filter dereferences both.
        /// </summary>
        public List<ProdutoPreco> PrecosParaRemarcar()
        {
            List<ProdutoPreco> list = new List<ProdutoPreco>();
            list.Add(this.Produto_Preco1);
            list.Add(this.Produto_Preco2);
            list.Add(this.Produto_Preco3);
            list.Add(this.Produto_Preco4);
            list.Add(this.Produto_Preco5);
            list.Add(this.Produto_Preco6);

            return list.Where(i => i.TabelaPreco.Ide.isNotEmpty() && i.isPrecoAlterado()).ToList();
        }

        /// <summary>
        /// Returns the selected grade item's code when this is a grade product with a selected item
        /// whose Ide is non-empty, otherwise Codigo. The private setter ignores writes.
        /// </summary>
        public string getCodigo
        {
            get {

                if (isGrade() && SelectedGrade != null && SelectedGrade.Ide.isNotEmpty())
                    return SelectedGrade.Codigo;
                else

                    return Codigo;
            }
            private set { }
        }

        public string getStrCusto1
        {
            get { return Custo1.ToString(this.getMaskValor); }
        }

        /// <summary>
        /// Chooses the code to show for the logged-in branch. A selected grade item wins. Otherwise
        /// Login.get.Filial says whether manufacturer code 1, manufacturer code 2 or the EAN is
        /// preferred, falling back to Codigo when that field is empty. The checks run in that
        /// order, so the first preference reported wins. Needs Login.get.Filial to be available.
        /// </summary>
        public string getCodigo_PadraoFilial
        {
            get
            {
                if (isGrade() && SelectedGrade != null && SelectedGrade.Ide.isNotEmpty())
                    return this.getCodigo;
                else if (Login.get.Filial.isPriorizarCodigoFabricante1())
                    return Codigo_Fabricante1.isEmpty() ? Codigo : Codigo_Fabricante1;
                else if(Login.get.Filial.isPriorizarCodigoFabricante2())
                    return Codigo_Fabricante2.isEmpty() ? Codigo : Codigo_Fabricante2;
                else if (Login.get.Filial.isPriorizarCodigoEan())
                    return Codigo_EAN.isEmpty() ? Codigo : Codigo_EAN;
                else
                    return Codigo;
            }
            private set{}
        }

        /// <summary>
        /// Static version working on plain strings: it compares filial.PriorizarCodigo with the
        /// Description of each TIPO_CODIGO_PRODUTO member. It returns the preferred code, or
        /// fieldCodigo when that code is empty or no preference matches. With no filial passed it
        /// uses Login.get.Filial, and it has no grade step.
        /// </summary>
        public static string getCodigoPadraoFilial(string fieldCodigo, string fieldCodigoFabricante1, string fieldCodigoFabricante2, string fieldCodigoEan, Filial filial = null)
        {
            if (filial == null) filial = Login.get.Filial;

            if (filial.PriorizarCodigo.Equals(Util.Extensions.EnumExtension.toStringDescription(TIPO_CODIGO_PRODUTO.CODIGO_FABRICANTE1)))
                return fieldCodigoFabricante1.isEmpty() ? fieldCodigo : fieldCodigoFabricante1;
            else if (filial.PriorizarCodigo.Equals(Util.Extensions.EnumExtension.toStringDescription(TIPO_CODIGO_PRODUTO.CODIGO_FABRICANTE2)))
                return fieldCodigoFabricante2.isEmpty() ? fieldCodigo : fieldCodigoFabricante2;
            else if (filial.PriorizarCodigo.Equals(Util.Extensions.EnumExtension.toStringDescription(TIPO_CODIGO_PRODUTO.EAN)))
                return fieldCodigoEan.isEmpty() ? fieldCodigo : fieldCodigoEan;
            else
                return fieldCodigo;
        }

        /// <summary>
        /// Sort key that follows getCodigo_PadraoFilial. A selected grade item's code is stripped
        /// of leading zeros and padded to 30 with '+' on the spot. Otherwise PriorizarCodigo picks
        /// a stored key. A key ending in '+' is all padding when built from an empty or all-zero
        /// code, so Codigo_Ordenacao is used instead: an empty EAN gives 30 '+' and falls back.
        /// </summary>
        public string getCodigo_PadraoFilialOrdenado
        {
            get
            {
                if (isGrade() && SelectedGrade != null && SelectedGrade.Ide.isNotEmpty())
                    return this.getCodigo.TrimStart('0').PadLeft(30, '+');
                else
                    switch (Login.get.Filial.PriorizarCodigo)
                    {
                        // These literals equal the Description texts of CODIGO_FABRICANTE1,
                        // CODIGO_FABRICANTE2 and EAN in TIPO_CODIGO_PRODUTO.
                        case "Codigo_Fabricante1":
                            return !Codigo_Fabricante1_Ordenacao.EndsWith("+") ? Codigo_Fabricante1_Ordenacao : Codigo_Ordenacao;
                        case "Codigo_Fabricante2":
                            return !Codigo_Fabricante2_Ordenacao.EndsWith("+") ? Codigo_Fabricante2_Ordenacao : Codigo_Ordenacao;
                        case "Codigo_EAN":
                            return !Codigo_EAN_Ordenacao.EndsWith("+") ? Codigo_EAN_Ordenacao : Codigo_Ordenacao;
                        default:
                            return Codigo_Ordenacao;
                    }
            }
            private set { }
        }

        /// <summary>
        /// Exact, case-sensitive match against the displayed code (the grade item's when one is
        /// selected), the EAN and both manufacturer codes. Entries in CodigoAdicional are not
        /// consulted.
        /// </summary>
        public bool isCodigoValido(string codigoLocalizar)
        {
            return getCodigo.Equals(codigoLocalizar) || Codigo_EAN.Equals(codigoLocalizar) || Codigo_Fabricante1.Equals(codigoLocalizar) || Codigo_Fabricante2.Equals(codigoLocalizar);
        }

        /// <summary>
        /// SelectedGrade?.Codigo.isEmpty() != false is true when no grade item is set, because the
        /// null-conditional gives null and null != false, or when the item's code is empty. In that
        /// case a non-empty EAN is returned. Otherwise, or with no EAN, the branch-preferred code
        /// is returned.
        /// </summary>
        public string getCodigoForSintegra
        {
            get
            {
                return SelectedGrade?.Codigo.isEmpty() != false && Codigo_EAN.isNotEmpty() ? Codigo_EAN :
                        getCodigo_PadraoFilial;
            }
        }

        /// <summary>
        /// EAN length used as its version: 8 for an 8-character EAN, 13 for a 13-character one, 0
        /// when empty; any other length passes through.
        /// </summary>
        public int getVersaoCodigoEan
        {
            get { return Codigo_EAN.isNotEmpty() ? Codigo_EAN.Length : 0; }
        }

        /// <summary>
        /// The nickname, and below the invoice name, override Nome when non-empty. All of them go
        /// through getNomeWithGrade, which appends a selected grade item's size and color.
        /// </summary>
        public string getApelido
        {
            get { return NomeApelido.isNotEmpty() ? getNomeWithGrade(NomeApelido) : getNome; }
        }

        public string getNomeNota
        {
            get { return NomeNF.isNotEmpty() ? getNomeWithGrade(NomeNF) : getNome; }
        }

        public string getNome
        {
            get { return getNomeWithGrade(this.Nome); }
        }

        /// <summary>
        /// No null guard; relies on the TipoVariacao objects from the constructor.
        /// </summary>
        public string getNomeTipoVariacao1
        {
            get { return TipoVariacao1.Nome; }
        }

        public string getNomeTipoVariacao2
        {
            get { return TipoVariacao2.Nome; }
        }

        public string getNomeTipoVariacao3
        {
            get { return TipoVariacao3.Nome; }
        }

        /// <summary>
        /// For a grade product with a selected item, appends the item's size name and then its
        /// color name, each after a space. "Camiseta" with size "M" and color "Azul" gives
        /// "Camiseta M Azul". A null size or color is skipped; other products get nomeBase
        /// unchanged.
        /// </summary>
        private string getNomeWithGrade(string nomeBase)
        {
            if (isGrade() && SelectedGrade != null && SelectedGrade.Ide.isNotEmpty())
            {
                if (SelectedGrade.Tamanho != null)
                    nomeBase += " " + SelectedGrade.Tamanho.Nome;

                if (SelectedGrade.Cor != null)
                    nomeBase += " " + SelectedGrade.Cor.Nome;

                return nomeBase;
            }
            else
                return nomeBase;
        }

        /// <summary>
        /// A product counts as a medicine here just by having a non-empty MedCodigoAnvisa.
        /// </summary>
        public bool isValidMed()
        {
            return this.MedCodigoAnvisa.isNotEmpty();
        }

        /// <summary>
        /// Branch-preferred code, " - ", then the name with the grade suffix.
        /// </summary>
        public string getCodigoENome
        {
            get
            {
                return getCodigo_PadraoFilial + " - " + this.getNome;
            }
        }

        /// <summary>
        /// Exposed to DataContract serialization. It passes Nome, without the grade suffix, through
        /// formatMaxLenght with 26.
        /// </summary>
        [DataMember]
        public string getNomeToGourmet
        {
            get
            {
                return Nome.formatMaxLenght(26);
            }
        }

        public List<ProdutoPromocao> Promocao_OnlyActive
        {
            get
            {
                return Promocao.onlyAtivos();
            }
        }

        /// <summary>
        /// Looks in the tax class's active operations for one with the given operation Ide whose UF
        /// list holds uf, compared ignoring case and accents. When none matches it returns a new
        /// empty ClasseImpostoOperacao, so callers never get null.
        /// </summary>
        public ClasseImpostoOperacao getClasse_Imposto_Operacao(Guid operacao__Ide, string uf)
        {
            return ClasseImposto.OperacoesOnlyAtivos().Find(i => i.Operacao__Ide.Equals(operacao__Ide) && i.Ufs.Exists(j => j.Uf.equalsIgnoreCaseAccents(uf))) ?? new ClasseImpostoOperacao();
        }

        /// <summary>
        /// Skips add-ons whose Status is Apagado; its Count sets removeAdicionais' range check and
        /// getNextOrdemParaAdicional.
        /// </summary>
        public List<Adicional> AdicionaisAtivos
        {
            get
            {
                return Adicionais.Where(i => !i.Status.Equals(Util.Extensions.EnumExtension.toInt(Util.Enumerators.Registro.Status.Apagado))).ToList<Adicional>();
            }
        }

        /// <summary>
        /// Soft-deletes add-ons. An ordem above the active count is ignored. 0 marks every add-on
        /// Apagado. Any other value marks the first add-on with that Ordem, and First throws
        /// InvalidOperationException when none has it, as with a negative ordem. The list is then
        /// renumbered: active orders 1, 2, 3 with 2 removed become 1, 2.
        /// </summary>
        public void removeAdicionais(int ordem)
        {
            if (ordem > AdicionaisAtivos.Count) { return; }

            if (ordem.isZero())
            {
                foreach (Adicional item in Adicionais)
                    item.Status = Util.Extensions.EnumExtension.toInt(Util.Enumerators.Registro.Status.Apagado);
            }
            else
                Adicionais.First(i => i.Ordem.Equals(ordem)).Status = Util.Extensions.EnumExtension.toInt(Util.Enumerators.Registro.Status.Apagado);

            // Renumbering keeps Ordem dense, so the next removal by ordem and
            // getNextOrdemParaAdicional see matching numbers.
            this.recalculeOrdemAdicionais();
        }

        public string getLocalizacaoCurta
        {
            get { return this.Localizacao.formatMaxLenght(13); }
        }

        /// <summary>
        /// Fracionado products format quantities with Qtde_Decimal decimals, "n3" for 3; others use
        /// "n0" whatever Qtde_Decimal holds.
        /// </summary>
        public string getMaskQtde
        {
            get
            {
                return Fracionado ? string.Format("n{0}", Qtde_Decimal) : "n0";
            }
        }

        /// <summary>
        /// Custom mask of nine '#' integer digits. Fracionado products also get a point and
        /// Qtde_Decimal more '#' characters, so Qtde_Decimal 3 gives "#########.###".
        /// </summary>
        public string getMaskQtdeLimitCasas
        {
            get
            {
                return Fracionado ? new string('#', 9) + "." + (new string('#', Qtde_Decimal)) : new string('#', 9);
            }
        }

        public string getMaskValor
        {
            get
            {
                return "n" + this.Preco_Decimal.ToString();
            }
        }

        /// <summary>
        /// Uses the shared Movimento_Produto.CasasDecimaisValorUnit rather than this product's
        /// Preco_Decimal.
        /// </summary>
        public string getMaskValorCompra
        {
            get
            {
                return "n" + Movimento_Produto.CasasDecimaisValorUnit.ToString();
            }
        }

        /// <summary>
        /// Uses the raw Codigo, not the branch-preferred one, followed by the grade-suffixed name.
        /// </summary>
        public string Nome_XML
        {
            get { return Codigo + " - " + getNome; }
        }

        /// <summary>
        /// Returns 0 for a null table. Otherwise it takes the first non-deleted price for that
        /// table, or a new ProdutoPreco when there is none. useEncarte chooses between that price's
        /// getPreco() result and its stored Preco.
        /// </summary>
        public decimal getPrecoTabela(TabelaPreco tabela, bool useEncarte = true)
        {
            if (tabela == null) return 0.00M;

            ProdutoPreco selPreco = Precos.FirstOrDefault(i => i.TabelaPreco__Ide.Equals(tabela.Ide) && i.isNotApagado()) ?? new ProdutoPreco();

            return useEncarte ? selPreco.getPreco() : selPreco.Preco;

        }

        /// <summary>
        /// Same lookup keyed by the table Guid; no null check is needed because a Guid cannot be
        /// null.
        /// </summary>
        public decimal getPrecoTabela(Guid tabelaIde, bool useEncarte = true)
        {
            ProdutoPreco selPreco = Precos.FirstOrDefault(i => i.TabelaPreco__Ide.Equals(tabelaIde) && i.isNotApagado()) ?? new ProdutoPreco();
            return useEncarte ? selPreco.getPreco() : selPreco.Preco;

        }

        /// <summary>
        /// Replaces each Environment.NewLine sequence with a space so the note prints on one line.
        /// A lone line feed or carriage return outside that sequence is kept. The setter stores the
        /// value unchanged.
        /// </summary>
        public string getObs
        {
            get
            {
                return Obs.Replace(Environment.NewLine, " ");
            }
            set
            {
                Obs = value;
            }
        }

        /// <summary>
        /// Uses SelectedTabela_Preco; an empty table Ide gives 0 without searching.
        /// </summary>
        public decimal getPrecoTabela(bool useEncarte = true)
        {
            return SelectedTabela_Preco.Ide.isNotEmpty() ? getPrecoTabela(SelectedTabela_Preco, useEncarte) : 0.00M;
        }

        /// <summary>
        /// Builds a WPF image from the main photo's bytes, or returns null when there are none.
        /// BitmapCacheOption.OnLoad makes EndInit read the whole stream, so the MemoryStream can be
        /// disposed right after. Freeze makes the bitmap read-only and usable from other threads.
        /// Each read decodes again and evaluates FotoPrincipal several times.
        /// </summary>
        public BitmapImage getBitmap
        {
            get
            {
                if (FotoPrincipal == null || FotoPrincipal.Imagem == null || FotoPrincipal.Imagem.Length == 0) return null;

                BitmapImage bitmap = new BitmapImage();
                using (MemoryStream ms = new MemoryStream(FotoPrincipal.Imagem))
                {
                    ms.Position = 0;
                    bitmap.BeginInit();
                    bitmap.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.UriSource = null;
                    bitmap.StreamSource = ms;
                    bitmap.EndInit();
                }
                bitmap.Freeze();

                return bitmap;
            }
        }

        /// <summary>
        /// For invoices: a grade product's item EAN when non-empty, else the product's EAN, else
        /// the SEM_GETIN text. It tests only the grade item's EAN, not its Ide.
        /// </summary>
        public string getCodigo_EAN__NF
        {
            get
            {
                return isGrade() && SelectedGrade.CodigoEan.isNotEmpty() ? SelectedGrade.CodigoEan : Codigo_EAN.isEmpty() ? SEM_GETIN : Codigo_EAN;
            }
        }

        #region métodos de relacionamento entre produtos
        /// <summary>
        /// Throws ExceptionFP in this order when: either code is empty; either product is a grade,
        /// meaning Tipo equals the one-character text of TIPO.GRADE; both share a code; the chosen
        /// product already has a group; or the two are in different groups.
        /// </summary>
        private void isValid_Relacionado(Produto selProdutoRelacionado)
        {
            string grade = ((char)Produto.TIPO.GRADE).ToString();

            if (string.IsNullOrEmpty(Codigo) || string.IsNullOrEmpty(selProdutoRelacionado.Codigo))
                throw new Util.Exceptions.ExceptionFP("Informe os produtos para relacionar.");
            if (Tipo.Equals(grade) || selProdutoRelacionado.Tipo.Equals(grade))
                throw new Util.Exceptions.ExceptionFP("Não é possível relacionar produtos de Grade");
            if (Codigo.Equals(selProdutoRelacionado.Codigo))
                throw new Util.Exceptions.ExceptionFP("Não é possível relacionar um produto a si mesmo.");
            if (!selProdutoRelacionado.Relacionado_Ide.Equals(Guid.Empty))
                throw new Util.Exceptions.ExceptionFP("Produto já possui relacionamento com outros produtos, tente adicionar o relacionamento a partir dele.");
            if (!Relacionado_Ide.Equals(Guid.Empty) && !selProdutoRelacionado.Relacionado_Ide.Equals(Guid.Empty) && !Relacionado_Ide.Equals(selProdutoRelacionado.Relacionado_Ide))
                throw new Util.Exceptions.ExceptionFP("Ambos os protudos estão em diferentes grupos de relacionamento.");
        }

        /// <summary>
        /// Settles the shared group Ide in three cases. When only this product has a group, the
        /// chosen product joins it. When the chosen product has a group, this product adopts its
        /// Ide and also its Relacionados list object, so later edits through either product affect
        /// both. When neither has one, a new Guid is generated and given to both.
        /// </summary>
        private void fillRelacionado_Ide(Produto selProdutoRelacionado)
        {
            if (selProdutoRelacionado.Relacionado_Ide.Equals(Guid.Empty) && !this.Relacionado_Ide.Equals(Guid.Empty))
                selProdutoRelacionado.Relacionado_Ide = Relacionado_Ide;
            else if (!selProdutoRelacionado.Relacionado_Ide.Equals(Guid.Empty))
            {
                Relacionado_Ide = selProdutoRelacionado.Relacionado_Ide;
                Relacionados = selProdutoRelacionado.Relacionados;
            }
            else
            {
                Relacionado_Ide = Guid.NewGuid();
                selProdutoRelacionado.Relacionado_Ide = Relacionado_Ide;
            }
        }

        /// <summary>
        /// Exact negation of isExportaBalancaOuVendaPorPreco: true only when the product is neither
        /// exported to the scale nor sold by price.
        /// </summary>
        public bool isValidForAlterarValorTotal()
        {
            return !Exportar_Balanca && !Venda_Por_Preco;
        }

        /// <summary>
        /// Validation runs first, so nothing changes when it throws. Then the group Ide is settled.
        /// Finally the entry in Relacionados with the same Codigo takes that Ide, or the chosen
        /// product is appended.
        /// </summary>
        public void addOrUpdate_Relacionado(Produto selProdutoRelacoinado)
        {
            isValid_Relacionado(selProdutoRelacoinado);
            fillRelacionado_Ide(selProdutoRelacoinado);

            bool existRelacionados = Relacionados.Any(i => i.Codigo.Equals(selProdutoRelacoinado.Codigo));

            if (existRelacionados)
                Relacionados.FirstOrDefault(i => i.Codigo.Equals(selProdutoRelacoinado.Codigo)).Relacionado_Ide = selProdutoRelacoinado.Relacionado_Ide;
            else
                Relacionados.Add(selProdutoRelacoinado);
        }

        /// <summary>
        /// Clears the group Ide of the related product with that code but keeps it listed. The code
        /// must be present: FirstOrDefault returns null otherwise and the assignment throws. When
        /// no listed product keeps a group Ide, this product leaves the group too.
        /// </summary>
        public void delRelacionado(string codigo)
        {
            Relacionados.FirstOrDefault(i => i.Codigo.Equals(codigo)).Relacionado_Ide = Guid.Empty;

            if (!Relacionados.Any(i => !i.Relacionado_Ide.Equals(Guid.Empty)))
                Relacionado_Ide = Guid.Empty;
        }

        /// <summary>
        /// Drops this product from its group. With exactly one related product, that product's Ide
        /// is cleared and it stays listed. With none or several, the list is replaced by an empty
        /// one, and those products' own Relacionado_Ide values are left unchanged.
        /// </summary>
        public void clearRelacionamento()
        {
            this.Relacionado_Ide = Guid.Empty;

            if (Relacionados.Count == 1)
                Relacionados.FirstOrDefault().Relacionado_Ide = Guid.Empty;
            else
                Relacionados = new List<Produto>();
        }

        #endregion

        public bool isExportaBalancaOuVendaPorPreco()
        {
            return Exportar_Balanca || Venda_Por_Preco;
        }

        /// <summary>
        /// Combined or kit when either flag is set.
        /// </summary>
        public bool isCombinadoOuKit()
        {
            return Combinado || UtilizaKit;
        }

        public bool isNotCombinadoOuKit()
        {
            return !isCombinadoOuKit();
        }

        /// <summary>
        /// Next Ordem for a new add-on: the active count plus one, matching the dense numbering
        /// from recalculeOrdemAdicionais.
        /// </summary>
        public int getNextOrdemParaAdicional()
        {
            return AdicionaisAtivos.Count + 1;
        }

        /// <summary>
        /// Walks Adicionais in list order: deleted items get Ordem 0, and the rest get 1, 2, 3 and
        /// so on.
        /// </summary>
        public void recalculeOrdemAdicionais()
        {
            int ordem = 0;
            foreach (Adicional item in Adicionais)
            {
                if (item.Status.Equals(Util.Extensions.EnumExtension.toInt(Util.Enumerators.Registro.Status.Apagado)))
                    item.Ordem = 0;
                else
                {
                    ordem += 1;
                    item.Ordem = ordem;
                }
            }
        }

        /// <summary>
        /// Fator 12 with qtde 2 gives 24.
        /// </summary>
        public decimal getQtdeConvertidaViaFator(decimal qtde)
        {
            return Fator * qtde;
        }

        /// <summary>
        /// Reverse of the above: 24 and 2 give 12, and a zero qtdeConvertida returns 0 instead of
        /// dividing.
        /// </summary>
        public decimal getFatorViaQtdeConvertida(decimal qtde, decimal qtdeConvertida)
        {
            return qtdeConvertida.isNotZero() ? qtde / qtdeConvertida : 0.0M;
        }

        /// <summary>
        /// Whole Fator packs needed for qtde, rounded up. The remainder qtde % Fator is rounded to
        /// Qtde_Decimal places; when it is 0 or equals Fator the truncated quotient is returned,
        /// otherwise one more. With Fator 12, 24 leaves remainder 0 and gives 2, while 25 leaves 1
        /// and gives 2 + 1 = 3. Fator must not be 0, since decimal % and / then throw
        /// DivideByZeroException.
        /// </summary>
        public decimal getQtdeFator(decimal qtde)
        {
            return (((qtde % this.Fator).getRound(this.Qtde_Decimal).isZero() || (qtde % this.Fator).getRound(this.Qtde_Decimal).Equals(this.Fator.getRound(this.Qtde_Decimal))) ? (int)((qtde / this.Fator)) : (int)((qtde / this.Fator)) + 1);
        }

        /// <summary>
        /// UnidadeTributavelFator defaults to 0, so the result is 0 until it is set.
        /// </summary>
        public decimal getQtdeTributavel(decimal qtde)
        {
            return qtde * UnidadeTributavelFator;
        }

        /// <summary>
        /// A positive Fator switches these getters to the factor unit; otherwise the sale unit is
        /// used.
        /// </summary>
        public string getUnidade_Venda_Ou_Fator_Unidade
        {
            get { return this.Fator.isGreaterThanZero() ? Fator_Unidade.Codigo : Unidade.Codigo; }
        }

        public string getUnidade_Venda_Ou_Fator_Descricao
        {
            get { return this.Fator.isGreaterThanZero() ? Fator_Unidade.Nome : Unidade.Nome; }
        }

        public string getFator_Unidade
        {
            get { return Fator.isGreaterThanZero() ? Fator_Unidade.Codigo : string.Empty; }
        }

        public string getFator_Descricao
        {
            get { return Fator.isGreaterThanZero() ? Fator_Unidade.Nome : string.Empty; }
        }

        /// <summary>
        /// Same choice, driven by UnidadeTributavelFator instead of Fator.
        /// </summary>
        public string getUnidadeVendaOuTributavel__Unidade
        {
            get { return UnidadeTributavelFator.isGreaterThanZero() ? UnidadeTributavel.Codigo : Unidade.Codigo; }
        }

        public string getUnidadeVendaOuTributavel__Descricao
        {
            get { return UnidadeTributavelFator.isGreaterThanZero() ? UnidadeTributavel.Nome : Unidade.Nome; }
        }

        public string getUnidadeTributavel__Unidade
        {
            get { return UnidadeTributavel.Codigo; }
        }

        public string getUnidadeTributavel__Descricao
        {
            get { return UnidadeTributavel.Nome; }
        }

        /// <summary>
        /// Display pass-throughs to the nested objects; none guards against null, so they rely on
        /// the objects the constructor creates.
        /// </summary>
        public string CEST__Codigo
        {
            get
            {
                return this.CESTobj.Codigo;
            }
        }
        public string CEST__Nome
        {
            get
            {
                return this.CESTobj.Nome;
            }
        }
        public int Classe__Codigo
        {
            get { return this.objClasse.Codigo; }
        }

        public string Classe__Nome
        {
            get { return this.objClasse.Nome; }
        }

        public int Familia__Codigo
        {
            get { return this.objFamilia.Codigo; }
        }

        public string Familia__Nome
        {
            get { return this.objFamilia.Nome; }
        }
        public int Grupo__Codigo
        {
            get { return this.objGrupo.Codigo; }
        }

        public string Grupo__Nome
        {
            get { return this.objGrupo.Nome; }
        }

        public int Marca__Codigo
        {
            get { return this.objMarca.Codigo; }
        }

        public string Marca__Nome
        {
            get { return this.objMarca.Nome; }
        }

        public int Subclasse__Codigo
        {
            get { return this.objSubclasse.Codigo; }
        }

        public string Subclasse__Nome
        {
            get { return this.objSubclasse.Nome; }
        }

        public string UnidadeMedida__Nome
        {
            get { return this.Unidade.Nome; }
        }

        public string UnidadeMedida__Codigo
        {
            get { return this.Unidade.Codigo; }
        }


        public string Fator_Unidade__Descricao
        {
            get { return this.Fator_Unidade.Nome; }
        }

        public string Fator_Unidade__Unidade
        {
            get { return this.Fator_Unidade.Codigo; }
        }

        public int ClasseImposto__Codigo
        {
            get { return this.ClasseImposto.Codigo; }
        }

        public string ClasseImposto__Nome
        {
            get { return this.ClasseImposto.Nome; }
        }

        public string ProdutoImendes__DataDevolucao
        {
            get { return this.ProdutoImendes.DataDevolucao.toStringDateOrEmpty(); }
        }

        public string ProdutoImendes__DataEnvio
        {
            get { return this.ProdutoImendes.DataEnvio.toStringDateOrEmpty(); }
        }

        /// <summary>
        /// Formats the first price slot with the value mask, or empty text when not positive, and
        /// adds no currency prefix, unlike getPreco1.
        /// </summary>
        public string getStrProdutoPreco1
        {
            get { return this.Produto_Preco1.Preco.isGreaterThanZero() ? this.Produto_Preco1.Preco.ToString(this.getMaskValor) : string.Empty; }
        }

        /// <summary>
        /// True for any Tipo_Promocao other than the int of ProdutoPromocao.TIPO.NONE; each check
        /// below tests one specific kind.
        /// </summary>
        public bool hasPromocao => Tipo_Promocao != Util.Extensions.EnumExtension.toInt(ProdutoPromocao.TIPO.NONE);

        public bool isPromocaoAtacarejoAPartir()
        {
            return this.Tipo_Promocao.Equals(Util.Extensions.EnumExtension.toInt(ProdutoPromocao.TIPO.ATACAREJO_A_PARTIR));
        }

        public bool isPromocaoAtacarejoACada()
        {
            return this.Tipo_Promocao.Equals(Util.Extensions.EnumExtension.toInt(ProdutoPromocao.TIPO.ATACAREJO_A_CADA));
        }

        public bool isPromocaoTempo()
        {
            return this.Tipo_Promocao.Equals(Util.Extensions.EnumExtension.toInt(ProdutoPromocao.TIPO.PROMOCAO_TEMPO));
        }

        public bool isPromocaoTempoEQtde()
        {
            return this.Tipo_Promocao.Equals(Util.Extensions.EnumExtension.toInt(ProdutoPromocao.TIPO.PROMOCAO_QTDE));
        }

        public bool isPromocaoAtacarejoAPartirPorTempo()
        {
            return this.Tipo_Promocao.Equals(Util.Extensions.EnumExtension.toInt(ProdutoPromocao.TIPO.ATACAREJO_A_PARTIR_POR_TEMPO));
        }

        public bool isPromocaoAtacarejoACadaPorTempo()
        {
            return this.Tipo_Promocao.Equals(Util.Extensions.EnumExtension.toInt(ProdutoPromocao.TIPO.ATACAREJO_A_CADA_POR_TEMPO));
        }

        public bool isPromocaoLevePague()
        {
            return this.Tipo_Promocao.Equals(Util.Extensions.EnumExtension.toInt(ProdutoPromocao.TIPO.LEVE_PAGUE));
        }

        /// <summary>
        /// Offers only grade and normal, in that order; service and variant are not included.
        /// </summary>
        public static List<string> getTipoProduto()
        {
            return (new string[] { Util.Extensions.EnumExtension.toStringDescription(Entity.Produto.TIPO.GRADE),
            Util.Extensions.EnumExtension.toStringDescription(Entity.Produto.TIPO.NORMAL) }).ToList();
        }

        /// <summary>
        /// Kit, Produto and PRODUTO are aliases of NORMAL, so this one check covers them all.
        /// </summary>
        public bool isTipoNormal()
        {
            return this.Tipo.Equals(Util.Extensions.EnumExtension.toStringDescription(Entity.Produto.TIPO.NORMAL));
        }

        /// <summary>
        /// Splits ProdutoFilialCodigo on commas, drops empty pieces and converts the rest with
        /// toInt, so "1,,3" gives 1 and 3. The setter rewrites the text with
        /// convertToStringWithVirgulas.
        /// </summary>
        public List<int> ProdutoForSyncIntVirgula
        {
            get
            {
                return ProdutoFilialCodigo.Split(',').Where(i => i.isNotEmpty()).Select(i => i.toInt()).ToList();
            }
            set
            {
                ProdutoFilialCodigo = value.convertToStringWithVirgulas(true);
            }
        }

        /// <summary>
        /// Retorna a instância de IndicadorOrigemCombustivel a partir da string OrigemCombustivel. Assim, evita a necessidade de desserialização do JSON sempre que algum método for chamado.
        /// </summary>
        /// <returns></returns>
        private IndicadorOrigemCombustivel getIndicadorOrigemCombustivelInstance()
        {
            // Parses OrigemCombustivel only on first use and keeps the result. A later change to
            // OrigemCombustivel is not seen while the cached object exists.
            if (indicadorOrigemCombustivel == null) indicadorOrigemCombustivel = JsonConvert.DeserializeObject<IndicadorOrigemCombustivel>(OrigemCombustivel);            
            return indicadorOrigemCombustivel;
        }

        /// <summary>
        /// Retorna o indicador se foi realizada a importação do combustível pela distribuidora ou o importador, ou seja, o valor que será atribuído ao campo "indImport" na tag RICMS60 do XML.
        /// </summary>
        /// <returns>Retorna o indicador se foi realizada a importação do combustível 0 = NÃO; 1 = SIM.</returns>
        public int getIndicadorImportacaoOrigemCombustivel()
        { 
            // The three fuel accessors share the cached object, so they all reflect the same parse
            // of OrigemCombustivel.
            return getIndicadorOrigemCombustivelInstance().IndicadorImportacao;
        }

        /// <summary>
        /// Retorna a UF originária do combustível, ou seja, o valor que será atribuído ao campo "cUFOrig" na tag RICMS60 do XML.
        /// </summary>
        /// <returns>Retorna a UF onde será dada a saída do produto.</returns>
        public int getUfOriginariaCombustivel()
        {
            return getIndicadorOrigemCombustivelInstance().Uf;
        }

        /// <summary>
        /// Retorna o percentual originário para a UF de origem do combustível, ou seja, o valor que será atribuído ao campo "pBio" na tag RICMS60 do XML.
        /// </summary>
        /// <returns>Retorna o valor do percentual originário para a UF de origem do combustível.</returns>
        public decimal getPercentualOriginarioUfOrigemCombustivel()
        { 
            return getIndicadorOrigemCombustivelInstance().PercentualOriginarioParaUf;
        }
        
        #region NFS-e

        /// <summary>
        /// Projects each related product to a view model carrying just its Codigo and Ide.
        /// </summary>
        public List<Models.View.ProdutoViewModel.ProdutoRelacionadoViewModel> relacionadoToViewModel()
        {
            return this.Relacionados.Select(i => new Models.View.ProdutoViewModel.ProdutoRelacionadoViewModel()
            {
                Codigo = i.Codigo,
                Ide = i.Ide
            }).ToList();
        }

        /// <summary>
        /// An explicit Beneficio_UF wins. Otherwise the code comes from the tax operation matching
        /// the movement's operation and its Cli_For UF, or from the empty default when none
        /// matches.
        /// </summary>
        public string getBenefUf(Movimento movimento)
        {
            return this.Beneficio_UF.isEmpty() ? this.getClasse_Imposto_Operacao(movimento.Operacao__Ide, movimento.Cli_For.UF).CodigoBenefUf : this.Beneficio_UF;
        }

        /// <summary>
        /// Looks the service code up in ServicoCollection.Servicos and returns empty text when it
        /// is absent.
        /// </summary>
        public string getDescrTribNacional()
        {
            string valor;
            return Collections.ServicoCollection.Servicos.TryGetValue(this.CodigoServico, out valor) ? valor : string.Empty;
        }

        /// <summary>
        /// Builds "code - description" from the same dictionary, or empty text when the code is
        /// unknown.
        /// </summary>
        public string getFullCodigoServico()
        {
            return Collections.ServicoCollection.Servicos.ContainsKey(this.CodigoServico) ?
                this.CodigoServico + " - " + Collections.ServicoCollection.Servicos[this.CodigoServico] : string.Empty;
        }

        public decimal EstoqueIdeal { get; set; }

        public decimal EstoqueMinimo { get; set; }

        /// <summary>
        /// Strict comparisons: stock equal to the minimum or to the ideal does not count as below
        /// it.
        /// </summary>
        public bool estaAbaixoDoMinimo => this.Estoque_Atual < this.EstoqueMinimo;
        public bool estaAbaixoDoIdeal => this.Estoque_Atual < this.EstoqueIdeal;

        /// <summary>
        /// A static field, not a property: one mutable list shared by all instances, built at type
        /// initialization from the Descriptions of GRADE, Variante and SERVICO.
        /// </summary>
        public static List<string> getTipoGradeOuVarianteOuServico = new List<string>()
        {
            Util.Extensions.EnumExtension.toStringDescription(Entity.Produto.TIPO.GRADE),
            Util.Extensions.EnumExtension.toStringDescription(Entity.Produto.TIPO.Variante),
            Util.Extensions.EnumExtension.toStringDescription(Entity.Produto.TIPO.SERVICO)
        };
        #endregion

        #endregion
    }
}
