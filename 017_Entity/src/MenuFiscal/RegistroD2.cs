using System;
using Util.Extensions;
using static Util.Tool;

namespace Entity.MenuFiscal
{
    /// <summary>
    /// Registro d2
    /// </summary>
    public class RegistroD2
    {
        /// <summary>
        /// tipo 屬性
        /// </summary>
        public string Tipo => "D2";

        /// <summary>
        /// cnpj dataset
        /// </summary>
        public string Cnpj { get; set; }

        /// <summary>
        /// numero Dav dataset
        /// </summary>
        public string NumeroDav { get; set; }

        /// <summary>
        /// data Dav dataset
        /// </summary>
        public DateTime DataDav { get; set; }

        /// <summary>
        /// titulo Dav dataset
        /// </summary>
        public string TituloDav { get; set; }

        /// <summary>
        /// valor Dav dataset
        /// </summary>
        public decimal ValorDav { get; set; }

        /// <summary>
        /// nome Cliente dataset
        /// </summary>
        public string NomeCliente { get; set; }

        /// <summary>
        /// cpf Cnpj Cliente dataset
        /// </summary>
        public string CpfCnpjCliente { get; set; }

        /// <summary>
        /// The reg d2
        /// </summary>
        public RegistroD2()
        {
            // Text fields start empty and the value at zero, so a D2 record never holds nulls
            // before toD2 fills it.
            NomeCliente = CpfCnpjCliente = TituloDav = NumeroDav = Cnpj = string.Empty;
            DataDav = getDefaultDateTime();
            ValorDav = 0.0M;
        }

        /// <summary>
        /// To D2
        /// </summary>
        /// <param name="cnpjFilial"></param>
        /// <param name="movimento"></param>
        /// <returns></returns>
        public static RegistroD2 toD2(string cnpjFilial, Movimento movimento)
            => new RegistroD2()
            {
                Cnpj = cnpjFilial,
                NumeroDav = movimento.Sequencia.toString(),
                DataDav = movimento.DavImpressoData,
                TituloDav = movimento.Operacao.getTipo__Nome,
                ValorDav = movimento.Total_Final,
                NomeCliente = movimento.Cli_For.Nome,
                CpfCnpjCliente = movimento.Cli_For.CNPJ.isNotEmpty() ? movimento.Cli_For.CNPJ.removeCaracteresEspeciais() : "00000000000000"
            };
    }
}
