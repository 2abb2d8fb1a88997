/*
 * Holds card administrator data for SPED output, with its participant reached through CliFor.
 */
using System;
using Util.Extensions;
using static Entity.AdministradoraCartao;

namespace Entity.Sped.ViewModel
{
    public class AdministradoraCartaoSpedViewModel
    {
        public int Codigo { get; set; }

        /// <summary>
        /// Both accessors create CliFor when it is null, so this property never dereferences a null
        /// CliFor. The constructor's Guid.Empty assignment goes through this setter and so creates
        /// CliFor.
        /// </summary>
        public Guid CliFor__Ide
        {
            get
            {
                if (CliFor == null)
                    CliFor = new CliForSpedViewModel();
                return CliFor.Ide;
            }
            set
            {
                if (CliFor == null)
                    CliFor = new CliForSpedViewModel();
                CliFor.Ide = value;
            }
        }

        public string Tipo { get; set; }

        public AdministradoraCartaoSpedViewModel()
        {
            Codigo = 0;
            Tipo = TIPO_CARTAO.DEBITO.toStringDescription();
            CliFor__Ide = Guid.Empty;
        }

        public CliForSpedViewModel CliFor { get; set; }
    }
}
