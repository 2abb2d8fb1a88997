/*
 * Pairs a product total's label with its value, both held as text.
 */
using System;

namespace Entity
{
    [Serializable]
    public class Totais_Movimento_Produto
    {
        public string Descricao { get; set; }
        public string Valor { get; set; }
    }
}
