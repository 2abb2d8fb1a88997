/*
 * A status id and name pair with IdMercos; the only constructor takes the name first and then the
 * id, and sets IdMercos to 0.
 */
namespace Entity.Models.View.MercosViewModels
{
    public class SituacaoMovimentoMercosViewModel
    {
        public int IdMercos { get; set; }

        public int SituacaoId { get; set; }

        public string SituacaoNome { get; set; }

        public SituacaoMovimentoMercosViewModel(string situacaoNome, int situacaoId)
        {
            this.IdMercos = 0;
            this.SituacaoId = situacaoId;
            this.SituacaoNome = situacaoNome;
        }
    }
}
