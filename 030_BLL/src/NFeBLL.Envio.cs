/*
 * Sends a movement's fiscal note for authorization and marks a single note number as unused. For
 * authorization, the note is first saved or its dates and key are refreshed, then its XML is
 * built. That XML goes either to the CFe emitter or is signed and sent, synchronously or
 * asynchronously. Further steps depend on the returned status code: saving, a protocol query, or a
 * switch to contingency. The unused-number request signs and sends its own XML and saves the
 * result only on status 102.
 */
using Entity;
using Util;
using System;
using BLL.NFe.XML;
using System.Linq;
using Util.Extensions;

namespace BLL
{
    public partial class NFeBLL
    {
        public static void sendAutorizacaoNF(Movimento obj)
        {
            string xmlAssinado = string.Empty;

            // Validation is skipped when the login runs as a sync bridge.
            if (!Login.get.IsSyncBridge)    
                obj.isValid_NFe();
            
            if (obj.Dados_NFe.Ide.isEmpty())
            {
                
                /*
                 * Se a nota nao tiver sido salva ainda, deve ser salvo no banco
                 * para que a numeracao seja consumida, evitando duplicidade na hora de enviar a SEFAZ
                 */
                try
                {
                    // If saving fails, the note data is reverted and the original exception is
                    // rethrown, so nothing half-saved continues to sending.
                    MovimentoBLL.saveNfeTransaction(obj);
                }
                catch
                {
                    MovimentoBLL.revertDadosDfe(obj);
                    throw;
                }
            } 
            else
            {
                // An already saved note gets a fresh emission date, exit date and access key,
                // unless its situation is "T" or it is a CFe. The key is generated last, after the
                // dates are set.
                if (!obj.Dados_NFe.NFe_Situacao.Equals('T'.ToString()) &&
                        obj.setTipo_NFe_Emissao != Movimento_NFe.MODELO.CFe)
                {
                    obj.Dados_NFe.Data_Emissao = DateTime.Now;
                    obj.Dados_NFe.Data_Saida = obj.getData_SaidaForNFe(obj.Dados_NFe.Data_Emissao);

                    obj.Dados_NFe.Chave_Acesso = obj.genChave_AcessoNF();
                }
            }

            string xml = NfAutorizacaoBLL.getXML(obj);

            if (obj.setTipo_NFe_Emissao == Movimento_NFe.MODELO.CFe)
            {
                // Any response code other than 6000 leaves the note unsaved without throwing here.
                obj.Dados_NFe.XML_Documento = xml;
                CFeRespostaSat CFeResposta = CFeBLL.EmissaoCFe(xml);
                if (CFeResposta.Codigo.Equals(6000))
                {
                    obj.Dados_NFe.Codigo_Status = CFeResposta.Codigo;
                    obj.Dados_NFe.Descricao_Status = CFeResposta.Mensagem;
                    obj.Dados_NFe.Tipo_Ambiente = CFeResposta.MovimentoNFe.Tipo_Ambiente;
                    obj.Dados_NFe.Serie = CFeResposta.MovimentoNFe.Serie;
                    obj.Dados_NFe.Numero_Nota = CFeResposta.MovimentoNFe.Numero_Nota;
                    // The emission and authorization dates both take the emission date returned in
                    // the response.
                    obj.Dados_NFe.Data_Emissao = obj.Dados_NFe.Data_Autorizacao = CFeResposta.MovimentoNFe.Data_Emissao;
                    obj.Dados_NFe.Lote = CFeResposta.MovimentoNFe.Lote;
                    obj.Dados_NFe.Chave_Acesso = CFeResposta.MovimentoNFe.Chave_Acesso;
                    obj.Dados_NFe.Modelo = CFeResposta.MovimentoNFe.Modelo;
                    obj.Dados_NFe.NumeroSerieSatEmissao = CFeResposta.MovimentoNFe.NumeroSerieSatEmissao;
                    obj.Dados_NFe.Digest_Value = CFeResposta.MovimentoNFe.Digest_Value;
                    obj.Dados_NFe.AssinaturaQRCodeCupom = CFeResposta.MovimentoNFe.AssinaturaQRCodeCupom;
                    obj.Dados_NFe.XML_Documento = xml;
                    obj.Dados_NFe.XML_Autorizacao = CFeResposta.Xml;
                    MovimentoBLL.saveNfeTransaction(obj);
                }
            }
            else
            {
                // Only the "infNFe" element is signed, and the signed text replaces both stored
                // XML fields.
                xmlAssinado = NfBLL.AssinarXML(obj.Filial, xml, "infNFe", obj, true);

                //salva o nfeproc,  propriedade depracated na salvamento do método  
                obj.Dados_NFe.XML_Autorizacao = xmlAssinado;
                obj.Dados_NFe.XML_Documento = xmlAssinado;

                // Both send paths must leave the returned status in Codigo_Status, because the
                // checks below read only that field.
                if (obj.Dados_NFe.isAssincrona)
                    NFeEnviarAutorizacaoAssincrona(obj);
                else
                    NFeEnviarAutorizacao(obj);

                // Any status outside 100, 150, 204 and 539 ends the method with nothing saved and
                // no exception.
                if (new int[] { 100, 150 }.Contains(obj.Dados_NFe.Codigo_Status))
                    MovimentoBLL.saveNfeTransaction(obj);
                else if (new int[] { 204, 539 }.Contains(obj.Dados_NFe.Codigo_Status))
                {
                    // On 204 or 539 the protocol query runs on the key already sent and decides
                    // whether the note is saved. Otherwise the emission type switches to
                    // contingency before the key is regenerated, so the new key is built with the
                    // new type.
                    string xmlConsultaProtocolo = getXML_ConsultaProtocolo(obj);
                    // The query overwrites Codigo_Status, so the check below sees the queried
                    // status and not the send status.
                    nfeConsultaProtocolo(obj, xmlConsultaProtocolo);

                    if (new int[] { 100, 150 }.Contains(obj.Dados_NFe.Codigo_Status))
                        MovimentoBLL.saveNfeTransaction(obj);
                    else
                    {
                        // The contingency type and new key stay on the object in memory only,
                        // since this branch does not save.
                        obj.Dados_NFe.Tipo_Emissao = (int)Movimento_NFe.TIPO_EMISSAO.CONTIGENCIA_FS;
                        obj.Dados_NFe.Chave_Acesso = obj.genChave_AcessoNF();
                    }
                }
            }
        }        

        public static void sendInutilizarNF(Movimento obj)
        {
            string motivoInutilizacao = "Inutilizar via bot";

            //monta o XML
            string xml = getXML_Inutilizacao(motivoInutilizacao, obj, obj.Dados_NFe.Numero_Nota, obj.Dados_NFe.Numero_Nota);

            string xmlAssinado = NfBLL.AssinarXML(obj.Filial, xml, "infInut", obj, false);
            Movimento_NFe nfeRetornoSefaz = NFeInutilizacaoNFe(obj.Dados_NFe.getModelo, xmlAssinado, obj.Filial);
            Movimento_NFe movimentoNFe = obj.Dados_NFe;

            // Any other status leaves the movement unchanged.
            if (nfeRetornoSefaz.Codigo_Status == 102)
            {
                movimentoNFe.Inutilizada = true;
                // The protocol is read from the response's cancellation protocol field.
                movimentoNFe.Protocolo_Inutilizada = nfeRetornoSefaz.Protocolo_Cancelamento;
                // Fixed offsets assume a "yyyy-MM-ddTHH:mm:ss" prefix, and anything after the
                // seconds is ignored. A different layout makes int.Parse or Substring throw.
                movimentoNFe.Data_Inutilizada = new DateTime
                    (int.Parse(nfeRetornoSefaz.Data_Hora_Recebimento.Substring(0, 4)), int.Parse(nfeRetornoSefaz.Data_Hora_Recebimento.Substring(5, 2)), int.Parse(nfeRetornoSefaz.Data_Hora_Recebimento.Substring(8, 2)),
                    int.Parse(nfeRetornoSefaz.Data_Hora_Recebimento.Substring(11, 2)), int.Parse(nfeRetornoSefaz.Data_Hora_Recebimento.Substring(14, 2)), int.Parse(nfeRetornoSefaz.Data_Hora_Recebimento.Substring(17, 2)));
                movimentoNFe.XML_Inutilizada = xmlAssinado;
                movimentoNFe.XML_Retorno_Inutilizada = nfeRetornoSefaz.XML_Retorno_Canc;

                obj.Dados_NFe = movimentoNFe;
                // Without an Ide the unused marks are set on the object but not saved.
                if (obj.Ide.isNotEmpty())
                    MovimentoBLL.saveNfeTransaction(obj);
            }
        }
    }
}
