/*
 * Builds a CNAB 240 remittance from a list of boletos and hands it to a bank-specific writer.
 * gerarCNAB240 takes the company, agreement and bank account data from the first boleto, then
 * fills the file header and the batch header. For each boleto it chains a P segment to a Q, an R
 * and an S segment, and it keeps a running record number, a count and a value total. From those it
 * derives the batch and file trailers. processarArquivoCnab240 then chooses the writer by the bank
 * code stored in the file header, and its string is the method's result.
 */
using BLL.Cnab.Cnab240.BB;
using BLL.Cnab.Cnab240.Sicoob;
using BLL.Cnab.Cnab240.Sicredi;
using Entity;
using Entity.Cnab;
using Entity.Cnab.Cnab240;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using Util;
using Util.Extensions;
using CnabEnumerators = Entity.Enumerators.CnabEnumerators;

namespace BLL.Cnab.Cnab240
{
    public class Cnab240RemessaBLL
    {
        /// <summary>
        /// Written into the file header's Arquivo.Layout field.
        /// </summary>
        private const int LayoutArquivo = 81;

        /// <summary>
        /// Header data, the bank code and the ContaCorrente and Empresa placed in every P segment
        /// come from boletos[0], so the list is taken as one account's boletos. Wallet, rates and
        /// messages are read from each boleto's own ContaCorrenteCarteira. An empty list throws
        /// ArgumentOutOfRangeException at the first boletos[0] access, before anything is built.
        /// </summary>
        public static string gerarCNAB240(List<Financeiro_Conta> boletos, string caminho)
        {
            string retorno;
            // Running record number shared by the P, Q, R and S segments, so it grows by four per
            // boleto. The trailer counts add fixed amounts to its final value.
            int IdSequencial = 0;
            // qtd and valor accumulate over the loop and become the simple-collection totals of
            // the batch trailer.
            int qtd = 0;
            decimal valor = 0;

            // Runs before any of the first boleto's wallet, bank account or branch fields are read
            // below.
            ContaBancariaCarteiraBLL.carregarContaCorrente(boletos[0].ContaCorrenteCarteira);

            // Whole days of grace from the branch, added to the due date for the interest and fine
            // start dates. With Carencia 2, a boleto due on the 10th starts interest on the 12th.
            TimeSpan tsCarencia = new((int)boletos[0].ContaCorrenteCarteira.ContaBancaria.Filial.Carencia, 0, 0, 0);

            Cnab240LayoutRemessa cnab = new();

            // The bank code of this account fills every record's Controle.Banco, and later selects
            // the writer in processarArquivoCnab240.
            ContaBancaria conta = ContaBancariaBLL.@get(boletos[0].ContaCorrenteCarteira.ContaBancaria__Ide);

            // File header control: batch 0, record type 0.
            Controle controle = new()
            {
                Banco = conta.Banco.Codigo,
                Lote = 0,
                Registro = 0
            };

            // After removing punctuation, an 11-character document is treated as an individual's,
            // anything else as a company's. "123.456.789-01" gives 11 characters (individual); a
            // 14-digit company number gives legal entity.
            Inscricao inscricao = new()
            {
                Tipo = boletos[0].ContaCorrenteCarteira.ContaBancaria.Filial.CNPJ.removeCaracteresEspeciais().Length.Equals(11) ? Inscricao.TipoInscricao.PessoaFisica.toInt() : Inscricao.TipoInscricao.PessoaJuridica.toInt(),
                Numero = boletos[0].ContaCorrenteCarteira.ContaBancaria.Filial.CNPJ.removeCaracteresEspeciais()
            };

            Agencia agencia = new()
            {
                Codigo = conta.Agencia.toInt(),
                Dv = conta.AgenciaDigito
            };

            Conta conta1 = new()
            {
                Numero = conta.Conta.toInt(),
                Dv = conta.ContaDigito
            };

            // This one instance is shared by the header's Empresa and by every P segment, so a
            // change to it shows in all of them.
            ContaCorrente ContaCorrente = new()
            {
                Agencia = agencia,
                Conta = conta1,
                Dv = string.Empty
            };

            // Shared by the file header, the batch header and every P segment.
            Empresa Empresa = new()
            {
                Inscricao = inscricao,
                Convenio = boletos[0].ContaCorrenteCarteira.Convenio,
                DigitoConvenio = boletos[0].ContaCorrenteCarteira.ConvenioDigito.toInt(),
                ContaCorrente = ContaCorrente,
                Nome = boletos[0].ContaCorrenteCarteira.ContaBancaria.Filial.Nome,
                Carteira = boletos[0].ContaCorrenteCarteira.Carteira.toInt(),
                VariacaoCarteira = boletos[0].ContaCorrenteCarteira.CarteiraVariacao.toInt()
            };

            // The sequence number from generateRemessa is reused as NumRemessaRetorno in the batch
            // header, so both records carry the same remittance number. DataGravacao there takes
            // its own DateTime.Now, so it can differ slightly from DataHoraGeracao.
            Arquivo arquivo = new()
            {
                Codigo = 1,
                DataHoraGeracao = DateTime.Now,
                Sequencia = CnabRemessaBLL.generateRemessa(boletos[0].ContaCorrenteCarteira),
                Layout = LayoutArquivo,
                Densidade = 1600
            };

            Cnab240Header Header = new()
            {
                Controle = controle,
                Cnab = string.Empty,
                Empresa = Empresa,
                NomeBanco = string.Empty,
                Cnab2 = string.Empty,
                Arquivo = arquivo,
                ReservadoBanco = string.Empty,
                ReservadoEmpresa = string.Empty,
                Cnab3 = string.Empty
            };

            cnab.Header = Header;

            // Batch header control: batch 1, record type 1. Every following detail and trailer
            // record stays in batch 1 until the file trailer.
            controle = new Controle()
            {
                Banco = conta.Banco.Codigo,
                Lote = 1,
                Registro = 1
            };

            ServicoHeader servico = new()
            {
                Operacao = "R",
                TipoServico = 1,
                Cnab = string.Empty,
                LayoutLote = 40
            };

            ControleCobranca ControleCobranca = new()
            {
                NumRemessaRetorno = arquivo.Sequencia,
                DataGravacao = DateTime.Now
            };

            Cnab240HeaderLote HeaderLote = new()
            {
                Controle = controle,
                Servico = servico,
                Cnab = string.Empty,
                Empresa = Empresa,
                Informacao1 = string.Empty,
                Informacao2 = string.Empty,
                ControleCobranca = ControleCobranca,
                DataCredito = Tool.getDefaultDateTime(),
                Cnab2 = string.Empty
            };

            cnab.HeaderLote = HeaderLote;

            // Each boleto produces four segments linked P→Q→R→S. Only P is added to the layout's
            // list; the writers reach the others through those properties.
            foreach (Financeiro_Conta boleto in boletos)
            {
                qtd++;
                valor += boleto.Valor_Final;

                // Loads this boleto's own wallet before its wallet and branch fields are read in
                // this iteration.
                ContaBancariaCarteiraBLL.carregarContaCorrente(boleto.ContaCorrenteCarteira);

                // One control instance, record type 3, shared by the four segments of this boleto.
                controle = new()
                {
                    Banco = conta.Banco.Codigo,
                    Lote = 1,
                    Registro = 3
                };

                // The compound assignment returns the incremented value, so the first boleto's P
                // gets 1, its Q 2, R 3 and S 4, and the second boleto's P gets 5.
                Servico servico3 = new()
                {
                    NumRegistro = IdSequencial += 1,
                    Segmento = "P",
                    Cnab = string.Empty,
                    CodMovimento = 1
                };

                // CarteiraRemessa overrides the wallet when it is not empty; otherwise the regular
                // Carteira is used.
                CaracteristicaCobranca CaracteristicaCobranca = new()
                {
                    Carteira = boleto.ContaCorrenteCarteira.CarteiraRemessa.isNotEmpty() ? boleto.ContaCorrenteCarteira.CarteiraRemessa.toInt() : boleto.ContaCorrenteCarteira.Carteira.toInt(),
                    Cadastramento = CnabEnumerators.SegmentoPEnumerators.TipoCadastramento.CadastroSimples.toInt(),
                    Documento = CnabEnumerators.SegmentoPEnumerators.TipoDocumento.Tradicional.toStringDescription(),
                    EmissaoBoleto = 2,
                    DistribBoleto = 2
                };

                // NumTitulo is the numeric form of Nosso_Numero, while the P segment also keeps
                // the raw string as NumDocumento. AnoAtual is the two-digit year of issue, so an
                // issue year ending in 07 gives "07".
                NossoNumero NossoNumero = new()
                {
                    NumTitulo = boleto.Nosso_Numero.toLong(),
                    NumTituloDv = 0,
                    Parcela = 1,
                    Modalidade = boleto.ContaCorrenteCarteira.CarteiraVariacao.toInt(),
                    TipoFormulario = 4,
                    Espaco = string.Empty,
                    AnoAtual = boleto.Emissao.ToString("yy"),
                };

                // Code 2 and a start date of due date plus grace only when the branch Juros is
                // above zero. Otherwise code 0 and the default date. The Juros value itself is
                // copied either way.
                JurosMulta Juros = new()
                {
                    CodJurosMora = boleto.ContaCorrenteCarteira.ContaBancaria.Filial.Juros.isGreaterThanZero() ? 2 : 0,
                    DataJurosMora = boleto.ContaCorrenteCarteira.ContaBancaria.Filial.Juros.isGreaterThanZero() ? boleto.Vencimento.Add(tsCarencia) : Tool.getDefaultDateTime(),
                    JurosMora = boleto.ContaCorrenteCarteira.ContaBancaria.Filial.Juros
                };

                // Same rule as interest, but the discount date is the due date itself, with no
                // grace added.
                Desconto Desconto = new()
                {
                    CodDesconto = boleto.ContaCorrenteCarteira.ContaBancaria.Filial.Desconto.isGreaterThanZero() ? 2 : 0,
                    DataDesconto = boleto.ContaCorrenteCarteira.ContaBancaria.Filial.Desconto.isGreaterThanZero() ? boleto.Vencimento : Tool.getDefaultDateTime(),
                    ValorDesconto = boleto.ContaCorrenteCarteira.ContaBancaria.Filial.Desconto
                };

                Cnab240SegmentoP Segmento = new()
                {
                    Controle = controle,
                    Servico = servico3,
                    ContaCorrente = ContaCorrente,
                    NossoNumero = NossoNumero,
                    CaracteristicaCobranca = CaracteristicaCobranca,
                    NumDocumento = boleto.Nosso_Numero,
                    DataVencimento = boleto.Vencimento,
                    ValorTitulo = boleto.Valor_Final,
                    AgenciaCobradora = 0,
                    Dv = string.Empty,
                    EspecieTitulo = 2,
                    Aceite = "N",
                    DataEmissao = boleto.Emissao,
                    Juros = Juros,
                    Desconto = Desconto,
                    ValorIof = 0,
                    ValorAbatimento = 0,
                    UsoBeneficiario = boleto.Fatura,
                    CodProtesto = 3,
                    PrazoProtesto = 0,
                    CodBaixaDevolucao = 0,
                    PrazoBaixaDevolucao = string.Empty,
                    CodMoeda = 9,
                    NumContrato = 0,
                    Cnab = string.Empty,
                    Empresa = Empresa
                };

                // Q takes the number right after its P.
                Servico servicoQ = new()
                {
                    NumRegistro = IdSequencial += 1,
                    Segmento = "Q",
                    Cnab = string.Empty,
                    CodMovimento = 1
                };

                // Any FisicaJuridica value other than the individual description becomes a legal
                // entity. The CEP is reduced to digits, then Cep is taken from formatMaxLenght(5)
                // of them and SufixoCep from the right(3) digits.
                DadosPagador DadosPagador = new()
                {
                    TipoInscricao = boleto.Cliente.FisicaJuridica.Equals(Cli_For.FISICA_JURIDICA.FISICA.toStringDescription()) ? Inscricao.TipoInscricao.PessoaFisica.toInt() : Inscricao.TipoInscricao.PessoaJuridica.toInt(),
                    NumInscricao = boleto.Cliente.CNPJ.removeCaracteresEspeciais(),
                    Nome = boleto.Cliente.Nome.toNFeRemoveEspeciais(),
                    Endereco = boleto.Cliente.Endereco.toNFeRemoveEspeciais(),
                    Bairro = boleto.Cliente.Bairro.toNFeRemoveEspeciais(),
                    Cep = boleto.Cliente.CEP.filterNumbers().formatMaxLenght(5).toInt(),
                    SufixoCep = boleto.Cliente.CEP.filterNumbers().right(3).toInt(),
                    Cidade = boleto.Cliente.Cidade.toNFeRemoveEspeciais(),
                    Uf = boleto.Cliente.UF
                };

                // No guarantor: the type and number are zero and the name is empty.
                SacadorAvalista SacadorAvalista = new()
                {
                    TipoInscricao = 0,
                    NumInscricao = 0,
                    Nome = string.Empty
                };

                Cnab240SegmentoQ SegmentoQ = new()
                {
                    Controle = controle,
                    Servico = servicoQ,
                    DadosPagador = DadosPagador,
                    SacadorAvalista = SacadorAvalista,
                    CodigoCorrespondenteCompensacao = 0,
                    NossoNumeroBancoCorrespondente = string.Empty,
                    Cnab = string.Empty,
                };

                // Q is attached to its P rather than added to the layout list.
                Segmento.Cnab240SegmentoQ = SegmentoQ;

                Servico servicoR = new()
                {
                    NumRegistro = IdSequencial += 1,
                    Segmento = "R",
                    Cnab = string.Empty,
                    CodMovimento = 1
                };

                // The second and third discounts are always blank, with code 0, the default date
                // and value 0.
                Desconto Desconto2 = new()
                {
                    CodDesconto = 0,
                    DataDesconto = Tool.getDefaultDateTime(),
                    ValorDesconto = 0
                };

                Desconto Desconto3 = new()
                {
                    CodDesconto = 0,
                    DataDesconto = Tool.getDefaultDateTime(),
                    ValorDesconto = 0
                };

                // Fine, with the same rule as interest but driven by the branch Multa: code 2 and
                // due date plus grace when it is above zero.
                JurosMulta JurosMulta = new()
                {
                    CodJurosMora = boleto.ContaCorrenteCarteira.ContaBancaria.Filial.Multa.isGreaterThanZero() ? 2 : 0,
                    DataJurosMora = boleto.ContaCorrenteCarteira.ContaBancaria.Filial.Multa.isGreaterThanZero() ? boleto.Vencimento.Add(tsCarencia) : Tool.getDefaultDateTime(),
                    JurosMora = boleto.ContaCorrenteCarteira.ContaBancaria.Filial.Multa
                };

                Agencia Agencia = new()
                {
                    Codigo = 0,
                    Dv = string.Empty
                };

                Conta Conta = new()
                {
                    Numero = 0,
                    Dv = string.Empty
                };

                // Empty debit account (all zeros and empty digits) for the R segment.
                ContaCorrente ContaCorrente1 = new()
                {
                    Banco = 0,
                    Agencia = Agencia,
                    Conta = Conta,
                    Dv = string.Empty
                };

                // The payment limit is fixed at 90 days after the due date.
                Cnab240SegmentoR SegmentoR = new()
                {
                    Controle = controle,
                    Servico = servicoR,
                    Desconto2 = Desconto2,
                    Desconto3 = Desconto3,
                    Multa = JurosMulta,
                    InformacaoPagador = string.Empty,
                    Informacao3 = string.Empty,
                    Informacao4 = string.Empty,
                    Cnab = string.Empty,
                    DataLimitePagamento = boleto.Vencimento.AddDays(90),
                    CodOcorrenciaSacado = 0,
                    ContaDebito = ContaCorrente1,
                    IdentEmissaoAvisoDebito = 0,
                    Cnab2 = string.Empty
                };

                SegmentoQ.Cnab240SegmentoR = SegmentoR;

                Servico servicoS = new()
                {
                    NumRegistro = IdSequencial += 1,
                    Segmento = "S",
                    Cnab = string.Empty,
                    CodMovimento = 1
                };

                Cnab240SegmentoS SegmentoS = new()
                {
                    Controle = controle,
                    Servico = servicoS,
                    TipoImpressao = Cnab240SegmentoS.IdentificadorImpressao.ComposicaoTotal,
                    NumLinha = 1,
                    Informacao5 = boleto.ContaCorrenteCarteira.MensagemBoleto1,
                    Informacao6 = boleto.ContaCorrenteCarteira.MensagemBoleto2,
                    Informacao7 = boleto.ContaCorrenteCarteira.MensagemBoleto3,
                    Informacao8 = string.Empty,
                    Informacao9 = string.Empty,
                    Cnab = string.Empty
                };

                // S hangs off R, closing the chain; only P is added next.
                SegmentoR.Cnab240SegmentoS = SegmentoS;

                cnab.Cnab240SegmentoP.Add(Segmento);
            }

            // Batch trailer control: record type 5.
            controle = new()
            {
                Banco = conta.Banco.Codigo,
                Lote = 1,
                Registro = 5
            };

            // Only simple collection carries figures: the boleto count and the sum of Valor_Final.
            // The other three totals are zero.
            Totalizacao Simples = new()
            {
                QtdeTitulos = qtd,
                ValorTitulos = valor
            };

            Totalizacao Vinculada = new()
            {
                QtdeTitulos = 0,
                ValorTitulos = 0
            };

            Totalizacao Caucionada = new()
            {
                QtdeTitulos = 0,
                ValorTitulos = 0
            };

            Totalizacao Descontada = new()
            {
                QtdeTitulos = 0,
                ValorTitulos = 0
            };

            // Segment count plus the batch header and this trailer. Three boletos give 12
            // segments, so 14.
            Cnab240TraillerLote TraillerLote = new()
            {
                Controle = controle,
                Cnab = string.Empty,
                QtdeRegistros = IdSequencial + 2,
                TotalCobrancaSimples = Simples,
                TotalCobrancaVinculada = Vinculada,
                TotalCobrancaCaucionada = Caucionada,
                TotalCobrancaDescontada = Descontada,
                NumAviso = string.Empty,
                Cnab2 = string.Empty
            };

            cnab.TraillerLote = TraillerLote;

            // File trailer control: batch 9999, record type 9.
            controle = new Controle()
            {
                Banco = conta.Banco.Codigo,
                Lote = 9999,
                Registro = 9
            };

            // Segments plus the file header, batch header, batch trailer and file trailer. Three
            // boletos give 12 + 4 = 16. There is one batch because every segment went into batch
            // 1.
            Totais Totais = new()
            {
                QtdeLotes = 1,
                QtdeRegistros = IdSequencial + 4,
                QtdeContasConciliacao = 0
            };

            Cnab240Trailler Trailler = new()
            {
                Controle = controle,
                Cnab = string.Empty,
                Totais = Totais,
                Cnab2 = string.Empty
            };

            cnab.Trailler = Trailler;

            retorno = processarArquivoCnab240(cnab, caminho);

            return retorno;
        }

        /// <summary>
        /// Dispatches on the bank code in the file header to the Banco do Brasil, Sicredi or Sicoob
        /// writer and returns its string. Any other code returns an empty string without calling a
        /// writer.
        /// </summary>
        private static string processarArquivoCnab240(Cnab240LayoutRemessa cnab, string caminho)
        {
            if (cnab.Header.Controle.Banco.Equals(CnabRemessa.CnabBancoCodigo.BancoBrasil.toInt()))
                return Cnab240RemessaBancoBrasilBLL.processarArquivoBancoBrasil(cnab, caminho);
            else if (cnab.Header.Controle.Banco.Equals(CnabRemessa.CnabBancoCodigo.Sicredi.toInt()))
                return Cnab240RemessaSicrediBLL.processarArquivoSicredi(cnab, caminho);
            else if (cnab.Header.Controle.Banco.Equals(CnabRemessa.CnabBancoCodigo.Sicoob.toInt()))
                return Cnab240RemessaSicoobBLL.processarArquivoSicoob(cnab, caminho);
            else return string.Empty;
        }
    }
}
