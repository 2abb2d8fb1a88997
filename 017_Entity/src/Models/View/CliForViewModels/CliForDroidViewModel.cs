/*
 * Holds a client record used in the Droid view models, with a nested address object. The birth
 * date is kept as text, not as a DateTime.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Entity.Models.View.DroidViewModels;
using Util;
using Util.Extensions;
using static Entity.Enumerators.DfeEnumerators;

namespace Entity.Models.View.CliForViewModels
{
    public class CliForDroidViewModel
    {
        public Guid Ide { get; set; }
        public long ClienteCodigo { get; set; }
        public string Nome { get; set; }
        public string CNPJ { get; set; }
        public string FisicaJuridica { get; set; }
        public string Inscricao { get; set; }
        public string Tipo_Ie { get; set; }
        public string Telefone { get; set; }
        public string Nascimento { get; set; }
        public EnderecoDroidViewModel Endereco { get; set; }

        public CliForDroidViewModel()
        {
            // The text fields start empty and Endereco is created at once, so a new instance has
            // no null members.
            this.CNPJ = this.Nome = this.Inscricao = this.Telefone = this.Nascimento = string.Empty; 
            // A new record defaults to a physical person with a contributor IE type. Both are
            // stored as their enum description strings, so they must later be compared as text.
            this.FisicaJuridica = Cli_For.FISICA_JURIDICA.FISICA.toStringDescription();
            this.Tipo_Ie = TipoIe.CONTRIBUINTE.toStringDescription();
            this.Endereco = new EnderecoDroidViewModel();
        }
    }
}
