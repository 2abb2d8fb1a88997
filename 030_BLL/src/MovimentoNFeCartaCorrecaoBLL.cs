/*
 * Builds, signs and sends NF-e correction-letter events, and stores what SEFAZ registers.
 * sendCartaCorrecao drives the flow. nextSequencia reads the stored letters through list to pick
 * the sequence, and isValidCartaCorrecao checks the text, the note and the count.
 * getXmlCartaCorrecao writes the unsigned event, NfEventoBLL signs it, and it goes inside
 * envEvento to the state's event web service. Only a registered cStat leads getXmlProcEvento to
 * wrap the signed event with retEvento and save to persist the letter. The letter is then appended
 * to the movement's in-memory list; the read methods skip deleted rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using BLL.NFe.XML;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using static Entity.Enumerators.DfeEnumerators;
using static Entity.NFe_WebService;

namespace BLL
{
    /// <summary>
    /// The correction letters (CC-e, event 110110) of an authorized NF-e: built, signed, sent to
    /// SEFAZ's event reception and kept with their processed event (procEventoNFe).
    /// </summary>
    public class MovimentoNFeCartaCorrecaoBLL
    {
        /// <summary>
        /// Also forms part of the infEvento Id in getXmlCartaCorrecao, so the event code and the Id
        /// prefix change together.
        /// </summary>
        public const string TIPO_EVENTO_CARTA_CORRECAO = "110110";
        /// <summary>
        /// Compared with the next sequence, so 20 is the last letter allowed: with 19 stored the
        /// next is 20 and passes, with 20 stored the next is 21 and isValidCartaCorrecao throws.
        /// </summary>
        public const int MAX_CARTAS_CORRECAO = 20;

        /// <summary>
        /// The condition of use the CC-e must carry, word for word as the NF-e event schema fixes
        /// it (no accents).
        /// </summary>
        public const string CONDICAO_USO = "A Carta de Correcao e disciplinada pelo paragrafo 1o-A do art. 7o do Convenio S/N, de 15 de dezembro de 1970 e pode ser utilizada para regularizacao de erro ocorrido na emissao de documento fiscal, desde que o erro nao esteja relacionado com: I - as variaveis que determinam o valor do imposto tais como: base de calculo, aliquota, diferenca de preco, quantidade, valor da operacao ou da prestacao; II - a correcao de dados cadastrais que implique mudanca do remetente ou do destinatario; III - a data de emissao ou de saida.";

        #region Consultas

        /// <summary>The letters (not deleted) of a fiscal document, in sequence order.</summary>
        public static List<MovimentoNFeCartaCorrecao> list(Guid movimentoNFeIde)
        {
            // An empty Ide returns at once without a query, so nextSequencia then yields 1 and
            // isValidCartaCorrecao reports the missing note.
            if (movimentoNFeIde.isEmpty()) return new List<MovimentoNFeCartaCorrecao>();
            var db = new MovimentoNFeCartaCorrecaoDAL();
            // Rows whose Status is Apagado are left out, so deleted letters neither show nor count
            // toward the next sequence.
            db.where = SqlFilter.equal(() => db.tbl.MovimentoNFe__Ide) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoNFe__Ide), SqlDbType.UniqueIdentifier, movimentoNFeIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            // The sequence order is applied in memory after the query, since no orderby is set on
            // the DAL.
            return db.list().OrderBy(i => i.SequenciaCartaCorrecao).ToList();
        }

        /// <summary>The processed event XML of one letter of the document; empty when there is none.</summary>
        public static string getXmlByIdeAndSequencia(Guid movimentoNFeIde, int sequencia)
            => list(movimentoNFeIde).FirstOrDefault(i => i.SequenciaCartaCorrecao.Equals(sequencia))?.Xml ?? string.Empty;

        /// <summary>The processed event XMLs of the letters of these Ides (those that have one).</summary>
        public static List<string> listXmlByIdes(List<Guid> ides)
        {
            // An empty list returns before any IN filter is built.
            if (ides.isEmpty()) return new List<string>();
            var db = new MovimentoNFeCartaCorrecaoDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ides) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()) };
            // Letters saved without XML are dropped, so the result can hold fewer entries than
            // ides.
            return db.list().OrderBy(i => i.SequenciaCartaCorrecao).Select(i => i.Xml).Where(i => i.isNotEmpty()).ToList();
        }

        /// <summary>The next sequence of the document's letters (1 for the first).</summary>
        public static int nextSequencia(Guid movimentoNFeIde)
        {
            var cartas = list(movimentoNFeIde);
            // Max plus one, so a gap is not reused: stored sequences 1, 2 and 4 give 5.
            return cartas.Any() ? cartas.Max(i => i.SequenciaCartaCorrecao) + 1 : 1;
        }

        #endregion

        #region Gravação

        /// <summary>Inserts or updates a letter (by its Ide).</summary>
        public static void save(MovimentoNFeCartaCorrecao obj)
        {
            if (obj.MovimentoNFe__Ide.isEmpty()) throw new ExceptionFP("Carta de correção sem nota fiscal.");
            // Stamped on every save, insert or update alike.
            obj.DataAlteracao = DateTime.Now;
            var db = new MovimentoNFeCartaCorrecaoDAL();
            // A caller's Ide does not prove the row exists: a non-empty Ide is looked up below,
            // and when no row has it the letter is inserted under that same Ide; an empty Ide gets
            // a new Guid and goes straight to insert.
            bool novo = obj.Ide.isEmpty();
            obj.Ide = obj.Ide.genGuidIfEmpty();
            if (!novo)
            {
                var existe = new MovimentoNFeCartaCorrecaoDAL();
                existe.where = SqlFilter.equal(() => existe.tbl.Ide);
                existe.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => existe.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };
                novo = !existe.exists();
            }
            if (novo) db.insert(obj);
            else db.update(obj);
        }

        #endregion

        #region Envio

        /// <summary>
        /// The checks before a letter is built: text of 15 to 1000 characters, an authorized NF-e
        /// (model 55; NFC-e has no correction letter) with its access key, and fewer than 20
        /// letters already sent.
        /// </summary>
        public static void isValidCartaCorrecao(string texto, Movimento movimento, int sequencia)
        {
            // The limits apply to the trimmed text, so surrounding spaces don't count; lengths 15
            // to 1000 are accepted.
            texto = (texto ?? string.Empty).Trim();
            if (texto.Length < 15) throw new ExceptionFP("Carta de Correção deve ter mais de 15 caracteres");
            if (texto.Length > 1000) throw new ExceptionFP("Carta de Correção deve ter no máximo 1000 caracteres");
            // The null-conditional lets a null movement fail with the same message as a missing
            // note instead of a null reference.
            if (movimento?.Dados_NFe == null || movimento.Dados_NFe.Ide.isEmpty()) throw new ExceptionFP("Nota fiscal não encontrada.");
            if (!movimento.Dados_NFe.getModelo.Equals(Movimento_NFe.MODELO.NFe)) throw new ExceptionFP("Carta de Correção é permitida apenas para NF-e (modelo 55).");
            // Situation is held as text, so it is compared with the description of AUTORIZADA, not
            // with the enum value.
            if (!movimento.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription())) throw new ExceptionFP("Carta de Correção é permitida apenas para notas Autorizadas");
            if (movimento.Dados_NFe.getChaveAcesso.isEmpty()) throw new ExceptionFP("Nota fiscal sem chave de acesso.");
            // sequencia is the value sendCartaCorrecao got from nextSequencia, that is, the number
            // this letter would take.
            if (sequencia > MAX_CARTAS_CORRECAO) throw new ExceptionFP($"A nota já tem {MAX_CARTAS_CORRECAO} cartas de correção, o máximo permitido.");
        }

        /// <summary>
        /// The CC-e event of the document (not signed): event 110110 of sequence nSeqEvento for the
        /// access key, by the branch, with the correction text and the fixed condition of use.
        /// </summary>
        public static string getXmlCartaCorrecao(Filial filial, string chaveNFe, int sequencia, string texto, DateTime dataEvento)
        {
            // No WriteStartDocument is called, so the event carries no XML declaration and can be
            // embedded as it is inside envEvento and procEventoNFe.
            using (TextWriter sw = new Util.CustomClasses.Utf8StringWriter())
            {
                using (XmlTextWriter writer = new XmlTextWriter(sw))
                {
                    writer.WriteStartElement("evento");
                    writer.WriteAttributeString("xmlns", "http://www.portalfiscal.inf.br/nfe");
                    writer.WriteAttributeString("versao", "1.00");

                    writer.WriteStartElement("infEvento");
                    // The Id joins "ID", the event code, the access key and the sequence padded to
                    // two digits; sequence 3 ends the Id with "03".
                    writer.WriteAttributeString("Id", "ID" + TIPO_EVENTO_CARTA_CORRECAO + chaveNFe + sequencia.ToString("00"));
                    // cOrgao is the state code taken from the branch's city.
                    writer.WriteElementString("cOrgao", filial.Cidades.Cod_UF.ToString());
                    writer.WriteElementString("tpAmb", filial.getNFe_Ambiente(Movimento_NFe.MODELO.NFe).ToString());
                    // The tag name comes from the branch, so this one line writes either the CNPJ
                    // or the CPF element.
                    writer.WriteElementString(filial.getTagCpfCnpjXML(), filial.getFormatCNPJ(false));
                    writer.WriteElementString("chNFe", chaveNFe);
                    writer.WriteElementString("dhEvento", dataEvento.toNFeDateTime(filial.Fuso_Horario));
                    writer.WriteElementString("tpEvento", TIPO_EVENTO_CARTA_CORRECAO);
                    writer.WriteElementString("nSeqEvento", sequencia.ToString());
                    writer.WriteElementString("verEvento", "1.00");

                    writer.WriteStartElement("detEvento");
                    writer.WriteAttributeString("versao", "1.00");
                    writer.WriteElementString("descEvento", "Carta de Correcao");
                    // The text sent is trimmed and stripped by toNFeRemoveEspeciais, while the
                    // Texto stored in sendCartaCorrecao is only trimmed, so the two can differ.
                    writer.WriteElementString("xCorrecao", texto.Trim().toNFeRemoveEspeciais());
                    writer.WriteElementString("xCondUso", CONDICAO_USO);
                    writer.WriteEndElement(); // detEvento

                    writer.WriteEndElement(); // infEvento
                    writer.WriteEndElement(); // evento
                    // Closing flushes the writer's buffer into sw before ToString reads it.
                    writer.Close();
                }
                return sw.ToString();
            }
        }

        /// <summary>
        /// The processed event kept for the letter: the signed event and SEFAZ's retEvento inside
        /// procEventoNFe.
        /// </summary>
        public static string getXmlProcEvento(string xmlEventoAssinado, string xmlRetEvento)
        {
            var evento = new XmlDocument { PreserveWhitespace = false };
            evento.LoadXml(xmlEventoAssinado);
            var ret = new XmlDocument { PreserveWhitespace = false };
            ret.LoadXml(xmlRetEvento);
            // DocumentElement.OuterXml leaves out any XML declaration of either input, so both can
            // sit side by side under procEventoNFe.
            return "<procEventoNFe xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"1.00\">" + evento.DocumentElement.OuterXml + ret.DocumentElement.OuterXml + "</procEventoNFe>";
        }

        /// <summary>
        /// Sends a correction letter for the movement's NF-e: checks it, builds the event with the
        /// next sequence, signs it with the branch's certificate, sends it to the event reception
        /// of the branch's state and, when SEFAZ registers it (135/136), saves the letter with its
        /// processed event and returns its sequence. Steps go to historico and progress; a refusal
        /// throws with SEFAZ's code and reason.
        /// </summary>
        public static int sendCartaCorrecao(string texto, Movimento movimento, IProgress<int> progress, ref string historico)
        {
            // Worked out before validation because the check compares it with the maximum; a null
            // movement gives Guid.Empty and sequence 1, then isValidCartaCorrecao throws.
            int sequencia = nextSequencia(movimento?.Dados_NFe?.Ide ?? Guid.Empty);
            isValidCartaCorrecao(texto, movimento, sequencia);

            // A movement without a branch code uses a copy of the logged-in branch for the
            // certificate, state, environment and CNPJ.
            Filial filial = movimento.Filial.Codigo.isNotZero() ? movimento.Filial : Login.get.copyFilial;
            string chave = movimento.Dados_NFe.getChaveAcesso;

            historico += "2>   Gerando XML da Carta de Correção" + Environment.NewLine;
            progress?.Report(20);
            string xml = getXmlCartaCorrecao(filial, chave, sequencia, texto, DateTime.Now);

            historico += "3>   Assinando XML" + Environment.NewLine;
            progress?.Report(40);
            string xmlAssinado = NfEventoBLL.AssinarXML(filial, xml, movimento, false);

            historico += "4>   Enviando para a Sefaz" + Environment.NewLine;
            progress?.Report(60);
            var certificado = filial.getCertificado();
            // Notes issued under SVC-AN or SVC-RS use the contingency event reception of the
            // branch's state.
            string url = NfeWebServiceBLL.get(filial.UF, filial.getNFe_Ambiente(Movimento_NFe.MODELO.NFe),
                movimento.Dados_NFe.isSVCAnOuSVCRs ? Servico_ID.RecepcaoEventoNFeContingencia : Servico_ID.RecepcaoEvento).URL;
            // idLote reuses the note's batch number, "1" when it has none.
            string lote = movimento.Dados_NFe.Lote.isNotEmpty() ? movimento.Dados_NFe.Lote : "1";
            string envEvento = "<envEvento xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"1.00\"><idLote>" + lote + "</idLote>" + xmlAssinado + "</envEvento>";

            string retorno;
            try
            {
                // These ServicePointManager settings are process-wide and stay in force for every
                // later HTTP connection of the process.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.DefaultConnectionLimit = 9999;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var ws = new RecepcaoEvento4(url, certificado, filial.TimeoutEnvioNota);
                var doc = new XmlDocument();
                doc.LoadXml(envEvento);
                var result = ws.Execute(doc);
                if (result == null) throw new ExceptionFP("Erro de comunicação, o MibeVio não conseguiu retorno da Sefaz.");
                retorno = result.OuterXml;
            }
            catch (WebException ex)
            {
                // Only WebException becomes this communication message; the ExceptionFP for a null
                // result and any other exception propagate as they are.
                throw new ExceptionFP("Erro de comunicação com a Sefaz: " + ex.Message);
            }

            historico += "5>   Processando retorno" + Environment.NewLine;
            progress?.Report(80);
            var xmlRetorno = new XmlDocument { PreserveWhitespace = false };
            xmlRetorno.LoadXml(retorno);
            var cStats = xmlRetorno.GetElementsByTagName("cStat");
            var xMotivos = xmlRetorno.GetElementsByTagName("xMotivo");
            // Without cStat the reply cannot be judged, so the method stops before anything is
            // saved.
            if (cStats.Count == 0) throw new ExceptionFP("Erro ao recuperar dados, não foi encontrado Tag de Status no XML de retorno!");

            int status = cStats.Item(0).InnerText.toInt();
            string motivo = xMotivos.Count > 0 ? xMotivos.Item(0).InnerText : string.Empty;
            // The first cStat is the batch's; when it reports the batch processed and a second
            // follows, the event's own status and reason replace it, e.g. batch-processed then 135
            // leaves status 135.
            if (status.Equals(RetornoRecepcaoEventoEnumerator.LoteEventoProcessado.toInt()) && cStats.Count > 1)
            {
                status = cStats.Item(1).InnerText.toInt();
                motivo = xMotivos.Count > 1 ? xMotivos.Item(1).InnerText : motivo;
            }
            historico += $"     {status} - {motivo}" + Environment.NewLine;

            // Only the two registered codes pass; any other throws with SEFAZ's code and reason,
            // and nothing is stored or added to the movement.
            if (!status.Equals(RetornoRecepcaoEventoEnumerator.EventoRegistradoVinculadoNfe.toInt()) &&
                !status.Equals(RetornoRecepcaoEventoEnumerator.EventoRegistradoNaoVinculadoNfe.toInt()))
                throw new ExceptionFP($"Carta de Correção rejeitada: {status} - {motivo}");

            // When the reply has no retEvento, the signed event alone is stored as the letter's
            // XML.
            var retEvento = xmlRetorno.GetElementsByTagName("retEvento").Item(0);
            var carta = new MovimentoNFeCartaCorrecao
            {
                MovimentoNFe__Ide = movimento.Dados_NFe.Ide,
                SequenciaCartaCorrecao = sequencia,
                Data = DateTime.Now,
                Texto = texto.Trim(),
                Xml = retEvento != null ? getXmlProcEvento(xmlAssinado, retEvento.OuterXml) : xmlAssinado
            };
            // Saved before the in-memory add, so a failed save leaves CartasCorrecao unchanged.
            save(carta);
            movimento.Dados_NFe.CartasCorrecao.Add(carta);

            historico += "6>   Carta de Correção registrada" + Environment.NewLine;
            progress?.Report(100);
            return sequencia;
        }

        #endregion
    }
}
