using Entity;

namespace BLL.NFe.SOAP
{
    /// <summary>
    /// The SOAP message of a document's authorization, by its model: the MDF-e's synchronous
    /// reception takes the document gzipped in base64 (mdfeDadosMsg); the NF-e/NFC-e take the
    /// enviNFe batch (lote, indSinc) in the NFeAutorizacao4 envelope.
    /// </summary>
    public static class SoapAutorizacaoBLL
    {
        public static string soapXmlAutorizacao(Movimento selObj, int cUF, string xml, string lote, int ambiente, string indSinc = "1")
        {
            if (selObj.Dados_NFe.getModelo.Equals(Movimento_NFe.MODELO.MDFE))
                return MDFe.SoapAutorizacaoMDFeBLL.soapXmlAutorizacaoMDFe(xml);
            return NFeBLL.soapXmlAutorizacaoNFeWS(cUF, xml, lote, ambiente, indSinc);
        }
    }
}
