/*
 * Builds one Entity.Movimento_Produto from the current row of a SqlDataReader by copying each
 * listed column into the property of the same name. Each copy goes through a typed extension
 * method called on the reader (toInt, toString, toDecimal, toGuid, toBool or toDateTime), chosen
 * to match the property. The column identifiers passed to those calls are not declared in this
 * file, so they come from the partial Movimento_ProdutoDR or its base Movimento_ProdutoCoreDR. No
 * state is kept between calls: each call creates a fresh entity, fills it from the row and returns
 * it, while the caller keeps ownership of the reader.
 */
using DALCore.DataRecords;
using Entity;
using System.Data.SqlClient;
using Util;
using Util.Extensions;

namespace DAL.DataRecords
{
    public partial class Movimento_ProdutoDR : Movimento_ProdutoCoreDR
    {
        /// <summary>
        /// The method never calls Read on dr, so the caller must first advance the reader to a row,
        /// with Read returning true, before each call. Used in a loop, it yields one entity per
        /// row. No null check is made on dr before the first converter call.
        /// </summary>
        public Entity.Movimento_Produto fillForWeb( SqlDataReader dr)
        {
            // A new instance per call means entities built from different rows never share state.
            // Any property of Movimento_Produto not assigned below keeps whatever value its
            // constructor or initializer gives it.
            var obj = new Entity.Movimento_Produto();

            // Each line pairs one entity property with the identifier of the same name and picks
            // the converter by the property's type. Changing a property's type on the entity side
            // therefore means changing its converter here as well. No assignment reads another
            // property of obj, so no line depends on another line's result.
            obj.Filial__Codigo = dr.toInt(Filial__Codigo);
            obj.Sequencia = dr.toInt(Sequencia);
            obj.Linha = dr.toInt(Linha);
            obj.Tipo = dr.toString(Tipo);
            obj.Produto__Codigo = dr.toString(Produto__Codigo);
            // Qtde and the value and tax amounts that follow are read with toDecimal. Nothing here
            // recomputes Valor_Total or Valor_Final from Qtde, Valor_Unit and Desc_Valor; each is
            // copied exactly as stored in the row.
            obj.Qtde = dr.toDecimal(Qtde);
            obj.Valor_Unit = dr.toDecimal(Valor_Unit);
            obj.Valor_Total = dr.toDecimal(Valor_Total);
            obj.Desc_Valor = dr.toDecimal(Desc_Valor);
            obj.Valor_Final = dr.toDecimal(Valor_Final);
            obj.Base_ICMS = dr.toDecimal(Base_ICMS);
            obj.Valor_ICMS = dr.toDecimal(Valor_ICMS);
            obj.Base_ICMS_ST = dr.toDecimal(Base_ICMS_ST);
            obj.Valor_ICMS_ST = dr.toDecimal(Valor_ICMS_ST);
            obj.Valor_PIS = dr.toDecimal(Valor_PIS);
            obj.Valor_COFINS = dr.toDecimal(Valor_COFINS);
            obj.Valor_Aprox_Trib = dr.toDecimal(Valor_Aprox_Trib);
            obj.ICMS_CST = dr.toString(ICMS_CST);
            obj.PIS_COFINS_ST = dr.toString(PIS_COFINS_ST);
            // CFOP is read as an integer, while the nearby code columns ICMS_CST and PIS_COFINS_ST
            // are read as strings, so converters are not uniform across code-like columns.
            // CFOP_Original further down uses the same toInt choice as CFOP.
            obj.CFOP = dr.toInt(CFOP);
            obj.Total_Custo = dr.toDecimal(Total_Custo);
            obj.ICMS_Perc = dr.toDecimal(ICMS_Perc);
            obj.Perc_Cred_ICMS = dr.toDecimal(Perc_Cred_ICMS);
            obj.Valor_Cred_ICMS = dr.toDecimal(Valor_Cred_ICMS);
            obj.ICMS_BCST_MVA = dr.toDecimal(ICMS_BCST_MVA);
            obj.ICMS_Perc_ST = dr.toDecimal(ICMS_Perc_ST);
            obj.Valor_Frete = dr.toDecimal(Valor_Frete);
            obj.Valor_Outro = dr.toDecimal(Valor_Outro);
            obj.Base_IPI = dr.toDecimal(Base_IPI);
            obj.Valor_IPI = dr.toDecimal(Valor_IPI);
            obj.Base_PIS = dr.toDecimal(Base_PIS);
            obj.Base_COFINS = dr.toDecimal(Base_COFINS);
            obj.Produto__Tipo = dr.toString(Produto__Tipo);
            obj.Comissao = dr.toDecimal(Comissao);
            obj.Complemento = dr.toString(Complemento);
            obj.vBCUFDest = dr.toDecimal(vBCUFDest);
            obj.pFCPUFDest = dr.toDecimal(pFCPUFDest);
            obj.pICMSUFDest = dr.toDecimal(pICMSUFDest);
            obj.pICMSInter = dr.toDecimal(pICMSInter);
            obj.pICMSInterPart = dr.toDecimal(pICMSInterPart);
            obj.vFCPUFDest = dr.toDecimal(vFCPUFDest);
            obj.vICMSUFDest = dr.toDecimal(vICMSUFDest);
            obj.vICMSUFRemet = dr.toDecimal(vICMSUFRemet);
            // Identifier columns come in two forms here. The Ide-named ones and the Por ones go
            // through toGuid, while Filial__Codigo and Vendedor__Codigo are ints and
            // Produto__Codigo is a string. As a result, both a code and a Guid are copied for the
            // vendedor (Vendedor__Codigo and Vendedor__Ide) and for the produto (Produto__Codigo
            // and Produto__Ide).
            obj.Ide = dr.toGuid(Ide);
            obj.Relacionado__Ide = dr.toGuid(Relacionado__Ide);
            obj.Vendedor__Codigo = dr.toInt(Vendedor__Codigo);
            obj.Tabela_Preco__Ide = dr.toGuid(Tabela_Preco__Ide);
            obj.SomaComissao = dr.toBool(SomaComissao);
            obj.Movimento__Ide = dr.toGuid(Movimento__Ide);
            // Save_Machine_Name, Save_Versao and Save_Machine_Mac are copied as plain strings.
            // They are spread among other columns rather than kept together, so check the whole
            // list when editing them.
            obj.Save_Machine_Name = dr.toString(Save_Machine_Name);
            obj.Save_Versao = dr.toString(Save_Versao);
            obj.Valor_Promocao = dr.toDecimal(Valor_Promocao);
            obj.Calcula_Comissao = dr.toBool(Calcula_Comissao);
            obj.Save_Machine_Mac = dr.toString(Save_Machine_Mac);
            obj.Qtde_Estoque_Atual = dr.toDecimal(Qtde_Estoque_Atual);
            obj.Liberar_Movimento = dr.toInt(Liberar_Movimento);
            obj.Machine_Mac_Alteracao = dr.toString(Machine_Mac_Alteracao);
            obj.Machine_Name_Alteracao = dr.toString(Machine_Name_Alteracao);
            obj.vBCFCPUFDest = dr.toDecimal(vBCFCPUFDest);
            obj.vBCFCP = dr.toDecimal(vBCFCP);
            obj.pFCP = dr.toDecimal(pFCP);
            obj.vFCP = dr.toDecimal(vFCP);
            obj.vBCFCPST = dr.toDecimal(vBCFCPST);
            obj.pFCPST = dr.toDecimal(pFCPST);
            obj.vFCPST = dr.toDecimal(vFCPST);
            obj.vBCFCPSTRet = dr.toDecimal(vBCFCPSTRet);
            obj.pFCPSTRet = dr.toDecimal(pFCPSTRet);
            obj.vFCPSTRet = dr.toDecimal(vFCPSTRet);
            obj.CodEnqIPI = dr.toInt(CodEnqIPI);
            obj.Base_ICMS_ST_Ret = dr.toDecimal(Base_ICMS_ST_Ret);
            obj.Valor_ICMS_ST_Ret = dr.toDecimal(Valor_ICMS_ST_Ret);
            obj.ICMS_Perc_ST_Ret = dr.toDecimal(ICMS_Perc_ST_Ret);
            obj.Vendedor__Ide = dr.toGuid(Vendedor__Ide);
            obj.IPI_CST = dr.toString(IPI_CST);
            obj.PIS_CST = dr.toString(PIS_CST);
            obj.COFINS_CST = dr.toString(COFINS_CST);
            obj.PIS_Perc = dr.toDecimal(PIS_Perc);
            obj.COFINS_Perc = dr.toDecimal(COFINS_Perc);
            obj.CSOSN = dr.toString(CSOSN);
            obj.modBC = dr.toInt(modBC);
            obj.modBCST = dr.toInt(modBCST);
            obj.pRedBC = dr.toDecimal(pRedBC);
            obj.pRedBCST = dr.toDecimal(pRedBCST);
            obj.vICMSDeson = dr.toDecimal(vICMSDeson);
            obj.motDesICMS = dr.toInt(motDesICMS);
            obj.vICMSOp = dr.toDecimal(vICMSOp);
            obj.pDif = dr.toDecimal(pDif);
            obj.vICMSDif = dr.toDecimal(vICMSDif);
            obj.ICMS_BC_MVA = dr.toDecimal(ICMS_BC_MVA);
            obj.Base_ICMS_ST_Ret_UF_Dest = dr.toDecimal(Base_ICMS_ST_Ret_UF_Dest);
            obj.Valor_ICMS_ST_Ret_UF_Dest = dr.toDecimal(Valor_ICMS_ST_Ret_UF_Dest);
            obj.ICMS_Perc_ST_Ret_UF_Dest = dr.toDecimal(ICMS_Perc_ST_Ret_UF_Dest);
            // Date columns go through toDateTime. How a database NULL in Data_Lancamento, or in
            // the later Efetivado, Desefetivado, Cancelado and Impressao dates, ends up in the
            // entity depends on that converter, not on this method.
            obj.Data_Lancamento = dr.toDateTime(Data_Lancamento);
            // The Efetivado_Estoque block reads a flag, a date, a Por Guid, a machine MAC, a
            // machine name and a version. The Desefetivado_Estoque block that follows mirrors it
            // field for field, and each block has its own Bridge flag read right after, so an edit
            // to one block has a counterpart to check in the other.
            obj.Efetivado_Estoque = dr.toBool(Efetivado_Estoque);
            obj.Efetivado_Estoque_Data = dr.toDateTime(Efetivado_Estoque_Data);
            obj.Efetivado_Estoque_Por = dr.toGuid(Efetivado_Estoque_Por);
            obj.Efetivado_Estoque_Machine_Mac = dr.toString(Efetivado_Estoque_Machine_Mac);
            obj.Efetivado_Estoque_Machine_Name = dr.toString(Efetivado_Estoque_Machine_Name);
            obj.Efetivado_Estoque_Versao = dr.toString(Efetivado_Estoque_Versao);
            obj.Desefetivado_Estoque = dr.toBool(Desefetivado_Estoque);
            obj.Desefetivado_Estoque_Data = dr.toDateTime(Desefetivado_Estoque_Data);
            obj.Desefetivado_Estoque_Por = dr.toGuid(Desefetivado_Estoque_Por);
            obj.Desefetivado_Estoque_Machine_Mac = dr.toString(Desefetivado_Estoque_Machine_Mac);
            obj.Desefetivado_Estoque_Machine_Name = dr.toString(Desefetivado_Estoque_Machine_Name);
            obj.Desefetivado_Estoque_Versao = dr.toString(Desefetivado_Estoque_Versao);
            obj.Efetivado_Estoque_Bridge = dr.toBool(Efetivado_Estoque_Bridge);
            obj.Desefetivado_Estoque_Bridge = dr.toBool(Desefetivado_Estoque_Bridge);
            obj.DctfNatRecPIS = dr.toString(DctfNatRecPIS);
            obj.DctfNatRecCofins = dr.toString(DctfNatRecCofins);
            obj.DiminuirIcmsDesonerado = dr.toBool(DiminuirIcmsDesonerado);
            obj.IcmsEfetivoPercRedBc = dr.toDecimal(IcmsEfetivoPercRedBc);
            obj.IcmsEfetivoBc = dr.toDecimal(IcmsEfetivoBc);
            obj.IcmsEfetivoPerc = dr.toDecimal(IcmsEfetivoPerc);
            obj.IcmsEfetivoValor = dr.toDecimal(IcmsEfetivoValor);
            obj.AlteradoXml = dr.toBool(AlteradoXml);
            obj.AlteradoXmlPor = dr.toGuid(AlteradoXmlPor);
            obj.NatRecPisCofins = dr.toString(NatRecPisCofins);
            obj.Produto__Ide = dr.toGuid(Produto__Ide);
            // The Iss group mixes converters: IssCst, IssExigibilidade and IssCodigoDeducao are
            // ints, IssRetido is a flag, and IssProcessoSuspensao and IssDeducao are strings. Each
            // of the seven Perc columns from IssPisPerc to IssOutrasPerc has a matching Valor
            // column, read in the same order afterwards.
            obj.IssCst = dr.toInt(IssCst);
            obj.IssExigibilidade = dr.toInt(IssExigibilidade);
            obj.IssRetido = dr.toBool(IssRetido);
            obj.IssPerc = dr.toDecimal(IssPerc);
            obj.IssValor = dr.toDecimal(IssValor);
            obj.IssProcessoSuspensao = dr.toString(IssProcessoSuspensao);
            obj.IssCodigoDeducao = dr.toInt(IssCodigoDeducao);
            obj.IssDeducao = dr.toString(IssDeducao);
            obj.IssPisPerc = dr.toDecimal(IssPisPerc);
            obj.IssCofinsPerc = dr.toDecimal(IssCofinsPerc);
            obj.IssInssPerc = dr.toDecimal(IssInssPerc);
            obj.IssIrPerc = dr.toDecimal(IssIrPerc);
            obj.IssCsllPerc = dr.toDecimal(IssCsllPerc);
            obj.IssCppPerc = dr.toDecimal(IssCppPerc);
            obj.IssOutrasPerc = dr.toDecimal(IssOutrasPerc);
            obj.IssPisValor = dr.toDecimal(IssPisValor);
            obj.IssCofinsValor = dr.toDecimal(IssCofinsValor);
            obj.IssInssValor = dr.toDecimal(IssInssValor);
            obj.IssIrValor = dr.toDecimal(IssIrValor);
            obj.IssCsllValor = dr.toDecimal(IssCsllValor);
            obj.IssCppValor = dr.toDecimal(IssCppValor);
            obj.IssOutrasValor = dr.toDecimal(IssOutrasValor);
            obj.ValorDifal = dr.toDecimal(ValorDifal);
            obj.ValorAntecipacaoIcms = dr.toDecimal(ValorAntecipacaoIcms);
            obj.ValorAproximadoTributosEstadual = dr.toDecimal(ValorAproximadoTributosEstadual);
            obj.ValorAproximadoTributosMunicipal = dr.toDecimal(ValorAproximadoTributosMunicipal);
            obj.IcmsStSomaTotal = dr.toBool(IcmsStSomaTotal);
            // Status is copied as a raw integer; no mapping to an enum and no range check happens
            // here.
            obj.Status = dr.toInt(Status);
            obj.InformarIcmsStDesonerado = dr.toBool(InformarIcmsStDesonerado);
            obj.ValorIcmsStDesonerado = dr.toDecimal(ValorIcmsStDesonerado);
            obj.MotDesIcmsSt = dr.toInt(MotDesIcmsSt);
            obj.PercFcpDif = dr.toDecimal(PercFcpDif);
            obj.ValorFcpDif = dr.toDecimal(ValorFcpDif);
            obj.ValorFcpEfet = dr.toDecimal(ValorFcpEfet);
            // SomaPisSt and SomaCofinsSt are only copied as flags. The PIS and COFINS ST base,
            // percentage and value columns after them are copied as stored and are not computed
            // from these flags.
            obj.SomaPisSt = dr.toBool(SomaPisSt);
            obj.SomaCofinsSt = dr.toBool(SomaCofinsSt);
            obj.BasePisSt = dr.toDecimal(BasePisSt);
            obj.BaseCofinsSt = dr.toDecimal(BaseCofinsSt);
            obj.PisPercSt = dr.toDecimal(PisPercSt);
            obj.CofinsPercSt = dr.toDecimal(CofinsPercSt);
            obj.ValorPisSt = dr.toDecimal(ValorPisSt);
            obj.ValorCofinsSt = dr.toDecimal(ValorCofinsSt);
            // SaveWeb, TokenBridge and DataAlteracao are read like any other column; this method
            // only copies them and never sets or refreshes them itself.
            obj.SaveWeb = dr.toBool(SaveWeb);
            obj.ProdutoPromocao__Ide = dr.toGuid(ProdutoPromocao__Ide);
            obj.TokenBridge = dr.toGuid(TokenBridge);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.FormaPagamentoJuros = dr.toDecimal(FormaPagamentoJuros);
            obj.FormaPagamentoDesconto = dr.toDecimal(FormaPagamentoDesconto);
            obj.Tipo_Baixa_Composicao = dr.toInt(Tipo_Baixa_Composicao);
            obj.Cancelado_Data = dr.toDateTime(Cancelado_Data);
            obj.Cancelado_Funcionario__Ide = dr.toGuid(Cancelado_Funcionario__Ide);
            obj.Contagem_Digitado = dr.toDecimal(Contagem_Digitado);
            obj.Valor_Seguro = dr.toDecimal(Valor_Seguro);
            obj.CFOP_Original = dr.toInt(CFOP_Original);
            obj.AdRemIcmsMonofasico = dr.toDecimal(AdRemIcmsMonofasico);
            obj.AdRemIcmsMonofasicoReducao = dr.toDecimal(AdRemIcmsMonofasicoReducao);
            obj.PercentualDiferimentoMonofasico = dr.toDecimal(PercentualDiferimentoMonofasico);
            obj.AdRemIcmsMonofasicoRetido = dr.toDecimal(AdRemIcmsMonofasicoRetido);
            // Adicional__Tipo (int) and Adicional__PermiteRemover (bool) are not adjacent, because
            // Impressao_Data and Movimento_Origem__Ide are read between them.
            obj.Adicional__Tipo = dr.toInt(Adicional__Tipo);
            obj.Impressao_Data = dr.toDateTime(Impressao_Data);
            obj.Movimento_Origem__Ide = dr.toGuid(Movimento_Origem__Ide);
            obj.Adicional__PermiteRemover = dr.toBool(Adicional__PermiteRemover);
            // ProdutoGrade__Ide, Tamanho__Ide and Cor__Ide are all read as Guids, each
            // independently of the others.
            obj.ProdutoGrade__Ide = dr.toGuid(ProdutoGrade__Ide);
            obj.Tamanho__Ide = dr.toGuid(Tamanho__Ide);
            obj.Cor__Ide = dr.toGuid(Cor__Ide);
            // From here on, the Is and IbsCbs columns follow one pattern: the CST and cClassTrib
            // codes are strings, and every p-, v- and adRem-prefixed amount is a decimal.
            obj.CstIs = dr.toString(CstIs);
            obj.cClassTribIs = dr.toString(cClassTribIs);
            obj.pIs = dr.toDecimal(pIs);
            obj.pIsEspec = dr.toDecimal(pIsEspec);
            obj.vBcIs = dr.toDecimal(vBcIs);
            obj.vIs = dr.toDecimal(vIs);
            obj.CstIbsCbs = dr.toString(CstIbsCbs);
            obj.cClassTribIbsCbs = dr.toString(cClassTribIbsCbs);
            obj.vBcIbsCbs = dr.toDecimal(vBcIbsCbs);
            // For IbsUf, IbsMun and Cbs, the same seven-column sequence repeats in the same order:
            // p, pDif, vDif, vDevTrib, pRedAliq, pAliqEfet and v. Keeping that order makes a
            // missing column easy to spot when comparing the three blocks.
            obj.pIbsUf = dr.toDecimal(pIbsUf);
            obj.pDifIbsUf = dr.toDecimal(pDifIbsUf);
            obj.vDifIbsUf = dr.toDecimal(vDifIbsUf);
            obj.vDevTribIbsUf = dr.toDecimal(vDevTribIbsUf);
            obj.pRedAliqIbsUf = dr.toDecimal(pRedAliqIbsUf);
            obj.pAliqEfetIbsUf = dr.toDecimal(pAliqEfetIbsUf);
            obj.vIbsUf = dr.toDecimal(vIbsUf);
            obj.pIbsMun = dr.toDecimal(pIbsMun);
            obj.pDifIbsMun = dr.toDecimal(pDifIbsMun);
            obj.vDifIbsMun = dr.toDecimal(vDifIbsMun);
            obj.vDevTribIbsMun = dr.toDecimal(vDevTribIbsMun);
            obj.pRedAliqIbsMun = dr.toDecimal(pRedAliqIbsMun);
            obj.pAliqEfetIbsMun = dr.toDecimal(pAliqEfetIbsMun);
            obj.vIbsMun = dr.toDecimal(vIbsMun);
            obj.pCbs = dr.toDecimal(pCbs);
            obj.pDifCbs = dr.toDecimal(pDifCbs);
            obj.vDifCbs = dr.toDecimal(vDifCbs);
            obj.vDevTribCbs = dr.toDecimal(vDevTribCbs);
            obj.pRedAliqCbs = dr.toDecimal(pRedAliqCbs);
            obj.pAliqEfetCbs = dr.toDecimal(pAliqEfetCbs);
            obj.vCbs = dr.toDecimal(vCbs);
            // The monofasico columns come in Ibs/Cbs pairs across four stages (plain, Reten, Ret
            // and Dif). Each Ibs adRem, v or pDifMono line is followed by its Cbs twin.
            obj.adRemIbs = dr.toDecimal(adRemIbs);
            obj.adRemCbs = dr.toDecimal(adRemCbs);
            obj.vIbsMono = dr.toDecimal(vIbsMono);
            obj.vCbsMono = dr.toDecimal(vCbsMono);
            obj.adRemIbsReten = dr.toDecimal(adRemIbsReten);
            obj.adRemCbsReten = dr.toDecimal(adRemCbsReten);
            obj.vIbsMonoReten = dr.toDecimal(vIbsMonoReten);
            obj.vCbsMonoReten = dr.toDecimal(vCbsMonoReten);
            obj.adRemIbsRet = dr.toDecimal(adRemIbsRet);
            obj.adRemCbsRet = dr.toDecimal(adRemCbsRet);
            obj.vIbsMonoRet = dr.toDecimal(vIbsMonoRet);
            obj.vCbsMonoRet = dr.toDecimal(vCbsMonoRet);
            obj.pDifMonoIbs = dr.toDecimal(pDifMonoIbs);
            obj.pDifMonoCbs = dr.toDecimal(pDifMonoCbs);
            obj.vIbsMonoDif = dr.toDecimal(vIbsMonoDif);
            obj.vCbsMonoDif = dr.toDecimal(vCbsMonoDif);
            // pAliqIbsUf, pAliqIbsMun and pAliqCbs are separate columns from the pIbsUf, pIbsMun
            // and pCbs read earlier. Both sets are copied, and neither is derived from the other
            // here.
            obj.pAliqIbsUf = dr.toDecimal(pAliqIbsUf);
            obj.pAliqIbsMun = dr.toDecimal(pAliqIbsMun);
            obj.pAliqCbs = dr.toDecimal(pAliqCbs);
            obj.vTribIbsUf = dr.toDecimal(vTribIbsUf);
            obj.vTribIbsMun = dr.toDecimal(vTribIbsMun);
            obj.vTribCbs = dr.toDecimal(vTribCbs);
            // cCredPres is the only string in this credit group; the base and the Ibs and Cbs
            // rates and values are all decimals.
            obj.vBcCredPres = dr.toDecimal(vBcCredPres);
            obj.cCredPres = dr.toString(cCredPres);
            obj.pCredPresIbs = dr.toDecimal(pCredPresIbs);
            obj.pCredPresCbs = dr.toDecimal(pCredPresCbs);
            obj.vCredPresIbs = dr.toDecimal(vCredPresIbs);
            obj.vCredPresCbs = dr.toDecimal(vCredPresCbs);
            // FilialEfetivaEstoque is an int read independently of Filial__Codigo at the top; the
            // two are never compared or reconciled here.
            obj.FilialEfetivaEstoque = dr.toInt(FilialEfetivaEstoque);


            // The entity is returned without being stored anywhere in this class, so the caller
            // decides its lifetime and whether to keep reading rows.
            return obj;
        }
    }
}
