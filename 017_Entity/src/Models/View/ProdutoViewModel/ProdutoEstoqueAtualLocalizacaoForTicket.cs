/*
 * Plain data carrier holding a Guid and a Localizacao string, both settable.
 */
namespace Entity.Models.View.ProdutoViewModel {
    using System;
    using System.ComponentModel.DataAnnotations;

    public class ProdutoEstoqueAtualLocalizacaoForTicket {

        /* Mapped */
        public Guid Produto__Ide { get; set; }
        public string Localizacao { get; set; }
        /* Mapped */

        public ProdutoEstoqueAtualLocalizacaoForTicket() {
        }
    }
}
