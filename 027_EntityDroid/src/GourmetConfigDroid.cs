/*
 * Holds IdeSetor and IdeTabelaPreco Guids plus an Ordem string that starts empty.
 */
using System;

namespace EntityDroid
{
    public class GourmetConfigDroid
    {
        public Guid IdeSetor { get; set; }
        public string Ordem { get; set; }
        public Guid IdeTabelaPreco { get; set; }
        public GourmetConfigDroid() => this.Ordem = string.Empty;
    }
}
