namespace Entity.Models.View.EstoqueAtualViewModels
{
    /// <summary>
    /// A branch offered as the one whose stock a product's movements post to, with the product's
    /// stock there (filled only when asked for).
    /// </summary>
    public class FilialEfetivaEstoqueViewModel
    {
        public int Filial__Codigo { get; set; }
        public string Filial__Nome { get; set; }
        public decimal EstoqueAtualQtde { get; set; }
    }
}
