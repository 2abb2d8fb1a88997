/*
 * Builds Block K of an EFD ICMS/IPI SPED file from stock products, production and disassembly
 * orders, and sales/purchase movements, then writes it out record by record. loadBlocoK fills a
 * BlocoK tree: K100 for the period holds K200 stock lines, K230 orders with their K235 inputs, and
 * K290 disassemblies with K291/K292 items. K010, K001 and K990 are then derived from that tree.
 * writeBlocoK walks the same tree in parent-then-children order, formatting each field through
 * writeSPEDField. Loading must finish before writing, because K001 and K990 depend on K100 already
 * being in place.
 */
using DAL;
using Entity;
using Entity.Enumerators;
using Entity.Sped.EFD_ICMS_IPI;
using Entity.Sped.EFD_ICMS_IPI.BlocoKEntitys;
using Entity.Sped.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Util;
using Util.Extensions;
using Entity.Enumerators.SpedEnumerators.BlocoKEnumerators;
using EstoqueEnumerators = Entity.Enumerators.EstoqueEnumerators;

namespace BLL.Sped.EFD_ICMS_IPI
{
    /// <summary>
    /// Holds no fields and every member is static; the BlocoK being built or written is passed in,
    /// so separate SPED files share no state here.
    /// </summary>
    public class BlocoKBLL
    {
        #region BlocoK

        /// <summary>
        /// Entry point for the load side. periodo bounds the K100 record, and its end date decides
        /// whether orders count as closed. listMovimentos feeds the K230 entries taken from
        /// movements, and listProdutos feeds K200. With gerarBlocoK false, only K001 and K990 are
        /// built, on top of whatever K100 a fresh BlocoK already carries.
        /// </summary>
        public static void loadBlocoK(SpedEFD sped, Util.Collections.DateRangeVr periodo, List<MovimentoSpedViewModel> listMovimentos, List<ProdutoSpedViewModel> listProdutos, bool gerarBlocoK)
        {
            try
            {
                BlocoK blocoK = new BlocoK();
                // Bloco 0 must already be loaded into sped, because the layout version is read
                // from its 0000 record here, before anything else is built.
                int codVersao = sped.Bloco0.b0000.COD_VER_002;
                if (gerarBlocoK)
                {
                    // K100 and all its children are built first, because K010 and K001 test how
                    // many records K100 ended up with.
                    loadRegistroK100(blocoK, periodo, listMovimentos, listProdutos);

                    // K010 is added only from layout version v017 on, and only when K100 produced
                    // at least one record. An older version, or a period with no stock or orders,
                    // leaves K010 unset.
                    if (codVersao >= (int)Entity.Sped.EFD_ICMS_IPI.Registro0000.CodigoVersao.v017 && blocoK.K100.quantRegistros().isNotZero())
                        loadRegistroK010(blocoK);
                }
                // Must run after K100 is built, since the movement indicator is chosen from K100's
                // record count.
                loadRegistroK001(blocoK);

                // K990 comes last because it stores a count of the block's records, which has to
                // include K001, K010 and the whole K100 tree.
                loadRegistroK990(blocoK);

                // The block is attached to sped only if every step above completed. An exception
                // before this point leaves sped.BlocoK as it was.
                sped.BlocoK = blocoK;
            }
            catch (Exception erro)
            {
                // The error is passed along with a new, empty BlocoK rather than the partly built
                // one.
                SpedBLL.customException(new BlocoK(), erro);
            }
        }

        private static void loadRegistroK001(BlocoK blocoK)
        {
            try
            {
                // The indicator reads BlocoComDados when K100 holds any records and BlocoSemDados
                // otherwise. For example, a period with no positive stock, no productions and no
                // disassemblies is marked as having no data.
                blocoK.K001 = new RegistroK001()
                {
                    REG_001 = "K001",
                    IND_MOV_002 = blocoK.K100.quantRegistros().isNotZero() ? ((int)IndicadorMovimento.BlocoComDados) : ((int)IndicadorMovimento.BlocoSemDados)
                };
            }
            catch (Exception erro)
            {
                SpedBLL.customException(blocoK.K001, erro);
            }
        }

        private static void loadRegistroK010(BlocoK blocoK)
        {
            try
            {
                // The layout type is always set to BlocoK.TipoLayout.v015, whatever the file's
                // version code is; only whether K010 exists depends on the version.
                blocoK.K010 = new RegistroK010()
                {
                    REG_001 = "K010",
                    IND_TP_LEIAUTE_002 = (int)BlocoK.TipoLayout.v015
                };
            }
            catch (Exception erro)
            {
                SpedBLL.customException(blocoK.K010, erro);
            }
        }

        private static void loadRegistroK100(BlocoK blocoK, Util.Collections.DateRangeVr periodo, List<MovimentoSpedViewModel> listMovimentos, List<ProdutoSpedViewModel> listProdutos)
        {
            try
            {
                // The period's start and end become K100's dates. K200 reuses DT_FIN_003 as its
                // stock date, so this must be set before the children are built.
                RegistroK100 k100 = new RegistroK100()
                {
                    REG_001 = "K100",
                    DT_INI_002 = periodo.StartDate,
                    DT_FIN_003 = periodo.EndDate,
                };

                // Children are appended in this order: stock, then production orders, then
                // disassemblies. The writer emits each list in its own fixed order regardless.
                loadRegistroK200(k100, listProdutos);
                loadRegistroK230(k100, periodo, listMovimentos);
                loadRegistroK290(k100, periodo);

                // K100 is attached only after all its children are filled; an exception thrown
                // inside the try before this point leaves blocoK.K100 unassigned.
                blocoK.K100 = k100;
            }
            catch (Exception erro)
            {
                SpedBLL.customException(blocoK.K100, erro);
            }
        }

        private static void loadRegistroK200(RegistroK100 K100, List<ProdutoSpedViewModel> listProdutos)
        {
            try
            {
                // Only products whose TipoMercadoria is one of these eight types take part in the
                // K200 stock listing; any other type is skipped even if it holds stock.
                var tiposK200 = new List<int>(){
                    (int)EstoqueEnumerators.ProdutoEnumerators.TipoMercadoriaProduto.MercadoriaParaRevenda,
                    (int)EstoqueEnumerators.ProdutoEnumerators.TipoMercadoriaProduto.MateriaPrima,
                    (int)EstoqueEnumerators.ProdutoEnumerators.TipoMercadoriaProduto.Embalagem,
                    (int)EstoqueEnumerators.ProdutoEnumerators.TipoMercadoriaProduto.ProdutoEmProcesso,
                    (int)EstoqueEnumerators.ProdutoEnumerators.TipoMercadoriaProduto.ProdutoAcabado,
                    (int)EstoqueEnumerators.ProdutoEnumerators.TipoMercadoriaProduto.Subproduto,
                    (int)EstoqueEnumerators.ProdutoEnumerators.TipoMercadoriaProduto.ProdutoIntermediario,
                    (int)EstoqueEnumerators.ProdutoEnumerators.TipoMercadoriaProduto.OutrosInsumos
                };
                // A product qualifies only with an allowed type and EstoqueAtualBlocoK greater
                // than zero, and duplicates are collapsed by Ide. For example, two entries sharing
                // one Ide with stock 5 give a single K200, while a product with stock 0 or −2
                // gives none.
                var produtosEstoque = listProdutos.Where(i => tiposK200.Contains(i.TipoMercadoria) && i.EstoqueAtualBlocoK.isGreaterThanZero()).distinctBy(i => i.Ide);

                foreach (var produto in produtosEstoque)
                {
                    // Every stock line is dated at the period end, reports the product's current
                    // Block K stock, and is marked as the informant's own property, so the
                    // participant code is left empty.
                    RegistroK200 k200 = new RegistroK200()
                    {
                        REG_001 = "K200",
                        DT_EST_002 = K100.DT_FIN_003,
                        COD_ITEM_003 = produto.getCodigo,
                        QTD_004 = produto.EstoqueAtualBlocoK,
                        IND_EST_005 = (int)IndicadorTipoEstoque.PropriedadeInformante,
                        COD_PART_006 = string.Empty
                    };

                    // One K200 is appended per distinct qualifying product, in the order the
                    // filtered list produces them.
                    K100.K200.Add(k200);
                }

            }
            catch (Exception erro)
            {
                SpedBLL.customException(K100.K200, erro);
            }
        }

        private static void loadRegistroK210(RegistroK100 K100, Movimento movimento)
        {
            try
            {
                // Builds a K210 whose start and end dates both come from the movement's Data, with
                // empty document and item codes and a zero quantity, then passes it to
                // loadRegistroK215.
                RegistroK210 k210 = new RegistroK210()
                {
                    REG_001 = "K210",
                    DT_INI_OS_002 = movimento.Data,
                    DT_FIN_OS_003 = movimento.Data,
                    COD_DOC_OS_004 = string.Empty,
                    COD_ITEM_ORI_005 = string.Empty,
                    QTD_ORI_006 = 0M
                };
                // The K210 built above is handed over so K215 entries can be attached beneath it.
                loadRegistroK215(k210);
            }
            catch (Exception erro)
            {
                // Failures are reported against K100.K210, the list this record type belongs to.
                SpedBLL.customException(K100.K210, erro);
            }
        }

        private static void loadRegistroK215(RegistroK210 K210)
        {
            try
            {
                // Builds a K215 with an empty destination item code and a zero quantity.
                RegistroK215 k215 = new RegistroK215()
                {
                    REG_001 = "K215",
                    COD_ITEM_DES_002 = string.Empty,
                    QTD_DES_003 = 0M,
                };
            }
            catch (Exception erro)
            {
                SpedBLL.customException(K210.K215, erro);
            }
        }

        private static void loadRegistroK220(RegistroK100 K100, Movimento movimento)
        {
            try
            {
                // Builds a K220 dated with the movement's Data, with empty origin and destination
                // item codes and zero quantities.
                RegistroK220 k220 = new RegistroK220()
                {
                    REG_001 = "K220",
                    DT_MOV_002 = movimento.Data,
                    COD_ITEM_ORI_003 = string.Empty,
                    COD_ITEM_DEST_004 = string.Empty,
                    QTD_ORI_005 = 0M,
                    QTD_DEST_006 = 0M
                };
            }
            catch (Exception erro)
            {
                SpedBLL.customException(K100.K220, erro);
            }
        }

        private static void loadRegistroK230(RegistroK100 K100, Util.Collections.DateRangeVr periodo, List<MovimentoSpedViewModel> listMovimentos)
        {
            try
            {
                // Fetches the production orders of type PRODUCAO in the period, with their inputs
                // loaded. Disassemblies are fetched separately in loadRegistroK290 under type
                // DESMONTAGEM.
                var producoes = ProducaoBLL.listAllByDataProducaoWithInsumosForSped(periodo, (int)Entity.Producao.TIPO.PRODUCAO);
                foreach (var producao in producoes)
                {
                    // The order's document code is "P" followed by its sequence, e.g. sequence 42
                    // gives "P42". DT_FIN_OP_003 starts as null and is filled in only below.
                    RegistroK230 k230 = new RegistroK230()
                    {
                        REG_001 = "K230",
                        DT_INI_OP_002 = producao.DataProducao,
                        DT_FIN_OP_003 = null,
                        COD_DOC_OP_004 = "P" + producao.Sequencia,
                        COD_ITEM_005 = producao.Produto.getCodigo,
                        QTD_ENC_006 = producao.QtdeProduzida
                    };

                    // An order counts as finished only if it is effectivated on or before the
                    // period end. For example, with a period ending Jan 31, an order effectivated
                    // Feb 3 keeps a null end date and is reported as still open, while one
                    // effectivated Jan 30 is closed.
                    if (producao.Efetivado && producao.EfetivadoData <= periodo.EndDate)
                        k230.DT_FIN_OP_003 = producao.EfetivadoData;
                    k230.QTD_ENC_006 = producao.QtdeProduzida;

                    //Registro k235 producao insumos
                    loadRegistroK235(k230, producao, null, null);


                    // The K230 is appended after its K235 input lines from the production's
                    // InsumoOnly list have been attached.
                    K100.K230.Add(k230);
                }

                //Registro K230 Movimento - Movimento Entradas e Saídas com Composicao
                foreach (var movimento in listMovimentos)
                {
                    //Apenas produtos de entrada e saida
                    foreach (var movimentoProduto in movimento.ProdutosOnlyEntradaSaida.Where(i => i.Produto.Fabricado && !i.Composicao.BaixarEstoque))
                    {
                        RegistroK230 k230Movimento = new RegistroK230()
                        {
                            REG_001 = "K230",
                            DT_INI_OP_002 = movimento.getEfetivadoDataOrMovimentoData(),
                            DT_FIN_OP_003 = movimento.getEfetivadoDataOrMovimentoData(),
                            COD_DOC_OP_004 = "M" + movimento.Sequencia + "." + movimentoProduto.Linha,
                            COD_ITEM_005 = movimentoProduto.Produto.getCodigo,
                            QTD_ENC_006 = movimentoProduto.Qtde
                        };

                        //Registro k235 movimento insumos
                        loadRegistroK235(k230Movimento, null, movimento.Produtos.Where(i => i.Relacionado__Ide.Equals(movimentoProduto.Ide)).ToList(), movimento,
                            movimentoProduto.Composicao.TipoBaixaComposicao == ProdutoComposicao.TIPO_BAIXA.MULTIPLICA_QUANTIDADE.toInt() ? movimentoProduto.Qtde : 1);

                        // Each qualifying product line yields its own K230, so a movement with
                        // three fabricated lines adds three K230 entries after any
                        // production-based ones.
                        K100.K230.Add(k230Movimento);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(K100.K230, erro);
            }
        }

        /// <summary>
        /// Either producao or listProdutosInsumo is given, and each fills K235 from its own source.
        /// If listProdutosInsumo is given, movement must not be null, because its date is read for
        /// every input. An input line holds its quantity per unit of the product: fator is the
        /// product's quantity when its composition multiplies, else 1.
        /// </summary>
        private static void loadRegistroK235(RegistroK230 K230, ProducaoSpedViewModel producao = null, List<MovimentoProdutoSpedViewModel> listProdutosInsumo = null, MovimentoSpedViewModel movimento = null, decimal fator = 1)
        {
            try
            {
                //Registro K235 producao
                if (producao != null)
                {
                    // Production inputs are copied as stored, without the fator multiplier, which
                    // applies only to the movement branch.
                    foreach (var produto in producao.InsumoOnly)
                    {
                        // The output date is the effectivation date once the order is
                        // effectivated, and the production date before that. The item code comes
                        // from the input's ProducaoProduto__Codigo.
                        RegistroK235 k235 = new RegistroK235()
                        {
                            REG_001 = "K235",
                            DT_SAIDA_002 = (producao.Efetivado ? producao.EfetivadoData : producao.DataProducao),
                            COD_ITEM_003 = produto.ProducaoProduto__Codigo,
                            QTD_004 = produto.Qtde,
                            COD_INS_SUBST_005 = string.Empty
                        };
                        K230.K235.Add(k235);
                    }
                }

                //Registro k235 movimento insumos
                if (listProdutosInsumo != null)
                {
                    // Cancelled input lines are dropped before any K235 is built. Both branches
                    // can run in one call if both producao and listProdutosInsumo are passed.
                    foreach (var produto in (listProdutosInsumo.Where(i => i.isNotCancelado())))
                    {
                        // The date comes from the input line's own stock effectivation when it has
                        // one, falling back to the movement's SPED date. The quantity is scaled by
                        // fator, e.g. 0.25 per unit with fator 8 gives 2.
                        RegistroK235 k235 = new RegistroK235()
                        {
                            REG_001 = "K235",
                            DT_SAIDA_002 = (produto.getEfetivadoEstoqueDataOrMovimentoData(movimento.getDataForSintegraOrSped)),
                            COD_ITEM_003 = produto.Produto.getCodigo,
                            QTD_004 = produto.Qtde * fator,
                            COD_INS_SUBST_005 = string.Empty
                        };

                        K230.K235.Add(k235);
                    }
                }
            }
            catch (Exception erro)
            {
                // Failures are reported against the K235 list of the K230 being filled, which may
                // already hold some of the entries added before the error.
                SpedBLL.customException(K230.K235, erro);
            }
        }

        private static void loadRegistroK250(RegistroK100 K100, Movimento movimento)
        {
            try
            {
                // Builds a K250 stamped with the current clock time rather than a date from the
                // movement, with an empty item code and a zero quantity, then passes it to
                // loadRegistroK255.
                RegistroK250 k250 = new RegistroK250()
                {
                    REG_001 = "K250",
                    DT_PROD_002 = DateTime.Now,
                    COD_ITEM_003 = string.Empty,
                    QTD_004 = 0.00M
                };

                loadRegistroK255(k250);
            }
            catch (Exception erro)
            {
                SpedBLL.customException(K100.K250, erro);
            }
        }

        private static void loadRegistroK255(RegistroK250 K250)
        {
            try
            {
                // Builds a K255 stamped with the current clock time, with empty item and
                // substitute codes and a zero quantity.
                RegistroK255 k255 = new RegistroK255()
                {
                    REG_001 = "K255",
                    DT_CONS_002 = DateTime.Now,
                    COD_ITEM_003 = string.Empty,
                    QTD_004 = 0.00M,
                    COD_INS_SUBST_005 = string.Empty
                };
            }
            catch (Exception erro)
            {
                SpedBLL.customException(K250.K255, erro);
            }
        }

        private static void loadRegistroK260(RegistroK100 K100, Movimento movimento)
        {
            try
            {
                // Builds a K260 with empty order and item codes, both dates set to the current
                // clock time and zero quantities, then passes it to loadRegistroK265.
                RegistroK260 k260 = new RegistroK260()
                {
                    REG_001 = "K260",
                    COD_OP_OS_002 = string.Empty,
                    COD_ITEM_003 = string.Empty,
                    DT_SAIDA_004 = DateTime.Now,
                    QTD_SAIDA_005 = 0.00M,
                    DT_RET_006 = DateTime.Now,
                    QTD_RET_007 = 0.00M
                };

                loadRegistroK265(k260);
            }
            catch (Exception erro)
            {
                SpedBLL.customException(K100.K260, erro);
            }
        }

        private static void loadRegistroK265(RegistroK260 K260)
        {
            try
            {
                // Builds a K265 with an empty item code and zero consumed and returned quantities.
                RegistroK265 k265 = new RegistroK265()
                {
                    REG_001 = "K265",
                    COD_ITEM_002 = string.Empty,
                    QTD_CONS_003 = 0.00M,
                    QTD_RET_004 = 0.00M
                };
            }
            catch (Exception erro)
            {
                SpedBLL.customException(K260.K265, erro);
            }
        }

        private static void loadRegistroK270(RegistroK100 K100, Movimento movimento)
        {
            try
            {
                // Builds a K270 with start and end dates set to the current clock time, empty
                // codes, zero corrections and origin 0, then passes it to loadRegistroK275.
                RegistroK270 k270 = new RegistroK270()
                {
                    REG_001 = "K270",
                    DT_INI_AP_002 = DateTime.Now,
                    DT_FIN_AP_003 = DateTime.Now,
                    COD_OP_OS_004 = string.Empty,
                    COD_ITEM_005 = string.Empty,
                    QTD_COR_POS_006 = 0.00M,
                    QTD_COR_NEG_007 = 0.00M,
                    ORIGEM_008 = 0
                };

                loadRegistroK275(k270);
            }
            catch (Exception erro)
            {
                SpedBLL.customException(K100.K270, erro);
            }
        }

        private static void loadRegistroK275(RegistroK270 K270)
        {
            try
            {
                // Builds a K275 with empty item and substitute codes and zero positive and
                // negative corrections.
                RegistroK275 k275 = new RegistroK275()
                {
                    REG_001 = "K275",
                    COD_ITEM_002 = string.Empty,
                    QTD_COR_POS_003 = 0.00M,
                    QTD_COR_NEG_004 = 0.00M,
                    COD_INS_SUBST_005 = string.Empty
                };
            }
            catch (Exception erro)
            {
                SpedBLL.customException(K270.K275, erro);
            }
        }

        private static void loadRegistroK280(RegistroK100 K100, Movimento movimento)
        {
            try
            {
                // Builds a K280 stamped with the current clock time, with empty item and
                // participant codes, zero corrections and stock indicator 0.
                RegistroK280 k280 = new RegistroK280()
                {
                    REG_001 = "K280",
                    DT_EST_002 = DateTime.Now,
                    COD_ITEM_003 = string.Empty,
                    QTD_COR_POS_004 = 0.00M,
                    QTD_COR_NEG_005 = 0.00M,
                    IND_EST_006 = 0,
                    COD_PART_007 = string.Empty
                };
            }
            catch (Exception erro)
            {
                SpedBLL.customException(K100.K280, erro);
            }
        }

        private static void loadRegistroK290(RegistroK100 K100, Util.Collections.DateRangeVr periodo)
        {
            try
            {
                // Fetches the disassembly orders in the period, using the same query as K230 but
                // with type DESMONTAGEM.
                var producoes = ProducaoBLL.listAllByDataProducaoWithInsumosForSped(periodo, (int)Entity.Producao.TIPO.DESMONTAGEM);
                foreach (var producao in producoes)
                {
                    // Document codes use "D" plus the sequence, e.g. "D7", which keeps
                    // disassemblies apart from "P" productions and "M" movement lines.
                    RegistroK290 k290 = new RegistroK290()
                    {
                        REG_001 = "K290",
                        DT_INI_OP_002 = producao.DataProducao,
                        COD_DOC_OP_004 = "D" + producao.Sequencia
                    };

                    // Same closing rule as K230: the end date is set only when the order is
                    // effectivated on or before the period end, and otherwise stays unset.
                    if (producao.Efetivado && producao.EfetivadoData <= periodo.EndDate)
                        k290.DT_FIN_OP_003 = producao.EfetivadoData;

                    // K291 lines are built from the order's InsumoOnly list, and K292 from the
                    // order's own product and quantity, so each K290 gets exactly one K292.
                    loadRegistroK291(k290, producao.InsumoOnly);
                    loadRegistroK292(k290, producao);

                    // The K290 is appended after both child lists are filled, so the writer finds
                    // them in place.
                    K100.K290.Add(k290);
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(K100.K290, erro);
            }
        }

        private static void loadRegistroK291(RegistroK290 K290, List<ProducaoProdutoSpedViewModel> listProdutosInsumos)
        {
            try
            {
                // One K291 per entry in the list, in list order. An empty list gives a K290 with
                // no K291 lines.
                foreach (var item in listProdutosInsumos)
                {
                    RegistroK291 k291 = new RegistroK291()
                    {
                        REG_001 = "K291",
                        COD_ITEM_002 = item.ProducaoProduto__Codigo,
                        QTD_003 = item.Qtde
                    };
                    K290.K291.Add(k291);
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(K290.K291, erro);
            }
        }

        private static void loadRegistroK292(RegistroK290 K290, ProducaoSpedViewModel producao)
        {
            try
            {
                // Uses the order's Produto code and its Qtde. Unlike K230, which reads
                // QtdeProduzida, this reads the Qtde property.
                RegistroK292 k292 = new RegistroK292()
                {
                    REG_001 = "K292",
                    COD_ITEM_002 = producao.Produto.getCodigo,
                    QTD_003 = producao.Qtde
                };
                K290.K292.Add(k292);
            }
            catch (Exception erro)
            {
                SpedBLL.customException(K290.K292, erro);
            }
        }

        private static void loadRegistroK300(RegistroK100 K100, Movimento movimento)
        {
            try
            {
                // Builds a K300 stamped with the current clock time, then passes it to
                // loadRegistroK301 and loadRegistroK302.
                RegistroK300 k300 = new RegistroK300()
                {
                    REG_001 = "K300",
                    DT_PROD_002 = DateTime.Now
                };

                loadRegistroK301(k300);
                loadRegistroK302(k300);
            }
            catch (Exception erro)
            {
                SpedBLL.customException(K100.K300, erro);
            }
        }

        private static void loadRegistroK301(RegistroK300 K300)
        {
            try
            {
                // Builds a K301 with an empty item code and a zero quantity.
                RegistroK301 k301 = new RegistroK301()
                {
                    REG_001 = "K301",
                    COD_ITEM_002 = string.Empty,
                    QTD_003 = 0.00M
                };
            }
            catch (Exception erro)
            {
                SpedBLL.customException(K300.K301, erro);
            }
        }

        private static void loadRegistroK302(RegistroK300 K300)
        {
            try
            {
                // Builds a K302 with an empty item code and a zero quantity.
                RegistroK302 k302 = new RegistroK302()
                {
                    REG_001 = "K302",
                    COD_ITEM_002 = string.Empty,
                    QTD_003 = 0.00M
                };
            }
            catch (Exception erro)
            {
                SpedBLL.customException(K300.K302, erro);
            }
        }

        private static void loadRegistroK990(BlocoK blocoK)
        {
            try
            {
                blocoK.K990 = new RegistroK990()
                {
                    REG_001 = "K990"
                };
                // The count is taken after blocoK.K990 is assigned, so K990 is already in place
                // when quantRegistros walks the block.
                blocoK.K990.QTD_LIN_K_002 = blocoK.quantRegistros();
            }
            catch (Exception erro)
            {
                SpedBLL.customException(blocoK.K990, erro);
            }
        }
        #endregion

        #region Escrita Sped

        /// <summary>
        /// Writes the block in a fixed order: K001, K010, the K100 tree, then K990. The block must
        /// come from loadBlocoK, since K001 and K990 are written without any emptiness check.
        /// </summary>
        public static void writeBlocoK(System.IO.StreamWriter file, BlocoK blocoK)
        {
            try
            {
                writeRegistroK001(file, blocoK.K001);
                // K010 is passed even when it was not loaded; the writer skips it when its REG_001
                // is empty.
                writeRegistroK010(file, blocoK.K010);

                // Writes the K100 line and then every child list nested under it, before the
                // closing K990.
                writeRegistroK100(file, blocoK.K100);

                writeRegistroK990(file, blocoK.K990);
            }
            catch
            {
                // Any exception reaches the caller unchanged, so a partly written stream is left
                // to the caller to handle.
                throw;
            }
        }

        private static System.IO.StreamWriter writeRegistroK001(System.IO.StreamWriter file, RegistroK001 reg)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // Written unconditionally: every loaded block has a K001, because loadBlocoK
                // builds it whether or not gerarBlocoK is set.
                sb.writeSPEDField(reg.REG_001, true, 4);
                sb.writeSPEDField(reg.IND_MOV_002, 1);

                file.WriteLine(sb);
                return file;
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeRegistroK010(System.IO.StreamWriter file, RegistroK010 reg)
        {
            try
            {
                // The line is skipped when REG_001 is empty. The load side sets it to "K010" only
                // when it builds the record.
                if (reg.REG_001.isNotEmpty())
                {
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(reg.REG_001, true, 4);
                    sb.writeSPEDField(reg.IND_TP_LEIAUTE_002, 0);

                    file.WriteLine(sb);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeRegistroK100(System.IO.StreamWriter file, RegistroK100 reg)
        {
            try
            {
                // The K100 tree is written only when REG_001 is set; otherwise none of its
                // children are written either.
                if (reg.REG_001.isNotEmpty())
                {
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(reg.REG_001, true, 4);
                    sb.writeSPEDField(reg.DT_INI_002);
                    sb.writeSPEDField(reg.DT_FIN_003);

                    file.WriteLine(sb);

                    // Children follow their parent line directly, in ascending register order.
                    // Nested lines such as K235 are written immediately after their own parent.
                    writeRegistroK200(file, reg.K200);
                    writeRegistroK210(file, reg.K210);
                    writeRegistroK220(file, reg.K220);
                    writeRegistroK230(file, reg.K230);
                    writeRegistroK250(file, reg.K250);
                    writeRegistroK260(file, reg.K260);
                    writeRegistroK270(file, reg.K270);
                    writeRegistroK280(file, reg.K280);
                    writeRegistroK290(file, reg.K290);
                    writeRegistroK300(file, reg.K300);
                }
            }
            catch (Exception erro)
            {
                // Unlike writeBlocoK, failures here are passed to customException with the K100
                // record instead of being rethrown.
                SpedBLL.customException(reg, erro);
            }
        }

        private static void writeRegistroK200(System.IO.StreamWriter file, List<RegistroK200> listRegistro)
        {
            try
            {
                StringBuilder sb;
                foreach (var reg in listRegistro)
                {
                    // Each entry is written only if REG_001 is set, the same guard every list
                    // writer below uses.
                    if (reg.REG_001.isNotEmpty())
                    {
                        sb = new StringBuilder();
                        sb.writeSPEDField(reg.REG_001, true, 4);
                        sb.writeSPEDField(reg.DT_EST_002);
                        sb.writeSPEDField(reg.COD_ITEM_003, false, 60);
                        sb.writeSPEDField(reg.QTD_004, 2);
                        sb.writeSPEDField(reg.IND_EST_005, 0);
                        sb.writeSPEDField(reg.COD_PART_006, false, 60);

                        file.WriteLine(sb);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(listRegistro, erro);
            }

        }

        private static void writeRegistroK210(System.IO.StreamWriter file, List<RegistroK210> listRegistro)
        {
            try
            {
                StringBuilder sb;
                foreach (var reg in listRegistro)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        sb = new StringBuilder();
                        sb.writeSPEDField(reg.REG_001, true, 4);
                        sb.writeSPEDField(reg.DT_INI_OS_002);
                        sb.writeSPEDField(reg.DT_FIN_OS_003);
                        sb.writeSPEDField(reg.COD_DOC_OS_004, false, 255);
                        sb.writeSPEDField(reg.COD_ITEM_ORI_005, false, 255);
                        sb.writeSPEDField(reg.QTD_ORI_006, 2);

                        file.WriteLine(sb);
                        // K215 lines are written right after their K210, before the next K210,
                        // keeping each child under its parent.
                        writeRegistroK215(file, reg.K215);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(listRegistro, erro);
            }
        }

        private static void writeRegistroK215(System.IO.StreamWriter file, List<RegistroK215> listRegistro)
        {
            try
            {
                StringBuilder sb;
                foreach (var reg in listRegistro)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        sb = new StringBuilder();
                        sb.writeSPEDField(reg.REG_001, true, 4);
                        sb.writeSPEDField(reg.COD_ITEM_DES_002, false, 255);
                        sb.writeSPEDField(reg.QTD_DES_003, 2);

                        file.WriteLine(sb);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(listRegistro, erro);
            }

        }

        private static void writeRegistroK220(System.IO.StreamWriter file, List<RegistroK220> listRegistro)
        {
            try
            {
                StringBuilder sb;
                foreach (var reg in listRegistro)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        sb = new StringBuilder();
                        sb.writeSPEDField(reg.REG_001, true, 4);
                        sb.writeSPEDField(reg.DT_MOV_002);
                        sb.writeSPEDField(reg.COD_ITEM_ORI_003, false, 255);
                        sb.writeSPEDField(reg.COD_ITEM_DEST_004, false, 255);
                        sb.writeSPEDField(reg.QTD_ORI_005, 2);
                        sb.writeSPEDField(reg.QTD_DEST_006, 2);

                        file.WriteLine(sb);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(listRegistro, erro);
            }
        }

        private static void writeRegistroK230(System.IO.StreamWriter file, List<RegistroK230> listRegistro)
        {
            try
            {
                StringBuilder sb;
                foreach (var reg in listRegistro)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        sb = new StringBuilder();
                        sb.writeSPEDField(reg.REG_001, true, 4);
                        sb.writeSPEDField(reg.DT_INI_OP_002);
                        sb.writeSPEDField(reg.DT_FIN_OP_003);
                        sb.writeSPEDField(reg.COD_DOC_OP_004, false, 255);
                        sb.writeSPEDField(reg.COD_ITEM_005, false, 255);
                        sb.writeSPEDField(reg.QTD_ENC_006, 2);

                        file.WriteLine(sb);
                        // K235 inputs go directly after their K230, so "P" orders and "M" movement
                        // lines each carry their own inputs.
                        writeRegistroK235(file, reg.K235);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(listRegistro, erro);
            }
        }

        private static void writeRegistroK235(System.IO.StreamWriter file, List<RegistroK235> listRegistro)
        {
            try
            {
                StringBuilder sb;
                foreach (var reg in listRegistro)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        sb = new StringBuilder();
                        sb.writeSPEDField(reg.REG_001, true, 4);
                        sb.writeSPEDField(reg.DT_SAIDA_002);
                        sb.writeSPEDField(reg.COD_ITEM_003, false, 255);
                        sb.writeSPEDField(reg.QTD_004, 2);
                        sb.writeSPEDField(reg.COD_INS_SUBST_005, false, 255);

                        file.WriteLine(sb);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(listRegistro, erro);
            }
        }

        private static void writeRegistroK250(System.IO.StreamWriter file, List<RegistroK250> listRegistro)
        {
            try
            {
                StringBuilder sb;
                foreach (var reg in listRegistro)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        sb = new StringBuilder();
                        sb.writeSPEDField(reg.REG_001, true, 4);
                        sb.writeSPEDField(reg.DT_PROD_002);
                        sb.writeSPEDField(reg.COD_ITEM_003, false, 255);
                        sb.writeSPEDField(reg.QTD_004, 2);

                        file.WriteLine(sb);
                        // K255 lines are written under the K250 they belong to.
                        writeRegistroK255(file, reg.K255);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(listRegistro, erro);
            }
        }

        private static void writeRegistroK255(System.IO.StreamWriter file, List<RegistroK255> listRegistro)
        {
            try
            {
                StringBuilder sb;
                foreach (var reg in listRegistro)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        sb = new StringBuilder();
                        sb.writeSPEDField(reg.REG_001, true, 4);
                        sb.writeSPEDField(reg.DT_CONS_002);
                        sb.writeSPEDField(reg.COD_ITEM_003, false, 255);
                        sb.writeSPEDField(reg.QTD_004, 2);
                        sb.writeSPEDField(reg.COD_INS_SUBST_005, false, 255);

                        file.WriteLine(sb);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(listRegistro, erro);
            }
        }

        private static void writeRegistroK260(System.IO.StreamWriter file, List<RegistroK260> listRegistro)
        {
            try
            {
                StringBuilder sb;
                foreach (var reg in listRegistro)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        sb = new StringBuilder();
                        sb.writeSPEDField(reg.REG_001, true, 4);
                        sb.writeSPEDField(reg.COD_OP_OS_002, false, 255);
                        sb.writeSPEDField(reg.COD_ITEM_003, false, 255);
                        sb.writeSPEDField(reg.DT_SAIDA_004);
                        sb.writeSPEDField(reg.QTD_SAIDA_005, 2);
                        sb.writeSPEDField(reg.DT_RET_006);
                        sb.writeSPEDField(reg.QTD_RET_007, 2);

                        file.WriteLine(sb);
                        // K265 lines are written under the K260 they belong to.
                        writeRegistroK265(file, reg.K265);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(listRegistro, erro);
            }
        }

        private static void writeRegistroK265(System.IO.StreamWriter file, List<RegistroK265> listRegistro)
        {
            try
            {
                StringBuilder sb;
                foreach (var reg in listRegistro)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        sb = new StringBuilder();
                        sb.writeSPEDField(reg.REG_001, true, 4);
                        sb.writeSPEDField(reg.COD_ITEM_002, false, 255);
                        sb.writeSPEDField(reg.QTD_CONS_003, 2);
                        sb.writeSPEDField(reg.QTD_RET_004, 2);

                        file.WriteLine(sb);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(listRegistro, erro);
            }
        }

        private static void writeRegistroK270(System.IO.StreamWriter file, List<RegistroK270> listRegistro)
        {
            try
            {
                StringBuilder sb;
                foreach (var reg in listRegistro)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        sb = new StringBuilder();
                        sb.writeSPEDField(reg.REG_001, true, 4);
                        sb.writeSPEDField(reg.DT_INI_AP_002);
                        sb.writeSPEDField(reg.DT_FIN_AP_003);
                        sb.writeSPEDField(reg.COD_OP_OS_004, false, 255);
                        sb.writeSPEDField(reg.COD_ITEM_005, false, 255);
                        sb.writeSPEDField(reg.QTD_COR_POS_006, 2);
                        sb.writeSPEDField(reg.QTD_COR_NEG_007, 2);
                        sb.writeSPEDField(reg.ORIGEM_008, 0);

                        file.WriteLine(sb);

                        // K275 lines are written under the K270 they belong to.
                        writeRegistroK275(file, reg.K275);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(listRegistro, erro);
            }
        }

        private static void writeRegistroK275(System.IO.StreamWriter file, List<RegistroK275> listRegistro)
        {
            try
            {
                StringBuilder sb;
                foreach (var reg in listRegistro)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        sb = new StringBuilder();
                        sb.writeSPEDField(reg.REG_001, true, 4);
                        sb.writeSPEDField(reg.COD_ITEM_002, false, 255);
                        sb.writeSPEDField(reg.QTD_COR_POS_003, 2);
                        sb.writeSPEDField(reg.QTD_COR_NEG_004, 2);
                        sb.writeSPEDField(reg.COD_INS_SUBST_005, false, 255);

                        file.WriteLine(sb);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(listRegistro, erro);
            }
        }

        private static void writeRegistroK280(System.IO.StreamWriter file, List<RegistroK280> listRegistro)
        {
            try
            {
                StringBuilder sb;
                foreach (var reg in listRegistro)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        sb = new StringBuilder();
                        sb.writeSPEDField(reg.REG_001, true, 4);
                        sb.writeSPEDField(reg.DT_EST_002);
                        sb.writeSPEDField(reg.COD_ITEM_003, false, 255);
                        sb.writeSPEDField(reg.QTD_COR_POS_004, 2);
                        sb.writeSPEDField(reg.QTD_COR_NEG_005, 2);
                        sb.writeSPEDField(reg.IND_EST_006, 0);
                        sb.writeSPEDField(reg.COD_PART_007, false, 255);

                        file.WriteLine(sb);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(listRegistro, erro);
            }
        }

        private static void writeRegistroK290(System.IO.StreamWriter file, List<RegistroK290> listRegistro)
        {
            try
            {
                StringBuilder sb;
                foreach (var reg in listRegistro)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        sb = new StringBuilder();
                        sb.writeSPEDField(reg.REG_001, true, 4);
                        sb.writeSPEDField(reg.DT_INI_OP_002);
                        sb.writeSPEDField(reg.DT_FIN_OP_003);
                        sb.writeSPEDField(reg.COD_DOC_OP_004, false, 255);

                        file.WriteLine(sb);

                        // K291 lines are written before K292 under each K290, matching the order
                        // they were filled in the load step.
                        writeRegistroK291(file, reg.K291);
                        writeRegistroK292(file, reg.K292);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(listRegistro, erro);
            }
        }

        private static void writeRegistroK291(System.IO.StreamWriter file, List<RegistroK291> listRegistro)
        {
            try
            {
                StringBuilder sb;
                foreach (var reg in listRegistro)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        sb = new StringBuilder();
                        sb.writeSPEDField(reg.REG_001, true, 4);
                        sb.writeSPEDField(reg.COD_ITEM_002, false, 255);
                        sb.writeSPEDField(reg.QTD_003, 2);

                        file.WriteLine(sb);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(listRegistro, erro);
            }
        }

        private static void writeRegistroK292(System.IO.StreamWriter file, List<RegistroK292> listRegistro)
        {
            try
            {
                StringBuilder sb;
                foreach (var reg in listRegistro)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        sb = new StringBuilder();
                        sb.writeSPEDField(reg.REG_001, true, 4);
                        sb.writeSPEDField(reg.COD_ITEM_002, false, 255);
                        sb.writeSPEDField(reg.QTD_003, 2);

                        file.WriteLine(sb);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(listRegistro, erro);
            }
        }

        private static void writeRegistroK300(System.IO.StreamWriter file, List<RegistroK300> listRegistro)
        {
            try
            {
                StringBuilder sb;
                foreach (var reg in listRegistro)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        sb = new StringBuilder();
                        sb.writeSPEDField(reg.REG_001, true, 4);
                        sb.writeSPEDField(reg.DT_PROD_002);

                        file.WriteLine(sb);
                        // K301 lines are written before K302 under each K300.
                        writeRegistroK301(file, reg.K301);
                        writeRegistroK302(file, reg.K302);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(listRegistro, erro);
            }
        }

        private static void writeRegistroK301(System.IO.StreamWriter file, List<RegistroK301> listRegistro)
        {
            try
            {
                StringBuilder sb;
                foreach (var reg in listRegistro)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        sb = new StringBuilder();
                        sb.writeSPEDField(reg.REG_001, true, 4);
                        sb.writeSPEDField(reg.COD_ITEM_002, false, 255);
                        sb.writeSPEDField(reg.QTD_003, 2);

                        file.WriteLine(sb);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(listRegistro, erro);
            }
        }

        private static void writeRegistroK302(System.IO.StreamWriter file, List<RegistroK302> listRegistro)
        {
            try
            {
                StringBuilder sb;
                foreach (var reg in listRegistro)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        sb = new StringBuilder();
                        sb.writeSPEDField(reg.REG_001, true, 4);
                        sb.writeSPEDField(reg.COD_ITEM_002, false, 255);
                        sb.writeSPEDField(reg.QTD_003, 2);

                        file.WriteLine(sb);
                    }
                }
            }
            catch (Exception erro)
            {
                SpedBLL.customException(listRegistro, erro);
            }
        }

        private static System.IO.StreamWriter writeRegistroK990(System.IO.StreamWriter file, RegistroK990 r)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.writeSPEDField(r.REG_001, true, 4);
                // Writes the line count computed in loadRegistroK990. It is not recounted from
                // what was actually written, so the two must stay consistent.
                sb.writeSPEDField(r.QTD_LIN_K_002, 0);

                file.WriteLine(sb);
                return file;
            }
            catch
            {
                throw;
            }
        }
        #endregion


    }
}
