/*
 * Saves print layouts through LayoutImpressaoBLL as the layout window saves them and prints them
 * through TicketBLL. It then reads TicketBLL's private static fields by reflection (width,
 * tipoTicket, page size, margins, layout, listLinhas) to see what it took from the layout and
 * which lines it built. salvar appends the six page-setting fields and returns the layout read
 * back by Ide. semImpressora runs a print on a task and accepts only the errors a missing printer
 * or preview display gives. ticket and enumerado switch TicketBLL's Mode to ENUMERATOR and call
 * its private header, item and footer printers to collect a sale ticket's lines. comImpressoras
 * writes Prints.txt for one print and restores it afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
        /// <summary>
        /// 65 characters, more than the 48 a line that salvar sets, so it wraps onto two ticket
        /// lines; the Prints.txt test sees only its first 48.
        /// </summary>
        const string longo = "OBRIGADO PELA PREFERENCIA, VOLTE SEMPRE A NOSSA LOJA DE MATERIAIS";

        /// <summary>
        /// Reads a private static field of TicketBLL by name. It holds whatever the last print left
        /// there, so each test reads right after the print it checks. A misspelled name gives a
        /// null FieldInfo and the call throws.
        /// </summary>
        static T lido<T>(string campo) => (T)typeof(TicketBLL).GetField(campo, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        /// <summary>
        /// The text of each Linha that TicketBLL gathered in listLinhas during the last print or
        /// enumerating pass.
        /// </summary>
        static List<string> linhas() => lido<List<Linha>>("listLinhas").Select(i => i.Conteudo).ToList();

        /// <summary>
        /// Turns the label the window shows, plus its object type, into the stored field Value.
        /// First throws if the pair is not offered.
        /// </summary>
        static string nome(string rotulo, Field.TypeObjetos tipo) => Field.listFields.First(i => i.Text == rotulo && i.Objeto == tipo).Value;

        /// <summary>
        /// One grid row of the layout at position 1 of the given line; the group is stored as its
        /// int.
        /// </summary>
        static LayoutImpressaoField campo(GRUPO grupo, int linha, string nome, string texto = "") =>
            new LayoutImpressaoField { Ide = Guid.NewGuid(), Linha = linha, Posicao = 1, Nome = nome, Texto = texto, Grupo = (int)grupo };

        /// <summary>
        /// The random eight-character suffix keeps layout names distinct across runs. Rows go in
        /// through addFieldItem, as the grid's rows do.
        /// </summary>
        static LayoutImpressao salvar(TIPO tipo, TIPO_PAGINACAO paginacao, string impressora, params LayoutImpressaoField[] grade)
        {
            var obj = new LayoutImpressao { Nome = "LAYOUT " + Guid.NewGuid().ToString("N").Substring(0, 8), Tipo = tipo.toInt(), Impressora = impressora };
            foreach (var i in grade)
                obj.addFieldItem(i);
            return salvar(obj, paginacao);
        }

        static LayoutImpressao salvar(LayoutImpressao obj, TIPO_PAGINACAO paginacao = TIPO_PAGINACAO.PAGINADO)
        {
            // The pagination is kept as the int of TIPO_PAGINACAO in the TIPO group's Tamanho;
            // later tests read it back from there.
            foreach (var (grupo, tamanho) in new[] { (GRUPO.CHARACTERES_LINHA, 48), (GRUPO.TIPO, paginacao.toInt()), (GRUPO.MARGEM_ESQUERDA, 2),
                                                     (GRUPO.MARGEM_DIREITA, 3), (GRUPO.ALTURA_PAGINA, 300), (GRUPO.LARGURA_PAGINA, 80) })
                obj.Fields.Add(new LayoutImpressaoField { Linha = 1, Posicao = 1, Nome = grupo.ToString(), Tamanho = tamanho, Alinhamento = (int)LayoutImpressaoField.ALINHAMENTO.Esquerda, Grupo = (int)grupo });
            LayoutImpressaoBLL.saveTransaction(obj);
            return LayoutImpressaoBLL.get(obj.Ide);
        }

        /// <summary>
        /// Task.Run lets a print that never returns be timed out after 30 seconds. A faulted task's
        /// Exception is an AggregateException, and its InnerException is the print's own error.
        /// </summary>
        static void semImpressora(Action impressao)
        {
            var tarefa = System.Threading.Tasks.Task.Run(impressao);
            Assert.True(((System.IAsyncResult)tarefa).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30)), "the print never ends");
            var erro = tarefa.Exception?.InnerException;
            // Passes with no error, an InvalidPrinterException, the "Impressora não encontrada."
            // message, Mono's NullReferenceException from PrintingServicesUnix, or an error thrown
            // through openPrintPreview. Any other error fails with its text; erro == null is
            // tested first, so StackTrace is never read on null.
            Assert.True(erro == null || erro is System.Drawing.Printing.InvalidPrinterException || erro.Message == "Impressora não encontrada."
                || erro is NullReferenceException && erro.StackTrace.Contains("PrintingServicesUnix")
                || erro.StackTrace.Contains("openPrintPreview"), erro?.ToString()); // nor a display for the preview
        }

        [Fact]
        public void a_receipt_layout_saved_from_its_window_prints_with_its_page_settings()
        {
            Core.CoreLogin.entrar(true);
            var grade = new[]
            {
                campo(GRUPO.RECEBIVEIS_CABECALHO, 1, nome("Geral - Texto Personalizado", Field.TypeObjetos.GERAL), longo),
                campo(GRUPO.RECEBIVEIS_CABECALHO, 2, nome("Data da impressão", Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS)),
                campo(GRUPO.RECEBIVEIS_CABECALHO, 3, nome("Geral - Texto Personalizado", Field.TypeObjetos.GERAL), "ATENCAO"),
                campo(GRUPO.RECEBIVEIS_CABECALHO, 3, nome("Cliente - Saldo devedor", Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS)),
                campo(GRUPO.RECEBIVEIS_RODAPE, 1, nome("Financeiro Caixa - Dinheiro", Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS_RODAPE)),
            };
            grade[3].Posicao = 2;
            var paginado = salvar(TIPO.RECEBIVEIS, TIPO_PAGINACAO.PAGINADO, "TICKET", grade);
            // Fresh rows with their own Ide, built from each row's group, line, name and text.
            // Posicao is not copied, so every row of this layout sits at position 1; only its page
            // settings are checked.
            var continuo = salvar(TIPO.RECEBIVEIS, TIPO_PAGINACAO.CONTINUO, "TICKET", grade.Select(i => campo((GRUPO)i.Grupo, i.Linha, i.Nome, i.Texto)).ToArray());
            var cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Cli_For", 990000, 9999), Nome = "CLIENTE RECIBO" };
            var conta = new Financeiro_Conta { Ide = Guid.NewGuid(), Cliente = cliente, Valor = 10, Quitacao = DateTime.Now };

            // The 25 in cash is what the footer's cash field prints, as the last-line assertion
            // expects.
            var recebimento = new Financeiro_Caixa { Dinheiro = 25 };

            // The receipt gets one account, the client, 0, 1 and false, and the paginated layout
            // passed directly.
            semImpressora(() => TicketBLL.printTicketRecebivel(recebimento, new List<Financeiro_Conta> { conta }, cliente, 0, 1, false, paginado));

            // Each value comes from salvar's settings: 48 characters, the pagination's int, height
            // 300, width 80, left margin 2 read as float and right margin 3.
            Assert.Equal((48, TIPO_PAGINACAO.PAGINADO.toInt(), 300, 80, 2f, 3), (lido<int>("width"), lido<int>("tipoTicket"), lido<int>("alturaPagina"), lido<int>("larguraPagina"), lido<float>("recuoEsquerda"), lido<int>("recuoDireita")));
            var texto = linhas();
            Assert.All(texto, i => Assert.True(i.Length <= 48, i));
            Assert.Equal(longo, texto[0] + texto[1]);
            // The print date field comes out as dd/MM/yyyy HH:mm:ss.
            Assert.Matches(@"^\d\d/\d\d/\d{4} \d\d:\d\d:\d\d$", texto[2]);
            Assert.Equal("ATENCAO", texto[3].Trim());
            Assert.StartsWith("Saldo devedor (sem juros): R$", texto[4]);
            // The footer right-aligns the cash value to the full width, so the line is exactly 48
            // characters. Either decimal separator is accepted.
            Assert.Matches(@"^Dinheiro: +25[.,]00$", texto.Last());
            Assert.Equal(48, texto.Last().Length);

            // Same receipt through the continuous layout; the margins aren't rechecked.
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

            // The operation carries a bare LayoutImpressao with only the Ide; the settings
            // asserted next show printTermica_Ticket loads the saved layout for that Ide.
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

        /// <summary>A sale of one product with the given ticket layout, as the sale screen hands it to TicketBLL.</summary>
        static Movimento venda(Produto produto, LayoutImpressao layout)
        {
            var operacao = Mv.MovimentoDados.operacao("VENDA TICKET", "S", Operacao.TIPO.VENDA);
            operacao.Ticket = true;
            // Only the Ide is set, so TicketBLL loads the layout itself; the sale has one unit at
            // 10.
            operacao.Layout_Ticket = new LayoutImpressao { Ide = layout.Ide };
            var venda = Mv.MovimentoDados.movimento(operacao, (produto, 1m, 10m));
            venda.Cli_For = new Cli_For { Ide = Guid.NewGuid(), Nome = "CONSUMIDOR" };
            return venda;
        }

        /// <summary>
        /// The lines of a sale ticket: printTermica_Ticket reads its layout and, under Mono, stops at the
        /// printer's name before printTermica_Ticket_Paginado's enumerating pass, which is then run as it
        /// runs it (header, items, footer).
        /// </summary>
        static List<string> ticket(Movimento venda, TIPO_IMPRESSAO_TICKET tipo = TIPO_IMPRESSAO_TICKET.TICKET)
        {
            // This first call reads the layout and sets TicketBLL's fields (layout, width,
            // orderField) that the enumerating pass below depends on; its own lines are discarded.
            semImpressora(() => TicketBLL.printTermica_Ticket(venda, "TICKET", tipo, true));
            return enumerado(() =>
            {
                // Items are listed in the order of the orderField the print left; header and
                // footer get null as their second argument.
                foreach (var (metodo, argumentos) in new[] { ("printCabecalho", new object[] { venda, null }),
                    ("printProdutos", new object[] { venda.listProdutoAndServicoOrdenados(lido<CAMPO_ORDENACAO>("orderField")), venda }), ("printRodape", new object[] { venda, null }) })
                    typeof(TicketBLL).GetMethod(metodo, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, argumentos);
            });
        }

        /// <summary>The lines TicketBLL's printers build in its enumerating pass (MODO.ENUMERATOR).</summary>
        static List<string> enumerado(Action passo)
        {
            // Mode and listLinhas are private statics of TicketBLL, reached by name.
            var modo = typeof(TicketBLL).GetField("Mode", BindingFlags.NonPublic | BindingFlags.Static);
            // An empty list first, so only this pass's lines are returned.
            typeof(TicketBLL).GetField("listLinhas", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new List<Linha>());
            modo.SetValue(null, Enum.Parse(modo.FieldType, "ENUMERATOR"));
            // Mode returns to IMPRESSAO even when the pass throws, so later prints aren't left
            // enumerating.
            try { passo(); }
            finally { modo.SetValue(null, Enum.Parse(modo.FieldType, "IMPRESSAO")); }
            return linhas();
        }

        /// <summary>
        /// A Gourmet table's bill (principal.printConferencia, "Imprimir Conferencia Mesa"): the
        /// layout chosen set on the table's operation, printed as the bill's kind.
        /// </summary>
        [Fact]
        public void a_tables_bill_prints_through_the_layout_chosen()
        {
            var loja = new Gourmet.GourmetLoja();
            var layout = salvar(TIPO.TICKET, TIPO_PAGINACAO.PAGINADO, "", campo(GRUPO.CABECALHO, 1, nome("Geral - Texto Personalizado", Field.TypeObjetos.GERAL), longo));
            // A table opened with one person, one dish and one drink.
            var mesa = loja.abrirMesa(loja.mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            mesa.Operacao.Ticket = true;
            // Here the table's operation holds the full read-back layout rather than only its Ide.
            mesa.Operacao.Layout_Ticket = layout;

            var linhas = ticket(mesa, TIPO_IMPRESSAO_TICKET.TICKET_CONFERENCIA);
            // The layout field TicketBLL kept is the one set on the table's operation.
            Assert.Equal(layout.Ide, lido<LayoutImpressao>("layout").Ide);
            // The first line holds only the start of the custom text, since the 65 characters wrap
            // at 48.
            Assert.StartsWith("OBRIGADO PELA PREFERENCIA", linhas[0].Trim());
        }

        /// <summary>
        /// A table's BOLO made of FARINHA ("Desagrupar itens": its input line, genMovimentoProdutosByInsumos)
        /// on a ticket whose layout has the inputs area: the area lists FARINHA under BOLO.
        /// </summary>
        [Fact]
        public void a_tickets_inputs_area_lists_the_inputs_of_its_line()
        {
            var loja = new Gourmet.GourmetLoja();
            // fabricado returns the input and the made product; desagrupar gives the ticket the
            // input line it lists under BOLO.
            var (farinha, bolo) = loja.fabricado("BOLO", 2, desagrupar: true);
            var mesa = loja.abrirMesa(loja.mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            // BOLO goes on the table with the logged waiter and the store's price table, quantity
            // 1.
            Movimento_MesaBLL.lancaDemaisItens(mesa, bolo, Login.get.Garcom, loja.Tabela, 1, 0, 0);
            mesa.Operacao.Ticket = true;
            // The product name is in both the items area and the inputs area, so BOLO's name is
            // followed by its input's name.
            mesa.Operacao.Layout_Ticket = salvar(TIPO.TICKET, TIPO_PAGINACAO.PAGINADO, "", campo(GRUPO.ITENS, 1, nome("Produto - Nome", Field.TypeObjetos.PRODUTO)),
                campo(GRUPO.INSUMOS, 1, nome("Produto - Nome", Field.TypeObjetos.PRODUTO)));

            var linhas = ticket(mesa, TIPO_IMPRESSAO_TICKET.TICKET_CONFERENCIA).Select(i => i.Trim()).ToList();
            // If BOLO were missing, IndexOf gives -1 and the first line would be compared instead.
            Assert.Equal("FARINHA", linhas[linhas.IndexOf("BOLO") + 1]);
        }

        [Fact]
        public void raffle_lines_typed_in_a_new_layout_are_saved_and_printed()
        {
            Core.CoreLogin.entrar(true);
            // The window's new layout (clearForm) and two rows of its raffle tab, as initNewRow and
            // compSorteio_ValidateRow (validateRow) leave them.
            var obj = new LayoutImpressao { Nome = "SORTEIO " + Guid.NewGuid().ToString("N").Substring(0, 8), Tipo = TIPO.Sorteio.toInt() };
            foreach (var rotulo in new[] { "Sorteio - Nome", "Sorteio - Valor mínimo" })
            {
                var linha = campo(GRUPO.Sorteio, obj.Fields.Count + 1, nome(rotulo, Field.TypeObjetos.Sorteio));
                linha.LayoutImpressao__Ide = obj.Ide;
                // Runs the same row check the window applies before the row joins the layout.
                LayoutImpressaoFieldBLL.isValid(linha);
                obj.addFieldItem(linha);
            }
            // The page settings are added with the default PAGINADO.
            var layout = salvar(obj);

            semImpressora(() => TicketBLL.prepareAndPrintSorteio(Mv.MovimentoDados.movimento(Mv.MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA)), layout.Ide, true));
            // The printed lines contain the demonstration raffle's name.
            Assert.Contains("SORTEIO DE DEMONSTRAÇÃO", linhas().Select(i => i.Trim()));
            // printDadosSorteio over Sorteio.createModeloSorteio gives exactly two lines: the name
            // and the minimum value with a comma decimal.
            Assert.Equal(new[] { "SORTEIO DE DEMONSTRAÇÃO", "999,00" }, enumerado(() => TicketBLL.printDadosSorteio(Sorteio.createModeloSorteio())).Select(i => i.Trim()));
        }

        [Fact]
        public void a_sale_ticket_prints_its_nfse_its_checker_and_the_imendes_date()
        {
            Core.CoreLogin.entrar(true);
            var produto = Mv.MovimentoDados.produto("CANETA IMENDES");
            ProdutoImendesBLL.save(new ProdutoImendes { Ide = Guid.NewGuid(), Produto__Ide = produto.Ide, DataEnvio = new DateTime(2024, 3, 5, 10, 20, 30) });
            // Runs after the Imendes record is saved; the item line must print its send date,
            // checked below as dd/MM/yyyy HH:mm:ss.
            ProdutoBLL.fillForEdit(produto);
            var nota = venda(produto, salvar(TIPO.TICKET, TIPO_PAGINACAO.PAGINADO, "",
                campo(GRUPO.CABECALHO, 1, nome("NFSe - Numero Nota", Field.TypeObjetos.NFSE)),
                campo(GRUPO.CABECALHO, 2, nome("NFSe - Serie", Field.TypeObjetos.NFSE)),
                campo(GRUPO.CABECALHO, 3, nome("Movimento - Conferido - Nome", Field.TypeObjetos.MOVIMENTO)),
                campo(GRUPO.ITENS, 1, nome("Imendes - Data envio (não funciona na estação Bridge)", Field.TypeObjetos.ProdutoImendes))));
            // Number and series go on the sale's NFSe and are the header's first two lines.
            nota.NFSe.Numero_Nota = 4321;
            nota.NFSe.Serie = 7;
            // The order check (ConferenciaBLL) leaves its user on the sale.
            nota.ConferidoPor = Login.get.copyUser;

            // One ticket line per layout row: note number, series, checker's name, then the item's
            // Imendes date.
            Assert.Equal(new[] { "4321", "7", Login.get.User.Nome, "05/03/2024 10:20:30" }, ticket(nota).Select(i => i.Trim()));
        }

        /// <summary>
        /// A sale saved as SaidaUI leaves it (second seller, commissioned customer, billing and delivery
        /// addresses, contact, checker, ticket printer; the line's seller and price table), reprinted as
        /// read back (MovimentoBLL.get) and as the delivery monitor's slips read it (header only): the
        /// ticket prints each record by its name.
        /// </summary>
        [Fact]
        public void a_sale_read_back_prints_the_records_its_header_and_lines_name()
        {
            var usuario = Core.CoreLogin.entrar(true);
            // The logged user is also saved as an employee; its name is expected for the checker,
            // the ticket printer and the line's seller.
            new global::DAL.FuncionarioDAL().save(usuario);
            // Seven header fields each take their own line (index + 1), followed by two item
            // fields: the line's seller and its price table.
            var layout = salvar(TIPO.TICKET, TIPO_PAGINACAO.PAGINADO, "", new[] { ("Vendedor 2 - Nome", Field.TypeObjetos.VENDEDOR), ("Cliente comissionado 1 - Nome", Field.TypeObjetos.CLIENTE),
                ("Endereço cobrança - Logradouro", Field.TypeObjetos.ENDERECO_COBRANCA), ("Endereço entrega - Logradouro", Field.TypeObjetos.ENDERECO_ENTREGA), ("Cliente Contato - Nome", Field.TypeObjetos.ClienteContatoVinculado),
                ("Movimento - Conferido - Nome", Field.TypeObjetos.MOVIMENTO), ("Ticket impresso - Funcionário nome", Field.TypeObjetos.TicketImpressao) }.Select((c, i) => campo(GRUPO.CABECALHO, i + 1, nome(c.Item1, c.Item2)))
                .Concat(new[] { campo(GRUPO.ITENS, 1, nome("Vendedor - Nome", Field.TypeObjetos.MOVIMENTO_PRODUTO_VENDEDOR)), campo(GRUPO.ITENS, 2, nome("Movimento Produto - Tabela Preço", Field.TypeObjetos.MOVIMENTO_PRODUTO)) }).ToArray());
            var nota = venda(Mv.MovimentoDados.produto("CANETA LIDA"), layout);
            // The consumer gets a code before it is saved as a customer.
            nota.Cli_For.Codigo = Mv.MovimentoDados.codigo();
            new global::DAL.Cli_ForDAL().save(nota.Cli_For);
            var vendedor2 = new Funcionario { Ide = Guid.NewGuid(), Codigo = Mv.MovimentoDados.codigo(), Nome = "VENDEDORA DOIS" };
            new global::DAL.FuncionarioDAL().save(vendedor2);
            // The second seller is read back in the form the sale's commission field takes.
            nota.Vendedor2 = FuncionarioBLL.getVendedorForComissao(vendedor2.Ide);
            new global::DAL.Cli_ForDAL().save(nota.ClienteComissionado1 = new Cli_For { Ide = Guid.NewGuid(), Codigo = Mv.MovimentoDados.codigo(), Nome = "COMISSIONADO UM" });
            // The tuple holds the sale's own address objects, so the fields set in the loop are
            // the ones the sale later saves.
            foreach (var (endereco, rua) in new[] { (nota.EnderecoCobranca, "RUA COBRANCA"), (nota.EnderecoEntrega, "RUA B") })
            {
                endereco.Ide = Guid.NewGuid(); endereco.Pessoa__Ide = nota.Cli_For.Ide; endereco.Logradouro = rua; endereco.Numero = "45";
                EnderecoPessoaBLL.save(endereco);
            }
            Cli_For_ContatoBLL.save(nota.PessoaContato = new Cli_For_Contato { Ide = Guid.NewGuid(), Cli_For__Ide = nota.Cli_For.Ide, Nome = "MARIA" });
            // One user as both checker and ticket printer, hence usuario.Nome twice at the end of
            // the header.
            nota.ConferidoPor = nota.TicketImpressoPor = Login.get.copyUser;
            var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "BALCAO " + Guid.NewGuid().ToString("N").Substring(0, 8) };
            TabelaPrecoBLL.save(tabela);
            // The same table on the header and on the line; the line's copy is the one the items
            // area prints.
            nota.TabelaPreco = nota.Produtos[0].Tabela_Preco = tabela;
            nota.Produtos[0].Vendedor = Login.get.copyUser;
            // Saved without the stock check, since the product has no stock.
            MovimentoBLL.saveTransaction(nota, validarEstoque: false);

            var cabecalho = new[] { "VENDEDORA DOIS", "COMISSIONADO UM", "RUA COBRANCA", "RUA B", "MARIA", usuario.Nome, usuario.Nome };
            // The full read gives two item lines (seller name, table name). The header-only read,
            // as the delivery slips use it, gives none, so only the header's seven lines remain.
            foreach (var (lida, itens) in new[] { (MovimentoBLL.get(nota.Ide), new[] { usuario.Nome, tabela.Nome }), (MovimentoBLL.get(nota.Ide, (int)Movimento.LerRateios.SOMENTE_CABECALHO), new string[0]) })
            {
                // The read-back operation is given the same layout the saved sale's operation had.
                lida.Operacao.Layout_Ticket = nota.Operacao.Layout_Ticket;
                Assert.Equal(cabecalho.Concat(itens), ticket(lida).Select(i => i.Trim()));
            }
        }

        /// <summary>
        /// An NFC-e sale whose note holds the fisco's message (xMsg, parts split by '|') and a product
        /// with its print area (the sale read back, as a reprint reads it) prints both; a sale without
        /// the message, of a product without area, prints nothing there.
        /// </summary>
        [Fact]
        public void a_sale_ticket_prints_the_fiscos_message_and_the_products_print_area()
        {
            Core.CoreLogin.entrar(true);
            var layout = salvar(TIPO.TICKET, TIPO_PAGINACAO.PAGINADO, "", campo(GRUPO.CABECALHO, 1, nome("NFCe - Mensagem do Fisco", Field.TypeObjetos.CUSTOM_FIELD)),
                campo(GRUPO.ITENS, 1, nome("Produto - Área de impressão", Field.TypeObjetos.PRODUTO)));
            // Saves the sale and reads it back, as a reprint does, then marks it as NFC-e and puts
            // the fisco's message on its NFCe.
            Movimento nfce(Produto produto, string xMsg)
            {
                var v = venda(produto, layout);
                new global::DAL.Cli_ForDAL().save(v.Cli_For);
                v = MovimentoBLL.get(MovimentoBLL.saveTransaction(v, validarEstoque: false).Ide);
                v.Operacao.Layout_Ticket = new LayoutImpressao { Ide = layout.Ide };
                v.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;
                v.NFCe.xMsg = xMsg;
                return v;
            }
            var cozinha = new Area_Impressao { Codigo = Area_ImpressaoBLL.nextCodigo(), Nome = "COZINHA" };
            Area_ImpressaoBLL.save(cozinha);
            var caneta = Mv.MovimentoDados.produto("CANETA");
            caneta.Area_Impressao = cozinha;
            new global::DAL.ProdutoDAL().save(caneta);

            // "VOLTE SEMPRE|OBRIGADO" splits into two lines, then the item's area prints the area
            // name.
            Assert.Equal(new[] { "VOLTE SEMPRE", "OBRIGADO", "COZINHA" }, ticket(nfce(caneta, "VOLTE SEMPRE|OBRIGADO")).Select(i => i.Trim()));
            // Without a message and without an area, the whole ticket is one empty line.
            Assert.Equal(new[] { "" }, ticket(nfce(Mv.MovimentoDados.produto("LAPIS"), "")).Select(i => i.Trim()));
        }

        /// <summary>
        /// Every field the layout window offers in the given sections, each on a line of its own; the named
        /// custom fields, which each section prints by a routine of its own, are left out.
        /// </summary>
        static LayoutImpressaoField[] oferecidos(params (GRUPO grupo, System.Collections.ObjectModel.ObservableCollection<Field> campos)[] secoes) =>
            secoes.SelectMany(s => s.campos.Where(i => !i.Objeto.ToString().StartsWith("CUSTOM_FIELD")).Select((c, i) => campo(s.grupo, i + 1, c.Value))).ToArray();

        [Fact]
        public void each_section_of_the_layout_window_offers_only_fields_its_printer_reads()
        {
            Core.CoreLogin.entrar(true);
            // The window's field lists, one per section of the layout.
            var fields = FieldBLL.createListFields(Field.TipoFields.LAYOUT_TICKET);

            // Every offered field of the four ticket sections. ticket returns lines only if the
            // enumerating pass gets through all of them without throwing.
            var layout = salvar(TIPO.TICKET, TIPO_PAGINACAO.PAGINADO, "", oferecidos((GRUPO.CABECALHO, fields.cabFields), (GRUPO.RODAPE, fields.rodFields),
                (GRUPO.ITEMS_CAB, fields.prodCabFields), (GRUPO.ITENS, fields.prodFields)));
            Assert.NotEmpty(ticket(venda(Mv.MovimentoDados.produto("CANETA"), layout)));

            // The same for the four receivable sections, printed as a receipt.
            var recibo = salvar(TIPO.RECEBIVEIS, TIPO_PAGINACAO.PAGINADO, "TICKET", oferecidos((GRUPO.RECEBIVEIS_CABECALHO, fields.recebiveisCabFields),
                (GRUPO.ITENS_RECEBIVEIS_CABECALHO, fields.itensRecebiveisCabFields), (GRUPO.RECEBIVEIS, fields.recebiveisFields), (GRUPO.RECEBIVEIS_RODAPE, fields.recebiveisRodape)));
            var cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Cli_For", 990000, 9999), Nome = "CLIENTE RECIBO" };
            var conta = new Financeiro_Conta { Ide = Guid.NewGuid(), Cliente = cliente, Valor = 10, Quitacao = DateTime.Now };
            semImpressora(() => TicketBLL.printTicketRecebivel(new Financeiro_Caixa { Dinheiro = 10 }, new List<Financeiro_Conta> { conta }, cliente, 0, 1, false, recibo));
            Assert.NotEmpty(linhas());
        }

        /// <summary>The kinds and paginations as the layout window's combos offer them (fillByEnum).</summary>
        static global::Util.CustomClasses.ItemCombobox[] itens<T>() where T : struct, IConvertible => EnumExtends<T>.getRangeItemComboBoxByEnum(false);

        [Fact]
        public void a_layout_of_each_kind_saved_from_its_window_is_listed_and_reopened()
        {
            Core.CoreLogin.entrar(true);
            var tipos = itens<TIPO>();
            var paginacoes = itens<TIPO_PAGINACAO>();
            // Eight kinds, 0 to 7, and three paginations, 0 to 2, each with a non-empty label.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, tipos.Select(i => int.Parse(i.Value)));
            Assert.Equal(new[] { 0, 1, 2 }, paginacoes.Select(i => int.Parse(i.Value)));
            Assert.All(tipos.Concat(paginacoes), i => Assert.NotEmpty(i.Text));

            for (int i = 0; i < tipos.Length; i++)
            {
                var tipo = (TIPO)int.Parse(tipos[i].Value);
                // Paginations repeat across kinds by i % 3: kinds 0, 1, 2 take 0, 1, 2, and kind 3
                // takes 0 again.
                var paginacao = (TIPO_PAGINACAO)int.Parse(paginacoes[i % paginacoes.Length].Value);
                var salvo = salvar(tipo, paginacao, "", campo(GRUPO.CABECALHO, 1, nome("Geral - Texto Personalizado", Field.TypeObjetos.GERAL), longo));

                // The per-kind list must include it.
                Assert.Contains(LayoutImpressaoBLL.listByTipo(tipo), l => l.Ide == salvo.Ide);
                // The settings' layout search lists every kind; the chosen one is reopened with its fields.
                var escolhido = LayoutImpressaoBLL.list().Single(l => l.Ide == salvo.Ide);
                var reaberto = LayoutImpressaoBLL.get(escolhido.Ide);
                // Reopened layout: its kind, the pagination from the TIPO group's Tamanho, and the
                // header text.
                Assert.Equal((tipo.toInt(), paginacao.toInt(), longo), (reaberto.Tipo, reaberto.Fields.Single(f => f.Grupo == (int)GRUPO.TIPO).Tamanho, reaberto.Fields.Single(f => f.Grupo == (int)GRUPO.CABECALHO).Texto));
            }
        }

        /// <summary>
        /// Layout B (48 a line, 300x80) open in the window with A's file
        /// imported ("Importar": LayoutImpressaoBLL.import, then fillForm, which reads each page
        /// setting as the first field of its group) shows A's 36, 250x70; 42 typed over it
        /// (setCharacteresLinha) and saved reopens and prints at 42.
        /// </summary>
        [Fact]
        public void a_layout_file_imported_shows_its_page_settings_and_what_is_typed_over_them_is_saved()
        {
            Core.CoreLogin.entrar(true);
            var recibo = campo(GRUPO.RECEBIVEIS_CABECALHO, 1, nome("Geral - Texto Personalizado", Field.TypeObjetos.GERAL), longo);
            // A starts with salvar's 48 a line and 300x80, then has its page settings changed to
            // 36, 250 and 70 and saved again before the export.
            var a = salvar(TIPO.RECEBIVEIS, TIPO_PAGINACAO.PAGINADO, "TICKET", recibo);
            foreach (var (grupo, tamanho) in new[] { (GRUPO.CHARACTERES_LINHA, 36), (GRUPO.ALTURA_PAGINA, 250), (GRUPO.LARGURA_PAGINA, 70) })
                a.Fields.Single(i => i.Grupo == (int)grupo).Tamanho = tamanho;
            LayoutImpressaoBLL.saveTransaction(a);
            // The exported file is read below from the program's folder, named by A's name plus
            // LayoutImpressaoBLL.EXTENSAO.
            LayoutImpressaoBLL.export(a);
            // B keeps salvar's 48 and 300x80, with a copy of A's receipt row.
            var b = salvar(TIPO.RECEBIVEIS, TIPO_PAGINACAO.PAGINADO, "TICKET", campo((GRUPO)recibo.Grupo, 1, recibo.Nome, recibo.Texto));

            var obj = LayoutImpressaoBLL.get(b.Ide);
            var arquivo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, a.Nome + LayoutImpressaoBLL.EXTENSAO);
            // Imported into B's object as read back; the file is deleted once read.
            LayoutImpressaoBLL.import(obj, arquivo);
            File.Delete(arquivo);
            // Reads a setting as the first field of its group, the way fillForm does.
            LayoutImpressaoField primeiro(LayoutImpressao l, GRUPO grupo) => l.Fields.First(i => i.Grupo == (int)grupo);
            Assert.Equal((36, 250, 70), (primeiro(obj, GRUPO.CHARACTERES_LINHA).Tamanho, primeiro(obj, GRUPO.ALTURA_PAGINA).Tamanho, primeiro(obj, GRUPO.LARGURA_PAGINA).Tamanho));
            // Typing 42 over the imported value, as setCharacteresLinha does, then saving B.
            primeiro(obj, GRUPO.CHARACTERES_LINHA).Tamanho = 42;
            LayoutImpressaoBLL.saveTransaction(obj);

            var reaberto = LayoutImpressaoBLL.get(b.Ide);
            Assert.Equal(42, primeiro(reaberto, GRUPO.CHARACTERES_LINHA).Tamanho);
            semImpressora(() => TicketBLL.printTicketRecebivel(new Financeiro_Caixa { Dinheiro = 25 }, new List<Financeiro_Conta> { new Financeiro_Conta { Ide = Guid.NewGuid(), Valor = 10, Quitacao = DateTime.Now } },
                new Cli_For { Ide = Guid.NewGuid(), Nome = "CLIENTE RECIBO" }, 0, 1, false, reaberto));
            // The print uses the typed 42 together with the imported 250x70.
            Assert.Equal((42, 250, 70), (lido<int>("width"), lido<int>("alturaPagina"), lido<int>("larguraPagina")));
        }

        /// <summary>
        /// Prints.txt of the program's folder (of the site's parent folder when isWebService),
        /// written as given for the print and put back after it.
        /// </summary>
        static void comImpressoras(bool webService, string[] linhas, Action impressao)
        {
            // ArqID.txt is looked up beside the assembly that holds Connection.
            string pasta = AppDomain.CurrentDomain.BaseDirectory, arqID = Path.Combine(Path.GetDirectoryName(typeof(Connection).Assembly.Location), "ArqID.txt");
            // A web service reads Prints.txt from the parent of the program's folder; otherwise
            // from the folder itself.
            string arquivo = Path.GetFullPath(Path.Combine(pasta, webService ? ".." : ".", "Prints.txt"));
            // Null when the file was absent, so the finally deletes it rather than writing it
            // back.
            string antes = File.Exists(arquivo) ? File.ReadAllText(arquivo) : null;
            try
            {
                // The ws reads ArqID.txt from its own folder, not from beside Entity.dll.
                if (webService && Path.GetFullPath(arqID) != Path.GetFullPath(Path.Combine(pasta, "ArqID.txt")))
                    File.Copy(arqID, Path.Combine(pasta, "ArqID.txt"), true);
                Login.get.isWebService = webService;
                // Null lines leave the file as it is; an empty array writes an empty file.
                if (linhas != null) File.WriteAllLines(arquivo, linhas);
                impressao();
            }
            finally
            {
                // isWebService is global login state, so it is reset before the file is restored.
                Login.get.isWebService = false;
                if (antes == null) File.Delete(arquivo);
                else File.WriteAllText(arquivo, antes);
            }
        }

        [Fact]
        public void this_machines_printers_saved_from_their_window_are_read_back_and_a_receipt_without_printer_prints()
        {
            Core.CoreLogin.entrar(true);
            var layout = salvar(TIPO.RECEBIVEIS, TIPO_PAGINACAO.PAGINADO, "", campo(GRUPO.RECEBIVEIS_CABECALHO, 1, nome("Geral - Texto Personalizado", Field.TypeObjetos.GERAL), longo));
            var cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Cli_For", 990000, 9999), Nome = "CLIENTE RECIBO" };
            var contas = new List<Financeiro_Conta> { new Financeiro_Conta { Ide = Guid.NewGuid(), Cliente = cliente, Valor = 10, Quitacao = DateTime.Now } };

            // An empty Prints.txt names no ticket printer.
            comImpressoras(false, new string[0], () =>
            {
                // With no ticket printer configured, the receipt is refused with this exact
                // message.
                var erro = Assert.ThrowsAny<Exception>(() => TicketBLL.printTicketRecebivel(new Financeiro_Caixa { Dinheiro = 10 }, contas, cliente, 0, 1, false, layout));
                Assert.Equal("Não existe impressora configurada para impressão de Ticket", erro.Message);

                // ImpressorasUI's save: its combos and fields in savePrints' order.
                Impressoras.savePrints("TICKET", "NFCE", "ETIQUETA", "42", "1", "3", "9600", "8", "2", "GAVETA EPSON", "COM4", "60", "CFE", "CAIXA", "CARNE");
                // savePrints takes every value as a string; the numeric ones read back as ints.
                Assert.Equal(("TICKET", "NFCE", "ETIQUETA", 42, 1, 3, 9600, 8, 2, "GAVETA EPSON", "COM4", 60),
                    (Impressoras.printTicket, Impressoras.printNFCe, Impressoras.printLabel, Impressoras.widthTicket, Impressoras.balancaMarca, Impressoras.balancaPorta, Impressoras.balancaBaundRate,
                     Impressoras.balancaDataBits, Impressoras.balancaParidade, Impressoras.gavetaPrint, Impressoras.gavetaPorta, Impressoras.linhasPorPagina));
                // The last three arguments come back as the CF-e, till-closing and booklet
                // printers, and "GAVETA EPSON" yields the drawer model EPSON.
                Assert.Equal(("CFE", "CAIXA", "CARNE", Impressoras.MODELOS.EPSON), (Impressoras.printCfe, Impressoras.printFechamentoCaixa, Impressoras.printCarne, Impressoras.gavetaPrint_Modelo));

                semImpressora(() => TicketBLL.printTicketRecebivel(new Financeiro_Caixa { Dinheiro = 10 }, contas, cliente, 0, 1, false, layout));
                // With a printer saved, the receipt prints, and its first line is the first 48
                // characters of the custom text.
                Assert.Equal(longo.Substring(0, 48), linhas()[0]);
            });
        }

        [Fact]
        public void a_ws_print_reads_this_machines_printers_from_the_sites_parent_folder()
        {
            Core.CoreLogin.entrar(true);
            // A continuous layout, read by its Ide from the operation.
            var layout = salvar(TIPO.TICKET, TIPO_PAGINACAO.CONTINUO, "", campo(GRUPO.CABECALHO, 1, nome("Geral - Texto Personalizado", Field.TypeObjetos.GERAL), longo));
            var operacao = Mv.MovimentoDados.operacao("VENDA TICKET", "S", Operacao.TIPO.VENDA);
            operacao.Layout_Ticket = new LayoutImpressao { Ide = layout.Ide };
            var venda = Mv.MovimentoDados.movimento(operacao);
            venda.Cli_For = new Cli_For { Ide = Guid.NewGuid(), Nome = "CONSUMIDOR" };

            // In web-service mode Prints.txt is written in the parent folder, its one line naming
            // the ticket printer.
            comImpressoras(true, new[] { "TICKET DO WS" }, () =>
            {
                Assert.Equal("TICKET DO WS", Impressoras.printTicket);
                // Printed with an empty printer name; it must end within semImpressora's time and
                // accepted errors.
                semImpressora(() => TicketBLL.printTermica_Ticket(venda, "", TIPO_IMPRESSAO_TICKET.TICKET, true));
            });
        }
    }
}
