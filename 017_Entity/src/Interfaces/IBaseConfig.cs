/*
 * Exposes a read-only Tela and a replaceable Config string.
 */
namespace Entity.Interfaces
{
    public interface IBaseConfig
    {
        string Tela { get; }
        string Config { get; set; }
    }
}
