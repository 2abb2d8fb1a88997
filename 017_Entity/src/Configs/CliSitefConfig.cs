using Util.Extensions;

namespace Entity.Configs
{
    /// <summary>
    /// Classe de configuração referente ao Cli TEF.
    /// </summary>
    public class CliSitefConfig
    {
        /// <summary>
        /// Servidor TEF a ser consultado.
        /// </summary>
        public string IpServidorSitef { get; set; }

        public string CnpjSoftwareHouse { get; set; }

        public string CodigoEmpresa { get; set; }

        public string CnpjEmpresa { get; set; }

        public string PinpadMensagem { get; set; }

        /// <summary>
        /// Verificar qual pinpad está sendo utilizado.
        /// </summary>
        public bool VerificarPinpad { get; set; }

        public bool QrCodePinpad { get; set; }

        public string Terminal { get; set; }

        /// <summary>
        /// PinPad Connection Port
        /// PadComFIFO
        /// </summary>
        public string PinpadPorta { get; set; }

        public CliSitefConfig()
        {
            IpServidorSitef = string.Empty;
            // Company code and CNPJ come from the branch logged in at construction, so building
            // this requires an active login.
            CodigoEmpresa = Login.get.Filial.Registro_Certificacao;
            CnpjEmpresa = Login.get.Filial.CNPJ.removeCaracteresEspeciais();
            Terminal = string.Empty;
            // removeCaracteresEspeciais strips any mask characters from the CNPJ.
            CnpjSoftwareHouse = "00000000000000".removeCaracteresEspeciais();
            VerificarPinpad = true;
            QrCodePinpad = false;
            PinpadPorta = string.Empty;
            PinpadMensagem = @"Teste MibeVio TEF SkyTef DLL";
        }
    }
}
