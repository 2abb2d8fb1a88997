/*
 * Flyer linked to a price table. It holds two product lists: view models in Produtos and
 * ProdutoEncarte entities in ProdutosEncarte, each filtered to active items by a read-only
 * property. TabelaPreco__Ide reads and writes through the TabelaPreco object.
 * resetPropertiesForClone prepares a loaded flyer to be saved as a new one.
 */
namespace Entity {
   using System;
   using Util.Enumerators;
   using System.Collections.Generic;
   using System.Linq;

   using Entity.Models.View.ProdutoViewModel;

   using Util;
   using Util.Collections;
   using Util.Commons.Attributes;
   using Util.Extensions;

   [Serializable]
   public class Encarte {
      public Encarte()
            : base() {
         this.Ide = Guid.Empty;
         this.Descricao = string.Empty;
         this.TipoData = 0;
         this.Periodo = new DateRangeVr();
         // The chained assignment gives both dates the same default value.
         this.DataCriacao = this.DataAlteracao = Tool.getDefaultDateTime();
         this.Status = (int)Registro.Status.Ativo;
         // The chained assignment sets both flags to false.
         this.SaveWeb = this.Ativo = false;
         this.TabelaPreco = new TabelaPreco();
         this.Produtos = new List<ProdutoEncarteViewModel>();
         this.ProdutosEncarte = new List<ProdutoEncarte>();
      }

      [PrimaryKey]
      [TableField("Ide")]
      public Guid Ide { get; set; }

      [TableField("descricao", "DESC", "Geral")]
      public string Descricao { get; set; }

      [TableField("tipodata")]
      public int TipoData { get; set; }

      [IsGenericComponent]
      [TableField("periodo")]
      public DateRangeVr Periodo { get; set; }

      [TableField("datacriacao")]
      public DateTime DataCriacao { get; set; }

      [TableField("data_alteracao")]
      public DateTime DataAlteracao { get; set; }

      [TableField("ativo")]
      public bool Ativo { get; set; }

      [TableField("status")]
      public int Status { get; set; }

      public bool SaveWeb { get; set; }

      [IsComponent]
      public TabelaPreco TabelaPreco { get; set; }

      /// <summary>
      /// There is no backing field. The value lives in TabelaPreco.Ide, so TabelaPreco must stay
      /// non-null.
      /// </summary>
      [TableField("tabelapreco")]
      public Guid TabelaPreco__Ide {
         get {
            return this.TabelaPreco.Ide;
         }
         set {
            this.TabelaPreco.Ide = value;
         }
      }

      public List<ProdutoEncarteViewModel> Produtos { get; set; }

      public List<ProdutoEncarte> ProdutosEncarte { get; set; }

      /// <summary>
      /// Builds a new filtered list on each access. Changes to its items reach Produtos, but adding
      /// to or removing from the list does not.
      /// </summary>
      public List<ProdutoEncarteViewModel> ProdutosOnlyAtivos {
         get {
            return this.Produtos.Where(i => i.Status.isNotApagado()).ToList();
         }
      }

      public List<ProdutoEncarte> ProdutosEncarteOnlyAtivos {
         get {
            return this.ProdutosEncarte.Where(i => i.Status.isNotApagado()).ToList();
         }
      }

      /// <summary>
      /// Only the Ide of active view-model products is cleared. ProdutosEncarte, Periodo and
      /// DataAlteracao are left as they are.
      /// </summary>
      public void resetPropertiesForClone() {
         this.Ide = Guid.Empty;
         this.Ativo = false;
         this.DataCriacao = Tool.getDefaultDateTime();
         this.ProdutosOnlyAtivos.ForEach(i => i.Ide = Guid.Empty);
      }

      /// <summary>
      /// Maps to the same column name as TabelaPreco__Ide, but with the DESC and ComplementoBusca
      /// arguments.
      /// </summary>
      [TableField("tabelapreco", "DESC", "ComplementoBusca")]
      public string TabelaPreco__Nome { get; set; }
   }
}
