/*
 * Pairs a total's label with its value, both held as text.
 */
using System;

namespace Entity
{
    [Serializable]
    public class Totais_Movimento
    {
        public string Descricao { get; set; }
        public string Valor { get; set; }
    }
}
