using Entity;
using Util.Exceptions;

namespace BLL
{
    /// <summary>Movimento_ProdutoBLL members the Comercial screens call.</summary>
    public partial class Movimento_ProdutoBLL
    {
        /// <summary>An item changed by an XML import, or whose stock is posted, is not edited.</summary>
        public static void validAlteradoXmlOrEfetivado(Movimento_Produto item)
        {
            if (item.AlteradoXml) throw new ExceptionFP("Item alterado por XML não pode ser editado.");
            if (item.Efetivado_Estoque) throw new ExceptionFP("Item com estoque efetivado não pode ser editado.");
        }
    }
}
