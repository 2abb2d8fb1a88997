using BLL.Cnab.Cnab240.BB;
using BLL.Cnab.Cnab240.Sicoob;
using BLL.Cnab.Cnab240.Sicredi;
using DALCore.Databases;
using Entity;
using Entity.Cnab;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Util.Extensions;

namespace BLL.Cnab.Cnab240
{
    public class Cnab240RetornoBLL
    {
        /// <summary>
        /// These fields are per thread and are reset at the start of each call, so the beneficiary
        /// data comes only from the header of the file being read.
        /// </summary>
        [ThreadStatic]
        private static CnabRetorno cnabRetornoHeader = new CnabRetorno();
        [ThreadStatic]
        private static CnabRetorno boleto = new CnabRetorno();
        /// <summary>
        /// Reads a 240-column return file and returns only the slips whose occurrence is a
        /// settlement. Lines of any other length are skipped. Column 8 holds the record type, and
        /// column 14 holds the segment letter.
        /// </summary>
        public static List<CnabRetorno> processarRetornoCnab240(StreamReader file)
        {
            string linha;
            List<CnabRetorno> processamento = new List<CnabRetorno>();
            List<string> trechosProcessar = new List<string> { "T", "U" };
            cnabRetornoHeader = new CnabRetorno();
            boleto = new CnabRetorno();
            while ((linha = file.ReadLine()) != null)
            {
                if (linha.Length.Equals(240))
                {
                    if (linha.Substring(7, 1).Equals("0"))
                        processarRetornoHeader(linha);
                    else if (linha.Substring(7, 1).Equals("3") && trechosProcessar.Contains(linha.Substring(13, 1)))
                    {
                        CnabRetorno cnabRetorno = processarRetorno(file, linha);
                        // The beneficiary fields come from the most recent file header, not from
                        // the detail lines.
                        cnabRetorno.CnpjCpfBeneficiario = boleto.CnpjCpfBeneficiario;
                        cnabRetorno.CodAgenciaBeneficiario = boleto.CodAgenciaBeneficiario;
                        cnabRetorno.DigitoAgenciaBeneficiario = boleto.DigitoAgenciaBeneficiario;
                        cnabRetorno.ContaCorrenteBeneficiario = boleto.ContaCorrenteBeneficiario;
                        cnabRetorno.DigitoContaCorrenteBeneficiario = boleto.DigitoContaCorrenteBeneficiario;
                        cnabRetorno.CodCedenteBeneficiario = boleto.CodCedenteBeneficiario;

                        if (cnabRetorno.CodOcorrencia.Equals(CnabRetorno.TipoOcorrenciaRetorno.Liquidacao.ToString()))
                            processamento.Add(cnabRetorno);
                    }
                }
            }
            return processamento;
        }

        /// <summary>
        /// Settles the open boleto of each settlement read (found by its slip number among the
        /// wallets of the bank account of the file header's agency and account) by a credit of the
        /// amount received to that account on the settlement date, as a bank entry settles the
        /// accounts associated with it. Returns the accounts settled; a slip without an open
        /// account is left out.
        /// </summary>
        public static List<Financeiro_Conta> baixarRetornoTransaction(List<CnabRetorno> retornos)
        {
            var baixadas = new List<Financeiro_Conta>();
            try
            {
                DbHelper.instance.BeginTransaction();
                foreach (var retorno in retornos)
                {
                    var contaBancaria = ContaBancariaBLL.get(retorno.CodAgenciaBeneficiario.ToString(), retorno.ContaCorrenteBeneficiario.ToString());
                    var conta = Financeiro_ContaBLL.getBoletoAberto(ContaBancariaCarteiraBLL.list(contaBancaria.Ide).Select(i => i.Ide).ToList(), retorno.NossoNumero.ToString());
                    if (conta == null) continue;
                    var mov = new ContaBancariaMov
                    {
                        Ide = Guid.NewGuid(), ContaBancaria = contaBancaria, Data = retorno.DataQuitacaoTitulo.isDefaultDate() ? DateTime.Today : retorno.DataQuitacaoTitulo,
                        Valor = retorno.ValTotalRecebido.isZero() ? conta.Valor_Final : retorno.ValTotalRecebido, Descricao = "Liquidação do boleto " + conta.Nosso_Numero
                    };
                    ContaBancariaMovBLL.save(mov);
                    ContaBancariaMovBLL.associarContas(mov, conta.singleItemAsList());
                    baixadas.Add(conta);
                }
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
            return baixadas;
        }
        /// <summary>
        /// Selects the bank parser from the first three characters of the line, which hold the bank
        /// code. An unknown bank yields an empty CnabRetorno and does not consume the next line.
        /// </summary>
        private static CnabRetorno processarRetorno(StreamReader file, string linha)
        {
            CnabRetorno processamento = new CnabRetorno();
            if (linha.formatMaxLenght(3).toInt().Equals(((int)CnabRemessa.CnabBancoCodigo.BancoBrasil)))
                processamento = Cnab240RetornoBancoBrasil.processarRetornoBancoBrasil(linha, file.ReadLine());
            else if (linha.formatMaxLenght(3).toInt().Equals(((int)CnabRemessa.CnabBancoCodigo.Sicoob)))
                processamento = Cnab240RetornoSicoobBLL.processarRetornoSicoob(linha, file.ReadLine());
            else if (linha.formatMaxLenght(3).toInt().Equals(((int)CnabRemessa.CnabBancoCodigo.Sicredi)))
                processamento = Cnab240RetornoSicrediBLL.processarRetornoSicredi(linha, file.ReadLine());

            return processamento;
        }
        private static void processarRetornoHeader(string header)
        {
            // The whole header line is stored here. The parsed document number is stored
            // separately, on boleto.
            cnabRetornoHeader.CnpjCpfBeneficiario = header;
            // Fixed header positions, zero-based: document number at 18–31, code at 32–40, agency
            // at 52–56 with its check digit at 57, and account at 58–69 with its check digit at
            // 70.
            boleto.CnpjCpfBeneficiario = header.Substring(18, 14);
            boleto.CodCedenteBeneficiario = header.Substring(32, 9).toInt();
            boleto.CodAgenciaBeneficiario = header.Substring(52, 5).toInt();
            boleto.DigitoAgenciaBeneficiario = header.Substring(57, 1);
            boleto.ContaCorrenteBeneficiario = header.Substring(58, 12).toInt();
            boleto.DigitoContaCorrenteBeneficiario = header.Substring(70, 1);
        }
    }
}
