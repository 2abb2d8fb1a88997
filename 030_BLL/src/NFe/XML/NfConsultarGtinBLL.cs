/*
 * Queries the GTIN service for a product barcode. xmlProdutoGtin builds the consGTIN request;
 * sendAjustarEan wraps it in SOAP, posts it with the logged-in branch's certificate through
 * NfBLL.RequestWebService and maps the reply into a DadosProdutoGtin.
 */
using Entity;
using Entity.Enumerators;
using System;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using BLL.NFe.SOAP;
using BLL.NFe.XML.MDFe;
using Util.CustomClasses;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.NFe.XML {
    public class NfConsultarGtinBLL {
        public static string xmlProdutoGtin(string codigoEan) {
            using (TextWriter sw = new Utf8StringWriter()) {
                using (XmlTextWriter writer = new XmlTextWriter(sw)) {
                    writer.WriteStartElement("consGTIN");
                    writer.WriteAttributeString("versao", "1.00");
                    writer.WriteAttributeString("xmlns", "http://www.portalfiscal.inf.br/nfe");

                    writer.WriteStartElement("GTIN");
                    // The code is written raw and unescaped inside GTIN.
                    writer.WriteRaw(codigoEan);
                    writer.WriteEndElement();

                    writer.Close();
                }
                return sw.ToString();
            }
        }

        public static DadosProdutoGtin sendAjustarEan(string codigoProduto) {
            // An invalid code returns an empty result without any network call.
            if(!ProdutoBLL.isValidGtinBrasilNFe(codigoProduto))
                return new DadosProdutoGtin();

            Filial filial = Login.get.copyFilial;
            // The certificate is checked by its stored serial and expiry date before use; an empty
            // serial or a past validity date throws.
            if(filial.NFe_Cert_Serie.isEmpty() || filial.NFe_Cert_Validade < DateTime.Now)
                throw new ExceptionFP("Não foi encontrado um certificado válido!");

            X509Certificate2 certificado = filial.getCertificado();
            string url = NfeWebServiceBLL.get(filial.UF, filial.getNFe_Ambiente(Movimento_NFe.MODELO.NFe), NFe_WebService.Servico_ID.ConsultarGtin).URL;

            string response = string.Empty;
            var request = xmlProdutoGtin(codigoProduto);
            var conteudoNota = SoapConsultarGtinBLL.soapXmlConsultarGtin(request);
            response = NfBLL.RequestWebService(filial, url, conteudoNota, certificado, Encoding.UTF8);

            var doc = new XmlDocument { PreserveWhitespace = false };
            doc.LoadXml(response);

            // A reply with no cStat is rejected. xMotivo and the other tags read below are assumed
            // present, and a missing one throws NullReferenceException.
            if(doc.GetElementsByTagName("cStat").Count.isZero())
                throw new ExceptionFP("Erro ao recuperar dados, não foi encontrado Tag de Status no XML de retorno!");

            var itemRetorno = new DadosProdutoGtin();
            itemRetorno.CodigoStatus = doc.GetElementsByTagName("cStat").Item(0).InnerText.toInt();
            itemRetorno.Motivo = doc.GetElementsByTagName("xMotivo").Item(0).InnerText;

            // Product details are read only when cStat equals the _9490 value of the enumerator;
            // otherwise only the status and reason are filled.
            if(doc.GetElementsByTagName("cStat").Item(0).InnerText.toInt().Equals(DfeEnumerators.RetornoRejeicaoConsultarGtin._9490.toInt())) {
                itemRetorno.VersaoAplicativo = doc.GetElementsByTagName("verAplic").Item(0).InnerText;
                itemRetorno.DataRespota = doc.GetElementsByTagName("dhResp").Item(0).InnerText.toDateTime();
                itemRetorno.Gtin = doc.GetElementsByTagName("GTIN").Item(0).InnerText;
                itemRetorno.TipoGtin = doc.GetElementsByTagName("tpGTIN").Item(0).InnerText;
                // formatMaxLenght cuts the name to 120 characters.
                itemRetorno.NomeProduto = doc.GetElementsByTagName("xProd").Item(0).InnerText.formatMaxLenght(120);
                itemRetorno.Ncm = doc.GetElementsByTagName("NCM").Item(0).InnerText;
                // CEST is optional: when absent it gives an empty string, and when present it is
                // left-padded with zeros to seven digits, e.g. "123456" becomes "0123456".
                itemRetorno.CestCodigo = doc.GetElementsByTagName("CEST").Item(0)?.InnerText.PadLeft(7, '0') ?? string.Empty;
            }

            return itemRetorno;
        }
    }
}
