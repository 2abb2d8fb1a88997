/*
 * Holds the integration settings as one lazily created shared instance: credentials, company,
 * store and register ids, base URLs, version headers and a fixed batch size. Other code writes
 * these properties before using the API class and reads them through get; isValid checks the
 * required ones and throws ExceptionFP for the first one missing.
 */
using System.Collections.Generic;
using System.Linq;
using ApiScanntech.Utilities;
using Util.Exceptions;
using Util.Extensions;
using Entity;

namespace ApiScanntech
{
    public class ConnectionScanntechCore
    {
        private static ConnectionScanntechCore instance;
        
        public string PdvVersion {get; set;}
        public string BackendVersion {get; set;}
        
        public int IdCaja {get; set;}
        public int IdEmpresa {get; set;}
        public int IdLocal {get; set;}

        public List<string> Urls { get; set; }
        
        public string Username { get; set; }
        public string Password { get; set; }
        
        /// <summary>
        /// Set only in the constructor and read-only afterwards, so it is always 500.
        /// </summary>
        public int BatchSize { get; }

        public bool ModoDebug { get; set; }

        
        private ConnectionScanntechCore ()
        {
            PdvVersion = string.Empty;
            BackendVersion = string.Empty;
            IdCaja = 0;
            IdEmpresa = 0;
            IdLocal = 0;
            Urls = new List<string>();
            Username = string.Empty;
            Password = string.Empty;
            BatchSize = 500;
            ModoDebug = false;
        }
        
        /// <summary>
        /// Creates the instance on first access; every later access returns the same object, so a
        /// value written anywhere is seen everywhere.
        /// </summary>
        public static ConnectionScanntechCore get {
            get {
                if (instance == null)
                    instance = new ConnectionScanntechCore();
                return instance;
            }
        }
        
        /// <summary>
        /// Checks run in order and stop at the first failure; the store id is read from
        /// Login.get.Filial.IdLocalScanntech, not from IdLocal.
        /// </summary>
        public static void isValid()
        {
            if (get.Username.isEmpty()) throw new ExceptionFP("O nome de usuário do Scanntech é obrigatório");
            if (get.Password.isEmpty()) throw new ExceptionFP("Informe a senha do Scanntech");
            if (get.IdEmpresa.isZero()) throw new ExceptionFP("O id da empresa do Scanntech é obrigatório");
            if (Login.get.Filial.IdLocalScanntech.isZero()) throw new ExceptionFP("O id local do Scanntech é obrigatório (Cadastro de filiais)");
            if (!get.Urls.Any()) throw new ExceptionFP("É necessário ao menos uma URL da Scanntech configurada");
        }
        
        /// <summary>
        /// Fixed path-segment names that addUriPathParameter pairs with the ids.
        /// </summary>
        public string getIdEmpresaParameter() => "minoristas";
        public string getIdLocalParameter() => "locales";
        public string getIdCajaParameter() => "cajas";
        public string getFechaParameter() => "fecha";
        public string getEstadoPromocionParameter() => "estado";
        
        /// <summary>
        /// Base64 of Username and Password joined by a colon, used by API as the Basic
        /// authorization value.
        /// </summary>
        public string getHttpAuthorization() => ToolScanntech
            .getCryptoAuthentication(Username, Password);
    }
}
