/*
 * XML bot sources as single bits from 2 to 128, with value 1 unused, so several can be stored in
 * one int and tested with bitwise AND. None is 0.
 */
using System.ComponentModel;

namespace Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators
{
    public enum TipoBotXmlEnumerator
    {
        [Description((""))]
        None = 0b0000000,
        [Description("Arquivo")]
        Arquivo = 0b0000010,
        [Description("SIEG")]
        Sieg = 0b0000100,
        [Description("Questor")]
        Questor = 0b0001000,
        [Description("Portal do contador")]
        PortalContador = 0b0010000,
        [Description("Dominio")]
        Dominio = 0b0100000,
        /// <summary>
        /// Mellevia = 64 is the highest bit in use.
        /// </summary>
        [Description("Mellevia")]
        Mellevia = 0b1000000,
        /// <summary>
        /// Pendencia is 128, the bit just above Mellevia.
        /// </summary>
        [Description("Pendência")]
        Pendencia = 0b10000000
    }
}
