/*
 * Lists reasons an order can be cancelled, pairing each numeric code with Portuguese text in a
 * Description attribute that can be read back through reflection for display.
 */
using System.ComponentModel;

namespace ApiIfood.Enums
{
    /// <summary>
    /// Every member sets its number explicitly and the numbers are not consecutive, so casting any
    /// other integer to this type gives a value with no name and no description.
    /// </summary>
    public enum CANCELLATION
    {
        [Description("Cancelado pelo IFood")]
        CANCELADO_PELO_IFOOD = 0,
        [Description("Problemas em completar o pedido")]
        PROBLEMA_SISTEMA = 501,
        [Description("PEDIDO EM DUPLICIDADE")]
        PedidoEmDuplicidade = 502,
        [Description("ITEM INDISPONÍVEL")]
        ItemIndisponivel = 503,
        [Description("RESTAURANTE SEM MOTOBOY")]
        RestauranteSemMotoboy = 504,
        [Description("CARDÁPIO DESATUALIZADO")]
        CardapioDesatualizado = 505,
        [Description("PEDIDO FORA DA ÁREA DE ENTREGA")]
        PedidoForaDaAreaDeEntrega = 506,
        [Description("CLIENTE GOLPISTA / TROTE")]
        ClienteGolpistaTrote = 507,
        [Description("FORA DO HORÁRIO DO DELIVERY")]
        ForaDoHorarioDoDelivery = 508,
        [Description("DIFICULDADES INTERNAS DO RESTAURANTE")]
        DificuldadesInternasDoRestaurante = 509,
        [Description("ÁREA DE RISCO")]
        AreaDeRisco = 511,
        [Description("RESTAURANTE ABRIRÁ MAIS TARDE")]
        RestauranteAbriraMaisTarde = 512,
        [Description("RESTAURANTE FECHOU MAIS CEDO")]
        RestauranteFechouMaisCedo = 513,
        /// <summary>
        /// Its description places the problem after confirmation, which sets it apart from code
        /// 501.
        /// </summary>
        [Description("Problemas em completar o pedido após a confirmação")]
        PROBLEMA_SISTEMA_CONFIRMACAO = 801
    }
}
