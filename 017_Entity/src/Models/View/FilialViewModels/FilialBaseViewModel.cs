/*
 * Minimal filial code and name. getCodigoNome joins them, so Codigo 3 and Nome "Centro" give "3 -
 * Centro". toItemComboBox turns a list into combobox items in the same order, and a null list
 * makes Select throw.
 */
using System.Collections.Generic;
using System.Linq;
using Util.CustomClasses;

namespace Entity.Models.View.FilialViewModels
{
    public class FilialBaseViewModel
    {
        public int Codigo { get; set; }

        public string Nome { get; set; }

        public string getCodigoNome { get { return string.Format("{0} - {1}", Codigo, Nome); } }

        public static List<ItemCombobox> toItemComboBox(List<FilialBaseViewModel> filiais)
        {
            return filiais.Select(i => new ItemCombobox(i.Codigo, i.getCodigoNome)).ToList();
        }
    }
}
