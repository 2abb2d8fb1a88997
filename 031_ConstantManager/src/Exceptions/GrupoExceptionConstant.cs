/*
 * Holds the single message for a group that could not be identified.
 */
namespace ConstantManager.Exceptions
{
    public class GrupoExceptionConstant
    {
        public const string GRUPO_NAO_ENCONTRADO = "Não foi possível identificar o grupo selecionado";
    }
}
