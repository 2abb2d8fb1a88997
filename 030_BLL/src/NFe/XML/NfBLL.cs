/*
 * Provides shared low-level services for the fiscal modules: XML-DSig signing of one element with
 * the branch's certificate, the NFC-e supplementary block with its QR code text, the version 2 and
 * 3 QR code strings, the SOAP HTTP post and the CSRT hash. For an NFC-e signed for sending,
 * AssinarXML calls adicionarTagQrCode. That method stores the DigestValue on the movement and then
 * calls getURL_QRCode, which reads it back. All web calls share one static cookie container.
 */
using Entity;
using Entity.Enumerators;
using System;
using System.IO;
using System.Net.Sockets;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using BLL.NFe.SOAP;
using BLL.NFe.XML.MDFe;
using Util.CustomClasses;
using Util;
using Util.Exceptions;
using Util.Extensions;
using System.Data;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography;
using System.Web;
using System.Data.SqlTypes;
using System.Windows;

namespace BLL.NFe.XML
{
    public class NfBLL
    {
        #region "Metodos"

        /// <summary>
        /// Because this is static, cookies received from any service persist across every
        /// RequestWebService call in the process, whatever the branch.
        /// </summary>
        private static CookieContainer cookies = new CookieContainer();

        /// <summary>
        /// Signs the single element named pUri and returns the whole document with the Signature
        /// appended as the last child of the root. Any failure, including the missing or repeated
        /// tag checks, is rethrown as ExceptionFP with the certificate message prefix.
        /// </summary>
        public static string AssinarXML(Filial filial, string pArquivoXML, string pUri, Entity.Movimento selObj, bool assinar_para_envio)
        {
            string arqXML = pArquivoXML;
            X509Certificate2 objX509 = filial.getCertificado();
            string xmlReturn = string.Empty;
            try
            {
                // valida o certificado A1
                string numero_serie = string.Empty;

                // Despite its name, numero_serie holds the subject distinguished name of the
                // branch's certificate, which is the key for the store search below.
                if (objX509 != null)
                    numero_serie = objX509.Subject.ToString();

                X509Certificate2 x509 = new X509Certificate2();
                // The search runs in the current user's personal store, so the certificate must be
                // installed there.
                X509Store store = new X509Store("MY", StoreLocation.CurrentUser);
                store.Open(OpenFlags.OpenExistingOnly);
                X509Certificate2Collection collection = (X509Certificate2Collection)store.Certificates;
                X509Certificate2Collection collection1 = collection.Find(X509FindType.FindBySubjectDistinguishedName, numero_serie, false);
                store.Close();

                if (collection1.Count.isZero())
                    throw new ExceptionFP("Não foi encontrado um certificado válido!");

                // captura a URI a ser assinada
                XmlDocument xmlDoc = new XmlDocument { PreserveWhitespace = false };
                xmlDoc.LoadXml(arqXML);
                XmlNodeList lists = xmlDoc.GetElementsByTagName(pUri);
                int ListCount = lists.Count;
                // Exactly one element named pUri must exist, because the reference points to a
                // single Id.
                if (ListCount.isZero())
                    throw new ExceptionFP("A tag de assinatura " + pUri.Trim() + " não existe.");

                if (ListCount > 1)
                    throw new ExceptionFP("A tag de assinatura " + pUri.Trim() + " não é unica.");

                // Starts with the first match, then prefers the first candidate that has a private
                // key and is inside its validity period right now; if none qualifies, the first
                // match is kept.
                x509 = collection1[0];
                foreach (X509Certificate2 candidato in collection1)
                {
                    if (candidato.HasPrivateKey && DateTime.Now >= candidato.NotBefore && DateTime.Now <= candidato.NotAfter)
                    {
                        x509 = candidato;
                        break;
                    }
                }

                // cria objeto SignedXml
                SignedXml signedXml = new SignedXml(xmlDoc);
                signedXml.SigningKey = x509.PrivateKey;

                Reference reference = new Reference();

                XmlAttributeCollection _Uri = xmlDoc.GetElementsByTagName(pUri).Item(0).Attributes;

                // The reference URI is "#" plus the element's Id, e.g. Id "NFe123" gives
                // "#NFe123", so the signature covers only that element.
                foreach (XmlAttribute _atributo in _Uri)
                {
                    if (_atributo.Name == "Id")
                        reference.Uri = "#" + _atributo.InnerText;
                }

                // adiciona os transforms na assinatura
                XmlDsigEnvelopedSignatureTransform xmlDsigEnvelopedSignatureTransform = new XmlDsigEnvelopedSignatureTransform();
                // The enveloped transform leaves the Signature itself out of the digest, and C14N
                // canonicalizes the element before hashing; transforms run in the order they are
                // added.
                reference.AddTransform(xmlDsigEnvelopedSignatureTransform);
                XmlDsigC14NTransform xmlDsigC14NTransform = new XmlDsigC14NTransform();
                reference.AddTransform(xmlDsigC14NTransform);
                signedXml.AddReference(reference);

                // Cria um novo KeyInfo.
                KeyInfo keyInfo = new KeyInfo();
                keyInfo.AddClause(new KeyInfoX509Data(x509));
                signedXml.KeyInfo = keyInfo;

                signedXml.ComputeSignature();

                // Add da tag de assinatura na NF-e
                XmlElement xmlDigitalSignature = signedXml.GetXml();

                // The QR block is built from the fresh signature because adicionarTagQrCode needs
                // its DigestValue. It is appended before the Signature, so infNFeSupl precedes it
                // in the root.
                if (selObj.Dados_NFe.Modelo.Equals(Movimento_NFe.MODELO.NFCe.toInt()) & assinar_para_envio)
                {
                    var doc_qrCode_padrao = new XmlDocument();
                    var xmlQrCode = adicionarTagQrCode(xmlDigitalSignature.OuterXml, "infNFe", selObj);

                    doc_qrCode_padrao.LoadXml(xmlQrCode);

                    XmlElement elemQrCode = doc_qrCode_padrao.DocumentElement;
                    xmlDoc.DocumentElement.AppendChild(xmlDoc.ImportNode(elemQrCode, true));
                }

                xmlDoc.DocumentElement.AppendChild(xmlDoc.ImportNode(xmlDigitalSignature, true));
                // ImportNode places infNFeSupl, which was built with no namespace, under a root
                // with a default namespace, so serialization writes xmlns="" on it; the Replace
                // removes that attribute.
                xmlReturn = xmlDoc.OuterXml.Replace("infNFeSupl xmlns=\"\"", "infNFeSupl");
            }
            catch (System.Exception erro)
            {
                throw new ExceptionFP("Problema ao acessar o certificado digital - " + erro.Message);
            }

            return xmlReturn;
        }

        /// <summary>
        /// Returns just the infNFeSupl element as text for an NFC-e, or pArquivoXML unchanged for
        /// any other model. pArquivoXML must contain a DigestValue; in AssinarXML's call it is the
        /// Signature element.
        /// </summary>
        public static string adicionarTagQrCode(string pArquivoXML, string pUri, Movimento selObj)
        {
            Entity.Movimento objMov = selObj;

            string arqXML = pArquivoXML;
            string xml = arqXML;

            if (selObj.Dados_NFe.Modelo.Equals(Movimento_NFe.MODELO.NFCe.toInt()))
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument { PreserveWhitespace = false };

                    xmlDoc.LoadXml(arqXML);
                    var listas = xmlDoc.GetElementsByTagName("DigestValue");
                    var listCount = listas.Count;

                    if (listCount.isZero())
                        throw new ExceptionFP("A nota não foi assinada. A tag de assinatura " + pUri.Trim() + " não existe.");

                    // Storing the first DigestValue on the movement must happen before
                    // getURL_QRCode, which reads Digest_Value in the contingency case.
                    var digestValue = xmlDoc.GetElementsByTagName("DigestValue").Item(0).InnerText;
                    selObj.Dados_NFe.Digest_Value = digestValue;

                    string outXML = string.Empty;
                    using (TextWriter sw = new Utf8StringWriter())
                    {
                        using (XmlTextWriter writer = new XmlTextWriter(sw))
                        {
                            writer.WriteStartElement("infNFeSupl");                   
                            writer.WriteStartElement("qrCode");
                            // WriteRaw inserts text without escaping, so both values must already
                            // be valid XML content for the LoadXml below.
                            writer.WriteRaw(getURL_QRCode(objMov));
                            writer.WriteEndElement();
                            writer.WriteStartElement("urlChave");
                            // urlChave holds the URL that NfeWebServiceBLL.get returns for the
                            // RecepcaoEvento service in the branch's NFC-e environment.
                            writer.WriteRaw(NfeWebServiceBLL.get(selObj.Filial.UF, selObj.Filial.getNFe_Ambiente(Movimento_NFe.MODELO.NFCe), NFe_WebService.Servico_ID.RecepcaoEvento).URL);
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                            writer.Close();
                        }
                        outXML = sw.ToString();
                    }

                    XmlDocument objDocTemp = new XmlDocument();
                    objDocTemp.LoadXml(outXML);

                    XmlElement elem = objDocTemp.DocumentElement;
                    xmlDoc.DocumentElement.AppendChild(xmlDoc.ImportNode(elem, true));
                    xml = elem.OuterXml;
                }
                catch (System.Exception mensagem)
                {
                    throw new ExceptionFP("Problema ao adicionar tag QRCode: " + mensagem.Message);
                }
            }

            return xml;
        }

        /// <summary>
        /// Builds the version 2 QR code text: the base URL, the pipe-separated fields, then a pipe
        /// and Tool.convertHexSHA1 of those fields followed by the branch's NFCe_Token. The token
        /// goes into the hash input only, never into the URL.
        /// </summary>
        public static string getURL_QRCode(Movimento selObj)
        {
            // Paramentros necessários para criar URL QRCode
            string data_emissao_hex = selObj.Dados_NFe.Data_Emissao.toNFeDateTime(Login.get.Filial.Fuso_Horario);
            string data_emissao_convert = Tool.convertHex(data_emissao_hex);
            string digest_value_convert = Tool.convertHex(selObj.Dados_NFe.Digest_Value);
            string cscoid = selObj.Filial.NFCe_Token;
            string url = getUrlQrCode2ComParametro(selObj);
            #region DESENVOLVEDORAS - Em testes TAG QRCode Versão 2.0 - Emitentes POR CHAVE ACESSO

            // Nota Fiscal Modelo de Emissão (Online=1, Offline=9)
            // ChaveAcesso[0-43]|versao QRCode|tpAmb|nIdToken|Hash(cIdToken + CSC)
            string qrCode = string.Empty;
            string chaveSemUrl = string.Empty;
            // Normal emission sends the key, version 2, the environment and the token sequence.
            // Any other emission type adds the two-digit day, the total and the hex of the digest
            // before the sequence; for example, a note issued on the 5th gives DIA "05".
            if (selObj.Dados_NFe.Tipo_Emissao.Equals(Movimento_NFe.TIPO_EMISSAO.NORMAL.toInt()))
                chaveSemUrl = $"{selObj.Dados_NFe.Chave_Acesso}|2|{selObj.Dados_NFe.Tipo_Ambiente}|{selObj.Filial.NFCe_Cod_Seq}";
            else
            {
                var DIA = selObj.Dados_NFe.Data_Emissao.Day.ToString("D2");
                var VALOR = selObj.Total_Final.toNFeDecimal();
                var DigestValue = Tool.convertHex(selObj.Dados_NFe.Digest_Value);
                chaveSemUrl = $"{selObj.Dados_NFe.Chave_Acesso}|2|{selObj.Dados_NFe.Tipo_Ambiente}|{DIA}|{VALOR}|{DigestValue}|{selObj.Filial.NFCe_Cod_Seq}";
            }

            string qrCodeCard = chaveSemUrl + cscoid;

            string qrCodeHash = Tool.convertHexSHA1(qrCodeCard);
            qrCode = url + chaveSemUrl + "|" + qrCodeHash;

        #endregion



        return qrCode;
        }

        /// <summary>
        /// Builds the version 3 QR code text. Normal emission yields the base URL plus
        /// key|3|environment, with no hash. Other emission types add the day, the total, the
        /// customer's id type and its CNPJ stripped of special characters, then a pipe and the RSA
        /// signature of all those fields.
        /// </summary>
        public static string getURL_QRCode3(Movimento selObj)
        {
            // Paramentros necessários para criar URL QRCode
            string data_emissao_hex = selObj.Dados_NFe.Data_Emissao.toNFeDateTime(Login.get.Filial.Fuso_Horario);

            string url = getUrlQrCode2ComParametro(selObj);

            #region DESENVOLVEDORAS - Em testes TAG QRCode Versão 3.0 - Emitentes POR CHAVE ACESSO

            string qrCode = string.Empty;
            string chaveSemUrl = string.Empty;
            if (selObj.Dados_NFe.Tipo_Emissao.Equals(Movimento_NFe.TIPO_EMISSAO.NORMAL.toInt()))
                chaveSemUrl = $"{selObj.Dados_NFe.Chave_Acesso}|3|{selObj.Dados_NFe.Tipo_Ambiente}";
            else
            {
                var DIA = selObj.Dados_NFe.Data_Emissao.Day.ToString("D2");
                var VALOR = selObj.Total_Final.toNFeDecimal();
                chaveSemUrl = $"{selObj.Dados_NFe.Chave_Acesso}|3|{selObj.Dados_NFe.Tipo_Ambiente}|{DIA}|{VALOR}|{selObj.Cli_For.getTipoIdDest}|{selObj.Cli_For.CNPJ.removeCaracteresEspeciais()}";
                chaveSemUrl = chaveSemUrl + "|" + QRCodeSignature(selObj.Filial, chaveSemUrl);
            }

            qrCode = url + chaveSemUrl;

            #endregion

            return qrCode;
        }

        /// <summary>
        /// Signs the UTF-8 bytes of qrcode with the RSA private key of the branch certificate,
        /// using SHA-1 and PKCS#1 v1.5 padding, and returns standard Base64 with its '+', '/' and
        /// '=' characters kept as they are.
        /// </summary>
        private static string QRCodeSignature(Filial filial, string qrcode) {
            // Obter o certificado configurado para a nota
            X509Certificate2 certificado = filial.getCertificado();

            // RSA: Obter a chave privada RSA do certificado
            RSA rsa = certificado.GetRSAPrivateKey();

            // Converter data em bytes
            byte[] data = Encoding.UTF8.GetBytes(qrcode);

            // Assinar o hash
            byte[] signature = rsa.SignData(data, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);

            // Converter a assinatura em uma string base64 para URL
            string assinatura = Convert.ToBase64String(signature);
            return assinatura;
        }

        /// <summary>
        /// Normalizes the NFC-e QR code base URL so it ends in "p=": a base ending in "qrcode"
        /// becomes "qrcode?p=", one ending in "?" becomes "?p=", and one already ending in "p=" is
        /// unchanged.
        /// </summary>
        public static string getUrlQrCode2ComParametro(Movimento selObj)
        {
            string url = NfeWebServiceBLL.get(selObj.Filial.UF, selObj.Filial.getNFe_Ambiente(Movimento_NFe.MODELO.NFCe), NFe_WebService.Servico_ID.QRcodeURL).URL;
            if (!url.EndsWith("?") && !url.EndsWith("p=")) url += "?";
            if (!url.EndsWith("p=")) url += "p=";
            return url;
        }

        /// <summary>
        /// Posts param as a SOAP body to wsURL, using the certificate as the TLS client
        /// certificate, and returns the response body as text. Without an encoding argument, the
        /// body is encoded as ASCII but the response is decoded as UTF-8; with one, both use it. A
        /// non-success HTTP status makes GetResponse throw WebException.
        /// </summary>
        public static string RequestWebService(Filial filial, string wsURL, string param, X509Certificate2 certificado, Encoding encoding = null)
        {
            Encoding respEncoding = encoding ?? Encoding.UTF8;
            if (encoding == null)
                encoding = Encoding.ASCII;

            Uri ur = new Uri(wsURL);

            // ServicePointManager settings are process-wide and stay in force for later requests,
            // including those of other branches.
            if (!filial.NFe_SSL) {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.DefaultConnectionLimit = 9999;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            }

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ur);

            string conteudo = param;
            byte[] buffer = encoding.GetBytes(conteudo);

            request.CookieContainer = cookies;
            // Timeout is in milliseconds, so 300000 is five minutes.
            request.Timeout = 300000;
            request.ContentType = "application/soap+xml; charset=utf-8";
            request.Method = "POST";

            request.ClientCertificates.Add(certificado);
            // The length is the byte count after encoding, not the character count of param.
            request.ContentLength = buffer.Length;

            using (Stream reqStream = request.GetRequestStream())
            {
                reqStream.Write(buffer, 0, buffer.Length);
                reqStream.Close();
            }

            using (var response = (HttpWebResponse)request.GetResponse())
            using (Stream responseStream = response.GetResponseStream())
            using (StreamReader reader = new StreamReader(responseStream, respEncoding))
                return reader.ReadToEnd();
        }

        /// <summary>
        /// Returns Tool.convertSHA1toBase64 of the CSRT followed by the key; e.g. csrt "AB" and key
        /// "K" hash "ABK".
        /// </summary>
        public static string createHashCsrt(string csrt, string chave)
        {
            string textoCsrt = csrt + chave;
            string hashCsrt = Tool.convertSHA1toBase64(textoCsrt);
            return hashCsrt;
        }

        #endregion
    }
}
