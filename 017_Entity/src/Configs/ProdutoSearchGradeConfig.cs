/*
 * Holds three display flags for the product grade search under a constant Tela key. Grade mode is
 * on by default.
 */
using Newtonsoft.Json;
using System;

namespace Entity.Configs
{
    public class ProdutoSearchGradeConfig
    {
        public const string Tela = "PRODUTO_SEARCH_GRADE";

        public Boolean ModoExibicaoGrade { get; set; }
        public Boolean ExibirGradeZerada { get; set; }
        public Boolean ExibirListaZerada { get; set; }

        public ProdutoSearchGradeConfig()
        {
            this.ModoExibicaoGrade = true;
            // This assignment spans two lines and sets both Zerada flags to false.
            this.ExibirGradeZerada =
            this.ExibirListaZerada = false;
        }
    }
}
