/*
 * Prints TEF receipts on the thermal printer according to the receipt-behaviour value from
 * getConfigComportamentoImpressaoComprovanteTef. It covers every financial entry of a movement,
 * one TEF record repeated a given number of times, and the queue of cancelled TEF records. Missing
 * receipt texts are loaded first by loadComprovantes according to each record's own TEF type. In
 * each round, a record prints the reduced or client receipt and then the store receipt, and
 * ImpressoVias counts those so that the single receipt is added only when still needed.
 */
using Entity;
using System.Linq;
using Util.Extensions;
using DevExpress.XtraReports.UI;
using System.Collections.Generic;
using System;
using Entity.Enumerators;
using DevExpress.XtraPrinting;
using TefEnumerators = Entity.Enumerators.TefEnumerators;

namespace BLL.Tef
{
    public class PrintTefBLL
    {
        /// <summary>
        /// Static and shared across calls: CancelamentoVendaTefBLL adds each cancelled TEF record,
        /// and printCancelamentoTEF replaces the list with a new empty one after printing or on
        /// failure.
        /// </summary>
        public static List<Movimento_TEF> cancelamentosImprimir = new List<Movimento_TEF>();

        /// <summary>
        /// The channel follows flags on the TEF record itself, not the branch's current
        /// configuration. Integrated POS records are left as stored.
        /// </summary>
        private static void loadComprovantes(Movimento_TEF tef)
        {
            if (tef.isTefPosIntegrado())
                return;
            if (tef.isTefPayGoApi())
            {
                ArquivoRetornoTefBLL.carregarComprovantesTefApi(tef);
            }
            else if (tef.isSkyTefDll())
            {
                ArquivoRetornoTefBLL.carregarComprovantesSiTefDll(tef);
            }
            else if (tef.isDestaxaDll())
            {
                ArquivoRetornoTefBLL.carregarComprovantesDestaxaDll(tef);
            }
            else
            {
                ArquivoRetornoTefBLL.carregarComprovantesTefGerenciadorPadrao(tef);
            }
        }

        /// <summary>
        /// Returns without printing for branches without TEF, TEF POS branches, or the no-print
        /// behaviour. With imprimeCancelados, entries come from Movimento_FinanceiroBLL.listAll
        /// instead of the movement's active-only list.
        /// </summary>
        public static void printTEF(Movimento movimento, bool imprimeCancelados = false, string overridePrinterName = "")
        {
            int configComportamenteTef = getConfigComportamentoImpressaoComprovanteTef();
            if ((Login.get.Filial.isTefNotConfigurado() || Login.get.Filial.isTefPos()) || configComportamenteTef.Equals(TefEnumerators.ComportamentoImpressaoComprovanteTefEnumerator.NaoImprimirComprovante.toInt()))
                return;//Filial não configurada para TEF ou TEF POS

            List<Movimento_Financeiro> financeiros = imprimeCancelados ? Movimento_FinanceiroBLL.listAll(movimento.Ide, false) : movimento.FinanceiroOnlyAtivos;
            // Loading runs in its own pass before printing, for any TEF entry where at least one
            // of the four receipt lists is null; an empty but non-null list is not reloaded.
            foreach (var financeiro in financeiros)
            {
                //Carregar comprovantes
                if (financeiro.Movimento_TEF.Ide.isNotEmpty() && ((financeiro.Movimento_TEF.Via_Reduzida_Comprovante == null || financeiro.Movimento_TEF.Via_Cliente_Comprovante == null || financeiro.Movimento_TEF.Via_Estabelecimento_Comprovante == null) || financeiro.Movimento_TEF.Via_Unica_Comprovante == null))
                {
                    loadComprovantes(financeiro.Movimento_TEF);
                }
            }
            foreach (var financeiro in financeiros)
            {
                // Reset per entry, so the count covers only receipts printed by this call.
                financeiro.Movimento_TEF.ImpressoVias = 0;
                //Impressao
                if (financeiro.Movimento_TEF.Ide.isNotEmpty() && financeiro.Movimento_TEF.Via_Reduzida_Comprovante.Count >= 4 &&
                    (configComportamenteTef.Equals(Util.Extensions.EnumExtension.toInt(TefEnumerators.ComportamentoImpressaoComprovanteTefEnumerator.ImprimirComprovanteClienteEstabelecimento)) ||
                    configComportamenteTef.Equals(Util.Extensions.EnumExtension.toInt(TefEnumerators.ComportamentoImpressaoComprovanteTefEnumerator.ImprimirTodosComprovantes))))
                {
                    // The reduced receipt replaces the client receipt when it has at least 4
                    // lines; the copy count comes from the entry through
                    // getViasTefFormaPagamentoOrUmPorDefault.
                    TicketBLL.printTermica_ComprovanteTEF(financeiro.Movimento_TEF.Via_Reduzida_Comprovante, financeiro.getViasTefFormaPagamentoOrUmPorDefault(), overridePrinterName);
                    financeiro.Movimento_TEF.ImpressoVias++;
                }
                else if (financeiro.Movimento_TEF.Ide.isNotEmpty() && financeiro.Movimento_TEF.Via_Cliente_Comprovante.Any() &&
                    (configComportamenteTef.Equals(Util.Extensions.EnumExtension.toInt(TefEnumerators.ComportamentoImpressaoComprovanteTefEnumerator.ImprimirComprovanteClienteEstabelecimento)) ||
                    configComportamenteTef.Equals(Util.Extensions.EnumExtension.toInt(TefEnumerators.ComportamentoImpressaoComprovanteTefEnumerator.ImprimirTodosComprovantes))))
                {
                    TicketBLL.printTermica_ComprovanteTEF(financeiro.Movimento_TEF.Via_Cliente_Comprovante, financeiro.getViasTefFormaPagamentoOrUmPorDefault(), overridePrinterName);
                    financeiro.Movimento_TEF.ImpressoVias++;
                }

                // Independent of the reduced-or-client choice above; it prints for the store-only
                // or print-all behaviours.
                if (financeiro.Movimento_TEF.Ide.isNotEmpty() && financeiro.Movimento_TEF.Via_Estabelecimento_Comprovante.Any() &&
                    (configComportamenteTef.Equals(Util.Extensions.EnumExtension.toInt(TefEnumerators.ComportamentoImpressaoComprovanteTefEnumerator.ImprimirComprovanteApenasEstabelecimento)) ||
                    configComportamenteTef.Equals(Util.Extensions.EnumExtension.toInt(TefEnumerators.ComportamentoImpressaoComprovanteTefEnumerator.ImprimirTodosComprovantes))))
                {
                    TicketBLL.printTermica_ComprovanteTEF(financeiro.Movimento_TEF.Via_Estabelecimento_Comprovante, financeiro.getViasTefFormaPagamentoOrUmPorDefault(), overridePrinterName);
                    financeiro.Movimento_TEF.ImpressoVias++;
                }


                // && binds tighter than ||, so the single receipt prints when nothing else
                // printed, or under print-all when fewer than two receipts printed. Example:
                // print-all with client and store printed gives ImpressoVias 2 and skips it;
                // store-only with an empty store receipt gives 0 and prints it.
                if (financeiro.Movimento_TEF.Ide.isNotEmpty() && financeiro.Movimento_TEF.Via_Unica_Comprovante.Any() &&
                    ((financeiro.Movimento_TEF.ImpressoVias.isZero() ||
                    configComportamenteTef.Equals(Util.Extensions.EnumExtension.toInt(TefEnumerators.ComportamentoImpressaoComprovanteTefEnumerator.ImprimirTodosComprovantes)) && financeiro.Movimento_TEF.ImpressoVias < 2)))
                {
                    TicketBLL.printTermica_ComprovanteTEF(financeiro.Movimento_TEF.Via_Unica_Comprovante, financeiro.getViasTefFormaPagamentoOrUmPorDefault(), overridePrinterName);
                }
            }
        }

        /// <summary>
        /// Repeats the whole receipt set vias times, each print with a count of 1, so vias of 0 or
        /// less prints nothing. Receipts are reloaded first unless reloadComprovantes is false, and
        /// a record without Ide is skipped.
        /// </summary>
        public static void printTEF(Movimento_TEF tef, int vias, bool reloadComprovantes = true)
        {
            try
            {
                int configComportamenteTef = getConfigComportamentoImpressaoComprovanteTef();
                if ((Login.get.Filial.isTefNotConfigurado() || Login.get.Filial.isTefPos()) || configComportamenteTef.Equals(TefEnumerators.ComportamentoImpressaoComprovanteTefEnumerator.NaoImprimirComprovante.toInt()))
                    return;//Filial não configurada para TEF ou TEF POS

                if (tef.Ide.isNotEmpty())
                {
                    //Carregar comprovantes
                    if (reloadComprovantes) loadComprovantes(tef);
                    //Impressao
                    for (int i = 1; i <= vias; i++)
                    {
                        // Reset at the start of every round so each repetition makes the same
                        // single-receipt decision.
                        tef.ImpressoVias = 0;
                        if (tef.Via_Reduzida_Comprovante.Count >= 4 &&
                            (configComportamenteTef.Equals(Util.Extensions.EnumExtension.toInt(TefEnumerators.ComportamentoImpressaoComprovanteTefEnumerator.ImprimirComprovanteClienteEstabelecimento)) ||
                            configComportamenteTef.Equals(Util.Extensions.EnumExtension.toInt(TefEnumerators.ComportamentoImpressaoComprovanteTefEnumerator.ImprimirTodosComprovantes))))
                        {
                            TicketBLL.printTermica_ComprovanteTEF(tef.Via_Reduzida_Comprovante, 1);
                            tef.ImpressoVias++;
                        }
                        else if (tef.Via_Cliente_Comprovante.isNotEmpty() &&
                            (configComportamenteTef.Equals(Util.Extensions.EnumExtension.toInt(TefEnumerators.ComportamentoImpressaoComprovanteTefEnumerator.ImprimirComprovanteClienteEstabelecimento)) ||
                            configComportamenteTef.Equals(Util.Extensions.EnumExtension.toInt(TefEnumerators.ComportamentoImpressaoComprovanteTefEnumerator.ImprimirTodosComprovantes))))
                        {
                            TicketBLL.printTermica_ComprovanteTEF(tef.Via_Cliente_Comprovante, 1);
                            tef.ImpressoVias++;
                        }

                        if (tef.Via_Estabelecimento_Comprovante.isNotEmpty() &&
                            (configComportamenteTef.Equals(Util.Extensions.EnumExtension.toInt(TefEnumerators.ComportamentoImpressaoComprovanteTefEnumerator.ImprimirComprovanteApenasEstabelecimento)) ||
                            configComportamenteTef.Equals(Util.Extensions.EnumExtension.toInt(TefEnumerators.ComportamentoImpressaoComprovanteTefEnumerator.ImprimirTodosComprovantes))))
                        {
                            TicketBLL.printTermica_ComprovanteTEF(tef.Via_Estabelecimento_Comprovante, 1);
                            tef.ImpressoVias++;
                        }


                        if (tef.Via_Unica_Comprovante.isNotEmpty() &&
                            (tef.ImpressoVias.isZero() ||
                            configComportamenteTef.Equals(Util.Extensions.EnumExtension.toInt(TefEnumerators.ComportamentoImpressaoComprovanteTefEnumerator.ImprimirTodosComprovantes)) && tef.ImpressoVias < 2))
                        { TicketBLL.printTermica_ComprovanteTEF(tef.Via_Unica_Comprovante, 1); }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Each queued record prints both its client and store receipts when either has lines,
        /// otherwise its single receipt, otherwise its reduced one; a record with all four empty
        /// prints nothing.
        /// </summary>
        public static void printCancelamentoTEF()
        {
            try
            {
                if (cancelamentosImprimir.Count > 0)
                {
                    foreach (var tef in cancelamentosImprimir)
                    {
                        if (tef.Via_Cliente_Comprovante.Any() || tef.Via_Estabelecimento_Comprovante.Any())
                        {
                            TicketBLL.printTermica_ComprovanteTEF(tef.Via_Cliente_Comprovante, 1);
                            TicketBLL.printTermica_ComprovanteTEF(tef.Via_Estabelecimento_Comprovante, 1);
                        }
                        else if (tef.Via_Unica_Comprovante.Any())
                            TicketBLL.printTermica_ComprovanteTEF(tef.Via_Unica_Comprovante, 1);
                        else if (tef.Via_Reduzida_Comprovante.Any())
                            TicketBLL.printTermica_ComprovanteTEF(tef.Via_Reduzida_Comprovante, 1);
                    }

                    // The list is replaced only when it had items.
                    cancelamentosImprimir = new List<Movimento_TEF>();
                }
            }
            catch (Exception e)
            {
                // On any failure the whole queue is dropped before rethrowing, so records after
                // the failing one are not printed by a later call either.
                cancelamentosImprimir = new List<Movimento_TEF>();
                throw e;
            }
        }

        /// <summary>
        /// Verifica o configurado no sistema para gerar o comprovante de TEF
        /// </summary>
        /// <returns>Retorna um inteiro conforme seleção criada na rotina dentro de Entity.Enumerators.TefEnumerators.ComportamentoImpressaoComprovanteTefEnumerator;</returns>
        public static int getConfigComportamentoImpressaoComprovanteTef()
        {
            // Stays 0 when the login is neither Mibevio, PDV nor Gourmet; callers compare this
            // against the behaviour enumerator.
            int configComportamenteTef = 0;
            //Carregar config ImpressaoComprovanteTef
            if (Login.get.isMibevio())
                configComportamenteTef = Configs.Saida_ConfigBLL.get().ImpressaoComprovanteTef;
            else if (Login.get.isPdv())
                configComportamenteTef = ((Entity.Configs.Saida_Config)Login.get.PDV).ImpressaoComprovanteTef;
            else if (Login.get.isGourmet())
                configComportamenteTef = Login.get.Gourmet.ImpressaoComprovanteTef;
            // The login checks run in the order Mibevio, PDV, Gourmet, and the first that is true
            // supplies the value.
            return configComportamenteTef;
        }
    }
}
