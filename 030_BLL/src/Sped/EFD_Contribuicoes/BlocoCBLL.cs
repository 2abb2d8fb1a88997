/*
 * Builds the C block of an EFD-Contribuições SPED file from the period's movements and then writes
 * it out as one text line per record. loadBlocoC is the entry point. It fills one C010 first: C100
 * documents come from NF-e, NFC-e and entry notes, and C800 SAT coupons are folded into C860/C870
 * per equipment and day, after which C800 is cleared. It then fills C001, whose movement flag
 * depends on C010, and C990 last, whose line count is read from the finished block. writeBlocoC
 * walks the same tree depth first, writing each parent line before its children. Each loader and
 * writer catches its own exceptions and hands them to SpedBLL.customException, so one failing
 * record type does not stop its siblings.
 */
using Entity.Enumerators;
using Entity.Enumerators.EstoqueEnumerators.EntradaEnumerators;
using Entity.Enumerators.MovimentoEnumerators;
using static Entity.Movimento_NFe;
using Entity.Sped.EFD_Contribuicoes;
using Entity.Sped.ViewModel;
using System;
using System.IO;
using System.Linq;
using System.Text;
using static Entity.Movimento;
using Entity.Sped;
using Entity;
using Util;
using Util.Collections;
using Util.Extensions;
using TIPO_EMISSAO = Entity.Movimento.TIPO_EMISSAO;

namespace BLL.Sped.EFD_Contribuicoes
{
    /// <summary>
    /// Stateless static helper: every method takes the record it fills or the StreamWriter it
    /// writes to as a parameter, and nothing is kept between calls.
    /// </summary>
    public class BlocoCBLL
    {
        /// <summary>
        /// Entry point for building the block. listMovimentos is read by the C100 and C800 loaders
        /// and is also modified: emission model and TotalizaSPED flags are set on the movements it
        /// holds. periodo bounds are inclusive on both ends.
        /// </summary>
        public static void loadBlocoC(SpedEFD sped, System.Collections.Generic.List<MovimentoSpedViewModel> listMovimentos, Filial filial, DateRangeVr periodo)
        {
            try
            {
                // A fresh block is built and only attached to sped at the end, so a failure
                // part-way leaves sped.BlocoC as it was before the call.
                BlocoC bC = new BlocoC();
                // C010 must run first: it fills C100 and C800/C860, and the C001 movement flag
                // looks at whether any C010 exists.
                loadRegistroC010(bC, filial, listMovimentos, periodo);
                // Runs after C010 because IND_MOV_002 is decided by bC.C010.Any().
                loadRegistroC001(bC);
                // Runs last so the C990 line count is read from a block that already holds C001
                // and C010.
                loadRegistroC990(bC);
                // Reached only if none of the three loaders threw past its own catch. Each catches
                // its own errors, so in practice the block is attached even when some children
                // failed.
                sped.BlocoC = bC;
            }
            catch (Exception ex)
            {
                // sped.BlocoC here is still the value held before this call, not the partly built
                // bC, because the assignment above was skipped.
                SpedBLL.customException(sped.BlocoC, ex);
            }
        }


        /// <summary>
        /// :Abertura do Bloco C - REGISTRO OBRIGATÓRIO
        /// C001
        /// MAX: 1
        /// </summary>      
        public static void loadRegistroC001(BlocoC bC)
        {
            try
            {
                // Starts as "no data" and switches to "with data" only when at least one C010 was
                // added. An empty movement list still yields one C010, so the flag normally ends
                // as BlocoComDados.
                int IND_MOV_002 = (int)IndicadorMovimento.BlocoSemDados;

                // loadRegistroC010 adds its C010 at the very end, after the child loaders. The
                // children catch their own errors, so the C010 is normally present and this test
                // passes.
                if (bC.C010.Any())
                    IND_MOV_002 = (int)IndicadorMovimento.BlocoComDados;

                // C001 is a single record per block. A second call replaces bC.C001 rather than
                // adding to a list.
                RegistroC001 C001 = new RegistroC001
                {
                    REG_001 = "C001",
                    IND_MOV_002 = IND_MOV_002
                };

                bC.C001 = C001;
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bC.C001, ex);
            }
        }


        /// <summary>
        /// C010 - IDENTIFICAÇÃO DO ESTABELECIMENTO
        /// MIN: 0
        /// </summary>        
        public static void loadRegistroC010(BlocoC bC, Filial filial, System.Collections.Generic.List<MovimentoSpedViewModel> listMovimentos, DateRangeVr periodo)
        {
            try
            {
                // One C010 is built for the single Filial passed in, with CNPJ_002 stripped of
                // formatting characters by removeCaracteresEspeciais. Every C100, C800 and C860
                // below hangs off this record.
                RegistroC010 c010 = new RegistroC010
                {
                    REG_001 = "C010",
                    CNPJ_002 = filial.CNPJ.removeCaracteresEspeciais(),
                    IND_ESCRI_003 = RegistroC010.IND_ESCRI.Verdadeiro.toStringDescription(),
                };

                // C100 runs before C800/C860, but the two draw on disjoint document kinds: NF-e,
                // NFC-e and entry notes versus CF-e. Their relative order therefore does not
                // affect either result.
                loadRegistroC100(c010, periodo, listMovimentos);
                // Fills c010.C800 with in-period CF-e and their C810 items. loadRegistroC860 reads
                // this list and then empties it.
                loadRegistroC800(c010, periodo, listMovimentos);
                // Must come after loadRegistroC800. It groups the C800 records into C860/C870 and
                // then clears c010.C800, so no C800 lines reach the file in this flow.
                loadRegistroC860(c010);
                // Added after all children are filled, so an exception thrown by the constructor
                // or CNPJ line skips the Add and leaves bC.C010 empty.
                bC.C010.Add(c010);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bC.C001, ex);
            }
        }


        /// <summary>
        ///C100: Documento - Nota Fiscal (Código 01), Nota Fiscal
        /// Avulsa (Código 1B), Nota Fiscal de Produtor (Código 04),
        /// Nota Fiscal Eletrônica (Código 55) e Nota Fiscal
        /// Eletrônica para Consumidor Final (Código 65)
        /// 
        /// Observações: Neste registro serão escriturados documentos
        /// fiscais relativos à aquisição de mercadorias ou à contratação
        /// de serviços, inclusive os ativos imobilizados e os outros
        /// documentos destinados ao uso ou consumo, bem como os
        /// relativos à devolução de vendas realizadas sem emissão de
        /// documento fiscal.
        /// 
        /// Neste registro também devem ser escriturados os documentos
        /// fiscais relativos às operações com bens para ativo imobilizado,
        /// energia elétrica, comunicação e telecomunicações, inclusive
        /// o faturamento individualizado de linhas telefônicas na conta
        /// do assinante, aquisições de combustível destinados ao
        /// consumo no processo de industrialização ou prestação de
        /// serviço, bem como naqueles relativos aos serviços de
        /// transportes e outros.
        /// </summary>        
        private static void loadRegistroC100(RegistroC010 c010, DateRangeVr periodo, System.Collections.Generic.List<MovimentoSpedViewModel> listMovimentosSped)
        {
            try
            {

                // Each movement is tested against three independent conditions: NF-e number, NFC-e
                // number and entry note. One movement can therefore add up to three C100 records
                // if it carries all three document kinds.
                foreach (var movimento in listMovimentosSped)
                {
                    ///Nota Fiscal Venda 
                    if (movimento.NFe.NumeroNota.isNotZero())
                    {
                        // Sets which of the movement's document views is current.
                        // getDataForSintegraOrSped and other getters on the movement are read
                        // after this assignment.
                        movimento.setTipo_NFe_Emissao = MODELO.NFe;
                        // Inclusive range: with StartDate 2024-01-01 00:00 and EndDate 2024-01-31
                        // 00:00, a document dated 2024-01-31 00:00 passes. One dated 2024-01-31
                        // 15:00 fails, because DateTime compares the time part too.
                        if (movimento.getDataForSintegraOrSped >= periodo.StartDate &&
                        movimento.getDataForSintegraOrSped <= periodo.EndDate)
                            insertRegistroC100(c010, movimento, movimento.NFe);
                    }

                    ///Nota Fiscal Consumidor Venda 
                    if (movimento.NFCe.NumeroNota.isNotZero())
                    {
                        // Overwrites the model set by the NF-e branch when a movement has both
                        // numbers, so later reads on this movement see NFCe.
                        movimento.setTipo_NFe_Emissao = MODELO.NFCe;
                        if (movimento.getDataForSintegraOrSped >= periodo.StartDate &&
                       movimento.getDataForSintegraOrSped <= periodo.EndDate)
                            insertRegistroC100(c010, movimento, movimento.NFCe);
                    }

                    ///Nota Fiscal Entrada 
                    if (movimento.NotaEntrada.isNotZero() &&
                        ((movimento.NotaEntradaChaveAcesso.isNotEmpty() && movimento.notaEntradaNotCnpjProprio()) ||
                        movimento.NotaEntradaModelo.Equals(ModeloNotaEntradaEnumerator.NotaFiscal.toInt())) &&
                        (movimento.getDataForSintegraOrSped >= periodo.StartDate &&
                        movimento.getDataForSintegraOrSped <= periodo.EndDate &&
                        movimento.Efetivado && !movimento.Desefetivado))
                        insertRegistroC100(c010, movimento, new MovimentoNFeSpedViewModel());

                }

                ///Filtrar Notas sem código de participante
                var listCodParticipanteVazio = c010.C100.Where(i => i.UF_PART == null).ToList();

            }
            catch (Exception ex)
            {
                // Reports with the C100 list so the records already added remain in c010.C100.
                SpedBLL.customException(c010.C100, ex);
            }
        }

        /// <summary>
        /// Método que pega os dados do Movimento, e passa para o layout da sped.
        /// </summary>
        public static void insertRegistroC100(RegistroC010 c010, MovimentoSpedViewModel movimento, MovimentoNFeSpedViewModel dadosNfe)
        {
            try
            {
                // Created fresh per call and appended to c010.C100 at the end, including for
                // cancelled-type situations.
                RegistroC100 c100 = new RegistroC100();


                c100.REG_001 = "C100";


                // Saída only when the movement type is SAIDA and the view has a non-zero model. An
                // outgoing movement passed with an empty view is therefore recorded as Entrada.
                // Example: SAIDA with NFe model gives Saida, while SAIDA with an empty view gives
                // Entrada.
                c100.IND_OPER_002 = movimento.Tipo.Equals(TIPO_MOVIMENTO.SAIDA.toStringDescription()) && dadosNfe.Modelo.isNotZero() ? Entity.Sped.EFD_ICMS_IPI.BlocoC.IND_OPER.Saida.toInt() : Entity.Sped.EFD_ICMS_IPI.BlocoC.IND_OPER.Entrada.toInt();
                // Own emission requires both getTipoEmissao == Proprio and a non-zero model on the
                // view; every other combination, including entry notes passed with an empty view,
                // is written as Terceiros.
                c100.IND_EMIT_003 = movimento.getTipoEmissao.Equals(TIPO_EMISSAO.Proprio) && dadosNfe.Modelo.isNotZero() ? (int)TIPO_EMISSAO.Proprio : (int)TIPO_EMISSAO.Terceiros;

                // arquivo fiscal - nota fiscal (código 01), nota fiscal de venda a consumidor (modelo 2), nota
                // fiscal de produtor (código 04), nota fiscal eletrônica (código 55), nota fiscal eletrônica
                // para consumidor final (código 65) e conhecimento de transporte rodoviário de cargas
                // (código 8), conhecimento de transporte de cargas avulso (código 8B) e conhecimento de transporte
                c100.COD_MOD_005 = movimento.getTipoEmissao.Equals(TIPO_EMISSAO.Proprio) && dadosNfe.Modelo.isNotZero() ? dadosNfe.Modelo : movimento.NotaEntradaModelo;

                // Situation code comes from SpedBLL.sitNFe when the view has a model, and from
                // SpedBLL.sitNFeTerceiros (based on the movement) otherwise. This code decides
                // whether the record gets values and children.
                c100.COD_SIT_006 = dadosNfe.Modelo.isNotZero() ? SpedBLL.sitNFe(dadosNfe) : SpedBLL.sitNFeTerceiros(movimento);
                // Series, number and key follow the same split: document view when it has a model,
                // entry-note fields of the movement otherwise.
                c100.SER_007 = dadosNfe.Modelo.isNotZero() ? dadosNfe.Serie : movimento.NotaEntradaSerie;
                c100.NUM_DOC_008 = dadosNfe.Modelo.isNotZero() ? dadosNfe.NumeroNota : movimento.NotaEntrada;
                // Decided by the view's key rather than its model: an empty view key falls back to
                // the entry-note key stripped of formatting characters, even if the view has a
                // model.
                c100.CHV_NFE_009 = dadosNfe.ChaveAcesso.isEmpty() ? movimento.NotaEntradaChaveAcesso.removeCaracteresEspeciais() : dadosNfe.ChaveAcesso;

                // UF_PART is set for every record, cancelled or not, from the movement's CliFor.
                c100.UF_PART = movimento.CliFor.Uf;

                // Situations in this list produce a C100 with only identification fields
                // (operation, emitter, model, situation, series, number, key and UF). Values,
                // dates and child records are left unset.
                var listSitNaoGeraLinha = new System.Collections.Generic.List<int>
                {
                    CodigoSituacaoDfe.Cancelada.toInt(),
                    CodigoSituacaoDfe.CanceladaExtemporanea.toInt(),
                    CodigoSituacaoDfe.Denegada.toInt(),
                    CodigoSituacaoDfe.Inutilizada.toInt()
                };

                // Only documents whose situation is not cancelled, late-cancelled, denied or
                // voided get values, totals flags and children.
                if (!listSitNaoGeraLinha.Contains(c100.COD_SIT_006))
                {

                    // Marks both the movement and the document view as counted in the SPED totals.
                    // Cancelled-type documents never reach this line, so they stay unmarked.
                    movimento.TotalizaSPED = dadosNfe.TotalizaSPED = true;
                    // NFC-e documents carry no participant code; every other model uses the CliFor
                    // code of the movement as text.
                    c100.COD_PART_004 = !c100.COD_MOD_005.Equals(MODELO.NFCe.toInt()) ? movimento.CliFor__Codigo.ToString() : string.Empty;
                    c100.DT_DOC_010 = movimento.getDataForSintegraOrSped;
                    // For Saída the later of the two dates is used: Data_Saida 2024-01-03 and Data
                    // 2024-01-05 give 2024-01-05, while Data_Saida 2024-01-07 gives 2024-01-07.
                    // For Entrada it is the same date as DT_DOC_010.
                    c100.DT_E_S_011 = c100.IND_OPER_002.Equals(Entity.Sped.EFD_ICMS_IPI.BlocoC.IND_OPER.Saida.toInt()) ? dadosNfe.Data_Saida < movimento.Data ? movimento.Data : dadosNfe.Data_Saida : movimento.getDataForSintegraOrSped;
                    // Document total, payment indicator and discount come straight from the
                    // movement totals, not from the document view.
                    c100.VL_DOC_012 = movimento.TotalFinal;
                    c100.IND_PGTO_013 = movimento.getIndPag;
                    c100.VL_DESC_014 = movimento.TotalDesconto;
                    // Non-taxed rebate is always written as zero.
                    c100.VL_ABAT_NT_015 = 0;
                    // The merchandise value is the products' total.
                    c100.VL_MERC_016 = movimento.TotalProdutos;


                    // NFC-e always gets the "no freight obligation" code; other models use the
                    // movement's FreteTipo.
                    c100.IND_FRT_017 = c100.COD_MOD_005.Equals(MODELO.NFCe.toInt()) ? TipoFreteEnumerator.Sem_Obrigatoriedade.toInt() : movimento.FreteTipo;
                    // Freight, insurance and other charges are converted to decimal with
                    // Convert.ToDecimal, so the movement values need only be convertible, not
                    // already decimal.
                    c100.VL_FRT_018 = Convert.ToDecimal(movimento.getValorFrete);
                    c100.VL_SEG_019 = Convert.ToDecimal(movimento.ValorSeguro);
                    c100.VL_OUT_DA_020 = Convert.ToDecimal(movimento.ValorOutro);

                    // ICMS, ICMS-ST, IPI, PIS and COFINS totals are copied from the movement-level
                    // totals; they are not recomputed from the items written below.
                    c100.VL_BC_ICMS_021 = movimento.Base_ICMS;
                    c100.VL_ICMS_022 = movimento.Valor_ICMS;
                    c100.VL_BC_ICMS_ST_023 = movimento.Base_ICMS_ST;
                    c100.VL_ICMS_ST_024 = movimento.Valor_ICMS_ST;
                    c100.VL_IPI_025 = movimento.ValorIPI;
                    c100.VL_PIS_026 = movimento.ValorPIS;
                    c100.VL_COFINS_027 = movimento.Valor_COFINS;
                    // PIS-ST and COFINS-ST are always zero here.
                    c100.VL_PIS_ST_028 = 0;
                    c100.VL_COFINS_ST_029 = 0;


                    // NF-e model or the NotaFiscal entry model gets C170 items for every product.
                    // C110 is added only for Saída documents with non-empty complementary
                    // information. Any other model goes to loadRegistroC175, which itself only
                    // acts for NFC-e. Other entry models therefore end up with a C100 that has no
                    // item children.
                    if (new int[] { MODELO.NFe.toInt(), ModeloNotaEntradaEnumerator.NotaFiscal.toInt() }.Contains(c100.COD_MOD_005))
                    {

                        //insert Popula C110 - Informaçãoes complementares COD_INF:
                        if (movimento.InformacoesComplementares.isNotEmpty() && c100.IND_OPER_002.Equals(Entity.Sped.EFD_ICMS_IPI.BlocoC.IND_OPER.Saida.toInt()))
                            loadRegistroC110(c100, movimento);

                        //insert Popula C170 - Itens do documento (códigos 01, 1B, 04 e 55)
                        foreach (var itens in movimento.ProdutosOnlyEntradaSaida)
                            loadRegistroC170(c100, itens, movimento);
                    }
                    else
                        ///insert Popula C175 - Cupom Fiscal Eletrônico – CF-e, emitido até 31/12/2012.	            
                        loadRegistroC175(c100, movimento, dadosNfe);
                }

                // Added whether or not the situation is in listSitNaoGeraLinha, so cancelled
                // documents still produce a C100 line with only their identification fields.
                c010.C100.Add(c100);
            }
            catch (Exception ex)
            {
                // An exception at any step drops this c100. Records already added to c010.C100 by
                // earlier calls are kept.
                SpedBLL.customException(c010.C100, ex);
            }
        }

        /// <summary>
        /// C110 - Informação complementar da nota fiscal (códigos
        /// 01, 1B e 55)
        /// Quando for descrita em processo, número da liminar ou
        /// outros detalhes do PER/DCOMP, o primeiro campo de
        /// informações deve conter o número do último PER/DCOMP da
        /// cadeia de PER/DCOMP vinculados.
        /// Fatores de conversão de quantidades:
        /// 
        /// ESPECIFICAÇÕES:
        /// 1) Referência:
        /// CSL, Livro Caixa, Itens 4 e 16;
        /// Demais Tributos, NE SRF 31/2007 e Instrução
        /// Normativa RFB Nº 1176 de 14/08/2011, Art. 14.
        /// 
        /// 
        ///C110   Campo 02
        ///Observações:
        ///
        ///1) Quando o COD_INF for referente ao banco e
        ///conta onde o débito poderá ser efetuado (banco
        ///mandatário e agência depositária ou banco e
        ///agência cujo correntista autorizou a Secretaria da
        ///Receita Federal do Brasil a efetuar o débito dos
        ///tributos), o campo TXT_COMPL conterá a descrição
        ///do banco e a agência da conta corrente. Suas
        ///informações devem ser separadas por dois pontos
        ///(:) da seguinte forma:
        ///
        /// Informações constantes no TXT_COMPL:
        ///Código do Banco 001 (aceitos apenas bancos sem
        ///restrições)
        ///Número da Agência 0243
        ///Número da conta 232019870-X Número 99909
        ///
        ///TXT_COMPL: 001: 0243: 232019870-X Número
        ///99909
        ///
        ///COD_INF: 0000002
        ///
        ///2) É vetada, pela legislação, a geração do débito da
        ///contribuição para a Seguridade Social (CSLL) a
        ///pagamento por meio de Documento de Arrecadação
        ///de Receitas Federais (Darf), conforme o fator COD_RET.
        /// </summary>        
        public static void loadRegistroC110(RegistroC100 c100, MovimentoSpedViewModel mov)
        {
            try
            {
                // The first C110 is always the movement's own complementary text under
                // IndiceInformacoesComplementares. The caller only invokes this when that text is
                // non-empty.
                RegistroC110 c110 = new RegistroC110
                {
                    REG_001 = "C110",
                    COD_INF_002 = mov.IndiceInformacoesComplementares,
                    TXT_COMPL_003 = mov.InformacoesComplementares
                };

                // Added before the fisco JSON is parsed, so a parse failure below still leaves
                // this record in place.
                c100.C110.Add(c110);

                // InformacoesFisco is a JSON string. Extra C110 records come from it only when it
                // is non-empty.
                if (mov.InformacoesFisco.isNotEmpty())
                {
                    // Deserialized with Newtonsoft.Json into InformacaoFiscoViewModel. Malformed
                    // JSON throws, and the catch below reports it with the C110 records already
                    // added.
                    var infoFisco = Newtonsoft.Json.JsonConvert.DeserializeObject <Entity.Models.View.InformacoesFiscoViewModels.InformacaoFiscoViewModel>(mov.InformacoesFisco);

                    // One C110 for the free-text fisco note, with SPED-unsafe characters removed
                    // by removeCaracteresEspeciaisSPED.
                    if (infoFisco.infAdFisco.isNotEmpty())
                    {
                        RegistroC110 c110Fisco = new RegistroC110
                        {
                            REG_001 = "C110",
                            COD_INF_002 = infoFisco.indiceInfAdFisco,
                            TXT_COMPL_003 = infoFisco.infAdFisco.removeCaracteresEspeciaisSPED()
                        };

                        c100.C110.Add(c110Fisco);
                    }

                    // One more C110 per observation in listObsFisco, each keeping its own index.
                    if (infoFisco.listObsFisco.isNotEmpty())
                    {
                        foreach(var obs in infoFisco.listObsFisco)
                        {
                            // Text is built as "<Campo> : <Valor>" after cleaning both parts. For
                            // example Campo "Lote" and Valor "A1" give "Lote : A1".
                            RegistroC110 c110Fisco = new RegistroC110
                            {
                                REG_001 = "C110",
                                COD_INF_002 = obs.indiceObsFisco,
                                TXT_COMPL_003 = StringExtension.removeCaracteresEspeciaisSPED(obs.Campo) + " : " + StringExtension.removeCaracteresEspeciaisSPED(obs.Valor)
                            };

                            c100.C110.Add(c110Fisco);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Records added before the failure remain in c100.C110.
                SpedBLL.customException(c100.C110, ex);
            }
        }

        /// <summary>
        /// C111 - Processo Referenciado (códigos 01, 1B, 04 e 55)
        /// 
        /// Fatores de conversão de quantidades:
        /// 
        /// ESPECIFICAÇÕES:
        /// 1) Referência: Convênio S/N de 15 de dezembro de 1970
        /// e alterações posteriores
        /// </summary>        
        public static void loadRegistroC111(RegistroC100 c100)
        {
            try
            {
                // Adds one C111 with an empty process number and indicator 0. Nothing here reads
                // the movement, so every call produces the same record.
                RegistroC111 c111 = new RegistroC111
                {
                    REG_001 = "C111",
                    NUM_PROC_002 = string.Empty,
                    IND_PROC_003 = 0
                };

                c100.C111.Add(c111);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c100.C111, ex);
            }
        }

        /// <summary>
        /// C120 - Complemento de Documento – Operações de Importação
        /// (códigos 01, 04, e 55)
        /// 
        /// Fatores de conversão de quantidades:
        /// 
        /// ESPECIFICAÇÕES:
        /// 1) Referência: Observar legislação
        /// </summary>        
        public static void loadRegistroC120(RegistroC100 c100)
        {
            try
            {
                // Adds one C120 with empty document strings and all amounts zero, independent of
                // any movement data.
                RegistroC120 c120 = new RegistroC120
                {
                    REG_001 = "C120",
                    COD_DOC_IMP_002 = "",
                    NUM_DOC_IMP_003 = "",
                    VL_PIS_IMP_004 = 0m,
                    VL_COFINS_IMP_005 = 0m,
                    NUM_ACD_RAW_006 = 0m
                };

                c100.C120.Add(c120);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c100.C120, ex);
            }

        }

        /// <summary>
        /// :REGISTRO OBRIGATÓRIO
        ///C170 - Itens do Documento (Códigos 01, 1B, 04 e 55)
        ///Observações:
        ///1) Neste registro são detalhadas as mercadorias ou serviços do documento fiscal
        ///MÍN: 0
        ///</summary>
        public static void loadRegistroC170(RegistroC100 c100, MovimentoProdutoSpedViewModel mp, MovimentoSpedViewModel mov)
        {
            try
            {
                // CST_ICMS_010 is always a three-character code. For a Simples Nacional branch
                // with a three-character CSOSN, the CSOSN is used.
                string CST_ICMS_010;
                // Otherwise a three-character CST is used as is, and a shorter one is prefixed
                // with the goods origin. Example: origin "0" and CST "00" give "000", while CST
                // "060" stays "060".
                if (mov.Filial.OptanteSimples() && mp.Csosn.Length.Equals(3))
                    CST_ICMS_010 = mp.Csosn;
                else
                    CST_ICMS_010 = mp.IcmsCst.Length.Equals(3) ? mp.IcmsCst :
                        mp.OrigemMercadoria + mp.IcmsCst;

                // One C170 per product line. PIS and COFINS bases are written as zero unless their
                // rate is above zero, so an item with base 100 and rate 0 shows base 0.
                // Quantity-based PIS/COFINS fields are null, COD_CTA_037 is the fixed "3.1.1" and
                // IND_APUR is monthly.
                RegistroC170 c170 = new RegistroC170
                {
                    REG_001 = "C170",
                    NUM_ITEM_002 = mp.Linha,
                    COD_ITEM_003 = mp.Produto.getCodigo,
                    DESCR_COMPL_004 = string.Empty,
                    QTD_005 = mp.Qtde,
                    UNID_006 = mp.Produto.Unidade.Codigo,
                    VL_ITEM_007 = mp.ValorTotal,
                    VL_DESC_008 = mp.DescValor,
                    IND_MOV_009 = SpedBLL.IND_MOV.SIM.toInt(),
                    CST_ICMS_010 = CST_ICMS_010,
                    CFOP_011 = mp.Cfop.ToString(),COD_NAT_012 = mov.Operacao__Codigo.ToString(),
                    VL_BC_ICMS_013 = mp.Base_ICMS,
                    ALIQ_ICMS_014 = mp.ICMS_Perc,
                    VL_ICMS_015 = mp.Valor_ICMS,
                    VL_BC_ICMS_ST_016 = mp.Base_ICMS_ST,
                    ALIQ_ST_017 = mp.ICMS_Perc_ST,
                    VL_ICMS_ST_018 = mp.Valor_ICMS_ST,
                    IND_APUR_019 = SpedBLL.IND_APUR.MENSAL.toInt(),
                    CST_IPI_020 = mp.IPI_CST,
                    COD_ENQ_021 = string.Empty,
                    VL_BC_IPI_022 = mp.Base_IPI,
                    ALIQ_IPI_023 = mp.Perc_IPI,
                    VL_IPI_024 = mp.Valor_IPI,
                    CST_PIS_025 = mp.PIS_CST,
                    VL_BC_PIS_026 = mp.PIS_Perc.isGreaterThanZero() ? mp.Base_PIS : 0,
                    ALIQ_PIS_027 = mp.PIS_Perc,
                    QUANT_BC_PIS_028 = null,
                    ALIQ_PIS_QUANT_029 = null,
                    VL_PIS_030 = mp.Valor_PIS,
                    CST_COFINS_031 = mp.COFINS_CST,
                    VL_BC_COFINS_032 = (mp.COFINS_Perc.isGreaterThanZero()) ? mp.Base_COFINS : 0,
                    ALIQ_COFINS_033 = mp.COFINS_Perc,
                    QUANT_BC_COFINS_034 = null,
                    ALIQ_COFINS_QUANT_035 = null,
                    VL_COFINS_036 = mp.Valor_COFINS,
                    COD_CTA_037 = "3.1.1"
                };

                // Items are appended in the order of movement.ProdutosOnlyEntradaSaida.
                // NUM_ITEM_002 comes from mp.Linha, not from this position.
                c100.C170.Add(c170);
            }
            catch (Exception ex)
            {
                // A failing item is skipped and reported. insertRegistroC100 keeps looping, so
                // later items of the same document are still added.
                SpedBLL.customException(c100.C170, ex);
            }
        }

        /// <summary>
        /// :REGISTRO OBRIGATÓRIO
        /// C175 - Registro analítico do documento (Código 59)
        /// CFOP 
        /// </summary>        
        public static void loadRegistroC175(RegistroC100 c100, MovimentoSpedViewModel movimento, MovimentoNFeSpedViewModel dadosNfe)
        {

            // Only the NFC-e model produces C175. Any other document routed here returns before
            // the try and leaves c100.C175 untouched.
            if (!dadosNfe.Modelo.Equals(MODELO.NFCe.toInt()))
                return;

            try
            {
                // One C175 per distinct combination of CFOP, PIS CST, COFINS CST, PIS rate and
                // COFINS rate. Values, discounts and PIS/COFINS amounts are summed per group.
                // Bases only count items whose rate is above zero. Example: two items with CFOP
                // 5102 and identical taxes, with Valor_Final 10 and 15, give one C175 with
                // VL_OPR_003 25.
                var c175 = (from itens in movimento.ProdutosOnlyEntradaSaida
                            group itens by new { itens.Cfop, itens.PIS_CST, itens.COFINS_CST, itens.PIS_Perc, itens.COFINS_Perc } into gp
                            let r002 = gp.Key.Cfop.ToString()
                            let r003 = gp.Sum(i => i.Valor_Final)
                            let r004 = gp.Sum(i => i.DescValor)
                            let r005 = gp.Key.PIS_CST
                            let r006 = gp.Sum(i => i.PIS_Perc.isGreaterThanZero() ? i.Base_PIS : 0)
                            let r007 = gp.Key.PIS_Perc
                            let r008 = string.Empty
                            let r009 = string.Empty
                            let r010 = gp.Sum(i => i.Valor_PIS)
                            let r011 = gp.Key.COFINS_CST
                            let r012 = gp.Sum(i => i.COFINS_Perc.isGreaterThanZero() ? i.Base_COFINS : 0)
                            let r013 = gp.Key.COFINS_Perc
                            let r014 = string.Empty
                            let r015 = string.Empty
                            let r016 = gp.Sum(i => i.Valor_COFINS)
                            let r017 = "3.1.1"
                            let r018 = string.Empty
                            select new RegistroC175
                            {

                                // Quantity fields are empty strings, COD_CTA_017 is "3.1.1" and
                                // INFO_COMPL_018 is empty for every group.
                                REG_001 = "C175",
                                CFOP_002 = r002,
                                VL_OPR_003 = r003,
                                VL_DESC_004 = r004,
                                CST_PIS_005 = r005,
                                VL_BC_PIS_006 = r006,
                                ALIQ_PIS_007 = r007,
                                QUANT_BC_PIS_008 = r008,
                                ALIQ_PIS_QUANT_009 = r009,
                                VL_PIS_010 = r010,
                                CST_COFINS_011 = r011,
                                VL_BC_COFINS_012 = r012,
                                ALIQ_COFINS_013 = r013,
                                QUANT_BC_COFINS_014 = r014,
                                ALIQ_COFINS_QUANT_015 = r015,
                                VL_COFINS_016 = r016,
                                COD_CTA_017 = r017,
                                INFO_COMPL_018 = r018
                            });
                // Replaces c100.C175 rather than appending, so calling this twice for the same
                // c100 keeps only the last result. The grouping runs here, when ToList
                // materializes the query.
                c100.C175 = c175.ToList();
            }
            catch (Exception ex)
            {
                // Because the query is deferred, grouping and summing errors surface at ToList and
                // land here, leaving c100.C175 unchanged.
                SpedBLL.customException(c100.C175, ex);
            }
        }


        /// <summary>
        ///C180 - Nota Fiscal Consolidada - Itens (código 55)
        /// Os documentos a seguir devem ser consolidados em itens de um único documento por dia:
        /// b) nota fiscal eletrônica, modelo 55, emitida pelo estabelecimento, com código de itens iguais, que não definam o adquirente;
        /// Fatores de conversão de quantidades:
        /// Tabela de Situação dos Registros
        /// 
        /// ESPECIFICAÇÕES:
        ///1) Referência: Observar legislação
        /// </summary>        
        public static void loadRegistroC180(RegistroC010 c010, DateRangeVr periodo, System.Collections.Generic.List<Movimento> lo)
        {
            try
            {
                // Keeps movements whose Dados_NFe model is NF-e or NFC-e. This list drives the
                // loop below.
                var listMov55 = lo.Where(i => (
                  i.Dados_NFe.Modelo.Equals(MODELO.NFe.toInt()) ||
                  i.Dados_NFe.Modelo.Equals(MODELO.NFCe.toInt()))).ToList();

                var listItensConsolidados = listMov55.Where(i => !i.Dados_NFe.Cancelado && !i.Dados_NFe.Inutilizada)
                        .SelectMany(i => i.ProdutosOnlyEntradaSaida)
                        .ToList();

                // Walks listMov55 directly, so every item of every selected movement gets its own
                // C180, with no consolidation by item code. Cancelado and Inutilizada flags are
                // not checked in this loop.
                foreach (var m in listMov55)
                {
                    var mNFeCod = m.Dados_NFe.Modelo;
                    foreach (var i in m.ProdutosOnlyEntradaSaida)
                    {
                        var mpNFeCod = m.Dados_NFe.Modelo;
                        // DT_DOC_INI and DT_DOC_FIN are the period bounds, not the document date.
                        // Every C180 from one call shares the same range.
                        var dtDocInicial = periodo.StartDate;
                        var dtDocFinal = periodo.EndDate;
                        var codItem = i.Produto.getCodigo;
                        var codNcm = i.Produto.NCM;
                        // EX_IPIS_007 is always empty.
                        string exIPI = string.Empty;
                        var val = i.Valor_Final;

                        // The model code comes from the movement's Dados_NFe, and the item total
                        // is the line's Valor_Final.
                        RegistroC180 s = new RegistroC180
                        {
                            REG_001 = "C180",
                            COD_MOD_002 = mpNFeCod,
                            DT_DOC_INI_003 = dtDocInicial,
                            DT_DOC_FIN_004 = dtDocFinal,
                            COD_ITEM_005 = codItem,
                            COD_NCM_006 = codNcm,
                            EX_IPIS_007 = exIPI,
                            VL_TOT_ITEM_008 = val
                        };
                        // Each C180 gets exactly one C181 and one C185 built from the same item,
                        // so the PIS and COFINS detail always mirror its value.
                        loadRegistroC181(s, i);
                        loadRegistroC185(s, i);


                        // Added after its children, so a failure building the C180 itself skips
                        // the Add. A failure inside C181 or C185 is caught there and the C180 is
                        // still added.
                        c010.C180.Add(s);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c010.C180, ex);
            }
        }

        /// <summary>
        /// C181 - Detalhamento das Contribuições para PIS/Pasep por Item – Operação Sujeita à Incidência Não Cumulativa
        /// ESPECIFICAÇÕES:
        /// 1) Referência: Lei 10.833/2003, arts. 2º e 10 e Lei 10.637/2002, arts. 2º e 10.
        /// </summary>
        public static void loadRegistroC181(RegistroC180 c180, Movimento_Produto mp)
        {
            try
            {
                // Reads one Movimento_Produto line and appends a single C181 to the C180 it
                // belongs to.
                string CST_PIS_002 = mp.PIS_CST;
                string CFOP_003 = mp.CFOP.ToString();
                decimal VL_ITEM_004 = mp.Valor_Final;
                decimal VL_DESC_005 = mp.Desc_Valor;
                // Base is the item's PIS base only when the PIS rate is above zero; rate 0 writes
                // base 0 even if Base_PIS holds a value.
                decimal VL_BC_PIS_006 = mp.PIS_Perc.isGreaterThanZero() ? mp.Base_PIS : 0;
                decimal ALIQ_PIS_007 = mp.PIS_Perc;
                // Quantity-based fields are not used: QUANT_BC is null and ALIQ_PIS_QUANT is an
                // empty string. COD_CTA is the fixed "3.1.1" used across this block.
                decimal? QUANT_BC_PIS_008 = null;
                string ALIQ_PIS_QUANT_009 = string.Empty;
                decimal VL_PIS_010 = mp.Valor_PIS;
                string COD_CTA_011 = "3.1.1";

                RegistroC181 c181 = new RegistroC181
                {
                    REG_001 = "C181",
                    CST_PIS_002 = CST_PIS_002,
                    CFOP_003 = CFOP_003,
                    VL_ITEM_004 = VL_ITEM_004,
                    VL_DESC_005 = VL_DESC_005,
                    VL_BC_PIS_006 = VL_BC_PIS_006,
                    ALIQ_PIS_007 = ALIQ_PIS_007,
                    QUANT_BC_PIS_008 = QUANT_BC_PIS_008,
                    ALIQ_PIS_QUANT_009 = ALIQ_PIS_QUANT_009,
                    VL_PIS_010 = VL_PIS_010,
                    COD_CTA_011 = COD_CTA_011
                };

                // One C181 per call. The caller invokes this once per C180, so each C180 ends with
                // one C181.
                c180.C181.Add(c181);

            }
            catch (Exception ex)
            {
                SpedBLL.customException(c180.C181, ex);
            }
        }

        /// <summary>
        /// C185 - Detalhamento das contribuições para a Cofins por
        /// item – Operação sujeita à incidência não cumulativa
        /// </summary>
        public static void loadRegistroC185(RegistroC180 c180, Movimento_Produto mp)
        {
            try
            {
                // COFINS counterpart of loadRegistroC181, with the same mapping: value and
                // discount from the item, base zero unless the COFINS rate is above zero, quantity
                // fields null or empty, account "3.1.1".
                string CST_COFINS_002 = mp.COFINS_CST;
                string CFOP_003 = mp.CFOP.ToString();
                decimal VL_ITEM_004 = mp.Valor_Final;
                decimal VL_DESC_005 = mp.Desc_Valor;
                // Example: COFINS_Perc 7.6 with Base_COFINS 200 writes 200, while COFINS_Perc 0
                // writes 0 whatever Base_COFINS is.
                decimal VL_BC_COFINS_006 = mp.COFINS_Perc.isGreaterThanZero() ? mp.Base_COFINS : 0;
                decimal ALIQ_COFINS_007 = mp.COFINS_Perc;
                decimal? QUANT_BC_COFINS_008 = null;
                string ALIQ_COFINS_QUANT_009 = string.Empty;
                decimal VL_COFINS_010 = mp.Valor_COFINS;
                string COD_CTA_011 = "3.1.1";

                RegistroC185 c185 = new RegistroC185
                {
                    REG_001 = "C185",
                    CST_COFINS_002 = CST_COFINS_002,
                    CFOP_003 = CFOP_003,
                    VL_ITEM_004 = VL_ITEM_004,
                    VL_DESC_005 = VL_DESC_005,
                    VL_BC_COFINS_006 = VL_BC_COFINS_006,
                    ALIQ_COFINS_007 = ALIQ_COFINS_007,
                    QUANT_BC_COFINS_008 = QUANT_BC_COFINS_008,
                    ALIQ_COFINS_QUANT_009 = ALIQ_COFINS_QUANT_009,
                    VL_COFINS_010 = VL_COFINS_010,
                    COD_CTA_011 = COD_CTA_011
                };

                // Exactly one C185 per call, added to the same C180 the caller passed.
                c180.C185.Add(c185);

            }
            catch (Exception ex)
            {
                SpedBLL.customException(c180.C185, ex);
            }
        }

        /// <summary>
        /// C188 - Processo Referenciado (código 55)
        ///     
        /// ESPECIFICAÇÕES:
        /// 1) Referência: Convênio sobre NF-e.
        /// </summary>
        public static void loadRegistroC188(RegistroC180 c180)
        {
            try
            {
                // Adds one C188 with empty process number and indicator. It reads no data, so each
                // call adds an identical record.
                RegistroC188 c188 = new RegistroC188
                {
                    REG_001 = "C188",
                    NUM_PROC_002 = "",
                    IND_PROC_003 = ""

                };

                c180.C188.Add(c188);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c180.C188, ex);
            }
        }

        /// <summary>
        /// C190 - Registro Analítico do Documento Nota Fiscal Consolidada
        /// ESPECIFICAÇÕES:
        /// 1) Referência: Decreto nº 5.898/06 e Portaria COTEPE nº 2.666/06
        /// </summary>
        public static void loadRegistroC190(RegistroC010 c010)
        {
            try
            {
                // Builds one C190 whose codes are empty or zero, whose dates come from
                // Tool.getDefaultDateTime() and whose total is zero. It then fills one child of
                // each kind before attaching it.
                RegistroC190 c190 = new RegistroC190
                {
                    REG_001 = "C190",
                    COD_MOD_002 = "",
                    DT_REF_INI_003 = Tool.getDefaultDateTime(),
                    DT_REF_FIN_004 = Tool.getDefaultDateTime(),
                    COD_ITEM_005 = 0,
                    COD_NCM_006 = "",
                    EX_IPI_007 = 0,
                    VL_TOT_ITEM_008 = 0m
                };

                // The four child loaders each append one zero-valued record, so every C190 from
                // this method carries exactly one C191, C195, C198 and C199.
                loadRegistroC191(c190);
                loadRegistroC195(c190);
                loadRegistroC198(c190);
                loadRegistroC199(c190);

                // Attached after its children. If one child loader fails, it catches its own
                // error, so the C190 is still added.
                c010.C190.Add(c190);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c010.C190, ex);
            }
        }

        /// <summary>
        /// C191 - Detalhamento das Contribuições para PIS/Pasep por Item – Operação Sujeita à Incidência Não Cumulativa
        /// ESPECIFICAÇÕES:
        /// 1) Referência: Lei 10.833/2003 e Lei 10.637/2002.
        /// </summary>
        public static void loadRegistroC191(RegistroC190 c190)
        {
            try
            {
                // Adds one C191 with empty participant and CFOP, CST 0, all amounts and rates zero
                // and COD_CTA 0.
                RegistroC191 c191 = new RegistroC191
                {
                    REG_001 = "C191",
                    CNPJ_CPF_PART_002 = "",
                    CST_PIS_003 = 0,
                    CFOP_004 = "",
                    VL_ITEM_005 = 0M,
                    VL_DESC_006 = 0M,
                    VL_BC_PIS_007 = 0M,
                    ALIQ_PIS_008 = 0M,
                    QUANT_BC_PIS_009 = 0M,
                    ALIQ_PIS_QUANT_010 = 0M,
                    VL_PIS_011 = 0M,
                    COD_CTA_012 = 0
                };

                // The record is appended, so repeated calls on the same C190 accumulate identical
                // C191 entries.
                c190.C191.Add(c191);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c190.C191, ex);
            }
        }

        /// <summary>
        /// C195 - Detalhamento das contribuições para a Cofins por
        /// item – Operação sujeita à incidência não cumulativa
        /// </summary>
        public static void loadRegistroC195(RegistroC190 c190)
        {
            try
            {
                // COFINS twin of C191: empty participant and CFOP, CST 0, all amounts zero,
                // account 0.
                RegistroC195 c195 = new RegistroC195
                {
                    REG_001 = "C195",
                    CNPJ_CPF_PART_002 = "",
                    CST_COFINS_003 = 0,
                    CFOP_004 = "",
                    VL_ITEM_005 = 0M,
                    VL_DESC_006 = 0M,
                    VL_BC_COFINS_007 = 0M,
                    ALIQ_COFINS_008 = 0M,
                    QUANT_BC_COFINS_009 = 0M,
                    ALIQ_COFINS_QUANT_010 = 0M,
                    VL_COFINS_011 = 0M,
                    COD_CTA_012 = 0
                };

                // Appended to the C190's list, one per call.
                c190.C195.Add(c195);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c190.C195, ex);
            }
        }

        /// <summary>
        /// C198 - Processo Referenciado (código 55)
        /// ESPECIFICAÇÕES:
        /// 1) Referência: Convênio sobre NF-e.
        /// </summary>
        public static void loadRegistroC198(RegistroC190 c190)
        {
            try
            {
                // Adds one C198 with empty process number and indicator strings.
                RegistroC198 c198 = new RegistroC198
                {
                    REG_001 = "C198",
                    NUM_PROC_002 = "",
                    IND_PROC_003 = ""
                };

                // Appended, so each call adds one more identical C198.
                c190.C198.Add(c198);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c190.C198, ex);
            }
        }


        /// <summary>
        /// C199 - Complemento de Documento – Operações de Importação (código 55)
        /// Fatores de conversão de quantidades:
        /// ESPECIFICAÇÕES:
        /// 1) Referência: Observar legislação
        /// </summary>
        public static void loadRegistroC199(RegistroC190 c190)
        {
            try
            {
                // Adds one C199 with document type 0, empty document number and act number, and
                // zero PIS and COFINS amounts.
                RegistroC199 c199 = new RegistroC199
                {
                    REG_001 = "C199",
                    COD_DOC_IMP_002 = 0,
                    NUM_DOC_IMP_003 = "",
                    VL_PIS_IMP_004 = 0M,
                    VL_COFINS_IMP_005 = 0M,
                    NUM_ACDRAW_006 = ""
                };

                // One C199 per call, appended to the C190's list.
                c190.C199.Add(c199);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c190.C199, ex);
            }
        }

        /// <summary>
        /// C380 - Nota Fiscal-e (Código 57)
        /// Os documentos a seguir devem ser consolidados em itens de um único documento por dia:
        /// d) cupom fiscal eletrônico emitido pelo estabelecimento;
        /// 
        /// Fatores de conversão de quantidades:
        /// Tabela de Situação dos Registros
        /// ESPECIFICAÇÕES:
        /// 1) Referência: Observar legislação
        /// </summary>
        public static void loadRegistroC380(RegistroC010 c010)
        {
            try
            {
                // Builds one C380 with model 0, default dates from Tool.getDefaultDateTime(),
                // document range 0 to 0 and zero totals.
                RegistroC380 c380 = new RegistroC380
                {
                    REG_001 = "C380",
                    COD_MOD_002 = 0,
                    DT_DOC_INI_003 = Tool.getDefaultDateTime(),
                    DT_DOC_FIN_004 = Tool.getDefaultDateTime(),
                    NUM_DOC_INI_005 = 0,
                    NUM_DOC_FIN_006 = 0,
                    VL_DOC_007 = 0M,
                    VL_DOC_CANC_008 = 0M
                };

                // Gives the C380 one PIS detail (C381) and one COFINS detail (C385), both
                // zero-valued.
                loadRegistroC381(c380);
                loadRegistroC385(c380);

                // Added to c010.C380 after its two children are filled.
                c010.C380.Add(c380);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c010.C380, ex);
            }
        }


        /// <summary>
        /// :RegistroC381 -
        /// Detalhamento das contribuições para o PIS/Pasep por item
        /// operação sujeita à incidência não cumulativa –
        /// cupom fiscal eletrônico – CF-e e nota fiscal emitida
        /// pelo ECF
        /// </summary>
        public static void loadRegistroC381(RegistroC380 c380)
        {
            try
            {

                // Adds one C381 with empty CST and item code, every amount, base and rate zero,
                // and account 0.
                RegistroC381 c381 = new RegistroC381
                {
                    REG_001 = "C381",
                    CST_PIS_002 = "",
                    COD_ITEM_003 = "",
                    VL_ITEM_004 = 0M,
                    VL_BC_PIS_005 = 0M,
                    ALIQ_PIS_006 = 0M,
                    QUANT_BC_PIS_007 = 0M,
                    ALIQ_PIS_QUANT_008 = 0M,
                    VL_PIS_009 = 0M,
                    COD_CTA_010 = 0
                };

                c380.C381.Add(c381);

            }
            catch (Exception ex)
            {
                SpedBLL.customException(c380.C381, ex);
            }
        }


        /// <summary>
        /// C385 - Detalhamento das contribuições para a Cofins por
        /// item – Operação sujeita à incidência não cumulativa
        /// </summary>
        public static void loadRegistroC385(RegistroC380 c380)
        {
            try
            {

                // COFINS twin of C381: empty CST and item code, all values zero, account 0.
                RegistroC385 c385 = new RegistroC385
                {
                    REG_001 = "C385",
                    CST_COFINS_002 = "",
                    COD_ITEM_003 = "",
                    VL_ITEM_004 = 0M,
                    VL_BC_COFINS_005 = 0M,
                    ALIQ_COFINS_006 = 0M,
                    QUANT_BC_COFINS_007 = 0M,
                    ALIQ_COFINS_QUANT_008 = 0M,
                    VL_COFINS_009 = 0M,
                    COD_CTA_010 = 0
                };

                c380.C385.Add(c385);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c380.C385, ex);
            }
        }


        /// <summary>
        /// C395 - Nota Fiscal Fatura de Energia Elétrica e Gás
        /// (Código 06)
        /// 
        /// ESPECIFICAÇÕES:
        /// 1) Referência: Observar legislação
        /// </summary>
        public static void loadRegistroC395(RegistroC010 c010)
        {
            try
            {
                // Builds one C395 with model 0, empty participant, series, sub-series and number,
                // default document date and zero value.
                RegistroC395 c395 = new RegistroC395
                {
                    REG_001 = "C395",
                    COD_MOD_002 = 0,
                    COD_PART_003 = "",
                    SER_004 = "",
                    SUB_SER_005 = "",
                    NUM_DOC_006 = "",
                    DT_DOC_007 = Tool.getDefaultDateTime(),
                    VL_DOC_008 = 0M
                };

                // Each C395 gets exactly one zero-valued C396 child.
                loadRegistroC396(c395);

                // Attached after the child, so a C396 failure, caught in its own loader, does not
                // prevent the Add.
                c010.C395.Add(c395);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c010.C395, ex);
            }
        }

        /// <summary>
        /// :C396 - Informações Complementares da nota fiscal de energia elétrica (Código 06)
        /// </summary>
        public static void loadRegistroC396(RegistroC395 c395)
        {
            try
            {
                // Adds one C396 with every code empty and every amount and rate zero, for both PIS
                // and COFINS.
                RegistroC396 c396 = new RegistroC396
                {
                    REG_001 = "C396",
                    COD_ITEM_002 = "",
                    VL_ITEM_003 = 0M,
                    VL_DESC_004 = 0M,
                    NAT_BC_CRED_005 = "",
                    CST_PIS_006 = "",
                    VL_BC_PIS_007 = 0M,
                    ALIQ_PIS_008 = 0M,
                    VL_PIS_009 = 0M,
                    CST_COFINS_010 = "",
                    VL_BC_COFINS_011 = 0M,
                    ALIQ_COFINS_012 = 0M,
                    VL_COFINS_013 = 0M,
                    COD_CTA_014 = ""
                };

                c395.C396.Add(c396);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c395.C396, ex);
            }
        }

        /// <summary>
        /// C400 - Equipamento ECF (Código 2D e 60)
        /// Fatores de conversão de quantidades:
        /// ESPECIFICAÇÕES:
        ///1) Referência: Observar legislação
        /// 
        /// </summary>
        public static void loadRegistroC400(RegistroC010 c010)
        {
            try
            {
                // Builds one C400 with empty model, equipment model, manufacturer serial and
                // cash-register fields.
                RegistroC400 c400 = new RegistroC400
                {
                    REG_001 = "C400",
                    COD_MOD_002 = "",
                    ECF_MOD_003 = "",
                    ECF_FAB_004 = "",
                    ECF_CX_005 = ""
                };

                // The C405 loader in turn adds its own C481 and C485. The resulting tree is C400 →
                // C405 → (C481, C485) plus C400 → C489, one record at each node.
                loadRegistroC405(c400);
                loadRegistroC489(c400);

                // Attached after the whole subtree is built.
                c010.C400.Add(c400);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c010.C400, ex);
            }
        }

        /// <summary>
        /// C405 - Redução Z (Código 2D e 60)
        /// Fatores de conversão de quantidades:
        /// ESPECIFICAÇÕES:
        /// 1) Referência: Observar legislação
        /// </summary>
        public static void loadRegistroC405(RegistroC400 c400)
        {
            try
            {
                // Builds one C405 with the default date, empty counters and zero grand total and
                // gross value, then attaches one C481 and one C485.
                RegistroC405 c405 = new RegistroC405
                {
                    REG_001 = "C405",
                    DT_DOC_002 = Tool.getDefaultDateTime(),
                    CRO_003 = "",
                    CRZ_004 = "",
                    NUM_COO_FIN_005 = "",
                    GT_FIN_006 = 0M,
                    VL_BRT_007 = 0M
                };

                // PIS detail then COFINS detail, each appended to this C405 before the C405 is
                // added to its parent.
                loadRegistroC481(c405);
                loadRegistroC485(c405);

                c400.C405.Add(c405);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c400.C405, ex);
            }
        }


        /// <summary>
        /// C481 - Detalhamento das contribuições para o PIS/Pasep – Operação Sujeita à Incidência Não-Cumulativa
        /// </summary>
        public static void loadRegistroC481(RegistroC405 c405)
        {
            try
            {
                // Adds one C481 with empty CST, item and account codes and all PIS amounts, bases
                // and rates zero.
                RegistroC481 c481 = new RegistroC481
                {
                    REG_001 = "C481",
                    CST_PIS_002 = "",
                    VL_ITEM_003 = 0M,
                    VL_BC_PIS_004 = 0M,
                    ALIQ_PIS_005 = 0M,
                    QUANT_BC_PIS_006 = 0M,
                    ALIQ_PIS_QUANT_007 = 0M,
                    VL_PIS_008 = 0M,
                    COD_ITEM_009 = "",
                    COD_CTA_010 = ""
                };

                c405.C481.Add(c481);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c405.C481, ex);
            }
        }



        /// <summary>
        /// C485 - Detalhamento das contribuições para a Cofins – Operação sujeita a incidência não cumulativa
        /// </summary>
        public static void loadRegistroC485(RegistroC405 c405)
        {
            try
            {
                // COFINS twin of C481, with the same empty codes and zero values.
                RegistroC485 c485 = new RegistroC485
                {
                    REG_001 = "C485",
                    CST_COFINS_002 = "",
                    VL_ITEM_003 = 0M,
                    VL_BC_COFINS_004 = 0M,
                    ALIQ_COFINS_005 = 0M,
                    QUANT_BC_COFINS_006 = 0M,
                    ALIQ_COFINS_QUANT_007 = 0M,
                    VL_COFINS_008 = 0M,
                    COD_ITEM_009 = "",
                    COD_CTA_010 = ""
                };

                c405.C485.Add(c485);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c405.C485, ex);
            }
        }

        /// <summary>
        /// :C489 - Processo Referenciado (Código 2D e 60)
        /// ESPECIFICAÇÕES:
        /// 1) Referência: Convênio sobre NF-e.
        /// </summary>
        public static void loadRegistroC489(RegistroC400 c400)
        {
            try
            {
                // Adds one C489 with an empty process number and a decimal indicator of zero.
                RegistroC489 c489 = new RegistroC489
                {
                    REG_001 = "C489",
                    NUM_PROC_002 = "",
                    IND_PROC_003 = 0M
                };

                c400.C489.Add(c489);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c400.C489, ex);
            }
        }


        /// <summary>
        /// C490 - Consolidação da Redução Z (Código 2D e 60)
        /// Fatores de conversão de quantidades:
        /// 
        /// ESPECIFICAÇÕES:
        /// 1) Referência: Observar legislação
        /// </summary>
        public static void loadRegistroC490(RegistroC010 c010)
        {
            try
            {
                // Builds one C490 with default start and end dates and an empty model, then
                // attaches one C491, one C495 and one C499.
                RegistroC490 c490 = new RegistroC490
                {
                    REG_001 = "C490",
                    DT_DOC_INI_002 = Tool.getDefaultDateTime(),
                    DT_DOC_FIN_003 = Tool.getDefaultDateTime(),
                    COD_MOD_004 = ""
                };

                // All three children are zero-valued and appended before the C490 is added to
                // c010.C490.
                loadRegistroC491(c490);
                loadRegistroC495(c490);
                loadRegistroC499(c490);

                c010.C490.Add(c490);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c010.C490, ex);
            }
        }

        /// <summary>
        /// C491 - Detalhamento das contribuições para o PIS/Pasep – Operação Sujeita à Incidência Não Cumulativa
        /// 
        /// </summary>
        public static void loadRegistroC491(RegistroC490 c490)
        {
            try
            {
                // Adds one C491 with empty item, CST, CFOP and account codes and zero amounts,
                // bases and rates.
                RegistroC491 c491 = new RegistroC491
                {
                    REG_001 = "C491",
                    COD_ITEM_002 = "",
                    CST_PIS_003 = "",
                    CFOP_004 = "",
                    VL_ITEM_005 = 0M,
                    VL_BC_PIS_006 = 0M,
                    ALIQ_PIS_007 = 0M,
                    QUANT_BC_PIS_008 = 0M,
                    ALIQ_PIS_QUANT_009 = 0M,
                    VL_PIS_010 = 0M,
                    COD_CTA_011 = ""
                };

                c490.C491.Add(c491);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c490.C491, ex);
            }
        }


        /// <summary>
        /// C495 - Detalhamento das contribuições para a Cofins – Operação sujeita à incidência não cumulativa
        /// </summary>
        public static void loadRegistroC495(RegistroC490 c490)
        {
            try
            {
                // COFINS twin of C491, with the same empty codes and zero values.
                RegistroC495 c495 = new RegistroC495
                {
                    REG_001 = "C495",
                    COD_ITEM_002 = "",
                    CST_COFINS_003 = "",
                    CFOP_004 = "",
                    VL_ITEM_005 = 0M,
                    VL_BC_COFINS_006 = 0M,
                    ALIQ_COFINS_007 = 0M,
                    QUANT_BC_COFINS_008 = 0M,
                    ALIQ_COFINS_QUANT_009 = 0M,
                    VL_COFINS_010 = 0M,
                    COD_CTA_011 = ""
                };

                c490.C495.Add(c495);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c490.C495, ex);
            }
        }

        /// <summary>
        /// C499 - Processo Referenciado (Código 2D e 60)
        /// 
        /// ESPECIFICAÇÕES:
        /// 1) Referência: Convênio sobre NF-e.
        /// 
        /// </summary>
        public static void loadRegistroC499(RegistroC490 c490)
        {
            try
            {
                // Adds one C499 with process number 0 and a decimal model value of zero.
                RegistroC499 c499 = new RegistroC499
                {
                    REG_001 = "C499",
                    NUM_PROC_002 = 0,
                    COD_MOD_003 = 0M
                };

                c490.C499.Add(c499);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c490.C499, ex);
            }
        }


        /// <summary>
        /// C500 - Nota Fiscal/Conta de Energia Elétrica (Código 06), Nota Fiscal de Energia Elétrica Eletrônica – NF-e (Código 66), Nota Fiscal/Conta de Fornecimento
        /// d’água (Código 29), Nota Fiscal/Conta de Fornecimento de Gás (Código 28) e Nota Fiscal Fatura de Serviço de Comunicação (Código 21)
        /// </summary>
        public static void loadRegistroC500(RegistroC010 c010)
        {
            try
            {
                // Builds one C500 with empty participant, model, situation, series, sub-series,
                // number and information code, default dates and zero totals. CHV_DOCe_015 is not
                // set here, though writeRegistroC500 writes it for layout version 6 and later.
                RegistroC500 c500 = new RegistroC500
                {
                    REG_001 = "C500",
                    COD_PART_002 = "",
                    COD_MOD_003 = "",
                    COD_SIT_004 = "",
                    SER_005 = "",
                    SUB_006 = "",
                    NUM_DOC_007 = "",
                    DT_DOC_008 = Tool.getDefaultDateTime(),
                    DT_ENT_009 = Tool.getDefaultDateTime(),
                    VL_DOC_010 = 0M,
                    VL_ICMS_011 = 0M,
                    COD__INF_012 = "",
                    VL_PIS_013 = 0M,
                    VL_COFINS_014 = 0M,
                };

                // Each C500 gets one C501 (PIS), one C505 (COFINS) and one C509 (process), all
                // empty or zero.
                loadRegistroC501(c500);
                loadRegistroC505(c500);
                loadRegistroC509(c500);


                // Attached after its three children are in place.
                c010.C500.Add(c500);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c010.C500, ex);
            }
        }


        /// <summary>
        /// C501 - Detalhamento das contribuições para o PIS/Pasep – Operação Sujeita à Incidência Não Cumulativa
        /// 
        /// ESPECIFICAÇÕES:
        /// 1) Referência: Lei 10.833/2003 e Lei 10.637/2002.
        /// </summary>
        public static void loadRegistroC501(RegistroC500 c500)
        {
            try
            {
                // Adds one C501 with empty CST, credit base nature and account, and zero item
                // value, base, rate and PIS.
                RegistroC501 c501 = new RegistroC501
                {
                    REG_001 = "C501",
                    CST_PIS_002 = "",
                    VL_ITEM_003 = 0M,
                    NAT_BC_CRED_004 = "",
                    VL_BC_PIS_005 = 0M,
                    ALIQ_PIS_006 = 0M,
                    VL_PIS_007 = 0M,
                    COD_CTA_008 = ""
                };

                c500.C501.Add(c501);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c500.C501, ex);
            }
        }

        /// <summary>
        /// C505 - Detalhamento das contribuições para a Cofins – Operação sujeita a incidência não-cumulativa
        /// </summary>
        public static void loadRegistroC505(RegistroC500 c500)
        {
            try
            {
                // COFINS twin of C501, with the same empty codes and zero values.
                RegistroC505 c505 = new RegistroC505
                {
                    REG_001 = "C505",
                    CST_COFINS_002 = "",
                    VL_ITEM_003 = 0M,
                    NAT_BC_CRED_004 = "",
                    VL_BC_COFINS_005 = 0M,
                    ALIQ_COFINS_006 = 0M,
                    VL_COFINS_007 = 0M,
                    COD_CTA_008 = ""
                };

                c500.C505.Add(c505);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c500.C505, ex);
            }
        }


        /// <summary>
        /// C509 - Processo Referenciado (Códigos 06, 28, 29 e 66)
        /// </summary>
        public static void loadRegistroC509(RegistroC500 c500)
        {
            try
            {
                // Adds one C509 with an empty process number and a decimal indicator of zero.
                RegistroC509 c509 = new RegistroC509
                {
                    REG_001 = "C509",
                    NUM_PROC_002 = "",
                    IND_PROC_003 = 0M
                };

                c500.C509.Add(c509);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c500.C509, ex);
            }
        }

        /// <summary>
        /// C600 - Consolidação das Notas Fiscais/Contas de
        ///Energia Elétrica, Gás, Água Canalizada e de Prestação de Serviços de Comunicação –
        ///código 06, 21, 22, 28, 29 e 66(NFCom)
        /// </summary>
        public static void loadRegistroC600(RegistroC010 c010)
        {
            try
            {
                // Builds one C600 with empty model, municipality, series and sub-series, default
                // document date, and every count and amount from COD_CONS_006 to VL_COFINS_022
                // zero.
                RegistroC600 c600 = new RegistroC600
                {
                    REG_001 = "C600",
                    COD_MOD_002 = "",
                    COD_MUN_003 = "",
                    SER_004 = "",
                    SUB_005 = "",
                    COD_CONS_006 = 0M,
                    QTD_CONS_007 = 0M,
                    QTD_CANC_008 = 0M,
                    DT_DOC_009 = Tool.getDefaultDateTime(),
                    VL_DOC_010 = 0M,
                    VL_DESC_011 = 0M,
                    CONS_012 = 0M,
                    VL_FORN_013 = 0M,
                    VL_SERV_NT_014 = 0M,
                    VL_TERC_015 = 0M,
                    VL_DA_016 = 0M,
                    VL_BC_ICMS_017 = 0M,
                    VL_ICMS_018 = 0M,
                    VL_BC_ICMS_ST_019 = 0M,
                    VL_ICMS_ST_020 = 0M,
                    VL_PIS_021 = 0M,
                    VL_COFINS_022 = 0M
                };

                // Each C600 gets one C601, one C605 and one C609, all empty or zero.
                loadRegistroC601(c600);
                loadRegistroC605(c600);
                loadRegistroC609(c600);

                // Attached after its children are built.
                c010.C600.Add(c600);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c010.C600, ex);
            }
        }
        /// <summary>
        /// C601 - Detalhamento das contribuições para o PIS/Pasep – Operação Sujeita à Incidência Não Cumulativa
        /// ESPECIFICAÇÕES:
        /// 1) Referência: Lei 10.833/2003 e Lei 10.637/2002
        /// </summary>
        public static void loadRegistroC601(RegistroC600 c600)
        {
            try
            {
                // Adds one C601 with empty CST and account and zero item value, base, rate and
                // PIS.
                RegistroC601 c601 = new RegistroC601
                {
                    REG_001 = "C601",
                    CST_PIS_002 = "",
                    VL_ITEM_003 = 0M,
                    VL_BC_PIS_004 = 0M,
                    ALIQ_PIS_005 = 0M,
                    VL_PIS_006 = 0M,
                    COD_CTA_007 = ""
                };

                c600.C601.Add(c601);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c600.C601, ex);
            }
        }

        /// <summary>
        /// C605 - Detalhamento das contribuições para a Cofins – Operação sujeita a incidência não
        /// cumulativa
        /// </summary>
        public static void loadRegistroC605(RegistroC600 c600)
        {
            try
            {
                // COFINS twin of C601.
                RegistroC605 c605 = new RegistroC605
                {
                    REG_001 = "C605",
                    CST_COFINS_002 = "",
                    VL_ITEM_003 = 0M,
                    VL_BC_COFINS_004 = 0M,
                    ALIQ_COFINS_005 = 0M,
                    VL_COFINS_006 = 0M,
                    COD_CTA_007 = ""
                };

                c600.C605.Add(c605);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c600.C605, ex);
            }
        }


        /// <summary>
        ///C609 - Processo Referenciado (Códigos 06, 21 e 22)
        /// </summary>
        public static void loadRegistroC609(RegistroC600 c600)
        {
            try
            {
                // Adds one C609 with empty process number and indicator strings.
                RegistroC609 c609 = new RegistroC609
                {
                    REG_001 = "C609",
                    NUM_PROC_002 = "",
                    IND_PROC_003 = ""
                };

                c600.C609.Add(c609);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c600.C609, ex);
            }
        }


        /// <summary>
        ///    C800 - Cupom Fiscal Eletrônico – CF-e 
        ///    C810 - Itens do Cupom Fiscal Eletrônico – CF-e
        ///    C820 - Cupom Fiscal Eletrônico – CF-e Consolidade por item
        ///    C825 - Outros Documentos Fiscais – Nota Fiscal Consolidada
        /// </summary>        
        public static void loadRegistroC800(RegistroC010 c010, DateRangeVr periodo, System.Collections.Generic.List<MovimentoSpedViewModel> movimentos)
        {
            // Builds C800 records from outgoing CF-e movements.
            try
            {
                // Same four situations as the C100 exclusion list. A C800 in one of them keeps
                // only its identification fields and gets no C810 items.
                var canceladas = new System.Collections.Generic.List<int>
                {
                    CodigoSituacaoDfe.Inutilizada.toInt(),
                    CodigoSituacaoDfe.Cancelada.toInt(),
                    CodigoSituacaoDfe.CanceladaExtemporanea.toInt(),
                    CodigoSituacaoDfe.Denegada.toInt()
                };

                // Only outgoing movements (Tipo equal to the SAIDA description) with a non-zero
                // CF-e number are considered. Entry movements never produce C800.
                foreach (var movimento in movimentos.Where(i => i.Tipo.Equals((TIPO_MOVIMENTO.SAIDA.toStringDescription())) && i.CFe.NumeroNota.isNotZero()))
                {
                    // Switches the movement's current document view to CF-e before the period
                    // test, so the change happens even for out-of-period coupons, which are then
                    // skipped.
                    movimento.setTipo_NFe_Emissao = MODELO.CFe;
                    // Same inclusive period test as the C100 loader, using the date the movement
                    // reports for the now-selected CF-e view.
                    if (movimento.getDataForSintegraOrSped >= periodo.StartDate && movimento.getDataForSintegraOrSped <= periodo.EndDate)
                    {
                        // Identification fields are set for every in-period coupon: model,
                        // situation from SpedBLL.sitNFe, number, SAT serial and access key.
                        // loadRegistroC860 groups on NR_SAT_010 and COD_MOD_002 and reads the
                        // range from NUM_CFE_004.
                        RegistroC800 c800 = new RegistroC800
                        {
                            REG_001 = "C800",
                            COD_MOD_002 = movimento.CFe.Modelo,
                            COD_SIT_003 = SpedBLL.sitNFe(movimento.CFe),
                            NUM_CFE_004 = movimento.CFe.NumeroNota,
                            NR_SAT_010 = movimento.CFe.NumeroSerieSatEmissao,
                            CHV_CFE_011 = movimento.CFe.ChaveAcesso
                        };

                        // Only non-cancelled coupons get dates, values and items. loadRegistroC860
                        // and loadRegistroC870 rely on this: they exclude the same situations
                        // before reading DT_DOC_005, which is left unset for the others.
                        if (!canceladas.Contains(c800.COD_SIT_003))
                        {
                            // Marks both the movement and its CF-e view as counted in the SPED
                            // totals.
                            movimento.TotalizaSPED = movimento.CFe.TotalizaSPED = true;
                            // Uses movement.Data, not getDataForSintegraOrSped. C860 later groups
                            // coupons by the date part of this value.
                            c800.DT_DOC_005 = movimento.Data;
                            c800.VL_CFE_006 = movimento.TotalFinal;
                            c800.VL_PIS_007 = movimento.ValorPIS;
                            c800.VL_COFINS_008 = movimento.Valor_COFINS;
                            // The customer's CNPJ is stored without formatting characters.
                            c800.CNPJ_CPF_009 = movimento.CliFor.Cnpj.removeCaracteresEspeciais();
                            c800.VL_DESC_012 = movimento.TotalDesconto;
                            c800.VL_MERC_013 = movimento.TotalProdutos;
                            c800.VL_OUT_DA_014 = movimento.ValorOutro;
                            c800.VL_ICMS_015 = movimento.Valor_ICMS;
                            // PIS-ST and COFINS-ST are always zero.
                            c800.VL_PIS_ST_016 = 0;
                            c800.VL_COFINS_ST_017 = 0;

                            // Item lines are attached only on this path, so cancelled coupons
                            // contribute nothing to the C870 item sums.
                            loadRegistroC810(c800, movimento);
                        }

                        // Every in-period coupon is added, cancelled or not. The situation filter
                        // in C860 and C870 separates them later.
                        c010.C800.Add(c800);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reports with c010.C800, keeping the coupons already added. This matters because
                // loadRegistroC860 reads that list next.
                SpedBLL.customException(c010.C800, ex);
            }
        }


        /// <summary>
        /// C810 - Itens do Cupom Fiscal Eletrônico – CF-e
        /// ESPECIFICAÇÕES:
        ///1) Referência: Convênio ICMS 06/09        
        /// </summary>
        public static void loadRegistroC810(RegistroC800 c800, MovimentoSpedViewModel movimento)
        {
            try
            {
                // One C810 per product line of the coupon, in the order of
                // ProdutosOnlyEntradaSaida.
                foreach (var produtos in movimento.ProdutosOnlyEntradaSaida)
                {
                    // A CFOP below 5000 has 4000 added, so 1102 becomes 5102 while 5405 stays
                    // 5405. PIS and COFINS bases are zero unless the matching rate is above zero.
                    // COD_CTA_013 is empty here, unlike the "3.1.1" used in C870.
                    RegistroC810 c810 = new RegistroC810
                    {
                        REG_001 = "C810",
                        CFOP_002 = produtos.Cfop < 5000 ? produtos.Cfop + 4000 : produtos.Cfop,
                        VL_ITEM_003 = produtos.Valor_Final,
                        COD_ITEM_004 = produtos.Produto.getCodigo,
                        CST_PIS_005 = produtos.PIS_CST,
                        VL_BC_PIS_006 = produtos.PIS_Perc.isGreaterThanZero() ? produtos.Base_PIS : 0,
                        ALIQ_PIS_007 = produtos.PIS_Perc,
                        VL_PIS_008 = produtos.Valor_PIS,
                        CST_COFINS_009 = produtos.COFINS_CST,
                        VL_BC_COFINS_010 = produtos.COFINS_Perc.isGreaterThanZero() ? produtos.Base_COFINS : 0,
                        ALIQ_COFINS_011 = produtos.COFINS_Perc,
                        VL_COFINS_012 = produtos.Valor_COFINS,
                        COD_CTA_013 = ""
                    };

                    c800.C810.Add(c810);
                }

            }
            catch (Exception ex)
            {
                SpedBLL.customException(c800.C810, ex);
            }
        }


        /// <summary>
        /// C820 - Cupom Fiscal Eletrônico – CF-e Consolidade por item
        /// ESPECIFICAÇÕES:
        /// 1) Referência: Convênio ICMS 06/09
        /// </summary>
        public static void loadRegistroC820(RegistroC800 c800)
        {
            try
            {
                // Adds one C820 with empty codes and zero values. QUANT_BC_COFINS_010 is a string,
                // unlike the PIS quantity field.
                RegistroC820 c820 = new RegistroC820
                {
                    REG_001 = "C820",
                    CFOP_002 = "",
                    VL_ITEM_003 = 0M,
                    COD_ITEM_004 = "",
                    CST_PIS_005 = "",
                    QUANT_BC_PIS_006 = 0M,
                    ALIQ_PIS_QUANT_007 = 0M,
                    VL_PIS_008 = 0M,
                    CST_COFINS_009 = "",
                    QUANT_BC_COFINS_010 = "",
                    ALIQ_COFINS_QUANT_011 = 0M,
                    VL_COFINS_012 = 0M,
                    COD_CTA_013 = ""
                };

                c800.C820.Add(c820);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c800.C820, ex);
            }
        }

        /// <summary>
        ///C830 - Processo Referenciado (Código 59)
        /// ESPECIFICAÇÕES:
        /// 1) Referência: Convênio ICMS 06/09
        /// </summary>
        public static void loadRegistroC830(RegistroC800 c800)
        {
            try
            {
                // Adds one C830 with an empty process number (field NMU_PROC_002) and a decimal
                // indicator of zero.
                RegistroC830 c830 = new RegistroC830
                {
                    REG_001 = "C830",
                    NMU_PROC_002 = "",
                    IND_PROC_003 = 0M
                };

                c800.C830.Add(c830);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c800.C830, ex);
            }
        }

        ///<summary>
        /// C860 - Identificação do Equipamento SAT_CF-e (CÓD 59)
        /// ESPECIFICAÇÕES:
        ///1) Referência: Convênio ICMS 06/09
        /// </summary>
        public static void loadRegistroC860(RegistroC010 c010)
        {
            try
            {
                // Same excluded situations as in loadRegistroC800. Only the remaining coupons have
                // DT_DOC_005 set, which the grouping below dereferences with .Value.
                var canceladas = new System.Collections.Generic.List<int>
                {
                    CodigoSituacaoDfe.Inutilizada.toInt(),
                    CodigoSituacaoDfe.Cancelada.toInt(),
                    CodigoSituacaoDfe.CanceladaExtemporanea.toInt(),
                    CodigoSituacaoDfe.Denegada.toInt()
                };

                // Groups the non-cancelled C800 records by SAT serial, model and calendar date of
                // DT_DOC_005. Each group gives one C860 with the lowest and highest coupon number.
                // Example: coupons 101, 105 and 103 from one SAT on one day give DOC_INI 101 and
                // DOC_FIM 105; a coupon from the same SAT on the next day starts a new C860.
                var c860 = (from equipamentos in c010.C800.Where(i => !canceladas.Contains(i.COD_SIT_003))
                            group equipamentos by new { equipamentos.NR_SAT_010, equipamentos.COD_MOD_002, equipamentos.DT_DOC_005.Value.Date } into gp
                            let DOC_INI = gp.Min(i => i.NUM_CFE_004)
                            let DOC_FIM = gp.Max(i => i.NUM_CFE_004)
                            select new RegistroC860
                            {
                                // The date key is DT_DOC_005's Date, so coupons with different
                                // times on the same day fall into one group.
                                REG_001 = "C860",
                                COD_MOD_002 = gp.Key.COD_MOD_002,
                                NR_SAT_003 = gp.Key.NR_SAT_010,
                                DT_DOC_004 = gp.Key.Date,
                                DOC_INI_005 = DOC_INI,
                                DOC_FIM_006 = DOC_FIM
                            });


                // Replaces c010.C860 rather than appending. ToList runs the grouping now, while
                // c010.C800 still holds the coupons.
                c010.C860 = c860.ToList();

                // C870 items are built per C860 from c010.C800, so this loop must finish before
                // the list is cleared below.
                foreach (var item in c010.C860)
                {
                    loadRegistroC870(c010, item);
                }

                // Empties c010.C800 once its data lives in C860/C870. writeRegistroC800 then finds
                // nothing to write for this C010.
                c010.C800.Clear();
            }
            catch (Exception ex)
            {
                // If the failure happens before the Clear, c010.C800 keeps its coupons and they
                // are written as C800 lines instead.
                SpedBLL.customException(c010.C860, ex);
            }
        }


        /// <summary>
        ///C870 - Itens do Equipamento SAT_CF-e (CÓD 59)
        ///ESPECIFICAÇÕES:
        /// 1) Referência: Convênio ICMS 06/09
        /// </summary>
        public static void loadRegistroC870(RegistroC010 c010, RegistroC860 c860)
        {
            try
            {
                // Same exclusion list as C800 and C860, so the items summed here match exactly the
                // coupons counted in the C860 range.
                var canceladas = new System.Collections.Generic.List<int>
                {
                   //Todos os equipamentos selecionados devem ser autorizados
                   CodigoSituacaoDfe.Inutilizada.toInt(),
                   CodigoSituacaoDfe.Cancelada.toInt(),
                   CodigoSituacaoDfe.CanceladaExtemporanea.toInt(),
                   CodigoSituacaoDfe.Denegada.toInt()
                };


                // Selects the coupons matching this C860's SAT serial, model and date. The
                // grouping on that same key therefore yields a single group. Its C810 items are
                // then regrouped by item code, giving one C870 per distinct COD_ITEM within that
                // equipment and day.
                System.Collections.Generic.IEnumerable<RegistroC870> c870 = (
                    from equipamentos in c010.C800.Where(i => !canceladas.Contains(i.COD_SIT_003) && i.NR_SAT_010.Equals(c860.NR_SAT_003) && i.COD_MOD_002.Equals(c860.COD_MOD_002) && i.DT_DOC_005.Value.Date.Equals(c860.DT_DOC_004))
                    group equipamentos by new { equipamentos.NR_SAT_010, equipamentos.COD_MOD_002, equipamentos.DT_DOC_005.Value.Date } into gp
                    from produtos in gp.SelectMany(i => i.C810)
                    group produtos by new { produtos.COD_ITEM_004 } into gp2
                    select new RegistroC870
                    {
                        // Amounts are summed across the item's lines. CFOP, CSTs and rates are
                        // taken from the group's first line, so if one item code appears with two
                        // CFOPs only the first is written. Example: item "A" with VL_ITEM 10 and 5
                        // on two coupons gives VL_ITEM_004 15.
                        REG_001 = "C870",
                        COD_ITEM_002 = gp2.Key.COD_ITEM_004,
                        CFOP_003 = gp2.Select(i => i.CFOP_002).FirstOrDefault(),
                        VL_ITEM_004 = gp2.Sum(i => i.VL_ITEM_003),
                        VL_DESC_005 = 0M,
                        CST_PIS_006 = gp2.Select(i => i.CST_PIS_005).FirstOrDefault(),
                        VL_BC_PIS_007 = gp2.Sum(i => i.VL_BC_PIS_006),
                        ALIQ_PIS_008 = gp2.Select(i => i.ALIQ_PIS_007).FirstOrDefault(),
                        VL_PIS_009 = gp2.Sum(i => i.VL_PIS_008),
                        CST_COFINS_010 = gp2.Select(i => i.CST_COFINS_009).FirstOrDefault(),
                        VL_BC_COFINS_011 = gp2.Sum(i => i.VL_BC_COFINS_010),
                        ALIQ_COFINS_012 = gp2.Select(i => i.ALIQ_COFINS_011).FirstOrDefault(),
                        VL_COFINS_013 = gp2.Sum(i => i.VL_COFINS_012),
                        COD_CTA_014 = "3.1.1"
                    }
                    );

                // Replaces any existing C870 list on this C860 with the materialized result.
                c860.C870 = c870.ToList();
            }
            catch (Exception ex)
            {
                // A failure leaves c860.C870 as it was. loadRegistroC860 still moves on to the
                // next C860.
                SpedBLL.customException(c860.C870, ex);
            }
        }

        ///<summary>
        ///C880 - Cupom Fiscal Eletrônico – CF-e Consolidade por item (CÓD 59) 
        ///ESPECIFICAÇÕES:
        ///1) Referência: Convênio ICMS 06/09
        /// </summary>
        public static void loadRegistroC880(RegistroC860 c860)
        {
            try
            {
                // Adds one C880 with empty codes and every value zero.
                RegistroC880 c880 = new RegistroC880
                {
                    REG_001 = "C880",
                    COD_ITEM_002 = "",
                    CFOP_003 = "",
                    VL_ITEM_004 = 0M,
                    VL_DESC_005 = 0M,
                    CST_PIS_006 = "",
                    QUANT_BC_PIS_007 = 0M,
                    ALIQ_PIS_QUANT_008 = 0M,
                    VL_PIS_009 = 0M,
                    CST_COFINS_010 = "",
                    QUANT_BC_COFINS_011 = 0M,
                    ALIQ_COFINS_QUANT_012 = 0M,
                    VL_COFINS_013 = 0M,
                    COD_CTA_014 = ""
                };

                c860.C880.Add(c880);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c860.C880, ex);
            }
        }


        ///<summary>
        ///:C890 - Processo Referenciado (Código 59)
        ///ESPECIFICAÇÕES:
        ///1) Referência: Convênio ICMS 06/09
        ///</summary>
        public static void loadRegistroC890(RegistroC860 c860)
        {
            try
            {
                // Adds one C890 with empty process number and indicator strings.
                RegistroC890 c890 = new RegistroC890
                {
                    REG_001 = "C890",
                    NUM_PROC_002 = "",
                    IND_PROC_003 = ""
                };

                c860.C890.Add(c890);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(c860.C890, ex);
            }
        }


        /// <summary>
        /// Registro Encerramento -> Bloco C
        /// </summary>
        private static void loadRegistroC990(BlocoC bC)
        {
            try
            {
                // Closing record of the block; its only data is the line count.
                RegistroC990 C990 = new RegistroC990
                {
                    REG_001 = "C990"
                };

                // bC.C990 is assigned before QuantRegistros is read, so the count is taken with
                // C001, C010 and C990 all present on the block.
                bC.C990 = C990;
                // QuantRegistros is read once here. Records added to the block afterwards are not
                // reflected in QTD_LIN_C_002.
                bC.C990.QTD_LIN_C_002 = bC.QuantRegistros;
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bC.C990, ex);
            }
        }

        /// <summary>
        /// Grava os registros do Bloco C
        /// </summary>
        public static void writeBlocoC(StreamWriter file, BlocoC bC, int versao)
        {
            try
            {
                // Opening, body and closing are written in that order. Each writer catches its own
                // failures, so a broken C010 still lets C990 be written.
                writeRegistroC001(file, bC.C001);
                writeRegistroC010(file, bC.C010, versao);
                writeRegistroC990(file, bC.C990);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bC, ex);
            }
        }

        /// <summary>
        /// Writes the C001 line. A record whose REG_001 is null or empty is skipped, which also
        /// covers a C001 never filled by loadRegistroC001.
        /// </summary>
        private static void writeRegistroC001(StreamWriter file, RegistroC001 reg)
        {
            try
            {
                if (string.IsNullOrEmpty(reg.REG_001))
                    return;
                StringBuilder sb = new StringBuilder();
                // Each field is appended to a StringBuilder through the writeSPEDField extension.
                // Text fields pass a flag and 255; numeric fields here pass 0 for codes and 2 for
                // amounts.
                sb.writeSPEDField(reg.REG_001, true, 255);
                sb.writeSPEDField(reg.IND_MOV_002, 0);
                // One WriteLine per record, so each record becomes exactly one line in the file.
                file.WriteLine(sb);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }
        }

        /// <summary>
        /// Writes each C010 followed immediately by all of its children, keeping them together
        /// under their parent in the output.
        /// </summary>
        private static void writeRegistroC010(StreamWriter file, System.Collections.Generic.List<RegistroC010> lr, int versao)
        {
            try
            {
                foreach (RegistroC010 r in lr)
                {
                    // Records without REG_001 are skipped together with their whole subtree,
                    // because the child writers are only reached after this check.
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.CNPJ_002, false, 255);
                    sb.writeSPEDField(r.IND_ESCRI_003, false, 255);
                    file.WriteLine(sb);
                    // Children are written in record-code order (C100, C180, C190, C380, C395,
                    // C400, C490, C500, C600, C800, C860), each writer emitting its list in
                    // insertion order.
                    writeRegistroC100(file, r.C100);
                    writeRegistroC180(file, r.C180);
                    writeRegistroC190(file, r.C190);
                    writeRegistroC380(file, r.C380);
                    writeRegistroC395(file, r.C395);
                    writeRegistroC400(file, r.C400);
                    writeRegistroC490(file, r.C490);
                    // Only the C500 writer receives versao, because C500 is the only record here
                    // whose field count depends on the layout version.
                    writeRegistroC500(file, r.C500, versao);
                    writeRegistroC600(file, r.C600);
                    // In the normal load flow c010.C800 was cleared by loadRegistroC860, so this
                    // writes nothing and the coupons appear only through C860/C870.
                    writeRegistroC800(file, r.C800);
                    writeRegistroC860(file, r.C860);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C100 with its 29 fields, then its C110, C111, C120, C170 and C175 children
        /// before moving on to the next C100.
        /// </summary>
        private static void writeRegistroC100(StreamWriter file, System.Collections.Generic.List<RegistroC100> lr)
        {
            try
            {
                foreach (RegistroC100 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    // Cancelled-type C100 records reach this writer with only identification
                    // fields set; the rest are written from whatever defaults those properties
                    // hold.
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.IND_OPER_002, 0);
                    sb.writeSPEDField(r.IND_EMIT_003, 0);
                    sb.writeSPEDField(r.COD_PART_004, false, 255);
                    sb.writeSPEDField(r.COD_MOD_005, 2);
                    sb.writeSPEDField(r.COD_SIT_006, 2);
                    sb.writeSPEDField(r.SER_007, 0);
                    sb.writeSPEDField(r.NUM_DOC_008, 0);
                    sb.writeSPEDField(r.CHV_NFE_009, false, 255);
                    sb.writeSPEDField(r.DT_DOC_010);
                    sb.writeSPEDField(r.DT_E_S_011);
                    sb.writeSPEDField(r.VL_DOC_012, 2);
                    sb.writeSPEDField(r.IND_PGTO_013, false, 255);
                    sb.writeSPEDField(r.VL_DESC_014, 2);
                    sb.writeSPEDField(r.VL_ABAT_NT_015, 2);
                    sb.writeSPEDField(r.VL_MERC_016, 2);
                    sb.writeSPEDField(r.IND_FRT_017, 0);
                    sb.writeSPEDField(r.VL_FRT_018, 2);
                    sb.writeSPEDField(r.VL_SEG_019, 2);
                    sb.writeSPEDField(r.VL_OUT_DA_020, 2);
                    sb.writeSPEDField(r.VL_BC_ICMS_021, 2);
                    sb.writeSPEDField(r.VL_ICMS_022, 2);
                    sb.writeSPEDField(r.VL_BC_ICMS_ST_023, 2);
                    sb.writeSPEDField(r.VL_ICMS_ST_024, 2);
                    sb.writeSPEDField(r.VL_IPI_025, 2);
                    sb.writeSPEDField(r.VL_PIS_026, 2);
                    sb.writeSPEDField(r.VL_COFINS_027, 2);
                    sb.writeSPEDField(r.VL_PIS_ST_028, 2);
                    sb.writeSPEDField(r.VL_COFINS_ST_029, 2);
                    // The header line goes out first so every child line follows its own C100.
                    file.WriteLine(sb);
                    // Each child writer has its own try/catch, so a failure in C170 stops only the
                    // remaining C170 of this C100. C175 and the next C100 are still written.
                    writeRegistroC110(file, r.C110);
                    writeRegistroC111(file, r.C111);
                    writeRegistroC120(file, r.C120);
                    writeRegistroC170(file, r.C170);
                    writeRegistroC175(file, r.C175);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C110: register, information index and complementary text.
        /// </summary>
        private static void writeRegistroC110(StreamWriter file, System.Collections.Generic.List<RegistroC110> lr)
        {
            try
            {
                foreach (RegistroC110 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.COD_INF_002, 0);
                    sb.writeSPEDField(r.TXT_COMPL_003, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C111: register, process number as text and indicator as a number.
        /// </summary>
        private static void writeRegistroC111(StreamWriter file, System.Collections.Generic.List<RegistroC111> lr)
        {
            try
            {
                foreach (RegistroC111 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.NUM_PROC_002, false, 255);
                    sb.writeSPEDField(r.IND_PROC_003, 0);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C120. The two document fields are written as text and the PIS, COFINS and
        /// act fields as amounts.
        /// </summary>
        private static void writeRegistroC120(StreamWriter file, System.Collections.Generic.List<RegistroC120> lr)
        {
            try
            {
                foreach (RegistroC120 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.COD_DOC_IMP_002, false, 255);
                    sb.writeSPEDField(r.NUM_DOC_IMP_003, false, 255);
                    sb.writeSPEDField(r.VL_PIS_IMP_004, 2);
                    sb.writeSPEDField(r.VL_COFINS_IMP_005, 2);
                    sb.writeSPEDField(r.NUM_ACD_RAW_006, 2);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C170 with its 37 fields in layout order. Nullable quantity fields QUANT_BC_*
        /// and ALIQ_*_QUANT go through the same numeric overload as the amounts.
        /// </summary>
        private static void writeRegistroC170(StreamWriter file, System.Collections.Generic.List<RegistroC170> lr)
        {
            try
            {
                foreach (RegistroC170 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    // Item number comes from mp.Linha as stored by loadRegistroC170, not from the
                    // loop position.
                    sb.writeSPEDField(r.NUM_ITEM_002, 0);
                    sb.writeSPEDField(r.COD_ITEM_003, false, 255);
                    sb.writeSPEDField(r.DESCR_COMPL_004, false, 255);
                    sb.writeSPEDField(r.QTD_005, 2);
                    sb.writeSPEDField(r.UNID_006, false, 255);
                    sb.writeSPEDField(r.VL_ITEM_007, 2);
                    sb.writeSPEDField(r.VL_DESC_008, 2);
                    sb.writeSPEDField(r.IND_MOV_009, 0);
                    sb.writeSPEDField(r.CST_ICMS_010, false, 255);
                    sb.writeSPEDField(r.CFOP_011, false, 255);
                    sb.writeSPEDField(r.COD_NAT_012, false, 255);
                    sb.writeSPEDField(r.VL_BC_ICMS_013, 2);
                    sb.writeSPEDField(r.ALIQ_ICMS_014, 2);
                    sb.writeSPEDField(r.VL_ICMS_015, 2);
                    sb.writeSPEDField(r.VL_BC_ICMS_ST_016, 2);
                    sb.writeSPEDField(r.ALIQ_ST_017, 2);
                    sb.writeSPEDField(r.VL_ICMS_ST_018, 2);
                    sb.writeSPEDField(r.IND_APUR_019, 0);
                    sb.writeSPEDField(r.CST_IPI_020, false, 255);
                    sb.writeSPEDField(r.COD_ENQ_021, false, 255);
                    sb.writeSPEDField(r.VL_BC_IPI_022, 2);
                    sb.writeSPEDField(r.ALIQ_IPI_023, 2);
                    sb.writeSPEDField(r.VL_IPI_024, 2);
                    sb.writeSPEDField(r.CST_PIS_025, false, 255);
                    sb.writeSPEDField(r.VL_BC_PIS_026, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_027, 2);
                    sb.writeSPEDField(r.QUANT_BC_PIS_028, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_QUANT_029, 2);
                    sb.writeSPEDField(r.VL_PIS_030, 2);
                    sb.writeSPEDField(r.CST_COFINS_031, false, 255);
                    sb.writeSPEDField(r.VL_BC_COFINS_032, 2);
                    sb.writeSPEDField(r.ALIQ_COFINS_033, 2);
                    sb.writeSPEDField(r.QUANT_BC_COFINS_034, 2);
                    sb.writeSPEDField(r.ALIQ_COFINS_QUANT_035, 2);
                    sb.writeSPEDField(r.VL_COFINS_036, 2);
                    sb.writeSPEDField(r.COD_CTA_037, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C175. Quantity fields hold empty strings from the loader, so they use the
        /// text overload while amounts use the numeric one.
        /// </summary>
        private static void writeRegistroC175(StreamWriter file, System.Collections.Generic.List<RegistroC175> lr)
        {
            try
            {
                foreach (RegistroC175 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.CFOP_002, false, 255);
                    sb.writeSPEDField(r.VL_OPR_003, 2);
                    sb.writeSPEDField(r.VL_DESC_004, 2);
                    sb.writeSPEDField(r.CST_PIS_005, false, 255);
                    sb.writeSPEDField(r.VL_BC_PIS_006, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_007, 2);
                    sb.writeSPEDField(r.QUANT_BC_PIS_008, false, 255);
                    sb.writeSPEDField(r.ALIQ_PIS_QUANT_009, false, 255);
                    sb.writeSPEDField(r.VL_PIS_010, 2);
                    sb.writeSPEDField(r.CST_COFINS_011, false, 255);
                    sb.writeSPEDField(r.VL_BC_COFINS_012, 2);
                    sb.writeSPEDField(r.ALIQ_COFINS_013, 2);
                    sb.writeSPEDField(r.QUANT_BC_COFINS_014, false, 255);
                    sb.writeSPEDField(r.ALIQ_COFINS_QUANT_015, false, 255);
                    sb.writeSPEDField(r.VL_COFINS_016, 2);
                    sb.writeSPEDField(r.COD_CTA_017, false, 255);
                    sb.writeSPEDField(r.INFO_COMPL_018, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C180 line, then its C181, C185 and C188 children.
        /// </summary>
        private static void writeRegistroC180(StreamWriter file, System.Collections.Generic.List<RegistroC180> lr)
        {
            try
            {
                foreach (RegistroC180 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.COD_MOD_002, 0);
                    // Both dates come from the period bounds set by loadRegistroC180.
                    sb.writeSPEDField(r.DT_DOC_INI_003);
                    sb.writeSPEDField(r.DT_DOC_FIN_004);
                    sb.writeSPEDField(r.COD_ITEM_005, false, 255);
                    sb.writeSPEDField(r.COD_NCM_006, false, 255);
                    sb.writeSPEDField(r.EX_IPIS_007, false, 255);
                    sb.writeSPEDField(r.VL_TOT_ITEM_008, 2);
                    file.WriteLine(sb);
                    writeRegistroC181(file, r.C181);
                    writeRegistroC185(file, r.C185);
                    writeRegistroC188(file, r.C188);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C181. ALIQ_PIS_QUANT_009 is a string and goes through the text overload; the
        /// other amounts use the numeric one.
        /// </summary>
        private static void writeRegistroC181(StreamWriter file, System.Collections.Generic.List<RegistroC181> lr)
        {
            try
            {
                foreach (RegistroC181 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.CST_PIS_002, false, 255);
                    sb.writeSPEDField(r.CFOP_003, false, 255);
                    sb.writeSPEDField(r.VL_ITEM_004, 2);
                    sb.writeSPEDField(r.VL_DESC_005, 2);
                    sb.writeSPEDField(r.VL_BC_PIS_006, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_007, 2);
                    sb.writeSPEDField(r.QUANT_BC_PIS_008, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_QUANT_009, false, 255);
                    sb.writeSPEDField(r.VL_PIS_010, 2);
                    sb.writeSPEDField(r.COD_CTA_011, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C185, mirroring the C181 writer field for field on the COFINS side.
        /// </summary>
        private static void writeRegistroC185(StreamWriter file, System.Collections.Generic.List<RegistroC185> lr)
        {
            try
            {
                foreach (RegistroC185 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.CST_COFINS_002, false, 255);
                    sb.writeSPEDField(r.CFOP_003, false, 255);
                    sb.writeSPEDField(r.VL_ITEM_004, 2);
                    sb.writeSPEDField(r.VL_DESC_005, 2);
                    sb.writeSPEDField(r.VL_BC_COFINS_006, 2);
                    sb.writeSPEDField(r.ALIQ_COFINS_007, 2);
                    sb.writeSPEDField(r.QUANT_BC_COFINS_008, 2);
                    sb.writeSPEDField(r.ALIQ_COFINS_QUANT_009, false, 255);
                    sb.writeSPEDField(r.VL_COFINS_010, 2);
                    sb.writeSPEDField(r.COD_CTA_011, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C188 with process number and indicator as text.
        /// </summary>
        private static void writeRegistroC188(StreamWriter file, System.Collections.Generic.List<RegistroC188> lr)
        {
            try
            {
                foreach (RegistroC188 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.NUM_PROC_002, false, 255);
                    sb.writeSPEDField(r.IND_PROC_003, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C190, then its C191, C195, C198 and C199 children in that order.
        /// </summary>
        private static void writeRegistroC190(StreamWriter file, System.Collections.Generic.List<RegistroC190> lr)
        {
            try
            {
                foreach (RegistroC190 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.COD_MOD_002, false, 255);
                    sb.writeSPEDField(r.DT_REF_INI_003);
                    sb.writeSPEDField(r.DT_REF_FIN_004);
                    sb.writeSPEDField(r.COD_ITEM_005, 0);
                    sb.writeSPEDField(r.COD_NCM_006, false, 255);
                    sb.writeSPEDField(r.EX_IPI_007, 0);
                    sb.writeSPEDField(r.VL_TOT_ITEM_008, 2);
                    file.WriteLine(sb);
                    writeRegistroC191(file, r.C191);
                    writeRegistroC195(file, r.C195);
                    writeRegistroC198(file, r.C198);
                    writeRegistroC199(file, r.C199);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C191. CST_PIS_003 and COD_CTA_012 are numeric here and use the 0 argument,
        /// unlike the text CSTs of other records.
        /// </summary>
        private static void writeRegistroC191(StreamWriter file, System.Collections.Generic.List<RegistroC191> lr)
        {
            try
            {
                foreach (RegistroC191 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.CNPJ_CPF_PART_002, false, 255);
                    sb.writeSPEDField(r.CST_PIS_003, 0);
                    sb.writeSPEDField(r.CFOP_004, false, 255);
                    sb.writeSPEDField(r.VL_ITEM_005, 2);
                    sb.writeSPEDField(r.VL_DESC_006, 2);
                    sb.writeSPEDField(r.VL_BC_PIS_007, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_008, 2);
                    sb.writeSPEDField(r.QUANT_BC_PIS_009, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_QUANT_010, 2);
                    sb.writeSPEDField(r.VL_PIS_011, 2);
                    sb.writeSPEDField(r.COD_CTA_012, 0);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C195, the COFINS counterpart of the C191 writer with the same numeric CST
        /// and account fields.
        /// </summary>
        private static void writeRegistroC195(StreamWriter file, System.Collections.Generic.List<RegistroC195> lr)
        {
            try
            {
                foreach (RegistroC195 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.CNPJ_CPF_PART_002, false, 255);
                    sb.writeSPEDField(r.CST_COFINS_003, 0);
                    sb.writeSPEDField(r.CFOP_004, false, 255);
                    sb.writeSPEDField(r.VL_ITEM_005, 2);
                    sb.writeSPEDField(r.VL_DESC_006, 2);
                    sb.writeSPEDField(r.VL_BC_COFINS_007, 2);
                    sb.writeSPEDField(r.ALIQ_COFINS_008, 2);
                    sb.writeSPEDField(r.QUANT_BC_COFINS_009, 2);
                    sb.writeSPEDField(r.ALIQ_COFINS_QUANT_010, 2);
                    sb.writeSPEDField(r.VL_COFINS_011, 2);
                    sb.writeSPEDField(r.COD_CTA_012, 0);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C198 with process number and indicator as text.
        /// </summary>
        private static void writeRegistroC198(StreamWriter file, System.Collections.Generic.List<RegistroC198> lr)
        {
            try
            {
                foreach (RegistroC198 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.NUM_PROC_002, false, 255);
                    sb.writeSPEDField(r.IND_PROC_003, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C199. The document type is numeric; the number and act fields are text.
        /// </summary>
        private static void writeRegistroC199(StreamWriter file, System.Collections.Generic.List<RegistroC199> lr)
        {
            try
            {
                foreach (RegistroC199 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.COD_DOC_IMP_002, 0);
                    sb.writeSPEDField(r.NUM_DOC_IMP_003, false, 255);
                    sb.writeSPEDField(r.VL_PIS_IMP_004, 2);
                    sb.writeSPEDField(r.VL_COFINS_IMP_005, 2);
                    sb.writeSPEDField(r.NUM_ACDRAW_006, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C380, then its C381 and C385 children.
        /// </summary>
        private static void writeRegistroC380(StreamWriter file, System.Collections.Generic.List<RegistroC380> lr)
        {
            try
            {
                foreach (RegistroC380 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.COD_MOD_002, 0);
                    sb.writeSPEDField(r.DT_DOC_INI_003);
                    sb.writeSPEDField(r.DT_DOC_FIN_004);
                    sb.writeSPEDField(r.NUM_DOC_INI_005, 0);
                    sb.writeSPEDField(r.NUM_DOC_FIN_006, 0);
                    sb.writeSPEDField(r.VL_DOC_007, 2);
                    sb.writeSPEDField(r.VL_DOC_CANC_008, 2);
                    file.WriteLine(sb);
                    writeRegistroC381(file, r.C381);
                    writeRegistroC385(file, r.C385);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C381. COD_CTA_010 is numeric and goes through the 0 overload.
        /// </summary>
        private static void writeRegistroC381(StreamWriter file, System.Collections.Generic.List<RegistroC381> lr)
        {
            try
            {
                foreach (RegistroC381 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.CST_PIS_002, false, 255);
                    sb.writeSPEDField(r.COD_ITEM_003, false, 255);
                    sb.writeSPEDField(r.VL_ITEM_004, 2);
                    sb.writeSPEDField(r.VL_BC_PIS_005, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_006, 2);
                    sb.writeSPEDField(r.QUANT_BC_PIS_007, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_QUANT_008, 2);
                    sb.writeSPEDField(r.VL_PIS_009, 2);
                    sb.writeSPEDField(r.COD_CTA_010, 0);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C385, the COFINS counterpart of C381.
        /// </summary>
        private static void writeRegistroC385(StreamWriter file, System.Collections.Generic.List<RegistroC385> lr)
        {
            try
            {
                foreach (RegistroC385 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.CST_COFINS_002, false, 255);
                    sb.writeSPEDField(r.COD_ITEM_003, false, 255);
                    sb.writeSPEDField(r.VL_ITEM_004, 2);
                    sb.writeSPEDField(r.VL_BC_COFINS_005, 2);
                    sb.writeSPEDField(r.ALIQ_COFINS_006, 2);
                    sb.writeSPEDField(r.QUANT_BC_COFINS_007, 2);
                    sb.writeSPEDField(r.ALIQ_COFINS_QUANT_008, 2);
                    sb.writeSPEDField(r.VL_COFINS_009, 2);
                    sb.writeSPEDField(r.COD_CTA_010, 0);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C395 followed by its C396 lines.
        /// </summary>
        private static void writeRegistroC395(StreamWriter file, System.Collections.Generic.List<RegistroC395> lr)
        {
            try
            {
                foreach (RegistroC395 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.COD_MOD_002, 0);
                    sb.writeSPEDField(r.COD_PART_003, false, 255);
                    sb.writeSPEDField(r.SER_004, false, 255);
                    sb.writeSPEDField(r.SUB_SER_005, false, 255);
                    sb.writeSPEDField(r.NUM_DOC_006, false, 255);
                    sb.writeSPEDField(r.DT_DOC_007);
                    sb.writeSPEDField(r.VL_DOC_008, 2);
                    file.WriteLine(sb);
                    writeRegistroC396(file, r.C396);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C396 with its PIS and COFINS parts in one line, codes as text and amounts
        /// with 2.
        /// </summary>
        private static void writeRegistroC396(StreamWriter file, System.Collections.Generic.List<RegistroC396> lr)
        {
            try
            {
                foreach (RegistroC396 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.COD_ITEM_002, false, 255);
                    sb.writeSPEDField(r.VL_ITEM_003, 2);
                    sb.writeSPEDField(r.VL_DESC_004, 2);
                    sb.writeSPEDField(r.NAT_BC_CRED_005, false, 255);
                    sb.writeSPEDField(r.CST_PIS_006, false, 255);
                    sb.writeSPEDField(r.VL_BC_PIS_007, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_008, 2);
                    sb.writeSPEDField(r.VL_PIS_009, 2);
                    sb.writeSPEDField(r.CST_COFINS_010, false, 255);
                    sb.writeSPEDField(r.VL_BC_COFINS_011, 2);
                    sb.writeSPEDField(r.ALIQ_COFINS_012, 2);
                    sb.writeSPEDField(r.VL_COFINS_013, 2);
                    sb.writeSPEDField(r.COD_CTA_014, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C400, then all its C405 (each with C481/C485) before its C489 lines.
        /// </summary>
        private static void writeRegistroC400(StreamWriter file, System.Collections.Generic.List<RegistroC400> lr)
        {
            try
            {
                foreach (RegistroC400 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.COD_MOD_002, false, 255);
                    sb.writeSPEDField(r.ECF_MOD_003, false, 255);
                    sb.writeSPEDField(r.ECF_FAB_004, false, 255);
                    sb.writeSPEDField(r.ECF_CX_005, false, 255);
                    file.WriteLine(sb);
                    writeRegistroC405(file, r.C405);
                    writeRegistroC489(file, r.C489);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C405, then its C481 and C485 children, nested inside the current C400.
        /// </summary>
        private static void writeRegistroC405(StreamWriter file, System.Collections.Generic.List<RegistroC405> lr)
        {
            try
            {
                foreach (RegistroC405 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.DT_DOC_002);
                    sb.writeSPEDField(r.CRO_003, false, 255);
                    sb.writeSPEDField(r.CRZ_004, false, 255);
                    sb.writeSPEDField(r.NUM_COO_FIN_005, false, 255);
                    sb.writeSPEDField(r.GT_FIN_006, 2);
                    sb.writeSPEDField(r.VL_BRT_007, 2);
                    file.WriteLine(sb);
                    writeRegistroC481(file, r.C481);
                    writeRegistroC485(file, r.C485);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C481 with codes as text and amounts with 2.
        /// </summary>
        private static void writeRegistroC481(StreamWriter file, System.Collections.Generic.List<RegistroC481> lr)
        {
            try
            {
                foreach (RegistroC481 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.CST_PIS_002, false, 255);
                    sb.writeSPEDField(r.VL_ITEM_003, 2);
                    sb.writeSPEDField(r.VL_BC_PIS_004, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_005, 2);
                    sb.writeSPEDField(r.QUANT_BC_PIS_006, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_QUANT_007, 2);
                    sb.writeSPEDField(r.VL_PIS_008, 2);
                    sb.writeSPEDField(r.COD_ITEM_009, false, 255);
                    sb.writeSPEDField(r.COD_CTA_010, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C485, the COFINS counterpart of C481.
        /// </summary>
        private static void writeRegistroC485(StreamWriter file, System.Collections.Generic.List<RegistroC485> lr)
        {
            try
            {
                foreach (RegistroC485 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.CST_COFINS_002, false, 255);
                    sb.writeSPEDField(r.VL_ITEM_003, 2);
                    sb.writeSPEDField(r.VL_BC_COFINS_004, 2);
                    sb.writeSPEDField(r.ALIQ_COFINS_005, 2);
                    sb.writeSPEDField(r.QUANT_BC_COFINS_006, 2);
                    sb.writeSPEDField(r.ALIQ_COFINS_QUANT_007, 2);
                    sb.writeSPEDField(r.VL_COFINS_008, 2);
                    sb.writeSPEDField(r.COD_ITEM_009, false, 255);
                    sb.writeSPEDField(r.COD_CTA_010, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C489. IND_PROC_003 is a decimal and is written with 2 like the amounts.
        /// </summary>
        private static void writeRegistroC489(StreamWriter file, System.Collections.Generic.List<RegistroC489> lr)
        {
            try
            {
                foreach (RegistroC489 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.NUM_PROC_002, false, 255);
                    sb.writeSPEDField(r.IND_PROC_003, 2);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C490, then its C491, C495 and C499 children.
        /// </summary>
        private static void writeRegistroC490(StreamWriter file, System.Collections.Generic.List<RegistroC490> lr)
        {
            try
            {
                foreach (RegistroC490 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.DT_DOC_INI_002);
                    sb.writeSPEDField(r.DT_DOC_FIN_003);
                    sb.writeSPEDField(r.COD_MOD_004, false, 255);
                    file.WriteLine(sb);
                    writeRegistroC491(file, r.C491);
                    writeRegistroC495(file, r.C495);
                    writeRegistroC499(file, r.C499);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C491 with codes as text and amounts with 2.
        /// </summary>
        private static void writeRegistroC491(StreamWriter file, System.Collections.Generic.List<RegistroC491> lr)
        {
            try
            {
                foreach (RegistroC491 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.COD_ITEM_002, false, 255);
                    sb.writeSPEDField(r.CST_PIS_003, false, 255);
                    sb.writeSPEDField(r.CFOP_004, false, 255);
                    sb.writeSPEDField(r.VL_ITEM_005, 2);
                    sb.writeSPEDField(r.VL_BC_PIS_006, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_007, 2);
                    sb.writeSPEDField(r.QUANT_BC_PIS_008, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_QUANT_009, 2);
                    sb.writeSPEDField(r.VL_PIS_010, 2);
                    sb.writeSPEDField(r.COD_CTA_011, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C495, the COFINS counterpart of C491.
        /// </summary>
        private static void writeRegistroC495(StreamWriter file, System.Collections.Generic.List<RegistroC495> lr)
        {
            try
            {
                foreach (RegistroC495 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.COD_ITEM_002, false, 255);
                    sb.writeSPEDField(r.CST_COFINS_003, false, 255);
                    sb.writeSPEDField(r.CFOP_004, false, 255);
                    sb.writeSPEDField(r.VL_ITEM_005, 2);
                    sb.writeSPEDField(r.VL_BC_COFINS_006, 2);
                    sb.writeSPEDField(r.ALIQ_COFINS_007, 2);
                    sb.writeSPEDField(r.QUANT_BC_COFINS_008, 2);
                    sb.writeSPEDField(r.ALIQ_COFINS_QUANT_009, 2);
                    sb.writeSPEDField(r.VL_COFINS_010, 2);
                    sb.writeSPEDField(r.COD_CTA_011, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C499 with process number using 0 and the model field using 2.
        /// </summary>
        private static void writeRegistroC499(StreamWriter file, System.Collections.Generic.List<RegistroC499> lr)
        {
            try
            {
                foreach (RegistroC499 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.NUM_PROC_002, 0);
                    sb.writeSPEDField(r.COD_MOD_003, 2);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C500, then its C501, C505 and C509 children. The line has 14 fields, or 15
        /// from layout version 6 on.
        /// </summary>
        private static void writeRegistroC500(StreamWriter file, System.Collections.Generic.List<RegistroC500> lr, int versao)
        {
            try
            {
                foreach (RegistroC500 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.COD_PART_002, false, 255);
                    sb.writeSPEDField(r.COD_MOD_003, false, 255);
                    sb.writeSPEDField(r.COD_SIT_004, false, 255);
                    sb.writeSPEDField(r.SER_005, false, 255);
                    sb.writeSPEDField(r.SUB_006, false, 255);
                    sb.writeSPEDField(r.NUM_DOC_007, false, 255);
                    sb.writeSPEDField(r.DT_DOC_008);
                    sb.writeSPEDField(r.DT_ENT_009);
                    sb.writeSPEDField(r.VL_DOC_010, 2);
                    sb.writeSPEDField(r.VL_ICMS_011, 2);
                    sb.writeSPEDField(r.COD__INF_012, false, 255);
                    sb.writeSPEDField(r.VL_PIS_013, 2);
                    sb.writeSPEDField(r.VL_COFINS_014, 2);
                    // The CHV_DOCe_015 field is added only when versao is at least VERSAO_6. With
                    // an earlier version the line ends at VL_COFINS_014.
                    if (versao >= (int)Registro0000.CODIGO_VERSAO.VERSAO_6)
                        sb.writeSPEDField(r.CHV_DOCe_015, false, 255);
                    file.WriteLine(sb);
                    writeRegistroC501(file, r.C501);
                    writeRegistroC505(file, r.C505);
                    writeRegistroC509(file, r.C509);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C501 with codes as text and amounts with 2.
        /// </summary>
        private static void writeRegistroC501(StreamWriter file, System.Collections.Generic.List<RegistroC501> lr)
        {
            try
            {
                foreach (RegistroC501 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.CST_PIS_002, false, 255);
                    sb.writeSPEDField(r.VL_ITEM_003, 2);
                    sb.writeSPEDField(r.NAT_BC_CRED_004, false, 255);
                    sb.writeSPEDField(r.VL_BC_PIS_005, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_006, 2);
                    sb.writeSPEDField(r.VL_PIS_007, 2);
                    sb.writeSPEDField(r.COD_CTA_008, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C505, the COFINS counterpart of C501.
        /// </summary>
        private static void writeRegistroC505(StreamWriter file, System.Collections.Generic.List<RegistroC505> lr)
        {
            try
            {
                foreach (RegistroC505 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.CST_COFINS_002, false, 255);
                    sb.writeSPEDField(r.VL_ITEM_003, 2);
                    sb.writeSPEDField(r.NAT_BC_CRED_004, false, 255);
                    sb.writeSPEDField(r.VL_BC_COFINS_005, 2);
                    sb.writeSPEDField(r.ALIQ_COFINS_006, 2);
                    sb.writeSPEDField(r.VL_COFINS_007, 2);
                    sb.writeSPEDField(r.COD_CTA_008, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C509. The decimal indicator is written with 2.
        /// </summary>
        private static void writeRegistroC509(StreamWriter file, System.Collections.Generic.List<RegistroC509> lr)
        {
            try
            {
                foreach (RegistroC509 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.NUM_PROC_002, false, 255);
                    sb.writeSPEDField(r.IND_PROC_003, 2);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C600 with its 22 fields, then its C601, C605 and C609 children.
        /// </summary>
        private static void writeRegistroC600(StreamWriter file, System.Collections.Generic.List<RegistroC600> lr)
        {
            try
            {
                foreach (RegistroC600 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.COD_MOD_002, false, 255);
                    sb.writeSPEDField(r.COD_MUN_003, false, 255);
                    sb.writeSPEDField(r.SER_004, false, 255);
                    sb.writeSPEDField(r.SUB_005, false, 255);
                    sb.writeSPEDField(r.COD_CONS_006, 2);
                    sb.writeSPEDField(r.QTD_CONS_007, 2);
                    sb.writeSPEDField(r.QTD_CANC_008, 2);
                    sb.writeSPEDField(r.DT_DOC_009);
                    sb.writeSPEDField(r.VL_DOC_010, 2);
                    sb.writeSPEDField(r.VL_DESC_011, 2);
                    sb.writeSPEDField(r.CONS_012, 2);
                    sb.writeSPEDField(r.VL_FORN_013, 2);
                    sb.writeSPEDField(r.VL_SERV_NT_014, 2);
                    sb.writeSPEDField(r.VL_TERC_015, 2);
                    sb.writeSPEDField(r.VL_DA_016, 2);
                    sb.writeSPEDField(r.VL_BC_ICMS_017, 2);
                    sb.writeSPEDField(r.VL_ICMS_018, 2);
                    sb.writeSPEDField(r.VL_BC_ICMS_ST_019, 2);
                    sb.writeSPEDField(r.VL_ICMS_ST_020, 2);
                    sb.writeSPEDField(r.VL_PIS_021, 2);
                    sb.writeSPEDField(r.VL_COFINS_022, 2);
                    file.WriteLine(sb);
                    writeRegistroC601(file, r.C601);
                    writeRegistroC605(file, r.C605);
                    writeRegistroC609(file, r.C609);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C601 with codes as text and amounts with 2.
        /// </summary>
        private static void writeRegistroC601(StreamWriter file, System.Collections.Generic.List<RegistroC601> lr)
        {
            try
            {
                foreach (RegistroC601 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.CST_PIS_002, false, 255);
                    sb.writeSPEDField(r.VL_ITEM_003, 2);
                    sb.writeSPEDField(r.VL_BC_PIS_004, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_005, 2);
                    sb.writeSPEDField(r.VL_PIS_006, 2);
                    sb.writeSPEDField(r.COD_CTA_007, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C605, the COFINS counterpart of C601.
        /// </summary>
        private static void writeRegistroC605(StreamWriter file, System.Collections.Generic.List<RegistroC605> lr)
        {
            try
            {
                foreach (RegistroC605 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.CST_COFINS_002, false, 255);
                    sb.writeSPEDField(r.VL_ITEM_003, 2);
                    sb.writeSPEDField(r.VL_BC_COFINS_004, 2);
                    sb.writeSPEDField(r.ALIQ_COFINS_005, 2);
                    sb.writeSPEDField(r.VL_COFINS_006, 2);
                    sb.writeSPEDField(r.COD_CTA_007, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C609 with process number and indicator as text.
        /// </summary>
        private static void writeRegistroC609(StreamWriter file, System.Collections.Generic.List<RegistroC609> lr)
        {
            try
            {
                foreach (RegistroC609 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.NUM_PROC_002, false, 255);
                    sb.writeSPEDField(r.IND_PROC_003, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C800 and then its C810, C820 and C830 children. Normally called with the
        /// list already emptied by loadRegistroC860.
        /// </summary>
        private static void writeRegistroC800(StreamWriter file, System.Collections.Generic.List<RegistroC800> lr)
        {
            try
            {
                foreach (RegistroC800 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    // The register field is the only one in this file written with 4 instead of
                    // 255 as its last argument.
                    sb.writeSPEDField(r.REG_001, true, 4);
                    sb.writeSPEDField(r.COD_MOD_002, 2);
                    sb.writeSPEDField(r.COD_SIT_003, 2);
                    sb.writeSPEDField(r.NUM_CFE_004, 0);
                    sb.writeSPEDField(r.DT_DOC_005);
                    sb.writeSPEDField(r.VL_CFE_006, 2);
                    sb.writeSPEDField(r.VL_PIS_007, 2);
                    sb.writeSPEDField(r.VL_COFINS_008, 2);
                    sb.writeSPEDField(r.CNPJ_CPF_009, false, 255);
                    sb.writeSPEDField(r.NR_SAT_010, 0);
                    sb.writeSPEDField(r.CHV_CFE_011, false, 255);
                    sb.writeSPEDField(r.VL_DESC_012, 2);
                    sb.writeSPEDField(r.VL_MERC_013, 2);
                    sb.writeSPEDField(r.VL_OUT_DA_014, 2);
                    sb.writeSPEDField(r.VL_ICMS_015, 2);
                    sb.writeSPEDField(r.VL_PIS_ST_016, 2);
                    sb.writeSPEDField(r.VL_COFINS_ST_017, 2);
                    file.WriteLine(sb);
                    writeRegistroC810(file, r.C810);
                    writeRegistroC820(file, r.C820);
                    writeRegistroC830(file, r.C830);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C810. CFOP_002 is numeric, holding the value already shifted by 4000 for
        /// codes below 5000.
        /// </summary>
        private static void writeRegistroC810(StreamWriter file, System.Collections.Generic.List<RegistroC810> lr)
        {
            try
            {
                foreach (RegistroC810 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.CFOP_002, 0);
                    sb.writeSPEDField(r.VL_ITEM_003, 2);
                    sb.writeSPEDField(r.COD_ITEM_004, false, 255);
                    sb.writeSPEDField(r.CST_PIS_005, false, 255);
                    sb.writeSPEDField(r.VL_BC_PIS_006, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_007, 2);
                    sb.writeSPEDField(r.VL_PIS_008, 2);
                    sb.writeSPEDField(r.CST_COFINS_009, false, 255);
                    sb.writeSPEDField(r.VL_BC_COFINS_010, 2);
                    sb.writeSPEDField(r.ALIQ_COFINS_011, 2);
                    sb.writeSPEDField(r.VL_COFINS_012, 2);
                    sb.writeSPEDField(r.COD_CTA_013, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C820. QUANT_BC_COFINS_010 is a string and uses the text overload, while the
        /// PIS quantity uses the numeric one.
        /// </summary>
        private static void writeRegistroC820(StreamWriter file, System.Collections.Generic.List<RegistroC820> lr)
        {
            try
            {
                foreach (RegistroC820 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.CFOP_002, false, 255);
                    sb.writeSPEDField(r.VL_ITEM_003, 2);
                    sb.writeSPEDField(r.COD_ITEM_004, false, 255);
                    sb.writeSPEDField(r.CST_PIS_005, false, 255);
                    sb.writeSPEDField(r.QUANT_BC_PIS_006, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_QUANT_007, 2);
                    sb.writeSPEDField(r.VL_PIS_008, 2);
                    sb.writeSPEDField(r.CST_COFINS_009, false, 255);
                    sb.writeSPEDField(r.QUANT_BC_COFINS_010, false, 255);
                    sb.writeSPEDField(r.ALIQ_COFINS_QUANT_011, 2);
                    sb.writeSPEDField(r.VL_COFINS_012, 2);
                    sb.writeSPEDField(r.COD_CTA_013, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C830 using the NMU_PROC_002 field name as declared on the record.
        /// </summary>
        private static void writeRegistroC830(StreamWriter file, System.Collections.Generic.List<RegistroC830> lr)
        {
            try
            {
                foreach (RegistroC830 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.NMU_PROC_002, false, 255);
                    sb.writeSPEDField(r.IND_PROC_003, 2);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C860 with model, SAT serial, date and first and last coupon numbers, then
        /// its C870, C880 and C890 children.
        /// </summary>
        private static void writeRegistroC860(StreamWriter file, System.Collections.Generic.List<RegistroC860> lr)
        {
            try
            {
                foreach (RegistroC860 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.COD_MOD_002, 0);
                    sb.writeSPEDField(r.NR_SAT_003, 0);
                    sb.writeSPEDField(r.DT_DOC_004);
                    sb.writeSPEDField(r.DOC_INI_005, 0);
                    sb.writeSPEDField(r.DOC_FIM_006, 0);
                    file.WriteLine(sb);
                    writeRegistroC870(file, r.C870);
                    writeRegistroC880(file, r.C880);
                    writeRegistroC890(file, r.C890);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C870. CFOP_003 is numeric here, while C880 writes its CFOP as text.
        /// </summary>
        private static void writeRegistroC870(StreamWriter file, System.Collections.Generic.List<RegistroC870> lr)
        {
            try
            {
                foreach (RegistroC870 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.COD_ITEM_002, false, 255);
                    sb.writeSPEDField(r.CFOP_003, 0);
                    sb.writeSPEDField(r.VL_ITEM_004, 2);
                    sb.writeSPEDField(r.VL_DESC_005, 2);
                    sb.writeSPEDField(r.CST_PIS_006, false, 255);
                    sb.writeSPEDField(r.VL_BC_PIS_007, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_008, 2);
                    sb.writeSPEDField(r.VL_PIS_009, 2);
                    sb.writeSPEDField(r.CST_COFINS_010, false, 255);
                    sb.writeSPEDField(r.VL_BC_COFINS_011, 2);
                    sb.writeSPEDField(r.ALIQ_COFINS_012, 2);
                    sb.writeSPEDField(r.VL_COFINS_013, 2);
                    sb.writeSPEDField(r.COD_CTA_014, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C880 with codes as text and amounts with 2.
        /// </summary>
        private static void writeRegistroC880(StreamWriter file, System.Collections.Generic.List<RegistroC880> lr)
        {
            try
            {
                foreach (RegistroC880 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.COD_ITEM_002, false, 255);
                    sb.writeSPEDField(r.CFOP_003, false, 255);
                    sb.writeSPEDField(r.VL_ITEM_004, 2);
                    sb.writeSPEDField(r.VL_DESC_005, 2);
                    sb.writeSPEDField(r.CST_PIS_006, false, 255);
                    sb.writeSPEDField(r.QUANT_BC_PIS_007, 2);
                    sb.writeSPEDField(r.ALIQ_PIS_QUANT_008, 2);
                    sb.writeSPEDField(r.VL_PIS_009, 2);
                    sb.writeSPEDField(r.CST_COFINS_010, false, 255);
                    sb.writeSPEDField(r.QUANT_BC_COFINS_011, 2);
                    sb.writeSPEDField(r.ALIQ_COFINS_QUANT_012, 2);
                    sb.writeSPEDField(r.VL_COFINS_013, 2);
                    sb.writeSPEDField(r.COD_CTA_014, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C890 with process number and indicator as text.
        /// </summary>
        private static void writeRegistroC890(StreamWriter file, System.Collections.Generic.List<RegistroC890> lr)
        {
            try
            {
                foreach (RegistroC890 r in lr)
                {
                    if (string.IsNullOrEmpty(r.REG_001))
                        continue;
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(r.REG_001, true, 255);
                    sb.writeSPEDField(r.NUM_PROC_002, false, 255);
                    sb.writeSPEDField(r.IND_PROC_003, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// REGISTRO ENCERRAMENTO DO BLOCO C
        /// </summary>
        private static void writeRegistroC990(StreamWriter file, RegistroC990 reg)
        {
            try
            {
                // Skipped when the C990 has no register code, which also covers a block whose
                // loadRegistroC990 failed before assigning one.
                if (string.IsNullOrEmpty(reg.REG_001))
                    return;
                StringBuilder sb = new StringBuilder();
                sb.writeSPEDField(reg.REG_001, true, 255);
                // The count is written as a plain integer.
                sb.writeSPEDField(reg.QTD_LIN_C_002, 0);
                file.WriteLine(sb);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }
        }
    }
}
