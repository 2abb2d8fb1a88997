/*
 * Requires implementers to expose five settable classification properties of distinct types.
 */
namespace Entity.Interfaces
{
    public interface IClassificacaoCollection
    {
        Classe Classe { get; set; }
        Subclasse Subclasse { get; set; }
        Grupo Grupo { get; set; }
        Familia Familia { get; set; }
        Marca Marca { get; set; }
    }
}
