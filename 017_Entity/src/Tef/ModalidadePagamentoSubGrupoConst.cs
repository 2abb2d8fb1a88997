/*
 * Holds a code and a name for a payment modality subgroup.
 */
namespace Entity.Tef
{
    public class ModalidadePagamentoSubGrupoConst
    {
        public string Codigo { get; set; }
        public string Nome { get; set; }
    }
}
