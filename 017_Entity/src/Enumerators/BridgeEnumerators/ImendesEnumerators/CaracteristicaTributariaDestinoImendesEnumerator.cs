/*
 * Gives each tax profile of a destination a number and a Portuguese Description. The numbers start
 * at 0 and skip 5: legal-entity rural producers are 4 and natural-person ones are 6, so casting 5
 * gives a value with no name.
 */
using System.ComponentModel;

namespace Entity.Enumerators.BridgeEnumerators.ImendesEnumerators;

public enum CaracteristicaTributariaDestinoImendesEnumerator {
    [Description("Industrial")]
    Industrial                      = 0,
    [Description("Distribuidor")]
    Distribuidor                    = 1,
    [Description("Atacadista")]
    Atacadista                      = 2,
    [Description("Varejista")]
    Varejista                       = 3,
    [Description("Produtor rural pessoa jurídica")]
    ProdutorRuralPessoaJuridica     = 4,
    [Description("Produtor rural pessoa física")]
    ProdutorRuralPessoaFisica       = 6,
    [Description("Pessoa jurídica não contribuinte do ICMS")]
    PessoaJuridicaNaoContribuinteDoIcms = 7,
    [Description("Pessoa física não contribuinte do ICMS")]
    PessoaFisicaNaoContribuinteDoIcms = 8,
    [Description("Armazém geral")]
    ArmazemGeral                    = 9
}
