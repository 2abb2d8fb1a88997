namespace BLL
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Cryptography.Xml;
    using System.Text;
    using System.Threading;
    using System.Windows.Documents;
    using System.Xml;

    using BLL.NFe.XML;

    using DevExpress.Xpf.Core;

    using Entity;
    using Entity.Enumerators;

    using Util.Exceptions;
    using Util.Extensions;

    using static Entity.NFe_WebService;

    public partial class NFeBLL
    {
        /// <summary>
        /// Returns the invoice XML for the access key. A stored document is returned without
        /// contacting the service. Otherwise receipt may be manifested first (when manifestaCiencia
        /// is true), and then the distribution service is queried with the caller's request XML.
        /// The result is the decoded document, or an empty string when the response carries neither
        /// docZip nor xMotivo.
        /// </summary>
        public static string nfeDownloadXML(Entity.Filial filial, string chave, string xml, bool manifestaCiencia = true)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                ManifestoDestinatario manifesto = ManifestoDestinatarioBLL.getByChaveAcesso(chave, filial.Codigo);

                // A document already stored for this key wins. No manifestation event is sent, and
                // the service is not called again.
                if (manifesto.XmlDocumento.isNotEmpty())
                    return manifesto.XmlDocumento;

                if (manifestaCiencia)
                {
                    // Only pending manifests get an event. Any other situation goes straight to
                    // the download, and nothing is sent.
                    if (manifesto.SituacaoManifesto.Equals(ManifestoDestinatario.SITUACAO_MANIFESTO.PendenteManifestacao.toInt()))
                    {
                        // The window is counted in whole calendar days from the authorization
                        // date. An authorization 10 days ago still gets the acknowledgement
                        // (ciência) event; at 11 days the next branch is tried.
                        if (manifesto.Ide.isNotEmpty() && (DateTime.Now.Date - manifesto.DataAutorizacao.Date).Days <= 10)
                        {
                            ManifestoDestinatarioBLL.sendManifestoDestinatario(filial, chave, Movimento_NFe_Evento.TIPO_EVENTO.ciencia, Movimento_NFe_Evento.NOME_EVENTO.Ciência.toStringDescription());
                        }
                        else if (manifesto.Ide.isEmpty() || (DateTime.Now.Date - manifesto.DataAutorizacao.Date).Days <= 90)
                        {
                            // The record is saved before the confirmation is sent, so that it
                            // carries the key, branch and environment.
                            if (manifesto.Ide.isEmpty())
                            {
                                manifesto.TipoAmbiente = filial.NFe_Ambiente;
                                manifesto.ChaveAcesso = chave;
                                manifesto.Filial__Codigo = filial.Codigo;

                                ManifestoDestinatarioBLL.save(manifesto);
                            }

                            ManifestoDestinatarioBLL.sendManifestoDestinatario(filial, chave, Movimento_NFe_Evento.TIPO_EVENTO.ConfirmacaoOperacao, Movimento_NFe_Evento.NOME_EVENTO.ConfirmacaoDaOperação.toStringDescription());
                        }
                        else
                        {
                            // The expired situation is persisted before the exception. A later
                            // call then finds it no longer pending and skips manifestation
                            // altogether.
                            manifesto.SituacaoManifesto = ManifestoDestinatario.SITUACAO_MANIFESTO.Expirado.toInt();
                            ManifestoDestinatarioBLL.save(manifesto);

                            throw new ExceptionFP("Prazo para manifestação da nota expirado.");
                        }
                    }
                }

                xmlDoc = downloadXML(filial, xml);

                // A docZip element means the service returned the document. Its absence falls
                // through to the xMotivo check.
                if (xmlDoc.GetElementsByTagName("docZip").Count.isGreaterThanZero())
                {
                    XmlNode nodeDocZip = xmlDoc.SelectSingleNode("//*[local-name()='docZip']");

                    // The docZip content is Base64. The decoded bytes go through the toString
                    // extension to become the XML text that is stored and returned.
                    byte[] bytesPortal = Convert.FromBase64String(nodeDocZip.InnerText);
                    string xmlPortal = bytesPortal.toString();

                    // A manifest that already has an NSU only gets its document text updated. One
                    // without an NSU is filled in from the downloaded XML and saved in full.
                    if (manifesto.Nsu.isNotEmpty())
                        ManifestoDestinatarioBLL.updateDocumentoXml(manifesto.Ide, xmlPortal, chave);
                    else
                    {
                        manifesto.Nsu = nodeDocZip?.Attributes?["NSU"]?.Value;
                        manifesto.XmlAutorizacao = xmlPortal;

                        XmlDocument xmlDocCarregado = new XmlDocument();
                        xmlDocCarregado.LoadXml(xmlPortal);
                        // These reads take the first occurrence of each tag. If a tag is absent,
                        // indexing [0] yields null and the InnerText access throws.
                        manifesto.DataAutorizacao = xmlDocCarregado.GetElementsByTagName("dhRecbto")[0].InnerText.toDateTime();
                        manifesto.ValorNf = xmlDocCarregado.GetElementsByTagName("vNF")[0].InnerText.toDecimalUs();
                        manifesto.TipoOperacao = xmlDocCarregado.GetElementsByTagName("tpNF").toInt();

                        XmlNode emit = xmlDocCarregado.GetElementsByTagName("emit")[0];

                        // The issuer is identified by CNPJ, or by CPF when there is no CNPJ. A
                        // missing IE is stored as an empty string rather than null.
                        manifesto.Cnpj = emit["CNPJ"]?.InnerText ?? emit["CPF"]?.InnerText;
                        manifesto.Nome = emit["xNome"]?.InnerText;
                        manifesto.Inscricao = emit["IE"]?.InnerText ?? string.Empty;

                        ManifestoDestinatarioBLL.save(manifesto);
                    }

                    return xmlPortal;
                }

                // With no document, the service's reason text is surfaced to the user as the error
                // message.
                if (xmlDoc.GetElementsByTagName("xMotivo").Count.isGreaterThanZero())
                    throw new ExceptionFP(xmlDoc.GetElementsByTagName("xMotivo")[0].InnerText);

                return string.Empty;
            }
            catch (Exception ex)
            {
                // The TLS handshake failure is recognised only by its exact framework message
                // text. It is reported as a missing valid certificate, and every other exception
                // is rethrown unchanged.
                if (ex.Message.Equals("The request was aborted: Could not create SSL/TLS secure channel."))
                    throw new ExceptionFP("Não foi encontrado um certificado válido!");

                throw;
            }
        }

        /// <summary>
        /// Queries the distribution service for a batch of documents by NSU. Every docZip is
        /// returned as a decoded document with its NSU. ultNSU and maxNSU report where the batch
        /// ended and the highest NSU available, so the caller can page on.
        /// </summary>
        public static List<ManifestoDocumentoNsu> nfeDownloadDocumentosXML(Entity.Filial filial, string xml, out int ultNSU, out int maxNSU)
        {
            try
            {
                var xmlDoc = downloadXML(filial, xml);
                var status = xmlDoc.GetElementsByTagName("cStat").toInt();

                // Any status other than "document located" ends the call with the service's reason
                // as the error. The branch's stored last NSU is still updated first.
                if (!status.Equals(DfeEnumerators.RetornosValidosDistribuicaoDFe.DocumentoLocalizado.toInt()))
                {
                    // On an improper-consumption rejection, the ultNSU sent back by the service
                    // becomes the branch's last NSU. When the service reports nothing pending, the
                    // last NSU is reset to 0.
                    if (status.Equals(DfeEnumerators.RetornosValidosDistribuicaoDFe.Rejeicao_ConsumoIndevido.toInt()))
                        filial.NfeUltimoNsu = xmlDoc.GetElementsByTagName("ultNSU").toInt();
                    else if (status.Equals(DfeEnumerators.RetornosValidosDistribuicaoDFe.PropNaoTrazPendenciaDeNFe.toInt()))
                        filial.NfeUltimoNsu = 0;

                    // This runs for every non-success status, including ones that leave
                    // NfeUltimoNsu unchanged. The current value is persisted before the exception
                    // is thrown.
                    FilialBLL.upLastNsu(filial);

                    throw new ExceptionFP(xmlDoc.GetElementsByTagName("xMotivo").toString());
                }

                // The out parameters are assigned only on success. On the failure path above, the
                // method exits through the exception.
                ultNSU = xmlDoc.GetElementsByTagName("ultNSU").toInt();
                maxNSU = xmlDoc.GetElementsByTagName("maxNSU").toInt();

                if (xmlDoc.GetElementsByTagName("docZip").Count.isGreaterThanZero())
                {
                    List<ManifestoDocumentoNsu> objs = new List<ManifestoDocumentoNsu>();

                    // The docZip nodes are taken in document order. Each one's NSU attribute is
                    // required; a docZip without it throws.
                    for (int i = 0; i < xmlDoc.GetElementsByTagName("docZip").Count; i++)
                    {
                        string oi = xmlDoc.GetElementsByTagName("docZip")[i].InnerText;

                        byte[] bytesPortal = Convert.FromBase64String(oi);

                        ManifestoDocumentoNsu manifestoDocumentoNsu = new ManifestoDocumentoNsu();

                        manifestoDocumentoNsu.Nsu = xmlDoc.GetElementsByTagName("docZip")[i].Attributes["NSU"].Value;
                        manifestoDocumentoNsu.Documento = bytesPortal.toString();

                        objs.Add(manifestoDocumentoNsu);
                    }

                    return objs;
                }

                return new List<ManifestoDocumentoNsu>();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends the distribution request up to 3 times. It returns the first response whose cStat
        /// is one of the values defined in RetornosValidosDistribuicaoDFe, even if that value is a
        /// rejection. After the third unrecognised response it throws.
        /// </summary>
        private static XmlDocument downloadXML(Entity.Filial filial, string xml)
        {
            try
            {
                for (int tentativa = 1; tentativa <= 3; tentativa++)
                {
                    // The certificate and endpoint are fetched again on each attempt, so a retry
                    // picks up the branch's current certificate and configured URL.
                    X509Certificate2 certificado = filial.getCertificado();

                    Servico_ID servico_ID = Entity.NFe_WebService.Servico_ID.Destinados;

                    string url = NfeWebServiceBLL.get(filial.UF, filial.NFe_Ambiente, servico_ID).URL;

                    string resposta = string.Empty;

                    XmlDocument xmlRespostaSefaz = new XmlDocument { PreserveWhitespace = false };

                    if (DXSplashScreen.IsActive)
                        DXSplashScreen.SetState($"Fazendo download do XML. Tentativa: {tentativa}/3");

                    // Branches flagged NFeTSL12 use NfeDistDFeInteresse with the bare payload from
                    // soapXmlDownloadNFe. The others send the full SOAP 1.2 envelope through
                    // RequestWebService.
                    if (filial.NFeTSL12)
                    {
                        string mensagemSoapNfe = soapXmlDownloadNFe(xml);

                        // These ServicePointManager settings are process-wide. Forcing Tls12 here
                        // also applies to every other HTTP connection the application opens
                        // afterwards.
                        ServicePointManager.Expect100Continue = true;
                        ServicePointManager.DefaultConnectionLimit = 9999;
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                        NfeDistDFeInteresse NFeDistrDFeInteresse = new NfeDistDFeInteresse(url, certificado, filial.TimeoutEnvioNota);

                        XmlDocument conteudoXMLSoap = new XmlDocument();
                        conteudoXMLSoap.LoadXml(mensagemSoapNfe);

                        XmlNode xConsultaDfe = NFeDistrDFeInteresse.Execute(conteudoXMLSoap);

                        // A null result counts as a communication failure. This exception leaves
                        // the retry loop at once, without further attempts.
                        if (xConsultaDfe == null)
                            throw new ExceptionFP("Erro de comunicação, o MibeVio não conseguiu retorno da Sefaz.");

                        resposta = xConsultaDfe.OuterXml;
                    }
                    else
                    {
                        string mensagemSoapNfe = soapXmlDownloadNFeWS(xml);

                        resposta = NFe.XML.NfBLL.RequestWebService(filial, url, mensagemSoapNfe, certificado);
                    }

                    xmlRespostaSefaz.LoadXml(resposta);

                    // Checking cStat against the enum is what decides success. A well-formed
                    // response with an unknown status is retried like a failed one.
                    if (Enum.IsDefined(typeof(DfeEnumerators.RetornosValidosDistribuicaoDFe), xmlRespostaSefaz.GetElementsByTagName("cStat").toInt()))
                        return xmlRespostaSefaz;

                    if (tentativa.Equals(3))
                        throw new ExceptionFP("Erro de comunicação, o MibeVio não conseguiu retorno da Sefaz.");

                    // Attempts are 10 seconds apart. With all three failing, the call waits 20
                    // seconds in total on top of the request timeouts, and blocks the calling
                    // thread throughout.
                    if (tentativa < 3)
                        Thread.Sleep(10000);
                }

                // Every path through the loop returns or throws by the third attempt, so this line
                // is reached only if the loop bound changes.
                return new XmlDocument { PreserveWhitespace = false };
            }
            catch (Exception ex)
            {
                if (ex.Message.Equals("The request was aborted: Could not create SSL/TLS secure channel."))
                    throw new ExceptionFP("Não foi encontrado um certificado válido!");

                throw;
            }
        }

        /// <summary>
        /// Cria XMl com retorno do evento (tag retEvento)
        /// </summary>
        /// <param name="xml_conteudo"></param>
        /// <returns></returns>
        public static string createXML_Ret_Cancelamento(string xml_conteudo)
        {
            // Wraps the event return content in a retEvento element with the NF-e namespace and
            // version 1.00. The content is written raw, without escaping, so it must already be a
            // well-formed XML fragment.
            string retorno = string.Empty;

            using (TextWriter strWriter = new Util.CustomClasses.Utf8StringWriter())
            {
                using (XmlTextWriter tx = new XmlTextWriter(strWriter))
                {
                    tx.WriteStartElement("retEvento");
                    tx.WriteAttributeString("xmlns", @"http://www.portalfiscal.inf.br/nfe");
                    tx.WriteAttributeString("versao", "1.00");

                    tx.WriteRaw(xml_conteudo);

                    tx.WriteEndElement();
                    tx.Close();
                }

                retorno = strWriter.ToString();
            }
            return retorno;
        }

        /// <summary>
        /// Formata XMl com retorno da autoiração
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static string getXMLAutorizacaoFormat(string xml)
        {
            // Wraps the authorization return in a protNFe element with version 4.00 and no
            // namespace attribute. The content is inserted raw and must already be well-formed
            // XML.
            string retorno = string.Empty;

            using (TextWriter strWriter = new Util.CustomClasses.Utf8StringWriter())
            {
                using (XmlTextWriter tx = new XmlTextWriter(strWriter))
                {
                    tx.WriteStartElement("protNFe");
                    tx.WriteAttributeString("versao", "4.00");

                    tx.WriteRaw(xml);

                    tx.WriteEndElement();
                    tx.Close();
                }

                retorno = strWriter.ToString();
            }

            return retorno;
        }

        /// <summary>
        /// Assina o arquivo XML informado
        /// </summary>
        /// <param name="pArquivoXML"></param>
        /// <param name="pUri"></param>
        /// <param name="selObj"></param>
        /// <returns></returns>
        public static string AssinarXMLParaEventos(string pArquivoXML, string pUri, Filial selObj)
        {
            // Signs the single element named pUri with an enveloped XML-DSig signature. The
            // reference points at that element's Id attribute, and the signature is appended as
            // the last child of the document root.
            string arquivoXMLAssinado = pArquivoXML;

            Filial objFilial = selObj;

            X509Certificate2 certificado = objFilial.getCertificado();
            string retorno = string.Empty;
            try
            {
                //Obtem o subject do certificado 
                string numeroSerialCertificado = string.Empty;

                if (certificado != null)
                {
                    // The Subject distinguished name of the branch's certificate is the key used
                    // to find the certificate with a private key in the current user's personal
                    // store.
                    numeroSerialCertificado = certificado.Subject.ToString();
                }

                //Obtem o certificado que será usado para assinatura
                X509Certificate2 x509Cert = new X509Certificate2();

                X509Store store = new X509Store("MY", StoreLocation.CurrentUser);
                store.Open(OpenFlags.OpenExistingOnly);
                X509Certificate2Collection collection = store.Certificates;
                // When several certificates share the same subject, the first match is used.
                X509Certificate2Collection collection1 = collection.Find(X509FindType.FindBySubjectDistinguishedName, numeroSerialCertificado, false);
                store.Close();

                if (collection1.Count == 0)
                {
                    throw new Exception("Certificado inexistente.");
                }

                //carrega o documento XML
                XmlDocument doc = new XmlDocument { PreserveWhitespace = false };

                //Carrega o arquivo XML
                doc.LoadXml(arquivoXMLAssinado);

                //Verifica se a tag a ser assinada existe e é única
                int qtdeRefUri = doc.GetElementsByTagName(pUri).Count;
                // The signature reference must resolve to exactly one element, so a missing tag
                // and a repeated tag are both rejected before any signing.
                if (qtdeRefUri == 0)
                {
                    throw new Exception("A tag de assinatura " + pUri.Trim() + " não existe.");
                }
                else if (qtdeRefUri > 1)
                {
                    throw new Exception("A tag de assinatura " + pUri.Trim() + " não é unica.");
                }

                x509Cert = collection1[0];

                //Cria o objeto que efetua a assinatura
                SignedXml signedXml = new SignedXml(doc)
                {
                    SigningKey = x509Cert.PrivateKey
                };
                Reference reference = new Reference();

                // pega o uri que deve ser assinada
                XmlAttributeCollection _Uri = doc.GetElementsByTagName(pUri).Item(0).Attributes;

                // Only an attribute named exactly "Id" sets the reference URI, as a same-document
                // fragment "#" + value.
                foreach (XmlAttribute _atributo in _Uri)
                {
                    if (_atributo.Name == "Id")
                        reference.Uri = "#" + _atributo.InnerText;
                }

                //Adiciona a transformação de assinatura digital enveloped
                XmlDsigEnvelopedSignatureTransform env = new XmlDsigEnvelopedSignatureTransform();

                // The enveloped transform comes before C14N, so the signature element is excluded
                // from the digest before canonicalisation. Changing this order changes the digest.
                reference.AddTransform(env);

                XmlDsigC14NTransform c14 = new XmlDsigC14NTransform();
                reference.AddTransform(c14);

                //adiciona a referencia assinatura
                signedXml.AddReference(reference);

                //Cria e adiciona a informação da assinatura
                KeyInfo keyInfo = new KeyInfo();
                // The full certificate goes into KeyInfo, so the receiver can verify the signature
                // without looking the key up elsewhere.
                keyInfo.AddClause(new KeyInfoX509Data(x509Cert));
                signedXml.KeyInfo = keyInfo;

                //Assinatura do XML
                signedXml.ComputeSignature();

                //Adiciona a assinatura ao XML
                XmlElement xmlDigitalSignature = signedXml.GetXml();
                // The signature is built against doc but must be imported before appending, since
                // GetXml returns a node owned by another document.
                doc.DocumentElement.AppendChild(doc.ImportNode(xmlDigitalSignature, true));

                // Removes an empty default-namespace declaration on infNFeSupl from the serialized
                // output, so that element keeps the namespace of its parent.
                retorno = doc.OuterXml.Replace("infNFeSupl xmlns=\"\"", "infNFeSupl");
            }
            catch (Exception ex)
            {
                //Repassa a exceção ocorrida para quem invocou este metodo.
                throw new Exception("Problema ao acessar o certificado digital - " + ex.Message);
            }
            // Any failure above, including a missing certificate or tag, reaches the caller as a
            // plain Exception prefixed with the certificate message. The original exception type
            // is not kept.
            return retorno;
        }

        /// <summary>
        /// Builds the SOAP 1.2 service-status request for NFeStatusServico4, with version 4.00, the
        /// given environment and the state code.
        /// </summary>
        private static string soapXmlStatusServico(string cUF, int ambiente)
        {
            string retorno = string.Empty;

            MemoryStream stream = new MemoryStream();
            using (XmlTextWriter tx = new XmlTextWriter(stream, Encoding.UTF8))
            {
                tx.WriteStartDocument();
                tx.WriteStartElement("soap12:Envelope");
                tx.WriteAttributeString("xmlns:soap12", @"http://www.w3.org/2003/05/soap-envelope");
                tx.WriteAttributeString("xmlns:xsi", @"http://www.w3.org/2001/XMLSchema-instance");
                tx.WriteAttributeString("xmlns:xsd", @"http://www.w3.org/2001/XMLSchema");

                tx.WriteStartElement("soap12:Body");
                tx.WriteStartElement("nfeDadosMsg");
                tx.WriteAttributeString("xmlns", @"http://www.portalfiscal.inf.br/nfe/wsdl/NFeStatusServico4");

                tx.WriteStartElement("consStatServ");
                tx.WriteAttributeString("xmlns", @"http://www.portalfiscal.inf.br/nfe");
                tx.WriteAttributeString("versao", "4.00");

                tx.WriteElementString("tpAmb", ambiente.ToString());
                tx.WriteElementString("cUF", cUF);
                tx.WriteElementString("xServ", "STATUS");
                tx.WriteEndElement(); // Fechando tag - consStatServ


                tx.WriteEndElement();  // Fechando tag - nfeDadosMsg
                tx.WriteEndElement(); // Fechando tag - soap12:Body
                tx.WriteEndElement(); // Fechando tag - soap12:Envelope

                tx.WriteEndDocument();

                tx.Flush();
                tx.Flush();

                // The stream is rewound before reading, because the writer leaves its position at
                // the end of the written data.
                StreamReader reader = new StreamReader(stream, Encoding.UTF8, true);
                stream.Seek(0, SeekOrigin.Begin);

                retorno += reader.ReadToEnd();
            }
            return retorno;
        }

        /// <summary>
        /// Método que cria o XML SOAP para realizar a Inutilização da Númeração da de NF-e.
        /// </summary>
        /// <param name="uf">código do estado</param>
        /// <param name="xml">conteúdo do XML assinado</param>
        /// <param name="ambiente">Identificação do Ambiente</param>
        /// <returns>Retorna uma string com o conteúdo SOAP do XML</returns>
        private static string soapXmlInutilizacaoNFeWS(int uf, string xml, int ambiente)
        {
            // Wraps an already signed voiding request, inserted raw, in the SOAP 1.2 envelope for
            // NFeInutilizacao4. The uf and ambiente parameters are not written.
            string retorno = string.Empty;
            MemoryStream stream = new MemoryStream();

            using (TextWriter strWriter = new Util.CustomClasses.Utf8StringWriter())
            {
                using (XmlTextWriter tx = new XmlTextWriter(strWriter))
                {
                    tx.WriteStartDocument();
                    tx.WriteStartElement("soap12:Envelope");
                    tx.WriteAttributeString("xmlns:soap12", @"http://www.w3.org/2003/05/soap-envelope");
                    tx.WriteAttributeString("xmlns:xsi", @"http://www.w3.org/2001/XMLSchema-instance");
                    tx.WriteAttributeString("xmlns:xsd", @"http://www.w3.org/2001/XMLSchema");

                    tx.WriteStartElement("soap12:Body");
                    tx.WriteStartElement("nfeDadosMsg");
                    tx.WriteAttributeString("xmlns", @"http://www.portalfiscal.inf.br/nfe/wsdl/NFeInutilizacao4");

                    tx.WriteRaw(xml);

                    tx.WriteEndElement();  // Fechando tag - nfeDadosMsg
                    tx.WriteEndElement(); // Fechando tag - soap12:Body
                    tx.WriteEndElement(); // Fechando tag - soap12:Envelope
                    tx.WriteEndDocument();
                    tx.Close();
                }
                retorno = strWriter.ToString();
            }

            return retorno;
        }
        /// <summary>
        /// Método que cria o XML para realizar a Inutilização da Númeração da de NF-e.
        /// </summary>
        /// <param name="uf">código do estado</param>
        /// <param name="xml">conteúdo do XML assinado</param>
        /// <param name="ambiente">Identificação do Ambiente</param>
        /// <returns>Retorna uma string com o conteúdo do XML</returns>
        private static string soapXmlInutilizacaoNFe(int uf, string xml, int ambiente)
        {
            // Returns only an XML declaration followed by the raw voiding payload, with no SOAP
            // envelope.
            string retorno = string.Empty;
            MemoryStream stream = new MemoryStream();

            using (TextWriter strWriter = new Util.CustomClasses.Utf8StringWriter())
            {
                using (XmlTextWriter tx = new XmlTextWriter(strWriter))
                {
                    tx.WriteStartDocument();

                    tx.WriteRaw(xml);

                    tx.Close();
                }
                retorno = strWriter.ToString();
            }

            return retorno;
        }

        /// <summary>
        /// Método que cria o XML SOAP para realizar o cancelamento de NF-e.
        /// </summary>
        /// <param name="uf">código do estado</param>
        /// <param name="xml">conteúdo do XML assinado</param>
        /// <param name="lote">Número do Lote do XML</param>
        /// <param name="ambiente">Identificação do Ambiente</param>
        /// <returns>Retorna uma string com o conteúdo SOAP do XML</returns>
        private static string soapXmlCancelamentoNFeWS(int uf, string xml, string lote, int ambiente)
        {
            // Builds the SOAP 1.2 envelope for NFeRecepcaoEvento4 around an envEvento version
            // 1.00. The batch id comes first, followed by the signed event XML written raw.
            string retorno = string.Empty;
            MemoryStream stream = new MemoryStream();

            using (TextWriter strWriter = new Util.CustomClasses.Utf8StringWriter())
            {
                using (XmlTextWriter tx = new XmlTextWriter(strWriter))
                {
                    tx.WriteStartDocument();
                    tx.WriteStartElement("soap12:Envelope");
                    tx.WriteAttributeString("xmlns:soap12", @"http://www.w3.org/2003/05/soap-envelope");
                    tx.WriteAttributeString("xmlns:xsi", @"http://www.w3.org/2001/XMLSchema-instance");
                    tx.WriteAttributeString("xmlns:xsd", @"http://www.w3.org/2001/XMLSchema");

                    tx.WriteStartElement("soap12:Body");
                    tx.WriteStartElement("nfeDadosMsg");
                    tx.WriteAttributeString("xmlns", @"http://www.portalfiscal.inf.br/nfe/wsdl/NFeRecepcaoEvento4");

                    tx.WriteStartElement("envEvento");
                    tx.WriteAttributeString("xmlns", @"http://www.portalfiscal.inf.br/nfe");
                    tx.WriteAttributeString("versao", "1.00");

                    tx.WriteElementString("idLote", lote);
                    tx.WriteRaw(xml);

                    tx.WriteEndElement();  // Fechando tag - envEvento
                    tx.WriteEndElement();  // Fechando tag - nfeDadosMsg
                    tx.WriteEndElement(); // Fechando tag - soap12:Body
                    tx.WriteEndElement(); // Fechando tag - soap12:Envelope
                    tx.WriteEndDocument();
                    tx.Close();
                }
                retorno = strWriter.ToString();
            }

            return retorno;
        }
        /// <summary>
        /// Método que cria o XML para realizar o cancelamento de NF-e.
        /// </summary>
        /// <param name="uf">código do estado</param>
        /// <param name="xml">conteúdo do XML assinado</param>
        /// <param name="lote">Número do Lote do XML</param>
        /// <param name="ambiente">Identificação do Ambiente</param>
        /// <returns>Retorna uma string com o conteúdo do XML</returns>
        private static string soapXmlCancelamentoNFe(int uf, string xml, string lote, int ambiente)
        {
            // The same envEvento with batch id and raw event as the enveloped version, but without
            // a SOAP envelope or XML declaration.
            string retorno = string.Empty;
            MemoryStream stream = new MemoryStream();

            using (TextWriter strWriter = new Util.CustomClasses.Utf8StringWriter())
            {
                using (XmlTextWriter tx = new XmlTextWriter(strWriter))
                {
                    tx.WriteStartElement("envEvento");
                    tx.WriteAttributeString("xmlns", @"http://www.portalfiscal.inf.br/nfe");
                    tx.WriteAttributeString("versao", "1.00");

                    tx.WriteElementString("idLote", lote);
                    tx.WriteRaw(xml);

                    tx.WriteEndElement();  // Fechando tag - envEvento

                    tx.Close();
                }
                retorno = strWriter.ToString();
            }

            return retorno;
        }

        /// <summary>
        /// Método que cria o XML SOAP do envio do XML da NF-e para o WebService da SEFAZ
        /// </summary>
        /// <param name="uf">código do estado</param>
        /// <param name="xml">conteúdo do XML assinado</param>
        /// <param name="lote">Lote do XML assinado que vai ser enviado</param>
        /// <param name="ambiente">Identificação do Ambiente</param>
        /// <param name="indSinc">Indicador de processamento síncrono</param>
        /// <returns>Retorna uma string com o conteúdo SOAP do XML</returns>
        public static string soapXmlAutorizacaoNFeWS(int uf, string xml, string lote, int ambiente, string indSinc = "1")
        {
            // Builds the SOAP 1.2 envelope for NFeAutorizacao4. enviNFe version 4.00 carries
            // idLote and indSinc, in that order, before the signed invoices. indSinc defaults to
            // "1".
            string retorno = string.Empty;
            MemoryStream stream = new MemoryStream();

            using (TextWriter strWriter = new Util.CustomClasses.Utf8StringWriter())
            {
                using (XmlTextWriter tx = new XmlTextWriter(strWriter))
                {
                    tx.WriteStartDocument();
                    tx.WriteStartElement("soap12:Envelope");
                    tx.WriteAttributeString("xmlns:soap12", @"http://www.w3.org/2003/05/soap-envelope");
                    tx.WriteAttributeString("xmlns:xsi", @"http://www.w3.org/2001/XMLSchema-instance");
                    tx.WriteAttributeString("xmlns:xsd", @"http://www.w3.org/2001/XMLSchema");

                    tx.WriteStartElement("soap12:Body");
                    tx.WriteStartElement("nfeDadosMsg");
                    tx.WriteAttributeString("xmlns", @"http://www.portalfiscal.inf.br/nfe/wsdl/NFeAutorizacao4");

                    tx.WriteStartElement("enviNFe");
                    tx.WriteAttributeString("xmlns", @"http://www.portalfiscal.inf.br/nfe");
                    tx.WriteAttributeString("versao", "4.00");

                    tx.WriteElementString("idLote", lote);
                    tx.WriteElementString("indSinc", indSinc);
                    tx.WriteRaw(xml);

                    tx.WriteEndElement();  // Fechando tag - enviNFe
                    tx.WriteEndElement();  // Fechando tag - nfeDadosMsg
                    tx.WriteEndElement(); // Fechando tag - soap12:Body
                    tx.WriteEndElement(); // Fechando tag - soap12:Envelope
                    tx.WriteEndDocument();

                    tx.Close();
                }
                retorno = strWriter.ToString();
            }

            return retorno;
        }
        /// <summary>
        /// Método que cria o XML do envio do XML da NF-e para o WebService da SEFAZ
        /// </summary>
        /// <param name="uf">código do estado</param>
        /// <param name="xml">conteúdo do XML assinado</param>
        /// <param name="lote">Lote do XML assinado que vai ser enviado</param>
        /// <param name="ambiente">Identificação do Ambiente</param>
        /// <param name="indSinc">Indicador de processamento síncrono</param>
        /// <returns>Retorna uma string com o conteúdo do XML</returns>
        public static string soapXmlAutorizacaoNFe(int uf, string xml, string lote, int ambiente, string indSinc = "1")
        {
            // The same enviNFe with idLote, indSinc and raw invoices as the enveloped version,
            // with no envelope or XML declaration.
            string retorno = string.Empty;
            MemoryStream stream = new MemoryStream();

            using (TextWriter strWriter = new Util.CustomClasses.Utf8StringWriter())
            {
                using (XmlTextWriter tx = new XmlTextWriter(strWriter))
                {
                    tx.WriteStartElement("enviNFe");
                    tx.WriteAttributeString("xmlns", @"http://www.portalfiscal.inf.br/nfe");
                    tx.WriteAttributeString("versao", "4.00");

                    tx.WriteElementString("idLote", lote);
                    tx.WriteElementString("indSinc", indSinc);
                    tx.WriteRaw(xml);

                    tx.WriteEndElement();  // Fechando tag - enviNFe

                    tx.Close();
                }
                retorno = strWriter.ToString();
            }

            return retorno;
        }

        /// <summary>
        /// Método que cria o XML SOAP para a consulta do retorno do processamento do XML da NF-e enviado 
        /// </summary>
        /// <param name="uf">código do estado</param>
        /// <param name="nRec">Identificação do Lote de XML enviado</param>
        /// <param name="ambiente">Identificação do Ambiente</param>
        /// <returns>Retorna uma string com o conteúdo SOAP do XML</returns>
        private static string soapXmlRetNFeWS(int uf, string nRec, int ambiente)
        {
            // Builds the SOAP 1.2 envelope for NFeRetAutorizacao4, asking for the processing
            // result of the batch receipt nRec in the given environment.
            string retorno = string.Empty;
            MemoryStream stream = new MemoryStream();

            using (TextWriter strWriter = new Util.CustomClasses.Utf8StringWriter())
            {
                using (XmlTextWriter tx = new XmlTextWriter(strWriter))
                {
                    tx.WriteStartDocument();
                    tx.WriteStartElement("soap12:Envelope");
                    tx.WriteAttributeString("xmlns:soap12", @"http://www.w3.org/2003/05/soap-envelope");
                    tx.WriteAttributeString("xmlns:xsi", @"http://www.w3.org/2001/XMLSchema-instance");
                    tx.WriteAttributeString("xmlns:xsd", @"http://www.w3.org/2001/XMLSchema");

                    tx.WriteStartElement("soap12:Body");
                    tx.WriteStartElement("nfeDadosMsg");
                    tx.WriteAttributeString("xmlns", @"http://www.portalfiscal.inf.br/nfe/wsdl/NFeRetAutorizacao4");

                    tx.WriteStartElement("consReciNFe");
                    tx.WriteAttributeString("xmlns", @"http://www.portalfiscal.inf.br/nfe");
                    tx.WriteAttributeString("versao", "4.00");

                    tx.WriteElementString("tpAmb", ambiente.ToString());
                    tx.WriteElementString("nRec", nRec);

                    tx.WriteEndElement();  // Fechando tag - consReciNFe
                    tx.WriteEndElement();  // Fechando tag - nfeDadosMsg
                    tx.WriteEndElement(); // Fechando tag - soap12:Body
                    tx.WriteEndElement(); // Fechando tag - soap12:Envelope
                    tx.WriteEndDocument();
                    tx.Close();
                }
                retorno = strWriter.ToString();
            }

            return retorno;
        }
        /// <summary>
        /// Método que cria o XML para a consulta do retorno do processamento do XML da NF-e enviado 
        /// </summary>
        /// <param name="uf">código do estado</param>
        /// <param name="nRec">Identificação do Lote de XML enviado</param>
        /// <param name="ambiente">Identificação do Ambiente</param>
        /// <returns>Retorna uma string com o conteúdo do XML</returns>
        private static string soapXmlRetNFe(int uf, string nRec, int ambiente)
        {
            // The same consReciNFe with tpAmb and nRec as the enveloped version, without an
            // envelope or declaration.
            string retorno = string.Empty;
            MemoryStream stream = new MemoryStream();

            using (TextWriter strWriter = new Util.CustomClasses.Utf8StringWriter())
            {
                using (XmlTextWriter tx = new XmlTextWriter(strWriter))
                {
                    tx.WriteStartElement("consReciNFe");
                    tx.WriteAttributeString("xmlns", @"http://www.portalfiscal.inf.br/nfe");
                    tx.WriteAttributeString("versao", "4.00");

                    tx.WriteElementString("tpAmb", ambiente.ToString());
                    tx.WriteElementString("nRec", nRec);

                    tx.WriteEndElement();  // Fechando tag - consReciNFe

                    tx.Close();
                }
                retorno = strWriter.ToString();
            }

            return retorno;
        }


        /// <summary>
        /// Método que cria o XML SOAP para a consulta da situação atual da NF-e na SEFAZ
        /// </summary>
        /// <param name="obj">Movimento da NF-e</param>
        /// <param name="xml">conteúdo do XML da consulta</param>
        /// <returns>Retorna uma string com o conteúdo SOAP do XML</returns>
        private static string soapXmlConsultaProtocoloNFeWS(Movimento obj, string xml)
        {
            // Wraps the protocol query XML, inserted raw, in the SOAP 1.2 envelope for
            // NFeConsultaProtocolo4. The obj parameter is not used.
            string retorno = string.Empty;
            MemoryStream stream = new MemoryStream();

            using (TextWriter strWriter = new Util.CustomClasses.Utf8StringWriter())
            {
                using (XmlTextWriter tx = new XmlTextWriter(strWriter))
                {
                    tx.WriteStartDocument();
                    tx.WriteStartElement("soap12:Envelope");
                    tx.WriteAttributeString("xmlns:soap12", @"http://www.w3.org/2003/05/soap-envelope");
                    tx.WriteAttributeString("xmlns:xsi", @"http://www.w3.org/2001/XMLSchema-instance");
                    tx.WriteAttributeString("xmlns:xsd", @"http://www.w3.org/2001/XMLSchema");

                    tx.WriteStartElement("soap12:Body");
                    tx.WriteStartElement("nfeDadosMsg");
                    tx.WriteAttributeString("xmlns", @"http://www.portalfiscal.inf.br/nfe/wsdl/NFeConsultaProtocolo4");

                    tx.WriteRaw(xml);

                    tx.WriteEndElement();  // Fechando tag - nfeDadosMsg
                    tx.WriteEndElement(); // Fechando tag - soap12:Body
                    tx.WriteEndElement(); // Fechando tag - soap12:Envelope
                    tx.WriteEndDocument();
                    tx.Close();
                }
                retorno = strWriter.ToString();
            }

            return retorno;
        }
        /// <summary>
        /// Método que cria o XML para a consulta da situação atual da NF-e na SEFAZ
        /// </summary>
        /// <param name="obj">Movimento da NF-e</param>
        /// <param name="xml">conteúdo do XML da consulta</param>
        /// <returns>Retorna uma string com o conteúdo do XML</returns>
        private static string soapXmlConsultaProtocoloNFe(Movimento obj, string xml)
        {
            // Returns an XML declaration followed by the raw protocol query, with no SOAP
            // envelope.
            string retorno = string.Empty;
            MemoryStream stream = new MemoryStream();

            using (TextWriter strWriter = new Util.CustomClasses.Utf8StringWriter())
            {
                using (XmlTextWriter tx = new XmlTextWriter(strWriter))
                {
                    tx.WriteStartDocument();

                    tx.WriteRaw(xml);

                    tx.Close();
                }
                retorno = strWriter.ToString();
            }

            return retorno;
        }

        // Download XML
        /// <summary>
        /// Método que cria o XML SOAP para a distribuição de documentos fiscais de interesse
        /// </summary>
        /// <param name="xml">conteúdo do XML da consulta</param>
        /// <returns>Retorna uma string com o conteúdo SOAP do XML</returns>
        private static string soapXmlDownloadNFeWS(string xml)
        {
            // Builds the SOAP 1.2 envelope for NFeDistribuicaoDFe, with nfeDadosMsg nested inside
            // nfeDistDFeInteresse. downloadXML uses it for branches that are not flagged NFeTSL12.
            string retorno = string.Empty;
            MemoryStream stream = new MemoryStream();

            using (TextWriter strWriter = new Util.CustomClasses.Utf8StringWriter())
            {
                using (XmlTextWriter tx = new XmlTextWriter(strWriter))
                {
                    tx.WriteStartDocument();
                    tx.WriteStartElement("soap12:Envelope");
                    tx.WriteAttributeString("xmlns:soap12", @"http://www.w3.org/2003/05/soap-envelope");
                    tx.WriteAttributeString("xmlns:xsi", @"http://www.w3.org/2001/XMLSchema-instance");
                    tx.WriteAttributeString("xmlns:xsd", @"http://www.w3.org/2001/XMLSchema");

                    tx.WriteStartElement("soap12:Body");
                    tx.WriteStartElement("nfeDistDFeInteresse");
                    tx.WriteAttributeString("xmlns", @"http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe");

                    tx.WriteStartElement("nfeDadosMsg");

                    tx.WriteRaw(xml);

                    tx.WriteEndElement();  // Fechando tag - nfeDadosMsg

                    tx.WriteEndElement();  // Fechando tag - nfeDistDFeInteresse
                    tx.WriteEndElement(); // Fechando tag soap12:Body
                    tx.WriteEndElement(); // Fechando tag soap12:Envelope
                    tx.WriteEndDocument();
                    tx.Close();
                }
                retorno = strWriter.ToString();
            }

            return retorno;
        }

        /// <summary>
        /// Método que cria o XML para a distribuição de documentos fiscais de interesse
        /// </summary>
        /// <param name="xml">conteúdo do XML da consulta</param>
        /// <returns>Retorna uma string com o conteúdo do XML</returns>
        private static string soapXmlDownloadNFe(string xml)
        {
            // Returns an XML declaration plus the raw distribution query. downloadXML loads it
            // into an XmlDocument for NfeDistDFeInteresse, so the query must be well-formed.
            string retorno = string.Empty;
            MemoryStream stream = new MemoryStream();

            using (TextWriter strWriter = new Util.CustomClasses.Utf8StringWriter())
            {
                using (XmlTextWriter tx = new XmlTextWriter(strWriter))
                {
                    tx.WriteStartDocument();

                    tx.WriteRaw(xml);

                    tx.Close();
                }
                retorno = strWriter.ToString();
            }

            return retorno;
        }
    }
}
