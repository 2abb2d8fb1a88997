/*
 * Pairs a destination CFOP string with a loosely typed collection of operations. The properties
 * are auto-properties, so PropertyChanged fires only when OnPropertyChanged is called explicitly.
 */
namespace Entity {
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Data.Linq.Mapping;
   using System.Windows;
   using System.Xml.Serialization;

   using Util;

   public class CfopOperacoesContainer : INotifyPropertyChanged {
      public event PropertyChangedEventHandler PropertyChanged;

      public void OnPropertyChanged( String name ) {
         // Copying the handler to a local first prevents a subscriber leaving between the null
         // check and the call from causing a null invocation.
         PropertyChangedEventHandler handler = this.PropertyChanged;
         if ( handler != null ) {
            PropertyChangedEventArgs e = new PropertyChangedEventArgs( name );
            handler( this, e );
         }
      }

      #region "Get/Set"

      public String CfopDestino { get; set; }

      /// <summary>
      /// Typed as object, and starts as an empty List&lt;object&gt;. Callers must cast it to use
      /// it.
      /// </summary>
      public object Operacoes { get; set; }

      #endregion

      #region "Construtores"

      public CfopOperacoesContainer()
            : base() {
         this.Operacoes = new List<object>();
      }

      #endregion

      /// <summary>
      /// Returns CfopDestino, which is null until it is set.
      /// </summary>
      public override string ToString() {
         return this.CfopDestino;
      }
   }
}
