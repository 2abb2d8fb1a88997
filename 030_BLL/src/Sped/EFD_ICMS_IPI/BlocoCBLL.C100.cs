/*
 * Builds the C block of the EFD ICMS/IPI file from the period's movements. loadBlocoC creates an
 * empty BlocoC, fills it through the loaders in a fixed order, and assigns it to sped only after
 * they all return. For C100, each movement can produce up to three records: one for its NF-e, one
 * for its NFC-e and one for an entry note. insertRegistroC100 builds each of these and, unless the
 * document is cancelled, denied or voided, attaches C101, C110, C170, C190 and C195 under it. C170
 * and C190 both get their ICMS CST from getCstIcms, so item lines and summary lines group the same
 * way. Each loader here catches its own exceptions, so one failing loader does not stop the ones
 * after it.
 */
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.EstoqueEnumerators.EntradaEnumerators;
using Entity.Enumerators.MovimentoEnumerators;
using Entity.Sped.EFD_ICMS_IPI;
using Entity.Sped.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Collections;
using Util.Extensions;

namespace BLL.Sped.EFD_ICMS_IPI
{
    internal partial class BlocoCBLL
    {
        /// <summary>
        /// Entry point of block C: the NF-e/NFC-e and entry notes (C100 and children), the CF-e
        /// receipts (C800) and their daily summary (C860), then the opening and closing records.
        /// The block is attached to sped only when every step has run.
        /// </summary>
        public static void loadBlocoC(SpedEFD sped, DateRangeVr periodo, List<MovimentoSpedViewModel> listMovimentos)
        {
            // If an exception escapes a loader, the assignment to sped.BlocoC is skipped and
            // customException receives whatever block sped already held.
            try
            {
                BlocoC bC = new BlocoC();
                // The layout version comes from record 0000, so block 0 must already be loaded.
                // Otherwise this access throws before any C record is built.
                int versao = sped.Bloco0.b0000.COD_VER_002;

                loadRegistroC100(bC, periodo, listMovimentos);
                loadRegistroC800(bC, periodo, listMovimentos, versao);
                // C860 summarises the C800 receipts, so it runs after them.
                loadRegistroC860(bC, versao);
                // C001 reads what was loaded and C990 counts it, so they come last.
                loadRegistroC001(bC);
                loadRegistroC990(bC);

                // Reached only when no loader let an exception out. A partially built block is
                // therefore never attached.
                sped.BlocoC = bC;
            }
            catch (Exception ex)
            {
                SpedBLL.customException(sped.BlocoC, ex);
            }
        }

        private static void loadRegistroC001(BlocoC bC)
        {
            try
            {
                // Cancelled and denied documents still add a C100, so a period with only such
                // notes is reported as having data.
                bC.C001 = new RegistroC001
                {
                    REG_001 = "C001",
                    IND_MOV_002 = bC.C100.Any() || bC.C800.Any() || bC.C860.Any() ? IndicadorMovimento.BlocoComDados.toInt() : IndicadorMovimento.BlocoSemDados.toInt()
                };
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bC.C001, ex);
            }
        }

        /// <summary>
        /// One C100 per NF-e and per NFC-e of the movements, and one per entry note (an
        /// electronic note of another issuer or a paper model 1/1A note), dated in the period.
        /// </summary>
        private static void loadRegistroC100(BlocoC bC, DateRangeVr periodo, List<MovimentoSpedViewModel> listMovimentos)
        {
            try
            {
                // A movement with both an NF-e number and an NFC-e number yields two separate C100
                // records.
                foreach (var movimento in listMovimentos)
                {
                    if (movimento.NFe.NumeroNota.isNotZero())
                    {
                        // This is set before the period test and the insert, and both read the
                        // movement afterwards. The NFC-e branch below overwrites it for its own
                        // record.
                        movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
                        // Both period bounds are inclusive, so documents dated on the first or
                        // last day are written.
                        if (movimento.getDataForSintegraOrSped >= periodo.StartDate && movimento.getDataForSintegraOrSped <= periodo.EndDate)
                            insertRegistroC100(bC, movimento, movimento.NFe);
                    }

                    if (movimento.NFCe.NumeroNota.isNotZero())
                    {
                        movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;
                        if (movimento.getDataForSintegraOrSped >= periodo.StartDate && movimento.getDataForSintegraOrSped <= periodo.EndDate)
                            insertRegistroC100(bC, movimento, movimento.NFCe);
                    }

                    // An entry note is written when it has a number and is either an electronic
                    // note with a key from another issuer or a paper model note. It must also fall
                    // in the period and be effected and not undone. A new, blank
                    // MovimentoNFeSpedViewModel is passed instead of NF-e data, and
                    // insertRegistroC100 switches to the NotaEntrada fields when its Modelo is
                    // zero.
                    if (movimento.NotaEntrada.isNotZero() &&
                        ((movimento.NotaEntradaChaveAcesso.isNotEmpty() && movimento.notaEntradaNotCnpjProprio()) ||
                        movimento.NotaEntradaModelo.Equals(ModeloNotaEntradaEnumerator.NotaFiscal.toInt())) &&
                        movimento.getDataForSintegraOrSped >= periodo.StartDate &&
                        movimento.getDataForSintegraOrSped <= periodo.EndDate &&
                        movimento.Efetivado && !movimento.Desefetivado)
                        insertRegistroC100(bC, movimento, new MovimentoNFeSpedViewModel());
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bC.C100, ex);
            }
        }

        /// <summary>
        /// The C100 of one document. Cancelled, denied and voided documents keep only the
        /// identification fields; the others get their values, C101, C110, C170, C190 and C195.
        /// </summary>
        private static void insertRegistroC100(BlocoC bC, MovimentoSpedViewModel movimento, MovimentoNFeSpedViewModel dadosNfe)
        {
            try
            {
                // Own issuance also needs a nonzero model, so an entry note always counts as a
                // third-party document.
                bool propria = movimento.getTipoEmissao.Equals(Movimento.TIPO_EMISSAO.Proprio) && dadosNfe.Modelo.isNotZero();

                // IND_OPER is exit only for an SAIDA movement with a nonzero model, so entry notes
                // are always entries. When Modelo is nonzero, series and number come from
                // dadosNfe; the model comes from dadosNfe only for own issuance, and otherwise
                // from NotaEntradaModelo. The key falls back to the entry-note key with special
                // characters stripped.
                RegistroC100 c100 = new RegistroC100
                {
                    REG_001 = "C100",
                    IND_OPER_002 = movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()) && dadosNfe.Modelo.isNotZero() ? BlocoC.IND_OPER.Saida.toInt() : BlocoC.IND_OPER.Entrada.toInt(),
                    IND_EMIT_003 = propria ? (int)Movimento.TIPO_EMISSAO.Proprio : (int)Movimento.TIPO_EMISSAO.Terceiros,
                    COD_MOD_005 = propria ? dadosNfe.Modelo : movimento.NotaEntradaModelo,
                    COD_SIT_006 = dadosNfe.Modelo.isNotZero() ? SpedBLL.sitNFe(dadosNfe) : SpedBLL.sitNFeTerceiros(movimento),
                    SER_007 = dadosNfe.Modelo.isNotZero() ? dadosNfe.Serie : movimento.NotaEntradaSerie,
                    NUM_DOC_008 = dadosNfe.Modelo.isNotZero() ? dadosNfe.NumeroNota : movimento.NotaEntrada,
                    CHV_NFE_009 = dadosNfe.ChaveAcesso.isEmpty() ? movimento.NotaEntradaChaveAcesso.removeCaracteresEspeciais() : dadosNfe.ChaveAcesso,
                    UF_PART = movimento.CliFor.Uf
                };

                // These situations keep only the identification fields filled above.
                var listSitNaoGeraLinha = new List<int>
                {
                    CodigoSituacaoDfe.Cancelada.toInt(),
                    CodigoSituacaoDfe.CanceladaExtemporanea.toInt(),
                    CodigoSituacaoDfe.Denegada.toInt(),
                    CodigoSituacaoDfe.Inutilizada.toInt()
                };

                // Skipped records are still added below, without values or child records.
                if (!listSitNaoGeraLinha.Contains(c100.COD_SIT_006))
                {
                    // Both flags are raised only for documents that received values.
                    movimento.TotalizaSPED = dadosNfe.TotalizaSPED = true;
                    // The consumer invoice (NFC-e) carries no participant.
                    c100.COD_PART_004 = !c100.COD_MOD_005.Equals(Movimento_NFe.MODELO.NFCe.toInt()) ? movimento.CliFor__Codigo.ToString() : string.Empty;
                    c100.DT_DOC_010 = movimento.getDataForSintegraOrSped;
                    // For exits this takes the later of Data_Saida and movimento.Data: an exit
                    // date of the 3rd on a movement dated the 5th gives the 5th. Entries use the
                    // document date.
                    c100.DT_E_S_011 = c100.IND_OPER_002.Equals(BlocoC.IND_OPER.Saida.toInt()) ? dadosNfe.Data_Saida < movimento.Data ? movimento.Data : dadosNfe.Data_Saida : movimento.getDataForSintegraOrSped;
                    c100.VL_DOC_012 = movimento.TotalFinal;
                    c100.IND_PGTO_013 = movimento.getIndPag;
                    c100.VL_DESC_014 = movimento.TotalDesconto;
                    c100.VL_ABAT_NT_015 = 0;
                    c100.VL_MERC_016 = movimento.TotalProdutos;
                    c100.IND_FRT_017 = c100.COD_MOD_005.Equals(Movimento_NFe.MODELO.NFCe.toInt()) ? TipoFreteEnumerator.Sem_Obrigatoriedade.toInt() : movimento.FreteTipo;
                    c100.VL_FRT_018 = movimento.getValorFrete;
                    c100.VL_SEG_019 = movimento.ValorSeguro;
                    c100.VL_OUT_DA_020 = movimento.ValorOutro;
                    c100.VL_BC_ICMS_021 = movimento.Base_ICMS;
                    c100.VL_ICMS_022 = movimento.Valor_ICMS;
                    c100.VL_BC_ICMS_ST_023 = movimento.Base_ICMS_ST;
                    c100.VL_ICMS_ST_024 = movimento.Valor_ICMS_ST;
                    c100.VL_IPI_025 = movimento.ValorIPI;
                    c100.VL_PIS_026 = movimento.ValorPIS;
                    c100.VL_COFINS_027 = movimento.Valor_COFINS;
                    c100.VL_PIS_ST_028 = 0;
                    c100.VL_COFINS_ST_029 = 0;

                    loadRegistroC101(c100, movimento);

                    // Complementary information of own exits, coded in 0450 by block 0.
                    if (movimento.InformacoesComplementares.isNotEmpty() && movimento.IndiceInformacoesComplementares.isNotZero() && c100.IND_OPER_002.Equals(BlocoC.IND_OPER.Saida.toInt()))
                        loadRegistroC110(c100, movimento);

                    // Items are visited in list order, which fixes their C170 numbering.
                    foreach (var item in movimento.ProdutosOnlyEntradaSaida)
                        loadRegistroC170(c100, item, movimento);

                    // C190 reads the same item list as the C170 loop, independently of it. C195
                    // follows as the last child.
                    loadRegistroC190(c100, movimento);
                    loadRegistroC195(c100, movimento);
                }

                // An exception thrown before this line leaves the document without a C100. The
                // caller's loop still goes on to the next movement.
                bC.C100.Add(c100);
            }
            catch (Exception ex)
            {
                // Catching here per document keeps one bad note from stopping the rest of
                // loadRegistroC100.
                SpedBLL.customException(bC.C100, ex);
            }
        }

        /// <summary>
        /// The interstate sale to a final consumer: the ICMS due to the states of destination and
        /// of origin, added up from the items. No C101 when both are zero.
        /// </summary>
        private static void loadRegistroC101(RegistroC100 c100, MovimentoSpedViewModel movimento)
        {
            try
            {
                // Example: items with vICMSUFDest of 12.00 and 3.00 and no vICMSUFRemet give
                // VL_ICMS_UF_DEST 15.00 and VL_ICMS_UF_REM 0. The FCP field is always written as
                // zero.
                var itens = movimento.ProdutosOnlyEntradaSaida;
                // When both sums are zero, c100.C101 is left untouched.
                if (itens.Sum(i => i.vICMSUFDest).isZero() && itens.Sum(i => i.vICMSUFRemet).isZero())
                    return;

                c100.C101 = new RegistroC101
                {
                    REG_001 = "C101",
                    VL_FCP_UF_DEST_002 = 0,
                    VL_ICMS_UF_DEST_003 = itens.Sum(i => i.vICMSUFDest),
                    VL_ICMS_UF_REM_004 = itens.Sum(i => i.vICMSUFRemet)
                };
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c100.C101, ex);
            }
        }

        private static void loadRegistroC110(RegistroC100 c100, MovimentoSpedViewModel movimento)
        {
            try
            {
                // Called at most once per C100, so a document gets a single C110 from this path.
                c100.C110.Add(new RegistroC110
                {
                    REG_001 = "C110",
                    COD_INF_002 = movimento.IndiceInformacoesComplementares,
                    TXT_COMPL_003 = movimento.InformacoesComplementares.removeCaracteresEspeciaisSPED()
                });
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c100.C110, ex);
            }
        }

        /// <summary>
        /// The CST written for an item: the CSOSN for a Simples Nacional branch when it has three
        /// characters, else the ICMS CST with the origin digit in front ("0" and "00" give "000").
        /// </summary>
        private static string getCstIcms(MovimentoSpedViewModel movimento, MovimentoProdutoSpedViewModel item)
        {
            // A branch not under Simples, or a CSOSN that is not exactly three characters long,
            // falls through to the ICMS CST. Example: origin 1 with CST "20" gives "120", and a
            // three-character CST such as "060" is returned unchanged. There is no catch here, so
            // an exception goes to the caller: C170 loses that item, and C190 loses its whole
            // grouping.
            if (movimento.Filial.OptanteSimples() && item.Csosn.Length.Equals(3))
                return item.Csosn;
            return item.IcmsCst.Length.Equals(3) ? item.IcmsCst : item.OrigemMercadoria.ToString() + item.IcmsCst;
        }

        private static void loadRegistroC170(RegistroC100 c100, MovimentoProdutoSpedViewModel item, MovimentoSpedViewModel movimento)
        {
            try
            {
                // NUM_ITEM is the list count plus one at insertion time, giving 1, 2, 3 in
                // visiting order. A failed item does not leave a gap, because the next one still
                // takes the next free number. The PIS and COFINS bases are zeroed unless their
                // rate is positive. COD_NAT takes the movement's operation code.
                c100.C170.Add(new RegistroC170
                {
                    REG_001 = "C170",
                    NUM_ITEM_002 = c100.C170.Count + 1,
                    COD_ITEM_003 = item.Produto.getCodigo,
                    DESCR_COMPL_004 = string.Empty,
                    QTD_005 = item.Qtde,
                    UNID_006 = item.Produto.Unidade.Codigo,
                    VL_ITEM_007 = item.ValorTotal,
                    VL_DESC_008 = item.DescValor,
                    IND_MOV_009 = SpedBLL.IND_MOV.SIM.toInt(),
                    CST_ICMS_010 = getCstIcms(movimento, item),
                    CFOP_011 = item.Cfop,
                    COD_NAT_012 = movimento.Operacao__Codigo.ToString(),
                    VL_BC_ICMS_013 = item.Base_ICMS,
                    ALIQ_ICMS_014 = item.ICMS_Perc,
                    VL_ICMS_015 = item.Valor_ICMS,
                    VL_BC_ICMS_ST_016 = item.Base_ICMS_ST,
                    ALIQ_ST_017 = item.ICMS_Perc_ST,
                    VL_ICMS_ST_018 = item.Valor_ICMS_ST,
                    IND_APUR_019 = SpedBLL.IND_APUR.MENSAL.toInt(),
                    CST_IPI_020 = item.IPI_CST,
                    COD_ENQ_021 = string.Empty,
                    VL_BC_IPI_022 = item.Base_IPI,
                    ALIQ_IPI_023 = item.Perc_IPI,
                    VL_IPI_024 = item.Valor_IPI,
                    CST_PIS_025 = item.PIS_CST,
                    VL_BC_PIS_026 = item.PIS_Perc.isGreaterThanZero() ? item.Base_PIS : 0,
                    ALIQ_PIS_027 = item.PIS_Perc,
                    QUANT_BC_PIS_028 = null,
                    ALIQ_PIS_029 = null,
                    VL_PIS_030 = item.Valor_PIS,
                    CST_COFINS_031 = item.COFINS_CST,
                    VL_BC_COFINS_032 = item.COFINS_Perc.isGreaterThanZero() ? item.Base_COFINS : 0,
                    ALIQ_COFINS_033 = item.COFINS_Perc,
                    QUANT_BC_COFINS_034 = null,
                    ALIQ_COFINS_035 = null,
                    VL_COFINS_036 = item.Valor_COFINS,
                    COD_CTA_037 = string.Empty,
                    VL_ABAT_NT_038 = 0
                });
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c100.C170, ex);
            }
        }

        /// <summary>
        /// One C190 per CST, CFOP and ICMS rate of the document's items. The operation value adds
        /// the items' final values, which already carry their freight, insurance, other expenses,
        /// ICMS ST and IPI (the note's total is their sum): two items of CST 000, CFOP 5102 and
        /// 18% at 10.00 and 5.50 give one C190 with VL_OPR 15.50.
        /// </summary>
        private static void loadRegistroC190(RegistroC100 c100, MovimentoSpedViewModel movimento)
        {
            try
            {
                // The key is an anonymous type, so items with equal CST, CFOP and rate fall into
                // one group regardless of their order. Groups keep the order of each key's first
                // item. VL_RED_BC counts only items with a positive pRedBC, adding each one's
                // Valor_Final minus Base_ICMS: an item of 100.00 with a base of 60.00 adds 40.00.
                c100.C190.AddRange(movimento.ProdutosOnlyEntradaSaida
                    .GroupBy(i => new { CST = getCstIcms(movimento, i), i.Cfop, i.ICMS_Perc })
                    .Select(gp => new RegistroC190
                    {
                        REG_001 = "C190",
                        CST_ICMS_002 = gp.Key.CST,
                        CFOP_003 = gp.Key.Cfop,
                        ALIQ_ICMS_004 = gp.Key.ICMS_Perc,
                        VL_OPR_005 = gp.Sum(i => i.Valor_Final),
                        VL_BC_ICMS_006 = gp.Sum(i => i.Base_ICMS),
                        VL_ICMS_007 = gp.Sum(i => i.Valor_ICMS),
                        VL_BC_ICMS_ST_008 = gp.Sum(i => i.Base_ICMS_ST),
                        VL_ICMS_ST_009 = gp.Sum(i => i.Valor_ICMS_ST),
                        VL_RED_BC_010 = gp.Where(i => i.pRedBC.isGreaterThanZero()).Sum(i => i.Valor_Final - i.Base_ICMS),
                        VL_IPI_011 = gp.Sum(i => i.Valor_IPI),
                        COD_OBS_012 = string.Empty
                    }));
            }
            catch (Exception ex)
            {
                // A failure here leaves the C170 records already built in place.
                SpedBLL.customException(c100.C190, ex);
            }
        }
    }
}
