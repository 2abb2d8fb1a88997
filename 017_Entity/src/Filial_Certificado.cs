/*
 * Wraps an X509Certificate2 to expose its simple name and serial number. Both getters throw if
 * Certificado is null.
 */
namespace Entity {
   using System;
   using System.Security.Cryptography.X509Certificates;

   [Serializable]
   public class Filial_Certificado {
      public X509Certificate2 Certificado { get; set; }

      public String getIssueTo {
         get {
            // Passing false asks for the subject's name, not the issuer's.
            return this.Certificado.GetNameInfo(X509NameType.SimpleName, false);
         }
      }

      public String getSerialNumber {
         get {
            return this.Certificado.SerialNumber;
         }
      }
   }
}
