/*
 * Builds the unsigned XML of an NF-e event request as a string: an evento root holding infEvento,
 * whose detEvento carries the description and, for one event type, a fixed justification.
 * NfEventoBLL routes NF-e and NFC-e requests here, and its AssinarXML signs the infEvento element,
 * using the Id attribute written here as the signature reference.
 */
using System.IO;
using System.Xml;
using Entity;
using Util;
using Util.CustomClasses;
using Util.Extensions;

namespace BLL.NFe.XML.NFe
{
    public class NfeEventoBLL
    {
        public static string getXMLEnvioEvento(Filial filial, string cUFOrgao, string tipoEvento, string descEvento, string chaveNFe)
        {
            try
            {
                using (TextWriter sw = new Utf8StringWriter())
                {
                    using (XmlTextWriter writer = new XmlTextWriter(sw))
                    {
                        writer.WriteStartElement("evento");
                        writer.WriteAttributeString("xmlns", "http://www.portalfiscal.inf.br/nfe");
                        writer.WriteAttributeString("versao", "1.00");

                        writer.WriteStartElement("infEvento");
                        // Id joins the literal prefix, the event type, the key and a fixed suffix;
                        // with tipoEvento "210240" and key K it is "ID210240K01".
                        writer.WriteAttributeString("Id", "ID" + tipoEvento + chaveNFe + "01");
                        writer.WriteElementString("cOrgao", cUFOrgao);
                        writer.WriteElementString("tpAmb", filial.NFe_Ambiente.ToString());
                        writer.WriteElementString(filial.getTagCpfCnpjXML(), filial.getFormatCNPJ(false));
                        writer.WriteElementString("chNFe", chaveNFe);
                        // Event time is the current clock, formatted by toNFeDateTime with the
                        // branch's time zone.
                        writer.WriteElementString("dhEvento", System.DateTime.Now.toNFeDateTime(filial.Fuso_Horario));
                        writer.WriteElementString("tpEvento", tipoEvento);
                        // Sequence is always 1, so each call describes the first event of its type
                        // for the key.
                        writer.WriteElementString("nSeqEvento", "1");
                        writer.WriteElementString("verEvento", "1.00");

                        writer.WriteStartElement("detEvento");
                        writer.WriteAttributeString("versao", "1.00");
                        writer.WriteElementString("descEvento", descEvento);
                        
                        // Only event 210240 carries xJust, with fixed text.
                        if(tipoEvento.Equals(Movimento_NFe_Evento.TIPO_EVENTO.OperacaoNaoRealizada.toStringDescription()))
                            writer.WriteElementString("xJust", "Operacao nao pode ser realizada");
            
                        writer.WriteEndElement(); // detEvento

                        writer.WriteEndElement(); // infEvento

                        writer.WriteEndElement(); // evento aberto na funcao

                        // Closing the writer flushes every end tag before the text is read from
                        // sw.
                        writer.Close();
                    }

                    string retorno = sw.ToString();

                    return retorno;
                }
            }
            catch
            {
                // Rethrows unchanged, keeping the original stack trace.
                throw;
            }
        }
    }
}
