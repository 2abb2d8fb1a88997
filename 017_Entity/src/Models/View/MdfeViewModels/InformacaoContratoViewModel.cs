/*
 * Contractor data for a contract: name, CNPJ or CPF, contract number and value, all starting empty
 * or at zero.
 */
using Util.Extensions;

namespace Entity.Models.View.MdfeViewModels
{
    public class InformacaoContratoViewModel
    {
        public string NomeContratante { get; set; }

        public string CnpjCpfContratante { get; set; }

        public string NumeroContrato { get; set; }

        public decimal ValorContrato { get; set; }

        public InformacaoContratoViewModel()
        {
            CnpjCpfContratante = NumeroContrato = NomeContratante = string.Empty;
            ValorContrato = 0;
        }

        /// <summary>
        /// Computed from CnpjCpfContratante through removeCaracteresEspeciais on every read; it has
        /// no setter.
        /// </summary>
        public string getFormatCpfCnpj { get { return CnpjCpfContratante.removeCaracteresEspeciais(); } }
    }
}
