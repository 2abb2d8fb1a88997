using System.ComponentModel;

namespace Entity.Enumerators.TefEnumerators.SoftwareExpressEnumerators
{
    /// <summary>
    /// The prompt the pinpad shows while it reads an open field (CampoAberto); the value is the
    /// library's code of that prompt (sent in hexadecimal as field 2967), the description its text.
    /// BonusPontosCampanhaPrivate = 4 ("DIGITE A SENHA") is not: the library's table of these codes
    /// has no password prompt, and its 4 is another prompt.
    /// </summary>
    public enum SiTefTipoMensagemEnumerator
    {
        [Description("DIGITE O CPF")]
        EaCpfCliente = 0x7,
        [Description("DIGITE O CNPJ")]
        EaCnpjAdquirente = 0xD,
        [Description("DIGITE O TELEFONE")]
        Telefone = 3,
        [Description("DIGITE A SENHA")]
        BonusPontosCampanhaPrivate = 4
    }
}
