/*
 * Print-area record mapped to table columns through TableField, with the Nome property stored
 * under the column NomeArea.
 */
namespace Entity {
   using System;

   using Util.Commons.Attributes;
   using Util;

   [Serializable]
   public class Area_Impressao
   {
      public Area_Impressao()
            : base() {
         this.Ide = Guid.Empty;
         this.Codigo = 0;
         this.Nome = String.Empty;
         // Status is not set here, so it starts at the int default of 0.
         this.Data_Alteracao = Tool.getDefaultDateTime();
         this.SaveWeb = false;
      }

      #region "Get/Set"

      [PrimaryKey]
      [TableField("Ide")]
      public Guid Ide { get; set; }
      [TableField("Codigo")]
      public int Codigo { get; set; }
      [TableField("NomeArea")]
      public String Nome { get; set; }
      [TableField("Data_Alteracao")]
      public DateTime Data_Alteracao { get; set; }
      [TableField("status")]
      public int Status { get; set; }
      public Boolean SaveWeb { get; set; }

      #endregion

      /// <summary>
      /// isSelected has no TableField and sits outside the mapped region.
      /// </summary>
      public Boolean isSelected { get; set; }

   }
}
