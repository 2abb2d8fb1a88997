/*
 * Runs a card or Pix sale for a Movimento_Financeiro according to the TEF model configured on the
 * logged-in branch. efetuar first checks Pix change and Pix withdrawal against the allowed models.
 * It then hands off to one of three model-specific handlers, or to the file-exchange flow in
 * efetuarTefGerenciadorPadrao. That flow writes a request file, waits for a matching status file
 * and then the response, and records the result in a new Movimento_TEF. It then writes and checks
 * a confirmation request before attaching the Movimento_TEF to the record. Login.get supplies the
 * branch settings and the shared Executando_TEF flag.
 */
using BLL.Tef.DestaxaDll;
using BLL.Tef.Paygo;
using BLL.Tef.SoftwareExpress;
using Entity;
using Entity.Enumerators.Tef;
using Entity.Parameter;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Tef
{
    public class TransacaoVendaTefBLL
    {
        /// <summary>
        /// The Pix check runs before the early return, so a disallowed Pix change or withdrawal is
        /// rejected even when no terminal is used. pixSaque and valorTroco reach only the
        /// SiTefCoreBLL path, and progressoParameter reaches only the SiTefCoreBLL and
        /// DestaxaCoreBLL paths.
        /// </summary>
        public static void efetuar(Movimento_Financeiro financeiro, TefProgressoParameter progressoParameter = null,
            bool pixSaque = false, decimal valorTroco = 0)
        {
            isValidPixTrocoPixSaque(financeiro, valorTroco, pixSaque);

            // Nothing is done and no Movimento_TEF is set when TEF is not configured or when
            // isTefPosPc is true.
            if (Login.get.Filial.isTefNotConfigurado() || Login.get.Filial.isTefPosPc()) return;

            if (Login.get.Filial.isTefPayGoApi())
                TransacaoVendaPaygoBLL.efetuarTefPayGoApi(financeiro);

            else if (Login.get.Filial.isTefSkyTefDll())
                SiTefCoreBLL.efetuarTefSitefDll(financeiro, progressoParameter, pixSaque, valorTroco);

            else if (Login.get.Filial.isTefDestaxaDll())
                DestaxaCoreBLL.efetuarTefDestaxaDll(financeiro, progressoParameter);

            else
                efetuarTefGerenciadorPadrao(financeiro);
        }

        /// <summary>
        /// Any exception leaves financeiro.Movimento_TEF untouched, because it is assigned only at
        /// the end, after the confirmation status passes.
        /// </summary>
        private static void efetuarTefGerenciadorPadrao(Movimento_Financeiro financeiro)
        {
            TefBLL.isValidTEF();
            TefBLL.verificaGerenciadorTEF();
            TefBLL.emptyDirectoryTEF();

            Movimento_TEF tef = new Movimento_TEF();
            // The status file must echo this identification back, and that is how the reply is
            // matched to this request.
            string numIdentificacao = TefBLL.genNumIdentificacao();
            string arqTransacao = ArquivoTransacaoVendaTefBLL.gerar(numIdentificacao, financeiro);

            bool ativo = false; // status monitor TEF
            // The request is written under a temporary name and then renamed to intpos.001, so the
            // intpos.001 name appears only after the whole text has been written.
            StreamWriter writer = new StreamWriter(new FileStream(Login.get.Filial.Caminho_TEF + @"\REQ\intpos.tmp", FileMode.OpenOrCreate, FileAccess.ReadWrite), Encoding.Default);
            writer.Write(arqTransacao);
            writer.Close();

            File.Move(Login.get.Filial.Caminho_TEF + @"\REQ\intpos.tmp", Login.get.Filial.Caminho_TEF + @"\REQ\intpos.001");

            // Waits up to 30 × 500 ms, about 15 seconds, for the status file. If it never appears,
            // the method throws that the manager was not detected.
            for (int i = 1; i <= 30; i++)
            {
                if (File.Exists(Login.get.Filial.Caminho_TEF + @"\RESP\intpos.sts"))
                {
                    ativo = true;
                    break;
                }
                Thread.Sleep(500);
            }

            if (ativo)
            {
                ArquivoTEF_Resp_Status status = ArquivoStatusTefBLL.ler(Login.get.Filial.Caminho_TEF + @"\RESP\intpos.sts");

                // The status must carry command CRT or CARTDIGI and this request's identification,
                // and either mismatch is reported as an inactive manager.
                if ((status.Comando_000000.isNotEquals("CRT") && status.Comando_000000.isNotEquals("CARTDIGI")) || status.Identificacao_001000.isNotEquals(numIdentificacao)) 
                    throw new ExceptionFP("Gerenciador TEF não se encontra ativo.");

                // This shared flag is set here and is never cleared by this method.
                Login.get.Executando_TEF = true;

                // Has no timeout of its own. It ends only when the response appears or when
                // Executando_TEF is cleared elsewhere, and in that second case the sale stops
                // without reading a response.
                while (!File.Exists(Login.get.Filial.Caminho_TEF + @"\RESP\intpos.001") && Login.get.Executando_TEF)
                    Thread.Sleep(500);

                // Checking for the file again distinguishes a cleared flag from a response that
                // has arrived.
                if (!File.Exists(Login.get.Filial.Caminho_TEF + @"\RESP\intpos.001"))
                    throw new ExceptionFP("Operação TEF cancelada.");

                ArquivoTEF_Resposta tef_001 = ArquivoRetornoTefBLL.lerRetornoGerenciadorPadrao(Login.get.Filial.Caminho_TEF + @"\RESP\intpos.001", "");

                // Field 009-000 must be exactly "0". Any other value, including empty, aborts with
                // the operator message from 030-000.
                if (tef_001.Status_009000 != "0")
                    throw new ExceptionFP("Erro na transação TEF." + Environment.NewLine + tef_001.MensagemOperador_030000);

                tef.Ide = Guid.NewGuid();
                tef.ModeloTEF = Login.get.Filial.ModeloTEF;
                tef.Movimento_Financeiro__Ide = financeiro.Ide;
                tef.Status_TEF = tef_001.StatusConfirmacao_729000;
                tef.Rede_Adquirente = tef_001.RedeAdquirente_010000;
                tef.Tipo_Transacao = tef_001.TipoTransacao_011000.toInt();
                tef.NSU = tef_001.NSU_012000;
                // When no authorization code is returned, the NSU is stored in its place.
                tef.Codigo_Autorizacao = tef_001.CodAutorizacao_013000.isNotEmpty() ? tef_001.CodAutorizacao_013000 : tef_001.NSU_012000;
                tef.Tipo_Parcelamento = tef_001.TipoParcelamento_017000.toInt();
                tef.Qtd_Parcelas = tef_001.QtdeParcelas_018000.toInt();
                // Date 022-000 and time 023-000 are concatenated and parsed as ddMMyyyyHHmmss. A
                // missing or unparseable value falls back to the fixed 1900 default instead of
                // failing, and the two dates below use the same fallback.
                tef.Data_Comprovante = DateTime.TryParseExact(tef_001.DataComprovante_022000 + tef_001.HoraComprovante_023000, "ddMMyyyyHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateComprovante) ? dateComprovante : new DateTime(1900, 1, 1);
                tef.Data_Pre_Datado = DateTime.TryParseExact(tef_001.DataPreDatado_024000, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var datePreDatado) ? datePreDatado : new DateTime(1900, 1, 1);
                tef.NSU_Original = tef_001.NSUoriginal_025000;
                // The original network timestamp uses a two-digit year (yyMMddHHmmss), unlike the
                // receipt date.
                tef.Data_Rede_Original = DateTime.TryParseExact(tef_001.DataHoraOriginal_026000, "yyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateRedeOriginal) ? dateRedeOriginal : new DateTime(1900, 1, 1);
                tef.Codigo_Controle = tef_001.CodControle_027000;
                // Stored as the number matching the "733-000 = 210" line written by the request
                // builders in BLL.Tef.Paygo.
                tef.Versao_Interface = "210".toInt();
                tef.Versao_MibeVio = Login.get.AppVersion;
                tef.Arq_Solicitacao_Venda = arqTransacao;
                tef.Arq_Status_Venda = status.Arquivo;
                tef.Arq_Resposta_Venda = tef_001.Arquivo;
                tef.Via_Unica_Comprovante = tef_001.ViaUnicaComprovante_029XXX;
                tef.Via_Reduzida_Comprovante = tef_001.CupomReduzido_711XXX;
                tef.Via_Cliente_Comprovante = tef_001.ViaClienteComprovante_713XXX;
                tef.Via_Estabelecimento_Comprovante = tef_001.ViaEstabelecimentoComprovante_715XXX;

                TefBLL.emptyDirectoryTEF();

                // When isTefDestaxaGerenciadorPadrao is true, the confirmation reuses the
                // response's identification, which the ternary yields in both branches. Other
                // models get a fresh number.
                if (Login.get.Filial.isTefDestaxaGerenciadorPadrao())
                    numIdentificacao = tef_001.Identificacao_001000.isNotEquals(numIdentificacao) ? tef_001.Identificacao_001000 : numIdentificacao;
                else
                    numIdentificacao = TefBLL.genNumIdentificacao();

                // The confirmation carries the network, NSU and control code from the response,
                // plus the sale amount.
                string arqConfirmcao = ArquivoConfirmacaoTransacaoTefBLL.gerar(numIdentificacao, tef.Rede_Adquirente, tef.NSU, tef.Codigo_Controle, financeiro.Valor);
                ativo = false;
                writer = new StreamWriter(new FileStream(Login.get.Filial.Caminho_TEF + @"\REQ\intpos.tmp", FileMode.OpenOrCreate, FileAccess.ReadWrite), Encoding.Default);
                writer.Write(arqConfirmcao);
                writer.Close();

                File.Move(Login.get.Filial.Caminho_TEF + @"\REQ\intpos.tmp", Login.get.Filial.Caminho_TEF + @"\REQ\intpos.001");

                // The confirmation status wait is up to 120 × 500 ms, about 60 seconds, four times
                // the first wait.
                for (int i = 1; i <= 120; i++)
                {
                    if (File.Exists(Login.get.Filial.Caminho_TEF + @"\RESP\intpos.sts"))
                    {
                        ativo = true;
                        break;
                    }
                    Thread.Sleep(500);
                }

                if (ativo)
                {
                    status = ArquivoStatusTefBLL.ler(Login.get.Filial.Caminho_TEF + @"\RESP\intpos.sts");

                    // The confirmation status must report CNF with the identification chosen
                    // above, otherwise the sale is not attached.
                    if (status.Comando_000000 != "CNF" || status.Identificacao_001000 != numIdentificacao) 
                        throw new ExceptionFP("Não foi possível confirmar a operação de venda.");

                    tef.Arq_Confirmacao_Venda = arqConfirmcao;
                    tef.Arq_Status_Confirmacao_Venda = status.Arquivo;
                }
                else throw new ExceptionFP("Não foi possível confirmar a operação TEF.");
            }
            else throw new ExceptionFP("Não foi possível detectar o gerenciador TEF.");

            financeiro.Movimento_TEF = tef;
        }

        /// <summary>
        /// Pix change is checked only when the change amount is positive and the payment form is
        /// Pix change, and Pix withdrawal only when pixSaque is set. Each check throws, naming the
        /// allowed models, when the branch's ModeloTef is not in the list.
        /// </summary>
        private static void isValidPixTrocoPixSaque(Movimento_Financeiro financeiro, decimal troco, bool pixSaque)
        {
            if (troco.isGreaterThanZero() && financeiro.Forma_Pagamento.isPixTroco() && modelosTefParaPixSaqueTroco().notContains(Login.get.Filial.ModeloTEF))
                throw new ExceptionFP($"Pix troco disponível apenas para o(s) modelo(s): {getDescriptionModelosTef(modelosTefParaPixSaqueTroco())}");

            if (pixSaque && modelosTefParaPixSaqueTroco().notContains(Login.get.Filial.ModeloTEF))
                throw new ExceptionFP($"Pix saque disponível apenas para o(s) modelo(s): {getDescriptionModelosTef(modelosTefParaPixSaqueTroco())}");
        }

        /// <summary>
        /// A new single-entry list is built on each call, so error messages name just that one
        /// model.
        /// </summary>
        public static System.Collections.Generic.List<int> modelosTefParaPixSaqueTroco()
        {
            return new System.Collections.Generic.List<int>() {ModeloTef.SkyTef.toInt()};
        }

        public static string getDescriptionModelosTef(System.Collections.Generic.List<int> modelosTefPixSaqueTroco)
        {
            // A null list falls back to the default allowed models, and each int is turned into
            // its ModeloTef description and joined with ", ".
            return String.Join(", ", (modelosTefPixSaqueTroco ?? modelosTefParaPixSaqueTroco()).Select(i => i.toStringDescriptionByEnumerator<ModeloTef>()));
        }
    }
}
