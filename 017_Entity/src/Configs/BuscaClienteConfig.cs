/*
 * Stores a branch code, defaulting to 1, and a list of integer field codes that can also be read
 * or set as one comma-separated string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Entity.Configs
{
    public class BuscaClienteConfig
    {
        public int Filial__Codigo { get; set; }
        public List<int> FieldsForSearch { get; set; }

        public string TELA = "BUSCA_CLIENTE";
        public BuscaClienteConfig()
        {
            Filial__Codigo = 1;
            FieldsForSearch = new List<int>();
        }

        public string FieldsForSearchString
        {
            get => string.Join(",",this.FieldsForSearch);
            // Empty entries are dropped, so "3,,5" gives [3, 5] and "" gives an empty list; a
            // non-numeric entry makes int.Parse throw, and a null value throws on Split.
            set => this.FieldsForSearch = value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
        }
    }
}
