/*
 * Builds bank payment slips (boletos) for receivable accounts as HTML or PDF through Boleto2Net,
 * and answers two queries for open boleto receivables. The gen* methods first give any account
 * without a slip number (Nosso_Numero) one through gerarNossoNumero. That method takes the number
 * from the account's collection wallet, stores it back on the wallet, then writes it to the
 * account row with atualizaNossoNumero. The account then goes through fillBoleto (movement-based:
 * it also saves the computed Fatura) or fillBoletoFromContrato (contract-based: it saves nothing
 * and stamps today's dates), and the resulting BoletoBancario is rendered by MontaHtml or
 * MontaBytesPDF. Several HTML slips are joined into one string with page breaks between them,
 * while the PDF methods return one byte array per slip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;

using Util;
using Util.Exceptions;
using Util.Extensions;
using Entity;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity.Cnab;
using Boleto2Net;

namespace BLL
{
    public partial class Financeiro_ContaBLL
    {
        #region CONTAS A RECEBER

        #region LISTAS
        /// <summary>
        /// Lists open boleto receivables of the current login's branch for one collection wallet.
        /// A row is included only if it already has a bank sequence number (Nosso_Numero not
        /// empty), was created between datain and datafn by date only, and is not marked APAGADO.
        /// Results are paged with skip/take and passed through fillList.
        /// </summary>
        public static List<Financeiro_Conta> listBoletasProcessadas(Guid carteiraIde, DateTime datain, DateTime datafn, int skip, int take, string orderby)
        {
            DAL.Financeiro_ContaDAL db = new DAL.Financeiro_ContaDAL();
            // Each SqlFilter term names its parameter after the field, so every term here needs a
            // matching parameter in the list built below, created with SqlFilter.get on the same
            // field.
            db.where = SqlFilter.equal(() => db.tbl.Conta_Corrente_Carteira__Ide) + " AND " +
                       SqlFilter.equal(() => db.tbl.Pagar_Receber) + " AND " +
                       SqlFilter.equal(() => db.tbl.Situacao) + " AND " +
                       SqlFilter.equal(() => db.tbl.Tipo_Conta) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Nosso_Numero) + " AND " +
                       SqlFilter.betweenOnlyDate(() => db.tbl.Data_Criacao) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Status) + " AND " +
                       SqlFilter.equal(() => db.tbl.Filial__Codigo);

            // de and df are only other names for the same DAL instance, so assigning de.param or
            // df.orderby configures db itself.
            DAL.Financeiro_ContaDAL de = db;

            List<Financeiro_Conta> list;

            List<System.Data.SqlClient.SqlParameter> param = new List<System.Data.SqlClient.SqlParameter>();

            // The parameters fill the where terms one by one: wallet id, receivable, open
            // situation, boleto type and the empty string that the Nosso_Numero inequality
            // compares against.
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Conta_Corrente_Carteira__Ide), SqlDbType.UniqueIdentifier, carteiraIde));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pagar_Receber), SqlDbType.VarChar, Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription()));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Situacao), SqlDbType.VarChar, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription()));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo_Conta), SqlDbType.VarChar, Financeiro_Conta.TIPO_CONTA.BOLETA.toStringDescription()));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nosso_Numero), SqlDbType.VarChar, string.Empty));
            // The "IN" and "FN" suffixed parameters carry the start and end of the betweenOnlyDate
            // range on Data_Criacao.
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Criacao, "IN"), SqlDbType.DateTime, datain));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Criacao, "FN"), SqlDbType.DateTime, datafn));
            // The Status inequality drops rows whose status equals the APAGADO value.
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.APAGADO.toInt()));
            // The branch comes from the logged-in session, so the same wallet id gives different
            // rows for users of different branches.
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo));

            de.param = param;
            DAL.Financeiro_ContaDAL df = db;
            string fo;
            // With no orderby from the caller, rows are sorted by ascending Id; a non-empty
            // orderby string is used exactly as given.
            if (!orderby.isNotEmpty()) fo = SqlOrderBy.ascending(() => db.tbl.Id) ?? ""; else fo = orderby;
            df.orderby = (fo);
            db.skip = skip;
            db.take = take;
            // skip and take are applied by listOrderByPagination; for example skip 20 and take 10
            // returns rows 21 to 30 of the ordered result.
            list = db.listOrderByPagination();
            return fillList(list);
        }

        /// <summary>
        /// The open boleto receivable of one of the wallets with the slip number given (the number
        /// a bank's return names it by); null when there is none.
        /// </summary>
        public static Financeiro_Conta getBoletoAberto(List<Guid> carteiras, string nossoNumero)
        {
            // An empty wallet list returns null at once, so no query is ever built with an empty
            // IN list.
            if (carteiras.isEmpty()) return null;
            var db = new DAL.Financeiro_ContaDAL();
            // The wallet ids are placed directly in the IN filter by inForGuid, so only the slip
            // number, situation and status need parameters.
            db.where = SqlFilter.inForGuid(() => db.tbl.Conta_Corrente_Carteira__Ide, carteiras) + " AND " + SqlFilter.equal(() => db.tbl.Nosso_Numero) + " AND " +
                       SqlFilter.equal(() => db.tbl.Situacao) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nosso_Numero), SqlDbType.VarChar, nossoNumero),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Situacao), SqlDbType.VarChar, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.APAGADO.toInt())
            };
            var conta = db.get();
            // The row found by the filter is reloaded by its Ide through get(Ide, true); a missing
            // row or one with an empty Ide gives null.
            return conta == null || conta.Ide.isEmpty() ? null : get(conta.Ide, true);
        }
        #endregion

        #region GERAR HTML BOLETOS
        /// <summary>
        /// Renders every boleto of one movement into a single HTML string, using the movement for
        /// the billing address and the Fatura text.
        /// </summary>
        public static string genHTMLBoletos(Movimento movimento)
        {

            var fullHTML = string.Empty;
            // An empty list skips the loop and the method returns an empty string.
            var financeiroContas = listBoletasByMovimento(movimento.Ide);

            if (financeiroContas.Any())
            {
                foreach (var financeiroConta in financeiroContas)
                {
                    if (financeiroConta.Nosso_Numero.Equals(string.Empty))
                        gerarNossoNumero(financeiroConta);

                    // The page-break paragraph goes only between slips, never before the first;
                    // three slips give slip1, break, slip2, break, slip3.
                    if (!fullHTML.Equals(string.Empty))
                        fullHTML += "<p style=\"page-break-before:always\"></p>";

                    fullHTML += generateHTMLBoleto(financeiroConta, movimento);

                }
            }

            return fullHTML;
        }

        /// <summary>
        /// Renders, as one HTML string, the accounts produced for a set of contracts, following the
        /// contract path that can move overdue due dates to tomorrow.
        /// </summary>
        public static string genHTMLBoletosFromGeradorDeRecebiveis(List<FinanceiroContaContrato> contratos, bool gerarBoletosComVencimentoOriginal)
        {

            var fullHTML = string.Empty;
            // The generated accounts of all contracts are flattened in contract order, then in
            // each contract's own order, so the slips print in that sequence.
            var financeiroContas = contratos.SelectMany(i => i.FinanceirosGerados).ToList();

            if (financeiroContas.Any())
            {
                foreach (Financeiro_Conta financeiroConta in financeiroContas)
                {
                    if (financeiroConta.Nosso_Numero.isEmpty())
                        gerarNossoNumero(financeiroConta);

                    if (!fullHTML.Equals(string.Empty))
                        fullHTML += "<p style=\"page-break-before:always\"></p>";

                    fullHTML += generateHTMLBoletoFromContrato(financeiroConta, gerarBoletosComVencimentoOriginal);

                }
            }

            return fullHTML;
        }

        /// <summary>
        /// Same as the generator variant, but for a list of accounts the caller already holds.
        /// </summary>
        public static string genHTMLBoletosFromEditorDeContratos(List<Financeiro_Conta> boletos, bool gerarBoletosComVencimentoOriginal)
        {
            var fullHTML = string.Empty;

            if (boletos.Any())
            {
                foreach (var financeiroConta in boletos)
                {
                    if (financeiroConta.Nosso_Numero.isEmpty())
                        gerarNossoNumero(financeiroConta);

                    if (!fullHTML.Equals(string.Empty))
                        fullHTML += "<p style=\"page-break-before:always\"></p>";

                    fullHTML += generateHTMLBoletoFromContrato(financeiroConta, gerarBoletosComVencimentoOriginal);
                }
            }

            return fullHTML;
        }

        /// <summary>
        /// Renders one account, loading its movement through MovimentoBLL.get; an account with an
        /// empty Ide yields an empty string and gets no slip number.
        /// </summary>
        public static string genHTMLBoleto(Financeiro_Conta financeiroConta)
        {
            var fullHTML = string.Empty;

            if (financeiroConta.Ide.isNotEmpty())
            {
                if (financeiroConta.Nosso_Numero.isEmpty())
                    gerarNossoNumero(financeiroConta);

                if (fullHTML.isNotEmpty())
                    fullHTML += "<p style=\"page-break-before:always\"></p>";
                var movimento = MovimentoBLL.get(financeiroConta.Movimento__Ide, 0);
                fullHTML += generateHTMLBoleto(financeiroConta, movimento);
            }

            return fullHTML;
        }
        #endregion

        #region GERAR PDF BOLETOS
        /// <summary>
        /// Returns one PDF per boleto of the movement, in list order; a movement with no boletos
        /// returns an empty array, not null.
        /// </summary>
        public static byte[][] genPDFBoletos(Movimento movimento)
        {
            var financeiroContas = listBoletasByMovimento(movimento.Ide);
            // The array is sized from the list, and each pass fills index i and then advances it,
            // so every slot is filled.
            var pdfs = new byte[financeiroContas.Count][];
            int i = 0;

            if (financeiroContas.Count > 0)
            {
                foreach (Financeiro_Conta financeiroConta in financeiroContas)
                {
                    if (financeiroConta.Nosso_Numero.Equals(string.Empty))
                        gerarNossoNumero(financeiroConta);

                    pdfs[i] = generatePDFBoleto(financeiroConta, movimento);
                    i++;
                }
            }
            return pdfs;
        }

        /// <summary>
        /// Returns one PDF per generated account of the contract, in the order of
        /// FinanceirosGerados.
        /// </summary>
        public static byte[][] genPDFBoletosFromContrato(FinanceiroContaContrato contrato, bool gerarBoletosComVencimentoOriginal)
        {
            var pdfs = new byte[contrato.FinanceirosGerados.Count][];
            int i = 0;

            foreach (Financeiro_Conta financeiroConta in contrato.FinanceirosGerados)
            {
                if (financeiroConta.Nosso_Numero.isEmpty())
                    gerarNossoNumero(financeiroConta);

                // A due date is moved only when it is strictly before today, so a slip due today
                // keeps its date; passing true for gerarBoletosComVencimentoOriginal keeps every
                // date.
                if (!gerarBoletosComVencimentoOriginal && financeiroConta.Vencimento.Date < DateTime.Now.Date)
                {
                    financeiroConta.Vencimento_Original = financeiroConta.Vencimento;
                    // The old date is kept in Vencimento_Original and the new one is now plus one
                    // day, clock time included; due on the 5th and printed on the 10th gives
                    // Vencimento_Original 5th and Vencimento 11th. Neither change is saved here,
                    // because fillBoletoFromContrato has no save call.
                    financeiroConta.Vencimento = DateTime.Now.AddDays(1);
                }

                // buildBoletosEmPdfFromContrato prints the due date as it stands, so the shift
                // must happen before this call.
                pdfs[i] = buildBoletosEmPdfFromContrato(financeiroConta);
                i++;
            }
            return pdfs;
        }

        /// <summary>
        /// Builds a single PDF for one account, giving it a slip number first when it has none.
        /// </summary>
        public static byte[] genPDFBoletos(Financeiro_Conta financeiroConta, Movimento movimento)
        {
            if (financeiroConta.Nosso_Numero.Equals(string.Empty))
                gerarNossoNumero(financeiroConta);

            return generatePDFBoleto(financeiroConta, movimento);
        }
        #endregion

        #region GERAR NOSSO NUMERO
        /// <summary>
        /// Takes the wallet's slip number for the account and records it in both the wallet and the
        /// account row. The order matters: the wallet is read and updated while the bridge is
        /// active, the connection goes back to local, and only then is the account row written.
        /// </summary>
        public static void gerarNossoNumero(Financeiro_Conta financeiroConta)
        {
            try
            {
                // Wallet numbering is read and updated through the bridge connection when the
                // bridge is on; otherwise this call changes nothing.
                BridgeBLL.changeToBridgeIfBridgeOn();

                // A custom connection timeout of 5 is set for the wallet calls, and the finally
                // block puts it back to 0.
                Login.get.CustomConnectionTimeOut = 5;

                // The value returned by lastNossoNumero for the account's wallet becomes the slip
                // number, and it is copied onto the wallet object so upLastNossoNumero stores it
                // back.
                financeiroConta.Nosso_Numero = ContaBancariaCarteiraBLL.lastNossoNumero(financeiroConta.Conta_Corrente_Carteira__Ide);
                financeiroConta.ContaCorrenteCarteira.NossoNumero = financeiroConta.Nosso_Numero;

                ContaBancariaCarteiraBLL.upLastNossoNumero(financeiroConta.ContaCorrenteCarteira);

                // The switch back to local comes before atualizaNossoNumero so that the account
                // row is updated on the local database.
                BridgeBLL.changeToLocalIfBridgeOn();

                atualizaNossoNumero(financeiroConta);
            }
            catch
            {
                // On any failure the slip number is cleared on both the account and its wallet
                // object, so a caller never carries a half-assigned number, and the error is
                // replaced by an ExceptionFP with a fixed message.
                financeiroConta.Nosso_Numero = string.Empty;
                financeiroConta.ContaCorrenteCarteira.NossoNumero = financeiroConta.Nosso_Numero;
                throw new ExceptionFP("Não foi possível gerar o Nosso Número do boleto no servidor.");
            }
            finally
            {
                // Runs on both success and failure, so the timeout is reset and the connection is
                // back on local even after the exception above; the second switch to local does
                // nothing when the first already ran.
                Login.get.CustomConnectionTimeOut = 0;
                BridgeBLL.changeToLocalIfBridgeOn();
            }
        }

        /// <summary>
        /// Writes only Nosso_Numero and Data_Alteracao for the row with the account's Ide, leaving
        /// every other column of the row untouched.
        /// </summary>
        public static void atualizaNossoNumero(Financeiro_Conta financeiroConta)
        {
            DAL.Financeiro_ContaDAL db = new DAL.Financeiro_ContaDAL();
            // db.field lists the columns to set, and db.where selects the row by Ide; updateField
            // combines the two.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Nosso_Numero) + "," +
                       SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao);

            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            DAL.Financeiro_ContaDAL df = db;

            List<SqlParameter> param = new List<SqlParameter>();
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nosso_Numero), SqlDbType.VarChar, financeiroConta.Nosso_Numero));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, financeiroConta.Ide));
            // Data_Alteracao in the database is set to now, but the account object in memory keeps
            // its old Data_Alteracao.
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, DateTime.Now));

            df.param = param;

            db.updateField();
        }
        #endregion
        #endregion

        #region PRIVATE

        #region BOLETO PDF
        /// <summary>
        /// Builds the slip from the account and its movement, then renders it as HTML.
        /// </summary>
        private static string generateHTMLBoleto(Financeiro_Conta financeiroConta, Movimento movimento)
        {
            var boletoBancario = new BoletoBancario();
            boletoBancario = fillBoleto(financeiroConta, movimento);


            // The text "Boleto.Net" is removed from the generated HTML before it is returned.
            return boletoBancario.MontaHtml().Replace("Boleto.Net", "");
        }

        /// <summary>
        /// Renders a contract account as HTML. When the flag is false and the due date is before
        /// today, Vencimento becomes now plus one day, with no copy kept in Vencimento_Original,
        /// unlike genPDFBoletosFromContrato.
        /// </summary>
        private static string generateHTMLBoletoFromContrato(Financeiro_Conta financeiroConta, bool gerarBoletosComVencimentoOriginal)
        {
            var boletoBancario = new BoletoBancario();

            if (!gerarBoletosComVencimentoOriginal && financeiroConta.Vencimento.Date < DateTime.Now.Date)
                financeiroConta.Vencimento = DateTime.Now.AddDays(1);

            boletoBancario = fillBoletoFromContrato(financeiroConta);

            return boletoBancario.MontaHtml().Replace("Boleto.Net", "");
        }

        /// <summary>
        /// Renders a contract account as PDF with whatever due date it carries; it gives no slip
        /// number and moves no date, so callers must do both first.
        /// </summary>
        public static byte[] buildBoletosEmPdfFromContrato(Financeiro_Conta financeiroConta)
        {
            var boletoBancario = new BoletoBancario();
            boletoBancario = fillBoletoFromContrato(financeiroConta);

            return boletoBancario.MontaBytesPDF();
        }

        /// <summary>
        /// Same as generateHTMLBoleto, but produces the PDF bytes.
        /// </summary>
        private static byte[] generatePDFBoleto(Financeiro_Conta financeiroConta, Movimento movimento)
        {
            var boletoBancario = new BoletoBancario();
            boletoBancario = fillBoleto(financeiroConta, movimento);

            return boletoBancario.MontaBytesPDF();
        }

        /// <summary>
        /// Maps a movement-based account onto Boleto2Net objects: the wallet's bank account and
        /// branch become the cedente, the client becomes the sacado, and the bank instance is
        /// chosen by bank code. It also fixes Fatura, saves the account and validates the slip.
        /// </summary>
        private static BoletoBancario fillBoleto(Financeiro_Conta financeiroConta, Movimento movimento)
        {
            // The wallet's bank account must be loaded first, because every field below reads
            // ContaCorrenteCarteira.ContaBancaria and its Banco and Filial.
            ContaBancariaCarteiraBLL.carregarContaCorrente(financeiroConta.ContaCorrenteCarteira);

            // OperacaoConta gets the agency digit only when the bank code equals
            // CnabBancoCodigo.Codigo_748_SICREDI; for any other bank it is empty.
            var contaBancaria = new Boleto2Net.ContaBancaria()
            {
                Agencia = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Agencia,
                DigitoAgencia = financeiroConta.ContaCorrenteCarteira.ContaBancaria.AgenciaDigito,
                Conta = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Conta,
                DigitoConta = financeiroConta.ContaCorrenteCarteira.ContaBancaria.ContaDigito,
                OperacaoConta = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Banco.Codigo.Equals(CnabRemessa.CnabBancoCodigo.Codigo_748_SICREDI.toInt()) ? financeiroConta.ContaCorrenteCarteira.ContaBancaria.AgenciaDigito : string.Empty,
                CarteiraPadrao = financeiroConta.ContaCorrenteCarteira.Carteira,
                VariacaoCarteiraPadrao = financeiroConta.ContaCorrenteCarteira.CarteiraVariacao,
                TipoCarteiraPadrao = TipoCarteira.CarteiraCobrancaSimples,
                CodigoBancoCorrespondente = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Banco.Codigo,
                TipoImpressaoBoleto = TipoImpressaoBoleto.Empresa,
                TipoFormaCadastramento = TipoFormaCadastramento.ComRegistro,
                TipoDocumento = TipoDocumento.Tradicional
            };

            // The cedente address is the bank account's branch address; the complement passes
            // through formatMaxLenght(15), and hyphens are removed from the CEP.
            var endereco = new Endereco()
            {
                LogradouroEndereco = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Filial.Endereco,
                LogradouroNumero = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Filial.Num,
                LogradouroComplemento = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Filial.Comp.formatMaxLenght(15),
                Bairro = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Filial.Bairro,
                Cidade = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Filial.Cidade,
                CEP = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Filial.CEP.Replace("-", string.Empty),
                UF = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Filial.UF
            };

            // The cedente name, CNPJ, transmission code and agreement code with its digit come
            // from the branch and the wallet, and the CNPJ is set to show on the slip.
            var cedente = new Cedente()
            {
                Nome = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Filial.Nome,
                CPFCNPJ = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Filial.CNPJ,
                MostrarCNPJnoBoleto = true,
                CodigoTransmissao = financeiroConta.ContaCorrenteCarteira.CodTransmissao,
                Endereco = endereco,
                ContaBancaria = contaBancaria,
                Codigo = financeiroConta.ContaCorrenteCarteira.Convenio,
                CodigoDV = financeiroConta.ContaCorrenteCarteira.ConvenioDigito,
                Observacoes = string.Empty
            };
            cedente.TipoCPFCNPJ("A");

            // The client's main address is the default, and the movement's billing address
            // replaces it only when the client is the movement's Cli_For and that address has an
            // Ide.
            var enderecoPrincipal = financeiroConta.Cliente.EnderecoPrincipal;

            // enderecoCobranca sobrepoe o endereço principal se for o mesmo cliente
            if (financeiroConta.Cliente.Ide.Equals(movimento.Cli_For.Ide) && movimento.EnderecoCobranca.Ide.isNotEmpty())
                enderecoPrincipal = movimento.EnderecoCobranca;

            // Only digits are kept in the client's CEP, while the branch CEP above only drops
            // hyphens.
            var enderecoCobranca = new Endereco()
            {
                LogradouroEndereco = enderecoPrincipal.Logradouro,
                LogradouroNumero = enderecoPrincipal.Numero,
                LogradouroComplemento = enderecoPrincipal.Complemento,
                Bairro = enderecoPrincipal.Bairro,
                Cidade = enderecoPrincipal.Cidade,
                CEP = enderecoPrincipal.Cep.removeCaracteresExcetoOnlyNumero(),
                UF = enderecoPrincipal.Uf
            };

            // The sacado is the account's client: its CNPJ field, its name and the address chosen
            // above.
            var sacado = new Sacado()
            {
                CPFCNPJ = financeiroConta.Cliente.CNPJ,
                Nome = financeiroConta.Cliente.Nome,
                Endereco = enderecoCobranca
            };
            sacado.TipoCPFCNPJ("A");

            // Boleto2Net picks the bank implementation from the bank code. FormataCedente runs
            // after Cedente is assigned, because it works on that cedente.
            var banco = Boleto2Net.Banco.Instancia(financeiroConta.ContaCorrenteCarteira.ContaBancaria.Banco.Codigo);
            banco.Cedente = cedente;
            banco.FormataCedente();

            // The movement is read again by id here, apart from the movement parameter, and only
            // to build the Fatura text.
            var mov = MovimentoBLL.getOnlyMovimentoMesmoApagado(financeiroConta.Movimento__Ide);

            // Fatura is chosen in this order: NFe number, NFCe number, internal reference (each
            // followed by a space and Parcela_Descricao), and last the slip number alone. For
            // example note 1234 and installment "1/3" give "1234 1/3".
            if (!mov.NFe_Identificador.Equals(Guid.Empty))
            {
                var nfe = Movimento_NFeBLL.get(mov.NFe_Identificador);
                financeiroConta.Fatura = nfe.Numero_Nota + " " + financeiroConta.Parcela_Descricao;
            }
            else if (!mov.NFCe_Identificador.Equals(Guid.Empty))
            {
                var nfe = Movimento_NFeBLL.get(mov.NFCe_Identificador);
                financeiroConta.Fatura = nfe.Numero_Nota + " " + financeiroConta.Parcela_Descricao;
            }
            else if (!string.IsNullOrEmpty(mov.Ref_Interna))
                financeiroConta.Fatura = mov.Ref_Interna + " " + financeiroConta.Parcela_Descricao;
            else
                financeiroConta.Fatura = financeiroConta.Nosso_Numero;

            // The account is saved so the Fatura chosen above is stored before the slip is built.
            save(financeiroConta, false, false);

            // The document number printed is Fatura. The processing date is the account's
            // in-memory Data_Alteracao, and the three wallet messages are joined with HTML line
            // breaks.
            var boleto = new Boleto(banco)
            {
                Banco = banco,
                Carteira = financeiroConta.ContaCorrenteCarteira.Carteira,
                VariacaoCarteira = financeiroConta.ContaCorrenteCarteira.CarteiraVariacao,
                TipoCarteira = TipoCarteira.CarteiraCobrancaSimples,
                ValorTitulo = financeiroConta.Valor,
                NumeroDocumento = financeiroConta.Fatura,
                NossoNumero = financeiroConta.Nosso_Numero,
                DataProcessamento = financeiroConta.Data_Alteracao,
                DataEmissao = financeiroConta.Emissao,
                DataVencimento = financeiroConta.Vencimento,
                Sacado = sacado,
                EspecieDocumento = TipoEspecieDocumento.DM,
                MensagemInstrucoesCaixa = financeiroConta.ContaCorrenteCarteira.MensagemBoleto1 + "<br />" + financeiroConta.ContaCorrenteCarteira.MensagemBoleto2 + "<br />" + financeiroConta.ContaCorrenteCarteira.MensagemBoleto3
            };
            // The slip is checked by Boleto2Net before it is wrapped for rendering, so bad bank or
            // slip data shows up here rather than in MontaHtml or MontaBytesPDF.
            boleto.ValidarDados();

            // The wrapper shows the wallet code and the cedente address and keeps the sacado
            // address visible.
            var boletoBancario = new BoletoBancario()
            {
                Banco = banco,
                Boleto = boleto,
                MostrarCodigoCarteira = true,
                MostrarEnderecoCedente = true,
                OcultarEnderecoSacado = false,
            };

            return boletoBancario;
        }

        /// <summary>
        /// Contract variant of fillBoleto. It always uses the client's main address, never saves
        /// the account, and stamps both processing and issue dates with the current time.
        /// </summary>
        private static BoletoBancario fillBoletoFromContrato(Financeiro_Conta financeiroConta)
        {
            // As in fillBoleto, the wallet's bank account is loaded before any of its fields are
            // read.
            ContaBancariaCarteiraBLL.carregarContaCorrente(financeiroConta.ContaCorrenteCarteira);

            var contaBancaria = new Boleto2Net.ContaBancaria()
            {
                Agencia = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Agencia,
                DigitoAgencia = financeiroConta.ContaCorrenteCarteira.ContaBancaria.AgenciaDigito,
                Conta = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Conta,
                DigitoConta = financeiroConta.ContaCorrenteCarteira.ContaBancaria.ContaDigito,
                OperacaoConta = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Banco.Codigo.Equals(CnabRemessa.CnabBancoCodigo.Codigo_748_SICREDI.toInt()) ? financeiroConta.ContaCorrenteCarteira.ContaBancaria.AgenciaDigito : string.Empty,
                CarteiraPadrao = financeiroConta.ContaCorrenteCarteira.Carteira,
                VariacaoCarteiraPadrao = financeiroConta.ContaCorrenteCarteira.CarteiraVariacao,
                TipoCarteiraPadrao = TipoCarteira.CarteiraCobrancaSimples,
                CodigoBancoCorrespondente = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Banco.Codigo,
                TipoImpressaoBoleto = TipoImpressaoBoleto.Empresa,
                TipoFormaCadastramento = TipoFormaCadastramento.ComRegistro,
                TipoDocumento = TipoDocumento.Tradicional
            };

            var endereco = new Endereco()
            {
                LogradouroEndereco = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Filial.Endereco,
                LogradouroNumero = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Filial.Num,
                LogradouroComplemento = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Filial.Comp.formatMaxLenght(15),
                Bairro = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Filial.Bairro,
                Cidade = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Filial.Cidade,
                CEP = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Filial.CEP.Replace("-", string.Empty),
                UF = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Filial.UF
            };

            var cedente = new Cedente()
            {
                Nome = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Filial.Nome,
                CPFCNPJ = financeiroConta.ContaCorrenteCarteira.ContaBancaria.Filial.CNPJ,
                MostrarCNPJnoBoleto = true,
                CodigoTransmissao = financeiroConta.ContaCorrenteCarteira.CodTransmissao,
                Endereco = endereco,
                ContaBancaria = contaBancaria,
                Codigo = financeiroConta.ContaCorrenteCarteira.Convenio,
                CodigoDV = financeiroConta.ContaCorrenteCarteira.ConvenioDigito,
                Observacoes = string.Empty
            };
            cedente.TipoCPFCNPJ("A");

            // No movement is passed in here, so no billing address can override the client's main
            // address.
            var enderecoPrincipal = financeiroConta.Cliente.EnderecoPrincipal;

            var enderecoCobranca = new Endereco()
            {
                LogradouroEndereco = enderecoPrincipal.Logradouro,
                LogradouroNumero = enderecoPrincipal.Numero,
                LogradouroComplemento = enderecoPrincipal.Complemento,
                Bairro = enderecoPrincipal.Bairro,
                Cidade = enderecoPrincipal.Cidade,
                CEP = enderecoPrincipal.Cep.removeCaracteresExcetoOnlyNumero(),
                UF = enderecoPrincipal.Uf
            };

            var sacado = new Sacado()
            {
                CPFCNPJ = financeiroConta.Cliente.CNPJ,
                Nome = financeiroConta.Cliente.Nome,
                Endereco = enderecoCobranca
            };
            sacado.TipoCPFCNPJ("A");

            var banco = Boleto2Net.Banco.Instancia(financeiroConta.ContaCorrenteCarteira.ContaBancaria.Banco.Codigo);
            banco.Cedente = cedente;
            banco.FormataCedente();

            // Fatura follows the same order as in fillBoleto: NFe, NFCe, internal reference, then
            // the slip number. Here it is set only on the object, not stored.
            var mov = MovimentoBLL.getOnlyMovimentoMesmoApagado(financeiroConta.Movimento__Ide);

            if (!mov.NFe_Identificador.isEmpty())
            {
                var nfe = Movimento_NFeBLL.get(mov.NFe_Identificador);
                financeiroConta.Fatura = $"{nfe.Numero_Nota} {financeiroConta.Parcela_Descricao}";
            }
            else if (!mov.NFCe_Identificador.isEmpty())
            {
                var nfe = Movimento_NFeBLL.get(mov.NFCe_Identificador);
                financeiroConta.Fatura = $"{nfe.Numero_Nota} {financeiroConta.Parcela_Descricao}";
            }
            else if (!string.IsNullOrEmpty(mov.Ref_Interna))
                financeiroConta.Fatura = mov.Ref_Interna + " " + financeiroConta.Parcela_Descricao;
            else
                financeiroConta.Fatura = financeiroConta.Nosso_Numero;


            // DataProcessamento and DataEmissao are both DateTime.Now, so the printed dates come
            // from the moment of printing, not from the account's stored dates.
            var boleto = new Boleto(banco)
            {
                Banco = banco,
                Carteira = financeiroConta.ContaCorrenteCarteira.Carteira,
                VariacaoCarteira = financeiroConta.ContaCorrenteCarteira.CarteiraVariacao,
                TipoCarteira = TipoCarteira.CarteiraCobrancaSimples,
                ValorTitulo = financeiroConta.Valor,
                NumeroDocumento = financeiroConta.Fatura,
                NossoNumero = financeiroConta.Nosso_Numero,
                DataProcessamento = DateTime.Now,
                DataEmissao = DateTime.Now,
                DataVencimento = financeiroConta.Vencimento,
                Sacado = sacado,
                EspecieDocumento = TipoEspecieDocumento.DM,
                MensagemInstrucoesCaixa = financeiroConta.ContaCorrenteCarteira.MensagemBoleto1 + "<br />" + financeiroConta.ContaCorrenteCarteira.MensagemBoleto2 + "<br />" + financeiroConta.ContaCorrenteCarteira.MensagemBoleto3
            };
            // Boleto2Net checks the slip before it is wrapped for rendering, as in fillBoleto.
            boleto.ValidarDados();

            var boletoBancario = new BoletoBancario()
            {
                Banco = banco,
                Boleto = boleto,
                MostrarCodigoCarteira = true,
                MostrarEnderecoCedente = true,
                OcultarEnderecoSacado = false,
            };

            return boletoBancario;
        }
        #endregion
        #endregion
    }
}
