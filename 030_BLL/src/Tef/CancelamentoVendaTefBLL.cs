/*
 * Cancels a TEF payment by sending it to one of several channels: a Shipay PIX refund, a provider
 * API or DLL integration, or a file exchange with an external TEF manager. The file exchange
 * writes a CNC request, waits for the manager's status and response files, and copies the
 * cancellation receipts onto the Movimento_TEF. It then sends a CNF confirmation and checks its
 * status. On success it optionally saves the entry and queues the TEF record in
 * PrintTefBLL.cancelamentosImprimir for later printing. The asynchronous entry point serves only
 * models in modelosCancelamentoAssincrono and falls back to the synchronous path otherwise.
 */
using Entity;

using System;

using System.IO;

using System.Linq;

using Util.Exceptions;

using System.Diagnostics;

using System.Threading.Tasks;

using Util.Extensions;



namespace BLL.Tef

{

    public class CancelamentoVendaTefBLL

    {


        /// <summary>
        /// Only DestaxaDll is listed; a model added here also needs a case in cancelarTEFAsync, or
        /// that method throws NotSupportedException.
        /// </summary>
        private static readonly int[] modelosCancelamentoAssincrono = new[]

        {

            Entity.Enumerators.Tef.ModeloTef.DestaxaDll.toInt()

        };



        /// <summary>
        /// True only when the entry exists, its TEF record has an Ide, and the branch's model is in
        /// the asynchronous list. A Shipay PIX payment on a branch with Shipay configured is
        /// excluded, because cancelarTEF sends that case to the Shipay refund.
        /// </summary>
        public static bool isCancelamentoAssincrono(Movimento_Financeiro financeiro)

        {

            return financeiro != null

                && financeiro.Movimento_TEF.Ide.isNotEmpty()

                && modelosCancelamentoAssincrono.Contains(Login.get.Filial.ModeloTEF)

                && !(Login.get.Filial.isShipayConfigurado() && financeiro.Movimento_TEF.isPixShipay());

        }



        /// <summary>
        /// Cancels the TEF of whichever of the two entries carries a TEF Ide, pagamento first, and
        /// both calls save the entry. If the first cancellation throws, entrada is not attempted.
        /// </summary>
        public static void cancelarTEF(Movimento_Financeiro pagamento, Movimento_Financeiro entrada)

        {

            CommonBLL.saveLog("TEF", pagamento.toJson() + Environment.NewLine + new StackTrace(true).ToString());



            if (pagamento?.Movimento_TEF.Ide.isNotEmpty() ?? false)

                cancelarTEF(pagamento, true);



            if (entrada?.Movimento_TEF.Ide.isNotEmpty() ?? false)

                cancelarTEF(entrada, true);

        }




        /// <summary>
        /// The model stored on the transaction is only passed to TefBLL.isValidModeloTef; the
        /// channel is then chosen by the branch's current TEF flags. A Shipay PIX refund runs even
        /// when TEF itself is not configured.
        /// </summary>
        public static void cancelarTEF(Movimento_Financeiro financeiro, bool saveFinanceiro = true)

        {

            CommonBLL.saveLog("TEF", financeiro.toJson() + Environment.NewLine + new StackTrace(true).ToString());



            TefBLL.isValidModeloTef(financeiro.Movimento_TEF.ModeloTEF);



            if (Login.get.Filial.isShipayConfigurado() && financeiro.Movimento_TEF.isPixShipay())

            {

                Shipay.ShipayBLL.runRefundOrder(financeiro.Movimento_TEF, saveFinanceiro);

            }

            else

            {

                // Here nothing is cancelled, saved or queued, and the caller gets no exception.
                if (Login.get.Filial.isTefNotConfigurado() || Login.get.Filial.isTefPosPc()) { return; }



                if (Login.get.Filial.isTefPayGoApi())

                {

                    Paygo.CancelamentoVendaPaygoBLL.cancelarTefApiPayGo(financeiro, saveFinanceiro);

                }

                else if (Login.get.Filial.isTefSkyTefDll())

                {

                    SoftwareExpress.SiTefCoreBLL.cancelarTef(financeiro, saveFinanceiro);

                }

                else if (Login.get.Filial.isTefDestaxaDll())

                {

                    DestaxaDll.DestaxaCoreBLL.cancelarTef(financeiro, saveFinanceiro);

                }

                else

                {

                    cancelarTefGerenciadorPadrao(financeiro, saveFinanceiro);

                }

            }

        }


        public static async Task cancelarTEFAsync(Movimento_Financeiro financeiro, Entity.Parameter.TefProgressoParameter progressoParameter, bool saveFinanceiro = true)

        {

            TefBLL.isValidModeloTef(financeiro.Movimento_TEF.ModeloTEF);



            // Entries that do not qualify run the synchronous cancellation on the calling thread.
            if (!isCancelamentoAssincrono(financeiro))

            {

                cancelarTEF(financeiro, saveFinanceiro);

                return;

            }



            // isCancelamentoAssincrono already found this model in the asynchronous list, so the
            // default case is reached only if that list gains a model without a case here.
            switch ((Entity.Enumerators.Tef.ModeloTef)Login.get.Filial.ModeloTEF)

            {

                case Entity.Enumerators.Tef.ModeloTef.DestaxaDll:

                    await DestaxaDll.DestaxaCoreBLL.cancelarTefAsync(financeiro, progressoParameter, saveFinanceiro);

                    break;



                default:

                    throw new NotSupportedException("Modelo não implementado para cancelamento assíncrono.");

            }
        }


        /// <summary>
        /// Runs two request-response rounds with the manager through files under Caminho_TEF. The
        /// first is a cancellation whose status must echo CNC and this round's identification; the
        /// second is a confirmation whose status must echo CNF and a new identification. A
        /// mismatch, a missing status or a non-zero response status throws ExceptionFP. In that
        /// case nothing is saved or queued, although fields already copied onto Movimento_TEF stay
        /// on the object.
        /// </summary>
        private static void cancelarTefGerenciadorPadrao(Movimento_Financeiro financeiro, bool saveFinanceiro)

        {

            CommonBLL.saveLog("TEF", financeiro.toJson() + Environment.NewLine + new StackTrace(true).ToString());

            TefBLL.isValidTEF();



            TefBLL.verificaGerenciadorTEF();



            TefBLL.emptyDirectoryTEF();



            string numIdentificacao = TefBLL.genNumIdentificacao();

            string txtArquivoGerado = ArquivoCancelamentoVendaTefBLL.gerar(numIdentificacao, financeiro);

            bool encontrouArquivoResp = false;



            // The request is written to intpos.tmp and only then renamed, so intpos.001 appears
            // with its full content in one step.
            StreamWriter arqTemp = new StreamWriter(new FileStream(Login.get.Filial.Caminho_TEF + @"\REQ\intpos.tmp", FileMode.OpenOrCreate, FileAccess.ReadWrite), System.Text.Encoding.Default);

            arqTemp.Write(txtArquivoGerado);

            arqTemp.Close();



            System.IO.File.Move(Login.get.Filial.Caminho_TEF + @"\REQ\intpos.tmp", Login.get.Filial.Caminho_TEF + @"\REQ\intpos.001");



            // Polls at most 14 times, 500 ms apart, so about 7 seconds pass before the manager is
            // reported as not found. The check is existence only, so the identification comparison
            // below is what ties the status file to this request.
            for (int i = 1; i <= 14; i++)

            {

                if (System.IO.File.Exists(Login.get.Filial.Caminho_TEF + @"\RESP\intpos.sts"))

                {

                    encontrouArquivoResp = true;

                    break;

                }

                System.Threading.Thread.Sleep(500);

            }



            if (encontrouArquivoResp)

            {

                Entity.ArquivoTEF_Resp_Status arquivoStatus = ArquivoStatusTefBLL.ler(Login.get.Filial.Caminho_TEF + @"\RESP\intpos.sts");



                if (arquivoStatus.Comando_000000 != "CNC" || arquivoStatus.Identificacao_001000 != numIdentificacao)

                {

                    throw new ExceptionFP("Gerenciador TEF não se encontra ativo.");

                }



                // This wait has no timeout: it ends when RESP\intpos.001 appears or when
                // Login.get.Executando_TEF is set to false elsewhere.
                Login.get.Executando_TEF = true;

                while (!System.IO.File.Exists(Login.get.Filial.Caminho_TEF + @"\RESP\intpos.001") && Login.get.Executando_TEF)

                {

                    System.Threading.Thread.Sleep(500);

                }


                ArquivoTEF_Resposta arquivoResposta = ArquivoRetornoTefBLL.lerRetornoGerenciadorPadrao(Login.get.Filial.Caminho_TEF + @"\RESP\intpos.001");



                // Any status other than exactly "0" fails, and the exception carries the
                // response's operator message.
                if (arquivoResposta.Status_009000 != "0")

                {

                    throw new ExceptionFP(@"Erro na transação TEF." + Environment.NewLine + arquivoResposta.MensagemOperador_030000);

                }



                // Stored before the confirmation is built, because that request is given
                // financeiro.Movimento_TEF.Codigo_Controle.
                financeiro.Movimento_TEF.Codigo_Controle = arquivoResposta.CodControle_027000;

                financeiro.Movimento_TEF.Arq_Solicitacao_Cancelamento = txtArquivoGerado;

                financeiro.Movimento_TEF.Arq_Status_Cancelamento = arquivoStatus.Arquivo;

                financeiro.Movimento_TEF.Arq_Resposta_Cancelamento = arquivoResposta.Arquivo;

                financeiro.Movimento_TEF.Via_Unica_Comprovante = arquivoResposta.ViaUnicaComprovante_029XXX;

                financeiro.Movimento_TEF.Via_Reduzida_Comprovante = arquivoResposta.CupomReduzido_711XXX;

                financeiro.Movimento_TEF.Via_Cliente_Comprovante = arquivoResposta.ViaClienteComprovante_713XXX;

                financeiro.Movimento_TEF.Via_Estabelecimento_Comprovante = arquivoResposta.ViaEstabelecimentoComprovante_715XXX;



                TefBLL.emptyDirectoryTEF();



                // A fresh identification lets the confirmation's status reply be told apart from
                // the cancellation's.
                numIdentificacao = TefBLL.genNumIdentificacao();

                string txtArquivoConfirmacao = ArquivoConfirmacaoTransacaoTefBLL.gerar(numIdentificacao, financeiro.Movimento_TEF.Rede_Adquirente, financeiro.Movimento_TEF.NSU, financeiro.Movimento_TEF.Codigo_Controle, financeiro.Valor);

                encontrouArquivoResp = false;



                arqTemp = new StreamWriter(new FileStream(Login.get.Filial.Caminho_TEF + @"\REQ\intpos.tmp", FileMode.OpenOrCreate, FileAccess.ReadWrite), System.Text.Encoding.Default);

                arqTemp.Write(txtArquivoConfirmacao);

                arqTemp.Close();



                System.IO.File.Move(Login.get.Filial.Caminho_TEF + @"\REQ\intpos.tmp", Login.get.Filial.Caminho_TEF + @"\REQ\intpos.001");



                for (int i = 1; i <= 14; i++)

                {

                    if (System.IO.File.Exists(Login.get.Filial.Caminho_TEF + @"\RESP\intpos.sts"))

                    {

                        encontrouArquivoResp = true;

                        break;

                    }

                    System.Threading.Thread.Sleep(500);

                }



                if (encontrouArquivoResp)

                {

                    arquivoStatus = ArquivoStatusTefBLL.ler(Login.get.Filial.Caminho_TEF + @"\RESP\intpos.sts");



                    if (arquivoStatus.Comando_000000 != "CNF" || arquivoStatus.Identificacao_001000 != numIdentificacao)

                    {

                        throw new ExceptionFP("Não foi possível confirmar a operação de cancelamento.");

                    }

                    financeiro.Movimento_TEF.Arq_Confirmacao_Cancelamento = txtArquivoConfirmacao;

                    financeiro.Movimento_TEF.Arq_Status_Confirmacao_Cancelamento = arquivoStatus.Arquivo;

                }

                else

                {

                    throw new ExceptionFP("Não foi possível confirmar a operação TEF.");

                }

            }

            else

            {

                throw new ExceptionFP("Não foi possível detectar o gerenciador TEF.");

            }



            // The record is queued even when saveFinanceiro is false;
            // PrintTefBLL.printCancelamentoTEF prints the queue and then empties it.
            if (saveFinanceiro) Movimento_FinanceiroBLL.save(financeiro, false, false, true, false);

            PrintTefBLL.cancelamentosImprimir.Add(financeiro.Movimento_TEF);

        }

    }

}
