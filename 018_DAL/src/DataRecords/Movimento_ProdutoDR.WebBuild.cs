/*
 * Fills a Movimento_ProdutoDR record from a SqlDataReader. Each of 242 properties gets the int
 * that SqlFunction.getIndex<int> returns when it is given the reader and a lambda that reads that
 * same property. buildForWeb returns nothing and works only by changing this instance. Control
 * runs straight through the assignments in source order, with no branches or loops, so every call
 * overwrites the same set of properties. The method itself makes no calls on the reader and only
 * passes it to each getIndex call, so the reader's state when buildForWeb starts is what the first
 * call receives.
 */
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;

namespace DAL.DataRecords
{
    public partial class Movimento_ProdutoDR : Movimento_ProdutoCoreDR
    {
        /// <summary>
        /// The reader parameter is written as System.Data.SqlClient.SqlDataReader because no using
        /// for that namespace appears. A reader from Microsoft.Data.SqlClient is a different type
        /// and cannot be passed here. Each statement assigns the result of getIndex&lt;int&gt; to
        /// the property its lambda reads, so after a complete run every listed property holds a
        /// value produced for its own name. If any call throws, the properties above it already
        /// hold new values and those below keep their old ones. No try block restores them.
        /// </summary>
        public void buildForWeb(System.Data.SqlClient.SqlDataReader dr)
        {
            // In a property assignment, C# evaluates the right side fully before it calls the
            // setter. While getIndex runs, Filial__Codigo still holds its earlier value. For
            // example, if it was 7 and getIndex evaluates the lambda, the lambda yields 7, and
            // only after getIndex returns does the new int replace it. The lambda captures this
            // rather than a copy of the value, so any read goes through the instance.
            this.Filial__Codigo = SqlFunction.getIndex<int>(() => (this.Filial__Codigo), dr);
            // The lambda and the assignment target must name the same member. Suppose a copied
            // line kept Sequencia on the left but Linha inside the lambda. Sequencia would then
            // receive whatever getIndex returns for Linha, and the compiler would not flag it.
            // When editing, check both names on every line.
            this.Sequencia = SqlFunction.getIndex<int>(() => (this.Sequencia), dr);
            this.Linha = SqlFunction.getIndex<int>(() => (this.Linha), dr);
            // The type argument is written out as int on every call, not inferred from the
            // property. So every result is an int, whatever the target property is declared as.
            // Each property must accept an int by assignment, or this line does not compile.
            this.Tipo = SqlFunction.getIndex<int>(() => (this.Tipo), dr);
            this.Produto__Codigo = SqlFunction.getIndex<int>(() => (this.Produto__Codigo), dr);
            this.Qtde = SqlFunction.getIndex<int>(() => (this.Qtde), dr);
            // Because the result is always an int, a property declared with a wider numeric type
            // only gets a widened whole number. For example, a returned 3 assigned to a decimal
            // becomes 3m and never 3.5m. Valor_Unit and the other amount properties follow this
            // same rule.
            this.Valor_Unit = SqlFunction.getIndex<int>(() => (this.Valor_Unit), dr);
            this.Valor_Total = SqlFunction.getIndex<int>(() => (this.Valor_Total), dr);
            this.Desc_Valor = SqlFunction.getIndex<int>(() => (this.Desc_Valor), dr);
            this.Valor_Final = SqlFunction.getIndex<int>(() => (this.Valor_Final), dr);
            this.Base_ICMS = SqlFunction.getIndex<int>(() => (this.Base_ICMS), dr);
            this.Valor_ICMS = SqlFunction.getIndex<int>(() => (this.Valor_ICMS), dr);
            this.Base_ICMS_ST = SqlFunction.getIndex<int>(() => (this.Base_ICMS_ST), dr);
            this.Valor_ICMS_ST = SqlFunction.getIndex<int>(() => (this.Valor_ICMS_ST), dr);
            this.Valor_PIS = SqlFunction.getIndex<int>(() => (this.Valor_PIS), dr);
            this.Valor_COFINS = SqlFunction.getIndex<int>(() => (this.Valor_COFINS), dr);
            this.Valor_Aprox_Trib = SqlFunction.getIndex<int>(() => (this.Valor_Aprox_Trib), dr);
            // Each line builds a new lambda object that captures this, which is 242 allocations
            // per call to buildForWeb. The cost grows with the number of rows a caller processes.
            this.ICMS_CST = SqlFunction.getIndex<int>(() => (this.ICMS_CST), dr);
            this.PIS_COFINS_ST = SqlFunction.getIndex<int>(() => (this.PIS_COFINS_ST), dr);
            // CFOP is filled here, and CFOP_Original is filled much further down in its own
            // independent assignment. No line copies one into the other, so each gets only what
            // getIndex returns for its own lambda.
            this.CFOP = SqlFunction.getIndex<int>(() => (this.CFOP), dr);
            this.Total_Custo = SqlFunction.getIndex<int>(() => (this.Total_Custo), dr);
            this.ICMS_Perc = SqlFunction.getIndex<int>(() => (this.ICMS_Perc), dr);
            this.Perc_Cred_ICMS = SqlFunction.getIndex<int>(() => (this.Perc_Cred_ICMS), dr);
            this.Valor_Cred_ICMS = SqlFunction.getIndex<int>(() => (this.Valor_Cred_ICMS), dr);
            this.ICMS_BCST_MVA = SqlFunction.getIndex<int>(() => (this.ICMS_BCST_MVA), dr);
            this.ICMS_Perc_ST = SqlFunction.getIndex<int>(() => (this.ICMS_Perc_ST), dr);
            this.Valor_Frete = SqlFunction.getIndex<int>(() => (this.Valor_Frete), dr);
            this.Valor_Outro = SqlFunction.getIndex<int>(() => (this.Valor_Outro), dr);
            this.Base_IPI = SqlFunction.getIndex<int>(() => (this.Base_IPI), dr);
            this.Valor_IPI = SqlFunction.getIndex<int>(() => (this.Valor_IPI), dr);
            this.Base_PIS = SqlFunction.getIndex<int>(() => (this.Base_PIS), dr);
            this.Base_COFINS = SqlFunction.getIndex<int>(() => (this.Base_COFINS), dr);
            this.Produto__Tipo = SqlFunction.getIndex<int>(() => (this.Produto__Tipo), dr);
            // No assignment reads a property set earlier in the method, except through its own
            // lambda. Reordering lines therefore changes only which properties are already updated
            // when a later call throws.
            this.Comissao = SqlFunction.getIndex<int>(() => (this.Comissao), dr);
            this.Complemento = SqlFunction.getIndex<int>(() => (this.Complemento), dr);
            this.vBCUFDest = SqlFunction.getIndex<int>(() => (this.vBCUFDest), dr);
            this.pFCPUFDest = SqlFunction.getIndex<int>(() => (this.pFCPUFDest), dr);
            this.pICMSUFDest = SqlFunction.getIndex<int>(() => (this.pICMSUFDest), dr);
            this.pICMSInter = SqlFunction.getIndex<int>(() => (this.pICMSInter), dr);
            this.pICMSInterPart = SqlFunction.getIndex<int>(() => (this.pICMSInterPart), dr);
            this.vFCPUFDest = SqlFunction.getIndex<int>(() => (this.vFCPUFDest), dr);
            this.vICMSUFDest = SqlFunction.getIndex<int>(() => (this.vICMSUFDest), dr);
            this.vICMSUFRemet = SqlFunction.getIndex<int>(() => (this.vICMSUFRemet), dr);
            // Ide, Relacionado__Ide and the other __Ide properties go through the same int path as
            // the amount and percentage properties. The method draws no distinction between keys
            // and measures.
            this.Ide = SqlFunction.getIndex<int>(() => (this.Ide), dr);
            this.Relacionado__Ide = SqlFunction.getIndex<int>(() => (this.Relacionado__Ide), dr);
            // Vendedor__Codigo is set here and Vendedor__Ide much later. If a call between them
            // throws, Vendedor__Codigo holds a new value while Vendedor__Ide keeps its previous
            // one.
            this.Vendedor__Codigo = SqlFunction.getIndex<int>(() => (this.Vendedor__Codigo), dr);
            this.Tabela_Preco__Ide = SqlFunction.getIndex<int>(() => (this.Tabela_Preco__Ide), dr);
            this.SomaComissao = SqlFunction.getIndex<int>(() => (this.SomaComissao), dr);
            this.Movimento__Ide = SqlFunction.getIndex<int>(() => (this.Movimento__Ide), dr);
            // Save_Machine_Name, like every target, receives the int from getIndex<int>. C# has no
            // implicit conversion from int to string, so this line compiles only because the
            // property accepts an int.
            this.Save_Machine_Name = SqlFunction.getIndex<int>(() => (this.Save_Machine_Name), dr);
            this.Save_Versao = SqlFunction.getIndex<int>(() => (this.Save_Versao), dr);
            this.Valor_Promocao = SqlFunction.getIndex<int>(() => (this.Valor_Promocao), dr);
            this.Calcula_Comissao = SqlFunction.getIndex<int>(() => (this.Calcula_Comissao), dr);
            this.Save_Machine_Mac = SqlFunction.getIndex<int>(() => (this.Save_Machine_Mac), dr);
            this.Qtde_Estoque_Atual = SqlFunction.getIndex<int>(() => (this.Qtde_Estoque_Atual), dr);
            this.Liberar_Movimento = SqlFunction.getIndex<int>(() => (this.Liberar_Movimento), dr);
            this.Machine_Mac_Alteracao = SqlFunction.getIndex<int>(() => (this.Machine_Mac_Alteracao), dr);
            this.Machine_Name_Alteracao = SqlFunction.getIndex<int>(() => (this.Machine_Name_Alteracao), dr);
            this.vBCFCPUFDest = SqlFunction.getIndex<int>(() => (this.vBCFCPUFDest), dr);
            this.vBCFCP = SqlFunction.getIndex<int>(() => (this.vBCFCP), dr);
            this.pFCP = SqlFunction.getIndex<int>(() => (this.pFCP), dr);
            this.vFCP = SqlFunction.getIndex<int>(() => (this.vFCP), dr);
            this.vBCFCPST = SqlFunction.getIndex<int>(() => (this.vBCFCPST), dr);
            this.pFCPST = SqlFunction.getIndex<int>(() => (this.pFCPST), dr);
            this.vFCPST = SqlFunction.getIndex<int>(() => (this.vFCPST), dr);
            this.vBCFCPSTRet = SqlFunction.getIndex<int>(() => (this.vBCFCPSTRet), dr);
            this.pFCPSTRet = SqlFunction.getIndex<int>(() => (this.pFCPSTRet), dr);
            this.vFCPSTRet = SqlFunction.getIndex<int>(() => (this.vFCPSTRet), dr);
            this.CodEnqIPI = SqlFunction.getIndex<int>(() => (this.CodEnqIPI), dr);
            this.Base_ICMS_ST_Ret = SqlFunction.getIndex<int>(() => (this.Base_ICMS_ST_Ret), dr);
            this.Valor_ICMS_ST_Ret = SqlFunction.getIndex<int>(() => (this.Valor_ICMS_ST_Ret), dr);
            this.ICMS_Perc_ST_Ret = SqlFunction.getIndex<int>(() => (this.ICMS_Perc_ST_Ret), dr);
            this.Vendedor__Ide = SqlFunction.getIndex<int>(() => (this.Vendedor__Ide), dr);
            this.IPI_CST = SqlFunction.getIndex<int>(() => (this.IPI_CST), dr);
            this.PIS_CST = SqlFunction.getIndex<int>(() => (this.PIS_CST), dr);
            this.COFINS_CST = SqlFunction.getIndex<int>(() => (this.COFINS_CST), dr);
            this.PIS_Perc = SqlFunction.getIndex<int>(() => (this.PIS_Perc), dr);
            this.COFINS_Perc = SqlFunction.getIndex<int>(() => (this.COFINS_Perc), dr);
            this.CSOSN = SqlFunction.getIndex<int>(() => (this.CSOSN), dr);
            this.modBC = SqlFunction.getIndex<int>(() => (this.modBC), dr);
            this.modBCST = SqlFunction.getIndex<int>(() => (this.modBCST), dr);
            this.pRedBC = SqlFunction.getIndex<int>(() => (this.pRedBC), dr);
            this.pRedBCST = SqlFunction.getIndex<int>(() => (this.pRedBCST), dr);
            this.vICMSDeson = SqlFunction.getIndex<int>(() => (this.vICMSDeson), dr);
            this.motDesICMS = SqlFunction.getIndex<int>(() => (this.motDesICMS), dr);
            this.vICMSOp = SqlFunction.getIndex<int>(() => (this.vICMSOp), dr);
            this.pDif = SqlFunction.getIndex<int>(() => (this.pDif), dr);
            this.vICMSDif = SqlFunction.getIndex<int>(() => (this.vICMSDif), dr);
            this.ICMS_BC_MVA = SqlFunction.getIndex<int>(() => (this.ICMS_BC_MVA), dr);
            this.Base_ICMS_ST_Ret_UF_Dest = SqlFunction.getIndex<int>(() => (this.Base_ICMS_ST_Ret_UF_Dest), dr);
            this.Valor_ICMS_ST_Ret_UF_Dest = SqlFunction.getIndex<int>(() => (this.Valor_ICMS_ST_Ret_UF_Dest), dr);
            this.ICMS_Perc_ST_Ret_UF_Dest = SqlFunction.getIndex<int>(() => (this.ICMS_Perc_ST_Ret_UF_Dest), dr);
            // Data_Lancamento gets an int as well. DateTime has no implicit conversion from int,
            // so the property's declared type must take an int for this assignment to build.
            this.Data_Lancamento = SqlFunction.getIndex<int>(() => (this.Data_Lancamento), dr);
            this.Efetivado_Estoque = SqlFunction.getIndex<int>(() => (this.Efetivado_Estoque), dr);
            this.Efetivado_Estoque_Data = SqlFunction.getIndex<int>(() => (this.Efetivado_Estoque_Data), dr);
            this.Efetivado_Estoque_Por = SqlFunction.getIndex<int>(() => (this.Efetivado_Estoque_Por), dr);
            this.Efetivado_Estoque_Machine_Mac = SqlFunction.getIndex<int>(() => (this.Efetivado_Estoque_Machine_Mac), dr);
            this.Efetivado_Estoque_Machine_Name = SqlFunction.getIndex<int>(() => (this.Efetivado_Estoque_Machine_Name), dr);
            this.Efetivado_Estoque_Versao = SqlFunction.getIndex<int>(() => (this.Efetivado_Estoque_Versao), dr);
            // The Desefetivado_Estoque group mirrors the Efetivado_Estoque group above it line for
            // line. Each property is filled on its own, so editing one group has no effect on the
            // other.
            this.Desefetivado_Estoque = SqlFunction.getIndex<int>(() => (this.Desefetivado_Estoque), dr);
            this.Desefetivado_Estoque_Data = SqlFunction.getIndex<int>(() => (this.Desefetivado_Estoque_Data), dr);
            this.Desefetivado_Estoque_Por = SqlFunction.getIndex<int>(() => (this.Desefetivado_Estoque_Por), dr);
            this.Desefetivado_Estoque_Machine_Mac = SqlFunction.getIndex<int>(() => (this.Desefetivado_Estoque_Machine_Mac), dr);
            this.Desefetivado_Estoque_Machine_Name = SqlFunction.getIndex<int>(() => (this.Desefetivado_Estoque_Machine_Name), dr);
            this.Desefetivado_Estoque_Versao = SqlFunction.getIndex<int>(() => (this.Desefetivado_Estoque_Versao), dr);
            // Efetivado_Estoque_Bridge and Desefetivado_Estoque_Bridge sit apart from their groups
            // but follow the same rule: one independent getIndex call per property.
            this.Efetivado_Estoque_Bridge = SqlFunction.getIndex<int>(() => (this.Efetivado_Estoque_Bridge), dr);
            this.Desefetivado_Estoque_Bridge = SqlFunction.getIndex<int>(() => (this.Desefetivado_Estoque_Bridge), dr);
            this.DctfNatRecPIS = SqlFunction.getIndex<int>(() => (this.DctfNatRecPIS), dr);
            this.DctfNatRecCofins = SqlFunction.getIndex<int>(() => (this.DctfNatRecCofins), dr);
            this.DiminuirIcmsDesonerado = SqlFunction.getIndex<int>(() => (this.DiminuirIcmsDesonerado), dr);
            this.IcmsEfetivoPercRedBc = SqlFunction.getIndex<int>(() => (this.IcmsEfetivoPercRedBc), dr);
            this.IcmsEfetivoBc = SqlFunction.getIndex<int>(() => (this.IcmsEfetivoBc), dr);
            this.IcmsEfetivoPerc = SqlFunction.getIndex<int>(() => (this.IcmsEfetivoPerc), dr);
            this.IcmsEfetivoValor = SqlFunction.getIndex<int>(() => (this.IcmsEfetivoValor), dr);
            this.AlteradoXml = SqlFunction.getIndex<int>(() => (this.AlteradoXml), dr);
            this.AlteradoXmlPor = SqlFunction.getIndex<int>(() => (this.AlteradoXmlPor), dr);
            this.NatRecPisCofins = SqlFunction.getIndex<int>(() => (this.NatRecPisCofins), dr);
            // Produto__Ide is assigned well after Produto__Codigo and Produto__Tipo. If getIndex
            // throws here, those two already hold new values and Produto__Ide keeps its old one.
            this.Produto__Ide = SqlFunction.getIndex<int>(() => (this.Produto__Ide), dr);
            this.IssCst = SqlFunction.getIndex<int>(() => (this.IssCst), dr);
            this.IssExigibilidade = SqlFunction.getIndex<int>(() => (this.IssExigibilidade), dr);
            this.IssRetido = SqlFunction.getIndex<int>(() => (this.IssRetido), dr);
            this.IssPerc = SqlFunction.getIndex<int>(() => (this.IssPerc), dr);
            this.IssValor = SqlFunction.getIndex<int>(() => (this.IssValor), dr);
            this.IssProcessoSuspensao = SqlFunction.getIndex<int>(() => (this.IssProcessoSuspensao), dr);
            this.IssCodigoDeducao = SqlFunction.getIndex<int>(() => (this.IssCodigoDeducao), dr);
            this.IssDeducao = SqlFunction.getIndex<int>(() => (this.IssDeducao), dr);
            this.IssPisPerc = SqlFunction.getIndex<int>(() => (this.IssPisPerc), dr);
            this.IssCofinsPerc = SqlFunction.getIndex<int>(() => (this.IssCofinsPerc), dr);
            this.IssInssPerc = SqlFunction.getIndex<int>(() => (this.IssInssPerc), dr);
            this.IssIrPerc = SqlFunction.getIndex<int>(() => (this.IssIrPerc), dr);
            this.IssCsllPerc = SqlFunction.getIndex<int>(() => (this.IssCsllPerc), dr);
            this.IssCppPerc = SqlFunction.getIndex<int>(() => (this.IssCppPerc), dr);
            this.IssOutrasPerc = SqlFunction.getIndex<int>(() => (this.IssOutrasPerc), dr);
            this.IssPisValor = SqlFunction.getIndex<int>(() => (this.IssPisValor), dr);
            this.IssCofinsValor = SqlFunction.getIndex<int>(() => (this.IssCofinsValor), dr);
            this.IssInssValor = SqlFunction.getIndex<int>(() => (this.IssInssValor), dr);
            this.IssIrValor = SqlFunction.getIndex<int>(() => (this.IssIrValor), dr);
            this.IssCsllValor = SqlFunction.getIndex<int>(() => (this.IssCsllValor), dr);
            this.IssCppValor = SqlFunction.getIndex<int>(() => (this.IssCppValor), dr);
            this.IssOutrasValor = SqlFunction.getIndex<int>(() => (this.IssOutrasValor), dr);
            this.ValorDifal = SqlFunction.getIndex<int>(() => (this.ValorDifal), dr);
            this.ValorAntecipacaoIcms = SqlFunction.getIndex<int>(() => (this.ValorAntecipacaoIcms), dr);
            this.ValorAproximadoTributosEstadual = SqlFunction.getIndex<int>(() => (this.ValorAproximadoTributosEstadual), dr);
            this.ValorAproximadoTributosMunicipal = SqlFunction.getIndex<int>(() => (this.ValorAproximadoTributosMunicipal), dr);
            this.IcmsStSomaTotal = SqlFunction.getIndex<int>(() => (this.IcmsStSomaTotal), dr);
            // Status is the 146th assignment. If this call throws, the 145 properties above hold
            // new values and the 96 below keep theirs (145 + 1 + 96 = 242).
            this.Status = SqlFunction.getIndex<int>(() => (this.Status), dr);
            this.InformarIcmsStDesonerado = SqlFunction.getIndex<int>(() => (this.InformarIcmsStDesonerado), dr);
            this.ValorIcmsStDesonerado = SqlFunction.getIndex<int>(() => (this.ValorIcmsStDesonerado), dr);
            this.MotDesIcmsSt = SqlFunction.getIndex<int>(() => (this.MotDesIcmsSt), dr);
            this.PercFcpDif = SqlFunction.getIndex<int>(() => (this.PercFcpDif), dr);
            this.ValorFcpDif = SqlFunction.getIndex<int>(() => (this.ValorFcpDif), dr);
            this.ValorFcpEfet = SqlFunction.getIndex<int>(() => (this.ValorFcpEfet), dr);
            this.SomaPisSt = SqlFunction.getIndex<int>(() => (this.SomaPisSt), dr);
            this.SomaCofinsSt = SqlFunction.getIndex<int>(() => (this.SomaCofinsSt), dr);
            this.BasePisSt = SqlFunction.getIndex<int>(() => (this.BasePisSt), dr);
            this.BaseCofinsSt = SqlFunction.getIndex<int>(() => (this.BaseCofinsSt), dr);
            this.PisPercSt = SqlFunction.getIndex<int>(() => (this.PisPercSt), dr);
            this.CofinsPercSt = SqlFunction.getIndex<int>(() => (this.CofinsPercSt), dr);
            this.ValorPisSt = SqlFunction.getIndex<int>(() => (this.ValorPisSt), dr);
            this.ValorCofinsSt = SqlFunction.getIndex<int>(() => (this.ValorCofinsSt), dr);
            // SaveWeb is read like any other property. buildForWeb does not set it to a fixed
            // value, so its contents after the call depend only on what getIndex returns.
            this.SaveWeb = SqlFunction.getIndex<int>(() => (this.SaveWeb), dr);
            this.ProdutoPromocao__Ide = SqlFunction.getIndex<int>(() => (this.ProdutoPromocao__Ide), dr);
            this.TokenBridge = SqlFunction.getIndex<int>(() => (this.TokenBridge), dr);
            this.DataAlteracao = SqlFunction.getIndex<int>(() => (this.DataAlteracao), dr);
            this.FormaPagamentoJuros = SqlFunction.getIndex<int>(() => (this.FormaPagamentoJuros), dr);
            this.FormaPagamentoDesconto = SqlFunction.getIndex<int>(() => (this.FormaPagamentoDesconto), dr);
            this.Tipo_Baixa_Composicao = SqlFunction.getIndex<int>(() => (this.Tipo_Baixa_Composicao), dr);
            this.Cancelado_Data = SqlFunction.getIndex<int>(() => (this.Cancelado_Data), dr);
            this.Cancelado_Funcionario__Ide = SqlFunction.getIndex<int>(() => (this.Cancelado_Funcionario__Ide), dr);
            this.Contagem_Digitado = SqlFunction.getIndex<int>(() => (this.Contagem_Digitado), dr);
            this.Valor_Seguro = SqlFunction.getIndex<int>(() => (this.Valor_Seguro), dr);
            // CFOP_Original gets its own getIndex result and is not derived from CFOP. Changing
            // one line does not affect the other property.
            this.CFOP_Original = SqlFunction.getIndex<int>(() => (this.CFOP_Original), dr);
            this.AdRemIcmsMonofasico = SqlFunction.getIndex<int>(() => (this.AdRemIcmsMonofasico), dr);
            this.AdRemIcmsMonofasicoReducao = SqlFunction.getIndex<int>(() => (this.AdRemIcmsMonofasicoReducao), dr);
            this.PercentualDiferimentoMonofasico = SqlFunction.getIndex<int>(() => (this.PercentualDiferimentoMonofasico), dr);
            this.AdRemIcmsMonofasicoRetido = SqlFunction.getIndex<int>(() => (this.AdRemIcmsMonofasicoRetido), dr);
            this.Adicional__Tipo = SqlFunction.getIndex<int>(() => (this.Adicional__Tipo), dr);
            this.Impressao_Data = SqlFunction.getIndex<int>(() => (this.Impressao_Data), dr);
            // Movimento_Origem__Ide is filled independently of Movimento__Ide. A row can leave
            // them with any pair of values getIndex returns.
            this.Movimento_Origem__Ide = SqlFunction.getIndex<int>(() => (this.Movimento_Origem__Ide), dr);
            this.Adicional__PermiteRemover = SqlFunction.getIndex<int>(() => (this.Adicional__PermiteRemover), dr);
            this.ProdutoGrade__Ide = SqlFunction.getIndex<int>(() => (this.ProdutoGrade__Ide), dr);
            this.Tamanho__Ide = SqlFunction.getIndex<int>(() => (this.Tamanho__Ide), dr);
            this.Cor__Ide = SqlFunction.getIndex<int>(() => (this.Cor__Ide), dr);
            // There is no loop or member list here. A property with no line in this method is left
            // unchanged by buildForWeb, so a new property needs one more line of this same shape,
            // with matching names on both sides.
            this.CstIs = SqlFunction.getIndex<int>(() => (this.CstIs), dr);
            this.cClassTribIs = SqlFunction.getIndex<int>(() => (this.cClassTribIs), dr);
            this.pIs = SqlFunction.getIndex<int>(() => (this.pIs), dr);
            this.pIsEspec = SqlFunction.getIndex<int>(() => (this.pIsEspec), dr);
            this.vBcIs = SqlFunction.getIndex<int>(() => (this.vBcIs), dr);
            this.vIs = SqlFunction.getIndex<int>(() => (this.vIs), dr);
            this.CstIbsCbs = SqlFunction.getIndex<int>(() => (this.CstIbsCbs), dr);
            this.cClassTribIbsCbs = SqlFunction.getIndex<int>(() => (this.cClassTribIbsCbs), dr);
            this.vBcIbsCbs = SqlFunction.getIndex<int>(() => (this.vBcIbsCbs), dr);
            this.pIbsUf = SqlFunction.getIndex<int>(() => (this.pIbsUf), dr);
            this.pDifIbsUf = SqlFunction.getIndex<int>(() => (this.pDifIbsUf), dr);
            this.vDifIbsUf = SqlFunction.getIndex<int>(() => (this.vDifIbsUf), dr);
            this.vDevTribIbsUf = SqlFunction.getIndex<int>(() => (this.vDevTribIbsUf), dr);
            this.pRedAliqIbsUf = SqlFunction.getIndex<int>(() => (this.pRedAliqIbsUf), dr);
            this.pAliqEfetIbsUf = SqlFunction.getIndex<int>(() => (this.pAliqEfetIbsUf), dr);
            this.vIbsUf = SqlFunction.getIndex<int>(() => (this.vIbsUf), dr);
            this.pIbsMun = SqlFunction.getIndex<int>(() => (this.pIbsMun), dr);
            this.pDifIbsMun = SqlFunction.getIndex<int>(() => (this.pDifIbsMun), dr);
            this.vDifIbsMun = SqlFunction.getIndex<int>(() => (this.vDifIbsMun), dr);
            this.vDevTribIbsMun = SqlFunction.getIndex<int>(() => (this.vDevTribIbsMun), dr);
            this.pRedAliqIbsMun = SqlFunction.getIndex<int>(() => (this.pRedAliqIbsMun), dr);
            this.pAliqEfetIbsMun = SqlFunction.getIndex<int>(() => (this.pAliqEfetIbsMun), dr);
            this.vIbsMun = SqlFunction.getIndex<int>(() => (this.vIbsMun), dr);
            this.pCbs = SqlFunction.getIndex<int>(() => (this.pCbs), dr);
            this.pDifCbs = SqlFunction.getIndex<int>(() => (this.pDifCbs), dr);
            this.vDifCbs = SqlFunction.getIndex<int>(() => (this.vDifCbs), dr);
            this.vDevTribCbs = SqlFunction.getIndex<int>(() => (this.vDevTribCbs), dr);
            this.pRedAliqCbs = SqlFunction.getIndex<int>(() => (this.pRedAliqCbs), dr);
            this.pAliqEfetCbs = SqlFunction.getIndex<int>(() => (this.pAliqEfetCbs), dr);
            this.vCbs = SqlFunction.getIndex<int>(() => (this.vCbs), dr);
            // The adRem and vMono properties that follow are filled one by one in this order. A
            // failure partway through leaves the earlier members of the group updated and the
            // later ones untouched.
            this.adRemIbs = SqlFunction.getIndex<int>(() => (this.adRemIbs), dr);
            this.adRemCbs = SqlFunction.getIndex<int>(() => (this.adRemCbs), dr);
            this.vIbsMono = SqlFunction.getIndex<int>(() => (this.vIbsMono), dr);
            this.vCbsMono = SqlFunction.getIndex<int>(() => (this.vCbsMono), dr);
            this.adRemIbsReten = SqlFunction.getIndex<int>(() => (this.adRemIbsReten), dr);
            this.adRemCbsReten = SqlFunction.getIndex<int>(() => (this.adRemCbsReten), dr);
            this.vIbsMonoReten = SqlFunction.getIndex<int>(() => (this.vIbsMonoReten), dr);
            this.vCbsMonoReten = SqlFunction.getIndex<int>(() => (this.vCbsMonoReten), dr);
            this.adRemIbsRet = SqlFunction.getIndex<int>(() => (this.adRemIbsRet), dr);
            this.adRemCbsRet = SqlFunction.getIndex<int>(() => (this.adRemCbsRet), dr);
            this.vIbsMonoRet = SqlFunction.getIndex<int>(() => (this.vIbsMonoRet), dr);
            this.vCbsMonoRet = SqlFunction.getIndex<int>(() => (this.vCbsMonoRet), dr);
            this.pDifMonoIbs = SqlFunction.getIndex<int>(() => (this.pDifMonoIbs), dr);
            this.pDifMonoCbs = SqlFunction.getIndex<int>(() => (this.pDifMonoCbs), dr);
            this.vIbsMonoDif = SqlFunction.getIndex<int>(() => (this.vIbsMonoDif), dr);
            this.vCbsMonoDif = SqlFunction.getIndex<int>(() => (this.vCbsMonoDif), dr);
            this.pAliqIbsUf = SqlFunction.getIndex<int>(() => (this.pAliqIbsUf), dr);
            this.pAliqIbsMun = SqlFunction.getIndex<int>(() => (this.pAliqIbsMun), dr);
            this.pAliqCbs = SqlFunction.getIndex<int>(() => (this.pAliqCbs), dr);
            this.vTribIbsUf = SqlFunction.getIndex<int>(() => (this.vTribIbsUf), dr);
            this.vTribIbsMun = SqlFunction.getIndex<int>(() => (this.vTribIbsMun), dr);
            this.vTribCbs = SqlFunction.getIndex<int>(() => (this.vTribCbs), dr);
            // vBcCredPres, cCredPres and the four CredPres percentage and value properties are
            // each filled separately. None is computed from another here.
            this.vBcCredPres = SqlFunction.getIndex<int>(() => (this.vBcCredPres), dr);
            this.cCredPres = SqlFunction.getIndex<int>(() => (this.cCredPres), dr);
            this.pCredPresIbs = SqlFunction.getIndex<int>(() => (this.pCredPresIbs), dr);
            this.pCredPresCbs = SqlFunction.getIndex<int>(() => (this.pCredPresCbs), dr);
            this.vCredPresIbs = SqlFunction.getIndex<int>(() => (this.vCredPresIbs), dr);
            this.vCredPresCbs = SqlFunction.getIndex<int>(() => (this.vCredPresCbs), dr);
            // FilialEfetivaEstoque is the 242nd and last assignment. When it returns the method
            // ends, with no cross-field checks, such as whether Valor_Total matches Qtde times
            // Valor_Unit.
            this.FilialEfetivaEstoque = SqlFunction.getIndex<int>(() => (this.FilialEfetivaEstoque), dr);
        }
    }
}
