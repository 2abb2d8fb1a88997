/*
 * Builds and prints receipts on the ticket printer through System.Drawing.Printing:
 * item-cancellation tickets sent to each print area, cash withdrawal and cash entry slips, and
 * customer-credit slips with a barcode. Each method creates a PrintDocument and attaches a
 * PrintPage handler. The handler first resets the shared static drawing state (g, marginWidth,
 * marginLeft, height, width) and then draws lines through the class's print helpers, with height
 * acting as the running vertical cursor. Print is called after the handler is attached.
 * Cancellation goes from imprimirCanceladoItem through imprimirItensParaCancelar, which gathers
 * the already-sent lines tied to the cancelled items, into imprimirItem.
 */
namespace BLL {
	using Entity;
	using Entity.Configs;
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Linq;
	using Util.Extensions;

	public partial class TicketBLL : PrintDocument {
		private enum MODO { IMPRESSAO, ENUMERATOR }

		/// <summary>
		/// Wraps the single item in a one-element list so it follows the same cancellation path as
		/// a batch.
		/// </summary>
		public static void imprimirCanceladoItem(Movimento_Produto item, Movimento movimento, LayoutImpressao layout) {
			TicketBLL.imprimirItensParaCancelar(new List<Movimento_Produto>() { item }, movimento, layout);
		}

		public static void imprimirItensParaCancelar(List<Movimento_Produto> produtos, Movimento movimento, LayoutImpressao layout) {
			List<Entity.Movimento_Produto> listProduto = Movimento_ProdutoBLL.GetPedidoParaImpressao(produtos, movimento);
            List<Entity.Movimento_Produto> impressos = Movimento_ProdutoBLL.GetEnviadosParaImpressao(movimento);

            List<Entity.Movimento_Produto> itensCombinados = Movimento_ProdutoBLL.GetItensCombinados(impressos);

            // Keeps the already-sent lines that are one of the cancelled items, or that hang off
            // one of them through Relacionado__Ide. The combined items are then appended to these.
            List<Entity.Movimento_Produto> prdsImprimir = impressos.FindAll(i => produtos.Select(j => j.Ide).Contains(i.Ide) || produtos.Select(j => j.Ide).Contains(i.Relacionado__Ide));
            prdsImprimir.AddRange(itensCombinados);
            // Distinct drops repeated entries as judged by Movimento_Produto's equality, so a line
            // that is both selected and combined is not printed twice.
            prdsImprimir = prdsImprimir.Distinct().ToList();
            // Quantity is reset on each line to print: products marked for individual printing get
            // 1 each; otherwise the cancelled quantity is copied from the matching item in
            // produtos. A combined item with no matching Ide in produtos keeps its own
            // quantity.
            prdsImprimir.ForEach(i => i.Qtde = i.Produto.ImpressaoIndividual ? 1 : (produtos.Where(j => j.Ide.Equals(i.Ide)).FirstOrDefault()?.Qtde ?? i.Qtde));

            // Collects the lines from the print list whose parent is one of the cancelled items.
            // They are printed as a separate ticket further down.
            List<Entity.Movimento_Produto> insumosSelecionados = listProduto.FindAll(i => produtos.Select(j => j.Ide).Contains(i.Relacionado__Ide));
            // cancelarItensClassificacao runs only when none of the already-sent lines are
            // attached to a cancelled item.
            if (!impressos.Exists(i => produtos.Select(j => j.Ide).Contains(i.Relacionado__Ide)))
                Movimento_ProdutoBLL.cancelarItensClassificacao(produtos, movimento);

            // The first call passes the kit/combined-type lines of listProduto as insumos, so they
            // can be drawn with their parents. The second call prints the selected attached lines
            // on their own, with no insumos.
            List<string> listKitCombinado = Movimento_ProdutoBLL.GetListTipoKitCombinado();
            TicketBLL.imprimirItem(prdsImprimir, movimento, true, listProduto.Where(i => listKitCombinado.Contains(i.Tipo)).ToList(), layout);//true = cancelar 
            TicketBLL.imprimirItem(insumosSelecionados, movimento, true, layout);//true = cancelar 
		}

        /// <summary>
        /// Convenience overload that prints with an empty insumos list.
        /// </summary>
        public static void imprimirItem(List<Movimento_Produto> produtos, Movimento movimento, bool cancelamento, LayoutImpressao layout) {
			TicketBLL.imprimirItem(produtos, movimento, cancelamento, new List<Movimento_Produto>(), layout);
		}

		/// <summary>
		/// A null or empty product list prints nothing and touches no printer.
		/// </summary>
		public static void imprimirItem(List<Movimento_Produto> produtos, Movimento movimento, bool cancelamento, List<Movimento_Produto> insumos, LayoutImpressao layout) {
			if (produtos == null || produtos.Count.Equals(0)) return;

			// One ticket per print area of the terminal that serves any of the products; every
			// item in produtos is drawn on each ticket. A layout with designed fields prints
			// through it.
			foreach (AreaImpressaoSaidaConfig printer in areasImpressaoDosProdutos(produtos))
				if (layout != null && layout.FieldsOnlyAtivo().Any())
					TicketBLL.printItensPedido(movimento, produtos, printer, cancelamento, insumos);
				else {

					// Each print area gets its own PrintDocument, so each area receives a separate
					// job.
					PrintDocument pd = createPrintDocument(printer);

					// The handler overwrites the static drawing state before drawing anything,
					// because every print method in the class shares that state.
					pd.PrintPage += (sender1, e) => {
						TicketBLL.g = e.Graphics;

						marginWidth = e.MarginBounds.Width;
						marginLeft = e.MarginBounds.Left;
						// Starts the vertical cursor near the top of the page; each print helper
						// advances it.
						height = 10;
						width = Impressoras.widthTicket;
						int sizeFont = 14;
						// Replaces the width set two lines above. Width here is the number of dots
						// in a separator; for example, a widthTicket of 48 gives (int)(27.84) = 27
						// dots.
						width = (int)(Impressoras.widthTicket * 0.58);

						if (cancelamento) {
							printCenter("*** CANCELAMENTO DE ITEM ***", sizeFont);
							printNewLine();
						}

						// The reprint banner appears when any line already has a non-default
						// Impressao_Data.
						if (produtos.Any(i => i.Impressao_Data.isNotDefaultDate())) {
							printCenter("*** REIMPRESSÃO ***", sizeFont);
							printNewLine();
						}

						printDash(new String('.', width), sizeFont);
						printDefault("Data: " + DateTime.Now.ToString("dd/MM/yy HH:mm"), sizeFont);

						// Comanda tables print their number plus any associated table. Other
						// orders print the table number, or the customer name when the table Ide
						// is empty.
						if (movimento.Movimento_Mesa.Mesa.Tipo.Equals((int)Mesa.TIPO_MESA.COMANDA)) {
							printDefault("Comanda: " + movimento.Movimento_Mesa.Mesa.Numero, sizeFont);
                            // An associated table is shown only when it exists and its Ide is not
                            // Guid.Empty.
                            if (movimento.Movimento_Mesa.Mesa_Associada != null && !movimento.Movimento_Mesa.Mesa_Associada.Ide.Equals(System.Guid.Empty))
								printDefault("Mesa: " + movimento.Movimento_Mesa.Mesa_Associada.Mesa.Numero, sizeFont);

						} else {
							if (movimento.Movimento_Mesa.Mesa.Ide.isEmpty()) {
								printDefault("Cliente: " + movimento.Cli_For.Nome, sizeFont);
							} else {
								printDefault("Mesa: " + movimento.Movimento_Mesa.Mesa.Numero, sizeFont);
							}
						}

						if (movimento.Sequencia > 0)
							printDefault("Seq.: " + movimento.Sequencia, sizeFont);

						printDash(new String('.', width), sizeFont);

						foreach (Movimento_Produto item in produtos) {
							// Attached lines for this item are those whose Relacionado__Ide equals
							// the item's Ide. When insumos is null, null is passed instead.
							List<Movimento_Produto> prdRelacionados = insumos == null ? null : insumos.Where(i => i.Relacionado__Ide.Equals(item.Ide)).ToList();

							// A line whose parent is also in produtos gets no block of its own.
							// Only top-level lines are handed to setupPrintItensNasAreaImpressao,
							// and each is followed by a separator.
							if (!produtos.Any(i => i.Ide.Equals(item.Relacionado__Ide))) {
								TicketBLL.setupPrintItensNasAreaImpressao(movimento, item, sizeFont, cancelamento, printer, prdRelacionados);
								printDash(new String('.', width), sizeFont);
							}
						}
					};

                    // Print raises PrintPage, which runs the handler above for this print area.
                    pd.Print();
				}
		}

		/// <summary>
		/// Prints a cash withdrawal slip on the printer configured as TICKET. The two bold fonts
		/// are created before the handler and disposed after Print returns.
		/// </summary>
		public static void imprimirSangria(decimal dinheiro, Financeiro_Caixa_Mov obj, Funcionario func, Cli_For fornecedor, PlanoConta1 planoConta, string descricao) {
			PrintDocument pd = TicketBLL.createPrintDocument(Impressoras.nomeImpressora(Login.NomeImpressoraConfig.TICKET));

			Font fontTitulo = new Font(fontDefault.FontFamily, fontDefault.Size, FontStyle.Bold);
			Font fontBold = new Font(fontDefault.FontFamily, fontDefault.Size, FontStyle.Bold);

			pd.PrintPage += (sender1, e) => {
				g = e.Graphics;

				marginWidth = e.MarginBounds.Width;
				marginLeft = e.MarginBounds.Left;
				height = 10;
				width = Impressoras.widthTicket;

				TicketBLL.printLogoDefault(true);

				TicketBLL.printDefault(Login.get.Filial.getHeaderForTicket(false), FontStyle.Bold, 1f);

				TicketBLL.printCenter("*** RETIRADA CAIXA ***", fontBold);
				TicketBLL.printDash(new String('.', TicketBLL.width), false);

				TicketBLL.height += 6;
				// The amount is shown through toPositiveValue before "n" formatting, so a
				// withdrawal stored as a negative value prints as a positive figure.
				TicketBLL.printCenter("Valor: R$ " + dinheiro.toPositiveValue().ToString("n"), fontTitulo);
				TicketBLL.printDash(new String('.', TicketBLL.width), false);

				TicketBLL.printNewLine();

				TicketBLL.printDefault("Filial:   " + Login.get.Filial.getCodigoNome, FontStyle.Bold, 1f);

				TicketBLL.printDefault($"Caixa:    {obj.CaixaObj.Codigo} - {obj.CaixaObj.Nome}", FontStyle.Bold, 1f);
				TicketBLL.printDefault($"Mov:      {obj.Mov_Caixa}", FontStyle.Bold, 1f);
				TicketBLL.printDefault($"Resp.:    {func.Codigo} - {func.Apelido}", FontStyle.Bold, 1f);
				TicketBLL.printDefault("Operador: " + obj.Abertura_UsuarioObj.getStrCodigoWithNome(), FontStyle.Bold, 1f);

				// The supplier line is printed only when a supplier is given and its Ide is not
				// empty.
				if (fornecedor != null && fornecedor.Ide.isNotEmpty())
					TicketBLL.printDefault("Fornecedor: " + fornecedor.getCodigoNomeFantasia, FontStyle.Bold, 1f);

				TicketBLL.printDefault("Data:     " + DateTime.Now.toStringDataHora(), FontStyle.Bold, 1f);

				// The chart-of-accounts line needs a non-null planoConta whose Codigo passes
				// isGreaterThanZero.
				if (planoConta != null && planoConta.Codigo.isGreaterThanZero())
					TicketBLL.printDefault($"P. Conta: {planoConta.Codigo} - {planoConta.Nome}", FontStyle.Bold, 1f);

				// An empty description is left off this slip.
				if (descricao.isNotEmpty())
					TicketBLL.printDefault("Descrição: " + descricao, FontStyle.Bold, 1f);

				TicketBLL.printDash(new String('.', TicketBLL.width), false);

				TicketBLL.height += 10;
				// Every slip in this file ends with the shared promotional footer, drawn in
				// fontPromocional.
				TicketBLL.printCenter(footerPromocional, fontPromocional);
			};
			pd.Print();
			fontTitulo.Dispose();
			fontBold.Dispose();
		}

		/// <summary>
		/// Prints a cash entry slip with the same layout as the withdrawal slip. The differences
		/// are that the amount prints as given, the date comes from obj.Data_Alteracao instead of
		/// the current time, and the description line is always printed.
		/// </summary>
		public static void imprimirEntrada(decimal dinheiro, Financeiro_Caixa_Mov obj, Funcionario func, string descricao) {
			PrintDocument pd = TicketBLL.createPrintDocument(Impressoras.nomeImpressora(Login.NomeImpressoraConfig.TICKET));

			Font fontTitulo = new Font(fontDefault.FontFamily, fontDefault.Size, FontStyle.Bold);
			Font fontBold = new Font(fontDefault.FontFamily, fontDefault.Size, FontStyle.Bold);

			pd.PrintPage += (sender1, e) => {
				g = e.Graphics;

				marginWidth = e.MarginBounds.Width;
				marginLeft = e.MarginBounds.Left;
				height = 10;
				width = Impressoras.widthTicket;

				TicketBLL.printLogoDefault(true);

				TicketBLL.printDefault(Login.get.Filial.getHeaderForTicket(false), FontStyle.Bold, 1f);

				TicketBLL.printCenter("*** ENTRADA DE CAIXA ***", fontBold);
				TicketBLL.printDash(new String('.', TicketBLL.width), false);

				TicketBLL.height += 6;
				TicketBLL.printCenter("Valor: R$ " + dinheiro.ToString("n"), fontTitulo);
				TicketBLL.printDash(new String('.', TicketBLL.width), false);

				TicketBLL.printNewLine();

				TicketBLL.printDefault("Filial:      " + Login.get.Filial.getCodigoNome, FontStyle.Bold, 1f);

				TicketBLL.printDefault($"Caixa:       {obj.CaixaObj.Codigo} - {obj.CaixaObj.Nome}", FontStyle.Bold, 1f);
				TicketBLL.printDefault($"Mov:         {obj.Mov_Caixa}", FontStyle.Bold, 1f);
				TicketBLL.printDefault($"Resp.:       {func.Codigo} - {func.Apelido}", FontStyle.Bold, 1f);
				TicketBLL.printDefault("Operador:    " + obj.Abertura_UsuarioObj.getStrCodigoWithNome(), FontStyle.Bold, 1f);
				TicketBLL.printDefault("Data:        " + obj.Data_Alteracao.toStringDateTimeOrEmpty(), FontStyle.Bold, 1f);
				TicketBLL.printDefault("Descrição:   " + descricao, FontStyle.Bold, 1f);

				TicketBLL.printDash(new String('.', TicketBLL.width), false);

				TicketBLL.height += 10;
				TicketBLL.printCenter(footerPromocional, fontPromocional);
			};
			pd.Print();
			fontTitulo.Dispose();
			fontBold.Dispose();
		}

		/// <summary>
		/// Prints a customer-credit slip: the amount, a barcode built from the customer code and
		/// value, the customer and balance block, then the branch and cash register details.
		/// </summary>
		public static void imprimirCreditoCliente(Financeiro_Conta conta, Financeiro_Caixa_Mov movCaixa, String descricao) {
			PrintDocument pd = TicketBLL.createPrintDocument(Impressoras.nomeImpressora(Login.NomeImpressoraConfig.TICKET));

			Font fontTitulo = new Font(fontDefault.FontFamily, fontDefault.Size, FontStyle.Bold);
			Font fontBold = new Font(fontDefault.FontFamily, fontDefault.Size, FontStyle.Bold);

			pd.PrintPage += (sender1, e) => {
				g = e.Graphics;

				marginWidth = e.MarginBounds.Width;
				marginLeft = e.MarginBounds.Left;
				height = 10;
				width = Impressoras.widthTicket;

				TicketBLL.printLogoDefault(true);

				TicketBLL.printDefault(Login.get.Filial.getHeaderForTicket(false), FontStyle.Bold, 1f);

				TicketBLL.printCenter("*** CREDITO DE CLIENTE ***", fontBold);
				TicketBLL.printDash(new String('.', TicketBLL.width), true);

				TicketBLL.height += 6;
				TicketBLL.printCenter("R$ " + conta.Valor.ToString("n"), fontTitulo);

				TicketBLL.printNewLine();

				string code = Financeiro_Conta.getCodeBar_CreditoCliente(conta.Cliente.Codigo, conta.Valor);
				// Draws a Code128 barcode with checksum and a bar height of 30 from the code built
				// for this customer and amount. The image is disposed right after it is drawn.
				System.Drawing.Image barcodeImage = Zen.Barcode.BarcodeDrawFactory.Code128WithChecksum.Draw(code, 30);
				// Centres the image horizontally. For example, with a margin left of 10, a margin
				// width of 280 and an image width of 200, x = 10 + 140 − 100 = 50; y is the
				// current cursor.
				e.Graphics.DrawImage(barcodeImage, (e.MarginBounds.Left + (e.MarginBounds.Width / 2) - (barcodeImage.Width / 2)), TicketBLL.height);
				barcodeImage.Dispose();

				TicketBLL.printNewLine();
				TicketBLL.printDash(new String('.', TicketBLL.width), true);
				TicketBLL.printNewLine();

                // The customer block, with its name, balance and separator, is skipped when the
                // customer Codigo is 1.
                if (!conta.Cliente.Codigo.Equals(1L)) {
					TicketBLL.printDefault("Cliente:   " + conta.Cliente.getCodigoNome, FontStyle.Bold, 1f);
					// The total balance is fetched through getTotalCreditoServer and printed only
					// when Login reports isNotModoBridge.
					if (Login.get.isNotModoBridge) {
						decimal total = Financeiro_ContaBLL.getTotalCreditoServer(conta.Cliente, true);
						TicketBLL.printDefault($"Saldo total: R$ {total:n2}", FontStyle.Bold, 1f);
					}
					TicketBLL.printDash(new String('.', TicketBLL.width), false);
					TicketBLL.printNewLine();
				}

				TicketBLL.printDefault("Filial:   " + conta.Filial.getCodigoNome, FontStyle.Bold, 1f);

				TicketBLL.printDefault($"Resp.:    {conta.Vendedor.Codigo} - {conta.Vendedor.Apelido}", FontStyle.Bold, 1f);
				// The cash register, movement and operator lines appear only when movCaixa has a
				// non-empty Ide.
				if (movCaixa.Ide.isNotEmpty()) {
					TicketBLL.printDefault($"Caixa:    {movCaixa.CaixaObj.Codigo} - {movCaixa.CaixaObj.Nome}", FontStyle.Bold, 1f);
					TicketBLL.printDefault("Mov:      " + movCaixa.getMov_CaixaOrIde, FontStyle.Bold, 1f);
					TicketBLL.printDefault("Operador: " + movCaixa.Abertura_UsuarioObj.getStrCodigoWithNome(), FontStyle.Bold, 1f);
				}

				TicketBLL.printDefault("Data:     " + DateTime.Now.toStringDataHora(), FontStyle.Bold, 1f);
				// The description line is printed even when descricao is empty, as on the entry
				// slip.
				TicketBLL.printDefault("Descrição:   " + descricao, FontStyle.Bold, 1f);

				TicketBLL.printDash(new String('.', TicketBLL.width), false);

				TicketBLL.height += 10;
				TicketBLL.printCenter(footerPromocional, fontPromocional);
			};
			pd.Print();
			fontTitulo.Dispose();
			fontBold.Dispose();
		}
	}
}
