/*
 * Stores product-search options per Filial. The searched fields are kept as a list of ints, which
 * FieldsForSearchString exposes as a comma string.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Entity.Configs
{
    public class BuscaProdutosConfig
    {
        public int Filial__Codigo { get; set; }
        public List<int> FieldsForSearch { get; set; }

        public bool NaoBuscarAutomaticamente { get; set; }
        public bool EstoqueMinimoAbaixo { get; set; }
        public bool EstoqueIdealAbaixo { get; set; }

        public string TELA = "BUSCA_PRODUTOS";

        public BuscaProdutosConfig()
        {
            Filial__Codigo = 0;
            FieldsForSearch = new List<int>();

            EstoqueMinimoAbaixo = EstoqueIdealAbaixo = NaoBuscarAutomaticamente =  false;
        }

        public string FieldsForSearchString
        {
            get => String.Join(",", FieldsForSearch);
            // Empty pieces are dropped, so "3,,7" gives [3,7] and reads back as "3,7". A
            // non-numeric piece makes int.Parse throw.
            set => FieldsForSearch = value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
        }
    }
}
