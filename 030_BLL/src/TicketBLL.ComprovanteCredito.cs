/*
 * Prints thermal ticket receipts for customer credit, cash change funds and a selected cash
 * movement, sending each to the printer named in Impressoras.printTicket. Each method creates a
 * PrintDocument, attaches an anonymous PrintPage handler that lays out the ticket, and then calls
 * Print. Each handler first resets the class-level drawing fields g, marginWidth, marginLeft,
 * height and width, then calls the shared print helpers, so every page starts from the same top
 * position and width. The fonts are disposed only after Print returns, because the handler reads
 * them while the page is drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using DAL;
using Entity;
using Util;
using Util.Exceptions;
using Util.Extensions;
using System.Windows.Forms;
using Zen.Barcode;

namespace BLL
{
    public partial class TicketBLL : PrintDocument
    {
        /// <summary>
        /// Prints a credit receipt for an existing account, using conta.Valor as the amount.
        /// validPrintComprovanteCreditoCliente runs before any printer work is set up. The number
        /// of copies comes from the PDV or Gourmet settings. An ExceptionFP is rethrown unchanged.
        /// Any other failure is replaced by a generic exception with a fixed message, so the
        /// original exception is not passed on to the caller.
        /// </summary>
        public static void printTermica_ComprovanteCreditoCliente(Financeiro_Conta conta, Financeiro_Caixa_Mov movCaixa, string descricao = "")
        {
            try
            {
                validPrintComprovanteCreditoCliente(conta);
                Font fontBold = new Font("Courier New", 8, FontStyle.Bold);
                Font fontTitulo = new Font("Courier New", 14, FontStyle.Bold);

                PrintDocument p = new PrintDocument();
                PrinterSettings ps = new PrinterSettings();

                string name = Impressoras.printTicket;
                p.PrinterSettings.PrinterName = name;
                // The handler runs once per page inside p.Print(). It uses conta, movCaixa,
                // descricao and the fonts through the closure.
                p.PrintPage += delegate (object sender1, PrintPageEventArgs e)
                {
                    g = e.Graphics;
                    marginWidth = e.MarginBounds.Width;
                    marginLeft = e.MarginBounds.Left;
                    // height is a vertical position that starts at 10 on every page. Later steps
                    // add to it, such as the 6-unit gap below, and the barcode is drawn at its
                    // current value.
                    height = 10;
                    width = Impressoras.widthTicket;

                    printLogoDefault();
                    printDefault(Login.get.Filial.getHeaderForTicket(false), FontStyle.Bold);

                    printCenter($"*** CREDITO DE CLIENTE ***", fontBold);
                    printDash(new string('.', width));
                    height += 6;
                    printCenter($"R$ {conta.Valor.ToString("n")}", fontTitulo);
                    printNewLine();
                    // The barcode text is built from the client code and the same value shown in
                    // the title, so both always show the same amount.
                    string code = Financeiro_Conta.getCodeBar_CreditoCliente(conta.Cliente.Codigo, conta.Valor);
                    Code128BarcodeDraw barcode = BarcodeDrawFactory.Code128WithChecksum;
                    Image barCode = barcode.Draw(code, 30);
                    // Centres the barcode image inside the margins. For example, with left 10,
                    // width 280 and a 200-wide image: 10 + 140 - 100 = 50.
                    e.Graphics.DrawImage(barCode, e.MarginBounds.Left + (e.MarginBounds.Width / 2) - (barCode.Width / 2), height);
                    // The image is disposed right after drawing because a new one is created on
                    // every page.
                    barCode.Dispose();
                    printNewLine();
                    printDash(new string('.', width));
                    printNewLine();

                    // A client with code 1 gets no client name, balance or separator block.
                    if (!conta.Cliente.Codigo.Equals(1))
                    {
                        printDefault($"Cliente:   {conta.Cliente.getCodigoNome}", FontStyle.Bold);
                        // The balance is queried from the server only when isNotModoBridge is
                        // true. Otherwise only the client line is printed.
                        if (Login.get.isNotModoBridge)
                        {
                            decimal total = Financeiro_ContaBLL.getTotalCreditoServer(conta.Cliente, true);
                            printDefault($"Saldo total: R$ {total:n2}", FontStyle.Bold);
                        }
                        printDash(new string('.', width), false);
                        printNewLine();
                    }

                    printDefault($"Filial:   {conta.Filial.getCodigoNome}", FontStyle.Bold);
                    printDefault($"Resp.:    {conta.Vendedor.Codigo} - {conta.Vendedor.Apelido}", FontStyle.Bold);
                    // The caixa, movement and operator lines appear only when movCaixa.Ide is not
                    // empty. movCaixa itself is dereferenced here, so it must not be null.
                    if (movCaixa.Ide.isNotEmpty())
                    {
                        printDefault($"Caixa:    {movCaixa.CaixaObj.Codigo} - {movCaixa.CaixaObj.Nome}", FontStyle.Bold);
                        printDefault($"Mov:      {movCaixa.getMov_CaixaOrIde}", FontStyle.Bold);
                        printDefault($"Operador: {movCaixa.Abertura_UsuarioObj.getStrCodigoWithNome()}", FontStyle.Bold);
                    }
                    printDefault($"Data:     {DateTime.Now.toStringDataHora()}", FontStyle.Bold);
                    printDefault($"Descrição:   {descricao}", FontStyle.Bold);

                    printDash(new string('.', width), false);
                    height += 10;
                    printCenter(footerPromocional, fontPromocional);
                };

                // Uses the PDV setting when a PDV exists, otherwise the Gourmet setting, and falls
                // back to 1 when both are null. For example, with no PDV and Gourmet set to 2, two
                // copies print. A PDV value of 0 is taken as is and then raised to 1 by the loop
                // limit.
                int vias = Login.get.PDV?.QtdViasEntradaRetiradaCaixa ?? Login.get.Gourmet?.QtdViasEntradaRetiradaCaixa ?? 1;
                // Each Print call raises PrintPage again, so every copy is fully redrawn with a
                // fresh barcode.
                for (int imp = 0; imp < (vias.isLessThanEqualToZero() ? 1 : vias); imp++)
                    p.Print();
                fontBold.Dispose();
                fontTitulo.Dispose();
            }
            catch (ExceptionFP) { throw; }
            catch { throw new Exception("Não foi possível imprimir o comprovante de credito"); }
        }

        /// <summary>
        /// Prints a credit receipt for a sale or exchange movement. The amount comes from the
        /// change kept as credit plus any exchange total above Total_Final. Only one copy is
        /// printed. An empty printer name raises ExceptionFP, which passes through the catch
        /// unchanged.
        /// </summary>
        public static void printTermica_ComprovanteCreditoCliente(Entity.Movimento mov, Financeiro_Caixa_Mov movCaixa = null, decimal totalTroca = 0)
        {
            try
            {
                Font fontBold = new Font("Courier New", 8, FontStyle.Bold);
                Font fontTitulo = new Font("Courier New", 14, FontStyle.Bold);
                // Worked cases with Total_Final 100 and totalTroca 150. If valor is 120, the first
                // branch adds the whole 150, giving 270. If valor is 30, the second adds the
                // excess 50, giving 80. If valor is 0, the third also adds 50. If totalTroca is
                // 100 or less, valor stays as returned.
                decimal valor = mov.getTotalTrocoEmCredito();
                if (valor > mov.Total_Final && totalTroca > mov.Total_Final)
                    valor += totalTroca;
                else if (valor > 0 && totalTroca > mov.Total_Final)
                    valor += totalTroca - mov.Total_Final;
                else if (totalTroca > mov.Total_Final)
                    valor += totalTroca - mov.Total_Final;

                PrintDocument p = new PrintDocument();
                PrinterSettings ps = new PrinterSettings();

                string name = Impressoras.printTicket;
                if (string.IsNullOrEmpty(name))
                    throw new ExceptionFP("Não existe impressora configurada para impressão de Ticket");
                p.PrinterSettings.PrinterName = name;
                p.PrintPage += delegate (object sender1, PrintPageEventArgs e)
                {
                    g = e.Graphics;
                    marginWidth = e.MarginBounds.Width;
                    marginLeft = e.MarginBounds.Left;
                    height = 10;
                    width = Impressoras.widthTicket;

                    printLogoDefault();
                    printDefault(Login.get.Filial.getHeaderForTicket(false), FontStyle.Bold);

                    printCenter($"*** CREDITO DE CLIENTE ***", fontBold);
                    printDash(new string('.', width));
                    height += 6;
                    printCenter("R$ " + valor.ToString("n"), fontTitulo);
                    printNewLine();
                    // The barcode encodes the computed valor, not an amount stored on an account.
                    string code = Financeiro_Conta.getCodeBar_CreditoCliente(mov.Cli_For.Codigo, valor);
                    Code128BarcodeDraw barcode = BarcodeDrawFactory.Code128WithChecksum;
                    Image barCode = barcode.Draw(code, 30);
                    e.Graphics.DrawImage(barCode, e.MarginBounds.Left + (e.MarginBounds.Width / 2) - (barCode.Width / 2), height);
                    barCode.Dispose();
                    printNewLine();
                    printDash(new string('.', width));
                    printNewLine();

                    // For any client other than code 1, the balance is fetched from the server on
                    // every page. Unlike the account overload, this call has no mode check.
                    if (!mov.Cli_For.Codigo.Equals(1))
                    {
                        decimal total = Financeiro_ContaBLL.getTotalCreditoServer(mov.Cli_For, true);
                        printDefault("Cliente:   " + mov.Cli_For.getCodigoNome, FontStyle.Bold);
                        printDefault("Saldo total: R$ " + total.ToString("n"), FontStyle.Bold);
                        printDash(new string('.', width), false);
                        printNewLine();
                    }

                    printDefault("Filial:   " + mov.Filial.getCodigoNome, FontStyle.Bold);
                    printDefault("Data:     " + DateTime.Now.toStringDataHora(), FontStyle.Bold);
                    printDefault($"Resp.:    {mov.Operador.Codigo} - {mov.Operador.Apelido}", FontStyle.Bold);

                    // Without a movCaixa, the caixa comes from the movement itself. With one, its
                    // caixa, movement id and opening operator are printed instead.
                    if (movCaixa == null)
                        printDefault($"Caixa:    {mov.Caixa.Codigo} - {mov.Caixa.Nome}", FontStyle.Bold);
                    else
                    {
                        printDefault($"Caixa:    {movCaixa.CaixaObj.Codigo} - {movCaixa.CaixaObj.Nome}", FontStyle.Bold);
                        printDefault("Mov:      " + movCaixa.getMov_CaixaOrIde, FontStyle.Bold);
                        printDefault("Operador: " + movCaixa.Abertura_UsuarioObj.getStrCodigoWithNome() + " ", FontStyle.Bold);
                    }

                    printDash(new string('.', width), false);
                    height += 10;
                    printCenter(footerPromocional, fontPromocional);
                };
                // Prints a single copy, with no per-terminal copy count.
                p.Print();
                fontBold.Dispose();
                fontTitulo.Dispose();
            }
            catch (ExceptionFP) { throw; }
            catch (Exception) { throw new Exception("Não foi possível imprimir o comprovante de credito"); }
        }

        /// <summary>
        /// Prints a change-fund receipt showing dinheiro as the amount, with func printed as the
        /// responsible person. Only ExceptionFP is caught, and it is replaced by a new ExceptionFP
        /// with a fixed message. Any other exception propagates as thrown.
        /// </summary>
        public static void printTermica_ComprovanteFundoTroco(Financeiro_Caixa_Mov obj, Funcionario func, decimal dinheiro)
        {
            try
            {
                Font fontBold = new Font("Courier New", 8, FontStyle.Bold);
                Font fontTitulo = new Font("Courier New", 14, FontStyle.Bold);

                PrintDocument p = new PrintDocument();
                string name = Impressoras.printTicket;
                if (string.IsNullOrEmpty(name))
                    throw new ExceptionFP("Não existe impressora configurada para impressão de Ticket");
                p.PrinterSettings.PrinterName = name;
                // Unlike the credit tickets, this layout has no barcode and no client block. The
                // amount is framed between two dotted lines.
                p.PrintPage += delegate (object sender1, PrintPageEventArgs e)
                {
                    g = e.Graphics;
                    marginWidth = e.MarginBounds.Width;
                    marginLeft = e.MarginBounds.Left;
                    height = 10;
                    width = Impressoras.widthTicket;

                    printLogoDefault();
                    printDefault(Login.get.Filial.getHeaderForTicket(false), FontStyle.Bold);

                    printCenter($"*** FUNDO DE TROCO ***", fontBold);
                    printDash(new string('.', width), false);
                    height += 6;
                    printCenter("Valor: R$ " + dinheiro.ToString("n"), fontTitulo);
                    printDash(new string('.', width), false);
                    printNewLine();

                    printDefault("Filial:   " + Login.get.Filial.getCodigoNome, FontStyle.Bold);
                    printDefault($"Caixa:    {obj.CaixaObj.Codigo} - {obj.CaixaObj.Nome}", FontStyle.Bold);
                    // Prints Mov_Caixa directly, while the credit tickets print getMov_CaixaOrIde.
                    printDefault($"Mov:      {obj.Mov_Caixa}", FontStyle.Bold);
                    printDefault($"Resp.:    {func.Codigo} - {func.Apelido}", FontStyle.Bold);
                    printDefault("Operador: " + obj.Abertura_UsuarioObj.getStrCodigoWithNome(), FontStyle.Bold);
                    printDefault("Data:     " + DateTime.Now.toStringDataHora(), FontStyle.Bold);

                    printDash(new string('.', width), false);
                    height += 10;
                    printCenter(footerPromocional, fontPromocional);
                };
                p.Print();
                fontBold.Dispose();
                fontTitulo.Dispose();
            }
            catch (ExceptionFP) { throw new ExceptionFP("Não foi possível imprimir o comprovante de credito"); }
        }

        /// <summary>
        /// Prints one selected cash movement with its type, date, description and every non-zero
        /// payment amount. There is no try/catch here, so printer and data errors reach the caller
        /// unchanged. A missing ticket printer raises ExceptionFP before any page is drawn.
        /// </summary>
        public static void printTermica_MovCaixaSelecionado(Financeiro_Caixa obj)
        {
            Font fontBold = new Font("Courier New", 8, FontStyle.Bold);
            Font fontTitulo = new Font("Courier New", 14, FontStyle.Bold);

            PrintDocument p = new PrintDocument();
            PrinterSettings ps = new PrinterSettings();
            string name = Impressoras.printTicket;
            if (name.isEmpty())
                throw new ExceptionFP("Sem impressora de Ticket configurada!");
            
            p.PrinterSettings.PrinterName = name;
            p.PrintPage += delegate (object sender1, PrintPageEventArgs e)
            {
                g = e.Graphics;
                marginWidth = e.MarginBounds.Width;
                marginLeft = e.MarginBounds.Left;
                height = 10;
                width = Impressoras.widthTicket;

                printLogoDefault();
                printDefault(Login.get.Filial.getHeaderForTicket(false), FontStyle.Bold);

                printDash(new string('.', width), false);
                printNewLine();
                printDefault("Tipo:        " + obj.Tipo_Movimentacao, FontStyle.Bold);
                printDefault($"Data:        {obj.Data}", FontStyle.Bold);
                printDefault("Descrição:   " + obj.Descricao, FontStyle.Bold);
                // Each amount line is printed only when its value is not zero, so an all-zero
                // movement shows just type, date and description. Values use default interpolation
                // formatting, unlike the "n" format used on the credit tickets.
                if (obj.Dinheiro.isNotZero()) printDefault($"Dinheiro:    {obj.Dinheiro}", FontStyle.Bold);
                if (obj.Cheque.isNotZero()) printDefault($"Cheque:      {obj.Cheque}", FontStyle.Bold);
                if (obj.Parcelamento_Boleto.isNotZero()) printDefault($"Boleto:      {obj.Parcelamento_Boleto}", FontStyle.Bold);
                if (obj.Parcelamento_Carne.isNotZero()) printDefault($"Carnê:       {obj.Parcelamento_Carne}", FontStyle.Bold);
                if (obj.Parcelamento_Carteira.isNotZero()) printDefault($"Carteira:    {obj.Parcelamento_Carteira}", FontStyle.Bold);
                if (obj.Outros.isNotZero()) printDefault($"Outros:      {obj.Outros}", FontStyle.Bold);
                if (obj.Troco.isNotZero()) printDefault($"Troco:       {obj.Troco}", FontStyle.Bold);
                if (obj.Cartao_Credito.isNotZero()) printDefault($"Crédito:     {obj.Cartao_Credito}", FontStyle.Bold);
                if (obj.Cartao_Debito.isNotZero()) printDefault($"Débito:      {obj.Cartao_Debito}", FontStyle.Bold);
                if (obj.CartaoVoucher.isNotZero()) printDefault($"Voucher:     {obj.CartaoVoucher}", FontStyle.Bold);
                if (obj.Pix.isNotZero()) printDefault($"Pix:         {obj.Pix}", FontStyle.Bold);
                if (obj.ContaBancaria.isNotZero()) printDefault($"Cta Bancária:{obj.ContaBancaria}", FontStyle.Bold);

                printDash(new string('.', width), false);
                height += 10;
                printCenter(footerPromocional, fontPromocional);
            };
            // Single copy, and the fonts are disposed after Print returns, as in the other
            // methods.
            p.Print();
            fontBold.Dispose();
            fontTitulo.Dispose();
        }
    }
}
