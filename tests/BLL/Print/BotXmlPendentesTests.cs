using System;
using System.Linq;
using DAL;
using Entity;
using Entity.Configs;
using Entity.Parameters.Reports.Comercial;
using Tests.BLL.Mv;
using Util.Collections;
using Xunit;

namespace Tests.BLL.Print
{
    /// <summary>
    /// The XML bots' steps over the period's pending and contingency notes (PDV, Gourmet, MibeVio:
    /// listNFe_BySituacao by status 5 / 4 under the branch's date type; the Bridge's BotXmlBLL), on
    /// today's notes of a branch: NF-e 101 authorized, 102 pending, 103 cancelled, 104 pending; NFC-e
    /// 201 contingency, 202 authorized, 203 pending, 204 voided; NFS-e 301 pending, 302 authorized.
    /// </summary>
    [Collection("ArqID.txt")]
    public class BotXmlPendentesTests
    {
        static Filial notas()
        {
            Core.CoreLogin.entrar(true, 40000 + new Random().Next(9999));
            var venda = MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            foreach (var (modelo, numero, status, cancelado, inutilizada, emissao) in new[] { (55, 101, 100, false, false, 1), (55, 102, 0, false, false, 1), (55, 103, 100, true, false, 1),
                (55, 104, 0, false, false, 1), (65, 201, 0, false, false, 9), (65, 202, 100, false, false, 1), (65, 203, 0, false, false, 1), (65, 204, 102, false, true, 1), (-1, 301, 0, false, false, 1), (-1, 302, 100, false, false, 1) })
            {
                var m = MovimentoDados.movimento(venda);
                var n = new Movimento_NFe { Ide = Guid.NewGuid(), Movimento__Ide = m.Ide, Filial = m.Filial.Codigo, Modelo = modelo, Serie = 1, Numero_Nota = numero, Codigo_Status = status, Cancelado = cancelado,
                    Inutilizada = inutilizada, Tipo_Emissao = emissao, Data_Emissao = DateTime.Now, Data_Autorizacao = status == 100 ? DateTime.Now : new DateTime(1900, 1, 1) };
                new Movimento_NFeDAL().save(n);
                if (modelo == 55) m.NFe_Identificador = n.Ide; else if (modelo == 65) m.NFCe_Identificador = n.Ide; else m.NFSeIdentificador = n.Ide;
                new MovimentoDAL().save(m);
            }
            return Login.get.Filial;
        }

        [Fact]
        public void the_pending_and_contingency_steps_list_the_notes_in_that_situation_only()
        {
            var f = notas();
            // The status the PDV's and MibeVio's bots name (RelNfeParameter.STATUS_NFE) and the Gourmet's 5 / 4, under the branch's default date type.
            int[] lista(Movimento_NFe.MODELO modelo, int status) => global::BLL.MovimentoBLL.listNFe_BySituacao(f, Movimento.TIPO_MOVIMENTO.SAIDA, status, DateTime.Today, DateTime.Today, modelo,
                (Movimento_NFe.TIPO_DATA_RELATORIO)f.TipoDataRelatorio).Select(i => i.Dados_NFe.Numero_Nota).OrderBy(i => i).ToArray();
            Assert.Equal(new[] { 102, 104 }, lista(Movimento_NFe.MODELO.NFe, (int)RelNfeParameter.STATUS_NFE.PENDENTE));
            Assert.Equal(new[] { 203 }, lista(Movimento_NFe.MODELO.NFCe, 5));
            Assert.Equal(new[] { 201 }, lista(Movimento_NFe.MODELO.NFCe, (int)RelNfeParameter.STATUS_NFE.CONTINGENCIA));
            Assert.Equal(new[] { 301 }, lista(Movimento_NFe.MODELO.NFSe, 5));
        }

        [Fact]
        public void the_bridge_logs_a_note_it_cannot_resend_and_goes_on()
        {
            var f = notas();
            // The Bridge's branch on "Autorizar": the resends fail here (no certificate), each note is logged and the branch's step ends.
            var config = new BridgeConfigBotXmlFilial { Filial__Codigo = f.Codigo, Filial = f, Comportamento = (int)Filial.BOT_COMPORTAMENTO.AUTORIZAR };
            global::BLL.BotXmlBLL.errorHistory = string.Empty;
            typeof(global::BLL.BotXmlBLL).GetMethod("execComportamento", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, new object[] { config, new DateRangeVr(DateTime.Today, DateTime.Today), null });
            Assert.All(new[] { "NFe 102", "NFe 104", "NFCe 201", "NFCe 203" }, i => Assert.Contains("Erro ao acertar " + i, global::BLL.BotXmlBLL.errorHistory));
        }
    }
}
