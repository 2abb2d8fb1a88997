using Entity.Enumerators.MenuFiscalEnumerators;
using System;
using Util.Extensions;
using static Util.Tool;

namespace Entity.MenuFiscal
{
    /// <summary>
    /// Registro j1
    /// </summary>
    public class RegistroJ1
    {
        /// <summary>
        /// tipo 屬性
        /// </summary>
        public string Tipo => "J1";

        /// <summary>
        /// cnpj dataset
        /// </summary>
        public string Cnpj { get; set; }

        /// <summary>
        /// data Emissao dataset
        /// </summary>
        public DateTime DataEmissao { get; set; }

        /// <summary>
        /// valor dataset
        /// </summary>
        public decimal Valor { get; set; }

        /// <summary>
        /// desconto dataset
        /// </summary>
        public decimal Desconto { get; set; }

        /// <summary>
        /// tipo Desconto dataset
        /// </summary>
        public string TipoDesconto { get; set; }

        /// <summary>
        /// acrescimo dataset
        /// </summary>
        public decimal Acrescimo { get; set; }

        /// <summary>
        /// tipo Acrescimo dataset
        /// </summary>
        public string TipoAcrescimo { get; set; }

        /// <summary>
        /// tipo Emissao dataset
        /// </summary>
        public string TipoEmissao { get; set; }

        /// <summary>
        /// valor Total dataset
        /// </summary>
        public decimal ValorTotal { get; set; }

        /// <summary>
        /// chave Acesso dataset
        /// </summary>
        public string ChaveAcesso { get; set; }

        /// <summary>
        /// numero Nfc dataset
        /// </summary>
        public string NumeroNfc { get; set; }

        /// <summary>
        /// serie Nfc dataset
        /// </summary>
        public string SerieNfc { get; set; }

        /// <summary>
        /// cpf Cnpj Cliente dataset
        /// </summary>
        public string CpfCnpjCliente { get; set; }

        /// <summary>
        /// The reg j1
        /// </summary>
        public RegistroJ1()
        {
            // All text starts empty and all amounts start at zero, so J1 has no nulls before toJ1
            // runs.
            TipoAcrescimo = TipoDesconto = TipoEmissao = SerieNfc = NumeroNfc = ChaveAcesso = Cnpj = CpfCnpjCliente = string.Empty;
			// DataEmissao starts at the default date until toJ1 sets it from the NFC-e.
			DataEmissao = getDefaultDateTime();
			ValorTotal = Valor = Desconto = Acrescimo = 0.0M;
		}

        /// <summary>
        /// To J1
        /// </summary>
        /// <param name="movimento"></param>
        /// <param name="cnpjFilial"></param>
        /// <returns></returns>
        public static RegistroJ1 toJ1(Movimento movimento, string cnpjFilial)
            => new RegistroJ1()
            {
                Cnpj = cnpjFilial,
                DataEmissao = movimento.NFCe.Data_Emissao,
                Valor = movimento.Total_Produtos,
                Desconto = movimento.Total_Desconto,
                TipoDesconto = "V",
                Acrescimo = movimento.getTotalProdutoMenosPromocaoAndComissaoQueSomar,
                TipoAcrescimo = "V",
                ValorTotal = movimento.Total_Final,
                TipoEmissao = movimento.Dados_NFe.Tipo_Emissao.toString(),
                ChaveAcesso = movimento.NFCe__Chave_Acesso,
                NumeroNfc = movimento.NFCe__Numero_Nota.toString(),
                SerieNfc = movimento.NFCe__Serie.toString(),
                CpfCnpjCliente = movimento.Cli_For.CNPJ.isEmpty() ? "00000000000000" : movimento.Cli_For.CNPJ.removeCaracteresEspeciais()
            };
    }
}
