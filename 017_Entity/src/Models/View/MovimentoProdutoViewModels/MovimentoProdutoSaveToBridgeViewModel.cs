/*
 * Holds the Efetivado_Estoque_Bridge and Desefetivado_Estoque_Bridge flags and the integer
 * Liberar_Movimento. A new instance has both flags false and Liberar_Movimento at zero.
 */
namespace Entity.Models.View.MovimentoProdutoViewModels
{
    public class MovimentoProdutoSaveToBridgeViewModel
    {
        public bool Efetivado_Estoque_Bridge { get; set; }
        public bool Desefetivado_Estoque_Bridge { get; set; }
        public int Liberar_Movimento { get; set; }

        public MovimentoProdutoSaveToBridgeViewModel()
        {
            Efetivado_Estoque_Bridge = Desefetivado_Estoque_Bridge = false;
            Liberar_Movimento = 0;
        }
    }
}
