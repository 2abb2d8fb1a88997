using System.ComponentModel;

namespace ApiScanntech.Enums
{
    /// <summary>
    /// The "estado" filter of the promotions list; the Description is the value sent.
    /// </summary>
    public enum ESTADO_PROMOCION
    {
        [Description("PENDIENTE")]
        PENDIENTE = 1,
        [Description("ACEPTADA")]
        ACEPTADA = 2,
        [Description("RECHAZADA")]
        RECHAZADA = 3
    }
}
