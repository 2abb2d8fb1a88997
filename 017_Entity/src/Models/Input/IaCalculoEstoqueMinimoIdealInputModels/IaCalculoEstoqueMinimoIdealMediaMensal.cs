/*
 * One monthly sales average: a period number and its decimal value.
 */
namespace Entity.Models.Input.IaCalculoEstoqueMinimoIdealInputModels
{
    public class IaCalculoEstoqueMinimoIdealMediaMensal
    {
        public int Periodo { get; set; }
        public decimal Valor { get; set; }

    }
}
