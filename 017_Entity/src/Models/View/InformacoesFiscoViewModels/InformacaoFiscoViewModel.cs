/*
 * Fiscal additional-information text with a list of field and value observations; both start
 * empty.
 */
using System.Collections.Generic;

namespace Entity.Models.View.InformacoesFiscoViewModels
{
    public class InformacaoFiscoViewModel
    {
        public string infAdFisco { get; set; }
        public List<ObsFiscoViewModel> listObsFisco { get; set; }

        public InformacaoFiscoViewModel()
        {
            this.infAdFisco = string.Empty;
            this.listObsFisco = new List<ObsFiscoViewModel>();
        }

        /// <summary>
        /// The constructor doesn't set this index, so it starts at 0.
        /// </summary>
        public int indiceInfAdFisco { get; set; }
    }
}
