/*
 * Holds a product's id, code, EAN code and name, all set at once. The only constructor takes all
 * four, so C# generates no parameterless one.
 */
using System;

namespace Entity.Models.View.ProdutoViewModel
{
    public class ConsultarGtinViewModel
    {
        public Guid Ide { get; set; }
        public string Codigo { get; set; }
        public string CodigoEAN { get; set; }
        public string Nome { get; set; }

        public ConsultarGtinViewModel(Guid ide, string codigo, string codigoEan, string nome)
        {
            Ide = ide;
            Codigo = codigo;
            CodigoEAN = codigoEan;
            Nome = nome;
        }
    }
}
