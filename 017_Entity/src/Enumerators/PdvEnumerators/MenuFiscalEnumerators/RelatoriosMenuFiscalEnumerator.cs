/*
 * Fiscal-menu reports numbered 1 to 5, with their on-screen titles as Description; None (0) has an
 * empty title.
 */
using System.ComponentModel;

namespace Entity.Enumerators.PdvEnumerators.MenuFiscalEnumerators
{
    public enum RelatoriosMenuFiscalEnumerator
    {
        [Description("")]
        None = 0,
        [Description("Registros do PAF-NFC-e")]
        Registros = 1,
        [Description("Saídas identificadas pelo CPF/CNPJ")]
        SaidaIdentificada = 2,
        [Description("Requisições externas registradas")]
        RequisicoesExternas = 3,
        [Description("Mesas abertas")]
        MesasAbertas = 4,
        [Description("Controle dos DAV")]
        ControleDav = 5,
        /// <summary>
        /// Saidas and Requisicao equal 2 and 3, the same values as SaidaIdentificada and
        /// RequisicoesExternas, with identical titles.
        /// </summary>
        [System.ComponentModel.Description("Saídas identificadas pelo CPF/CNPJ")] Saidas = SaidaIdentificada,
        [System.ComponentModel.Description("Requisições externas registradas")] Requisicao = RequisicoesExternas
    }
}
