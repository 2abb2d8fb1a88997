using System.ComponentModel;

namespace Entity.Enumerators.TefEnumerators.SoftwareExpressEnumerators
{
    /// <summary>
    /// The prompt the pinpad shows while it reads an open field (CampoAberto); the description is
    /// the text sent to the library.
    /// </summary>
    public enum SiTefTipoMensagemEnumerator
    {
        [Description("DIGITE O CPF")]
        EaCpfCliente = 1,
        [Description("DIGITE O CNPJ")]
        EaCnpjAdquirente = 2,
        [Description("DIGITE O TELEFONE")]
        Telefone = 3,
        [Description("DIGITE A SENHA")]
        BonusPontosCampanhaPrivate = 4
    }
}
