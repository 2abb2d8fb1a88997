/*
 * Asks for a release check by serial, certificate date, version and CNPJ. The constructor empties
 * the strings and sets Certificado to the default date from Tool.getDefaultDateTime.
 */
using System;

namespace Entity.Models.Input.LiberacaoInputModels
{
    public class VerificarLiberacaoInputModel
    {
        public string Serial { get; set; }
        public DateTime Certificado { get; set; }
        public string Versao { get; set; }
        public string Cnpj { get; set; }

        public VerificarLiberacaoInputModel()
        {
            Versao = Cnpj = Serial = string.Empty;
            this.Certificado = Util.Tool.getDefaultDateTime();
        }
    }
}
