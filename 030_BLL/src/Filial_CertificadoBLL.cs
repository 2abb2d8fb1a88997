/*
 * Lists the certificates in the current user's personal store that are valid at this moment, each
 * wrapped in a new Filial_Certificado.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;


namespace BLL
{
   public class Filial_CertificadoBLL
    {
        public static List<Entity.Filial_Certificado> listCertificadosLocais()
        {
            List<Entity.Filial_Certificado> lstFilial_Certificado = new List<Entity.Filial_Certificado>();

            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);

            // OpenExistingOnly opens the store only if it already exists and does not create it.
            store.Open(OpenFlags.OpenExistingOnly);

            X509Certificate2Collection certificados = store.Certificates;

            // FindByTimeValid with DateTime.Now keeps certificates whose validity period contains
            // the current moment, and the true argument also keeps only those that pass chain
            // validation.
            X509Certificate2Collection certificadosValido = certificados.Find(X509FindType.FindByTimeValid, DateTime.Now, true);

            foreach (X509Certificate2 item in certificadosValido)
            {
                var obj = new Entity.Filial_Certificado();
                obj.Certificado = item;
                lstFilial_Certificado.Add(obj);
            }
            store.Close();
            return lstFilial_Certificado;
        }
    }
}
