/*
 * Holds one product line of a fiscal document movement: quantity, prices, discounts, the tax
 * bases, rates and values for many taxes, and audit fields for stock posting, cancellation and
 * saving. The constructor gives most fields a zero, empty-string, Guid.Empty or fixed DateTime
 * value. The computed members build tax bases in layers: getValorDescontoTotal and getValorOutro
 * feed TotalBaseImposto, which feeds the ICMS, ICMS ST, IPI and PIS/COFINS bases and calcBaseIcms.
 * TotalBaseImpostoIs and TotalBaseImpostoIbsCbs subtract tax values already stored on the line, so
 * those taxes must be calculated and assigned before these bases are read. Monophasic ICMS
 * handling is chosen by the CSOSN, or failing that the ICMS CST.
 */
using DFe.Util.Enumerators;
using DFe.Util.Extensions;
using System;

namespace DFe.Entity
{
	/// <summary>
	/// Plain settable properties with no validation; every computed member reads them at call time,
	/// so results change as soon as any input field is reassigned.
	/// </summary>
	public class MovimentoProdutoDFe
	{
		/// <summary>
		/// Starts as Guid.Empty; nothing here generates an identifier, so a new line has no
		/// identity until a caller sets one.
		/// </summary>
		public Guid Ide { get; set; }
		public string Tipo { get; set; }
		/// <summary>
		/// Int members not assigned in the constructor, such as this one, Sequencia and Linha,
		/// start at the int default of zero.
		/// </summary>
		public int Filial__Codigo { get; set; }
		public int Sequencia { get; set; }
		public Guid Movimento__Ide { get; set; }

		public int Linha { get; set; }
		/// <summary>
		/// Not assigned in the constructor, so it is null on a new instance while most other
		/// strings start empty.
		/// </summary>
		public string Produto__Codigo { get; set; }
       
		public Guid Produto__Ide { get; set; }
		/// <summary>
		/// Read directly by the monophasic quantity and by the pauta and tabulated-price limits in
		/// calcBaseIcms.
		/// </summary>
		public decimal Qtde { get; set; }
		public decimal Valor_Unit { get; set; }
		/// <summary>
		/// Starting amount of every base below; nothing in this class derives it from Qtde and
		/// Valor_Unit, so it must already hold the line's gross value.
		/// </summary>
		public decimal Valor_Total { get; set; }
		/// <summary>
		/// One of the three amounts summed by getValorDescontoTotal.
		/// </summary>
		public decimal Desc_Valor { get; set; }
		public decimal Valor_Final { get; set; }
		public decimal Base_ICMS { get; set; }
		/// <summary>
		/// Subtracted by TotalBasePisCofins when ICMS deduction is requested and always by
		/// TotalBaseImpostoIs, so it must hold the final ICMS before either runs.
		/// </summary>
		public decimal Valor_ICMS { get; set; }
		public decimal Base_ICMS_ST { get; set; }
		public decimal Valor_ICMS_ST { get; set; }
		public decimal Valor_PIS { get; set; }
		public decimal Valor_COFINS { get; set; }
		public decimal Valor_Aprox_Trib { get; set; }
		/// <summary>
		/// Fallback code for getCsosnOrCstSemOrigem when CSOSN is empty; codes are compared as
		/// exact strings, so "02" matches but "2" does not.
		/// </summary>
		public string ICMS_CST { get; set; }
		public string PIS_COFINS_ST { get; set; }
		public int CFOP { get; set; }
		public int CFOP_Original { get; set; }
		public decimal Total_Custo { get; set; }
		public decimal ICMS_Perc { get; set; }
		public decimal Perc_Cred_ICMS { get; set; }
		public decimal Valor_Cred_ICMS { get; set; }
		public decimal ICMS_BCST_MVA { get; set; }
		public decimal ICMS_Perc_ST { get; set; }
		/// <summary>
		/// Added to the ICMS, ICMS ST and IPI bases only when the matching flag is set, but always
		/// to TotalBaseImpostoIs.
		/// </summary>
		public decimal Valor_Frete { get; set; }
		public decimal Valor_Seguro { get; set; }
		/// <summary>
		/// Raw amount; getValorOutro adds payment interest and, when SomaComissao is set,
		/// commissions on top of it, while TotalBaseImpostoIs uses this raw value alone.
		/// </summary>
		public decimal Valor_Outro { get; set; }
		public decimal Valor_IPI { get; set; }
		public decimal Base_PIS { get; set; }
		public decimal Base_COFINS { get; set; }
		public decimal Base_IPI { get; set; }
		public decimal Perc_IPI { get; set; }
		public string Produto__Tipo { get; set; }
		public string Produto__Codigo_Grade { get; set; }
		public int Produto__Tamanho { get; set; }
		public int Produto__Cor { get; set; }
		/// <summary>
		/// With ComissaoVendedor2 forms getTotalComissao, which reaches the tax bases only through
		/// getValorOutro when SomaComissao is true.
		/// </summary>
		public decimal Comissao { get; set; }
		public string Complemento { get; set; }
		public decimal vBCUFDest { get; set; }
		public decimal vBCFCPUFDest { get; set; }
		public decimal pFCPUFDest { get; set; }
		public decimal pICMSUFDest { get; set; }
		public decimal pICMSInter { get; set; }
		public decimal pICMSInterPart { get; set; }
		public decimal vFCPUFDest { get; set; }
		public decimal vICMSUFDest { get; set; }
		public decimal vICMSUFRemet { get; set; }
		public Guid Relacionado__Ide { get; set; }

		public Guid Tabela_Preco__Ide { get; set; }
		public int Vendedor__Codigo { get; set; }
		/// <summary>
		/// Decides whether getValorOutro, and therefore every base that includes it, carries the
		/// commission total.
		/// </summary>
		public bool SomaComissao { get; set; }
		public DateTime Cancelado_Data { get; set; }
		public int Cancelado_Funcionario { get; set; }
		public string Cancelado_Comentario { get; set; }
		public string Save_Machine_Name { get; set; }
		public string Save_Versao { get; set; }
		public int Id { get; set; }
		public DateTime Impressao_Data { get; set; }
		public int Impressao_Por { get; set; }
		public int Adicional__Tipo { get; set; }
		public int Pedido_Filial { get; set; }

		/// <summary>
		/// Counted as discount by getValorDescontoTotal alongside Desc_Valor.
		/// </summary>
		public decimal Valor_Promocao { get; set; }
		/// <summary>
		/// Defaults to true in the constructor, unlike most boolean members, which start false.
		/// </summary>
		public bool Calcula_Comissao { get; set; }

		public int Liberar_Movimento { get; set; }

		public string Save_Machine_Mac { get; set; }
		public decimal Qtde_Estoque_Atual { get; set; }

		public string Machine_Name_Alteracao { get; set; }
		public string Machine_Mac_Alteracao { get; set; }

		public decimal vBCFCP { get; set; }
		public decimal pFCP { get; set; }
		public decimal vFCP { get; set; }
		public decimal vBCFCPST { get; set; }
		public decimal pFCPST { get; set; }
		public decimal vFCPST { get; set; }
		public decimal vBCFCPSTRet { get; set; }
		public decimal pFCPSTRet { get; set; }
		public decimal vFCPSTRet { get; set; }
		public int CodEnqIPI { get; set; }

		public decimal Contagem_Digitado { get; set; }
		
		public decimal Base_ICMS_ST_Ret { get; set; }
		public decimal Valor_ICMS_ST_Ret { get; set; }
		public decimal ICMS_Perc_ST_Ret { get; set; }
		public decimal Base_ICMS_ST_Ret_UF_Dest { get; set; }
		public decimal Valor_ICMS_ST_Ret_UF_Dest { get; set; }
		public decimal ICMS_Perc_ST_Ret_UF_Dest { get; set; }
		
		public string DctfNatRecPIS { get; set; }
		public string DctfNatRecCofins { get; set; }
		
		public string IPI_CST { get; set; }
		public string PIS_CST { get; set; }
		public decimal PIS_Perc { get; set; }
		public string COFINS_CST { get; set; }
		public decimal COFINS_Perc { get; set; }
		public int Origem_Mercadoria { get; set; }
		/// <summary>
		/// Takes precedence over ICMS_CST whenever it is not empty, so setting both makes ICMS_CST
		/// invisible to the monophasic checks.
		/// </summary>
		public string CSOSN { get; set; }
		public int modBC { get; set; }
		public int modBCST { get; set; }
		public decimal pRedBC { get; set; }
		public decimal pRedBCST { get; set; }
		public decimal vICMSDeson { get; set; }
		public int motDesICMS { get; set; }
		public decimal vICMSOp { get; set; }
		public decimal pDif { get; set; }
		public decimal vICMSDif { get; set; }
		public decimal ICMS_BC_MVA { get; set; }
		public Guid Delivery__Ide { get; set; }

		public Guid Vendedor__Ide { get; set; }
		public Guid Cancelado_Funcionario__Ide { get; set; }
		public Guid Movimento_Origem__Ide { get; set; }

		public DateTime Data_Lancamento { get; set; }
		public bool Efetivado_Estoque { get; set; }
		public DateTime Efetivado_Estoque_Data { get; set; }
		public Guid Efetivado_Estoque_Por { get; set; }
		public string Efetivado_Estoque_Machine_Mac { get; set; }
		public string Efetivado_Estoque_Machine_Name { get; set; }
		public string Efetivado_Estoque_Versao { get; set; }

		public bool Desefetivado_Estoque { get; set; }
		public DateTime Desefetivado_Estoque_Data { get; set; }
		public Guid Desefetivado_Estoque_Por { get; set; }
		public string Desefetivado_Estoque_Machine_Mac { get; set; }
		public string Desefetivado_Estoque_Machine_Name { get; set; }
		public string Desefetivado_Estoque_Versao { get; set; }

		public bool Efetivado_Estoque_Bridge { get; set; }
		public bool Desefetivado_Estoque_Bridge { get; set; }

		public int Tipo_Baixa_Composicao { get; set; }
		public string xPed { get; set; }
		public string nItemPed { get; set; }

		/// <summary>
		/// Also defaults to true in the constructor.
		/// </summary>
		public bool DiminuirIcmsDesonerado { get; set; }

		public decimal IcmsEfetivoPercRedBc { get; set; }
		public decimal IcmsEfetivoBc { get; set; }
		public decimal IcmsEfetivoPerc { get; set; }
		public decimal IcmsEfetivoValor { get; set; }
		public DateTime DataAcerto { get; set; }
		public decimal EmprestimoTotalPendente { get; set; }
		public decimal QtdeConvertida { get; set; }

		public bool AlteradoXml { get; set; }
		public Guid AlteradoXmlPor { get; set; }

		public Guid TokenBridge { get; set; }

		public Guid MotivoCancelamento__Ide { get; set; }

		public string NatRecPisCofins { get; set; }

		/// <summary>
		/// Added to getValorOutro, so it raises the IPI and PIS/COFINS bases and, when flagged, the
		/// ICMS bases.
		/// </summary>
		public decimal FormaPagamentoJuros { get; set; }

		/// <summary>
		/// Added to getValorDescontoTotal, lowering every base built on TotalBaseImposto.
		/// </summary>
		public decimal FormaPagamentoDesconto { get; set; }
		public int IdMercos { get; set; }

		public Guid ProdutoPromocao__Ide { get; set; }

		public int IssCst { get; set; }
		public int IssExigibilidade { get; set; }
		/// <summary>
		/// When true, IssValor is left out of the subtraction in TotalBaseImpostoIs; when false it
		/// is subtracted.
		/// </summary>
		public bool IssRetido { get; set; }
		public decimal IssPerc { get; set; }
		/// <summary>
		/// Subtracted from the selective-tax base only while IssRetido is false.
		/// </summary>
		public decimal IssValor { get; set; }
		public string IssProcessoSuspensao { get; set; }
		public int IssCodigoDeducao { get; set; }
		public string IssDeducao { get; set; }
		public decimal IssPisPerc { get; set; }
		public decimal IssCofinsPerc { get; set; }
		public decimal IssInssPerc { get; set; }
		public decimal IssIrPerc { get; set; }
		public decimal IssCsllPerc { get; set; }
		public decimal IssCppPerc { get; set; }
		public decimal IssOutrasPerc { get; set; }
		public decimal IssPisValor { get; set; }
		public decimal IssCofinsValor { get; set; }
		public decimal IssInssValor { get; set; }
		public decimal IssIrValor { get; set; }
		public decimal IssCsllValor { get; set; }
		public decimal IssCppValor { get; set; }
		public decimal IssOutrasValor { get; set; }
		public decimal CustoMedio { get; set; }
		public decimal ValorComissaoComissionado1 { get; set; }
		public decimal ValorComissaoComissionado2 { get; set; }
		public Guid MovimentoRelacionado__Ide { get; set; }
		public Guid ProdutoGrade__Ide { get; set; }

		public decimal ValorDifal { get; set; }
		public decimal ValorAntecipacaoIcms { get; set; }

		public decimal ValorAproximadoTributosEstadual { get; set; }
		public decimal ValorAproximadoTributosMunicipal { get; set; }
		/// <summary>
		/// The constructor creates an instance, so a new line never has this as null unless a
		/// caller clears it.
		/// </summary>
		public ProdutoUltimaCompraDFe DadoUltimaCompra { get; set; }

		public string MotivoCancelamento { get; set; }
		public string MotivoDescontoAcrescimo { get; set; }

		public Guid MotivoDescontoAcrescimo__Ide { get; set; }

		public bool IcmsStSomaTotal { get; set; }
		public bool Adicional__PermiteRemover { get; set; }
		public decimal QtdeConferencia { get; set; }
		public decimal DimensaoLargura { get; set; }
		public decimal DimensaoAltura { get; set; }
		public decimal DimensaoProfundidade { get; set; }
		public int Status { get; set; }
		public bool InformarIcmsStDesonerado { get; set; }
		public decimal ValorIcmsStDesonerado { get; set; }
		public int MotDesIcmsSt { get; set; }
		public decimal PercFcpDif { get; set; }
		public decimal ValorFcpDif { get; set; }
		public decimal ValorFcpEfet { get; set; }
		/// <summary>
		/// When false, TotalBaseImpostoIs subtracts ValorPisSt as a last step; when true that value
		/// stays in the base.
		/// </summary>
		public bool SomaPisSt { get; set; }
		public bool SomaCofinsSt { get; set; }
		public decimal BasePisSt { get; set; }
		public decimal BaseCofinsSt { get; set; }
		public decimal PisPercSt { get; set; }
		public decimal CofinsPercSt { get; set; }
		public decimal ValorPisSt { get; set; }
		public decimal ValorCofinsSt { get; set; }
		public decimal QtdeConferenciaPedido { get; set; }
		/// <summary>
		/// Per-unit monophasic amount multiplied by the taxable quantity for CST 02 and by Qtde for
		/// the CST 53 operation value.
		/// </summary>
		public decimal AdRemIcmsMonofasico { get; set; }
		public decimal PercentualDestinoAdRemIcmsMonofasicoRetencao { get; set; }
		/// <summary>
		/// Share of the CST 53 operation value that is deferred; getValorIcmsMonofasico keeps only
		/// the remainder.
		/// </summary>
		public decimal PercentualDiferimentoMonofasico { get; set; }
		public decimal AdRemIcmsMonofasicoRetido { get; set; }
		/// <summary>
		/// Percentage cut applied to AdRemIcmsMonofasico before it is used for CST 15.
		/// </summary>
		public decimal AdRemIcmsMonofasicoReducao { get; set; }
		public decimal ValorIcmsSubstituto { get; set; }
		public string CreditoPresumidoCodigoBenef { get; set; }
		public decimal CreditoPresumidoPerc { get; set; }
		public decimal CreditoPresumidoValor { get; set; }
		public string CodigoBenefRbc { get; set; }
		public decimal ComissaoVendedor2 { get; set; }
		public decimal CsllPerc { get; set; }
		public decimal CsllValor { get; set; }
		public decimal IrrfPerc { get; set; }
		public decimal IrrfValor { get; set; }
		public decimal pIs { get; set; }
		public decimal pIsEspec { get; set; }
		public decimal vBcIs { get; set; }
		/// <summary>
		/// Selective-tax value added back by TotalBaseImpostoIbsCbs, so it must be calculated
		/// before that base is read.
		/// </summary>
		public decimal vIs { get; set; }
		public string CstIs { get; set; }
		public string cClassTribIs { get; set; }
		/// <summary>
		/// Under CST 15 (when not in the quantity-and-ad-rem list) the taxable quantity is reduced
		/// by this percentage.
		/// </summary>
		public decimal ProdutoPercentualBiodisel { get; set; }
		public string CstIbsCbs { get; set; }
		public string cClassTribIbsCbs { get; set; }
		public decimal vBcIbsCbs { get; set; }
		public decimal pIbsUf { get; set; }
		public decimal pDifIbsUf { get; set; }
		public decimal vDifIbsUf { get; set; }
		public decimal vDevTribIbsUf { get; set; }
		public decimal pRedAliqIbsUf { get; set; }
		public decimal pAliqEfetIbsUf { get; set; }
		public decimal vIbsUf { get; set; }
		public decimal pIbsMun { get; set; }
		public decimal pDifIbsMun { get; set; }
		public decimal vDifIbsMun { get; set; }
		public decimal vDevTribIbsMun { get; set; }
		public decimal pRedAliqIbsMun { get; set; }
		public decimal pAliqEfetIbsMun { get; set; }
		public decimal vIbsMun { get; set; }
		public decimal pRedutor { get; set; }
		public decimal pCbs { get; set; }
		public decimal pDifCbs { get; set; }
		public decimal vDifCbs { get; set; }
		public decimal vDevTribCbs { get; set; }
		public decimal pRedAliqCbs { get; set; }
		public decimal pAliqEfetCbs { get; set; }
		public decimal vCbs { get; set; }
		public decimal adRemIbs { get; set; }
		public decimal adRemCbs { get; set; }
		public decimal vIbsMono { get; set; }
		public decimal vCbsMono { get; set; }
		public decimal adRemIbsReten { get; set; }
		public decimal adRemCbsReten { get; set; }
		public decimal vIbsMonoReten { get; set; }
		public decimal vCbsMonoReten { get; set; }
		public decimal adRemIbsRet { get; set; }
		public decimal adRemCbsRet { get; set; }
		public decimal vIbsMonoRet { get; set; }
		public decimal vCbsMonoRet { get; set; }
		public decimal pDifMonoIbs { get; set; }
		public decimal pDifMonoCbs { get; set; }
		public decimal vIbsMonoDif { get; set; }
		public decimal vCbsMonoDif { get; set; }
		public decimal vTotIbsMonoItem { get; set; }
		public decimal vTotCbsMonoItem { get; set; }
		public decimal pAliqIbsUf { get; set; }
		public decimal pAliqIbsMun { get; set; }
		public decimal pAliqCbs { get; set; }
		public decimal vTribIbsUf { get; set; }
		public decimal vTribIbsMun { get; set; }
		public decimal vTribCbs { get; set; }
		public decimal vBcCredPres { get; set; }
		public string cCredPres { get; set; }
		public decimal pCredPresIbs { get; set; }
		public decimal pCredPresCbs { get; set; }
		public decimal vCredPresIbs { get; set; }
		public decimal vCredPresCbs { get; set; }
		public int TribIssqn { get; set; }
		public int TpImunidade { get; set; }
		public int TpRetIssqn { get; set; }
		public int TpRetPisCofins { get; set; }
		public string cIndOpIss { get; set; }
		public string nBM { get; set; }
		public decimal pRedBCBM { get; set; }
		public decimal vRedBCBM { get; set; }
		public int tpSusp { get; set; }

		/// <summary>
		/// Only the members listed below receive values; unlisted value-type members keep their CLR
		/// defaults and unlisted strings stay null.
		/// </summary>
		public MovimentoProdutoDFe()
		{
			Ide = Guid.Empty;
			Movimento__Ide = Guid.Empty;
			Tipo = string.Empty;
			Qtde = decimal.Zero;
			// new decimal(0, 0, 0, false, 2) is zero with scale 2: it equals decimal.Zero in
			// comparisons but formats as 0.00, while fields set from decimal.Zero or the literal 0
			// keep scale 0.
			Valor_Unit = new decimal(0, 0, 0, false, 2);
			Valor_Total = new decimal(0, 0, 0, false, 2);
			Desc_Valor = new decimal(0, 0, 0, false, 2);
			Valor_Final = new decimal(0, 0, 0, false, 2);
			Base_ICMS = new decimal(0, 0, 0, false, 2);
			Valor_ICMS = new decimal(0, 0, 0, false, 2);
			Base_ICMS_ST = new decimal(0, 0, 0, false, 2);
			Valor_ICMS_ST = new decimal(0, 0, 0, false, 2);
			Valor_PIS = new decimal(0, 0, 0, false, 2);
			Valor_COFINS = new decimal(0, 0, 0, false, 2);
			Valor_Aprox_Trib = new decimal(0, 0, 0, false, 2);
			ICMS_CST = string.Empty;
			PIS_COFINS_ST = string.Empty;
			CFOP = 0;
			CFOP_Original = 0;
			Total_Custo = new decimal(0, 0, 0, false, 2);
			ICMS_Perc = new decimal(0, 0, 0, false, 2);
			Perc_Cred_ICMS = new decimal(0, 0, 0, false, 2);
			Valor_Cred_ICMS = new decimal(0, 0, 0, false, 2);
			ICMS_BCST_MVA = new decimal(0, 0, 0, false, 2);
			ICMS_Perc_ST = new decimal(0, 0, 0, false, 2);
			Valor_Frete = new decimal(0, 0, 0, false, 2);
			Valor_Seguro = new decimal(0, 0, 0, false, 2);
			Valor_Outro = new decimal(0, 0, 0, false, 2);
			Valor_IPI = new decimal(0, 0, 0, false, 2);
			Base_PIS = new decimal(0, 0, 0, false, 2);
			Base_COFINS = new decimal(0, 0, 0, false, 2);
			Base_IPI = new decimal(0, 0, 0, false, 2);
			Perc_IPI = new decimal(0, 0, 0, false, 2);
			Produto__Tipo = string.Empty;
			Produto__Codigo_Grade = string.Empty;
			Produto__Tamanho = 0;
			Produto__Cor = 0;
			Comissao = new decimal(0, 0, 0, false, 2);
			Complemento = string.Empty;
			vBCUFDest = decimal.Zero;
			vBCFCPUFDest = decimal.Zero;
			pFCPUFDest = decimal.Zero;
			pICMSUFDest = decimal.Zero;
			pICMSInter = decimal.Zero;
			pICMSInterPart = decimal.Zero;
			vFCPUFDest = decimal.Zero;
			vICMSUFDest = decimal.Zero;
			vICMSUFRemet = decimal.Zero;
			Relacionado__Ide = Guid.Empty;
			Vendedor__Codigo = 0;
			SomaComissao = false;
			// Date members get this fixed DateTime rather than DateTime.MinValue, so code testing
			// for an unset date has to compare against this value.
			Cancelado_Data = new DateTime(1900, 1, 1);
			Cancelado_Comentario = string.Empty;
			Save_Machine_Name = string.Empty;
			Save_Versao = string.Empty;
			Impressao_Data = new DateTime(1900, 1, 1);
			Impressao_Por = 0;
			Adicional__Tipo = 0;
			Pedido_Filial = 0;
			Valor_Promocao = decimal.Zero;
			// Set to true here, so commission is calculated by default.
			Calcula_Comissao = true;
			Save_Machine_Mac = string.Empty;
			Machine_Mac_Alteracao = string.Empty;
			Machine_Name_Alteracao = string.Empty;
			Liberar_Movimento = 0;
			Delivery__Ide = Guid.Empty;
			vBCFCP = decimal.Zero;
			pFCP = decimal.Zero;
			vFCP = decimal.Zero;
			vBCFCPST = decimal.Zero;
			pFCPST = decimal.Zero;
			vFCPST = decimal.Zero;
			vBCFCPSTRet = decimal.Zero;
			pFCPSTRet = decimal.Zero;
			vFCPSTRet = decimal.Zero;
			CodEnqIPI = 0;
			Contagem_Digitado = new decimal(0, 0, 0, false, 2);
			Base_ICMS_ST_Ret = new decimal(0, 0, 0, false, 2);
			Valor_ICMS_ST_Ret = new decimal(0, 0, 0, false, 2);
			ICMS_Perc_ST_Ret = new decimal(0, 0, 0, false, 2);
			Base_ICMS_ST_Ret_UF_Dest = new decimal(0, 0, 0, false, 2);
			Valor_ICMS_ST_Ret_UF_Dest = new decimal(0, 0, 0, false, 2);
			ICMS_Perc_ST_Ret_UF_Dest = new decimal(0, 0, 0, false, 2);
			DctfNatRecPIS = string.Empty;
			DctfNatRecCofins = string.Empty;
			IPI_CST = string.Empty;
			PIS_CST = string.Empty;
			PIS_Perc = new decimal(0, 0, 0, false, 2);
			COFINS_CST = string.Empty;
			COFINS_Perc = new decimal(0, 0, 0, false, 2);
			CSOSN = string.Empty;
			pRedBC = new decimal(0, 0, 0, false, 2);
			pRedBCST = new decimal(0, 0, 0, false, 2);
			vICMSDeson = new decimal(0, 0, 0, false, 2);
			vICMSOp = new decimal(0, 0, 0, false, 2);
			pDif = new decimal(0, 0, 0, false, 2);
			vICMSDif = new decimal(0, 0, 0, false, 2);
			ICMS_BC_MVA = new decimal(0, 0, 0, false, 2);
			Efetivado_Estoque = false;
			Efetivado_Estoque_Data = new DateTime(1900, 1, 1);
			Efetivado_Estoque_Por = Guid.Empty;
			Efetivado_Estoque_Machine_Mac = string.Empty;
			Efetivado_Estoque_Machine_Name = string.Empty;
			Efetivado_Estoque_Versao = string.Empty;
			Desefetivado_Estoque = false;
			Desefetivado_Estoque_Data = new DateTime(1900, 1, 1);
			Desefetivado_Estoque_Por = Guid.Empty;
			Desefetivado_Estoque_Machine_Mac = string.Empty;
			Desefetivado_Estoque_Machine_Name = string.Empty;
			Desefetivado_Estoque_Versao = string.Empty;
			Efetivado_Estoque_Bridge = false;
			Desefetivado_Estoque_Bridge = false;
			Data_Lancamento = new DateTime(1900, 1, 1);
			xPed = string.Empty;
			nItemPed = string.Empty;
			IcmsEfetivoBc = decimal.Zero;
			IcmsEfetivoPerc = decimal.Zero;
			IcmsEfetivoPercRedBc = decimal.Zero;
			IcmsEfetivoValor = decimal.Zero;
			DiminuirIcmsDesonerado = true;
			DataAcerto = new DateTime(1900, 1, 1);
			EmprestimoTotalPendente = decimal.Zero;
			QtdeConvertida = decimal.Zero;
			TokenBridge = Guid.Empty;
			AlteradoXml = false;
			AlteradoXmlPor = Guid.Empty;
			MotivoCancelamento__Ide = Guid.Empty;
			NatRecPisCofins = string.Empty;
			FormaPagamentoDesconto = FormaPagamentoJuros = 0;
			IdMercos = 0;
			IssCodigoDeducao = IssExigibilidade = IssCst = 0;
			IssRetido = false;
			IssDeducao = IssProcessoSuspensao = string.Empty;
			// Chained assignment gives every field in the chain the same scale-2 zero; decimal is
			// a value type, so later writes to one field do not affect the others.
			IrrfValor = IrrfPerc = CsllValor = CsllPerc = ValorComissaoComissionado2 = ValorComissaoComissionado1 = CustoMedio = IssOutrasValor = IssCppValor = IssCsllValor = IssIrValor = IssInssValor = IssCofinsValor = IssPisValor = IssOutrasPerc = IssCppPerc = IssCsllPerc = IssIrPerc = IssInssPerc = IssCofinsPerc = IssPisPerc = IssValor = IssPerc = new decimal(0, 0, 0, false, 2);
			MovimentoRelacionado__Ide = ProdutoGrade__Ide = Guid.Empty;
			ValorDifal = decimal.Zero;
			ValorAntecipacaoIcms = decimal.Zero;
			ValorAproximadoTributosEstadual = new decimal(0, 0, 0, false, 2);
			ValorAproximadoTributosMunicipal = new decimal(0, 0, 0, false, 2);
			MotivoCancelamento = string.Empty;
			MotivoDescontoAcrescimo = string.Empty;
			MotivoDescontoAcrescimo__Ide = Guid.Empty;
			IcmsStSomaTotal = false;
			Adicional__PermiteRemover = false;
			QtdeConferencia = decimal.Zero;
			DimensaoProfundidade = DimensaoAltura = DimensaoLargura = 0;
			InformarIcmsStDesonerado = false;
			ValorIcmsStDesonerado = new decimal(0, 0, 0, false, 2);
			PercFcpDif = new decimal(0, 0, 0, false, 2);
			ValorFcpDif = new decimal(0, 0, 0, false, 2);
			ValorFcpEfet = new decimal(0, 0, 0, false, 2);
			SomaPisSt = false;
			SomaCofinsSt = false;
			BasePisSt = new decimal(0, 0, 0, false, 2);
			BaseCofinsSt = new decimal(0, 0, 0, false, 2);
			PisPercSt = new decimal(0, 0, 0, false, 2);
			CofinsPercSt = new decimal(0, 0, 0, false, 2);
			ValorPisSt = new decimal(0, 0, 0, false, 2);
			// Zeroes the selective-tax and IBS/CBS fields and a few ICMS/COFINS ones in one chain,
			// all with scale 2.
			vRedBCBM = pRedBCBM = vCredPresCbs = vCredPresIbs = pCredPresCbs = pCredPresIbs = vBcCredPres = vTribCbs = vTribIbsMun = vTribIbsUf = pAliqCbs = pAliqIbsMun = pAliqIbsUf = vTotCbsMonoItem = vTotIbsMonoItem = vCbsMonoDif = vIbsMonoDif = pDifMonoCbs = pDifMonoIbs = vCbsMonoRet = vIbsMonoRet = adRemCbsRet = adRemIbsRet = vCbsMonoReten = vIbsMonoReten = adRemCbsReten = adRemIbsReten = vCbsMono = vIbsMono = adRemCbs = adRemIbs = vCbs = pAliqEfetCbs = pRedAliqCbs = vDevTribCbs = vDifCbs = pDifCbs = pCbs = pRedutor = vIbsMun = pAliqEfetIbsMun = pRedAliqIbsMun = vDevTribIbsMun = vDifIbsMun = pDifIbsMun = pIbsMun = vIbsUf = pAliqEfetIbsUf = pRedAliqIbsUf = vDevTribIbsUf = vDifIbsUf = pDifIbsUf = pIbsUf = vBcIbsCbs = vIs = vBcIs = pIsEspec = pIs = ValorIcmsSubstituto = ValorCofinsSt = new decimal(0, 0, 0, false, 2);
			// These monophasic and presumed-credit fields get the integer literal 0, so their zero
			// has scale 0.
			AdRemIcmsMonofasicoReducao = CreditoPresumidoValor = CreditoPresumidoPerc = PercentualDiferimentoMonofasico = AdRemIcmsMonofasicoRetido = PercentualDestinoAdRemIcmsMonofasicoRetencao = AdRemIcmsMonofasico = 0;
			cIndOpIss = nBM = CodigoBenefRbc = CreditoPresumidoCodigoBenef = CstIs = cClassTribIs = CstIbsCbs = cClassTribIbsCbs = string.Empty;
			// Gives DadoUltimaCompra a fresh object so readers of this line do not need a null
			// check on a new instance.
			DadoUltimaCompra = new ProdutoUltimaCompraDFe();
			ComissaoVendedor2 = ProdutoPercentualBiodisel = 0;
			TpRetIssqn = TpImunidade = TribIssqn = tpSusp = 0;
		}

		/// <summary>
		/// Total discount of the line, made of the item discount, promotion amount and
		/// payment-method discount. The sum goes through getRound with 2 and
		/// TipoArredondamento.Padrao, so every base below uses this value after that step; for
		/// example 10.00 + 2.50 + 0.75 gives 13.25.
		/// </summary>
		public decimal getValorDescontoTotal
		{
			get
			{
				return (Desc_Valor + Valor_Promocao + FormaPagamentoDesconto).getRound(2, TipoArredondamento.Padrao);
			}
		}

		/// <summary>
		/// Accessory expenses of the line: raw Valor_Outro plus payment-method interest, plus both
		/// commissions when SomaComissao is true. Unlike the discount total this sum is not passed
		/// through getRound.
		/// </summary>
		public decimal getValorOutro
		{
			get
			{
				return Valor_Outro + FormaPagamentoJuros + (SomaComissao ? getTotalComissao() : decimal.Zero);
			}
		}

		/// <summary>
		/// Common base shared by the tax bases: gross value minus total discount plus insurance.
		/// With Valor_Total 100.00, discount 13.25 and Valor_Seguro 5.00 it yields 91.75; freight
		/// and accessory expenses are added only by the specific base methods.
		/// </summary>
		public decimal TotalBaseImposto
		{
			get
			{
				return Valor_Total - getValorDescontoTotal + Valor_Seguro;
			}
		}

		/// <summary>
		/// ICMS base before any modality adjustment; each flag adds freight, IPI or accessory
		/// expenses (getValorOutro) to TotalBaseImposto. With base 91.75, freight 10.00 and only
		/// the freight flag set it returns 101.75. The result is not rounded here; calcBaseIcms
		/// passes it through getRound.
		/// </summary>
		public decimal TotalBaseIcms(bool bcIcmsSomaFrete, bool bcIcmsSomaIpi, bool bcIcmsSomaDespesaAcessorias)
		{
			return TotalBaseImposto
				+ (bcIcmsSomaFrete ? Valor_Frete : decimal.Zero)
				+ (bcIcmsSomaIpi ? Valor_IPI : decimal.Zero)
				+ (bcIcmsSomaDespesaAcessorias ? getValorOutro : decimal.Zero);
		}

		/// <summary>
		/// Same formula as TotalBaseIcms, fed by the separate ICMS ST flags so the two bases can
		/// differ for the same line.
		/// </summary>
		public decimal TotalBaseIcmsSt(bool bcIcmsStSomaFrete, bool bcIcmsStSomaIpi, bool bcIcmsStSomaDespesaAcessorias)
		{
			return TotalBaseImposto
				+ (bcIcmsStSomaFrete ? Valor_Frete : decimal.Zero)
				+ (bcIcmsStSomaIpi ? Valor_IPI : decimal.Zero)
				+ (bcIcmsStSomaDespesaAcessorias ? getValorOutro : decimal.Zero);
		}

		/// <summary>
		/// IPI base always includes accessory expenses; only freight is optional. Example: base
		/// 91.75, getValorOutro 4.00, freight excluded gives 95.75.
		/// </summary>
		public decimal TotalBaseIpi(bool bcIpiSomaFrete)
		{
			return TotalBaseImposto
				+ (bcIpiSomaFrete ? Valor_Frete : decimal.Zero)
				+ getValorOutro;
		}

		/// <summary>
		/// PIS/COFINS base includes accessory expenses and, when deduzirIcms is true, subtracts the
		/// ICMS value stored in Valor_ICMS, so ICMS must be calculated first for the deduction to
		/// be right.
		/// </summary>
		public decimal TotalBasePisCofins(bool deduzirIcms)
		{
			return TotalBaseImposto
				+ getValorOutro
				- (deduzirIcms ? Valor_ICMS : decimal.Zero);
		}

		/// <summary>
		/// Sum of both salesperson commissions with no rounding; used by getValorOutro when
		/// SomaComissao is true.
		/// </summary>
		public decimal getTotalComissao()
		{
			return Comissao + ComissaoVendedor2;
		}

		/// <summary>
		/// Monophasic ICMS value chosen by code: 02 multiplies the taxable quantity by the ad rem
		/// amount, 15 uses the reduced ad rem from getAdRemIcmsMonofasicoProprioRetencao, 53 keeps
		/// the operation value minus its deferred share, and any other code returns zero. Each
		/// result goes through getRound with 2.
		/// </summary>
		public decimal getValorIcmsMonofasico
		{
			get
			{
				if(isIcmsMonofasicoProprio())
				{
					return (getQuantidadeMonofasicoTributavel * AdRemIcmsMonofasico).getRound(2);
				}
				else if(isIcmsMonofasicoRetencao())
				{
					return (getQuantidadeMonofasicoTributavel * getAdRemIcmsMonofasicoProprioRetencao()).getRound(2);
				}
				else if(isIcmsMonofasicoDiferimento())
				{
					// The deferred share is computed from the same operation value, so the result
					// is that value times the part not deferred; getValorIcmsMonofasicoOperacao is
					// called twice but returns the same amount each time.
					return (getValorIcmsMonofasicoOperacao() - (getValorIcmsMonofasicoOperacao() * PercentualDiferimentoMonofasico.toPercent())).getRound(2);
				}
				else
				{
					return decimal.Zero;
				}
			}
		}

		/// <summary>
		/// Picks the code that drives the monophasic checks: CSOSN when not empty, otherwise
		/// ICMS_CST. Callers call Equals on the result, so ICMS_CST must not be null when CSOSN is
		/// empty or those calls throw NullReferenceException.
		/// </summary>
		public string getCsosnOrCstSemOrigem()
		{
			if(!CSOSN.isEmpty())
			{
				return CSOSN;
			}
			return ICMS_CST;
		}

		/// <summary>
		/// True only for code "02", compared as an exact ordinal string.
		/// </summary>
		public bool isIcmsMonofasicoProprio()
		{
			return getCsosnOrCstSemOrigem().Equals("02");
		}

		/// <summary>
		/// True only for code "15".
		/// </summary>
		public bool isIcmsMonofasicoRetencao()
		{
			return getCsosnOrCstSemOrigem().Equals("15");
		}

		/// <summary>
		/// True only for code "53".
		/// </summary>
		public bool isIcmsMonofasicoDiferimento()
		{
			return getCsosnOrCstSemOrigem().Equals("53");
		}

		/// <summary>
		/// Quantity the monophasic ad rem is multiplied by. The list from ClasseImpostoDFe is
		/// checked first, so any code in it gets the full Qtde even if it is "15"; otherwise "15"
		/// gets Qtde reduced by the biodiesel percentage through getRound with 4, and every other
		/// code gets zero.
		/// </summary>
		public decimal getQuantidadeMonofasicoTributavel
		{
			get
			{
				if(ClasseImpostoDFe.listCstMonofasicoParaCalculoQuantidadeAndAdRem().Contains(getCsosnOrCstSemOrigem()))
				{
					return Qtde;
				}
				else if(isIcmsMonofasicoRetencao())
				{
					return (Qtde - (Qtde * ProdutoPercentualBiodisel.toPercent())).getRound(4);
				}
				else
				{
					return decimal.Zero;
				}
			}
		}

		/// <summary>
		/// Ad rem amount reduced by AdRemIcmsMonofasicoReducao, passed through getRound with 4
		/// before it is multiplied by the quantity in getValorIcmsMonofasico.
		/// </summary>
		public decimal getAdRemIcmsMonofasicoProprioRetencao()
		{
			return (AdRemIcmsMonofasico - (AdRemIcmsMonofasico * AdRemIcmsMonofasicoReducao.toPercent())).getRound(4);
		}

		/// <summary>
		/// Uses Qtde directly rather than the taxable quantity, so the CST 53 path does not depend
		/// on the quantity list or the biodiesel percentage.
		/// </summary>
		public decimal getValorIcmsMonofasicoOperacao()
		{
			return (Qtde * AdRemIcmsMonofasico).getRound(2);
		}

		/// <summary>
		/// Selective-tax base: gross value plus insurance, freight and raw Valor_Outro, minus the
		/// total discount and the stored PIS, COFINS, ICMS, destination ICMS, FCP, destination FCP
		/// and monophasic ICMS, and minus ISS when it is not retained. Commissions and payment
		/// interest are not added here because raw Valor_Outro is used instead of getValorOutro.
		/// All those tax fields must already be filled, since they are read as stored.
		/// </summary>
		public decimal TotalBaseImpostoIs()
		{
			decimal v = Valor_Total
				+ Valor_Seguro
				+ Valor_Frete
				+ Valor_Outro
				- getValorDescontoTotal
				- Valor_PIS
				- Valor_COFINS
				- Valor_ICMS
				- vICMSUFDest
				- vFCP
				- vFCPUFDest
				- getValorIcmsMonofasico
				- (IssRetido ? 0 : IssValor);

			// PIS ST is the last deduction: subtracted when SomaPisSt is false, kept when it is
			// true.
			return SomaPisSt ? v : v - ValorPisSt;
		}

		/// <summary>
		/// IBS/CBS base is the selective-tax base with the selective tax itself added back, so vIs
		/// must be set before this is read.
		/// </summary>
		public decimal TotalBaseImpostoIbsCbs()
		{
			return TotalBaseImpostoIs() + vIs;
		}

		/// <summary>
		/// Computes the ICMS base for one line from the operation's tax class. It starts from
		/// TotalBaseIcms with the class's sum flags, then applies at most one of three adjustments:
		/// gross-up, MVA, or pauta/tabulated-price limit. Finally, a base reduction, if configured,
		/// replaces the result.
		/// </summary>
		public decimal calcBaseIcms(ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
		{
			decimal baseIcms = TotalBaseIcms(
					classeImpostoOperacaoItem.BcIcmsSomaFrete,
					classeImpostoOperacaoItem.BcIcmsSomaIpi,
					classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias)
				.getRound(2);

			// Tax-included mode divides the unrounded base by one minus the ICMS rate, so the tax
			// becomes part of its own base; a rate that makes the divisor zero makes decimal
			// division throw DivideByZeroException.
			if(classeImpostoOperacaoItem.ImpostoIntegraBc)
			{
				baseIcms = (TotalBaseIcms(
						classeImpostoOperacaoItem.BcIcmsSomaFrete,
						classeImpostoOperacaoItem.BcIcmsSomaIpi,
						classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias)
					/ (decimal.One - classeImpostoOperacaoItem.IcmsPerc.toPercent()))
				.getRound(2);
			}
			else if((classeImpostoOperacaoItem.TipoBC.Equals(DFe.Util.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.ModalidadeBcIcms.Mva.toInt())) &&
				classeImpostoOperacaoItem.IcmsBcMva.isNotZero())
			{
				// MVA modality with a non-zero margin increases the already rounded base by that
				// margin through calcSomaPercFinal, to two places.
				baseIcms = baseIcms.calcSomaPercFinal(classeImpostoOperacaoItem.IcmsBcMva, 2);
			}
			else if(classeImpostoOperacaoItem.IcmsBcMva.isGreaterThanZero())
			{
				// Outside MVA, a positive IcmsBcMva is read as a per-unit amount: pauta always
				// replaces the base with Qtde times that amount, and tabulated price only caps it.
				// Example: Qtde 10 and amount 3.50 give 35.00, so a 40.00 base becomes 35.00 while
				// a 30.00 base stays 30.00.
				if((classeImpostoOperacaoItem.TipoBC.Equals(DFe.Util.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.ModalidadeBcIcms.Pauta.toInt()) ||
					(classeImpostoOperacaoItem.TipoBC.Equals(DFe.Util.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.ModalidadeBcIcms.PrecoTabelado.toInt()) &&
					baseIcms > (Qtde * classeImpostoOperacaoItem.IcmsBcMva).getRound(2))))
				{
					baseIcms = (Qtde * classeImpostoOperacaoItem.IcmsBcMva).getRound(2);
				}
			}

			// A non-zero reduction recomputes from the unadjusted TotalBaseIcms and applies the
			// percentage discount, so any gross-up, MVA or pauta result from the branches above is
			// replaced, not reduced.
			if(classeImpostoOperacaoItem.IcmsPercRedBc.isNotZero())
			{
				baseIcms = TotalBaseIcms(
						classeImpostoOperacaoItem.BcIcmsSomaFrete,
						classeImpostoOperacaoItem.BcIcmsSomaIpi,
						classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias)
					.applyDescontoPerc(classeImpostoOperacaoItem.IcmsPercRedBc, 2, TipoArredondamento.Padrao)
					.getRound(2);
			}

			// Returned value is not stored; callers must assign it to Base_ICMS themselves if the
			// line should keep it.
			return baseIcms;
		}
	}
}
