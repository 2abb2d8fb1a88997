/*
 * Messages for card brands: deletion is blocked while card operators are linked to the brand, and
 * a brand code is above the highest one allowed for issuing.
 */
namespace ConstantManager.Exceptions
{
    public class BandeiraExceptionConstant
    {
        public const string  NaoPodeSerExcluido = "Não é possivel deletar a bandeira pois existem uma ou mais administradoras relacionadas a ela.";    
    
        public const string CodigoMaximoUltrapassado = "O código máximo de bandeira permitido para emissão é 99";
    }
}
