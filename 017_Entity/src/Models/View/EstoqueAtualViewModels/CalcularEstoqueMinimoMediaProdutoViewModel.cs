namespace Entity.Models.View.EstoqueAtualViewModels
{
    /// <summary>
    /// One month's average sales and its period position.
    /// </summary>
    public class CalcularEstoqueMinimoMediaProdutoViewModel
    {
        //lembrando que a primeira interação sempre será o último mes, por isso os últimos meses vão ganhando Pesos maiores e maiores 
        public int Periodo { get; set; }

        //este valor será a médidas das vendas do produto
        public decimal Valor { get; set; }
    }
}
