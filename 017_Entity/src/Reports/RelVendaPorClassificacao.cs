using System;

namespace Entity.Reports
{
    /// <summary>
    /// The sales by classification report; AGRUPAMENTO is the classification level it groups by.
    /// </summary>
    [Serializable]
    public class RelVendaPorClassificacao
    {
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
