/*
 * Keeps connection settings in one lazily created shared instance, reached through get, that Api's
 * constructors read for the host, port, token, timeout and GalnoVia host. getUrlConnection turns
 * Host and Port into the base URL. isValid accepts either a complete host, port and token set or
 * an active GalnoVia bridge. The model checks cast the stored ModeloDroid integer back to
 * ModeloDroidEnumerator and compare it.
 */
using ApiDroid.Enums;
using ApiDroid.Util;
using EntityDroid.Util;
using System;

namespace ApiDroid {

    public class ConnectionWSCore {

        #region Instance
        /// <summary>
        /// Created on the first read of get and reused for every later read.
        /// </summary>
        private static ConnectionWSCore lu_instance;
        #endregion

        #region Host e Port
        public string Host { get; set; }
        public int Port { get; set; }
        /// <summary>
        /// Measured in seconds and set to 30 by the constructor; Api substitutes 100 seconds when
        /// it is 0 or less.
        /// </summary>
        public int Timeout { get; set; }
        public Guid Token { get; set; }
        #endregion
        public bool ModoDebug { get; set; }
        #region MODELO DAQUI O DROID - C# ADICIONADO EM 05-03-2021.
        /// <summary>
        /// Stored as an int, initially the Android value via toInt, and compared after casting back
        /// in the isModelo checks.
        /// </summary>
        public int ModeloDroid { get; set; }
        public string HostServidorPos { get; set; }
        public int PortaServidorPos { get; set; }
        #endregion

        #region String codigo de registro de certificação
        public string RegistroCertificacao { get; set; }
        #endregion

        #region GalnoVia
        public Guid PublicTokenGalnoVia { get; set; } = Guid.Empty;
        public bool UtilizaGalnoVia { get; set; }
        public Guid PrivateTokenBridgeGalnoVia { get; set; }
        public string HostGalnoVia { get; set; } = string.Empty;
        #endregion

        #region String código que vem do PagBank
        public string CodigoPagBank { get; set; }
        #endregion

        #region Construtor
        public ConnectionWSCore() {
            this.Host = string.Empty;
            this.Port = 0;
            this.Timeout = 30;
            this.Token = Guid.Empty;
            this.ModeloDroid = ModeloDroidEnumerator.Android.toInt();

            #region other version
            this.HostServidorPos = string.Empty;
            this.PortaServidorPos = 0;
            #endregion

            #region other version
            this.RegistroCertificacao = string.Empty;
            #endregion

            #region GalnoVia
            this.UtilizaGalnoVia = false;
            this.PrivateTokenBridgeGalnoVia = Guid.Empty;
            #endregion

            #region other version
            this.CodigoPagBank = string.Empty;
            #endregion
        }
        #endregion

        #region Gets e Sets
        #region Instance
        public static ConnectionWSCore get {
            get {
                if (lu_instance == null)
                    lu_instance = new ConnectionWSCore();
                return lu_instance;
            }
        }
        #endregion
        /// <summary>
        /// Reads the shared instance through get rather than this, so on any other instance it
        /// reports the shared settings. For example, Host "h", Port 0 and GalnoVia off gives false.
        /// </summary>
        public bool isValid => (
            get.Host.isValid() &&
            get.Port.isGreaterThanZero() &&
            get.Token.isValid()
        ) || get.isGalnoVia();
        #region Url para instanciar classe Api
        public string getUrlConnection {
            get {
                var url = ((Host.ToLower().StartsWith("http://") || Host.ToLower().StartsWith("https://")) ? Host.ToLower() : $"http://{Host.ToLower()}");
                url = (url.EndsWith("/") ? url.Substring(0, url.Length - 1) : url);
                return (Port > 0 ? $"{url}:{Port}" : url);
            }
        }
        #endregion
        #endregion

        public bool isModeloAndroid()       => ((ModeloDroidEnumerator)ModeloDroid).Equals(ModeloDroidEnumerator.Android);
        public bool isNotModeloAndroid()    => !(isModeloAndroid());

        public bool isModeloStonePos()      => ((ModeloDroidEnumerator)ModeloDroid).Equals(ModeloDroidEnumerator.StonePos);
        
        public bool isModeloGertecSitef()   => ((ModeloDroidEnumerator)ModeloDroid).Equals(ModeloDroidEnumerator.GertecSitef);

        public bool isModeloPagbankPos()    => ((ModeloDroidEnumerator)ModeloDroid).Equals(ModeloDroidEnumerator.PagbankPos);

        /// <summary>
        /// Requires both the flag and a non-empty bridge token, and also reads the shared instance.
        /// </summary>
        public bool isGalnoVia() => (get.UtilizaGalnoVia && get.PrivateTokenBridgeGalnoVia.isValid());
        public bool isNotGalnoVia() => !isGalnoVia();
    }
}
