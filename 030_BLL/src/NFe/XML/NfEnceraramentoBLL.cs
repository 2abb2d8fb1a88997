/*
 * Routes MDF-e closing: the two XML builders and the sender are delegated to MdfeEncerramentoBLL,
 * and signing goes to NfBLL.AssinarXML on infEvento.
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
    public class NfEnceraramentoBLL
    {
        #region "Getters/Setter"

        public static string getXMLEncerramento(Entity.Movimento selObj)
        {
            return MdfeEncerramentoBLL.getXMLEncerramento(selObj);
        }

        /// <summary>
        /// This overload takes an access key and protocol instead of a movement.
        /// </summary>
        public static string getXMLEncerramento(string chave, string protocolo)
        {
            return MdfeEncerramentoBLL.getXMLEncerramento(chave, protocolo);
        }

        public static string AssinarXML(Filial filial, string pArquivoXML, Entity.Movimento selObj, bool assinar_para_envio)
        {
            // selObj is still required because NfBLL.AssinarXML reads its model to decide whether
            // to add the NFC-e QR block.
            return NfBLL.AssinarXML(filial, pArquivoXML, "infEvento", selObj, assinar_para_envio);
        }

        public static Entity.Movimento_NFe NFeEnviarEncerramento(string pArquivoXML)
        {
            return MdfeEncerramentoBLL.EncerramentoMDFe(pArquivoXML);
        }

        #endregion
    }
}
