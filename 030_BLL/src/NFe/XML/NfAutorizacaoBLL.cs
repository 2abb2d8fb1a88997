/*
 * Chooses which module builds, signs, sends or queries an authorization request, based on the
 * document model of a Movimento: MDF-e, CF-e, NFS-e or, by default, NF-e/NFC-e. The checks run in
 * order, so a movement is routed by the first test that matches.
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
using BLL.NFe.XML.NFSe;

namespace BLL.NFe.XML {
    public class NfAutorizacaoBLL {
        /// <summary>
        /// The final branch covers every model not matched above, so NF-e and NFC-e both use
        /// NFeBLL.getXML.
        /// </summary>
        public static string getXML(Entity.Movimento selObj) {
            if(selObj.isMdfe()) {
                return MdfeAutorizacaoBLL.getXMLAutorizacao(selObj);
            }
            else if(selObj.isCfe()) {
                return CFeBLL.getXMLEnvioDadosVenda(selObj);
            }
            else if(selObj.Dados_NFe.isNFSe())
            {
                return NfseAutorizacaoBLL.getXmlAutorizacao(selObj);
            }
            else {
                return NFeBLL.getXML(selObj);
            }
        }
        /// <summary>
        /// The string argument names the element to sign: infMDFe for MDF-e and infNFe otherwise.
        /// NFS-e signs its DPS at infDPS through its own signer and ignores assinar_para_envio.
        /// </summary>
        public static string AssinarXML(Filial filial, string pArquivoXML, Entity.Movimento selObj, bool assinar_para_envio = false) {
            if(selObj.isMdfe())
                return NfBLL.AssinarXML(filial, pArquivoXML, "infMDFe", selObj, assinar_para_envio);
            else if(selObj.isNFSe())
                return NfseBLL.signXML(filial, pArquivoXML, "DPS", "infDPS");
            else
                return NfBLL.AssinarXML(filial, pArquivoXML, "infNFe", selObj, assinar_para_envio);
        }
        /// <summary>
        /// MDF-e goes to the synchronous MDF-e sender even through this asynchronous entry.
        /// </summary>
        public static void NFeEnviarAutorizacaoAssincrona(Entity.Movimento selObj) {
            if(selObj.isMdfe())
                MdfeAutorizacaoBLL.MDFeEnviarAutorizacaoSincrona(selObj);
            else
                NFeBLL.NFeEnviarAutorizacaoAssincrona(selObj);
        }
        /// <summary>
        /// NFS-e is sent according to the branch's integration, with the web service test checked
        /// before the national one.
        /// </summary>
        public static void NfEnviarAutorizacao(Entity.Movimento selObj) {
            if(selObj.isMdfe())
                MdfeAutorizacaoBLL.MDFeEnviarAutorizacaoSincrona(selObj);
            else if (selObj.isNFSe() && selObj.Filial.isNfseWebService())
                NfseAutorizacaoBLL.sendAutorizacao(selObj);
            else if (selObj.isNFSe() && selObj.Filial.isNfseNacional())
                NfseAutorizacaoBLL.sendAutorizacaoNacional(selObj);
            else
                NFeBLL.NFeEnviarAutorizacao(selObj);
        }

        /// <summary>
        /// Only NFS-e has a query here; other models return without doing anything.
        /// </summary>
        public static void NfConsultarAutorizacao(Entity.Movimento selObj) {
            if(selObj.isNFSe())
                NfseConsultaBLL.sendConsultaRps(selObj);
        }
    }
}
