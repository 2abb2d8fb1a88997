using System;

namespace Entity.Reports
{
    /// <summary>
    /// A class of the level the sales by classification report groups by (AGRUPAMENTO): its code,
    /// name and the quantity and value sold, net of returns.
    /// </summary>
    [Serializable]
    public class RelVendaPorClassificacao
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public decimal Qtde { get; set; }
        public decimal Valor { get; set; }

        public RelVendaPorClassificacao()
        {
            Nome = string.Empty;
        }

        public enum AGRUPAMENTO
        {
            CLASSE = 1,
            SUBCLASSE = 2,
            GRUPO = 3,
            FAMILIA = 4,
            MARCA = 5
        }
    }
}
