/*
 * Builds CST entries: each static factory keeps the given code and stamps Tipo with the matching
 * Cst.TIPO_CST member converted by toInt().
 */
using Util.Extensions;

namespace Entity.Models.View.ImportXmlViewModels
{
    public class CstViewModel
    {
        public string Codigo { get; set; }

        /// <summary>
        /// Tipo holds the toInt() value of a TIPO_CST member, so compare it with toInt() values.
        /// </summary>
        public int Tipo { get; set; }

        public static CstViewModel Icms(string codigo)
        {
            // Codigo is neither checked nor trimmed; Csosn, Ipi, Pis and Cofins work the same way
            // and differ only in the Tipo they choose.
            return new CstViewModel {
                Codigo = codigo,
                Tipo = Cst.TIPO_CST.ICMS.toInt()
            };
        }

        public static CstViewModel Csosn(string codigo)
        {
            return new CstViewModel {
                Codigo = codigo,
                Tipo = Cst.TIPO_CST.CSOSN.toInt()
            };
        }

        public static CstViewModel Ipi(string codigo)
        {
            return new CstViewModel{
                Codigo = codigo,
                Tipo = Cst.TIPO_CST.IPI.toInt()
            };
        }

        public static CstViewModel Pis(string codigo)
        {
            return new CstViewModel{
                Codigo = codigo,
                Tipo = Cst.TIPO_CST.PIS.toInt()
            };
        }

        public static CstViewModel Cofins(string codigo)
        {
            return new CstViewModel {
                Codigo = codigo,
                Tipo = Cst.TIPO_CST.COFINS.toInt()
            };
        }
    }
}
