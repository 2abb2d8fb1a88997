/*
 * Holds an NFS-e event request XML as a GZip-compressed, Base64-encoded string, built once in the
 * constructor.
 */
using Util;
using Util.Extensions;

namespace Entity.Models.Input.DfeInputModels
{
    public class EnvioEventoNfseInputModel
    {
        public string pedidoRegistroEventoXmlGZipB64 { get; set; }

        public EnvioEventoNfseInputModel(string xml)
        {
            this.pedidoRegistroEventoXmlGZipB64 = Tool.GZip(xml).toStringBase64();
        }
    }
}
