using System.Linq;
using Util.Exceptions;
using Util.Extensions;

namespace Entity
{
    public partial class Movimento_Produto
    {
        /// <summary>A tax cell (ICMS, IPI, PIS, COFINS, FCP) edited on the line takes no negative value, and a rate (p...) no more than 100%.</summary>
        public void validCellToEditImposto(string property, string fieldName, decimal valor)
        {
            if (!new[] { "ICMS", "IPI", "PIS", "COFINS", "FCP" }.Any(i => fieldName.ToUpper().Contains(i))) return;
            if (valor.isLessThanZero()) throw new ExceptionFP("O valor do imposto não pode ser negativo.");
            if (fieldName.StartsWith("p") && valor > 100) throw new ExceptionFP("A alíquota não pode passar de 100%.");
        }
    }
}
