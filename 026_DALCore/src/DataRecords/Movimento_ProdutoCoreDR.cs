/*
 * Maps the Movimento_Produto entity onto the generic DataRecord base by declaring one public int
 * field per name, plus two links to other records of this same class. The base class decides how
 * these fields are read and written. This class supplies only the key filter and the save-time
 * filter. PK turns Ide into a filter through SqlFilter.equalOnlyField, and DataAlteracaoForSave
 * turns DataAlteracao into one through SqlFilter.lessOnlyField. Every field is an int, including
 * ones whose names read like text, dates or flags, so the number each holds belongs to that name
 * and is not necessarily the value itself.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Linq.Expressions;

namespace DALCore.DataRecords
{
    public partial class Movimento_ProdutoCoreDR : DataRecord<Movimento_Produto>
    {
        /// <summary>
        /// Ide is the field PK passes to SqlFilter.equalOnlyField, so it is the one that identifies
        /// a row to the base class. Renaming it or changing its type changes what that key filter
        /// is built from.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id is read by neither PK nor DataAlteracaoForSave, so it plays no part in the key or
        /// save filters even though its name is close to Ide.
        /// </summary>
        public int Id;
        public int Tipo;
        /// <summary>
        /// Names that join two parts with a double underscore, such as Filial__Codigo and
        /// Movimento__Ide, are declared exactly like every other field here: plain public ints with
        /// no attributes. Nothing in this class treats them differently.
        /// </summary>
        public int Filial__Codigo;
        public int Sequencia;
        public int Movimento__Ide;
        public int Linha;
        public int Produto__Codigo;
        /// <summary>
        /// Being public fields rather than properties, these can be assigned directly by any
        /// caller, with no validation or change tracking in this class between the assignment and
        /// the stored number.
        /// </summary>
        public int Qtde;
        public int Valor_Unit;
        public int Valor_Total;
        public int Desc_Valor;
        public int Valor_Final;
        public int Base_ICMS;
        public int Valor_ICMS;
        public int Base_ICMS_ST;
        public int Valor_ICMS_ST;
        public int Valor_PIS;
        public int Valor_COFINS;
        public int Valor_Aprox_Trib;
        public int ICMS_CST;
        public int PIS_COFINS_ST;
        public int CFOP;
        public int CFOP_Original;
        public int Total_Custo;
        public int ICMS_Perc;
        public int Perc_Cred_ICMS;
        public int Valor_Cred_ICMS;
        public int ICMS_BCST_MVA;
        public int ICMS_Perc_ST;
        public int Valor_Frete;
        public int Valor_Seguro;
        public int Valor_Outro;
        public int Base_IPI;
        public int Valor_IPI;
        public int Base_PIS;
        public int Base_COFINS;
        public int Produto__Tipo;
        public int Produto__Codigo_Grade;
        public int Produto__Tamanho;
        public int Produto__Cor;
        public int Comissao;
        public int Complemento;
        public int vBCUFDest;
        public int vBCFCPUFDest;
        public int pFCPUFDest;
        public int pICMSUFDest;
        public int pICMSInter;
        public int pICMSInterPart;
        public int vFCPUFDest;
        public int vICMSUFDest;
        public int vICMSUFRemet;
        public int Relacionado__Ide;
        public int Tabela_Preco__Ide;
        public int Vendedor__Codigo;
        public int SomaComissao;
        public int Cancelado_Data;
        public int Cancelado_Funcionario;
        public int Cancelado_Comentario;
        public int Save_Machine_Name;
        public int Save_Versao;
        /// <summary>
        /// Fields named like dates or people, such as Impressao_Data and Impressao_Por, are still
        /// ints. A change that expects them to hold a DateTime or a string would not compile
        /// against these declarations.
        /// </summary>
        public int Impressao_Data;
        public int Impressao_Por;
        public int Adicional__Tipo;
        public int Pedido_Filial;
        public int Valor_Promocao;
        public int Calcula_Comissao;
        public int Liberar_Movimento;
        public int Save_Machine_Mac;
        public int Qtde_Estoque_Atual;
        public int Machine_Name_Alteracao;
        public int Machine_Mac_Alteracao;
        public int vBCFCP;
        public int pFCP;
        public int vFCP;
        public int vBCFCPST;
        public int pFCPST;
        public int vFCPST;
        public int vBCFCPSTRet;
        public int pFCPSTRet;
        public int vFCPSTRet;
        public int CodEnqIPI;
        public int Base_ICMS_ST_Ret;
        public int Valor_ICMS_ST_Ret;
        public int ICMS_Perc_ST_Ret;
        public int IPI_CST;
        public int PIS_CST;
        public int COFINS_CST;
        public int PIS_Perc;
        public int COFINS_Perc;
        public int Origem_Mercadoria;
        public int CSOSN;
        public int modBC;
        public int modBCST;
        public int pRedBC;
        public int pRedBCST;
        public int vICMSDeson;
        public int motDesICMS;
        public int vICMSOp;
        public int pDif;
        public int vICMSDif;
        public int ICMS_BC_MVA;
        public int Base_ICMS_ST_Ret_UF_Dest;
        public int Valor_ICMS_ST_Ret_UF_Dest;
        public int ICMS_Perc_ST_Ret_UF_Dest;
        public int Contagem_Digitado;
        public int Delivery__Ide;
        public int Vendedor__Ide;
        public int Cancelado_Funcionario__Ide;
        public int Movimento_Origem__Ide;
        public int Data_Lancamento;
        public int Efetivado_Estoque;
        public int Efetivado_Estoque_Data;
        public int Efetivado_Estoque_Por;
        public int Efetivado_Estoque_Machine_Mac;
        public int Efetivado_Estoque_Machine_Name;
        public int Efetivado_Estoque_Versao;
        public int Desefetivado_Estoque;
        public int Desefetivado_Estoque_Data;
        public int Desefetivado_Estoque_Por;
        public int Desefetivado_Estoque_Machine_Mac;
        public int Desefetivado_Estoque_Machine_Name;
        public int Desefetivado_Estoque_Versao;
        public int Efetivado_Estoque_Bridge;
        public int Desefetivado_Estoque_Bridge;
        public int Tipo_Baixa_Composicao;
        public int xPed;
        public int nItemPed;
        public int DctfNatRecPIS;
        public int DctfNatRecCofins;
        public int DiminuirIcmsDesonerado;
        public int IcmsEfetivoPercRedBc;
        public int IcmsEfetivoBc;
        public int IcmsEfetivoPerc;
        public int IcmsEfetivoValor;
        public int DataAcerto;
        public int EmprestimoTotalPendente;
        public int QtdeConvertida;
        public int TokenBridge;
        public int AlteradoXml;
        public int AlteradoXmlPor;
        public int MotivoCancelamento__Ide;
        public int NatRecPisCofins;
        public int FormaPagamentoJuros;
        public int FormaPagamentoDesconto;
        public int IdMercos;
        /// <summary>
        /// Produto__Ide and Produto__Codigo are separate fields. This class keeps nothing that
        /// links one to the other, so setting one leaves the other unchanged.
        /// </summary>
        public int Produto__Ide;
        public int ProdutoPromocao__Ide;
        public int IssCst;
        public int IssExigibilidade;
        public int IssRetido;
        public int IssPerc;
        public int IssValor;
        public int IssProcessoSuspensao;
        public int IssCodigoDeducao;
        public int IssDeducao;
        public int IssPisPerc;
        public int IssCofinsPerc;
        public int IssInssPerc;
        public int IssIrPerc;
        public int IssCsllPerc;
        public int IssCppPerc;
        public int IssOutrasPerc;
        public int IssPisValor;
        public int IssCofinsValor;
        public int IssInssValor;
        public int IssIrValor;
        public int IssCsllValor;
        public int IssCppValor;
        public int IssOutrasValor;
        public int CustoMedio;
        public int ValorComissaoComissionado1;
        public int ValorComissaoComissionado2;
        public int MovimentoRelacionado__Ide;
        public int ProdutoGrade__Ide;
        public int ValorDifal;
        public int ValorAntecipacaoIcms;
        public int ValorAproximadoTributosEstadual;
        public int ValorAproximadoTributosMunicipal;
        public int MotivoCancelamento;
        public int MotivoDescontoAcrescimo;
        public int MotivoDescontoAcrescimo__Ide;
        public int IcmsStSomaTotal;
        public int Adicional__PermiteRemover;
        public int QtdeConferencia;
        public int DimensaoLargura;
        public int DimensaoAltura;
        public int DimensaoProfundidade;
        public int Status;
        public int InformarIcmsStDesonerado;
        public int ValorIcmsStDesonerado;
        public int MotDesIcmsSt;
        public int PercFcpDif;
        public int ValorFcpDif;
        public int ValorFcpEfet;
        public int SomaPisSt;
        public int SomaCofinsSt;
        public int BasePisSt;
        public int BaseCofinsSt;
        public int PisPercSt;
        public int CofinsPercSt;
        public int ValorPisSt;
        public int ValorCofinsSt;
        public int QtdeConferenciaPedido;
        public int SaveWeb;
        /// <summary>
        /// DataAlteracao is the only field DataAlteracaoForSave reads, so it alone decides the
        /// save-time filter. Changing other fields never alters that filter.
        /// </summary>
        public int DataAlteracao;
        public int AdRemIcmsMonofasico;
        public int PercentualDestinoAdRemIcmsMonofasicoRetencao;
        public int PercentualDiferimentoMonofasico;
        public int AdRemIcmsMonofasicoRetido;
        public int AdRemIcmsMonofasicoReducao;
        public int ValorIcmsSubstituto;
        public int CreditoPresumidoCodigoBenef;
        public int CreditoPresumidoPerc;
        public int CreditoPresumidoValor;
        public int CodigoBenefRbc;
        public int Vendedor2__Ide;
        public int ComissaoVendedor2;
        public int FilialEfetivaEstoque;
        public int CodigoBenefUf;
        public int CsllPerc;
        public int CsllValor;
        public int IrrfPerc;
        public int IrrfValor;
        public int DescontoValeComprasCresceVendas;
        public int QtdePromocaoCresceVendas;
        public int CstIs;
        public int cClassTribIs;
        public int pIs;
        public int pIsEspec;
        public int vBcIs;
        public int vIs;
        public int CstIbsCbs;
        public int cClassTribIbsCbs;
        public int vBcIbsCbs;
        public int pIbsUf;
        public int pDifIbsUf;
        public int vDifIbsUf;
        public int vDevTribIbsUf;
        public int pRedAliqIbsUf;
        public int pAliqEfetIbsUf;
        public int vIbsUf;
        public int pIbsMun;
        public int pDifIbsMun;
        public int vDifIbsMun;
        public int vDevTribIbsMun;
        public int pRedAliqIbsMun;
        public int pAliqEfetIbsMun;
        public int vIbsMun;
        public int pCbs;
        public int pDifCbs;
        public int vDifCbs;
        public int vDevTribCbs;
        public int pRedAliqCbs;
        public int pAliqEfetCbs;
        public int vCbs;
        public int adRemIbs;
        public int adRemCbs;
        public int vIbsMono;
        public int vCbsMono;
        public int adRemIbsReten;
        public int adRemCbsReten;
        public int vIbsMonoReten;
        public int vCbsMonoReten;
        public int adRemIbsRet;
        public int adRemCbsRet;
        public int vIbsMonoRet;
        public int vCbsMonoRet;
        public int pDifMonoIbs;
        public int pDifMonoCbs;
        public int vIbsMonoDif;
        public int vCbsMonoDif;
        public int pAliqIbsUf;
        public int pAliqIbsMun;
        public int pAliqCbs;
        public int vTribIbsUf;
        public int vTribIbsMun;
        public int vTribCbs;
        public int vBcCredPres;
        public int cCredPres;
        public int pCredPresIbs;
        public int pCredPresCbs;
        public int vCredPresIbs;
        public int vCredPresCbs;
        public int MovimentoDevolvido__Ide;
        public int TribIssqn;
        public int TpImunidade;
        public int TpRetIssqn;
        public int cIndOpIss;
        public int nBM;
        public int pRedBCBM;
        public int vRedBCBM;
        public int tpSusp;
        public int Tamanho__Ide;
        /// <summary>
        /// Tamanho__Ide and Cor__Ide sit apart from Produto__Tamanho and Produto__Cor. Neither pair
        /// is derived from the other here, so code that sets one pair must set the other itself if
        /// both are meant to agree.
        /// </summary>
        public int Cor__Ide;

        /// <summary>
        /// AdicionalDR holds a whole record of this same class, not an int like the fields above,
        /// so one row can carry a second full row with it. It starts as null, and no member of this
        /// class assigns it.
        /// </summary>
        public Movimento_ProdutoCoreDR AdicionalDR;
        /// <summary>
        /// MovimentoProdutoRelacionadoPaiDR is a second self-typed link, also null until assigned
        /// from outside. Because both links point to this class, they can nest into a chain, and
        /// code that follows them meets null wherever no link was set.
        /// </summary>
        public Movimento_ProdutoCoreDR MovimentoProdutoRelacionadoPaiDR;

        /// <summary>
        /// As an expression-bodied property, PK is rebuilt on every read. It hands
        /// SqlFilter.equalOnlyField a lambda over Ide rather than a copied number, with null as the
        /// second argument. The lambda therefore returns whatever Ide holds when it runs: if Ide is
        /// 0 at creation and later set to 42, a later read of PK is built from a lambda that yields
        /// 42.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide, null);
        /// <summary>
        /// DataAlteracaoForSave is built the same way as PK, but over DataAlteracao and through
        /// SqlFilter.lessOnlyField, again with null as the second argument. Like PK, it is
        /// recomputed on each access, so it always reflects the field's current number at the
        /// moment the base class reads it.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => DataAlteracao, null);
    }
}
