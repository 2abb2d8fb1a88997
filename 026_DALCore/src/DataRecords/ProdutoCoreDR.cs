/*
 * Describes a Produto record for the DataRecord base class. Each column appears as a public int
 * field named after it, and the lambdas below refer to these fields to build SQL filter text. The
 * primary key is filtered by equality on Ide. The change date used when saving is filtered with
 * the less variant on Ultima_Alteracao. The last few fields hold instances of other CoreDR record
 * classes rather than ints, so related records can be carried alongside a product record.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;

namespace DALCore.DataRecords
{
    public partial class ProdutoCoreDR : DataRecord<Produto>
    {
        /// <summary>
        /// The key filter is built from the Ide field through a lambda handed to SqlFilter's equal
        /// helper, so this record's key is Ide and not Id.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);

        /// <summary>
        /// This uses the less helper where PK uses equal, so the save-time filter on
        /// Ultima_Alteracao is a comparison and not an exact match on the stored change date.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => Ultima_Alteracao);

        /// <summary>
        /// Every column field is an int, even text-like ones such as Nome, Obs and NomeNF, so these
        /// fields hold one integer per column and not the column's own data.
        /// </summary>
        public int Codigo;
        public int Codigo_Ordenacao;
        public int Nome;
        public int Tipo;
        public int Adicional;
        public int Classificacao_Mercadologica__Ide;
        public int Venda_Por_Preco;
        public int Classe;
        public int Subclasse;
        public int Grupo;
        public int Familia;
        public int ClasseImposto__Ide;
        public int Area_Impressao__Ide;
        public int NCM;
        public int Controlar_Estoque;
        public int Fracionado;
        public int Inativo;
        public int Complemento;
        public int Obs;
        public int Codigo_Fabricante1;
        public int Codigo_Fabricante2;
        public int Custo1;
        public int Preco1;
        public int Preco2;
        public int Preco3;
        public int Preco4;
        public int Preco5;
        public int Preco6;
        public int Data_Cadastro;
        /// <summary>
        /// DataAlteracaoForSave reads this field through its lambda, so renaming or removing it
        /// means changing that property too.
        /// </summary>
        public int Ultima_Alteracao;
        public int Comissao_Sobrepoe;
        public int Comissao_Perc;
        public int Comissao_Valor;
        public int Exportar_Balanca;
        public int Departamento;
        public int Margem;
        public int Localizacao;
        public int CEST;
        public int Insumo;
        public int Fabricado;
        public int Produto_Especifico;
        public int CProdANP;
        public int UFCons;
        public int Marca;
        public int Codigo_EAN;
        public int Codigo_Fabricante1_Ordenacao;
        public int Codigo_Fabricante2_Ordenacao;
        public int Codigo_EAN_Ordenacao;
        public int Unidade_Venda__Ide;
        public int Tipo_Comissao;
        public int Utiliza_Mais_De_2_Casas_Decimais;
        public int Qtde_Decimal;
        public int Preco_Decimal;
        public int Produto_Couvert;
        public int Relacionado_Ide;
        public int Tipo_Promocao;
        public int Adicional_Max;
        public int Fator;
        public int Fator_Unidade__Ide;
        public int Indicador_Escala;
        public int CNPJ_Fabricante;
        public int Beneficio_UF;
        public int Validade_Dias;
        public int Bloqueado;
        public int Desc_ANP;
        public int pGLP;
        public int pGNn;
        public int pGNi;
        public int vPart;
        public int Peso_Liquido;
        public int Peso_Bruto;
        public int Origem_Mercadoria;
        public int Desconto_Maximo_Perc;
        public int Combinado;
        public int Combinado_Qtde_Maxima;
        public int Combinado_Classificacao__Ide;
        public int xPed;
        public int nItemPed;
        public int Status;
        public int UtilizaKit;
        public int PermiteAlterarKit;
        public int MedAbc;
        public int MedNegPos;
        public int MedCodigoAnvisa;
        public int MedPrincipioAtivo;
        public int Compra_Por_Preco;
        public int ImprimeDataEmbalagem;
        public int NomeApelido;
        public int NomeNF;
        public int MedPrecoMaximoConsumidor;
        public int Desagregado;
        public int BloqueadoParaVenda;
        public int EditarFator;
        public int IdMercos;
        public int NatRecPisCofins;
        public int SincronizarIfood;
        public int SincronizaWeb;
        /// <summary>
        /// PK reads Ide through its lambda. Id, declared next, is a separate field and plays no
        /// part in the key filter.
        /// </summary>
        public int Ide;
        public int Id;
        public int IdIfood;
        public int IssCodTributacao;
        public int IssCnae;
        public int NomeServico;
        public int ConfirmarPeso;
        public int CodigoServico;
        public int PermiteAlterarImposto;
        public int InformacaoNutricional__Ide;
        public int Comprimento;
        public int Largura;
        public int Altura;
        public int PreCadastro;
        public int AnexoSimplesNacional;
        public int UnidadeTributavel__Ide;
        public int UnidadeTributavelFator;
        public int VendaPorDimensao;
        public int ImpressaoIndividual;
        public int ExibirObsVenda;
        public int AlteradoPor__Ide;
        public int Foto__RelacionadoIde;
        public int SincronizarNuvemShop;
        public int IdNuvemShop;
        public int IdVariantNuvemShop;
        public int TipoVariacao1__Ide;
        public int TipoVariacao2__Ide;
        public int TipoVariacao3__Ide;
        public int Variavel;
        public int DesagruparKitVenda;
        public int TipoMercadoria;
        public int ProdutoFilialCodigo;
        public int MotivoIsencaoAnvisa;
        public int SaveWeb;
        public int TempoPreparo;
        public int NaoGeraCashback;
        public int PercentualBiodiesel;
        public int OrigemCombustivel;
        /// <summary>
        /// These __Ide fields sit beside the plain Classe, Subclasse, Grupo and Familia fields
        /// declared earlier, so both forms exist as separate entries and neither replaces the
        /// other.
        /// </summary>
        public int Classe__Ide;
        public int Subclasse__Ide;
        public int Grupo__Ide;
        public int Familia__Ide;
        public int ExTipi;
        public int ExigeSenha;
        public int ComissaoPercVendedor2;
        public int ComissaoValorVendedor2;
        public int IdTelriBex;
        public int CodigoNbs;

        //Datarecord de ligações
        public TipoVariacaoCoreDR TipoVariacaoCoreDR;
        /// <summary>
        /// There are three TipoVariacaoCoreDR slots: the first has no suffix and the next two are
        /// numbered 2 and 3. Code that fills or reads them picks the slot by field name.
        /// </summary>
        public TipoVariacaoCoreDR TipoVariacaoCoreDR2;
        public TipoVariacaoCoreDR TipoVariacaoCoreDR3;
        /// <summary>
        /// AdicionalDR and Estoque_AtualDR are named differently from their types, unlike the
        /// variation slots above, so look them up by these exact field names.
        /// </summary>
        public AdicionalCoreDR AdicionalDR;
        public Estoque_AtualCoreDR Estoque_AtualDR;
    }
}
