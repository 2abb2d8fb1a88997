using Util;
using Util.Extensions;
using System;

namespace Entity
{
    [Serializable]
    public class Cor
    {
        public Guid Ide { get; set; }

        /// <summary>
        /// Código da Cor que será inserido na unique do Produto_Grade
        /// </summary>
        public int Codigo { get; set; }

        /// <summary>
        /// Nome da Cor
        /// </summary>
        public string Nome { get; set; }

        /// <summary>
        /// Campo caso queira analisar qual a última vez que o registro foi alterado
        /// </summary>
        public DateTime DataAlteracao { get; set; }

        public int Status { get; set; }

        public bool SaveWeb { get; set; }

        public Cor() : base()
        {
            Codigo = 0;
            DataAlteracao = Tool.getDefaultDateTime();
            Nome = String.Empty;
            Status = Util.Enumerators.Registro.Status.Active.toInt();

            SaveWeb = false;
        }
    }
}
