/*
 * Parses the response of a standard TEF manager. The input is the text of a response file or a
 * string already in memory, where each line carries a three-character field code and a value from
 * the eleventh character on. Recognized codes fill the matching properties of an
 * ArquivoTEF_Resposta. Receipt codes accumulate line by line into lists, and the raw text is kept
 * as well. The comprovante loaders use this parser on stored responses, or hand off to
 * provider-specific code for API and DLL integrations.
 */
using Entity;
using Util;
using Util.Exceptions;
using Util.Extensions;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using BLL.Tef.Cappta;
using BLL.Tef.Paygo;

namespace BLL.Tef
{
    public class ArquivoRetornoTefBLL
    {
        /// <summary>
        /// The file path takes precedence over the string. If both are empty, an empty response
        /// object is returned.
        /// </summary>
        public static ArquivoTEF_Resposta lerRetornoGerenciadorPadrao(string arquivo = "", string retorno = "")
        {
            // Any failure, from reading the file or from cutting a line too short for its code, is
            // rethrown as ExceptionFP with a fixed message and the original as inner exception.
            try
            {
                ArquivoTEF_Resposta arq = new ArquivoTEF_Resposta();
                string[] linhasArquivo = new string[] { };
                if (!string.IsNullOrEmpty(arquivo))
                {
                    // Waits until the file is free before reading it. It is read with the system's
                    // default ANSI code page.
                    Tool.aguardaLiberarArquivo(arquivo);
                    linhasArquivo = System.IO.File.ReadAllLines(arquivo, Encoding.Default);
                }
                else if (!string.IsNullOrEmpty(retorno))
                    linhasArquivo = retorno.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

                foreach (string linha in linhasArquivo)
                {
                    // Lines under three characters are skipped entirely. They are not even added
                    // to Arquivo.
                    if (linha.Length < 3)
                        continue;

                    // The value is everything from index 10 on. For example, "001-000 = 12345" has
                    // a 10-character prefix "001-000 = ", so the stored value is "12345". A
                    // recognized line shorter than 10 characters makes Substring throw.
                    // Unrecognized codes store nothing but are still kept in Arquivo.
                    switch (linha.Substring(0, 3))
                    {
                        case "000":
                            arq.Comando_000000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "001":
                            arq.Identificacao_001000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "002":
                            arq.DocumentoFiscal_002000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "003":
                            arq.ValorTotal_003000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "004":
                            arq.Moeda_004000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "006":
                            arq.EntidadeCliente_006000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "007":
                            arq.IdentificadorCliente_007000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "009":
                            arq.Status_009000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "010":
                            // Code 010 is stored only when its first seven characters match three
                            // digits, a dash, two digits and "0". For example, "010-000" matches
                            // and "010-001" does not. A line shorter than seven characters throws
                            // here.
                            if (Regex.IsMatch(linha.Substring(0, 7), @"[0-9]{3}-[0-9]{2}0"))
                                arq.RedeAdquirente_010000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "011":
                            arq.TipoTransacao_011000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "012":
                            arq.NSU_012000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "013":
                            arq.CodAutorizacao_013000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "015":
                            arq.TimestampTransacaoHost_015000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "016":
                            arq.TimestampTransacaoLocal_016000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "017":
                            arq.TipoParcelamento_017000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "018":
                            arq.QtdeParcelas_018000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "022":
                            arq.DataComprovante_022000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "023":
                            arq.HoraComprovante_023000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "024":
                            arq.DataPreDatado_024000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "025":
                            arq.NSUoriginal_025000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "026":
                            arq.DataHoraOriginal_026000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "027":
                            arq.CodControle_027000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "028":
                            arq.TamanhoViaUnica_028000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "029":
                            // The receipt codes (029, 711, 713 and 715) append one list entry per
                            // line, in file order, with every double quote removed. A value of "\"
                            // VIA CLIENTE\"" becomes "  VIA CLIENTE".
                            arq.ViaUnicaComprovante_029XXX.Add(Regex.Replace(linha.Substring(10, linha.Length - 10), "\"", ""));
                            break;
                        case "030":
                            arq.MensagemOperador_030000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "040":
                            arq.NomeCartao_040000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "707":
                            arq.ValorOriginal_707000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "708":
                            arq.ValorTroco_708000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "709":
                            arq.ValorDesconto_709000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "710":
                            arq.TamanhoCupomReduzido_710000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "711":
                            arq.CupomReduzido_711XXX.Add(Regex.Replace(linha.Substring(10, linha.Length - 10), "\"", ""));
                            break;
                        case "712":
                            arq.TamanhoViaCliente_712000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "713":
                            arq.ViaClienteComprovante_713XXX.Add(Regex.Replace(linha.Substring(10, linha.Length - 10), "\"", ""));
                            break;
                        case "714":
                            arq.TamanhoViaEstabelecimento_714000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "715":
                            arq.ViaEstabelecimentoComprovante_715XXX.Add(Regex.Replace(linha.Substring(10, linha.Length - 10), "\"", ""));
                            break;
                        //sem arquivo exemplo para 716 e 717
                        case "718":
                            arq.NumeroLogicoTerminal_718000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "719":
                            arq.CodigoEstabelecimento_719000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "729":
                            arq.StatusConfirmacao_729000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "730":
                            arq.Operacao_730000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "731":
                            arq.TipoCartao_731000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "732":
                            arq.TipoFinanciamento_732000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "737":
                            arq.ViasComprovante_737000 = linha.Substring(10, linha.Length - 10);
                            break;
                        // Code 801 writes the same property as 731, so whichever of them appears
                        // later in the input wins.
                        case "801":
                            arq.TipoCartao_731000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "999":
                            arq.RegistroFinalizador_999999 = linha.Substring(10, linha.Length - 10);
                            break;
                    }
                    // Each kept line is appended with Environment.NewLine, so Arquivo rebuilds the
                    // response text.
                    arq.Arquivo += linha + Environment.NewLine;
                }
                return arq;
            }
            catch (Exception ex) { throw new ExceptionFP("Não foi possível ler o arquivo de retorno.", ex); }
        }

        public static void carregarComprovantesTefGerenciadorPadrao(Movimento_TEF tef)
        {
            // Parses from stored text, not a file. It reads the cancellation response when the
            // cancellation confirmation is non-empty, and the sale response otherwise.
            ArquivoTEF_Resposta arq = lerRetornoGerenciadorPadrao("", tef.Arq_Confirmacao_Cancelamento.isEmpty() ? tef.Arq_Resposta_Venda : tef.Arq_Resposta_Cancelamento);
            // The four receipt lists are assigned to the TEF record directly, without being
            // copied.
            tef.Via_Cliente_Comprovante = arq.ViaClienteComprovante_713XXX;
            tef.Via_Estabelecimento_Comprovante = arq.ViaEstabelecimentoComprovante_715XXX;
            tef.Via_Reduzida_Comprovante = arq.CupomReduzido_711XXX;
            tef.Via_Unica_Comprovante = arq.ViaUnicaComprovante_029XXX;
        }

        public static void carregarComprovantesTefApi(Movimento_TEF tef)
        {
            // Only the PayGoApi model is handled. For any other model, the record is left
            // unchanged.
            if (tef.ModeloTEF.Equals(Entity.Enumerators.Tef.ModeloTef.PayGoApi.toInt()))
                ArquivoRetornoPaygoBLL.carregarComprovantesTefApi(tef);
        }

        /// <summary>
        /// Both one-line methods hand the record to their provider's core class, which loads the
        /// receipts.
        /// </summary>
        public static void carregarComprovantesSiTefDll(Movimento_TEF tef) => Tef.SoftwareExpress.SiTefCoreBLL.carregarComprovanteSkyTefDll(tef);

        public static void carregarComprovantesDestaxaDll(Movimento_TEF tef) => Tef.DestaxaDll.DestaxaCoreBLL.carregarComprovanteDestaxaDll(tef);
    }
}
