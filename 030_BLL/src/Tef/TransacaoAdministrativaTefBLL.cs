/*
 * Runs an administrative TEF operation for the logged-in branch, with the integration chosen by
 * the branch configuration. A POS setup does nothing. The PayGo API, SiTef DLL and Destaxa DLL
 * each have their own path. Otherwise a TEF manager is driven through request and response files
 * under Caminho_TEF. That exchange writes a request, waits for a status file that acknowledges it,
 * then waits for the response; on success it sends a confirmation, waits for that to be
 * acknowledged and prints. The PayGo path reads which operation was actually performed and prints
 * the matching receipt.
 */
using BLL.Tef.DestaxaDll;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Entity;
using Util.Exceptions;
using Util.Extensions;
using Muxx.Lib.ValueObjects.Enums;
using Muxx.Lib.Entities;
using Entity.Parameter;
using System.Windows.Documents;
using System.Linq;
using BLL.Tef.SoftwareExpress;

namespace BLL.Tef
{
    public class TransacaoAdministrativaTefBLL
    {
        #region Efetuar

        /// <summary>
        /// progressoParameter is passed only to the SiTef and Destaxa paths. Any failure surfaces
        /// as an ExceptionFP or other exception thrown from the chosen path.
        /// </summary>
        public static void efetuar(TefProgressoParameter progressoParameter = null)
        {
            if (Login.get.Filial.isTefNotConfigurado())
                throw new ExceptionFP("TEF não configurado nesta filial.");

            // POS returns here, so the splash screen below is not hidden for it.
            if (Login.get.Filial.isTefPos())
                return;

            if (Login.get.Filial.isTefPayGoApi())
                efetuarTefApiPayGo();
            else if (Login.get.Filial.isTefSkyTefDll())
                SiTefCoreBLL.abrirMenuAdministrativoSitef(progressoParameter);
            else if (Login.get.Filial.isTefDestaxaDll())
                DestaxaCoreBLL.abrirMenuAdministrativoDestaxa(progressoParameter);
            else
                efetuarTefGerenciadorPadrao();

            // Reached only when the chosen path returns normally, including the early return on
            // manager status "77"; an exception skips it.
            CommonVr.hideSplashScreen();
        }

        private static void efetuarTefGerenciadorPadrao()
        {
            TefBLL.isValidTEF();
            TefBLL.verificaGerenciadorTEF();
            // The waits below only test whether files exist, so anything left in REQ or RESP from
            // an earlier exchange would be taken as this request's reply.
            TefBLL.emptyDirectoryTEF();

            // This number is written into the request and must come back in the status file, which
            // ties the acknowledgement to this request.
            String identificacao = TefBLL.genNumIdentificacao();
            String conteudo_req = ArquivoTransacaoAdministrativaTefBLL.gerar(identificacao);

            bool status = false;

            // The request is written under a temporary name and then renamed to intpos.001, so the
            // manager only sees the final name once the content is complete.
            StreamWriter sw_tmp = new StreamWriter(new FileStream(Login.get.Filial.Caminho_TEF + @"\REQ\intpos.tmp", FileMode.OpenOrCreate, FileAccess.ReadWrite), Encoding.Default);
            sw_tmp.Write(conteudo_req);
            sw_tmp.Close();

            // File.Move throws an IOException if REQ\intpos.001 still exists.
            File.Move(Login.get.Filial.Caminho_TEF + @"\REQ\intpos.tmp", Login.get.Filial.Caminho_TEF + @"\REQ\intpos.001");

            // Polls at most 14 times at 500 ms, giving the manager about 7 seconds to acknowledge
            // the request.
            for (int i = 1; i <= 14; i++)
            {
                if (File.Exists(Login.get.Filial.Caminho_TEF + @"\RESP\intpos.sts"))
                {
                    status = true;
                    break;
                }
                Thread.Sleep(500);
            }

            if (status)
            {
                ArquivoTEF_Resp_Status arquivoResposta = ArquivoStatusTefBLL.ler(Login.get.Filial.Caminho_TEF + @"\RESP\intpos.sts");

                // Only a status for command ADM with our identification counts as acceptance; any
                // other status is reported as an inactive manager.
                if (arquivoResposta.Comando_000000 == "ADM" && arquivoResposta.Identificacao_001000 == identificacao)
                {
                    // The flag is set before waiting. The loop below has no timeout and ends only
                    // when the response file appears or the flag is cleared elsewhere.
                    Login.get.Executando_TEF = true;

                    while (!File.Exists(Login.get.Filial.Caminho_TEF + @"\RESP\intpos.001"))
                    {
                        if (!Login.get.Executando_TEF)
                            break;

                        Thread.Sleep(500);
                    }

                    ArquivoTEF_Resposta arquivoRetorno = ArquivoRetornoTefBLL.lerRetornoGerenciadorPadrao(Login.get.Filial.Caminho_TEF + @"\RESP\intpos.001", "");

                    // Status "77" ends the operation with no confirmation, no print and no
                    // exception.
                    if (arquivoRetorno.Status_009000 == "77")
                        return;

                    // Status "0" is the only success. It needs a CNF exchange before the receipt
                    // is printed; any other status throws with the operator message.
                    if (arquivoRetorno.Status_009000 == "0")
                    {
                        TefBLL.emptyDirectoryTEF();
                        // The confirmation gets a fresh identification, which the CNF status must
                        // echo back.
                        identificacao = TefBLL.genNumIdentificacao();
                        // The total is sent in cents and converted to a decimal amount before the
                        // division, so "1234" becomes 12.34 and not 12.
                        string confirmacao = ArquivoConfirmacaoTransacaoTefBLL.gerar(identificacao, arquivoRetorno.RedeAdquirente_010000, arquivoRetorno.NSU_012000, arquivoRetorno.CodControle_027000, ((decimal)arquivoRetorno.ValorTotal_003000.toInt() / 100));

                        status = false;

                        sw_tmp = new StreamWriter(new FileStream(Login.get.Filial.Caminho_TEF + @"\REQ\intpos.tmp", FileMode.OpenOrCreate, FileAccess.ReadWrite), Encoding.Default);
                        sw_tmp.Write(confirmacao);
                        sw_tmp.Close();

                        File.Move(Login.get.Filial.Caminho_TEF + @"\REQ\intpos.tmp", Login.get.Filial.Caminho_TEF + @"\REQ\intpos.001");

                        // Uses the same roughly 7-second wait as for the original request.
                        for (int i = 1; i <= 14; i++)
                        {
                            if (File.Exists(Login.get.Filial.Caminho_TEF + @"\RESP\intpos.sts"))
                            {
                                status = true;
                                break;
                            }
                            Thread.Sleep(500);
                        }

                        if (status)
                        {
                            arquivoResposta = ArquivoStatusTefBLL.ler(Login.get.Filial.Caminho_TEF + @"\RESP\intpos.sts");

                            // The receipt is printed only after the manager acknowledges the
                            // confirmation with CNF and the new identification.
                            if (arquivoResposta.Comando_000000 == "CNF" && arquivoResposta.Identificacao_001000 == identificacao)
                                TefBLL.printAdministrativoTEF(arquivoRetorno);
                            else
                                throw new ExceptionFP("Não foi possível confirmar a operação administrativa.");
                        }
                        else
                            throw new ExceptionFP("Não foi possível confirmar a operação TEF.");
                    }
                    else
                        throw new ExceptionFP("Erro na transação TEF." + Environment.NewLine + arquivoRetorno.MensagemOperador_030000);
                }
                else
                    throw new ExceptionFP("Gerenciador TEF não se encontra ativo.");
            }
            else
                throw new ExceptionFP("Não foi possível detectar o gerenciador TEF.");
        }

        /// <summary>
        /// Runs the PayGo administrative menu and acts on the info list it returns.
        /// </summary>
        private static void efetuarTefApiPayGo()
        {
            TefBLL.isValidTEF();
            TefBLL.checkDirectoryTef();

            List<Info> lstInfos = TefBLL.ExecuteApiPayGo(PWOPER.AdministrativoTxt);
            // The branch follows the operation the API reports as performed, not the requested
            // one. If that entry is missing, 0 is cast to PWOPER and matched like any other value.
            switch ((PWOPER)(lstInfos.Where(i => i.PwInfo.Equals(PWINFO.TipoOperacaoRealizada)).FirstOrDefault()?.Value.toInt() ?? 0))
            {
                // These operations print the single-copy receipt. Its text is split on newlines
                // with blank lines dropped, and nothing is printed when the entry is missing or
                // empty.
                case PWOPER.Consulta:
                case PWOPER.ReimpressaoParcelasIncorretas:
                case PWOPER.ReemissaoUltimoComprovante:
                case PWOPER.ReimpressaoParcelasIncorretas2:
                case PWOPER.GerenciamentoReimpressaoUltimoComprovante:
                case PWOPER.GerenciamentoReimpressaoLocal:
                case PWOPER.GerenciamentoDadosDoCancelamentoTrnNaoLocalizada:
                case PWOPER.ParcelamentoDiferenciado:
                case PWOPER.ObterDadosCTF:
                    if ((lstInfos.Where(i => i.PwInfo.Equals(PWINFO.ViaUnicaComprovanteImpresso)).FirstOrDefault()?.Value ?? string.Empty).isNotEmpty())
                    {
                        TicketBLL.printTermica_ComprovanteTEF(lstInfos.Where(i => i.PwInfo.Equals(PWINFO.ViaUnicaComprovanteImpresso)).FirstOrDefault()?.Value.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList() ?? new List<string>());
                    }
                    break;
                // These operations print the generic receipt entry, just as the default case does.
                case PWOPER.AdministrativoTxt:
                case PWOPER.ObterParametrosTransacao:
                case PWOPER.ObterInformacoesSPE:
                case PWOPER.GerenciamentoObterLogs:
                case PWOPER.GerenciamentoProcessaTransacoesOffline:
                    if ((lstInfos.Where(i => i.PwInfo.Equals(PWINFO.ComprovanteImpresso)).FirstOrDefault()?.Value ?? string.Empty).isNotEmpty())
                    {
                        TicketBLL.printTermica_ComprovanteTEF(lstInfos.Where(i => i.PwInfo.Equals(PWINFO.ComprovanteImpresso)).FirstOrDefault()?.Value.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList() ?? new List<string>());
                    }
                    break;
                // Payment-type results are matched to a stored movement and updated from the API
                // data before printing.
                case PWOPER.Pagamento:
                case PWOPER.PreAutorizacao:
                case PWOPER.GerenciamentoTrnPendente:
                    // Every field set below falls back to an empty string or an empty list when
                    // the API did not return that entry.
                    Movimento_TEF movimentoTef = MovimentoTEFBLL.findByRetornoTef(lstInfos);
                    movimentoTef.NSU = lstInfos.Where(i => i.PwInfo.Equals(PWINFO.NSU)).FirstOrDefault()?.Value ?? string.Empty;
                    movimentoTef.NSU_Original = lstInfos.Where(i => i.PwInfo.Equals(PWINFO.NSUHostOriginal)).FirstOrDefault()?.Value ?? string.Empty;
                    movimentoTef.Codigo_Controle = lstInfos.Where(i => i.PwInfo.Equals(PWINFO.CodigoControleCTF)).FirstOrDefault()?.Value ?? string.Empty;
                    movimentoTef.Via_Unica_Comprovante = lstInfos.Where(i => i.PwInfo.Equals(PWINFO.ViaUnicaComprovanteImpresso)).FirstOrDefault()?.Value.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList() ?? new List<string>();
                    movimentoTef.Via_Reduzida_Comprovante = lstInfos.Where(i => i.PwInfo.Equals(PWINFO.ViaReduzidaComprovanteImpresso)).FirstOrDefault()?.Value.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList() ?? new List<string>();
                    movimentoTef.Via_Cliente_Comprovante = lstInfos.Where(i => i.PwInfo.Equals(PWINFO.ViaClienteComprovanteImpresso)).FirstOrDefault()?.Value.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList() ?? new List<string>();
                    movimentoTef.Via_Estabelecimento_Comprovante = lstInfos.Where(i => i.PwInfo.Equals(PWINFO.ViaEstabelecimentoComprovanteImpresso)).FirstOrDefault()?.Value.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList() ?? new List<string>();

                    // Only a movement that already has an Ide is saved; a new one is printed
                    // without being stored.
                    if (movimentoTef.Ide.isNotEmpty())
                        MovimentoTEFBLL.save(movimentoTef, true);

                    // The empty Ide is filled with a generated GUID so the movement can be
                    // printed.
                    movimentoTef.Ide = movimentoTef.Ide.genGuidIfEmpty();

                    // Prints one copy; the receipt lists assigned above are the ones passed in.
                    PrintTefBLL.printTEF(movimentoTef, vias: 1, reloadComprovantes: false);
                    break;
                default:
                    // Unlisted operations fall back to printing the generic receipt when it has
                    // text.
                    if ((lstInfos.Where(i => i.PwInfo.Equals(PWINFO.ComprovanteImpresso)).FirstOrDefault()?.Value ?? string.Empty).isNotEmpty())
                    {
                        TicketBLL.printTermica_ComprovanteTEF(lstInfos.Where(i => i.PwInfo.Equals(PWINFO.ComprovanteImpresso)).FirstOrDefault()?.Value.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).ToList() ?? new List<string>());
                    }
                    break;
            }
        }

        #endregion
    }
}
