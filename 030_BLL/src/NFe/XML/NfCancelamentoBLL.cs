/*
 * Routes cancellation by the document model of the movement: MDF-e, CF-e and NFS-e go to their own
 * modules, and every other model, NF-e and NFC-e included, goes to NFeBLL. Building and sending
 * test Dados_NFe.getModelo in the same order, so a movement reaches the same module for both;
 * signing separates only NFS-e.
 */
using Entity;
using Entity.Enumerators;
using System;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using BLL.NFe.SOAP;
using BLL.NFe.XML.MDFe;
using BLL.NFe.XML.NFSe;
using Util.CustomClasses;
using Util;
using Util.Exceptions;
using Util.Extensions;
using System.Security.Cryptography.Xml;
using BLL.NFe.XML.NFSe;

namespace BLL.NFe.XML {
    public class NfCancelamentoBLL {
        /// <summary>
        /// justificativa is not passed to CF-e, whose cancel XML is built from the movement alone.
        /// </summary>
        public static string getXMLCancelamento(string justificativa, Entity.Movimento selObj) {
            if(selObj.Dados_NFe.getModelo.Equals(Movimento_NFe.MODELO.MDFE)) {
                return MdfeCancelamentoBLL.getXMLCancelamento(justificativa, selObj);
            }else if(selObj.Dados_NFe.getModelo.Equals(Movimento_NFe.MODELO.CFe)) {
                return CFeBLL.getXML_Cancelamento(selObj);
            }else if (selObj.Dados_NFe.getModelo.Equals(Movimento_NFe.MODELO.NFSe)) {
                return NfseCancelamentoBLL.getXmlCancelamento(justificativa, selObj);
            }else {
                return NFeBLL.getXML_Cancelamento(justificativa, selObj);
            }
        }
        /// <summary>
        /// NFS-e cancellation signs its request by the branch's integration (infPedReg of the national
        /// event, InfPedidoCancelamento of the municipal one); the other models sign infEvento.
        /// </summary>
        public static string AssinarXML(Filial filial, string pArquivoXML, Entity.Movimento selObj, bool assinar_para_envio = false) {
            // MDF-e and the default branch sign the same element, infEvento, and CF-e also takes
            // the default branch.
            if(selObj.Dados_NFe.getModelo.Equals(Movimento_NFe.MODELO.MDFE))
                return NfBLL.AssinarXML(filial, pArquivoXML, "infEvento", selObj, assinar_para_envio);
            else if(selObj.Dados_NFe.getModelo.Equals(Movimento_NFe.MODELO.NFSe))
                return BLL.NFe.XML.NFSe.NfseCancelamentoBLL.assinar(filial, pArquivoXML);
            else
                return NfBLL.AssinarXML(filial, pArquivoXML, "infEvento", selObj, assinar_para_envio);
        }
        /// <summary>
        /// CF-e is the only model that uses pcChaveCf, and its result is unwrapped to MovimentoNFe.
        /// NFS-e checks the web service integration before the national one, and both NFS-e senders
        /// take the movement rather than pArquivoXML.
        /// </summary>
        public static Entity.Movimento_NFe NFCancelamentoEnviar(string pArquivoXML, string lote, Entity.Movimento selObj, string pcChaveCf = null) {
            if(selObj.Dados_NFe.getModelo.Equals(Movimento_NFe.MODELO.MDFE))
                return MdfeCancelamentoBLL.CancelamentoMDFe(pArquivoXML);
            else if(selObj.Dados_NFe.getModelo.Equals(Movimento_NFe.MODELO.CFe))
                return CFeBLL.CancelamentoCFe(pArquivoXML, pcChaveCf).MovimentoNFe;
            else if (selObj.Dados_NFe.getModelo.Equals(Movimento_NFe.MODELO.NFSe) && selObj.Filial.isNfseWebService())
                return NfseCancelamentoBLL.sendCancelamento(selObj);
            else if (selObj.isNFSe() && selObj.Filial.isNfseNacional())
                return NfseCancelamentoBLL.sendCancelamentoNacional(selObj);

            else
                return NFeBLL.NFeCancelamentoNFe(selObj.Dados_NFe.getModelo, pArquivoXML, selObj.Dados_NFe);
        }
    }
}
