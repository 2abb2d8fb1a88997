/*
 * Runs payments, cancellations, the administrative menu and single-value pinpad reads through a
 * native interactive TEF library. Each entry point uses a start, continue, finish cycle.
 * FazerRequisicao starts a function and the caller seeds the cupom's return list.
 * ContinuarRequisicao then loops over the library's next-command callbacks, recording data fields,
 * answering prompts from the financial movement or from the shared TefInput window, and appending
 * every exchange to a per-document log. FinalizarOperacao confirms or undoes the transaction.
 * State is shared through the static valorTroco, the Login.get.Executando_TEF flag, TefInput's
 * static fields and a DocumentoTef.txt marker in the application folder, which InicializarTef uses
 * to undo an interrupted transaction.
 */
using Entity;
using Entity.Configs;
using Entity.Enumerators.TefEnumerators;
using Entity.Enumerators.TefEnumerators.SoftwareExpressEnumerators;
using Entity.Parameter;
using Entity.Tef;
using Entity.Tef.SoftwareExpress;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Tef.SoftwareExpress
{
    /// <summary>
    /// Every member is static, so all operations in the process share valorTroco, the TefInput
    /// fields and the single marker file.
    /// </summary>
    public class SiTefCoreBLL
    {
        /// <summary>
        /// Set from the troco argument at the start of efetuarTefSitefDll and reset to default at
        /// its end. The loop sends it, formatted with two decimals, when the library asks for
        /// ValorDaTransacaoInformadoPelaAutomacao.
        /// </summary>
        private static decimal valorTroco;

        #region DLL Methods

        /// <summary>
        /// The entry points below bind by name to CliSiTef64I.dll, so that DLL must be loadable
        /// from the process's DLL search path when any of them is first called.
        /// </summary>
        [DllImport("CliSiTef64I.dll")]
        private static extern int ConfiguraIntSiTefInterativo(string IPSiTef, string IdLoja, string IdTerminal, string Reservado);

        [DllImport("CliSiTef64I.dll")]
        public static extern int ConfiguraIntSiTefInterativoEx(string IPSiTef, string IdLoja, string IdTerminal, string Reservado, string ParametrosAdicionais);

        [DllImport("CliSiTef64I.dll")]
        private static extern int IniciaFuncaoSiTefInterativo(Int32 Funcao, string Valor, string CupomFiscal, string DataFiscal, string HoraFiscal, string Operador, String ParamAdic);

        /// <summary>
        /// Buffer is both the output and the input. The library writes the prompt or field text
        /// into it, and the bytes present on the next call carry the automation's answer. Continua
        /// is sent as 0 to go on, 1 to return to the previous menu and -1 to abort, matching how
        /// ContinuarRequisicao sets it.
        /// </summary>
        [DllImport("CliSiTef64I.dll")]
        private static extern int ContinuaFuncaoSiTefInterativo(out Int32 Comando, out long TipoCampo, out short TamMinimo, out short TamMaximo, byte[] Buffer, int TamBuffer, int Continua);

        /// <summary>
        /// Confirma comes from bool.toShort() in FinalizarOperacao. ParamAdic is passed as null.
        /// </summary>
        [DllImport("CliSiTef64I.dll")]
        private static extern int FinalizaFuncaoSiTefInterativo(short Confirma, string CupomFiscal, string DataFiscal, string HoraFiscal, string ParamAdic);

        [DllImport("CliSiTef64I.dll")]
        private static extern int ObtemQuantidadeTransacoesPendentes(string DataFiscal, string CupomFiscal);

        [DllImport("CliSiTef64I.dll")]
        private static extern int VerificaPresencaPinPad();

        [DllImport("CliSiTef64I.dll")]
        private static extern int KeepAlivePinPad();

        [DllImport("CliSiTef64I.dll")]
        private static extern int EscreveMensagemPermanentePinPad(string Mensagem);

        [DllImport("CliSiTef64I.dll")]
        private static extern int LeTrilha3(string Mensagem);

        [DllImport("CliSiTef64I.dll")]
        private static extern int LeCartaoSeguro(string Mensagem);

        [DllImport("CliSiTef64I.dll")]
        private static extern int LeSenhaInterativo(string mensagem);

        [DllImport("CliSiTef64I.dll")]
        private static extern int LeSenhaDireto(string ChaveSeguranca, string SenhaCliente);

        [DllImport("CliSiTef64I.dll")]
        private static extern int LeSimNaoPinPad(string Mensagem);

        [DllImport("CliSiTef64I.dll")]
        private static extern int CorrespondenteBancarioSiTefInterativo(string CupomFiscal, string DataFiscal, string Horario, string Operador, string ParamAdic);

        [DllImport("CliSiTef64I.dll")]
        private static extern int ValidaCampoCodigoEmBarras(string Dados, out short Tipo);

        [DllImport("CliSiTef64I.dll")]
        private static extern int ObtemVersao(out string VersaoCliSiTef, out string VersaoCliSiTefI);

        [DllImport("CliSiTef64I.dll")]
        private static extern int DescarregaMensagens();

        [DllImport("CliSiTef64I.dll")]
        private static extern int ObtemInformacoesPinPad(String InfoPinPad);

        /// <summary>
        /// VBByRefStr marshals Saida as a by-reference string that the native side can overwrite,
        /// so the caller must pass a string already sized for the expected output.
        /// </summary>
        [DllImport("CliSiTef64I.dll")]
        private static extern int ObtemDadoPinPadDiretoEx(string ChaveAcesso, string Identificador, string Entrada, [MarshalAs(UnmanagedType.VBByRefStr)] ref String Saida);

        [DllImport("CliSiTef64I.dll")]
        private static extern int ObtemDadoPinPadDiretoExA(string Resultado, string ChaveAcesso, string Identificador, string Entrada, ref String Saida);

        #endregion DLL Methods

        /// <summary>
        /// Core loop shared by every operation. It calls ContinuaFuncaoSiTefInterativo while the
        /// return code is SiTefProximoComando and dispatches on Comando and TipoCampo. Data fields
        /// become RetornoSitef rows in cupom.Transacao. Prompts set respostaSitef, which is copied
        /// into the buffer for the next call. The final non-continue code is returned, and callers
        /// compare it with TransacaoAutorizadaOuOperacaoRealizadaComSucesso. campoAberto must be
        /// non-null when the library sends open-field read commands, because those branches
        /// dereference it.
        /// </summary>
        private static int ContinuarRequisicao(TefProgressoParameter progressoParameter, Movimento_Financeiro movimentoFinanceiro, CupomSitef cupom, CampoAberto campoAberto = null)
        {
            // The 20000-byte size is repeated where the answer is padded at the end of each pass,
            // so both places must change together.
            byte[] Buffer = new byte[20000];
            int retornoContinua;
            // Reset to 0 right after each call, so a go-back (1) or abort (-1) signal is sent on
            // exactly one call.
            int Continua = 0;
            string data_comprovante = string.Empty;
            string _pixQrCode = string.Empty;
            // Raised when Executando_TEF is cleared elsewhere, when the message "Cancelado
            // cliente" arrives or when the QR code check fires. It is consumed at the end of the
            // pass that raised it, sending -1 once and then clearing.
            bool _cancelarTransacao = false;
            // Kept across passes. It is set once the confirmation text asks for the pinpad QR code
            // to be read, so a later pass can abort if Executando_TEF has been cleared.
            bool _maquinaPagamento = false;
            // When true, menus, yes/no questions, typed values and amounts are answered from
            // movimentoFinanceiro and valorTroco where a rule matches. Menus and typed values fall
            // back to the input window only when no rule produced an answer. When false, every
            // prompt opens the window.
            bool isUsingUIContol = progressoParameter.IsNotUsingMenu;
            List<string> logProgresso = new List<string>();
            do
            {
                int Comando;
                long TipoCampo;
                short TamMinimo;
                short TamMaximo;

                // Buffer still holds the answer prepared at the end of the previous pass, or zeros
                // on the first call.
                retornoContinua = ContinuaFuncaoSiTefInterativo(out Comando, out TipoCampo, out TamMinimo, out TamMaximo, Buffer, Buffer.Length, Continua);
                Continua = 0;

                // Removing every NUL from the whole buffer, rather than cutting at the first one,
                // keeps text that a device places after leading NULs. For example, bytes
                // "\0\0OK\0\0" become "OK". The buffer is decoded as UTF-8, while the answer is
                // later encoded as ASCII.
                string t = Encoding.UTF8.GetString(Buffer).Replace("\0", "").Trim(); //Proíbido usar IndexOf('\0') pois o stonepos manda no inicio da string de resposta
                String respostaSitef = string.Empty;
                bool voltarAoMenuAnterior = false;

                // Polled on every pass, so clearing Executando_TEF from another part of the
                // program aborts the transaction on the next exchange with the library.
                if (Login.get.isNotExecutandoTef())
                    _cancelarTransacao = true;

                // Only SiTefProximoComando carries a command. Any other code skips dispatch, is
                // logged, and ends the loop.
                if (retornoContinua.Equals((int)SiTefRetornoIniciaFuncaoEnumerator.SiTefProximoComando))
                {
                    // ObtemDado reports a data field. It is stored as RetornoSitef(code, index,
                    // value), and respostaSitef stays empty, so the next call sends an empty
                    // answer.
                    if (Comando.Equals((int)SiTefProximoComandoEnumerator.ObtemDado))
                    {
                        if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.Desconhecido))
                        {
                            cupom.Transacao.InsereRetorno(new RetornoSitef(1, 0, t), true);
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.Multibandeiras))
                        {
                            cupom.Transacao.InsereRetorno(new RetornoSitef(11, 0, t), true);

                            // Padding to four characters keeps both two-character substrings in
                            // range for short values. For example, "1" becomes "1000", giving 731
                            // "10" and 732 "00", and "0301" gives 731 "03" and 732 "01".
                            var t11 = t.PadRight(4, '0');

                            cupom.Transacao.InsereRetorno(new RetornoSitef(731, 0, t11.Substring(0, 2)), true);


                            // The descriptive name is added at index 1 only when the lookup
                            // recognises the two-character group. The raw code at index 0 is
                            // written regardless.
                            ModalidadePagamentoGrupoConst _modalidadePagamentoGrupoConst = ModalidadePagamentoGrupo.RetornarModalidadePagamentoGrupo(t11.Substring(0, 2));
                            if(_modalidadePagamentoGrupoConst != null)
                                cupom.Transacao.InsereRetorno(new RetornoSitef(731, 1, _modalidadePagamentoGrupoConst.Nome), true);


                            cupom.Transacao.InsereRetorno(new RetornoSitef(732, 0, t11.Substring(2, 2)), true);

                            ModalidadePagamentoSubGrupoConst _modalidadePagamentoSubGrupoConst = ModalidadePagamentoSubGrupo.RetornarModalidadePagamentoSubGrupo(t11.Substring(2, 2));
                            if (_modalidadePagamentoSubGrupoConst!= null)
                                cupom.Transacao.InsereRetorno(new RetornoSitef(732, 1, _modalidadePagamentoSubGrupoConst.Nome), true);
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.DataComprovanteReceita))
                        {
                            // Characters 6–7, 4–5 and 0–3 are concatenated, so an eight-digit
                            // year-month-day prefix becomes day-month-year under code 22.
                            // Everything after the eighth character goes to code 23. The value
                            // needs at least eight characters for these substrings. getTefValues
                            // later joins 22 and 23 into Data_Comprovante.
                            string _data = t.Substring(6, 2) + t.Substring(4, 2) + t.Substring(0, 4);
                            cupom.Transacao.InsereRetorno(new RetornoSitef(22, 0, _data), true);

                            var _hora = t.Substring(8);
                            cupom.Transacao.InsereRetorno(new RetornoSitef(23, 0, _hora), true);

                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.CodigoBandeiraReceita))
                        {
                            if (t.isNotEmpty())
                            {
                                cupom.Transacao.InsereRetorno(new RetornoSitef(748, 1, t), true);


                                // The raw text is stored at 748/1, and its integer conversion
                                // selects the name stored at 748/2. getTefValues later checks
                                // 748/2 to switch the card administrator.
                                BandeiraPadraoConst _bandeiraPadraoConst = BandeiraPadrao.RetornarBandeiraPadrao(t.toInt());
                                if (_bandeiraPadraoConst != null)
                                    cupom.Transacao.InsereRetorno(new RetornoSitef(748, 2, _bandeiraPadraoConst.NomeTipoCodigo), true);
                            }
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.CodigoAdquirRedeReceita))
                        {
                            if (t.isNotEmpty())
                            {
                                // The same text is kept in _pixQrCode and written to 748/0, the
                                // slot that InformacoesEspecificasDaAutomacao also writes.
                                _pixQrCode = t;
                                cupom.Transacao.InsereRetorno(new RetornoSitef(748, 0, t), true);
                            }
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.InformacoesParaImpressora512))
                        {
                            // Splitting on both '\n' and '\r' turns a CRLF pair into an empty
                            // entry. For example, "A\r\nB" gives ["A", "", "B"], so 712/0 stores
                            // "3" and 713/0..2 hold the three lines, including the blank one.
                            var data = t.Split(new char[] { '\n', '\r' });
                            cupom.Transacao.InsereRetorno(new RetornoSitef(712, 0, data.Length.ToString()), true);

                            for (int j = 0; j < data.Length; j++)
                            {
                                cupom.Transacao.InsereRetorno(new RetornoSitef(713, j, data[j]), true);
                            }

                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.InformacoesParaImpressora1024))
                        {
                            // Same splitting as the 512 variant, but the count goes to code 714
                            // and the lines to code 715.
                            var data = t.Split(new char[] { '\n', '\r' });
                            cupom.Transacao.InsereRetorno(new RetornoSitef(714, 0, data.Length.ToString()), true);

                            for (int j = 0; j < data.Length; j++)
                            {
                                cupom.Transacao.InsereRetorno(new RetornoSitef(715, j, data[j]), true);
                            }
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.Tipodecomprovanteprint))
                        {
                            if (t.isNotEmpty())
                            {

                                ComprovanteTipoConst comprovanteTipoConst = ComprovanteTipo.RetornarComprovanteTipo(t);
                                if (comprovanteTipoConst != null)
                                {
                                    // Index 1 of codes 712 and 714 carries the receipt type name,
                                    // while index 0 of the same codes holds the line counts
                                    // written by the printer-information branches.
                                    cupom.Transacao.InsereRetorno(new RetornoSitef(712, 1, comprovanteTipoConst.CodigoNome), true);
                                    cupom.Transacao.InsereRetorno(new RetornoSitef(714, 1, comprovanteTipoConst.CodigoNome), true);
                                }
                            }


                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.InstituicaoAutorizadora))
                        {
                            // The raw authorizer code goes to 10/0, and its name goes to 10/1 when
                            // RedeAutorizadora recognises it.
                            cupom.Transacao.InsereRetorno(new RetornoSitef(10, 0, t), true);

                            var redeAutorizadoraConst = RedeAutorizadora.RetornarAutorizadora(t);
                            if (redeAutorizadoraConst != null)
                                cupom.Transacao.InsereRetorno(new RetornoSitef(10, 1, redeAutorizadoraConst.Nome), true);
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.Bandeira))
                        {
                            // Writes the same 748/1 and 748/2 slots as CodigoBandeiraReceita, but
                            // without the empty-text guard.
                            cupom.Transacao.InsereRetorno(new RetornoSitef(748, 1, t), true);


                            BandeiraPadraoConst _bandeiraPadraoConst = BandeiraPadrao.RetornarBandeiraPadrao(t.toInt());
                            if (_bandeiraPadraoConst != null)
                                cupom.Transacao.InsereRetorno(new RetornoSitef(748, 2, _bandeiraPadraoConst.NomeTipoCodigo), true);
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.NumeroCartaoBin))
                        {
                            // The BIN goes to 13/0 and the PAN to 13/1. NumeroPan is in
                            // isCampoSigiloso, so its text is masked in the log.
                            cupom.Transacao.InsereRetorno(new RetornoSitef(13, 0, t), true);
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.NsuSitef))
                        {
                            cupom.Transacao.InsereRetorno(new RetornoSitef(12, 0, t), true);
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.NumeroPan))
                        {
                            cupom.Transacao.InsereRetorno(new RetornoSitef(13, 1, t), true);
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.InformacoesEspecificasDaAutomacao))
                        {
                            cupom.Transacao.InsereRetorno(new RetornoSitef(748, 0, t), true);
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.CodigoAutorizadorRedeReceita))
                        {
                            cupom.Transacao.InsereRetorno(new RetornoSitef(739, 0, t), true);
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.DadosCarteiraDigitalTipoPagamento))
                        {
                            if (t.isNotEmpty())
                            {
                                // The raw wallet payment type is stored at 749/0. When
                                // CarteiraDigitalTipoPagamento knows the integer value, its
                                // code-and-name text goes to 749/1.
                                cupom.Transacao.InsereRetorno(new RetornoSitef(749, 0, t), true);

                                var _carteiraDigitalTipoPagamentoConst = CarteiraDigitalTipoPagamento.RetornarTipoPagamento(t.toInt());
                                if (_carteiraDigitalTipoPagamentoConst != null)
                                    cupom.Transacao.InsereRetorno(new RetornoSitef(749, 1, _carteiraDigitalTipoPagamentoConst.CodigoNome), true);
                            }
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.DadosCarteiraDigitalTipoDocumento))
                        {
                            if (t.isNotEmpty())
                            {
                                cupom.Transacao.InsereRetorno(new RetornoSitef(750, 0, t), true);

                                var _carteiraDigitalTipoVoucherConst = CarteiraDigitalTipoVoucher.RetornarTipoVoucher(t.toInt());
                                if (_carteiraDigitalTipoVoucherConst != null)
                                    cupom.Transacao.InsereRetorno(new RetornoSitef(750, 1, _carteiraDigitalTipoVoucherConst.CodigoNome), true);
                            }
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.QuantidadeParcelasAdm))
                        {
                            // Stored under code 27, which getTefValues reads back as
                            // Codigo_Controle.
                            cupom.Transacao.InsereRetorno(new RetornoSitef(27, 0, t), true);
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.SatNfceTipoCartao))
                        {
                            if (t.isNotEmpty())
                                cupom.Transacao.InsereRetorno(new RetornoSitef(600, 0, t), true);
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.SatNfceBandeira))
                        {
                            if (t.isNotEmpty())
                            {
                                cupom.Transacao.InsereRetorno(new RetornoSitef(601, 0, t), true);

                                var _satNfceBandeiraConst = SatNfceBandeira.RetornarSatNfceBandeira(t.toInt());
                                if (_satNfceBandeiraConst != null)
                                    cupom.Transacao.InsereRetorno(new RetornoSitef(601, 1, _satNfceBandeiraConst.CodigoNome), true);
                            }
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.SatNfceRede))
                        {
                            if (t.isNotEmpty())
                                cupom.Transacao.InsereRetorno(new RetornoSitef(602, 0, t), true);
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.SatNfceCredenciadora))
                        {
                            if (t.isNotEmpty())
                            {
                                cupom.Transacao.InsereRetorno(new RetornoSitef(603, 0, t), true);

                                var _satNfceCredenciadoraConst = SatNfceCredenciadora.RetornarSatNfceCredenciadora(t.toInt());
                                if (_satNfceCredenciadoraConst != null)
                                    cupom.Transacao.InsereRetorno(new RetornoSitef(603, 1, _satNfceCredenciadoraConst.CodigoNomeCnpj), true);
                            }
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.IdentificadorPagbank))
                        {
                            cupom.Transacao.InsereRetorno(new RetornoSitef(740, 0, t), true);
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.LocalObtencaoChaveReceita))
                        {
                            // The four-character padded value has its two halves swapped. For
                            // example, "0102" becomes "0201", and "7" becomes "7000" and then
                            // "0070".
                            var t2 = t.PadRight(4, '0');

                            cupom.Transacao.InsereRetorno(new RetornoSitef(747, 0, t2.Substring(2, 2) + t2.Substring(0, 2)), true);
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.ShipayInformacoesreceita))
                        {
                            cupom.Transacao.InsereRetorno(new RetornoSitef(741, 0, t), true);
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.EmvSequenceFileNumberGenerated))
                        {
                            // Code 7 index 38 is the row LeituraCampoAberto reads back as its
                            // result. The field type is also masked in the log.
                            cupom.Transacao.InsereRetorno(new RetornoSitef(7, 38, t), true);
                        }
                    }
                    else if (Comando.Equals((int)SiTefProximoComandoEnumerator.DigitacaoAbortada))
                    {
                        // Aborted typing and automation-finished notices only show the text.
                        // Nothing is answered.
                        reportMensagem(progressoParameter, t);
                    }
                    else if (Comando.Equals((int)SiTefProximoComandoEnumerator.FinalizadoNaAutomacao))
                    {
                        reportMensagem(progressoParameter, t);
                    }
                    else if (Comando.Equals((int)SiTefProximoComandoEnumerator.ObterConfirmacao))
                    {
                        // The check lowercases the text and looks for a substring. Once set, the
                        // flag persists until the abort check below clears it.
                        if (t.isNotEmpty() && t.ToLower().Contains("solicite a leitura do qr code no pinpad utilizando o smartphone"))
                            _maquinaPagamento = true;

                        reportMensagem(progressoParameter, t);

                        // When this fires, _cancelarTransacao becomes true, because the condition
                        // already requires Executando_TEF to be false. The QR flag is cleared so
                        // the abort is not repeated.
                        if (_maquinaPagamento && !Login.get.Executando_TEF)  // Abortamos a transação quando na máquina de pagamento aparecer a mensagem ----- Solicite a leitura do QRCode no Pinpad utilizando o Smartphone -------
                        {
                            _cancelarTransacao = !Login.get.Executando_TEF;
                            _maquinaPagamento = false;
                        }

                    }
                    else if (Comando.Equals((int)SiTefProximoComandoEnumerator.ExibirMenu))
                    {
                        // The menu title is kept in TefInput.Titulo, and containsTituloValue
                        // matches later menu prompts against it. Automatic menu choices therefore
                        // depend on this command arriving before the menu options.
                        TefInput.Titulo = t;
                    }
                    else if (Comando.Equals((int)SiTefProximoComandoEnumerator.InsereCodigoEAN))
                    {
                        // The text is blanked before reporting, so barcode and EAN requests show
                        // an empty status instead of the library's prompt.
                        t = string.Empty;
                        reportMensagem(progressoParameter, t);
                    }
                    else if (Comando.Equals((int)SiTefProximoComandoEnumerator.ObtemCodigoEAN))
                    {
                        t = string.Empty;
                        reportMensagem(progressoParameter, t);
                    }
                    else if (Comando.Equals((int)SiTefProximoComandoEnumerator.ObtemCodigoBarras))
                    {
                        t = string.Empty;
                        reportMensagem(progressoParameter, t);
                    }
                    else if (Comando.Equals((int)SiTefProximoComandoEnumerator.RemoveMenu))
                    {
                        // Clearing the title keeps a stale menu title from steering the next
                        // automatic menu choice.
                        TefInput.Titulo = string.Empty;
                    }
                    else if (Comando.Equals((int)SiTefProximoComandoEnumerator.ObterConfirmacao2))
                    {
                        TefInput.Titulo = string.Empty;
                    }

                    else if (Comando.Equals((int)SiTefProximoComandoEnumerator.DoSiTefInteractiveEXComSaida))
                    {
                        // Yes/no question. With UI control, the answer is true.toShortInverse()
                        // when a cancel is pending or the text asks to confirm cancellation. For
                        // CartaoGenerico it comes from the payment form's ComEntradaObrigatoria.
                        // Otherwise an empty answer is sent.
                        if (isUsingUIContol)
                        {
                            if (_cancelarTransacao || t.ToLower().Contains("Confirma Cancelamento".ToLower()))
                                respostaSitef = true.toShortInverse().ToString();
                            else if(TipoCampo.Equals((int)SiTefTipoCampoEnumerator.CartaoGenerico))
                                respostaSitef = movimentoFinanceiro.Forma_Pagamento.ComEntradaObrigatoria.toShortInverse().ToString();
                        }
                        else
                        {
                            TefInput.Titulo = t;
                            TefInput.IsSimNao = true;
                            // Opening the window sets Executando_TEF again and drops a pending
                            // cancel, so an earlier cleared flag does not abort right after the
                            // user answers.
                            if (Login.get.isNotExecutandoTef())
                            {
                                Login.get.Executando_TEF = true;
                                _cancelarTransacao = false;
                            }

                            progressoParameter.ProgressoShowInput.Report(true);
                            TefInput.IsWindowOpened = true;

                            // Blocks the calling thread, polling every 100 ms, until TefInput
                            // reports that it is no longer waiting for the user.
                            while (TefInput.isAguardarInputUsuario())
                                Thread.Sleep(100);

                            respostaSitef = TefInput.Retorno;
                            voltarAoMenuAnterior = TefInput.Voltar;
                            // setDefaultValues resets the shared TefInput state for the next
                            // prompt, so Retorno and Voltar must be read before it.
                            TefInput.setDefaultValues();
                        }
                    }
                    else if (Comando.Equals((int)SiTefProximoComandoEnumerator.DoSiTefInteractiveEXComSaidaMenu))
                    {
                        if (isUsingUIContol)
                        {
                            // The first matching title wins. Titles are compared after lowercasing
                            // and removing special characters. For a cancellation, Pix selects
                            // option "11", a debit administrator selects "debito" and anything
                            // else selects "credito". getMenuValue returns the code before ':' of
                            // the chosen option.
                            if (containsTituloValue("Selecione o tipo do Cartao"))
                                respostaSitef = getMenuValue(t, "magnetico");
                            else if(containsTituloValue("Selecione a forma de pagamento"))
                                respostaSitef = getMenuValue(t, getFormaPagamentoCartaoOrPix(movimentoFinanceiro));
                            else if (containsTituloValue("Selecione o tipo de cancelamento"))
                                respostaSitef = getMenuValue(t, movimentoFinanceiro.isPix() ? "11" :  movimentoFinanceiro.AdministradoraCartao.isDebito() ? "debito" : "credito");
                            else if (movimentoFinanceiro.Movimento_TEF.Ide.isNotEmpty() && containsTituloValue("Carteira Digital"))
                                respostaSitef = getMenuValue(t, getValueFromMovimentoTef(movimentoFinanceiro.Movimento_TEF, (int)CodigoNtkEnumerator.BandeiraReceita, 0));
                            else if (containsTituloValue("Carteira Digital") && movimentoFinanceiro.AdministradoraCartao.ShipayPixDict.isNotEmpty())
                                respostaSitef = getMenuValue(t, movimentoFinanceiro.AdministradoraCartao.ShipayPixDict);

                            // No rule matched or no option contained the text, so the user picks
                            // from the raw option list.
                            if (respostaSitef.isEmpty())
                                showTefInputOpcoes(t, progressoParameter, ref respostaSitef, ref voltarAoMenuAnterior);
                        }
                        else
                            showTefInputOpcoes(t, progressoParameter, ref respostaSitef, ref voltarAoMenuAnterior);

                    }
                    else if (Comando.Equals((int)SiTefProximoComandoEnumerator.DoSiTefInteractiveEXComSaidaMensagem))
                    {
                        if (isUsingUIContol)
                        {
                            // With UI control, an empty message is shown as a placeholder. "Excede
                            // Prazo" clears Executando_TEF, so the check at the top of the next
                            // pass raises the cancel. "Cancelado cliente" raises it directly. The
                            // answer is always empty.
                            if (t.isEmpty())
                                t = "Aguarde .....";
                            else if (t.Contains("Excede Prazo"))
                                Login.get.Executando_TEF = false;
                            else if (t.Contains("Cancelado cliente"))
                                _cancelarTransacao = true;

                            respostaSitef = string.Empty;
                            reportMensagem(progressoParameter, t);
                        }
                        else
                        {
                            // Without UI control, an OK-only window is shown, and the answer stays
                            // empty whatever the user does.
                            TefInput.Titulo = t;
                            TefInput.IsOnlyOk = true;

                            if (Login.get.isNotExecutandoTef())
                            {
                                Login.get.Executando_TEF = true;
                                _cancelarTransacao = false;
                            }
                            progressoParameter.ProgressoShowInput.Report(true);
                            TefInput.IsWindowOpened = true;

                            while (TefInput.isAguardarInputUsuario())
                                Thread.Sleep(100);

                            TefInput.setDefaultValues();
                        }
                    }
                    else if (Comando.Equals((int)SiTefProximoComandoEnumerator.EnviaCampoObtidoConformeParametrizado))
                    {
                        // Open-field read parameters are filled from campoAberto, which only
                        // LeituraCampoAberto supplies. Each answer is also recorded in the return
                        // list under fixed code/index pairs, except the inactivity timeout.
                        if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.LeitorAberto))
                        {
                            // The configured message type is turned into the pinpad text by
                            // CampoAbertoMsg, and that text is both sent and stored at 1/3.
                            respostaSitef = CampoAbertoMsg.RetornarMensagemPinPad(campoAberto.MensagemExibidaPinPad);

                            cupom.Transacao.InsereRetorno(new RetornoSitef(1, 2, "01"), true);
                            cupom.Transacao.InsereRetorno(new RetornoSitef(1, 3, respostaSitef), true);
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.LeitorAbertoTamanhoMinimo))
                        {
                            respostaSitef = campoAberto.TamanhoMinimo.ToString();

                            cupom.Transacao.InsereRetorno(new RetornoSitef(3, 4, respostaSitef), true);
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.LeitorAbertoTamanhoMaximo))
                        {
                            respostaSitef = campoAberto.TamanhoMaximo.ToString();

                            cupom.Transacao.InsereRetorno(new RetornoSitef(5, 6, respostaSitef), true);
                        }
                        else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.LeitorAbertoTempoEspera))
                        {
                            respostaSitef = campoAberto.TempoEsperaInatividade.ToString();
                        }
                    }
                    else if (Comando.Equals((int)SiTefProximoComandoEnumerator.DoSiTefInteractiveEX))
                    {
                        if (isUsingUIContol)
                        {
                            if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.QuantidadeChequesOuParcelas))
                            {
                                // The installment count is passed through atLeastOne before being
                                // sent. Code 18 is recorded only when more than one installment
                                // was chosen, and getTefValues reads it back as Qtd_Parcelas.
                                respostaSitef = movimentoFinanceiro.Cartao_Qtde.atLeastOne().ToString();

                                if(movimentoFinanceiro.Cartao_Qtde > 1)
                                    cupom.Transacao.InsereRetorno(new RetornoSitef(18, 0, movimentoFinanceiro.Cartao_Qtde.ToString()), true);
                            }

                            else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.DataComprovante1))
                                respostaSitef = movimentoFinanceiro.Movimento_TEF.Data_Comprovante.toStringDataWithoutDivisor();

                            else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.Nsu))
                                respostaSitef = movimentoFinanceiro.Movimento_TEF.NSU;

                            else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.DataAprimoradaNPreDatado))
                                respostaSitef = DateTime.Now.Date.AddDays(30 * movimentoFinanceiro.Cartao_Qtde.atLeastOne()).toStringDataWithoutDivisor();

                            else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.EntradaValorData))
                                respostaSitef = DateTime.Now.Date.AddDays(movimentoFinanceiro.AdministradoraCartao.DiasDemaisParcelas).toStringDataWithoutDivisor();

                            // CCData and CCDataVencimento are excluded from the fallback, so an
                            // empty answer is sent instead of opening the window.
                            if (respostaSitef.isEmpty() && !tiposInputToIgnore().Contains(TipoCampo))
                                showTefInputDigitado(t, progressoParameter, TipoCampo, TamMinimo, TamMaximo, ref respostaSitef, ref voltarAoMenuAnterior);
                        }
                        else
                            showTefInputDigitado(t, progressoParameter, TipoCampo, TamMinimo, TamMaximo, ref respostaSitef, ref voltarAoMenuAnterior);
                    }
                    else if (Comando.Equals((int)SiTefProximoComandoEnumerator.DoSiTefInteractiveEXComSaidaTAM))
                    {
                        if (isUsingUIContol)
                        {
                            // Asking for the original transaction value, or any prompt containing
                            // "Digite o valor", is answered with the movement's Valor to two
                            // decimals. The automation-supplied amount field gets valorTroco
                            // instead. Both fall back to a decimal input window when empty.
                            if (t.Equals("Forneca o valor da transacao original") || t.Contains("Digite o valor"))
                                respostaSitef = movimentoFinanceiro.Valor.toStringFormat(2);
                            else if (TipoCampo.Equals((int)SiTefTipoCampoEnumerator.ValorDaTransacaoInformadoPelaAutomacao))
                                respostaSitef = valorTroco.toStringFormat(2);

                            if (respostaSitef.isEmpty() && !tiposInputToIgnore().Contains(TipoCampo))
                                showTefInputDigitado(t, progressoParameter, TipoCampo, TamMinimo, TamMaximo, ref respostaSitef, ref voltarAoMenuAnterior, SiTefInputTipoEnumerator.Decimal);
                        }
                        else
                            showTefInputDigitado(t, progressoParameter, TipoCampo, TamMinimo, TamMaximo, ref respostaSitef, ref voltarAoMenuAnterior, SiTefInputTipoEnumerator.Decimal);
                    }
                    else if (Comando.Equals((int)SiTefProximoComandoEnumerator.DoSiTefInteractiveEXComSaidaAdicional))
                    {
                        // Additional output text, such as a QR code string, is forwarded to
                        // ProgressoPixQrCode. The finishing command reports an empty string, which
                        // the display side uses to close.
                        progressoParameter.ProgressoPixQrCode.Report(t);
                    }
                    else if (Comando.Equals((int)SiTefProximoComandoEnumerator.DoSiTefInteractiveEXComSaidaAdicionalFinaliza))
                    {
                        progressoParameter.ProgressoPixQrCode.Report(string.Empty);
                        _pixQrCode = string.Empty;
                    }
                }

                // Going back takes precedence over a pending cancel. In that case the cancel flag
                // stays set and is sent on a later pass.
                if (voltarAoMenuAnterior)
                    Continua = 1;
                else if (_cancelarTransacao)
                {
                    _cancelarTransacao = false;
                    Continua = -1;
                }

                // Sensitive field values from ObtemDado, and every typed answer to
                // DoSiTefInteractiveEX, are logged as asterisks of the same length. For example,
                // "1234" is logged as "****".
                string mensagemLog = Comando.Equals((int)SiTefProximoComandoEnumerator.ObtemDado) && isCampoSigiloso(TipoCampo) ? mascararValor(t) : t;
                string respostaLog = Comando.Equals((int)SiTefProximoComandoEnumerator.DoSiTefInteractiveEX) ? mascararValor(respostaSitef) : respostaSitef;

                var log = $"{DateTime.Now} - Comando: {Comando} - tipo campo: {TipoCampo} - mensagem: {mensagemLog} - retornos: {respostaLog}" + Environment.NewLine;
                File.AppendAllText(getTempFilePath(cupom), log);
                logProgresso.Add(log);
                // The answer is ASCII-encoded, so non-ASCII characters become '?', and padded with
                // NULs to 20000 bytes. An empty answer sends an all-NUL buffer. The answer must
                // stay within 20000 characters.
                Buffer = System.Text.Encoding.ASCII.GetBytes(respostaSitef + new string('\0', 20000 - respostaSitef.Length));

            } while (retornoContinua.Equals((int)SiTefRetornoIniciaFuncaoEnumerator.SiTefProximoComando));


            // Returns the library's final code, never SiTefProximoComando, because the loop only
            // exits on a different value.
            return retornoContinua;
        }

        /// <summary>
        /// Parses the sale's serialized return list, written by getTefValues, and returns the first
        /// value with the given code and index, or an empty string when none matches.
        /// </summary>
        private static string getValueFromMovimentoTef(Movimento_TEF movimento_TEF, int codigo, int indice)
        {
            var retornos = JsonConvert.DeserializeObject<List<RetornoSitef>>(movimento_TEF.Arq_Confirmacao_Venda);

            var retorno = retornos.Find(i => i.Codigo.Equals(codigo) && i.Indice.Equals(indice));

            return retorno?.Valor ?? string.Empty;
        }

        /// <summary>
        /// One log file per document number under the branch's TEF folder. It is shared by the loop
        /// and appendLog.
        /// </summary>
        private static string getTempFilePath(CupomSitef cupom) => Path.Combine(Login.get.Filial.Caminho_TEF, cupom.DocumentoVinculado + ".txt");

        private static void appendLog(CupomSitef cupom, string mensagem) => File.AppendAllText(getTempFilePath(cupom), $"{DateTime.Now} - {mensagem} {Environment.NewLine}");

        /// <summary>
        /// Typed-field types answered with an empty value under UI control instead of opening the
        /// input window.
        /// </summary>
        private static long[] tiposInputToIgnore() => new long[] { (int)SiTefTipoCampoEnumerator.CCData, (int)SiTefTipoCampoEnumerator.CCDataVencimento };

        /// <summary>
        /// Field types whose ObtemDado text is masked in the per-document log.
        /// </summary>
        private static bool isCampoSigiloso(long tipoCampo) => new long[] { (int)SiTefTipoCampoEnumerator.NumeroPan, (int)SiTefTipoCampoEnumerator.ValidadeCartao, (int)SiTefTipoCampoEnumerator.EmvSequenceFileNumberGenerated }.Contains(tipoCampo);

        /// <summary>
        /// Null or empty values are returned unchanged, and anything else becomes asterisks of
        /// equal length.
        /// </summary>
        private static string mascararValor(string valor) => string.IsNullOrEmpty(valor) ? valor : new string('*', valor.Length);

        /// <summary>
        /// The title shows the prompt followed by the field type in parentheses. The allowed length
        /// comes from the library's minimum and maximum, and the input kind defaults to integer.
        /// Results are returned through the ref parameters before TefInput is reset.
        /// </summary>
        private static void showTefInputDigitado(string mensagem, TefProgressoParameter progressoParameter, long tipoCampo, int tamanhoMinimo, int tamanhoMaximo, ref string respostaSitef, ref bool voltarAoMenuAnterior, SiTefInputTipoEnumerator tipoInput = SiTefInputTipoEnumerator.Inteiro)
        {
            TefInput.Titulo = $"{mensagem} ({tipoCampo})";
            TefInput.TamanhoInputRange = new Util.Collections.IntRangeVr(tamanhoMinimo, tamanhoMaximo);
            TefInput.TipoInput = tipoInput;
            progressoParameter.ProgressoShowInput.Report(true);
            TefInput.IsWindowOpened = true;

            while (TefInput.isAguardarInputUsuario())
                Thread.Sleep(100);

            respostaSitef = TefInput.Retorno;
            voltarAoMenuAnterior = TefInput.Voltar;
            TefInput.setDefaultValues();
        }

        /// <summary>
        /// TefInput.Opcoes receives the library's raw option list, the ';'-separated "code:text"
        /// form that getMenuValue also parses.
        /// </summary>
        private static void showTefInputOpcoes(string mensagem, TefProgressoParameter progressoParameter, ref string respostaSitef, ref bool voltarAoMenuAnterior)
        {
            TefInput.Opcoes = mensagem;

            progressoParameter.ProgressoShowInput.Report(true);
            TefInput.IsWindowOpened = true;

            while (TefInput.isAguardarInputUsuario())
                Thread.Sleep(100);

            respostaSitef = TefInput.Retorno;
            voltarAoMenuAnterior = TefInput.Voltar;
            TefInput.setDefaultValues();
        }

        /// <summary>
        /// Picks the text searched for in the payment-form menu. A debit card whose administrator
        /// allows post-dated debit gets "pre-datado". Otherwise one installment, or zero raised by
        /// atLeastOne, gives "a vista". Several installments give "parcelado" for debit and
        /// "estabelecimento" for credit.
        /// </summary>
        private static string getFormaPagamentoCartaoOrPix(Movimento_Financeiro movimentoFinanceiro)
        {
            if (movimentoFinanceiro.isCartaoDebito() && movimentoFinanceiro.AdministradoraCartao.DebitoPreDatado)
                return "pre-datado";
            else if (movimentoFinanceiro.Cartao_Qtde.atLeastOne().Equals(1))
                return "a vista";
            else
                return movimentoFinanceiro.isCartaoDebito() ? "parcelado" : "estabelecimento";

        }

        /// <summary>
        /// With a splash screen, the text goes to CommonVr. Otherwise it goes through
        /// ProgressoMensagem.
        /// </summary>
        private static void reportMensagem(TefProgressoParameter progressoParameter, string mensagem)
        {
            if (progressoParameter.UsesSplashScreen)
                CommonVr.setTefSplashScreenState(mensagem);
            else
                progressoParameter.ProgressoMensagem.Report(mensagem);
        }

        /// <summary>
        /// Reads one value typed on the pinpad. The read starts function 789 with header "LCA",
        /// seeds the return list, and runs the loop with the campoAberto parameters. On success it
        /// returns the value stored at code 7 index 38 and restores the pinpad's permanent message
        /// when pinpad checking is enabled. On a non-zero failure it shows the status for four
        /// seconds and returns an empty string.
        /// </summary>
        public static string LeituraCampoAberto(CampoAberto _campoAberto)
        {
            Login.get.Executando_TEF = true;
            CupomSitef cupom = new CupomSitef() { DocumentoVinculado = TefBLL.genNumIdentificacao() };

            TefProgressoParameter progressoParameter = new TefProgressoParameter() { UsesSplashScreen = true };
            Movimento_Financeiro financeiro = new Movimento_Financeiro();
            cupom.Transacao = DefinirTefTransacao();
            CampoAberto campoAberto = _campoAberto;
            string retorno = string.Empty;
            // The "LCA" header makes FazerRequisicao drop any additional parameters.
            int status = FazerRequisicao(789, "LCA", documento: cupom.DocumentoVinculado);

            if (status.Equals((int)SiTefRetornoIniciaFuncaoEnumerator.SiTefProximoComando))
            {
                // The transaction is recreated after a successful start, so the seeded rows below
                // are its first entries.
                cupom.Transacao = DefinirTefTransacao();
                cupom.Transacao.InsereRetorno(new RetornoSitef(0, 0, "LCA"), true);
                cupom.Transacao.InsereRetorno(new RetornoSitef(2, 0, string.Empty), true);
                cupom.Transacao.InsereRetorno(new RetornoSitef(2, 1, cupom.Transacao.IdentificadorTransacao.ToString()), true);
                cupom.Transacao.InsereRetorno(new RetornoSitef(3, 0, "0,00"), true);
                cupom.Transacao.InsereRetorno(new RetornoSitef(4, 0, "0"), true);
                cupom.Transacao.InsereRetorno(new RetornoSitef(718, 0, "IP" + Login.get.ConfiguracaoSitef.Terminal), true);
                cupom.Transacao.InsereRetorno(new RetornoSitef(719, 0, Login.get.ConfiguracaoSitef.CodigoEmpresa), true);
                
                status = BLL.Tef.SoftwareExpress.SiTefCoreBLL.ContinuarRequisicao(progressoParameter, financeiro, cupom, campoAberto);
                
                if (status.Equals((int)SiTefRetornoIniciaFuncaoEnumerator.TransacaoAutorizadaOuOperacaoRealizadaComSucesso))
                {
                    campoAberto = null;
                    retorno = cupom.Transacao.Retornos.FirstOrDefault(p => p.Codigo.Equals(7) && p.Indice.Equals(38))?.Valor ?? string.Empty;

                    if (Login.get.ConfiguracaoSitef.VerificarPinpad)
                        EscreveMensagemPermanentePinPad(Login.get.ConfiguracaoSitef.PinpadMensagem);
                }

                else if (status.isNotZero())
                {
                    CommonVr.setTefSplashScreenState(getStatusMessage(status));
                    Thread.Sleep(4000);
                }
            }

            return retorno;
        }

        public static string getCampoAberto(bool isCpf)
        {
            // A CPF read expects 11 characters and a CNPJ read 14, each with its own pinpad
            // message type.
            var tamanho = isCpf ? 11 : 14;
            var tipoMensagem = isCpf ? SiTefTipoMensagemEnumerator.EaCpfCliente : SiTefTipoMensagemEnumerator.EaCnpjAdquirente;

            CampoAberto campoAberto = new CampoAberto(tipoMensagem, tamanho);

            var retorno = LeituraCampoAberto(campoAberto);

            CommonVr.hideSplashScreen();

            return retorno;
        }

        public static string getCampoAbertoTelefone()
        {
            // Phone numbers accept 10 or 11 characters. The splash screen that LeituraCampoAberto
            // used is hidden afterwards.
            CampoAberto campoAberto = new CampoAberto(SiTefTipoMensagemEnumerator.Telefone, 10, 11);

            var retorno = LeituraCampoAberto(campoAberto);

            CommonVr.hideSplashScreen();

            return retorno;
        }

        /// <summary>
        /// Starts a library function. "CRT" requests get "{DevolveStringQRCode=1}" appended unless
        /// QrCodePinpad is set. "LCA" requests send no additional parameters. The fiscal date and
        /// time come from the current clock, the value is formatted with two decimals and the
        /// operator is the logged user's Apelido.
        /// </summary>
        private static int FazerRequisicao(int funcao, string header, decimal valor = 0, string documento = "", string parametrosAdicionais = "")
        {
            if (header.Contains("CRT") && !Login.get.ConfiguracaoSitef.QrCodePinpad)
                parametrosAdicionais += "{DevolveStringQRCode=1}";

            if (header.Contains("LCA"))
                parametrosAdicionais = string.Empty;

            DateTime dt = DateTime.Now;
            string data = dt.toStringDataWithoutDivisorInvertido();
            string hora = dt.toStringHoraWithoutDivisor();
            string _valor = valor.toStringFormat(2);

            return IniciaFuncaoSiTefInterativo(funcao, _valor, documento, data, hora, Login.get.copyUser.Apelido, parametrosAdicionais);
        }

        private static TransacaoSitef DefinirTefTransacao(string _documentoVinculado = "", decimal _valor = 0) => new TransacaoSitef()
        {
            DocumentoVinculado = _documentoVinculado,
            ValorTransacao = _valor
        };

        /// <summary>
        /// Reads CliSiTef.ini into Login.get.ConfiguracaoSitef and configures the library.
        /// ParametrizacaoCorreta leads to the pinpad check. A positive code returns its description
        /// at once, and zero or negative codes continue. If a marker file remains from an
        /// interrupted transaction, that document is finalized without confirmation and a retry
        /// message is returned. Otherwise the result is the pinpad-disconnected description or an
        /// empty string.
        /// </summary>
        public static string InicializarTef()
        {
            if (!File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CliSiTef.ini")))
                return "O arquivo CliSiTef.ini não foi encontrado";

            Login.get.ConfiguracaoSitef = getConfigSitefFromFile();
            // The terminal is prefixed with "IP", the same form seeded into code 718 by each
            // operation. Both CNPJs are passed in the ParmsClient block.
            int retorno = ConfiguraIntSiTefInterativoEx(Login.get.ConfiguracaoSitef.IpServidorSitef, Login.get.ConfiguracaoSitef.CodigoEmpresa, "IP" + Login.get.ConfiguracaoSitef.Terminal, "0", $"[ParmsClient=1={Login.get.ConfiguracaoSitef.CnpjEmpresa};2={Login.get.ConfiguracaoSitef.CnpjSoftwareHouse}]");

            if (retorno.Equals((int)SiTefRetornoIniciaFuncaoEnumerator.ParametrizacaoCorreta))
                retorno = VerificarEscreverMsgPinPad();
            else if (retorno.isGreaterThanZero())
                return ((SiTefRetornoIniciaFuncaoEnumerator)retorno).toStringDescription();

            if (ExisteArquivoTemporario())
            {
                // The marker holds the document number of the interrupted transaction, which
                // FinalizarOperacao needs to identify it.
                var documentoVinculado = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DocumentoTef.txt"));
                CupomSitef cupom = new CupomSitef() { DocumentoVinculado = documentoVinculado, Transacao = DefinirTefTransacao() };
                FinalizarOperacao(false, cupom);
                
                ApagaArquivoTemporario();
                
                return "Erro ao efetivar a última transação TEF do SiTef. Será necessário efetuar a transação novamente.";
            }
            return retorno.Equals((int)SiTefRetornoIniciaFuncaoEnumerator.PinpadDesconectado) ? ((SiTefRetornoIniciaFuncaoEnumerator)retorno).toStringDescription() : string.Empty;
        }

        /// <summary>
        /// Each setting is taken from the first line starting with its key, using the text between
        /// the first and second '='. For example, "Porta=COM3" gives "COM3". A key missing from the
        /// file gives an empty string.
        /// </summary>
        private static CliSitefConfig getConfigSitefFromFile()
        {
            var config = new CliSitefConfig();
            var configFile = File.ReadAllLines($"{AppDomain.CurrentDomain.BaseDirectory}CliSiTef.ini");
            config.IpServidorSitef = configFile.FirstOrDefault(i => i.StartsWith("IpSiTef"))?.Split('=')?[1] ?? string.Empty;
            config.PinpadMensagem = configFile.FirstOrDefault(i => i.StartsWith("MensagemPadrao"))?.Split('=')?[1] ?? string.Empty;
            config.PinpadPorta = configFile.FirstOrDefault(i => i.StartsWith("Porta"))?.Split('=')?[1] ?? string.Empty;
            // Terminal and QR code behaviour come from the quick-sale PDV settings, falling back
            // to the Gourmet settings. QrCodePinpad is true only when the chosen setting equals
            // the Menu behaviour.
            if (Login.get.isMibevio()) { 
                config.Terminal = BLL.Configs.Venda_Rapida_PDV_ConfigBLL.getTerminalPinpad().isNotEmpty() ? BLL.Configs.Venda_Rapida_PDV_ConfigBLL.getTerminalPinpad() : BLL.Configs.Gourmet_ConfigBLL.getTerminalPinpad();
                config.QrCodePinpad = (BLL.Configs.Venda_Rapida_PDV_ConfigBLL.getQrCodePinpad().isGreaterThanZero() ? BLL.Configs.Venda_Rapida_PDV_ConfigBLL.getQrCodePinpad() : BLL.Configs.Gourmet_ConfigBLL.getQrCodePinpad()).Equals((int)ComportamentoQrCodePinpadEnumerator.Menu);
            }
            else
            {
                config.Terminal = Login.get.PDV?.TerminalPinpad ?? Login.get.Gourmet?.TerminalPinpad ?? string.Empty;
                // Without a PDV or Gourmet record, the behaviour defaults to Pergunta, which makes
                // QrCodePinpad false.
                var _qrCodePinpad = Login.get.PDV?.QrCodePinpad ?? Login.get.Gourmet?.QrCodePinpad ?? (int)ComportamentoQrCodePinpadEnumerator.Pergunta;
                config.QrCodePinpad = _qrCodePinpad.Equals((int)ComportamentoQrCodePinpadEnumerator.Menu);
            }
            return config;
        }

        /// <summary>
        /// Returns 0 when pinpad checking is off or a pinpad answers with a positive value, in
        /// which case the permanent message is written. Otherwise it returns PinpadDesconectado.
        /// </summary>
        private static int VerificarEscreverMsgPinPad()
        {
            int retorno = 0;
            if (Login.get.ConfiguracaoSitef.VerificarPinpad)
            {
                int presencaPinpad = VerificaPresencaPinPad();

                if (presencaPinpad.isGreaterThanZero())
                    EscreveMensagemPermanentePinPad(Login.get.ConfiguracaoSitef.PinpadMensagem);
                else
                    retorno = (int)SiTefRetornoIniciaFuncaoEnumerator.PinpadDesconectado;
            }
            return retorno;
        }

        /// <summary>
        /// Finalizes with the given confirmation, then records rows 729/0 "1" and 999/0 "0" even
        /// when confirma is false. When requested, it writes the .tef return file and restores the
        /// pinpad message.
        /// </summary>
        public static void confirmaTransacao(CupomSitef cupom, bool confirma = true, bool _gerarArquivo = false)
        {
            FinalizarOperacao(confirma, cupom);
            cupom.Transacao.InsereRetorno(new RetornoSitef(729, 0, "1"), true);
            cupom.Transacao.InsereRetorno(new RetornoSitef(999, 0, "0"), true);

            if (_gerarArquivo)
                GerarArquivoRetornoDaTransacao(cupom);

            if (Login.get.ConfiguracaoSitef.VerificarPinpad)
                EscreveMensagemPermanentePinPad(Login.get.ConfiguracaoSitef.PinpadMensagem);            
        }

        /// <summary>
        /// Logs the call and its result to the per-document file. The fiscal date and time sent are
        /// taken from the clock at finalization, not from the start of the transaction.
        /// </summary>
        private static void FinalizarOperacao(bool confirma, CupomSitef cupom)
        {
            String dataFiscal = DateTime.Now.toStringDataWithoutDivisorInvertido();
            String horaFiscal = DateTime.Now.toStringHoraWithoutDivisor();

            appendLog(cupom, $"Executando comando FinalizaFuncaoSiTefInterativo (confirma: {confirma.toShort()} | cupomFiscal: {cupom.DocumentoVinculado} | dataFiscal: {dataFiscal} | horaFiscal: {horaFiscal} | paramAdic: null)");

            int retornoFinaliza = FinalizaFuncaoSiTefInterativo(confirma.toShort(), cupom.DocumentoVinculado, dataFiscal, horaFiscal, null);

            appendLog(cupom, $"Retorno do comando FinalizaFuncaoSiTefInterativo: {retornoFinaliza}");
        }

        private static void GerarArquivoRetornoDaTransacao(CupomSitef cupom)
        {
            if (cupom.Transacao.Retornos.isNotEmpty())
            {
                string diretorio = Path.Combine(Login.get.Filial.Caminho_TEF, "TefRetorno");

                if (!Directory.Exists(diretorio))
                    Directory.CreateDirectory(diretorio);

                if (Directory.Exists(diretorio))
                {
                    List<RetornoSitef> retornos = cupom.Transacao.Retornos.OrderBy(p => p.Codigo).ThenBy(p => p.Indice).ToList();

                    using (StreamWriter pArquivo = File.AppendText(diretorio + @"\Tef" + cupom.TipoOperacao + "_" + cupom.DocumentoVinculado + "_T" + 1.ToString("000") + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".tef"))
                    {
                        foreach (RetornoSitef retorno in retornos)
                        {
                            pArquivo.WriteLine(retorno.getCodigoIndiceValor());
                            pArquivo.Flush();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Undoes a pending transaction by finalizing it without confirmation, then restores the
        /// pinpad message when checking is enabled.
        /// </summary>
        public static void CancelarTransacaoPendente(CupomSitef cupom)
        {
            FinalizarOperacao(false, cupom);

            if (Login.get.ConfiguracaoSitef.VerificarPinpad)
                EscreveMensagemPermanentePinPad(Login.get.ConfiguracaoSitef.PinpadMensagem);
        }

        /// <summary>
        /// Starts a "CRT" function for the movement's value, seeds the return list and runs the
        /// loop. On success it records 9/0 "0" and confirms unless isConfirmaTransacao is false. On
        /// loop failure it finalizes without confirmation, deletes the marker and throws
        /// ExceptionFP with the status text. On a start failure it reports and throws without
        /// finalizing. The QR code display is closed only on the success path.
        /// </summary>
        public static int efetuaOperacaoCartao(CupomSitef cupom, int funcao, TefProgressoParameter progressoParameter, Movimento_Financeiro movimentoFinanceiro, bool isConfirmaTransacao = true)
        {
            String parametrosAdicionais = string.Empty;


            int retorno = FazerRequisicao(funcao: funcao, header: "CRT", valor: movimentoFinanceiro.Valor, documento: cupom.DocumentoVinculado, parametrosAdicionais: parametrosAdicionais);

            if (retorno.Equals((int)SiTefRetornoIniciaFuncaoEnumerator.SiTefProximoComando))
            {
                TransacaoSitef transacaoSitef = DefinirTefTransacao(cupom.DocumentoVinculado, movimentoFinanceiro.Valor);
                cupom.Transacao = transacaoSitef;
                cupom.Transacao.InsereRetorno(new RetornoSitef(0, 0, "CRT"), true);
                cupom.Transacao.InsereRetorno(new RetornoSitef(2, 0, cupom.DocumentoVinculado), true);
                cupom.Transacao.InsereRetorno(new RetornoSitef(2, 1, transacaoSitef.IdentificadorTransacao.ToString()), true);
                cupom.Transacao.InsereRetorno(new RetornoSitef(3, 0, movimentoFinanceiro.Valor.toStringFormat(2)), true);
                cupom.Transacao.InsereRetorno(new RetornoSitef(4, 0, "0"), true);
                cupom.Transacao.InsereRetorno(new RetornoSitef(718, 0, "IP" + Login.get.ConfiguracaoSitef.Terminal), true);
                cupom.Transacao.InsereRetorno(new RetornoSitef(719, 0, Login.get.ConfiguracaoSitef.CodigoEmpresa), true);
                retorno = ContinuarRequisicao(progressoParameter, movimentoFinanceiro, cupom);
                appendLog(cupom, $"Saindo do loop. Retorno da dll: {retorno}");

                if (retorno.Equals((int)SiTefRetornoIniciaFuncaoEnumerator.TransacaoAutorizadaOuOperacaoRealizadaComSucesso))
                {
                    appendLog(cupom, $"Inserindo retorno da transação (009-000 = 0)");
                    cupom.Transacao.InsereRetorno(new RetornoSitef(9, 0, "0"), true);
                    appendLog(cupom, $"Confirmando transação");
                    if (isConfirmaTransacao) 
                        confirmaTransacao(cupom, true);
                    appendLog(cupom, $"Transação confirmada");
                }
                else
                {
                    // confirmaTransacao(false) still appends the 729 and 999 rows and restores the
                    // pinpad message before the exception is thrown.
                    confirmaTransacao(cupom, false);

                    if (ExisteArquivoTemporario())
                        ApagaArquivoTemporario();

                    throw new ExceptionFP(getStatusMessage(retorno));
                }
            }
            else
            {
                appendLog(cupom, $"Erro ao rodar o FazerRequisicao. Retorno da dll: {retorno}");
                reportMensagem(progressoParameter, getStatusMessage(retorno));

                throw new ExceptionFP(getStatusMessage(retorno));
            }

            appendLog(cupom, $"Fechando possível tela de pix");
            progressoParameter.ProgressoPixQrCode.Report(string.Empty);
            return retorno;
        }

        internal static void efetuarTefSitefDll(Movimento_Financeiro movimentoFinanceiro, TefProgressoParameter progressoParameter, bool pixSaque, decimal troco)
        {
            // Executando_TEF is set before the loop, which reads it on every pass to detect
            // external cancellation.
            Login.get.Executando_TEF = true;
            valorTroco = troco;

            // The function code is chosen in order: 124 for pixSaque, 122 for a Pix administrator,
            // 2 for debit and 3 otherwise.
            int tipoTransacao = pixSaque ? 124
                : movimentoFinanceiro.AdministradoraCartao.Pix ? 122
                : movimentoFinanceiro.AdministradoraCartao.isDebito() ? 2
                : 3;

            CupomSitef cupom = new CupomSitef { TipoOperacao = "CRT", DocumentoVinculado = TefBLL.genNumIdentificacao(), ValorTotal = movimentoFinanceiro.Valor };
            appendLog(cupom, "Criando arquivo temporário");
            // The marker is written before the library is started. If the process stops
            // mid-transaction, the next InicializarTef finds the document number and finalizes it
            // without confirmation.
            CriaArquivoTemporario(cupom);

            appendLog(cupom, $"Iniciando operação tef");
            // Failures throw from here, so the marker deletion, TEF record and valorTroco reset
            // below run only after a successful operation. The loop-failure branch deletes the
            // marker itself.
            efetuaOperacaoCartao(cupom, tipoTransacao, progressoParameter, movimentoFinanceiro);

            appendLog(cupom, $"Finalizando operação tef");

            appendLog(cupom, $"Apagando arquivo temporário");
            ApagaArquivoTemporario();

            appendLog(cupom, $"Buscando valores do tef ao movimento_tef");
            Movimento_TEF tef = getTefValues(movimentoFinanceiro, cupom.Transacao);

            appendLog(cupom, $"Associando valores do tef ao movimento_tef");
            movimentoFinanceiro.Movimento_TEF = tef;

            valorTroco = default;
        }

        /// <summary>
        /// Builds the TEF record from the returns collected during the loop, including the full
        /// list serialized as JSON and the receipt copies. For card payments whose answer names a
        /// known brand (code 748 index 2), the card administrator is replaced by the one whose TEF
        /// identifier names it, if one is found; otherwise the one chosen is kept.
        /// </summary>
        private static Movimento_TEF getTefValues(Movimento_Financeiro movimentoFinanceiro, TransacaoSitef transacao)
        {
            Movimento_TEF tef = new Movimento_TEF();
            tef.Ide = Guid.NewGuid();
            tef.ModeloTEF = Login.get.Filial.ModeloTEF;
            tef.Movimento_Financeiro__Ide = movimentoFinanceiro.Ide;
            tef.Status_TEF = "1";
            tef.Rede_Adquirente = transacao.getValor(CodigoNtkEnumerator.CodigoAutorizadorRedeReceita);
            // Numeric codes are read through casts to CodigoNtkEnumerator. They match the codes
            // the loop and efetuaOperacaoCartao insert: 11 transaction type, 732 installment type,
            // 18 installment count, 12 NSU and so on.
            tef.Tipo_Transacao = transacao.getValor((CodigoNtkEnumerator)11).toInt();
            tef.Tipo_Parcelamento = transacao.getValor((CodigoNtkEnumerator)732).toInt();
            tef.Qtd_Parcelas = transacao.getValor((CodigoNtkEnumerator)18).toInt();
            tef.NSU = transacao.getValor((CodigoNtkEnumerator)12);
            tef.NSU_Original = transacao.getValor((CodigoNtkEnumerator)25);
            tef.Codigo_Autorizacao = transacao.getValor((CodigoNtkEnumerator)13);
            tef.Codigo_Controle = transacao.getValor((CodigoNtkEnumerator)27);
            // Codes 22 and 23 are concatenated so the day-month-year and time split by the loop
            // form one value for toDateTimeFromTef.
            tef.Data_Comprovante = (transacao.getValor((CodigoNtkEnumerator)22) + transacao.getValor((CodigoNtkEnumerator)23)).toDateTimeFromTef(false);
            tef.Data_Rede_Original = transacao.getValor((CodigoNtkEnumerator)26).toDateTimeFromTef(false);
            tef.Data_Pre_Datado = transacao.getValor((CodigoNtkEnumerator)24).toDateTimeFromTef(true);
            // The full return list is stored as JSON, which getValueFromMovimentoTef and
            // carregarComprovanteSkyTefDll later read back.
            tef.Arq_Confirmacao_Venda = JsonConvert.SerializeObject(transacao.Retornos);
            tef.Versao_MibeVio = Login.get.AppVersion;
            tef.Via_Unica_Comprovante = null;
            tef.Via_Reduzida_Comprovante = null;
            // Receipt copies are the values of every ComprovanteVia1 or ComprovanteVia3 row, kept
            // in insertion order.
            tef.Via_Cliente_Comprovante = transacao.Retornos.Where(i => i.Codigo.Equals((int)CodigoNtkEnumerator.ComprovanteVia1)).Select(i => i.Valor).ToList();
            tef.Via_Estabelecimento_Comprovante = transacao.Retornos.Where(i => i.Codigo.Equals((int)CodigoNtkEnumerator.ComprovanteVia3)).Select(i => i.Valor).ToList();
            movimentoFinanceiro.Movimento_TEF = tef;

            if (movimentoFinanceiro.isCartao() && transacao.Retornos.Any(i => i.Codigo.Equals((int)CodigoNtkEnumerator.BandeiraReceita) && i.Indice.Equals(2)))
            {
                var administradoraCartao = AdministradoraCartaoBLL.getAdministradoraCartaoByIdentificadorTef(transacao.Retornos.Where(i => i.Codigo.Equals((int)CodigoNtkEnumerator.BandeiraReceita) && i.Indice.Equals(2)).Select(i => i.Valor).FirstOrDefault(), true);
                // An administrator lookup returning an empty Ide means no match, so the current
                // administrator is kept.
                movimentoFinanceiro.AdministradoraCartao = administradoraCartao.Ide.isEmpty() ? movimentoFinanceiro.AdministradoraCartao : administradoraCartao;
            }
            return tef;
        }

        /// <summary>
        /// Cancels the transaction of movimentoFinanceiro. The _funcao argument is overwritten: 123
        /// for Pix, 210 for credit card and 211 otherwise. A fresh document number is written to
        /// the marker before starting. Success is confirmed, and a non-zero failure reports and
        /// throws. The marker deletion and splash hiding at the end run only when nothing was
        /// thrown.
        /// </summary>
        public static int efetuaCancelamento(CupomSitef cupom, TefProgressoParameter progressoParameter, int _funcao = 200, Movimento_Financeiro movimentoFinanceiro = null)
        {
            Login.get.Executando_TEF = true;
            String parametrosAdicionais = string.Empty;
            cupom.Transacao = DefinirTefTransacao();
            // Whatever document number the cupom held is replaced, so the cancellation gets its
            // own identifier.
            cupom.DocumentoVinculado = TefBLL.genNumIdentificacao();

            _funcao = movimentoFinanceiro.isPix() ? 123 :
                                movimentoFinanceiro.isCartaoCredito() ? 210 : 211;

            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DocumentoTef.txt"), cupom.DocumentoVinculado);
            int retorno = FazerRequisicao(_funcao, "CNC", documento: cupom.DocumentoVinculado, parametrosAdicionais: parametrosAdicionais);

            if (retorno.Equals((int)SiTefRetornoIniciaFuncaoEnumerator.SiTefProximoComando))
            {

                TransacaoSitef transacaoSitef = DefinirTefTransacao(cupom.DocumentoVinculado);
                cupom.Transacao = transacaoSitef;
                cupom.Transacao.InsereRetorno(new RetornoSitef(0, 0, "CNC"), true);
                cupom.Transacao.InsereRetorno(new RetornoSitef(2, 0, cupom.DocumentoVinculado), true);
                cupom.Transacao.InsereRetorno(new RetornoSitef(2, 1, transacaoSitef.IdentificadorTransacao.ToString()), true);
                // Unlike a sale, no value row (code 3) is seeded for a cancellation.
                cupom.Transacao.InsereRetorno(new RetornoSitef(4, 0, "0"), true);
                cupom.Transacao.InsereRetorno(new RetornoSitef(718, 0, "IP" + Login.get.ConfiguracaoSitef.Terminal), true);
                cupom.Transacao.InsereRetorno(new RetornoSitef(719, 0, Login.get.ConfiguracaoSitef.CodigoEmpresa), true);

                retorno = ContinuarRequisicao(progressoParameter, movimentoFinanceiro, cupom);

                if (retorno.Equals((int)SiTefRetornoIniciaFuncaoEnumerator.TransacaoAutorizadaOuOperacaoRealizadaComSucesso))
                    confirmaTransacao(cupom, true);
                else if (retorno.isNotZero())
                {
                    progressoParameter.ProgressoMensagem.Report(getStatusMessage(retorno));
                    throw new ExceptionFP(getStatusMessage(retorno));
                }
            }

            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DocumentoTef.txt"));
            CommonVr.hideSplashScreen();
            return retorno;
        }

        /// <summary>
        /// Runs the cancellation with a splash screen and stores its returns as JSON in
        /// Arq_Confirmacao_Cancelamento. It can optionally save the movement, rebuilds the receipt
        /// copies from that JSON and queues the record for cancellation printing. If
        /// efetuaCancelamento throws, none of these steps run.
        /// </summary>
        internal static void cancelarTef(Movimento_Financeiro financeiro, bool saveFinanceiro)
        {
            Login.get.Executando_TEF = true;
            var progressoParameter = new TefProgressoParameter();
            progressoParameter.UsesSplashScreen = true;
            var cupom = new CupomSitef();
            var retorno = efetuaCancelamento(cupom, progressoParameter, movimentoFinanceiro: financeiro);
            financeiro.Movimento_TEF.Arq_Confirmacao_Cancelamento = JsonConvert.SerializeObject(cupom.Transacao.Retornos);
            if (saveFinanceiro)
                Movimento_FinanceiroBLL.save(financeiro, false, false, true, false);
            carregarComprovanteSkyTefDll(financeiro.Movimento_TEF);
            PrintTefBLL.cancelamentosImprimir.Add(financeiro.Movimento_TEF);
            CommonVr.hideSplashScreen();
        }

        internal static void carregarComprovanteSkyTefDll(Movimento_TEF tef)
        {
            // Cancellation returns are used when present, otherwise the sale's. Only the customer
            // and establishment copies are filled, and the reduced and single copies are reset to
            // empty lists.
            var retornos = JsonConvert.DeserializeObject<List<RetornoSitef>>(tef.Arq_Confirmacao_Cancelamento.isEmpty() ? tef.Arq_Confirmacao_Venda : tef.Arq_Confirmacao_Cancelamento);
            tef.Via_Cliente_Comprovante = retornos.Where(i => i.Codigo.Equals((int)CodigoNtkEnumerator.ComprovanteVia1)).Select(i => i.Valor).ToList();
            tef.Via_Estabelecimento_Comprovante = retornos.Where(i => i.Codigo.Equals((int)CodigoNtkEnumerator.ComprovanteVia3)).Select(i => i.Valor).ToList();
            tef.Via_Reduzida_Comprovante = new List<String>();
            tef.Via_Unica_Comprovante = new List<String>();
        }

        /// <summary>
        /// async void runs the menu on a thread-pool thread and gives the caller nothing to await.
        /// Errors are handled inside executaMenuAdministrativoSitef.
        /// </summary>
        public async static void abrirMenuAdministrativoSitef(TefProgressoParameter progressoParameter)
        {
            await Task.Run(() => executaMenuAdministrativoSitef(progressoParameter));
        }

        /// <summary>
        /// Runs function 110 with header "ADM". IsNotUsingMenu is set to false, so every prompt
        /// goes to the input window. On success the transaction is confirmed and any receipt is
        /// printed. Failures and exceptions show a message on the splash screen for four seconds,
        /// which the finally block then hides.
        /// </summary>
        public static void executaMenuAdministrativoSitef(TefProgressoParameter progressoParameter)
        {
            try
            {
                Login.get.Executando_TEF = true;
                progressoParameter.UsesSplashScreen = true;
                progressoParameter.IsNotUsingMenu =  false;
                CupomSitef cupom = new CupomSitef() { DocumentoVinculado = TefBLL.genNumIdentificacao() };
                cupom.Transacao = DefinirTefTransacao();

                int retorno = FazerRequisicao(110, "ADM", documento: cupom.DocumentoVinculado);

                if (retorno.Equals((int)SiTefRetornoIniciaFuncaoEnumerator.SiTefProximoComando))
                {
                    retorno = BLL.Tef.SoftwareExpress.SiTefCoreBLL.ContinuarRequisicao(progressoParameter, new Movimento_Financeiro(), cupom);

                    if (retorno.Equals((int)SiTefRetornoIniciaFuncaoEnumerator.TransacaoAutorizadaOuOperacaoRealizadaComSucesso))
                    {
                        SiTefCoreBLL.confirmaTransacao(cupom);

                        if (cupom.hasComprovante())
                            imprimirTef(cupom);
                    }
                    else
                    {
                        CommonVr.setTefSplashScreenState(getStatusMessage(retorno));
                        Thread.Sleep(4000);
                    }
                }
                else
                {
                    CommonVr.setTefSplashScreenState(getStatusMessage(retorno));
                    Thread.Sleep(4000);
                }

            }
            catch (Exception ex)
            {
                CommonVr.setTefSplashScreenState(Entity.Extensions.getCompleteExceptionMessage(ex));
                Thread.Sleep(4000);
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Negative codes are described by their SiTefRetornoIniciaFuncaoEnumerator member. Zero
        /// and positive codes all map to the same "Negada pelo autorizador." text.
        /// </summary>
        private static string getStatusMessage(int status) => status.isLessThanZero() ? ((SiTefRetornoIniciaFuncaoEnumerator)status).toStringDescription() : "Negada pelo autorizador.";

        /// <summary>
        /// A throwaway movement lets getTefValues build the TEF record, including the receipt
        /// copies, that printTEF needs.
        /// </summary>
        private static void imprimirTef(CupomSitef cupom)
        {
            var fin = new Movimento_Financeiro();
            getTefValues(fin, cupom.Transacao);
            PrintTefBLL.printTEF(fin.Movimento_TEF, 2, true);
        }

        /// <summary>
        /// Options are ';'-separated "code:text" entries. The first entry whose text, lowercased
        /// with special characters removed, contains the search term gives the part before ':'. For
        /// example, "1:Debito;2:Credito" with "credito" returns "2". No match returns an empty
        /// string.
        /// </summary>
        private static string getMenuValue(String options, String comparison)
        {
            var opcoes = options.Split(';');
            var escolhida = opcoes.FirstOrDefault(i => i.ToLowerInvariant().removeCaracteresEspeciais().Contains(comparison.ToLowerInvariant().removeCaracteresEspeciais())) ?? string.Empty;
            return escolhida.Split(':')[0];
        }

        /// <summary>
        /// Matches against the menu title stored by the ExibirMenu command, ignoring case and
        /// special characters.
        /// </summary>
        private static bool containsTituloValue(String constante) => TefInput.Titulo.ToLowerInvariant().removeCaracteresEspeciais().Contains(constante.ToLowerInvariant().removeCaracteresEspeciais());

        #region ArquivoTEF

        /// <summary>
        /// The marker holds only the document number of the transaction in progress. Its presence
        /// at start-up is what InicializarTef checks.
        /// </summary>
        private static void CriaArquivoTemporario(CupomSitef cupom) => File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DocumentoTef.txt"), cupom.DocumentoVinculado);

        private static bool ExisteArquivoTemporario() => File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DocumentoTef.txt"));

        private static void ApagaArquivoTemporario() => File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DocumentoTef.txt"));
        #endregion



        public static string getCampoAbertoSenha()
        {
            // Reads a 4 to 12 character value using the BonusPontosCampanhaPrivate pinpad message
            // type, then hides the splash screen.
            var tipoMensagem = SiTefTipoMensagemEnumerator.BonusPontosCampanhaPrivate;

            CampoAberto campoAberto = new CampoAberto(tipoMensagem, 4, 12);

            var retorno = LeituraCampoAberto(campoAberto);

            CommonVr.hideSplashScreen();

            return retorno;
        }
    }
}
