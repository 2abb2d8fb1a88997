/*
 * Lists vehicle-combination categories by axle count; in each axle member the code at the start of
 * its Description label equals its numeric value, so casting a received code such as 7 gives
 * CincoEixos.
 */
using System.ComponentModel;

namespace Entity.Enumerators.TransporteEnumerators
{
    public enum CategoriaCombinacaoVeicularEnumerator
    {
        [Description("")]
        None = 0,
        [Description("02 - Veículo comercial 2 eixos")]
        DoisEixos = 2,
        [Description("04 - Veículo comercial 3 eixos")]
        TresEixos = 4,
        [Description("06 - Veículo comercial 4 eixos")]
        QuatroEixos = 6,
        [Description("07 - Veículo comercial 5 eixos")]
        CincoEixos = 7,
        [Description("08 - Veículo comercial 6 eixos")]
        SeisEixos = 8,
        [Description("10 - Veículo comercial 7 eixos")]
        SeteEixos = 10,
        [Description("11 - Veículo comercial 8 eixos")]
        OitoEixos = 11,
        [Description("12 - Veículo comercial 9 eixos")]
        NoveEixos = 12,
        [Description("13 - Veículo comercial 10 eixos")]
        DezEixos = 13,
        [Description("14 - Veículo comercial acima de 10 eixos")]
        AcimaDeDezEixos = 14,
        /// <summary>
        /// NENHUM shares the value 0 with None, the default of an unset field, and both carry an
        /// empty label.
        /// </summary>
        [System.ComponentModel.Description("")] NENHUM = None
    }
}
