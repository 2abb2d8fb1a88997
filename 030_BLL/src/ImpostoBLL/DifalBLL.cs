/*
 * Computes the ICMS DIFAL for one item from the rate rows between the supplier's UF and the
 * logged-in branch's UF. Only items whose CST or CSOSN is 00, 20, 101 or 201 get a value; every
 * other item returns zero. For a branch in the listed UFs, the ICMS already charged is subtracted
 * from the destination rate applied to the item value. Other UFs rebuild a destination base from
 * the value net of the origin ICMS. Every path clamps negative results to zero.
 */
using DFe;
using Entity;
using System;
using System.Collections.Generic;
using Util;
using Util.Enumerators;
using Util.Extensions;
using Enumerators = Util.Enumerators;

namespace BLL.ImpostoBLL
{
    class DifalBLL
    {
        /// <summary>
        /// emitenteFornecedor is the supplier-UF-to-branch-UF row, and destinoFilial is the
        /// branch's own internal row. The constructor looks both up with Login.get.Filial.UF as the
        /// destination.
        /// </summary>
        ICMS_UFs emitenteFornecedor = new ICMS_UFs();
        ICMS_UFs destinoFilial = new ICMS_UFs();

        public DifalBLL(string ufEmit, string ufDestino)
        {
            emitenteFornecedor = ICMS_UFsBLL.get(ufEmit, Login.get.Filial.UF);
            destinoFilial = ICMS_UFsBLL.get(Login.get.Filial.UF, Login.get.Filial.UF);
        }

        public decimal calcularDifal(decimal valorOperacaoItem, decimal valorIcms, decimal fecp, decimal fornecedorCredIcms, string cst, string csosn, int origemMercadoria)
        {
            List<string> listCstIcmsDifal = new List<string>()
            {
                "00",
                "20",
                "101",
                "201",
            };

            // A CST and a CSOSN are both tested against the same list, so a match on either one is
            // enough.
            if (listCstIcmsDifal.Contains(cst) || listCstIcmsDifal.Contains(csosn))
            {
                List<string> listUFsInternas = new List<string>()
                {
                    UF.AC.toStringDescription(),
                    UF.AM.toStringDescription(),
                    UF.AP.toStringDescription(),
                    UF.ES.toStringDescription(),
                    UF.MT.toStringDescription(),
                    UF.RJ.toStringDescription(),
                    UF.RR.toStringDescription(),
                    UF.SP.toStringDescription(),
                    UF.DF.toStringDescription(),
                    UF.CE.toStringDescription(),
                    UF.RN.toStringDescription(),
                    UF.RO.toStringDescription(),
                };

                // Tests destinoFilial.Destino, which is the branch UF looked up in the
                // constructor.
                if (listUFsInternas.Contains(destinoFilial.Destino))
                {
                    //  ANÁLISE 2 => SET DIFAL ORIGEM, ENTRADA, SAIDA E CREDITO DE ICMS DO ITEM

                    decimal valorIcmsFcp = valorIcms + fecp;
                    // When the supplier reported a credit percentage but no ICMS value, the
                    // charged amount is rebuilt from that percentage at 2 decimals.
                    if (fornecedorCredIcms.isGreaterThanZero() && valorIcms.isZero())
                        valorIcmsFcp = valorOperacaoItem.calcValorDesconto(fornecedorCredIcms, 2);           //DECIMAL 2 PORQUE DEVE SER CALCULO COMO O EMITENTE CALCULOU
                    else if (valorIcmsFcp.isZero())
                    {
                        // When no ICMS was charged at all, the result is the item value at the
                        // difference between the destination and origin final rates, for the given
                        // goods origin.
                        decimal aliquotaFinal = destinoFilial.getAliquotaFinal(origemMercadoria) - emitenteFornecedor.getAliquotaFinal(origemMercadoria);

                        return valorOperacaoItem.calcValorDesconto(aliquotaFinal, 2);                                 //DECIMAL 2 PORQUE DEVE SER CALCULO COMO O EMITENTE CALCULOU
                    }

                    // Applies the destination rate to the full item value and subtracts what was
                    // charged: ICMS plus FECP, or the amount rebuilt from the credit. getRound is
                    // applied to the difference.
                    decimal valorDifalIcms = valorOperacaoItem.calcValorDesconto(destinoFilial.getAliquotaFinal(origemMercadoria));     //DECIMAL 3 PORQUE É O VALOR CALCULADO CORRETO

                    decimal valorIcmsDifal = (valorDifalIcms - valorIcmsFcp).getRound();                                                //CALCULO CORRETO MENOS O QUE O EMITENTE CALCULOU

                    return valorIcmsDifal.isGreaterThanZero() ? valorIcmsDifal : decimal.Zero;
                }
                else
                {
                    // This branch uses only the item value and the two rate rows. It takes the
                    // origin ICMS off the value, rebuilds a base from the remainder with the
                    // destination rate (rounding mode Arred), applies the destination rate to that
                    // base, and subtracts the origin ICMS.
                    decimal valorIcmsEmitenteFornecedor = valorOperacaoItem.calcValorDesconto(emitenteFornecedor.getAliquotaFinal(origemMercadoria));       //CALCULO DEFAULT
                    decimal valorAposIcmsEmitenteFornecedor = valorOperacaoItem - valorIcmsEmitenteFornecedor;
                    decimal valorComMesmoPercIcmsDestino = valorAposIcmsEmitenteFornecedor.calcSomaPercFinalComValorSomado(destinoFilial.getAliquotaFinal(origemMercadoria), Enumerators.TipoArredondamento.Arred);

                    decimal valorIcmsDestinoFinal = valorComMesmoPercIcmsDestino.calcValorDesconto(destinoFilial.getAliquotaFinal(origemMercadoria));

                    decimal valorDifalIcmsPadrao = (valorIcmsDestinoFinal - valorIcmsEmitenteFornecedor).getRound();

                    return valorDifalIcmsPadrao.isGreaterThanZero() ? valorDifalIcmsPadrao : decimal.Zero;
                }
            }
            else
                return decimal.Zero;
        }
    }
}
