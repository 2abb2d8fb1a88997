/*
 * Numbers eight tabs from 0 (Opcoes) to 7 (Os), each with an upper-case or document-style caption
 * as its Description, such as NF-e.
 */
using System.ComponentModel;

namespace Entity.Enumerators.ComercialEnumerators.SaidaEnumerators;

public enum AbasSaida {

    [Description("OPÇÕES")]
    Opcoes = 0,

    [Description("NF-e")]
    Nfe = 1,

    [Description("NFC-e")]
    Nfce = 2,

    [Description("CF-e")]
    Cfe = 3,

    [Description("NFS-e")]
    Nfse = 4,

    [Description("TRANSPORTE")]
    Transporte = 5,

    [Description("OUTROS")]
    Outros = 6,

    [Description("OS")]
    Os = 7,
}
