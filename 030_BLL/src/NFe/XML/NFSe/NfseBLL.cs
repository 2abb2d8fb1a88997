/*
 * Adds an XML-DSig enveloped signature to an XML string and returns the signed text. The signing
 * certificate is found in the current user's personal store by the subject of the branch's
 * certificate. The signature covers the element named by tagReference through its Id attribute and
 * is appended inside the single element named pUri.
 */
using Entity;
using System;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.NFe.XML.NFSe
{
    /// <summary>
    /// Stateless; signXML is its only method.
    /// </summary>
    public class NfseBLL
    {
        /// <summary>
        /// pUri names the element that receives the Signature node and must occur exactly once;
        /// tagReference names the element whose Id the reference points to.
        /// </summary>
        public static string signXML(Filial filial, string pArquivoXML, string pUri, string tagReference)
        {
            string arqXML = pArquivoXML;
            X509Certificate2 cert = filial.getCertificado();

            // Cria o objeto XmlDocument
            XmlDocument xmlDoc = new XmlDocument() { PreserveWhitespace = false };

            try
            {
                string issuer = string.Empty;

                // The branch certificate supplies only its subject, which is then used to find
                // matching certificates in the store.
                if (cert != null)
                {
                    issuer = cert.Subject.ToString();
                }

                X509Certificate2 x509 = new X509Certificate2();

                // Abre o repositório de certificados do usuário atual
                X509Store store = new X509Store("MY", StoreLocation.CurrentUser);
                // OpenExistingOnly makes Open fail instead of creating the store when it does not
                // exist.
                store.Open(OpenFlags.OpenExistingOnly);

                // Busca o certificado pelo nome do titular
                X509Certificate2Collection collection = store.Certificates;
                store.Close();
                // Matches on the full subject distinguished name; with no match the method stops
                // before the XML is parsed.
                X509Certificate2Collection collection1 = collection.Find(X509FindType.FindBySubjectDistinguishedName, issuer, false);
                if (collection1.Count.isZero())
                    throw new ExceptionFP("Não foi encontrado um certificado válido!");

                // Carrega o arquivo XML
                xmlDoc.LoadXml(arqXML);
                int qtdRefUri = xmlDoc.GetElementsByTagName(pUri).Count;
                // verifica a tag a ser assinada existe e é única no xml
                if (qtdRefUri.isZero())
                    throw new ExceptionFP("A tag de assinatura " + pUri.Trim() + " não existe.");
                // More than one pUri element would leave the signature's place ambiguous, so it is
                // rejected.
                if (qtdRefUri > 1)
                    throw new ExceptionFP("A tag de assinatura " + pUri.Trim() + " não é unica.");

                // Pega o certificado
                x509 = collection1[0];
                // Picks the first match that has a private key and is within its validity dates at
                // this moment; if none qualifies, the first match from the search is kept.
                foreach (X509Certificate2 candidato in collection1)
                {
                    if (candidato.HasPrivateKey && DateTime.Now >= candidato.NotBefore && DateTime.Now <= candidato.NotAfter)
                    {
                        x509 = candidato;
                        break;
                    }
                }

                SignedXml signedXml = new SignedXml(xmlDoc)
                {
                    // Adiciona a chave privada ao objeto de assinatura XML 
                    SigningKey = x509.GetRSAPrivateKey()
                };

                // Inclusive C14N canonicalisation of SignedInfo, without comments.
                signedXml.SignedInfo.CanonicalizationMethod = "http://www.w3.org/TR/2001/REC-xml-c14n-20010315";

                // Cria a referência à tag a ser assinada    
                Reference reference = new Reference();

                // Every attribute named "Id" on the first tagReference element sets the reference
                // URI, so "#" plus that Id is what gets signed; with no Id the reference keeps its
                // default URI.
                XmlAttributeCollection XmlCollection = xmlDoc.GetElementsByTagName(tagReference).Item(0).Attributes;
                foreach (System.Xml.XmlAttribute Attr in XmlCollection)
                {
                    if (Attr.Name == "Id")
                        reference.Uri = "#" + Attr.InnerText;
                }

                // Adiciona a transformação da assinatura no elemento XML
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                // The enveloped transform keeps the appended Signature out of the digest, and C14N
                // then normalises the referenced content.
                reference.AddTransform(new XmlDsigC14NTransform());
                signedXml.AddReference(reference);

                // Adiciona as informações da certificado na assinatura
                KeyInfo keyInfo = new KeyInfo();
                // The signer's X.509 certificate is embedded in KeyInfo so a receiver can check
                // the signature without a separate lookup.
                keyInfo.AddClause(new KeyInfoX509Data(x509));
                signedXml.KeyInfo = keyInfo;

                // Computa a assinatura
                signedXml.ComputeSignature();

                // Pega o elemento resultante
                XmlElement xmlDigitalSignature = signedXml.GetXml();

                XmlNode parenteNode = xmlDoc.GetElementsByTagName(pUri)[0];

                // The signature element is imported into xmlDoc before it is appended, because
                // GetXml returns a node that does not belong to this document.
                parenteNode.AppendChild(xmlDoc.ImportNode(xmlDigitalSignature, true));
            }
            catch (Exception ex)
            {
                // Every failure, including the ExceptionFP messages above, is rewrapped with this
                // prefix, so callers see one exception type.
                throw new ExceptionFP("Problema ao acessar o certificado digital - " + ex.Message);
            }


            // Whitespace-only nodes were dropped on load (PreserveWhitespace false), so the
            // returned text is the compact signed document.
            return xmlDoc.OuterXml;
        }
    }
}
