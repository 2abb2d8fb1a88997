/*
 * Promotional campaign holding product view models and ProdutoPromocao items. Removal is marked
 * through each item's Status rather than by deleting the item from the list. The get…ToAdd and
 * get…ToRemove helpers compare that status with the item's persistence marker. A promotion with an
 * empty IdentificadorDaPromocaoParaCampanhaPromocional, or a product with IsNovo set, has not been
 * linked yet. resetPropertiesForClone turns a loaded campaign into one that these helpers treat as
 * entirely new.
 */
namespace Entity {
    using System;
    using System.Collections.Generic;

    using Entity.Enumerators.EstoqueEnumerators.PromocaoEnumerators;
    using Entity.Models.View.ProdutoViewModel;

    using System.Linq;
    using Util;
    using Util.Collections;
    using Util.Commons.Attributes;
    using Util.Enumerators;
    using Util.Extensions;

    [Serializable]
    public class CampanhaPromocional {
        public CampanhaPromocional() {
            this.Ide = Guid.Empty;
            this.Sequencia = 0;
            this.Nome = string.Empty;
            this.Tipo = 0;
            this.TipoPromocao = 0;
            this.Periodo = new DateRangeVr();
            this.DataAlteracao = Tool.getDefaultDateTime();
            this.Status = (int)Registro.Status.Ativo;
            this.Produtos = new List<ProdutoCampanhaPromocionalViewModel>();
            this.Promocoes = new List<ProdutoPromocao>();
            this.Classe__Ide = Guid.Empty;
            this.Encerrado = false;
        }

        [PrimaryKey]
        public Guid Ide { get; set; }

        [TableField("sequencia")]
        public int Sequencia { get; set; }

        [TableField("nome")]
        public string Nome { get; set; }

        /// <summary>
        /// TipoPromocao is stored in the column "tipo", while the Tipo property below uses
        /// campanhapromocionaltipo; the two are easy to swap by mistake.
        /// </summary>
        [TableField("tipo")]
        public int TipoPromocao { get; set; }

        [IsGenericComponent]
        [TableField("periodo")]
        public DateRangeVr Periodo { get; set; }

        [TableField("data_alteracao")]
        public DateTime DataAlteracao { get; set; }

        [IsComponent]
        public Classe Classe { get; set; }

        /// <summary>
        /// Classe__Ide is an ordinary stored property that does not read through Classe, so setting
        /// one leaves the other unchanged.
        /// </summary>
        [TableField("classe")]
        public Guid Classe__Ide { get; set; }

        [TableField("status")]
        public int Status { get; set; }

        [TableField("encerrado")]
        public bool Encerrado { get; set; }

        [TableField("campanhapromocionaltipo", "DESC", "Geral")]
        public int Tipo { get; set; }

        public List<ProdutoCampanhaPromocionalViewModel> Produtos { get; set; }

        public List<ProdutoPromocao> Promocoes { get; set; }

        /// <summary>
        /// Compares Tipo against the enum's int value, so any value outside the enum matches
        /// neither this check nor isCampanhaPadrao.
        /// </summary>
        public bool isCampanhaPorClasse() {
            return this.Tipo.Equals(TipoCampanhaPromocionalEnumerator.CampanhaPorClasse.toInt());
        }

        public bool isCampanhaPadrao() {
            return this.Tipo.Equals(TipoCampanhaPromocionalEnumerator.CampanhaPorProduto.toInt());
        }

        /// <summary>
        /// Builds a new filtered list on each access, so adding to or removing from the result does
        /// not change Promocoes.
        /// </summary>
        public List<ProdutoPromocao> PromocoesOnlyActive {
            get {
                return this.Promocoes.Where(i => i.Status.isNotApagado()).ToList();
            }
        }

        /// <summary>
        /// Active promotions without a link identifier are the ones still to be added to the
        /// campaign.
        /// </summary>
        public List<ProdutoPromocao> getPromocoesToAdd() {
            return this.PromocoesOnlyActive.Where(i => i.IdentificadorDaPromocaoParaCampanhaPromocional.isEmpty()).ToList();
        }

        public List<Guid> getIdeProdutosToAdd() {
            return this.ProdutosOnlyActive.Where(i => i.IsNovo).Select(i => i.Ide).ToList();
        }

        /// <summary>
        /// Only items that are marked removed and already have an identifier are returned. Items
        /// removed before ever being linked need no removal and are skipped.
        /// </summary>
        public List<Guid> getPromocoesToRemove() {
            return this.Promocoes.Where(i => i.Status.isApagado() && i.IdentificadorDaPromocaoParaCampanhaPromocional.isNotEmpty()).Select(i => i.IdentificadorDaPromocaoParaCampanhaPromocional).ToList();
        }

        /// <summary>
        /// Mirrors getPromocoesToRemove for products, using IsNovo in place of the identifier.
        /// </summary>
        public List<Guid> getIdeProdutosToRemove() {
            return this.Produtos.Where(i => i.Status.isApagado() && i.isNotNovo()).Select(i => i.Ide).ToList();
        }

        public List<Guid> getIdeProdutosOnlyActive() {
            return this.ProdutosOnlyActive.Select(i => i.Ide).ToList();
        }

        public List<ProdutoCampanhaPromocionalViewModel> ProdutosOnlyActive {
            get {
                return this.Produtos.Where(i => i.Status.isNotApagado()).ToList();
            }
        }

        /// <summary>
        /// Also keeps items that are marked removed but flagged EncerradoCampanhaPromocional, so
        /// closed entries survive into a clone.
        /// </summary>
        public List<ProdutoCampanhaPromocionalViewModel> ProdutosOnlyActiveOrEncerrado {
           get {
                return this.Produtos.Where(i => i.Status.isNotApagado() || i.EncerradoCampanhaPromocional).ToList();
           }
        }

        public List<ProdutoPromocao> PromocoesOnlyActiveOrEncerrado {
           get {
                return this.Promocoes.Where( i => i.Status.isNotApagado() || i.EncerradoCampanhaPromocional).ToList();
           }
        }

        /// <summary>
        /// Clearing Ide and Sequencia makes the campaign new. Active and closed items are
        /// reactivated and unlinked, so they reappear in getPromocoesToAdd and getIdeProdutosToAdd.
        /// Removed items that were not closed keep their state.
        /// </summary>
        public void resetPropertiesForClone() {
            this.Ide = Guid.Empty;
            this.Sequencia = 0;
            this.PromocoesOnlyActiveOrEncerrado.ForEach(i => {
                i.IdentificadorDaPromocaoParaCampanhaPromocional = Guid.Empty;
                i.Status = Registro.Status.Ativo.toInt();
                i.EncerradoCampanhaPromocional = false;
            });

            this.ProdutosOnlyActiveOrEncerrado.ForEach(i => {
                i.IsNovo = true;
                i.Status = Registro.Status.Ativo.toInt();
                i.EncerradoCampanhaPromocional = false;
            });

            this.Encerrado = false;
        }
    }
}
