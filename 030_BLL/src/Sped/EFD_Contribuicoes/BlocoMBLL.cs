/*
 * Builds the M block of the EFD-Contribuições (PIS/COFINS) file from a list of movements and
 * attaches it to the SPED object. loadBlocoM splits the movements into entry and exit product
 * lists and hands them to per-record loaders, which fill one shared BlocoM instance in a fixed
 * order. The M200 loader first totals the contribution due on exits. It then passes the
 * non-cumulative total to the M100 loader as the cap on how much entry credit is discounted, and
 * derives the payable figures from both results. The M001 opening record is built after the data
 * records because its movement indicator depends on their counts. Each loader catches its own
 * exceptions and passes them to SpedBLL.customException together with the record it was filling.
 */
using Entity.Sped.EFD_Contribuicoes;
using Entity.Sped.ViewModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Util.Extensions;

namespace BLL.Sped.EFD_Contribuicoes
{
    public partial class BlocoMBLL
    {
        /// <summary>
        /// Flattens the movements into entry and exit product lists and runs the record loaders in
        /// order. The block is assigned to sped only when the whole sequence finishes without an
        /// exception reaching this method; otherwise sped.BlocoM keeps its previous value.
        /// </summary>
        public static void loadBlocoM(SpedEFD sped, List<MovimentoSpedViewModel> listMovimentos)
        {
            // The layout version from the 0000 record is passed to the M200 and M600 loaders. In
            // M200 it chooses between the current M210 layout and the version-4 one.
            int VERSAO_SPED = sped.Bloco0.R0000.COD_VER_002;
            BlocoM blocoM = new BlocoM();
            try {
                // Entry products come from each ENTRADA movement flagged TotalizaSPED at movement
                // level, with no check on a document number.
                List<MovimentoProdutoSpedViewModel> produtoEntradas = listMovimentos.Where(i => i.TotalizaSPED && i.Tipo.Equals(Entity.Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription())).SelectMany(i => i.ProdutosOnlyEntradaSaida).ToList();
                // Exit products are gathered in three passes, one per fiscal document: NFe, then
                // NFCe, then CFe. Each pass tests that document's own TotalizaSPED flag and
                // requires a nonzero note number, so an exit whose tested documents all have
                // number zero contributes nothing.
                List<MovimentoProdutoSpedViewModel> produtoSaidas = listMovimentos.Where(i => i.NFe.TotalizaSPED && i.Tipo.Equals(Entity.Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()) && i.NFe.NumeroNota.isNotZero()).SelectMany(i => i.ProdutosOnlyEntradaSaida).ToList();
                // Appended after the NFe products; a movement that passes the test for more than
                // one document type adds its products once per passing pass.
                produtoSaidas.AddRange(listMovimentos.Where(i => i.NFCe.TotalizaSPED && i.Tipo.Equals(Entity.Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()) && i.NFCe.NumeroNota.isNotZero()).SelectMany(i => i.ProdutosOnlyEntradaSaida).ToList());
                produtoSaidas.AddRange(listMovimentos.Where(i => i.CFe.TotalizaSPED && i.Tipo.Equals(Entity.Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()) && i.CFe.NumeroNota.isNotZero()).SelectMany(i => i.ProdutosOnlyEntradaSaida).ToList());

                // M200 runs first because it also builds M210 and M100. M400, M600 and M800
                // follow, then M001, which reads their counts, and M990 comes last.
                loadRegistroM200(blocoM, produtoEntradas, produtoSaidas, VERSAO_SPED);
                loadRegistroM400(blocoM, produtoSaidas);
                loadRegistroM600(blocoM, produtoEntradas, produtoSaidas, VERSAO_SPED);
                loadRegistroM800(blocoM, produtoSaidas);
                loadRegistroM001(blocoM);
                loadRegistroM990(blocoM);
                sped.BlocoM = blocoM;
            } catch (Exception ex) {
                // Failures raised outside the loaders' own handlers, such as while filtering the
                // movements, are reported with the block's M001 record.
                SpedBLL.customException(blocoM.M001, ex);
            }
        }

        private static void loadRegistroM001(BlocoM bM)
        {
            try {
                // Starts at SEM_DADOS so a block with no records is marked as having no data.
                int IND_MOV = Entity.Enumerators.IndicadorMovimento.SEM_DADOS.toInt();

                // A non-empty M100, M300, M350, M400, M500, M600, M700 or M800 switches the
                // indicator to COM_DADOS. M200 is not part of the test, so contribution totals
                // alone leave it at SEM_DADOS.
                if (bM.M100.Count > 0 || bM.M300.Count > 0 || bM.M300.Count > 0 || bM.M350.QuantRegistros > 0 || bM.M400.Count > 0 || bM.M500.Count > 0 || bM.M600.QuantRegistros > 0 || bM.M700.Count > 0 || bM.M800.Count > 0) {
                    IND_MOV = Entity.Enumerators.IndicadorMovimento.COM_DADOS.toInt();
                }

                RegistroM001 registroM001 = new RegistroM001() {
                    REG_001 = "M001",
                    IND_MOV_002 = IND_MOV,
                };

                bM.M001 = registroM001;

            } catch (Exception ex) {
                SpedBLL.customException(bM.M001, ex);
            }
        }

        /// <summary>
        /// Builds one M100 credit record per (PIS CST, PIS rate) pair found in the entry products.
        /// It then spreads limiteCredito, the period's non-cumulative contribution from M200, over
        /// those credits in list order, so no more credit is discounted than is owed. Each record
        /// then gets its M105 details.
        /// </summary>
        private static void loadRegistroM100(BlocoM bM, List<MovimentoProdutoSpedViewModel> prodEntradas, decimal limiteCredito)
        {
            try {
                // Only entries whose PIS CST is one of these credit codes produce M100 records;
                // other entries are ignored here.
                List<string> codCst = new List<string>() { "50", "51", "52", "53", "54", "55", "56", "60", "61", "62", "63", "64", "65", "66" };

                // Bases are summed only when the group's rate is above zero, so a zero-rate group
                // gets base 0 and code 102 while rated groups get 101. The credit is base × rate /
                // 100, rounded to two places away from zero: base 333.33 at 1.65 gives 5.499945,
                // stored as 5.50. Available and discounted credit both start at that value and are
                // adjusted below.
                List<RegistroM100> registroM100 = prodEntradas.Where(contribuicoes => codCst.Contains(contribuicoes.PIS_CST))
                                                            .GroupBy(
                                                                contribuicoes => new
                                                                {
                                                                    contribuicoes.PIS_CST,
                                                                    contribuicoes.PIS_Perc,
                                                                },
                                                                contribuicoes => new
                                                                {
                                                                    contribuicoes
                                                                })
                                                            .Select(gp => new
                                                            {
                                                                gp,
                                                                VL_BC_PIS = gp.Sum(i => (i.contribuicoes.PIS_Perc.isGreaterThanZero() ? i.contribuicoes.Base_PIS : decimal.Zero))
                                                            })
                                                            .Select(a => new
                                                            {
                                                                a,
                                                                SLD_CRED = Math.Round(((a.VL_BC_PIS * a.gp.Key.PIS_Perc) / 100), 2, MidpointRounding.AwayFromZero),
                                                            })
                                                            .Select(a => new RegistroM100
                                                            {
                                                                REG_001 = "M100",
                                                                Cst = a.a.gp.Key.PIS_CST,
                                                                COD_CRED_002 = ((a.a.gp.Key.PIS_Perc.isGreaterThanZero()) ? "101" : "102"),
                                                                IND_CRED_ORI_003 = 0,
                                                                VL_BC_PIS_004 = a.a.VL_BC_PIS,
                                                                ALIQ_PIS_005 = a.a.gp.Key.PIS_Perc,
                                                                QUANT_BC_PIS_006 = decimal.Zero,
                                                                ALIQ_PIS_QUANT_007 = null,
                                                                VL_CRED_008 = a.SLD_CRED,
                                                                VL_AJUS_ACRES_009 = decimal.Zero,
                                                                VL_AJUS_REDUC_010 = decimal.Zero,
                                                                VL_CRED_DIF_011 = decimal.Zero,
                                                                VL_CRED_DISP_012 = a.SLD_CRED,
                                                                IND_DESC_CRED_013 = 0,
                                                                VL_CRED_DESC_014 = (a.SLD_CRED),
                                                                SLD_CRED_015 = decimal.Zero
                                                            }).ToList();

                // Appended, so the loop below walks every record in bM.M100, including any already
                // there.
                bM.M100.AddRange(registroM100);

                foreach (RegistroM100 regM in bM.M100) {
                    // While limit remains, the discounted credit is the smaller of the credit and
                    // the remaining limit. Once the limit is zero or below, later records discount
                    // nothing and keep the whole credit as balance. Example: limit 10 with credits
                    // 6, 8 and 5 gives discounts 6, 4 and 0, balances 0, 4 and 5, and the limit
                    // goes to 4, then -4.
                    if (limiteCredito.isGreaterThanZero()) {
                        regM.VL_CRED_DESC_014 = (limiteCredito > regM.VL_CRED_DESC_014) ? regM.VL_CRED_DESC_014 : limiteCredito;
                        regM.SLD_CRED_015 = (regM.VL_CRED_DISP_012 - regM.VL_CRED_DESC_014);
                        // The full available credit is subtracted, not the discounted part. The
                        // two differ only when the limit is smaller than the credit; the limit
                        // then goes negative and flag 1 is set on this record.
                        limiteCredito -= regM.VL_CRED_DISP_012;

                        if (limiteCredito.isLessThanZero()) {
                            regM.IND_DESC_CRED_013 = 1;
                            regM.SLD_CRED_015 = (regM.VL_CRED_DISP_012 - regM.VL_CRED_DESC_014);
                        }
                    } else {
                        // With no limit left, the flag is set to 1 and the whole available credit
                        // stays as balance.
                        regM.IND_DESC_CRED_013 = 1;
                        regM.VL_CRED_DESC_014 = decimal.Zero;
                        regM.SLD_CRED_015 = (regM.VL_CRED_DISP_012 - regM.VL_CRED_DESC_014);
                    }
                    // Details are built for each record from the full entry list, which M105
                    // filters by this record's CST and rate.
                    loadRegistroM105(regM, prodEntradas);
                }

            } catch (Exception ex) {
                SpedBLL.customException(bM.M100, ex);
            }
        }

        /// <summary>
        ///     DETALHAMENTO POR BASE DE CALCULO DO CREDITO DA PIS APURADO NO M100
        /// </summary>
        private static void loadRegistroM105(RegistroM100 rM, List<MovimentoProdutoSpedViewModel> prodEntradas)
        {
            try {
                // Groups the entries matching this M100's CST and rate by nature of credit base.
                // Because the same rate-above-zero rule applies, the M105 bases of one M100 add up
                // to its VL_BC_PIS_004. The total, non-cumulative and credit bases carry the same
                // value, and the cumulative base stays null.
                List<RegistroM105> registroM105 = prodEntradas.Where(contribuicoes => (rM.Cst.Equals(contribuicoes.PIS_CST) && rM.ALIQ_PIS_005.Equals(contribuicoes.PIS_Perc)))
                                                            .GroupBy(
                                                                contribuicoes => new
                                                                {
                                                                    contribuicoes.PIS_CST,
                                                                    contribuicoes.PIS_Perc,
                                                                    contribuicoes.getNaturezaBaseCalculoCreditoPisCofins
                                                                },
                                                                contribuicoes => new
                                                                {
                                                                    contribuicoes
                                                                })
                                                            .Select(gp => new
                                                            {
                                                                gp,
                                                                VL_BC_PIS_TOT = gp.Sum(i => (i.contribuicoes.PIS_Perc.isGreaterThanZero() ? i.contribuicoes.Base_PIS : decimal.Zero))
                                                            })
                                                            .Select(a => new RegistroM105
                                                            {
                                                                REG_001 = "M105",
                                                                NAT_BC_CRED_002 = a.gp.Key.getNaturezaBaseCalculoCreditoPisCofins,
                                                                CST_PIS_003 = a.gp.Key.PIS_CST,
                                                                VL_BC_PIS_TOT_004 = a.VL_BC_PIS_TOT,
                                                                VL_BC_PIS_CUM_005 = null,
                                                                VL_BC_PIS_NC_006 = a.VL_BC_PIS_TOT,
                                                                VL_BC_PIS_007 = a.VL_BC_PIS_TOT,
                                                                QUANT_BC_PIS_TOT_008 = null,
                                                                QUANT_BC_PIS_009 = decimal.Zero,
                                                                DESC_CRED_010 = string.Empty
                                                            }).ToList();
                // Added to the M100's own detail list, not to the block.
                rM.M105.AddRange(registroM105);
            } catch (Exception ex) {
                SpedBLL.customException(rM.M105, ex);
            }
        }

        /// <summary>
        ///     AJUSTES DO CREDITO DA PIS APURADO NO M100
        /// </summary>
        private static void loadRegistroM110(RegistroM100 rM)
        {
            try {
                // Builds an M110 adjustment with all fields empty, attaches a single empty M115 to
                // it, then adds it to the given M100.
                RegistroM110 registroM110 = new RegistroM110() {
                    REG_001 = "M110",
                    IND_AJ_002 = string.Empty,
                    VL_AJ_003 = string.Empty,
                    COD_AJ_004 = string.Empty,
                    NUM_DOC_005 = string.Empty,
                    DESCR_AJ_006 = string.Empty,
                    DT_REF_007 = string.Empty
                };
                loadRegistroM115(registroM110);
                rM.M110.Add(registroM110);
            } catch (Exception ex) {
                SpedBLL.customException(rM.M110, ex);
            }
        }

        /// <summary>
        ///     DETALHAMENTO DOS AJUSTES DO CREDITO DA PIS APURADO NO M100
        /// </summary>
        private static void loadRegistroM115(RegistroM110 rM)
        {
            try {
                // Every detail field is left empty; the record carries only its register code.
                RegistroM115 registroM115 = new RegistroM115() {
                    REG_001 = "M115",
                    DET_VALOR_AJ_002 = string.Empty,
                    CST_PIS_003 = string.Empty,
                    DET_BC_CRED_004 = string.Empty,
                    DET_ALIQ_005 = string.Empty,
                    DT_OPER_AJ_006 = string.Empty,
                    DESC_AJ_007 = string.Empty,
                    COD_CTA_008 = string.Empty,
                    INFO_COMPL_009 = string.Empty
                };

                rM.M115.Add(registroM115);
            } catch (Exception ex) {
                SpedBLL.customException(rM.M115, ex);
            }
        }

        /// <summary>
        /// Builds the single M200 summary in this order: contribution totals from the exit-based
        /// M210 records, discounted credit from M100, the payable amounts derived from both, and
        /// finally its M205 children.
        /// </summary>
        private static void loadRegistroM200(BlocoM bM, List<MovimentoProdutoSpedViewModel> prodEntradas, List<MovimentoProdutoSpedViewModel> prodSaidas, int versao)
        {
            try {
                RegistroM200 registroM200 = new RegistroM200();

                // Contribution codes counted as non-cumulative and as cumulative. In the
                // current-layout branch, code 32 is handled separately according to the branch's
                // tax regime.
                var codContaNaoCumulativa = new List<int> { 1, 2, 3, 4, 71 };
                var codContaCumulativa = new List<int> { 31, 51, 52, 53, 54, 72 };

                // From COD005 onward, M210 is used with the contribution taken from field 016 and
                // regime-dependent rules. Older versions use the version-4 M210, take field 013
                // and sum by the code lists only.
                if (versao >= Entity.Sped.EFD_Contribuicoes.Registro0000.CODIGO_VERSAO.COD005.toInt()) {
                    loadRegistroM210(registroM200, prodSaidas);

                    // When the branch's regime equals CUMULATIVO this total is zero, as in M600.
                    // Otherwise it sums the period contribution of M210 records whose code is in
                    // the non-cumulative list, or 32.
                    registroM200.VL_TOT_CONT_NC_PER_002 = Entity.Login.get.Filial.CodIncidenciaTrib.Equals(Entity.Filial.REGIME_INCIDENCIA_TRIBUTARIA.CUMULATIVO.toInt()) ? decimal.Zero :
                        registroM200.M210.Where(i => codContaNaoCumulativa.Contains(i.COD_CONT_002) || (i.COD_CONT_002.Equals(32) && Entity.Login.get.Filial.CodIncidenciaTrib.isNotEquals(Entity.Filial.REGIME_INCIDENCIA_TRIBUTARIA.CUMULATIVO.toInt()))).Sum(i => i.VL_CONT_PER_016);

                    // Zero when the branch's regime is SEM_APURACAO. Otherwise it sums M210
                    // records whose code is in the cumulative list, or 32 under CUMULATIVO.
                    registroM200.VL_TOT_CONT_CUM_PER_009 = Entity.Login.get.Filial.CodIncidenciaTrib.Equals(Entity.Filial.REGIME_INCIDENCIA_TRIBUTARIA.SEM_APURACAO.toInt()) ? decimal.Zero :
                        registroM200.M210.Where(i => codContaCumulativa.Contains(i.COD_CONT_002) || (i.COD_CONT_002.Equals(32) && Entity.Login.get.Filial.CodIncidenciaTrib.Equals(Entity.Filial.REGIME_INCIDENCIA_TRIBUTARIA.CUMULATIVO.toInt()))).Sum(i => i.VL_CONT_PER_016);

                } else {
                    // In this layout, code 32 falls in neither total.
                    loadOldRegistroM210Ver4(registroM200, prodSaidas);

                    registroM200.VL_TOT_CONT_NC_PER_002 = registroM200.OldM210Ver4.Where(i => codContaNaoCumulativa.Contains(i.COD_CONT_002)).Sum(i => i.VL_CONT_PER_013);

                    registroM200.VL_TOT_CONT_CUM_PER_009 = registroM200.OldM210Ver4.Where(i => codContaCumulativa.Contains(i.COD_CONT_002)).Sum(i => i.VL_CONT_PER_013);
                }

                // M100 must run after the totals above because it receives VL_TOT_CONT_NC_PER_002
                // as its cap on discounted credit.
                loadRegistroM100(bM, prodEntradas, registroM200.VL_TOT_CONT_NC_PER_002);

                registroM200.REG_001 = "M200";
                // Sum of discounted credit over all M100 records. When field 002 is positive, the
                // cap applied in M100 keeps this sum at or below it, so field 005 stays
                // non-negative for non-negative credits.
                registroM200.VL_TOT_CRED_DESC_003 = bM.M100.Sum(i => i.VL_CRED_DESC_014);
                registroM200.VL_TOT_CRED_DESC_ANT_004 = decimal.Zero;
                // Example: a non-cumulative contribution of 100.00 with 40.00 credit discounted
                // gives 60.00 due. With withholdings and other deductions at zero, field 008 is
                // also 60.00.
                registroM200.VL_TOT_CONT_NC_DEV_005 = (registroM200.VL_TOT_CONT_NC_PER_002 - registroM200.VL_TOT_CRED_DESC_003 - registroM200.VL_TOT_CRED_DESC_ANT_004);
                registroM200.VL_RET_NC_006 = decimal.Zero;
                registroM200.VL_OUT_DED_NC_007 = decimal.Zero;
                registroM200.VL_CONT_NC_REC_008 = (registroM200.VL_TOT_CONT_NC_DEV_005 - registroM200.VL_RET_NC_006 - registroM200.VL_OUT_DED_NC_007);
                registroM200.VL_RET_CUM_010 = decimal.Zero;
                registroM200.VL_OUT_DED_CUM_011 = decimal.Zero;
                // No credits are set against the cumulative side, and its withholdings and
                // deductions stay zero, so its payable equals field 009.
                registroM200.VL_CONT_CUM_REC_012 = (registroM200.VL_TOT_CONT_CUM_PER_009 - registroM200.VL_RET_CUM_010 - registroM200.VL_OUT_DED_CUM_011);
                // The total payable adds both sides; continuing the example with 30.00 cumulative
                // gives 90.00.
                registroM200.VL_TOT_CONT_REC_013 = (registroM200.VL_CONT_NC_REC_008 + registroM200.VL_CONT_CUM_REC_012);
                // Stored on the block before M205 is built, so M205 is added to a record the block
                // already holds.
                bM.M200 = registroM200;

                // M205 receives the exit products and the two payable amounts, non-cumulative
                // first, then cumulative.
                loadRegistroM205(registroM200, prodSaidas, registroM200.VL_CONT_NC_REC_008, registroM200.VL_CONT_CUM_REC_012);

            } catch (Exception ex) {
                SpedBLL.customException(bM.M200, ex);
            }
        }

    }
}
