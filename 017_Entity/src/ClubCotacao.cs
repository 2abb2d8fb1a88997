/*
 * Quote record linked to a Movimento. Movimento__Ide has no storage of its own and reads and
 * writes through the Movimento object. New instances start in the Aberta club status.
 */
namespace Entity {
   using System;
   using System.Data.Linq.Mapping;

   using Entity.Enumerators.EstoqueEnumerators.EntradaEnumerators;

   using Util;
   using Util.Commons.Attributes;
   using Util.Extensions;

   public class ClubCotacao {
      public ClubCotacao()
            : base() {
         this.Ide = Guid.Empty;
         this.TermoPagamento = String.Empty;
         this.CotacaoPublica = false;
         // A non-null Movimento is required from the start, because Movimento__Ide dereferences it
         // on every access.
         this.Movimento = new Movimento();
         this.StatusClub = StatusClubCotacaoEnumerator.Aberta.toInt();
      }

      #region "Get/Set"

      [PrimaryKey]
      [TableField("ide")]
      public Guid Ide { get; set; }

      [TableField("filial")]
      public Int32 Filial__Codigo { get; set; }

      [TableField("termopagamento", "DESC", "Geral")]
      public String TermoPagamento { get; set; }

      [TableField("publica")]
      public Boolean CotacaoPublica { get; set; }

      [TableField("idclub")]
      public Int32 IdClub { get; set; }

      [IsComponent]
      public Movimento Movimento { get; set; }

      /// <summary>
      /// Assigning a different Movimento changes this value. Setting Movimento to null makes both
      /// the getter and the setter throw.
      /// </summary>
      [TableField("movimento")]
      public Guid Movimento__Ide {
         get {
            return this.Movimento.Ide;
         }
         set {
            this.Movimento.Ide = value;
         }
      }

      [TableField("data_alteracao")]
      public DateTime DataAlteracao { get; set; }

      [TableField("status")]
      public Int32 Status { get; set; }

      [TableField("status_club")]
      public Int32 StatusClub { get; set; }

      public Boolean SaveWeb { get; set; }
      #endregion

      public Boolean isNotCotacaoPublica() {
         return !CotacaoPublica;
      }

      /// <summary>
      /// Any StatusClub value other than Aberta counts as not open.
      /// </summary>
      public Boolean isNotAberta() {
         return !this.isAberta();
      }

      public Boolean isAberta() {
         return this.StatusClub.Equals(StatusClubCotacaoEnumerator.Aberta.toInt());
      }

      /// <summary>
      /// A Guid is generated only while Ide is empty, so calling this again keeps the same key.
      /// </summary>
      public void updateDadosCotacao(Boolean cotacaoPublica, String termoPagamento) {
         this.Ide = this.Ide.genGuidIfEmpty();
         this.CotacaoPublica = cotacaoPublica;
         this.TermoPagamento = termoPagamento;
      }
   }
}
