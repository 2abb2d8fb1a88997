/*
 * Gathers the parameters of a function call for a Sitef POS: company and server, sale data as
 * strings, enabled transactions and printing options. Three members are getter-only constants and
 * cannot be set. The constructor sets every settable string to empty and creates an empty
 * transaction list, so no member starts null.
 */
using EntityDroid.Util;
using System.Collections.Generic;

namespace EntityDroid.Pos.SitefPos
{
    public class FuncaoSitefPosDroid
    {
        public string EmpresaSitef { get; set; }

        public string IpServidor { get; set; }

        public string CnpjAutomacao { get => "00000000000000"; }

        public string ServicoTls { get => "0"; }

        public string CodigoVendedor { get; set; }

        public string Data { get; set; }

        public string Hora { get; set; }

        public string Valor { get; set; }

        public string NumeroParcelas { get; set; }

        public string Cnpj { get; set; }

        public List<string> TransacoesHabilitadas { get; set; }

        public string Modalidade { get; set; }

        public string Restricoes { get; set; }

        public string IsDuplaValidacao { get => "0"; }

        //Imprimir quando o PDV tem desenvolvimento próprio de impressão
        public string TipoCampos { get; set; }

        public string CupomFiscal { get; set; }

        public FuncaoSitefPosDroid()
        {
            EmpresaSitef
                = IpServidor
                = CodigoVendedor
                = Data
                = Hora
                = Valor
                = NumeroParcelas
                = Cnpj
                = Modalidade
                = Restricoes
                = TipoCampos
                = CupomFiscal
                = string.Empty;

            TransacoesHabilitadas = new List<string>();
        }

        /// <summary>
        /// Joins the entries with semicolons, so a list holding "A" and "B" gives "A;B". An empty
        /// list gives an empty string.
        /// </summary>
        public string getTransacoesHabilitadas() =>
            string.Join(";", TransacoesHabilitadas);
    }
}
