using System.Collections;
using System.Linq;
using MibeVio.Estoque.Relatorios;

namespace MibeVio.Comercial.RelatorioUIs
{
    /// <summary>
    /// The plain report the Comercial result windows show for a list read from the BLL, in the
    /// list layout of EstoqueListaRelatorioSource, each column headed by its field's name.
    /// </summary>
    public class RelatorioListaSource : EstoqueListaRelatorioSource
    {
        public RelatorioListaSource(string titulo, IList dados) : this(titulo, dados, null) { }

        /// <summary>
        /// With campos, only those properties (dotted paths allowed), in that order. Without, every
        /// public property of the item that prints as a value; one holding an object shows its name
        /// (or description), and is left out when it has neither.
        /// </summary>
        public RelatorioListaSource(string titulo, IList dados, params string[] campos)
            : base(titulo, dados, colunas(dados, campos)) { }

        private static (string, string)[] colunas(IList dados, string[] campos)
        {
            if (campos != null && campos.Length > 0) return campos.Select(i => (i, i)).ToArray();
            var tipo = dados.GetType().IsGenericType ? dados.GetType().GetGenericArguments().First() : typeof(object);
            return tipo.GetProperties().Select(i => valor(i.PropertyType) ? i.Name
                    : new[] { "Nome", "Descricao" }.Where(n => i.PropertyType.GetProperty(n) != null).Select(n => i.Name + "." + n).FirstOrDefault())
                .Where(i => i != null).Select(i => (i, i.Split('.')[0])).ToArray();
        }

        /// <summary>A type whose own ToString prints its value rather than its type's name.</summary>
        private static bool valor(System.Type tipo) =>
            !new[] { null, typeof(object), typeof(System.ValueType) }.Contains(tipo.GetMethod("ToString", System.Type.EmptyTypes)?.DeclaringType);
    }
}
