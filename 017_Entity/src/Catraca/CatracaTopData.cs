using System;
using Util.Enumerators;
using Util.Extensions;

namespace Entity.Catraca
{
    /// <summary>
    /// A turnstile of the TopData make as the turnstile settings keep it (a JSON list in the
    /// configuration).
    /// </summary>
    [Serializable]
    public class CatracaTopData
    {
        public int Numero { get; set; }
        public int Status { get; set; }

        public CatracaTopData()
        {
            Status = Registro.Status.Ativo.toInt();
        }
    }
}
