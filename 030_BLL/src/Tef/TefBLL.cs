/*
 * Static helpers for the branch's TEF payment integration. One path exchanges files with an
 * external TEF manager under the branch's configured TEF folder: it clears the Req and Resp
 * subfolders, writes a status request and polls for the status reply. Another path drives a
 * payment operation through the PayGo library's Fluxos flow in a fixed order: init, main
 * operation, settle any pending transaction, read results, confirm. Every setting comes from the
 * logged-in branch in Entity.Login.get. The remaining helpers validate that configuration, print
 * receipts and read free-text fields such as CPF or telephone through whichever TEF integration
 * the branch uses.
 */
using BLL.Tef.SoftwareExpress;
using DevExpress.XtraPrinting.Native;
using Entity.Enumerators;
using Muxx.Lib.Services;
using Muxx.Lib.ValueObjects.Enums;
using Muxx.UI.Windows;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Tef
{
    public class TefBLL
    {
        /// <summary>
        /// Creates the TEF root and its Req and Resp subfolders if needed, then empties them. The
        /// status check relies on this: a stale intpos.001 would make File.Move fail, and a stale
        /// intpos.sts would be taken as a fresh reply.
        /// </summary>
        public static void emptyDirectoryTEF()
        {
            checkDirectoryTef();

            Tool.createDirectory(Entity.Login.get.Filial.Caminho_TEF + @"\Req");
            Tool.createDirectory(Entity.Login.get.Filial.Caminho_TEF + @"\Resp");

            Tool.emptyDirectory(Entity.Login.get.Filial.Caminho_TEF + @"\Req");
            Tool.emptyDirectory(Entity.Login.get.Filial.Caminho_TEF + @"\Resp");
        }

        public static void checkDirectoryTef()
        {
            Tool.createDirectory(Entity.Login.get.Filial.Caminho_TEF);
        }

        /// <summary>
        /// Draws from 1 to int.MaxValue - 1 and left-pads it with zeros to 10 digits. For example,
        /// 12345 becomes "0000012345". The largest possible value already has 10 digits, so the
        /// result is always exactly 10 characters.
        /// </summary>
        public static string genNumIdentificacao()
        {
            System.Random random = new System.Random();
            return random.Next(1, int.MaxValue).ToString().PadLeft(10, '0');
        }

        /// <summary>
        /// Prints the customer's single receipt copy only when the reported copy size is not "0".
        /// Any printing error reaches the caller unchanged.
        /// </summary>
        public static void printAdministrativoTEF(Entity.ArquivoTEF_Resposta tef)
        {
            try
            {
                // Via única do cliente.
                if (tef.TamanhoViaUnica_028000 != "0")
                {
                    TicketBLL.printTermica_ComprovanteTEF(tef.ViaUnicaComprovante_029XXX, 1, "");
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Asks the TEF manager for its status and throws ExceptionFP unless it replies active to
        /// this exact request.
        /// </summary>
        public static void verificaGerenciadorTEF()
        {
            emptyDirectoryTEF();
            string numIdentificacao = genNumIdentificacao();
            string mensagem = ArquivoStatusMonitorTefBLL.gerar(numIdentificacao);
            bool result = false;

            // The request is written under a .tmp name and renamed to intpos.001 only after the
            // writer is closed. The manager therefore never sees intpos.001 before its content is
            // complete.
            StreamWriter sw = new StreamWriter(new FileStream(Entity.Login.get.Filial.Caminho_TEF + @"\REQ\intpos.tmp", FileMode.OpenOrCreate, FileAccess.ReadWrite), System.Text.Encoding.Default);
            sw.Write(mensagem);
            sw.Close();

            File.Move(Entity.Login.get.Filial.Caminho_TEF + @"\REQ\intpos.tmp", Entity.Login.get.Filial.Caminho_TEF + @"\REQ\intpos.001");

            // Polls 14 times with a 500 ms sleep after each miss, so it waits at most about 7
            // seconds for the reply file.
            for (int i = 1; i <= 14; i++)
            {
                if (File.Exists(Entity.Login.get.Filial.Caminho_TEF + @"\RESP\intpos.sts"))
                {
                    result = true;
                    break;
                }
                Thread.Sleep(500);
            }

            if (result)
            {
                Entity.ArquivoTEF_Resp_Status statusTef = ArquivoStatusTefBLL.ler(Entity.Login.get.Filial.Caminho_TEF + @"\RESP\intpos.sts");
                // The reply must carry the ATV command and echo the identification number sent in
                // this request. This rejects a status that answers some other request.
                if (!(statusTef.Comando_000000 == "ATV" && statusTef.Identificacao_001000 == numIdentificacao))
                    throw new ExceptionFP("Gerenciador TEF não se encontra ativo.");
            }
            else
                throw new ExceptionFP("Não foi possível detectar o gerenciador TEF.");
        }

        /// <summary>
        /// Precondition for TEF use: TEF must be enabled for the branch and have a non-empty folder
        /// path. Otherwise it throws ExceptionFP.
        /// </summary>
        public static void isValidTEF()
        {
            if (!Entity.Login.get.Filial.Ativar_TEF)
                throw new ExceptionFP("TEF não habilitado para esta filial.");

            if (Entity.Login.get.Filial.Caminho_TEF.isEmpty())
                throw new ExceptionFP("Caminho para os arquivos do TEF não especificado.");
        }

        /// <summary>
        /// Throws only when the given model differs from the branch's configured model and is also
        /// not PayGo. A PayGo value is therefore always accepted.
        /// </summary>
        public static void isValidModeloTef(System.Int32 modeloTef)
        {
            if (!modeloTef.Equals(Entity.Login.get.Filial.ModeloTEF) && modeloTef.isNotEquals(Entity.Enumerators.Tef.ModeloTef.PayGo.toInt()))
                throw new ExceptionFP("TEF efetuado em um modelo diferente do configurado.");
        }

        /// <summary>
        /// Runs one operation through the PayGo library and returns its result infos when the
        /// operation succeeds. On failure it throws ExceptionFP carrying the library's operator and
        /// customer messages. The parameters are only passed to FluxoPrincipal; the identification
        /// fields, the generic operations menu answer and the QR preference are added to Fluxos
        /// first.
        /// </summary>
        public static System.Collections.Generic.List<Muxx.Lib.Entities.Info> ExecuteApiPayGo(Muxx.Lib.ValueObjects.Enums.PWOPER pwOper, System.Collections.Generic.List<Muxx.Lib.Entities.Param> parametros)
        {
            bool isSuccessOrPending;

            try
            {
                Muxx.Lib.Helpers.Log.PrintThread("Iniciando...");

                TefWindow.Instance.TimeOut = null;
                TefWindow.Instance.BindMuxxLib();

                Muxx.Lib.Services.PGWebLib.DebugType = Muxx.Lib.ValueObjects.Enums.DebugType.In_Out;

                // Implementa a dll com as respostas do menu
                Fluxos.CancelarOperacaoFunc = () => Cancelar();

                // LIMPA TODOS OS PARAMETROS ANTES DE SETAR.
                Fluxos.Clear();

                // Adicionar informações da automação comercial.
                Fluxos.ParamsAdd(Muxx.Lib.ValueObjects.Enums.PWINFO.AUTOMACAO_COMERCIAL_NOME, "MIBEVIO", true);
                Fluxos.ParamsAdd(Muxx.Lib.ValueObjects.Enums.PWINFO.AUTOMACAO_COMERCIAL_VERSAO, Entity.Login.get.AppVersion, true);
                Fluxos.ParamsAdd(Muxx.Lib.ValueObjects.Enums.PWINFO.AUTOMACAO_COMERCIAL_EMPRESA_SH, "NORTE SISTEMAS", true);

                // RESPOSTA DO MENU DE OPERAÇÃO GENÉRICA
                Fluxos.ParamsAdd(Muxx.Lib.ValueObjects.Enums.PWINFO.PWOPERACAO, ((int)Muxx.Lib.ValueObjects.Enums.MenuCaptura.Menu_Operacoes_Roteadas_Genericas).ToString(), true);

                // A null PDV or Gourmet counts as false here. QR-code-first display is chosen only
                // when one of them explicitly asks for the QR code on screen.
                if (Entity.Login.get.PDV?.isShowQrCodeTela() == true || Entity.Login.get.Gourmet?.isShowQrCodeTela() == true)
                    Fluxos.ParamsAdd(Muxx.Lib.ValueObjects.Enums.PWINFO.DSPQRPREF, Muxx.Lib.ValueObjects.Enums.PWINFO_DSPQRPREF.QRCode_e_ImagemPOS.toStringDescription(), false);
                else
                    Fluxos.ParamsAdd(Muxx.Lib.ValueObjects.Enums.PWINFO.DSPQRPREF, Muxx.Lib.ValueObjects.Enums.PWINFO_DSPQRPREF.ImagemPOS_e_QRCode.toStringDescription(), false);

                Muxx.Lib.Helpers.Log.PrintThread(string.Format($"Operação: [{pwOper.ToString()}]"));

                // ********** INICIALIZA *********************************************
                isSuccessOrPending = Fluxos.FluxoInit(Entity.Login.get.Filial.Caminho_TEF, true);

                if (!isSuccessOrPending)
                {
                    Muxx.Lib.Helpers.Log.PrintThread($"Não foi possível inicializar a biblioteca.");
                    throw new ExceptionFP($"Não foi possível inicializar a biblioteca.");
                }
                // *******************************************************************

                // ********** PRINCIPAL **********************************************
                isSuccessOrPending = Fluxos.FluxoPrincipal(pwOper, parametros);

                // The outcome of the main flow decides the confirmation code used later by
                // FluxoConfirmacao. Success confirms as completed; failure uses CNF_REV_IMPRESSAO.
                PWCNF iResult;

                if (isSuccessOrPending)
                {
                    Muxx.Lib.Helpers.Log.PrintThread("Transação: realizada com sucesso");
                    iResult = PWCNF.CNF_REQ_REALIZADA;
                }
                else
                {
                    Muxx.Lib.Helpers.Log.PrintThread($"Transação: Não foi possível concluir sua transação");
                    iResult = PWCNF.CNF_REV_IMPRESSAO;
                }

                if (Fluxos.PossuiPendencia())
                {
                    Muxx.Lib.Helpers.Log.PrintThread("Existe alguma transação pendente de confirmação no PayGoWeb...");

                    PWCNF itemSelecionadoPendente;

                    // The operator settles the earlier pending transaction through a
                    // confirm/cancel menu. Choosing "1" sends CNF_MANU_AUT; any other choice sends
                    // CNF_REV_IMPRESSAO.
                    if (TefWindow.Instance.BindCapturaMenu(TefWindow.Instance.MenuConfirmarCancelar("TRANSAÇÃO ANTERIOR PENDENTE")).Valor.Equals("1"))
                        itemSelecionadoPendente = PWCNF.CNF_MANU_AUT;
                    else
                        itemSelecionadoPendente = PWCNF.CNF_REV_IMPRESSAO;

                    if (Fluxos.FluxoConfirmacaoPendencia(itemSelecionadoPendente))
                        Muxx.Lib.Helpers.Log.PrintThread("Confirmada!!!");
                    else
                        Muxx.Lib.Helpers.Log.PrintThread("Não Confirmada!!!");
                }
                // *******************************************************************

                // ********** DISPLAY *********
                TefWindow.Instance.BindDisplayAguarde();
                // ****************************

                // *********** CHAMA DE RESULTADOS **********
                Muxx.Lib.Helpers.Log.PrintThread("Resultados:");
                // Results must be fetched before confirming and before building either the return
                // value or the error message from ResultsEnviadosComSucesso.
                Fluxos.FluxoGetResultPwInfos();
                foreach (var item in Fluxos.ResultsEnviadosComSucesso)
                {
                    Muxx.Lib.Helpers.Log.PrintThread(item.ToString());
                }
                // *****************************

                if (Fluxos.RequerConfirmacao())
                {
                    Muxx.Lib.Helpers.Log.PrintThread("Confirmando a transação...");

                    if (Fluxos.FluxoConfirmacao(iResult))
                        Muxx.Lib.Helpers.Log.PrintThread("Confirmada!!!");
                    else
                        Muxx.Lib.Helpers.Log.PrintThread("Não Confirmada!!!");
                }
                Muxx.Lib.Helpers.Log.PrintThread("Operação Finalizada!");
                                
                if (isSuccessOrPending)
                {
                    return Fluxos.ResultsEnviadosComSucesso;
                }
                else
                {
                    // Joins the first operator message and the first customer message with " - ",
                    // using an empty string for a missing one. For example, only a customer
                    // message "X" yields " - X". Line breaks are then removed.
                    string msgErro = (Fluxos.ResultsEnviadosComSucesso.Where(i => i.PwInfo.Equals(Muxx.Lib.ValueObjects.Enums.PWINFO.TRANSACAO_MSG_OPERADOR))?.FirstOrDefault()?.ValueFormatado ?? string.Empty) + " - " + (Fluxos.ResultsEnviadosComSucesso.Where(i => i.PwInfo.Equals(Muxx.Lib.ValueObjects.Enums.PWINFO.TRANSACAO_MSG_CLIENTE))?.FirstOrDefault()?.ValueFormatado ?? string.Empty);
                    throw new ExceptionFP(msgErro.removeQuebraLinhas());
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs on success and failure alike: it hides the TEF window and writes fixed idle
                // text to the PIN pad display.
                TefWindow.Instance.Hide();
                Muxx.Lib.Services.PGWebLib.PW_iPPDisplay("   NORTE    \r   SISTEMAS");
            }
        }

        /// <summary>
        /// Convenience overload for operations that need no extra parameters; it passes an empty
        /// list.
        /// </summary>
        public static System.Collections.Generic.List<Muxx.Lib.Entities.Info> ExecuteApiPayGo(Muxx.Lib.ValueObjects.Enums.PWOPER pwOper)
        {
            return ExecuteApiPayGo(pwOper, new System.Collections.Generic.List<Muxx.Lib.Entities.Param>());
        }

        /// <summary>
        /// Always returns false. It is the callback that ExecuteApiPayGo installs as
        /// Fluxos.CancelarOperacaoFunc.
        /// </summary>
        private static bool Cancelar()
        {
            return false;
        }

        /// <summary>
        /// Returns an empty string when the branch's integration does not match the requested
        /// field. The telephone flag takes precedence over isCpf. The Destaxa DLL path is used only
        /// for CPF, while the SkyTef DLL path serves telephone, CPF and generic fields.
        /// </summary>
        public static string getCampoAberto(bool isCpf = false, bool isTelefone = false)
        {
            string result = string.Empty;

            if (isTelefone)
            {
                if (Entity.Login.get.Filial.isTefSkyTefDll())
                    result = SiTefCoreBLL.getCampoAbertoTelefone();
            }
            else
            {
                if (Entity.Login.get.Filial.isTefSkyTefDll())
                    result = SiTefCoreBLL.getCampoAberto(isCpf);
                else if (Entity.Login.get.Filial.isTefDestaxaDll() && isCpf)
                    result = BLL.Tef.DestaxaDll.DestaxaCoreBLL.getCpf();
            }

            return result;
        }
    }
}
