/*
 * Holds the field set for a Movimento data record on top of the generic DataRecord base: one
 * public int per named member, plus two nested record references. The only logic is in two
 * overridden properties that build filter strings through SqlRecords.SqlFilter helpers. PK is
 * built from the Ide field and DataAlteracaoForSave from the Data_Alteracao field. Both properties
 * are expression-bodied, so the text is rebuilt on every read rather than stored. No field has an
 * initializer, so a new instance starts with every int at zero and both nested references null.
 */
using DALCore.Databases;
using SqlRecords = DALCore.Databases.SqlRecords;
using Entity;

namespace DALCore.DataRecords {
	public partial class MovimentoCoreDR : DataRecord<Movimento> {
		/// <summary>
		/// Ide is the member the PK override is built from. Id, declared further down, is a
		/// separate field that PK does not touch.
		/// </summary>
		public int Ide;
		public int Filial__Codigo;
		public int Sequencia;
		public int Tipo;
		public int Operacao__Codigo;
		public int Tipo_Operacao;
		/// <summary>
		/// Every member in this block is typed int, including ones whose names point to dates, text
		/// or amounts. Code that fills or reads them gets and sets integers only.
		/// </summary>
		public int Data;
		public int Cli_For__Codigo;
		public int Cli_For__Ide;
		public int Vendedor__Codigo;
		public int Vendedor__Ide;
		public int Nota_Entrada;
		public int Nota_Entrada_Emissao;
		public int Nota_Entrada_Serie;
		public int Nota_Entrada_Modelo;
		public int Nota_Entrada_Chave_Acesso;
		public int Observacao;
		public int Ref_Interna;
		public int Tabela_Preco;
		/// <summary>
		/// Data_Alteracao is the field passed to lessOnlyField in DataAlteracaoForSave, so renaming
		/// or removing it changes that filter.
		/// </summary>
		public int Data_Alteracao;
		public int Total_Produtos;
		public int Total_Desconto;
		public int Total_Final;
		public int Base_ICMS;
		public int Valor_ICMS;
		public int Base_ICMS_ST;
		public int Valor_ICMS_ST;
		public int Valor_PIS;
		public int Valor_COFINS;
		public int Valor_Aprox_Trib;
		public int Frete_Tipo;
		public int Efetivado;
		public int Efetivado_Data;
		public int Efetivado_Por;
		public int Efetivado_Por__Ide;
		public int Desefetivado;
		public int Desefetivado_Data;
		public int Desefetivado_Por;
		public int Desefetivado_Por__Ide;
		public int NFe_Identificador;
		public int NFCe_Identificador;
		public int MDFeIdentificador;
		public int CidadeFimMDFe;
		public int Caixa__Codigo;
		public int Valor_Frete;
		public int Transportadora_ID;
		public int Transp_Por;
		public int Transp_Fisica_Juridica;
		public int Transp_CNPJ;
		public int Transp_Nome;
		public int Transp_Tipo_IE;
		public int Transp_IE;
		public int Transp_Endereco;
		public int Transp_Numero;
		public int Transp_Complemento;
		public int Transp_Bairro;
		public int Transp_Cidade;
		public int Transp_UF;
		public int Transp_Placa;
		public int Transp_Placa_UF;
		public int Transp_RNTC;
		public int Transp_Qtde;
		public int Transp_Especie;
		public int Transp_Marca;
		public int Transp_Numeracao;
		public int Peso_Liquido;
		public int Peso_Bruto;
		public int Pagamento_Frete;
		public int Valor_ICMS_Desonerado;
		public int Cupom;
		public int CCF;
		public int COO;
		public int CF_Imp_Modelo;
		public int CF_Imp_Serial;
		public int Troca_Sequencia;
		public int Valor_Seguro;
		public int Valor_Outro;
		public int Base_IPI;
		public int Valor_IPI;
		public int Base_PIS;
		public int Base_COFINS;
		public int EfetivadoEstoque;
		public int EfetivadoEstoqueData;
		public int EfetivadoEstoquePor;
		public int Efetivado_Estoque_Por__Ide;
		public int EfetivadoFinanceiro;
		public int EfetivadoFinanceiroData;
		public int EfetivadoFinanceiroPor;
		public int Efetivado_Financeiro_Por__Ide;
		public int Caixa_MovIde;
		public int Movimento_Mesa__Ide;
		public int Troca__Ide;
		public int Efetivado_Estoque_Bridge;
		public int Desefetivado_Estoque_Bridge;
		/// <summary>
		/// Id is distinct from Ide, and the primary-key filter is built only from Ide.
		/// </summary>
		public int Id;
		public int Save_Machine_Name;
		public int Save_Versao;
		public int Efetivado_Machine_Name;
		public int Efetivado_Versao;
		public int Desefetivado_Machine_Name;
		public int Desefetivado_Versao;
		public int Transferencia__Ide;
		public int Pedido_Filial;
		public int Pedido_Previsao;
		public int Pedido_Numero;
		public int Total_Promocao;
		public int Save_Machine_Mac;
		public int Efetivado_Machine_Mac;
		public int Desefetivado_Machine_Mac;
		public int Machine_Name_Alteracao;
		public int Machine_Mac_Alteracao;
		public int Contagem_Comportamento;
		public int Status;
		public int Abastecimento__Ide;
		public int Total_Comissao;
		public int Delivery_Status;
		public int Delivery__Ide;
		public int vFCP;
		public int vFCPST;
		public int vFCPSTRet;
		public int Liberar_Movimento;
		public int Data_Saida;
		public int xNEmp;
		public int xPed;
		public int xCont;
		public int Movimento_OS__Ide;
		public int MovimentoRelacionadoPai__Ide;
		public int UFIniMDFe;
		public int UFFimMDFe;
		public int QtdeNFeRelMDFe;
		public int ValorCargaMDFe;
		public int CodUnidMedidaCargaMDFe;
		public int PesoTotalCargaMDFe;
		public int Veiculo__Ide;
		public int CFeIdentificador;
		public int Romaneio__Ide;
		public int DataAcerto;
		public int TokenBridge;
		public int NotaEntradaRecebimento;
		public int FormaPagamentoTotalJuros;
		public int FormaPagamentoTotalDesconto;
		public int IdMercos;
		public int IdIfood;
		public int ReferenceIfood;
		public int NroPedidoCcm;
		public int PendenteCcmPedido;
		public int SenhaPedido;
		public int CidadePrestacao__Ide;
		public int NFSeIdentificador;
		public int RetiradaLoja;
		public int ClienteComissionado1__Ide;
		public int ClienteComissionado2__Ide;
		public int MotivoCancelamento__Ide;
		/// <summary>
		/// Several references appear in both a __Codigo and an __Ide form: MotivoCancelamento here,
		/// Operacao and Caixa (Operacao__Codigo with Operacao__Ide, Caixa__Codigo with Caixa__Ide),
		/// and Vendedor. Both forms can be held on the record at once, and nothing here keeps them
		/// in step.
		/// </summary>
		public int MotivoCancelamento__Codigo;
		public int SituacaoMovimento;
		public int TicketImpressoData;
		public int TicketImpressoPor__Ide;
		public int SincronizadoScanntech;
		public int EntregaEndereco__Ide;
		public int CobrancaEndereco__Ide;
		public int PessoaContatoRecebedor__Ide;
		public int TransportadoraCep;
		public int AutorizadoDownloadXmlNfe;
		public int ValorAproximadoTributosEstadual;
		public int ValorAproximadoTributosMunicipal;
		public int MotivoDescontoAcrescimo__Ide;
		public int TicketImpresso;
		public int PessoaContato__Ide;
		public int ConferidoPor__Ide;
		public int DataConferencia;
		public int TotalServico;
		public int TotalComissaoServico;
		public int ValorIcmsStDesonerado;
		public int ValorPisSt;
		public int ValorCofinsSt;
		public int MovimentoConferenciaPedido__Ide;
		public int IdNuvemShop;
		public int IndicadorConsumidorFinal;
		public int IndicadorPresenca;
		public int TabelaPreco__Ide;
		public int SaveWeb;
		public int Operador__Ide;
		public int NroPedidoTelriBex;
		public int PendenteTelriBex;
		public int Vendedor2__Ide;
		public int Operacao__Ide;
		public int Caixa__Ide;
		public int DavImpressoData;
		public int SincronizadoCresceVendas;
		public int TotalDescontoValeComprasCresceVendas;
		public int UltimoMovimentoImportado__Ide;
		public int tpEnteGov;
		public int pRedutor;
		public int tpOperGov;
		public int vIs;
		public int InformacoesFisco;
		public int PedidoCondicoesPagamento;
		public int DefensivosAgricolas;
		public int tpGuia;
		public int UfGuia;
		public int SerieGuia;
		public int NumeroGuia;
		/// <summary>
		/// These two fields hold other CoreDR record types. Nothing in this class creates them, so
		/// they stay null until assigned and callers must check before use.
		/// </summary>
		public Movimento_ProdutoCoreDR Movimento_ProdutoDR;
		public MovimentoMDFeCoreDR MovMDFeDR;

		/// <summary>
		/// PK passes equalOnlyField a lambda that returns Ide, together with null, rather than the
		/// bare value. Because the property body runs on each read, the result is built from Ide as
		/// it stands at that moment.
		/// </summary>
		public override string PK => SqlRecords.SqlFilter.equalOnlyField(() => Ide, null);

		/// <summary>
		/// Follows the same lambda-plus-null call shape as PK, but goes through lessOnlyField over
		/// Data_Alteracao. The two overrides therefore produce separate filters from separate
		/// fields.
		/// </summary>
		public override string DataAlteracaoForSave => SqlRecords.SqlFilter.lessOnlyField(() => Data_Alteracao, null);
	}
}
