/*
 * Builds and signs NF-e event requests: only NF-e and NFC-e get XML from NfeEventoBLL, any other
 * model gets an empty string, and signing targets the infEvento element.
 */
using Entity;
using Entity.Enumerators;
using System;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using BLL.NFe.SOAP;
using BLL.NFe.XML.MDFe;
using Util.CustomClasses;
using Util;
using Util.Exceptions;
using Util.Extensions;
using BLL.NFe.XML.NFe;

namespace BLL.NFe.XML
{
    public class NfEventoBLL
    {
        public static string getXMLEvento(Filial filial, Entity.Movimento_NFe.MODELO modelo, string cUFOrgao, string tipoEvento, string descEvento, string chaveNFe)
        {
            // Any model other than NF-e and NFC-e yields an empty string rather than an exception.
            if(modelo.Equals(Movimento_NFe.MODELO.NFe) || modelo.Equals(Movimento_NFe.MODELO.NFCe))
                return NfeEventoBLL.getXMLEnvioEvento(filial, cUFOrgao, tipoEvento, descEvento, chaveNFe);
            else
                return string.Empty;
        }
        public static string AssinarXML(Filial filial, string pArquivoXML, Entity.Movimento selObj, bool assinar_para_envio) {
            return NfBLL.AssinarXML(filial, pArquivoXML, "infEvento", selObj, assinar_para_envio);
        }

    }
}
