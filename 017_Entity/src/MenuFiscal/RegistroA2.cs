using Entity.Enumerators.MenuFiscalEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;
using static Util.Tool;

namespace Entity.MenuFiscal
{
    /// <summary>
    /// Registro a2
    /// </summary>
    public class RegistroA2
    {
        /// <summary>
        /// tipo 屬性
        /// </summary>
        public string Tipo => "A2";

        /// <summary>
        /// data dataset
        /// </summary>
        public DateTime Data { get; set; }

        /// <summary>
        /// meio Pagamento dataset
        /// </summary>
        public string MeioPagamento { get; set; }

        /// <summary>
        /// codigo Tipo Documento dataset
        /// </summary>
        public int CodigoTipoDocumento { get; set; }

        /// <summary>
        /// valor dataset
        /// </summary>
        public decimal Valor { get; set; }

        /// <summary>
        /// cnpj dataset
        /// </summary>
        public string Cnpj { get; set; }

        /// <summary>
        /// numero Documento dataset
        /// </summary>
        public string NumeroDocumento { get; set; }

        /// <summary>
        /// The reg a2
        /// </summary>
        public RegistroA2()
        {
            // Every field starts with a value rather than null, so a record built here and written
            // out before toA2 fills it still yields complete fields.
            Data = getDefaultDateTime();
            Cnpj = NumeroDocumento = MeioPagamento = string.Empty;
            CodigoTipoDocumento = 0;
            Valor = 0.0M;
        }

        /// <summary>
        /// To A2
        /// </summary>
        /// <param name="movimentoFinanceiro"></param>
        /// <param name="data"></param>
        /// <param name="meioPagamento"></param>
        /// <param name="tipoDocumento"></param>
        /// <returns></returns>
        public static RegistroA2 toA2(List<Movimento_Financeiro> movimentoFinanceiro,
            DateTime data, string meioPagamento, int tipoDocumento, Movimento movimentoCnpj = null)
        {
            // Data, payment means and document type come straight from the caller. Valor and, for
            // non-taxable operations, the CNPJ and number are filled after this.
            var r = new RegistroA2
            {
                Data = data,
                MeioPagamento = meioPagamento,
                CodigoTipoDocumento = tipoDocumento
            };
            // Valor is the sum of every financial entry passed in. For example, entries of 10.50
            // and 4.50 give 15.00, and an empty list gives 0.
            r.Valor += movimentoFinanceiro.Sum(mov => mov.Valor);
            // Only the non-taxable operation type carries the counterpart CNPJ and document
            // number. For that type movimentoCnpj must be given, because the next line reads it
            // without a null check.
            if (tipoDocumento.Equals(CodigoTipoDocumentoEnumerator.OperacaoNaoTributavel.toInt()))
            {
                r.Cnpj = movimentoCnpj.Cli_For.getFormatCNPJ;
                r.NumeroDocumento = movimentoCnpj.Sequencia.toString();
            }

            return r;
        }
    }
}
