using Entity;

namespace BLL.NFe.SOAP
{
    /// <summary>
    /// SOAP 1.2 messages of the event reception services, around an already signed event: the
    /// NF-e's NFeRecepcaoEvento4 (envEvento with its batch id, as the manifest of the recipient
    /// and the cancellation send it) and the MDF-e's MDFeRecepcaoEvento (the eventoMDFe itself).
    /// </summary>
    public static class SoapEventoBLL
    {
        public static string soapXmlEventoWS(Movimento_NFe.MODELO modelo, string xmlEventoAssinado, string lote = "1")
        {
            string evento = xmlEventoAssinado.Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", string.Empty);
            if (modelo.Equals(Movimento_NFe.MODELO.MDFE))
                return BLL.NFe.XML.MDFe.MdfeEventoBLL.soapXmlEvento(evento);

            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                   "<soap12:Envelope xmlns:soap12=\"http://www.w3.org/2003/05/soap-envelope\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" +
                   "<soap12:Body><nfeDadosMsg xmlns=\"http://www.portalfiscal.inf.br/nfe/wsdl/NFeRecepcaoEvento4\">" +
                   "<envEvento xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"1.00\"><idLote>" + lote + "</idLote>" + evento + "</envEvento>" +
                   "</nfeDadosMsg></soap12:Body></soap12:Envelope>";
        }
    }

    /// <summary>
    /// SOAP 1.2 message of SEFAZ's GTIN query (ccgConsGTIN) around the consGTIN request.
    /// </summary>
    public static class SoapConsultarGtinBLL
    {
        public static string soapXmlConsultarGtin(string xmlConsGtin)
        {
            string consulta = xmlConsGtin.Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", string.Empty);
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                   "<soap12:Envelope xmlns:soap12=\"http://www.w3.org/2003/05/soap-envelope\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" +
                   "<soap12:Body><ccgConsGTIN xmlns=\"http://www.portalfiscal.inf.br/nfe/wsdl/ccgConsGtin\"><nfeDadosMsg>" + consulta + "</nfeDadosMsg></ccgConsGTIN>" +
                   "</soap12:Body></soap12:Envelope>";
        }
    }
}
