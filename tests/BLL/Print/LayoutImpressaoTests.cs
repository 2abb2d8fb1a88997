using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BLL;
using Entity;
using Util.Extensions;
using Xunit;
using static Entity.LayoutImpressao;

namespace Tests.BLL.Print
{
    /// <summary>
    /// A print layout saved as LayoutImpressaoUI.saveForm saves it (the grid rows, then the six
    /// page settings its set* methods add), printed through TicketBLL on the SQL Server stand-in.
    /// The printer is a device that isn't here: what TicketBLL read from the layout and the lines
    /// it built are looked at, and the device's refusal at the end is let pass.
    /// </summary>
    [Collection("ArqID.txt")]
    public class LayoutImpressaoTests
    {
        const string longo = "OBRIGADO PELA PREFERENCIA, VOLTE SEMPRE A NOSSA LOJA DE MATERIAIS";

        static T lido<T>(string campo) => (T)typeof(TicketBLL).GetField(campo, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        static List<string> linhas() => lido<List<Linha>>("listLinhas").Select(i => i.Conteudo).ToList();

        static string nome(string rotulo, Field.TypeObjetos tipo) => Field.listFields.First(i => i.Text == rotulo && i.Objeto == tipo).Value;

        static LayoutImpressaoField campo(GRUPO grupo, int linha, string nome, string texto = "") =>
            new LayoutImpressaoField { Ide = Guid.NewGuid(), Linha = linha, Posicao = 1, Nome = nome, Texto = texto, Grupo = (int)grupo };

        static LayoutImpressao salvar(TIPO tipo, TIPO_PAGINACAO paginacao, string impressora, params LayoutImpressaoField[] grade)
        {
            var obj = new LayoutImpressao { Nome = "LAYOUT " + Guid.NewGuid().ToString("N").Substring(0, 8), Tipo = tipo.toInt(), Impressora = impressora };
            foreach (var i in grade)
                obj.addFieldItem(i);
            foreach (var (grupo, tamanho) in new[] { (GRUPO.CHARACTERES_LINHA, 48), (GRUPO.TIPO, paginacao.toInt()), (GRUPO.MARGEM_ESQUERDA, 2),
                                                     (GRUPO.MARGEM_DIREITA, 3), (GRUPO.ALTURA_PAGINA, 300), (GRUPO.LARGURA_PAGINA, 80) })
                obj.Fields.Add(new LayoutImpressaoField { Linha = 1, Posicao = 1, Nome = grupo.ToString(), Tamanho = tamanho, Alinhamento = (int)LayoutImpressaoField.ALINHAMENTO.Esquerda, Grupo = (int)grupo });
            LayoutImpressaoBLL.saveTransaction(obj);
            return LayoutImpressaoBLL.get(obj.Ide);
        }

        static void semImpressora(Action impressao)
        {
            var tarefa = System.Threading.Tasks.Task.Run(impressao);
            Assert.True(((System.IAsyncResult)tarefa).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30)), "the print never ends");
            var erro = tarefa.Exception?.InnerException;
            Assert.True(erro == null || erro is System.Drawing.Printing.InvalidPrinterException || erro.Message == "Impressora não encontrada."
                || erro is NullReferenceException && erro.StackTrace.Contains("PrintingServicesUnix"), erro?.ToString());
        }

        [Fact]
        public void a_receipt_layout_saved_from_its_window_prints_with_its_page_settings()
        {
            Core.CoreLogin.entrar(true);
            var grade = new[]
            {
                campo(GRUPO.RECEBIVEIS_CABECALHO, 1, nome("Geral - Texto Personalizado", Field.TypeObjetos.GERAL), longo),
                campo(GRUPO.RECEBIVEIS_CABECALHO, 2, nome("Data da impressão", Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS)),
                campo(GRUPO.RECEBIVEIS_CABECALHO, 3, nome("Cliente - Saldo devedor", Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS)),
                campo(GRUPO.RECEBIVEIS_RODAPE, 1, nome("Financeiro Caixa - Dinheiro", Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS_RODAPE)),
            };
            var paginado = salvar(TIPO.RECEBIVEIS, TIPO_PAGINACAO.PAGINADO, "TICKET", grade);
            var continuo = salvar(TIPO.RECEBIVEIS, TIPO_PAGINACAO.CONTINUO, "TICKET", grade.Select(i => campo((GRUPO)i.Grupo, i.Linha, i.Nome, i.Texto)).ToArray());
            var cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = 990000 + new Random().Next(9999), Nome = "CLIENTE RECIBO" };
            var conta = new Financeiro_Conta { Ide = Guid.NewGuid(), Cliente = cliente, Valor = 10, Quitacao = DateTime.Now };

            var recebimento = new Financeiro_Caixa { Dinheiro = 25 };

            semImpressora(() => TicketBLL.printTicketRecebivel(recebimento, new List<Financeiro_Conta> { conta }, cliente, 0, 1, false, paginado));

            Assert.Equal((48, TIPO_PAGINACAO.PAGINADO.toInt(), 300, 80, 2f, 3), (lido<int>("width"), lido<int>("tipoTicket"), lido<int>("alturaPagina"), lido<int>("larguraPagina"), lido<float>("recuoEsquerda"), lido<int>("recuoDireita")));
            var texto = linhas();
            Assert.All(texto, i => Assert.True(i.Length <= 48, i));
            Assert.Equal(longo, texto[0] + texto[1]);
            Assert.Matches(@"^\d\d/\d\d/\d{4} \d\d:\d\d:\d\d$", texto[2]);
            Assert.StartsWith("Saldo devedor (sem juros): R$", texto[3]);
            Assert.Matches(@"^Dinheiro: +25[.,]00$", texto.Last());
            Assert.Equal(48, texto.Last().Length);

            semImpressora(() => TicketBLL.printTicketRecebivel(recebimento, new List<Financeiro_Conta> { conta }, cliente, 0, 1, false, continuo));
            Assert.Equal((48, TIPO_PAGINACAO.CONTINUO.toInt(), 300, 80), (lido<int>("width"), lido<int>("tipoTicket"), lido<int>("alturaPagina"), lido<int>("larguraPagina")));
        }

        [Fact]
        public void a_sale_ticket_layout_saved_from_its_window_prints_with_its_page_settings()
        {
            Core.CoreLogin.entrar(true);
            var layout = salvar(TIPO.TICKET, TIPO_PAGINACAO.PAGINADO, "", campo(GRUPO.CABECALHO, 1, nome("Geral - Texto Personalizado", Field.TypeObjetos.GERAL), longo));
            var continuo = salvar(TIPO.TICKET, TIPO_PAGINACAO.CONTINUO, "", campo(GRUPO.CABECALHO, 1, nome("Geral - Texto Personalizado", Field.TypeObjetos.GERAL), longo));
            var operacao = Mv.MovimentoDados.operacao("VENDA TICKET", "S", Operacao.TIPO.VENDA);
            operacao.Ticket = true;
            var venda = Mv.MovimentoDados.movimento(operacao);
            venda.Cli_For = new Cli_For { Ide = Guid.NewGuid(), Nome = "CONSUMIDOR" };

            operacao.Layout_Ticket = new LayoutImpressao { Ide = layout.Ide };
            semImpressora(() => TicketBLL.printTermica_Ticket(venda, "TICKET", TIPO_IMPRESSAO_TICKET.TICKET, true));
            Assert.Equal((48, TIPO_PAGINACAO.PAGINADO.toInt(), 300, 80), (lido<int>("width"), lido<int>("tipoTicket"), lido<int>("alturaPagina"), lido<int>("larguraPagina")));
            operacao.Layout_Ticket = new LayoutImpressao { Ide = continuo.Ide };
            semImpressora(() => TicketBLL.printTermica_Ticket(venda, "TICKET", TIPO_IMPRESSAO_TICKET.TICKET, true));
            Assert.Equal((48, TIPO_PAGINACAO.CONTINUO.toInt(), 300, 80), (lido<int>("width"), lido<int>("tipoTicket"), lido<int>("alturaPagina"), lido<int>("larguraPagina")));

            // The quote/sale mail's PDF of the ticket.
            semImpressora(() => TicketBLL.generateTicketForPrint(venda, layout));
            Assert.Equal((48, TIPO_PAGINACAO.PAGINADO.toInt(), 300, 80), (lido<int>("width"), lido<int>("tipoTicket"), lido<int>("alturaPagina"), lido<int>("larguraPagina")));
        }
    }
}
