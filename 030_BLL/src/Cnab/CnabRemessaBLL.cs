/*
 * Turns a wallet's slips into a bank remittance file. gerarCNAB checks the list, loads the
 * account, the branch and each client when their names are empty, and links every slip to the
 * wallet. It then hands CNAB 240 wallets to Cnab240RemessaBLL. For any other layout, gerarCNAB400
 * builds a Cnab400Layout in memory and passes it to the writer of the account's bank. Record
 * sequence numbers come from a single counter: the header is 1, each movement (and Itaú's fine
 * record) takes the next number, and the trailer takes the last.
 */
using BLL.Cnab.Cnab240;
using BLL.Cnab.Cnab400.BancoBrasil;
using BLL.Cnab.Cnab400.Bradesco;
using BLL.Cnab.Cnab400.CaixaEconomica;
using BLL.Cnab.Cnab400.Itau;
using Entity;
using Entity.Cnab;
using Entity.Cnab.Cnab400;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Cnab
{
    /// <summary>
    /// Remittance of a wallet's slips to the bank: the file is written in the wallet's layout
    /// (CNAB 240 or 400) by the writer of its bank, with the wallet's next remittance number.
    /// </summary>
    public class CnabRemessaBLL
    {
        /// <summary>
        /// Writes the remittance of boletos (all of the wallet carteira) into the folder caminho and
        /// returns the file name without extension; empty when the bank has no writer.
        /// </summary>
        public static string gerarCNAB(ContaBancariaCarteira carteira, List<Financeiro_Conta> boletos, string caminho)
        {
            // An empty list is rejected before any loading is done.
            if (!boletos.Any()) throw new ExceptionFP("Nenhum boleto encontrado");

            ContaBancariaCarteiraBLL.carregarContaCorrente(carteira);
            // An empty branch name is taken to mean the branch is not loaded, so it is fetched by
            // code.
            if (carteira.ContaBancaria.Filial.Nome.isEmpty())
                carteira.ContaBancaria.Filial = FilialBLL.get(carteira.ContaBancaria.Filial__Codigo);

            foreach (Financeiro_Conta boleto in boletos)
            {
                // The 240 path receives only the list, so each slip must carry the wallet itself.
                boleto.ContaCorrenteCarteira = carteira;
                if (boleto.Cliente.Nome.isEmpty())
                    boleto.Cliente = Cli_ForBLL.get(boleto.Cli_For__Ide);
            }

            if (carteira.LayoutCnab.Equals(CnabRemessa.LayoutCnab.Cnab240.toInt()))
                return Cnab240RemessaBLL.gerarCNAB240(boletos, caminho);

            return gerarCNAB400(carteira, boletos, caminho);
        }

        /// <summary>
        /// Takes the wallet's next remittance number and stores it as the last one.
        /// </summary>
        public static int generateRemessa(ContaBancariaCarteira carteira)
        {
            // The value stored and returned is whatever lastRemessa yields for the wallet;
            // upLastRemessa then runs with that value.
            carteira.UltimaRemessa = ContaBancariaCarteiraBLL.lastRemessa(carteira.Ide);
            ContaBancariaCarteiraBLL.upLastRemessa(carteira);
            return carteira.UltimaRemessa;
        }

        /// <summary>
        /// Branch percentages (Juros, Desconto, Multa) are applied to each slip's Valor_Final.
        /// </summary>
        private static string gerarCNAB400(ContaBancariaCarteira carteira, List<Financeiro_Conta> boletos, string caminho)
        {
            ContaBancaria conta = carteira.ContaBancaria;
            Filial filial = conta.Filial;
            int banco = conta.Banco.Codigo;
            string cnpjFilial = filial.CNPJ.removeCaracteresEspeciais();
            // Counter shared by the header, movements, fine records and trailer.
            int sequencia = 1;

            Cnab400Layout cnab = new Cnab400Layout();
            cnab.Header = new Cnab400Header()
            {
                CodAgenciaCedente = conta.Agencia.toInt(),
                DigitoAgenciaCedente = conta.AgenciaDigito,
                ContaCorrenteCedente = conta.Conta.toInt(),
                DigitoContaCorrenteCedente = conta.ContaDigito,
                CodCedente = carteira.Cedente,
                CodCedenteLider = carteira.Convenio,
                CodTransmissao = carteira.CodTransmissao,
                NomeCedente = filial.Nome,
                CodBanco = banco,
                NomeBanco = nomeBanco(banco),
                DataGravacao = DateTime.Now,
                IdentificacaoSistema = "MX",
                NumRemessa = generateRemessa(carteira),
                NumSeqRegistro = sequencia
            };

            foreach (Financeiro_Conta boleto in boletos)
            {
                Cli_For cliente = boleto.Cliente;
                string cep = cliente.CEP.filterNumbers().PadLeft(8, '0');
                // The fine starts Carencia days after the due date, and only when the branch has a
                // fine; otherwise the default date is used.
                DateTime inicioMulta = filial.Multa.isGreaterThanZero() ? boleto.Vencimento.AddDays(filial.Carencia) : Tool.getDefaultDateTime();
                // TipoInscCedente is 1 when the cleaned CNPJ has 11 characters and 2 otherwise.
                // The CEP is cut into five and three digits, so "01310-100" becomes "01310" and
                // "100". Examples: Valor_Final 300 with Juros 3 gives a daily amount of 0.30; 200
                // with a 5 % discount gives 10.00; 150 with a 2 % fine gives 3.00.
                Cnab400Movimento movimento = new Cnab400Movimento()
                {
                    TipoInscCedente = cnpjFilial.Length.Equals(11) ? 1 : 2,
                    CnpjCpfCedente = cnpjFilial,
                    CodAgenciaBeneficiario = conta.Agencia.toInt(),
                    DigitoAgenciaBeneficiario = conta.AgenciaDigito,
                    ContaCorrenteBeneficiario = conta.Conta.toInt(),
                    DigitoContaCorrenteBeneficiario = conta.ContaDigito,
                    CodCedente = carteira.Cedente,
                    NumControleParticipante = boleto.Nosso_Numero,
                    NossoNumero = boleto.Nosso_Numero.toLong(),
                    DigitoCarteira = carteira.CarteiraVariacao,
                    CodCarteira = carteira.Carteira,
                    CodCarteiraRemessa = carteira.CarteiraRemessa,
                    SeuNumero = boleto.Fatura.isNotEmpty() ? boleto.Fatura : boleto.Nosso_Numero,
                    DataVencimentoTitulo = boleto.Vencimento,
                    ValTituloMoedaCorrente = boleto.Valor_Final,
                    NumBanco = banco,
                    EspecieDocumento = 1,
                    DataEmissaoTitulo = boleto.Emissao,
                    // Interest is a monthly percentage of the branch: the daily amount is a
                    // thirtieth of it.
                    ValMoraDia = Math.Round(boleto.Valor_Final * filial.Juros / 100 / 30, 2),
                    DataLimiteDesconto = filial.Desconto.isGreaterThanZero() ? boleto.Vencimento : Tool.getDefaultDateTime(),
                    ValDesconto = Math.Round(boleto.Valor_Final * filial.Desconto / 100, 2),
                    TipoInscSacado = cliente.FisicaJuridica.Equals(Cli_For.FISICA_JURIDICA.FISICA.toStringDescription()) ? 1 : 2,
                    CpfSacado = cliente.CNPJ.removeCaracteresEspeciais(),
                    NomeSacado = cliente.Nome.toNFeRemoveEspeciais(),
                    EndSacado = cliente.Endereco.toNFeRemoveEspeciais(),
                    BairroSacado = cliente.Bairro.toNFeRemoveEspeciais(),
                    CepSacado = cep.Substring(0, 5),
                    ComplCepSacado = cep.Substring(5, 3),
                    MunicipioSacado = cliente.Cidade.toNFeRemoveEspeciais(),
                    UfSacado = cliente.UF,
                    PercentMulta = filial.Multa,
                    ValorMulta = Math.Round(boleto.Valor_Final * filial.Multa / 100, 2),
                    DataCobrancaMulta = inicioMulta,
                    NumSeqRegistro = ++sequencia
                };

                // Itaú writes a fine record after each movement, with the next sequence number.
                if (banco.Equals(CnabRemessa.CnabBancoCodigo.Itau.toInt()))
                    movimento.Cnab400Multa = new Cnab400Multa() { DataMulta = inicioMulta, PercentMulta = filial.Multa, NumSeqRegistro = ++sequencia };

                cnab.Movimentos.Add(movimento);
            }

            // The trailer takes the number after the last record, so for N slips it is N + 2 (2N +
            // 2 for Itaú).
            cnab.Trailler = new Cnab400Trailler() { NumSeqRegistro = ++sequencia };

            // Only these four banks have a 400 writer; any other bank code returns an empty name
            // without writing a file.
            if (banco.Equals(CnabRemessa.CnabBancoCodigo.BancoBrasil.toInt()))
                return Cnab400RemessaBbBLL.processarArquivoBb(cnab, caminho);
            else if (banco.Equals(CnabRemessa.CnabBancoCodigo.Bradesco.toInt()))
                return Cnab400RemessaBradescoBLL.processarArquivoBradesco(cnab, caminho);
            else if (banco.Equals(CnabRemessa.CnabBancoCodigo.Itau.toInt()))
                return Cnab400RemessaItauBLL.processarArquivoItau(cnab, caminho);
            else if (banco.Equals(CnabRemessa.CnabBancoCodigo.Caixa.toInt()))
                return Cnab400RemessaCefBLL.processarArquivoCef(cnab, caminho);
            else return string.Empty;
        }

        /// <summary>
        /// Name written in the 400 header; codes outside these four cases, Sicoob included, give an
        /// empty string.
        /// </summary>
        private static string nomeBanco(int banco)
        {
            switch ((CnabRemessa.CnabBancoCodigo)banco)
            {
                case CnabRemessa.CnabBancoCodigo.BancoBrasil: return "BANCO DO BRASIL";
                case CnabRemessa.CnabBancoCodigo.Bradesco: return "BRADESCO";
                case CnabRemessa.CnabBancoCodigo.Itau: return "BANCO ITAU SA";
                case CnabRemessa.CnabBancoCodigo.Caixa: return "C ECON FEDERAL";
                default: return string.Empty;
            }
        }
    }
}
