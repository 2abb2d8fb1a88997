/*
 * Checks the fiscal-document code against fixed inputs: the NF-e correction-letter XML, the
 * correction-letter refusal rules, the reading of an MDF-e event reply, the service-note rows, and
 * the SAT session number. The first four tests build their own entities in memory from a shared
 * branch helper. The session-number test logs in and reads the logged branch's SAT model. The
 * xUnit collection name makes these tests run one at a time with every other class in the same
 * collection.
 */
using System;
using System.Xml;
using BLL;
using BLL.NFe.XML.MDFe;
using Entity;
using Util.Exceptions;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Fin
{
    /// <summary>The fiscal document events: the NF-e correction letter and the MDF-e event answer; the CF-e SAT's session number.</summary>
    [Collection("ArqID.txt")]
    public class DocumentosFiscaisTests
    {
        /// <summary>
        /// Builds a new branch on each call; the XML builder takes cOrgao from Cod_UF (42) and the
        /// CNPJ with its punctuation stripped ("12.345.678/0001-95" becomes "12345678000195").
        /// </summary>
        private static Filial filial() => new Filial
        {
            Codigo = 1, CNPJ = "12.345.678/0001-95", NFe_Ambiente = 2, Fuso_Horario = -3,
            Cidades = new Cidades { Cod_UF = 42, Cod_Cidade = 4205407, UF = "SC" }
        };

        [Fact]
        public void the_correction_letter_is_event_110110_of_its_sequence_with_the_fixed_condition_of_use()
        {
            string chave = "42240312345678000195550010000001011000001010";
            // The key is passed through unchanged, and sequence 2 is the value the Id suffix and
            // nSeqEvento are checked against.
            string xml = MovimentoNFeCartaCorrecaoBLL.getXmlCartaCorrecao(filial(), chave, 2, "Corrigir o endereço de entrega", new DateTime(2024, 3, 5, 10, 0, 0));

            var doc = new XmlDocument();
            doc.LoadXml(xml);
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("n", "http://www.portalfiscal.inf.br/nfe");
            // The Id is "ID" + 110110 + the key + the sequence padded to two digits, so sequence 2
            // gives the suffix "02".
            Assert.Equal("ID110110" + chave + "02", doc.SelectSingleNode("//n:infEvento", ns).Attributes["Id"].Value);
            Assert.Equal("2", doc.SelectSingleNode("//n:nSeqEvento", ns).InnerText);
            Assert.Equal("42", doc.SelectSingleNode("//n:cOrgao", ns).InnerText);
            Assert.Equal("12345678000195", doc.SelectSingleNode("//n:CNPJ", ns).InnerText);
            Assert.Equal("Carta de Correcao", doc.SelectSingleNode("//n:descEvento", ns).InnerText);
            // Compares against the class's own constant, so the condition-of-use text lives in one
            // place.
            Assert.Equal(MovimentoNFeCartaCorrecaoBLL.CONDICAO_USO, doc.SelectSingleNode("//n:xCondUso", ns).InnerText);
        }

        [Fact]
        public void a_correction_letter_is_refused_for_a_consumer_invoice_and_for_a_short_text()
        {
            var movimento = new Movimento();
            movimento.Dados_NFe.Ide = Guid.NewGuid();
            movimento.Dados_NFe.Modelo = Movimento_NFe.MODELO.NFCe.toInt();
            // The first call fails the short-text rule; the second uses a long enough text, so it
            // can only fail because the model is NFC-e.
            Assert.Throws<ExceptionFP>(() => MovimentoNFeCartaCorrecaoBLL.isValidCartaCorrecao("Texto curto", movimento, 1));
            Assert.Throws<ExceptionFP>(() => MovimentoNFeCartaCorrecaoBLL.isValidCartaCorrecao("Corrigir o endereço de entrega", movimento, 1));
        }

        [Fact]
        public void a_registered_mdfe_event_gives_its_protocol_and_time()
        {
            string retorno = "<retEventoMDFe xmlns=\"http://www.portalfiscal.inf.br/mdfe\" versao=\"3.00\"><infEvento>" +
                             "<tpAmb>2</tpAmb><cStat>135</cStat><xMotivo>Evento registrado e vinculado a MDF-e</xMotivo>" +
                             "<dhRegEvento>2024-03-05T10:00:00-03:00</dhRegEvento><nProt>942240000012345</nProt></infEvento></retEventoMDFe>";
            // The status comes from cStat, the protocol from nProt, and the time from dhRegEvento
            // as text; the whole reply is kept in XML_Retorno_Canc.
            var dados = MdfeEventoBLL.lerRetorno(retorno);
            Assert.Equal(135, dados.Codigo_Status);
            Assert.Equal("942240000012345", dados.Protocolo_Cancelamento);
            Assert.Equal("2024-03-05T10:00:00-03:00", dados.Data_Hora_Recebimento);
            Assert.Contains("retEventoMDFe", dados.XML_Retorno_Canc);

            // The reply is the same except for cStat, so nProt is still present; the empty
            // protocol shows it is taken only for the registered status 135.
            var recusado = MdfeEventoBLL.lerRetorno(retorno.Replace("<cStat>135</cStat>", "<cStat>631</cStat>"));
            Assert.Equal(631, recusado.Codigo_Status);
            Assert.True(string.IsNullOrEmpty(recusado.Protocolo_Cancelamento));
        }

        [Fact]
        public void the_service_note_prints_its_identification_lines_one_under_another_and_a_line_per_service()
        {
            var movimento = new Movimento { Filial = filial(), Total_Final = 150m };
            movimento.Produtos.Add(new Movimento_Produto { Tipo = Movimento_Produto.TIPO.SAIDA.toStringDescription(), Produto = new Produto { Nome = "INSTALACAO" }, Qtde = 1m, Valor_Total = 150m });
            // The report's row cells are the service name, its quantity and its total, in that
            // order.
            Assert.Equal(new object[] { "INSTALACAO", 1m, 150m }, Tests.BLL.Rel.VendasPostadas.celulas(new MibeVio.Comercial.NFSeReport(movimento)));
        }

        /// <summary>
        /// The CF-e SAT's session number (Sat.gerarNumeroSessao, for every send, cancel and test): the model
        /// FilialUI shows as "Automático" (0, Elgin) asks the library (not on this machine), "Outros" counts on the branch's stored number.
        /// </summary>
        [Fact]
        public void the_sat_session_number_comes_from_the_library_for_the_automatic_model_and_from_the_branch_otherwise()
        {
            // Branch 1 is created only when the lookup returns code 0.
            Tests.BLL.Core.CoreLogin.entrar(true, filial: 1);
            if (FilialBLL.get(1).Codigo == 0) FilialBLL.save(new Filial { Codigo = 1, Nome = "LOJA TESTE" }, create: true);
            Login.get.Filial.CFeModeloEquipamento = Filial.MODELO_SAT.OUTROS.toInt();
            int numero = global::BLL.Sat.Sat.gerarNumeroSessao();
            // Two calls in a row differ by one, so each call advances the branch's stored number.
            Assert.Equal(numero + 1, global::BLL.Sat.Sat.gerarNumeroSessao());
            // Only the in-memory logged branch is changed and nothing is saved; the next call
            // takes the library path.
            Login.get.Filial.CFeModeloEquipamento = Filial.MODELO_SAT.ELGIN.toInt();
            Assert.Throws<DllNotFoundException>(() => global::BLL.Sat.Sat.gerarNumeroSessao());
        }
    }
}
