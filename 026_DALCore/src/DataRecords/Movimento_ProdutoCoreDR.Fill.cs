/*
 * Reads the row a SqlDataReader is on and builds one Movimento_Produto object from it. The single
 * method, fill, creates an empty entity and then copies one column per property. For each one it
 * picks a typed helper called on the reader: toGuid, toString, toInt, toDecimal, toBool or
 * toDateTime. Each helper argument is a member reachable from this class that has the same name as
 * the property it fills, so the mapping depends on those names and the entity's properties staying
 * aligned. Nothing is computed, compared or validated here; every value is stored exactly as its
 * helper returns it.
 */
using System.Data.SqlClient;
using DALCore.Databases;
using Entity;
using Util;
using Util.Extensions;

namespace DALCore.DataRecords
{
	public partial class Movimento_ProdutoCoreDR : DataRecord<Movimento_Produto>
	{
		/// <summary>
		/// Because this overrides the DataRecord&lt;Movimento_Produto&gt; method, it can also be
		/// reached through base-typed references. fill never calls Read on dr itself, so it maps
		/// whichever row the reader is on when it is called. Calling it once after each successful
		/// Read gives one new, unshared object per row.
		/// </summary>
		public override Movimento_Produto fill(SqlDataReader dr)
		{
			// A fresh instance is made on every call. Any property not assigned below keeps
			// whatever the Movimento_Produto constructor or initializers give it, so a new column
			// left out of this list is not loaded, and nothing fails.
			Movimento_Produto i = new Movimento_Produto();
			// The row's own key is read as a Guid, while Filial__Codigo and Sequencia are read as
			// ints. All three are filled independently and never checked against each other.
			i.Ide = dr.toGuid(Ide);
			i.Tipo = dr.toString(Tipo);
			i.Filial__Codigo = dr.toInt(Filial__Codigo);
			i.Sequencia = dr.toInt(Sequencia);
			// Movimento__Ide carries the Guid of a related movement and Linha an int position.
			// Nothing here confirms that the referenced movement exists.
			i.Movimento__Ide = dr.toGuid(Movimento__Ide);
			i.Linha = dr.toInt(Linha);
			i.Produto__Codigo = dr.toString(Produto__Codigo);
			// Quantities and money amounts are copied as stored. For example, a row holding
			// Valor_Total 100, Desc_Valor 10 and Valor_Final 95 yields an object with Valor_Final
			// 95, because no total is recomputed from the others in this method.
			i.Qtde = dr.toDecimal(Qtde);
			i.Valor_Unit = dr.toDecimal(Valor_Unit);
			i.Valor_Total = dr.toDecimal(Valor_Total);
			i.Desc_Valor = dr.toDecimal(Desc_Valor);
			i.Valor_Final = dr.toDecimal(Valor_Final);
			i.Base_ICMS = dr.toDecimal(Base_ICMS);
			i.Valor_ICMS = dr.toDecimal(Valor_ICMS);
			i.Base_ICMS_ST = dr.toDecimal(Base_ICMS_ST);
			i.Valor_ICMS_ST = dr.toDecimal(Valor_ICMS_ST);
			i.Valor_PIS = dr.toDecimal(Valor_PIS);
			i.Valor_COFINS = dr.toDecimal(Valor_COFINS);
			i.Valor_Aprox_Trib = dr.toDecimal(Valor_Aprox_Trib);
			// Situation codes such as ICMS_CST and PIS_COFINS_ST go through toString and stay
			// text, whereas CFOP and CFOP_Original below are read as ints.
			i.ICMS_CST = dr.toString(ICMS_CST);
			i.PIS_COFINS_ST = dr.toString(PIS_COFINS_ST);
			i.CFOP = dr.toInt(CFOP);
			// CFOP and CFOP_Original come from two separate columns, so the object can hold two
			// different values side by side.
			i.CFOP_Original = dr.toInt(CFOP_Original);
			i.Total_Custo = dr.toDecimal(Total_Custo);
			i.ICMS_Perc = dr.toDecimal(ICMS_Perc);
			i.Perc_Cred_ICMS = dr.toDecimal(Perc_Cred_ICMS);
			i.Valor_Cred_ICMS = dr.toDecimal(Valor_Cred_ICMS);
			i.ICMS_BCST_MVA = dr.toDecimal(ICMS_BCST_MVA);
			i.ICMS_Perc_ST = dr.toDecimal(ICMS_Perc_ST);
			i.Valor_Frete = dr.toDecimal(Valor_Frete);
			i.Valor_Seguro = dr.toDecimal(Valor_Seguro);
			i.Valor_Outro = dr.toDecimal(Valor_Outro);
			i.Base_IPI = dr.toDecimal(Base_IPI);
			i.Valor_IPI = dr.toDecimal(Valor_IPI);
			i.Base_PIS = dr.toDecimal(Base_PIS);
			i.Base_COFINS = dr.toDecimal(Base_COFINS);
			i.Produto__Tipo = dr.toString(Produto__Tipo);
			i.Produto__Codigo_Grade = dr.toString(Produto__Codigo_Grade);
			// Produto__Tamanho and Produto__Cor are int codes, and Tamanho__Ide and Cor__Ide near
			// the end are Guids. Both forms are loaded, and neither is derived from the other.
			i.Produto__Tamanho = dr.toInt(Produto__Tamanho);
			i.Produto__Cor = dr.toInt(Produto__Cor);
			i.Comissao = dr.toDecimal(Comissao);
			i.Complemento = dr.toString(Complemento);
			// The short lowercase names use the same decimal helper as the longer names. Only the
			// helper choice decides how a column is converted; the naming style does not.
			i.vBCUFDest = dr.toDecimal(vBCUFDest);
			i.vBCFCPUFDest = dr.toDecimal(vBCFCPUFDest);
			i.pFCPUFDest = dr.toDecimal(pFCPUFDest);
			i.pICMSUFDest = dr.toDecimal(pICMSUFDest);
			i.pICMSInter = dr.toDecimal(pICMSInter);
			i.pICMSInterPart = dr.toDecimal(pICMSInterPart);
			i.vFCPUFDest = dr.toDecimal(vFCPUFDest);
			i.vICMSUFDest = dr.toDecimal(vICMSUFDest);
			i.vICMSUFRemet = dr.toDecimal(vICMSUFRemet);
			// Vendedor__Codigo is an int here, and Vendedor__Ide and Vendedor2__Ide further down
			// are separate Guid columns. Changing one of these in the database does not update the
			// others in this object.
			i.Relacionado__Ide = dr.toGuid(Relacionado__Ide);
			i.Tabela_Preco__Ide = dr.toGuid(Tabela_Preco__Ide);
			i.Vendedor__Codigo = dr.toInt(Vendedor__Codigo);
			// Flags such as SomaComissao use toBool. A new flag column should use the same helper
			// so that the property type and the read agree.
			i.SomaComissao = dr.toBool(SomaComissao);
			// The cancellation date, employee int and comment are read here. The Guid form of the
			// employee, Cancelado_Funcionario__Ide, comes from its own column further down.
			i.Cancelado_Data = dr.toDateTime(Cancelado_Data);
			i.Cancelado_Funcionario = dr.toInt(Cancelado_Funcionario);
			i.Cancelado_Comentario = dr.toString(Cancelado_Comentario);
			i.Save_Machine_Name = dr.toString(Save_Machine_Name);
			i.Save_Versao = dr.toString(Save_Versao);
			i.Impressao_Data = dr.toDateTime(Impressao_Data);
			i.Impressao_Por = dr.toInt(Impressao_Por);
			i.Adicional__Tipo = dr.toInt(Adicional__Tipo);
			i.Pedido_Filial = dr.toInt(Pedido_Filial);
			i.Valor_Promocao = dr.toDecimal(Valor_Promocao);
			i.Calcula_Comissao = dr.toBool(Calcula_Comissao);
			// Int helpers can also feed decimal properties, because C# converts int to decimal
			// implicitly. A wrong helper choice on such a line still compiles, so each helper has
			// to be checked by hand against the column's stored type.
			i.Liberar_Movimento = dr.toInt(Liberar_Movimento);
			i.Save_Machine_Mac = dr.toString(Save_Machine_Mac);
			i.Qtde_Estoque_Atual = dr.toDecimal(Qtde_Estoque_Atual);
			i.Machine_Name_Alteracao = dr.toString(Machine_Name_Alteracao);
			i.Machine_Mac_Alteracao = dr.toString(Machine_Mac_Alteracao);
			// Each FCP group reads a base, a percentage and a value for plain, ST and retained ST,
			// all as decimals. The value is not recalculated from the base and percentage.
			i.vBCFCP = dr.toDecimal(vBCFCP);
			i.pFCP = dr.toDecimal(pFCP);
			i.vFCP = dr.toDecimal(vFCP);
			i.vBCFCPST = dr.toDecimal(vBCFCPST);
			i.pFCPST = dr.toDecimal(pFCPST);
			i.vFCPST = dr.toDecimal(vFCPST);
			i.vBCFCPSTRet = dr.toDecimal(vBCFCPSTRet);
			i.pFCPSTRet = dr.toDecimal(pFCPSTRet);
			i.vFCPSTRet = dr.toDecimal(vFCPSTRet);
			i.CodEnqIPI = dr.toInt(CodEnqIPI);
			i.Base_ICMS_ST_Ret = dr.toDecimal(Base_ICMS_ST_Ret);
			i.Valor_ICMS_ST_Ret = dr.toDecimal(Valor_ICMS_ST_Ret);
			i.ICMS_Perc_ST_Ret = dr.toDecimal(ICMS_Perc_ST_Ret);
			// The IPI, PIS and COFINS CST codes are strings, while their percentages directly
			// after them are decimals.
			i.IPI_CST = dr.toString(IPI_CST);
			i.PIS_CST = dr.toString(PIS_CST);
			i.COFINS_CST = dr.toString(COFINS_CST);
			i.PIS_Perc = dr.toDecimal(PIS_Perc);
			i.COFINS_Perc = dr.toDecimal(COFINS_Perc);
			i.Origem_Mercadoria = dr.toInt(Origem_Mercadoria);
			i.CSOSN = dr.toString(CSOSN);
			i.modBC = dr.toInt(modBC);
			i.modBCST = dr.toInt(modBCST);
			i.pRedBC = dr.toDecimal(pRedBC);
			i.pRedBCST = dr.toDecimal(pRedBCST);
			i.vICMSDeson = dr.toDecimal(vICMSDeson);
			i.motDesICMS = dr.toInt(motDesICMS);
			i.vICMSOp = dr.toDecimal(vICMSOp);
			i.pDif = dr.toDecimal(pDif);
			i.vICMSDif = dr.toDecimal(vICMSDif);
			i.ICMS_BC_MVA = dr.toDecimal(ICMS_BC_MVA);
			i.Base_ICMS_ST_Ret_UF_Dest = dr.toDecimal(Base_ICMS_ST_Ret_UF_Dest);
			i.Valor_ICMS_ST_Ret_UF_Dest = dr.toDecimal(Valor_ICMS_ST_Ret_UF_Dest);
			i.ICMS_Perc_ST_Ret_UF_Dest = dr.toDecimal(ICMS_Perc_ST_Ret_UF_Dest);
			i.Contagem_Digitado = dr.toDecimal(Contagem_Digitado);
			i.Delivery__Ide = dr.toGuid(Delivery__Ide);
			i.Vendedor__Ide = dr.toGuid(Vendedor__Ide);
			i.Cancelado_Funcionario__Ide = dr.toGuid(Cancelado_Funcionario__Ide);
			i.Movimento_Origem__Ide = dr.toGuid(Movimento_Origem__Ide);
			// Data_Lancamento and the other DateTime columns go through toDateTime. How an empty
			// column comes out depends on that helper.
			i.Data_Lancamento = dr.toDateTime(Data_Lancamento);
			// The stock-posting audit set holds a flag, a date, a Guid author, machine MAC and
			// name, and a version string. Desefetivado_Estoque mirrors this set below.
			i.Efetivado_Estoque = dr.toBool(Efetivado_Estoque);
			i.Efetivado_Estoque_Data = dr.toDateTime(Efetivado_Estoque_Data);
			i.Efetivado_Estoque_Por = dr.toGuid(Efetivado_Estoque_Por);
			i.Efetivado_Estoque_Machine_Mac = dr.toString(Efetivado_Estoque_Machine_Mac);
			i.Efetivado_Estoque_Machine_Name = dr.toString(Efetivado_Estoque_Machine_Name);
			i.Efetivado_Estoque_Versao = dr.toString(Efetivado_Estoque_Versao);
			// The reversal flag is read from its own column, independently of Efetivado_Estoque,
			// so both can come out true for the same row.
			i.Desefetivado_Estoque = dr.toBool(Desefetivado_Estoque);
			i.Desefetivado_Estoque_Data = dr.toDateTime(Desefetivado_Estoque_Data);
			i.Desefetivado_Estoque_Por = dr.toGuid(Desefetivado_Estoque_Por);
			i.Desefetivado_Estoque_Machine_Mac = dr.toString(Desefetivado_Estoque_Machine_Mac);
			i.Desefetivado_Estoque_Machine_Name = dr.toString(Desefetivado_Estoque_Machine_Name);
			i.Desefetivado_Estoque_Versao = dr.toString(Desefetivado_Estoque_Versao);
			// The two Bridge flags are separate booleans from the posting and reversal flags
			// above.
			i.Efetivado_Estoque_Bridge = dr.toBool(Efetivado_Estoque_Bridge);
			i.Desefetivado_Estoque_Bridge = dr.toBool(Desefetivado_Estoque_Bridge);
			i.Tipo_Baixa_Composicao = dr.toInt(Tipo_Baixa_Composicao);
			i.xPed = dr.toString(xPed);
			i.nItemPed = dr.toString(nItemPed);
			i.DctfNatRecPIS = dr.toString(DctfNatRecPIS);
			i.DctfNatRecCofins = dr.toString(DctfNatRecCofins);
			i.DiminuirIcmsDesonerado = dr.toBool(DiminuirIcmsDesonerado);
			i.IcmsEfetivoPercRedBc = dr.toDecimal(IcmsEfetivoPercRedBc);
			i.IcmsEfetivoBc = dr.toDecimal(IcmsEfetivoBc);
			i.IcmsEfetivoPerc = dr.toDecimal(IcmsEfetivoPerc);
			i.IcmsEfetivoValor = dr.toDecimal(IcmsEfetivoValor);
			i.DataAcerto = dr.toDateTime(DataAcerto);
			i.EmprestimoTotalPendente = dr.toDecimal(EmprestimoTotalPendente);
			i.QtdeConvertida = dr.toDecimal(QtdeConvertida);
			// TokenBridge, AlteradoXmlPor and MotivoCancelamento__Ide are Guid columns, while the
			// text MotivoCancelamento is read further down as a separate string.
			i.TokenBridge = dr.toGuid(TokenBridge);
			i.AlteradoXml = dr.toBool(AlteradoXml);
			i.AlteradoXmlPor = dr.toGuid(AlteradoXmlPor);
			i.MotivoCancelamento__Ide = dr.toGuid(MotivoCancelamento__Ide);
			i.NatRecPisCofins = dr.toString(NatRecPisCofins);
			i.FormaPagamentoJuros = dr.toDecimal(FormaPagamentoJuros);
			i.FormaPagamentoDesconto = dr.toDecimal(FormaPagamentoDesconto);
			i.IdMercos = dr.toInt(IdMercos);
			i.Produto__Ide = dr.toGuid(Produto__Ide);
			i.ProdutoPromocao__Ide = dr.toGuid(ProdutoPromocao__Ide);
			// In the Iss block, IssCst, IssExigibilidade and IssCodigoDeducao are ints, IssRetido
			// is a flag, and the rest pair a percentage with a value for Pis, Cofins, Inss, Ir,
			// Csll, Cpp and Outras. Each half of every pair comes straight from the row.
			i.IssCst = dr.toInt(IssCst);
			i.IssExigibilidade = dr.toInt(IssExigibilidade);
			i.IssRetido = dr.toBool(IssRetido);
			i.IssPerc = dr.toDecimal(IssPerc);
			i.IssValor = dr.toDecimal(IssValor);
			i.IssProcessoSuspensao = dr.toString(IssProcessoSuspensao);
			i.IssCodigoDeducao = dr.toInt(IssCodigoDeducao);
			i.IssDeducao = dr.toString(IssDeducao);
			i.IssPisPerc = dr.toDecimal(IssPisPerc);
			i.IssCofinsPerc = dr.toDecimal(IssCofinsPerc);
			i.IssInssPerc = dr.toDecimal(IssInssPerc);
			i.IssIrPerc = dr.toDecimal(IssIrPerc);
			i.IssCsllPerc = dr.toDecimal(IssCsllPerc);
			i.IssCppPerc = dr.toDecimal(IssCppPerc);
			i.IssOutrasPerc = dr.toDecimal(IssOutrasPerc);
			i.IssPisValor = dr.toDecimal(IssPisValor);
			i.IssCofinsValor = dr.toDecimal(IssCofinsValor);
			i.IssInssValor = dr.toDecimal(IssInssValor);
			i.IssIrValor = dr.toDecimal(IssIrValor);
			i.IssCsllValor = dr.toDecimal(IssCsllValor);
			i.IssCppValor = dr.toDecimal(IssCppValor);
			i.IssOutrasValor = dr.toDecimal(IssOutrasValor);
			// The average cost and the two commission values are decimals.
			// ValorComissaoComissionado1 and 2 are kept apart from the Comissao percentage read
			// earlier.
			i.CustoMedio = dr.toDecimal(CustoMedio);
			i.ValorComissaoComissionado1 = dr.toDecimal(ValorComissaoComissionado1);
			i.ValorComissaoComissionado2 = dr.toDecimal(ValorComissaoComissionado2);
			i.MovimentoRelacionado__Ide = dr.toGuid(MovimentoRelacionado__Ide);
			i.ProdutoGrade__Ide = dr.toGuid(ProdutoGrade__Ide);
			i.ValorDifal = dr.toDecimal(ValorDifal);
			i.ValorAntecipacaoIcms = dr.toDecimal(ValorAntecipacaoIcms);
			i.ValorAproximadoTributosEstadual = dr.toDecimal(ValorAproximadoTributosEstadual);
			i.ValorAproximadoTributosMunicipal = dr.toDecimal(ValorAproximadoTributosMunicipal);
			i.MotivoCancelamento = dr.toString(MotivoCancelamento);
			i.MotivoDescontoAcrescimo = dr.toString(MotivoDescontoAcrescimo);
			i.MotivoDescontoAcrescimo__Ide = dr.toGuid(MotivoDescontoAcrescimo__Ide);
			// IcmsStSomaTotal and Adicional__PermiteRemover are flags. The three Dimensao columns
			// after them are decimal measurements.
			i.IcmsStSomaTotal = dr.toBool(IcmsStSomaTotal);
			i.Adicional__PermiteRemover = dr.toBool(Adicional__PermiteRemover);
			i.QtdeConferencia = dr.toDecimal(QtdeConferencia);
			i.DimensaoLargura = dr.toDecimal(DimensaoLargura);
			i.DimensaoAltura = dr.toDecimal(DimensaoAltura);
			i.DimensaoProfundidade = dr.toDecimal(DimensaoProfundidade);
			// Status is a plain int, and its values are not checked here.
			i.Status = dr.toInt(Status);
			i.InformarIcmsStDesonerado = dr.toBool(InformarIcmsStDesonerado);
			i.ValorIcmsStDesonerado = dr.toDecimal(ValorIcmsStDesonerado);
			i.MotDesIcmsSt = dr.toInt(MotDesIcmsSt);
			i.PercFcpDif = dr.toDecimal(PercFcpDif);
			i.ValorFcpDif = dr.toDecimal(ValorFcpDif);
			i.ValorFcpEfet = dr.toDecimal(ValorFcpEfet);
			// The PIS and COFINS ST block reads a flag, base, percentage and value for each tax in
			// parallel, with PIS always read before COFINS.
			i.SomaPisSt = dr.toBool(SomaPisSt);
			i.SomaCofinsSt = dr.toBool(SomaCofinsSt);
			i.BasePisSt = dr.toDecimal(BasePisSt);
			i.BaseCofinsSt = dr.toDecimal(BaseCofinsSt);
			i.PisPercSt = dr.toDecimal(PisPercSt);
			i.CofinsPercSt = dr.toDecimal(CofinsPercSt);
			i.ValorPisSt = dr.toDecimal(ValorPisSt);
			i.ValorCofinsSt = dr.toDecimal(ValorCofinsSt);
			i.QtdeConferenciaPedido = dr.toDecimal(QtdeConferenciaPedido);
			// SaveWeb and DataAlteracao are read like the other flag and date columns.
			i.SaveWeb = dr.toBool(SaveWeb);
			i.DataAlteracao = dr.toDateTime(DataAlteracao);
			// The monophasic ICMS amounts and percentages are all decimals, with no relation
			// enforced between them here.
			i.AdRemIcmsMonofasico = dr.toDecimal(AdRemIcmsMonofasico);
			i.PercentualDestinoAdRemIcmsMonofasicoRetencao = dr.toDecimal(PercentualDestinoAdRemIcmsMonofasicoRetencao);
			i.PercentualDiferimentoMonofasico = dr.toDecimal(PercentualDiferimentoMonofasico);
			i.AdRemIcmsMonofasicoRetido = dr.toDecimal(AdRemIcmsMonofasicoRetido);
			i.AdRemIcmsMonofasicoReducao = dr.toDecimal(AdRemIcmsMonofasicoReducao);
			i.ValorIcmsSubstituto = dr.toDecimal(ValorIcmsSubstituto);
			// Presumed credit reads a string benefit code, a percentage and a value.
			// CodigoBenefRbc and CodigoBenefUf are further string codes.
			i.CreditoPresumidoCodigoBenef = dr.toString(CreditoPresumidoCodigoBenef);
			i.CreditoPresumidoPerc = dr.toDecimal(CreditoPresumidoPerc);
			i.CreditoPresumidoValor = dr.toDecimal(CreditoPresumidoValor);
			i.CodigoBenefRbc = dr.toString(CodigoBenefRbc);
			i.Vendedor2__Ide = dr.toGuid(Vendedor2__Ide);
			i.ComissaoVendedor2 = dr.toDecimal(ComissaoVendedor2);
			i.FilialEfetivaEstoque = dr.toInt(FilialEfetivaEstoque);
			i.CodigoBenefUf = dr.toString(CodigoBenefUf);
			// The CSLL and IRRF percentages and values are read as separate decimal pairs.
			i.CsllPerc = dr.toDecimal(CsllPerc);
			i.CsllValor = dr.toDecimal(CsllValor);
			i.IrrfPerc = dr.toDecimal(IrrfPerc);
			i.IrrfValor = dr.toDecimal(IrrfValor);
			i.DescontoValeComprasCresceVendas = dr.toDecimal(DescontoValeComprasCresceVendas);
			i.QtdePromocaoCresceVendas = dr.toDecimal(QtdePromocaoCresceVendas);
			// The Is group keeps its two classification codes as strings and its rates, base and
			// value as decimals.
			i.CstIs = dr.toString(CstIs);
			i.cClassTribIs = dr.toString(cClassTribIs);
			i.pIs = dr.toDecimal(pIs);
			i.pIsEspec = dr.toDecimal(pIsEspec);
			i.vBcIs = dr.toDecimal(vBcIs);
			i.vIs = dr.toDecimal(vIs);
			// A single shared base, vBcIbsCbs, is followed by three parallel sets, for IbsUf,
			// IbsMun and Cbs, each listed in the order rate, deferral rate, deferral value,
			// returned value, rate reduction, effective rate and tax value.
			i.CstIbsCbs = dr.toString(CstIbsCbs);
			i.cClassTribIbsCbs = dr.toString(cClassTribIbsCbs);
			i.vBcIbsCbs = dr.toDecimal(vBcIbsCbs);
			i.pIbsUf = dr.toDecimal(pIbsUf);
			i.pDifIbsUf = dr.toDecimal(pDifIbsUf);
			i.vDifIbsUf = dr.toDecimal(vDifIbsUf);
			i.vDevTribIbsUf = dr.toDecimal(vDevTribIbsUf);
			i.pRedAliqIbsUf = dr.toDecimal(pRedAliqIbsUf);
			i.pAliqEfetIbsUf = dr.toDecimal(pAliqEfetIbsUf);
			i.vIbsUf = dr.toDecimal(vIbsUf);
			i.pIbsMun = dr.toDecimal(pIbsMun);
			i.pDifIbsMun = dr.toDecimal(pDifIbsMun);
			i.vDifIbsMun = dr.toDecimal(vDifIbsMun);
			i.vDevTribIbsMun = dr.toDecimal(vDevTribIbsMun);
			i.pRedAliqIbsMun = dr.toDecimal(pRedAliqIbsMun);
			i.pAliqEfetIbsMun = dr.toDecimal(pAliqEfetIbsMun);
			i.vIbsMun = dr.toDecimal(vIbsMun);
			i.pCbs = dr.toDecimal(pCbs);
			i.pDifCbs = dr.toDecimal(pDifCbs);
			i.vDifCbs = dr.toDecimal(vDifCbs);
			i.vDevTribCbs = dr.toDecimal(vDevTribCbs);
			i.pRedAliqCbs = dr.toDecimal(pRedAliqCbs);
			i.pAliqEfetCbs = dr.toDecimal(pAliqEfetCbs);
			i.vCbs = dr.toDecimal(vCbs);
			// The monophasic IBS and CBS amounts come in IBS/CBS pairs of rate and value for
			// plain, retention, retained and deferred cases.
			i.adRemIbs = dr.toDecimal(adRemIbs);
			i.adRemCbs = dr.toDecimal(adRemCbs);
			i.vIbsMono = dr.toDecimal(vIbsMono);
			i.vCbsMono = dr.toDecimal(vCbsMono);
			i.adRemIbsReten = dr.toDecimal(adRemIbsReten);
			i.adRemCbsReten = dr.toDecimal(adRemCbsReten);
			i.vIbsMonoReten = dr.toDecimal(vIbsMonoReten);
			i.vCbsMonoReten = dr.toDecimal(vCbsMonoReten);
			i.adRemIbsRet = dr.toDecimal(adRemIbsRet);
			i.adRemCbsRet = dr.toDecimal(adRemCbsRet);
			i.vIbsMonoRet = dr.toDecimal(vIbsMonoRet);
			i.vCbsMonoRet = dr.toDecimal(vCbsMonoRet);
			i.pDifMonoIbs = dr.toDecimal(pDifMonoIbs);
			i.pDifMonoCbs = dr.toDecimal(pDifMonoCbs);
			i.vIbsMonoDif = dr.toDecimal(vIbsMonoDif);
			i.vCbsMonoDif = dr.toDecimal(vCbsMonoDif);
			// The effective rates and regular-tax values for Uf, Mun and Cbs close the IBS/CBS
			// data as further decimals.
			i.pAliqIbsUf = dr.toDecimal(pAliqIbsUf);
			i.pAliqIbsMun = dr.toDecimal(pAliqIbsMun);
			i.pAliqCbs = dr.toDecimal(pAliqCbs);
			i.vTribIbsUf = dr.toDecimal(vTribIbsUf);
			i.vTribIbsMun = dr.toDecimal(vTribIbsMun);
			i.vTribCbs = dr.toDecimal(vTribCbs);
			// The presumed credit for IBS and CBS shares one base and one string code, then has a
			// percentage and a value for each tax.
			i.vBcCredPres = dr.toDecimal(vBcCredPres);
			i.cCredPres = dr.toString(cCredPres);
			i.pCredPresIbs = dr.toDecimal(pCredPresIbs);
			i.pCredPresCbs = dr.toDecimal(pCredPresCbs);
			i.vCredPresIbs = dr.toDecimal(vCredPresIbs);
			i.vCredPresCbs = dr.toDecimal(vCredPresCbs);
			i.MovimentoDevolvido__Ide = dr.toGuid(MovimentoDevolvido__Ide);
			// TribIssqn, TpImunidade, TpRetIssqn and tpSusp are ints, while cIndOpIss and nBM are
			// strings.
			i.TribIssqn = dr.toInt(TribIssqn);
			i.TpImunidade = dr.toInt(TpImunidade);
			i.TpRetIssqn = dr.toInt(TpRetIssqn);
			i.cIndOpIss = dr.toString(cIndOpIss);
			i.nBM = dr.toString(nBM);
			i.pRedBCBM = dr.toDecimal(pRedBCBM);
			i.vRedBCBM = dr.toDecimal(vRedBCBM);
			i.tpSusp = dr.toInt(tpSusp);
			// The size and colour Guids are the last columns read. They sit alongside the int
			// Produto__Tamanho and Produto__Cor codes.
			i.Tamanho__Ide = dr.toGuid(Tamanho__Ide);
			i.Cor__Ide = dr.toGuid(Cor__Ide);
			// i is always a new object, so fill never returns null. It returns the entity without
			// any further checks.
			return i;
		}
	}
}
