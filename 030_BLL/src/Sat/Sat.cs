/*
 * Wraps the native SAT library to send and cancel fiscal coupons and to check the device's status.
 * Each operation first gets a session number from gerarNumeroSessao and reads the activation code
 * from the logged-in branch. It then calls the DLL, reads the ANSI reply and splits it on '|'. A
 * success code leads to the returned XML being decoded from Base64, parsed, and copied into a
 * Movimento_NFe on the CFeRespostaSat. An error code in the operation's range is thrown as an
 * exception. Any other code returns only the code and the message.
 */
using ConstantManager.Exceptions;
using System;
using System.Linq;
using System.Text;
using BLL;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;
using Entity;
using Util.Extensions;
using Util.Exceptions;
using Util;

namespace BLL.Sat
{
    public class Sat
    {
        /// <summary>
        /// Every import below uses this one calling convention, so it has to match the one the
        /// native library exports.
        /// </summary>
        private const CallingConvention callConvention = CallingConvention.StdCall;

        /// <summary>
        /// The LPStr attributes pass these strings as null-terminated ANSI buffers. Each call
        /// returns a pointer to the device's reply text, which the callers read with
        /// Marshal.PtrToStringAnsi.
        /// </summary>
        [DllImport("dllsat.dll", CallingConvention = callConvention)]
        static extern IntPtr AtivarSAT(int iNumSessao, int iSubCmd, [MarshalAs(UnmanagedType.LPStr)] string pcCodAtivacao, [MarshalAs(UnmanagedType.LPStr)] string pcCnpj, int icF);

        [DllImport("dllsat.dll", CallingConvention = callConvention)]
        static extern IntPtr EnviarDadosVenda(int iNumSessao, [MarshalAs(UnmanagedType.LPStr)] string pcCodAtivacao, [MarshalAs(UnmanagedType.LPStr)] string pcDadosVenda);

        [DllImport("dllsat.dll", CallingConvention = callConvention)]
        static extern IntPtr CancelarUltimaVenda(int iNumSessao, [MarshalAs(UnmanagedType.LPStr)] string pcCodAtivacao, [MarshalAs(UnmanagedType.LPStr)] string pcChaveCfe, [MarshalAs(UnmanagedType.LPStr)] string cDadosCanc);

        [DllImport("dllsat.dll", CallingConvention = callConvention)]
        static extern IntPtr ConsultarSAT(int iNumSessao);

        [DllImport("dllsat.dll", CallingConvention = callConvention)]
        static extern IntPtr TesteFimAFim(int numeroSessao, string codigoDeAtivacao, string dadosVenda);

        [DllImport("dllsat.dll", CallingConvention = callConvention)]
        static extern IntPtr ConsultarStatusOperacional(int iNumSessao, string pcCodAtivacao);

        [DllImport("dllsat.dll", CallingConvention = callConvention)]
        static extern IntPtr ConsultarNumeroSessao(int iNumSessao, string pcCodAtivacao, int iNumSessaoConsultada);

        [DllImport("dllsat.dll", CallingConvention = callConvention)]
        static extern IntPtr ConfigurarInterfaceDeRede(int iNumSessao, string pcCodAtivacao, string pcDadosConfiguracao);

        [DllImport("dllsat.dll", CallingConvention = callConvention)]
        static extern IntPtr AssociarAssinatura(int iNumSessao, string pcCodAtivacao, string pcCnpj, string pcAssinaturaCnpjs);

        [DllImport("dllsat.dll", CallingConvention = callConvention)]
        static extern IntPtr AtualizarSoftwareSAT(int iNumSessao, string pcCodAtivacao);

        [DllImport("dllsat.dll", CallingConvention = callConvention)]
        static extern IntPtr ExtrairLogs(int iNumSessao, string pcCodAtivacao);

        [DllImport("dllsat.dll", CallingConvention = callConvention)]
        static extern IntPtr BloquearSAT(int iNumSessao, string pcCodAtivacao);

        [DllImport("dllsat.dll", CallingConvention = callConvention)]
        static extern IntPtr DesbloquearSAT(int iNumSessao, string pcCodAtivacao);

        [DllImport("dllsat.dll", CallingConvention = callConvention)]
        static extern IntPtr TrocarCodigoDeAtivacao(int iNumSessao, string pcCodAtivacao, int iOpcao, string pcNovoCod, string pcConfirmaNovoCod);

        /// <summary>
        /// This is the only import that returns a plain int, the session number, instead of a
        /// pointer to a reply string.
        /// </summary>
        [DllImport("dllsat.dll", CallingConvention = callConvention)]
        static extern int GeraNumeroSessao();

        [DllImport("dllsat.dll", CallingConvention = callConvention)]
        static extern IntPtr AbreSerialSAT(int commPort, int baud, int nBits, int paridade, int nStops);

        [DllImport("dllsat.dll", CallingConvention = callConvention)]
        static extern IntPtr CloseSerial();

        /// <summary>
        /// When the branch's equipment model equals SAT_EM_DLL, the native library generates the
        /// session number. For any other model the number comes from
        /// FilialBLL.upLastNumeroSessaoSat(0).
        /// </summary>
        public static int gerarNumeroSessao()
        {
            int numeroSessao = 0;

            if (Entity.Login.get.Filial.CFeModeloEquipamento.Equals(Entity.Filial.MODELO_SAT.SAT_EM_DLL.toInt()))
                numeroSessao = GeraNumeroSessao();
            else
                numeroSessao = FilialBLL.upLastNumeroSessaoSat(0);

            return numeroSessao;
        }

        /// <summary>
        /// Gets the bytes of the text in the system's default ANSI code page and then reads those
        /// same bytes as UTF-8. This re-reads the message field, which came from the device as ANSI
        /// text.
        /// </summary>
        public static string returnStringUtf8(string text)
        {
            byte[] textoBytes = Encoding.Default.GetBytes(text);
            return Encoding.UTF8.GetString(textoBytes);
        }

        /// <summary>
        /// Throws FormatException when the text is not valid Base64. The decoded bytes are read as
        /// UTF-8.
        /// </summary>
        public static string convertStringFromBase64(string text)
        {
            byte[] data = Convert.FromBase64String(text);            
            return Encoding.UTF8.GetString(data);
        }

        /// <summary>
        /// Sends the sale XML to the device and turns the reply into a CFeRespostaSat. The
        /// MovimentoNFe is filled only when the code is 6000. Codes 6001 to 6099 throw. Any other
        /// code returns only the code and the message.
        /// </summary>
        public static CFeRespostaSat enviarDadosCFeToSat(string xml)
        {
            string pcDadosVenda, resultado = string.Empty, motivo = string.Empty;
            string[] resultadoArray = null;
            int cod = 0;

            int numeroSessao = gerarNumeroSessao();

            pcDadosVenda = Entity.Login.get.Filial.CFeCodigoAtivacao;

            var enviarDados = EnviarDadosVenda(numeroSessao, pcDadosVenda, xml);
            // Marshal.PtrToStringAnsi reads up to the first null byte of the buffer that the
            // native call returned.
            string stringRetorno = Marshal.PtrToStringAnsi(enviarDados);

            // An empty reply is treated as a failure to talk to the device, so it is not parsed.
            if (stringRetorno.isEmpty()) throw new Exception("Ocorreu um erro na comunicação com o equipamento SAT. Entre em contato com o suporte");

            // Fields are positional. For example, a reply "s|6000|x|ok|a|b|QkFTRTY0|c" gives the
            // code "6000" at index 1, the message "ok" at index 3 and the Base64 XML at index 6.
            resultadoArray = stringRetorno.Split('|');

            // With fewer than four fields there is no message at index 3, so the raw reply is
            // thrown as it is.
            if (resultadoArray.Length < 4) throw new ExceptionFP("" + stringRetorno);

            // If the code field does not parse, cod stays 0. That falls into neither branch below,
            // so the result comes back with no XML and no MovimentoNFe.
            if (int.TryParse(resultadoArray[1], out int value)) cod = value;

            motivo = returnStringUtf8(resultadoArray[3]);

            CFeRespostaSat retornoSat = new CFeRespostaSat
            {
                Codigo = cod,
                Mensagem = motivo
            };

            // Any code from 6001 to 6099 is a rejection. The device's message becomes the
            // exception text.
            if (retornoSat.Codigo >= 6001 && retornoSat.Codigo <= 6099)
            {
                // When the message contains "null" in any letter case, it is swapped for a generic
                // message that points to the device log.
                if (motivo.ToLower().Contains("null")) throw new Exception("Erro desconhecido. Verifique o conteúdo do log do sat para maiores informações");
                throw new Exception(motivo);
            }
            else if (retornoSat.Codigo.Equals(6000))
            {
                // The XmlDocument is used only to find DigestValue by tag name. The field values
                // come from the XDocument parse of the same XML below.
                XmlDocument retornoCFe = new XmlDocument { PreserveWhitespace = false };

                Movimento_NFe moviNfe = new Movimento_NFe();
                moviNfe.Codigo_Status = retornoSat.Codigo;
                moviNfe.Descricao_Status = retornoSat.Mensagem;

                // Index 6 is read only on success. A success reply with fewer than seven fields
                // throws IndexOutOfRangeException here.
                retornoSat.Xml = convertStringFromBase64(resultadoArray[6]);

                retornoCFe.LoadXml(retornoSat.Xml);

                XDocument doc = XDocument.Parse(retornoSat.Xml);
                // SingleOrDefault gives null when an ide child is missing, and it throws if the
                // child appears more than once. Casting a null element to string yields null.
                var query = from x in doc.Descendants("infCFe")
                            select new
                            {
                                ChaveAcesso = (string)x.Attribute("Id"),
                                tpAmb = (string)x.Element("ide").Elements("tpAmb").SingleOrDefault(),
                                nSerieSAT = (string)x.Element("ide").Elements("nserieSAT").SingleOrDefault(),
                                nCFe = (string)x.Element("ide").Elements("nCFe").SingleOrDefault(),
                                dEmi = (string)x.Element("ide").Elements("dEmi").SingleOrDefault(),
                                hEmi = (string)x.Element("ide").Elements("hEmi").SingleOrDefault(),
                                cNF = (string)x.Element("ide").Elements("cNF").SingleOrDefault(),
                                mod = (string)x.Element("ide").Elements("mod").SingleOrDefault(),
                                serieCupom = (string)x.Element("ide").Elements("numeroCaixa").SingleOrDefault(),
                                assinaturaQRCode = (string)x.Element("ide").Elements("assinaturaQRCODE").SingleOrDefault()
                            };

                string digestValue = retornoCFe.GetElementsByTagName("DigestValue").toString();

                // Only the first infCFe element is used. If there is none, retorno is null and the
                // next line throws a NullReferenceException.
                var retorno = query.FirstOrDefault();
                // CFeBLL.retornaDataEmissao joins the separate date (dEmi) and time (hEmi) fields
                // into one emission DateTime.
                DateTime EmissaoCupom = CFeBLL.retornaDataEmissao(retorno.dEmi, retorno.hEmi);

                moviNfe.Chave_Acesso = retorno.ChaveAcesso;
                // Drops the first three characters of the Id attribute. For example, "ABC123"
                // becomes "123". An Id shorter than three characters throws
                // ArgumentOutOfRangeException.
                moviNfe.Chave_Acesso = moviNfe.Chave_Acesso.Substring(3, moviNfe.Chave_Acesso.Length - 3);
                moviNfe.Tipo_Ambiente = retorno.tpAmb.toInt();
                moviNfe.NumeroSerieSatEmissao = retorno.nSerieSAT.toInt();
                moviNfe.Numero_Nota = retorno.nCFe.toInt();
                moviNfe.Data_Emissao = EmissaoCupom;
                moviNfe.Lote = retorno.cNF;
                moviNfe.Modelo = retorno.mod.toInt();
                moviNfe.Serie = retorno.serieCupom.toInt();
                moviNfe.XML_Autorizacao = retornoSat.Xml;
                moviNfe.Digest_Value = digestValue;
                moviNfe.AssinaturaQRCodeCupom = retorno.assinaturaQRCode;

                retornoSat.MovimentoNFe = moviNfe;
            }

            return retornoSat;
        }

        /// <summary>
        /// Cancels a coupon by its key. It follows the same reply handling as enviarDadosCFeToSat,
        /// but 7000 means success and 7001 to 7099 throw. The fields are stored in the
        /// Movimento_NFe's cancellation properties.
        /// </summary>
        public static CFeRespostaSat cancelarDadosCFe(string xml, string pcChaveCfe)
        {
            string dEmi = string.Empty, hEmi = string.Empty, pcDadosCanc = string.Empty, motivo = string.Empty;
            string[] resultadoArray = null;
            int cod = 0;

            int numeroSessao = gerarNumeroSessao();

            // The activation code is held in pcDadosCanc. The cancellation XML itself is passed to
            // the DLL as the last argument.
            pcDadosCanc = Entity.Login.get.Filial.CFeCodigoAtivacao;
            var enviarDados = CancelarUltimaVenda(numeroSessao, pcDadosCanc, pcChaveCfe, xml);
            string stringRetorno = Marshal.PtrToStringAnsi(enviarDados);

            if (stringRetorno.isEmpty()) throw new Exception("Ocorreu um erro na comunicação com o equipamento SAT. Entre em contato com o suporte");

            resultadoArray = stringRetorno.Split('|');

            if (resultadoArray.Length < 4) throw new ExceptionFP("" + stringRetorno);

            if (int.TryParse(resultadoArray[1], out int value)) cod = value;

            motivo = returnStringUtf8(resultadoArray[3]);

            CFeRespostaSat retornoSat = new CFeRespostaSat
            {
                Codigo = cod,
                Mensagem = motivo
            };

            // Unlike the sale path, a message containing "null" is not replaced here. It is thrown
            // as it is.
            if (retornoSat.Codigo >= 7001 && retornoSat.Codigo <= 7099)
                throw new Exception(motivo);

            if (retornoSat.Codigo.Equals(7000))
            {
                XmlDocument retornoCFe = new XmlDocument { PreserveWhitespace = false };

                Movimento_NFe moviNfe = new Movimento_NFe();
                moviNfe.Codigo_Status = retornoSat.Codigo;
                moviNfe.Descricao_Status = retornoSat.Mensagem;

                // This reads index 6 too, so the same seven-field requirement applies when the
                // code is 7000.
                retornoSat.Xml = convertStringFromBase64(resultadoArray[6]);

                XDocument doc = XDocument.Parse(retornoSat.Xml);

                retornoCFe.LoadXml(retornoSat.Xml);
                                
                var query = from x in doc.Descendants("infCFe")
                            select new
                            {
                                chaveAcessoCancelamento = (string)x.Attribute("Id"),
                                nSerie = (string)x.Element("ide").Elements("nserieSAT").SingleOrDefault(),
                                nCFe = (string)x.Element("ide").Elements("nCFe").SingleOrDefault(),
                                dEmi = (string)x.Element("ide").Elements("dEmi").SingleOrDefault(),
                                hEmi = (string)x.Element("ide").Elements("hEmi").SingleOrDefault(),
                                assinaturaQRCode = (string)x.Element("ide").Elements("assinaturaQRCODE").SingleOrDefault(),
                            };

                var retorno = query.FirstOrDefault();

                string digestValue = retornoCFe.GetElementsByTagName("DigestValue").toString();
                dEmi = retorno.dEmi; hEmi = retorno.hEmi;

                DateTime EmissaoCupom = CFeBLL.retornaDataEmissao(dEmi, hEmi);

                // The cancellation date and time are both taken from the dEmi/hEmi of the returned
                // cancellation XML. The time is stored as 24-hour text, for example "14:05:09".
                moviNfe.Data_Cancelamento = EmissaoCupom.Date;
                moviNfe.Hora_Cancelamento = EmissaoCupom.ToString("HH:mm:ss");
                moviNfe.NumeroSerieSatCancelamento = retorno.nSerie.toInt();
                moviNfe.NumeroCupomCancelamento = retorno.nCFe.toInt();
                moviNfe.AssinaturaQRCodeCupomCancelado = retorno.assinaturaQRCode;
                moviNfe.DigestValueCFeCancelamento = digestValue;
                moviNfe.ChaveAcessoCancelamento = retorno.chaveAcessoCancelamento;
                // The same three-character prefix is cut from the cancellation key as from the
                // sale key.
                moviNfe.ChaveAcessoCancelamento = moviNfe.ChaveAcessoCancelamento.Substring(3, moviNfe.ChaveAcessoCancelamento.Length - 3);
                moviNfe.XML_Retorno_Canc = retornoSat.Xml;

                retornoSat.MovimentoNFe = moviNfe;
            }

            return retornoSat;
        }

        /// <summary>
        /// Queries the device's operational status and returns the raw '|'-delimited reply without
        /// parsing it. Only an empty reply becomes an exception.
        /// </summary>
        public static string testarComunicacaoCFe()
        {
            string resultado = string.Empty;

            var status = ConsultarStatusOperacional(gerarNumeroSessao(), Entity.Login.get.Filial.CFeCodigoAtivacao);
            resultado = Marshal.PtrToStringAnsi(status);

            if (resultado.isEmpty()) throw new ExceptionFP(SatExceptionConstant.ErroComunicacaoSat);

            return resultado;
        }
    }
}
