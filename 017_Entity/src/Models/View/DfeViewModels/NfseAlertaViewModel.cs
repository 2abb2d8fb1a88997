/*
 * One alert or error from the NFS-e service. getMensagem builds a single labeled text from
 * whichever of its fields are filled.
 */
using Util.Extensions;

namespace Entity.Models.View.DfeViewModels
{
    public class NfseAlertaViewModel
    {
        public string Mensagem { get; set; }

        public string Codigo { get; set; }

        public string Descricao { get; set; }

        public string Complemento { get; set; }

        public string getMensagem()
        {
            // Appends one labeled piece for each non-empty field, in the order code, description,
            // message, complement. For example, Codigo E1 and Descricao D give "Código: E1
            // Descrição: D ". If every field is empty, the result is an empty string.
            string mensagem = string.Empty;
            if (Codigo.isNotEmpty()) mensagem += $"Código: {Codigo} ";
            if (Descricao.isNotEmpty()) mensagem += $"Descrição: {Descricao} ";
            if (Mensagem.isNotEmpty()) mensagem += $"Mensagem: {Mensagem}";
            if (Complemento.isNotEmpty()) mensagem += $"Complemento: {Complemento}";
            return mensagem;
        }
    }
}
