/*
 * Two enums of Brazilian state abbreviations, with each Description equal to the member name. UF
 * gives each state a numeric value and adds EX and NaoInformado. UfForBitwise gives each state one
 * bit, so several states fit in one int. The two enums use different numbers for the same state,
 * so casting one to the other does not land on the same state; map between them by name or
 * Description.
 */
using System.ComponentModel;

namespace Util.Enumerators
{
    /// <summary>
    /// Members are listed alphabetically, but their values are not in order, so sorting by value
    /// gives a different order from this list.
    /// </summary>
    public enum UF
    {
        [Description("AC")]
        AC = 12,

        [Description("AL")]
        AL = 27,

        [Description("AM")]
        AM = 13,

        [Description("AP")]
        AP = 16,

        [Description("BA")]
        BA = 29,

        [Description("CE")]
        CE = 23,

        [Description("DF")]
        DF = 53,

        [Description("ES")]
        ES = 32,

        [Description("GO")]
        GO = 52,

        [Description("MA")]
        MA = 21,

        [Description("MG")]
        MG = 31,

        [Description("MS")]
        MS = 50,

        [Description("MT")]
        MT = 51,

        [Description("PA")]
        PA = 15,

        [Description("PB")]
        PB = 25,

        [Description("PE")]
        PE = 26,

        [Description("PI")]
        PI = 22,

        [Description("PR")]
        PR = 41,

        [Description("RJ")]
        RJ = 33,

        [Description("RN")]
        RN = 24,

        [Description("RO")]
        RO = 11,

        [Description("RR")]
        RR = 14,

        [Description("RS")]
        RS = 43,

        [Description("SC")]
        SC = 42,

        [Description("SE")]
        SE = 28,

        [Description("SP")]
        SP = 35,

        [Description("TO")]
        TO = 17,

        /// <summary>
        /// EX takes 99. NaoInformado below takes 0, which is also the value of a UF field left
        /// unset, so an unassigned state reads as NaoInformado.
        /// </summary>
        [Description("EX")]
        EX = 99,

        /// <summary>
        /// No state given.
        /// </summary>
        [Description("Não informado")]
        NaoInformado = 0
    }

    /// <summary>
    /// Each member is a single bit, from AC at 1 up to TO at 1 &lt;&lt; 27. Values combine with |
    /// and are tested with &amp; or HasFlag; no member has value 0, so an empty set of states has
    /// no name.
    /// </summary>
    public enum UfForBitwise
    {
        /// <summary>
        /// Example: AC | BA gives 0b1_0001, which is 17; (value &amp; UfForBitwise.BA) != 0 then
        /// finds BA.
        /// </summary>
        [Description("AC")]
        AC = 0b0000_0000_0000_0000_0000_0001,

        [Description("AL")]
        AL = 0b0000_0000_0000_0000_0000_0010,

        [Description("AM")]
        AM = 0b0000_0000_0000_0000_0000_0100,

        [Description("AP")]
        AP = 0b0000_0000_0000_0000_0000_1000,

        [Description("BA")]
        BA = 0b0000_0000_0000_0000_0001_0000,

        [Description("CE")]
        CE = 0b0000_0000_0000_0000_0010_0000,

        [Description("DF")]
        DF = 0b0000_0000_0000_0000_0100_0000,

        [Description("ES")]
        ES = 0b0000_0000_0000_0000_1000_0000,

        [Description("GO")]
        GO = 0b0000_0000_0000_0001_0000_0000,

        [Description("MA")]
        MA = 0b0000_0000_0000_0010_0000_0000,

        [Description("MG")]
        MG = 0b0000_0000_0000_0100_0000_0000,

        [Description("MS")]
        MS = 0b0000_0000_0001_0000_0000_0000,

        [Description("MT")]
        MT = 0b0000_0000_0010_0000_0000_0000,

        [Description("PA")]
        PA = 0b0000_0000_0100_0000_0000_0000,

        [Description("PB")]
        PB = 0b0000_0000_1000_0000_0000_0000,

        [Description("PE")]
        PE = 0b0000_0001_0000_0000_0000_0000,

        [Description("PI")]
        PI = 0b0000_0010_0000_0000_0000_0000,

        [Description("PR")]
        PR = 0b0000_0100_0000_0000_0000_0000,

        [Description("RJ")]
        RJ = 0b0000_1000_0000_0000_0000_0000,

        [Description("RN")]
        RN = 0b0001_0000_0000_0000_0000_0000,

        [Description("RO")]
        RO = 0b0010_0000_0000_0000_0000_0000,

        [Description("RR")]
        RR = 0b0100_0000_0000_0000_0000_0000,

        [Description("RS")]
        RS = 0b1000_0000_0000_0000_0000_0000,

        /// <summary>
        /// SC takes bit 24, right after RS's bit 23; the highest, TO at bit 27, stays within a
        /// signed int.
        /// </summary>
        [Description("SC")]
        SC = 0b0001_0000_0000_0000_0000_0000_0000,

        [Description("SE")]
        SE = 0b0010_0000_0000_0000_0000_0000_0000,

        [Description("SP")]
        SP = 0b0100_0000_0000_0000_0000_0000_0000,

        [Description("TO")]
        TO = 0b1000_0000_0000_0000_0000_0000_0000,
    }
}
