/*
 * Routes the steps of adding a driver to an MDF-e: building the event XML and submitting it are
 * delegated to MdfeCondutorBLL, and signing goes to the shared NfBLL.AssinarXML.
 */
using Entity;
using Entity.Enumerators;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;



using BLL.NFe.SOAP;
using BLL.NFe.XML.MDFe;
using Util.CustomClasses;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.NFe.XML
{
    public class NfCondutorBLL
    {
        #region "Getters/Setter"

        public static string getXMLCondutor(Entity.Movimento selObj, Entity.MovimentoMDFe condutor)
        {
            return MdfeCondutorBLL.getXMLCondutor(selObj, condutor);
        }

        public static string AssinarXML(Filial filial, string pArquivoXML, Entity.Movimento selObj, bool assinar_para_envio)
        {
            // The signed element is infEvento, so the XML passed in must contain exactly one
            // infEvento element or NfBLL.AssinarXML throws.
            return NfBLL.AssinarXML(filial, pArquivoXML, "infEvento", selObj, assinar_para_envio);
        }

        public static Entity.Movimento_NFe NFeEnviarCondutor(string pArquivoXML)
        {
            return MdfeCondutorBLL.AdicionaCondutorMDFe(pArquivoXML);
        }

        #endregion
    }
}
