/*
 * Serializable record that stores a product description with start and end dates, linked to its
 * product by Produto__Ide, along with status and sync fields.
 */
using System;

namespace Entity
{
    [Serializable]
    public class HistoricoDescricaoProduto
    {
        public Guid Ide { get; set; }
        public Guid Produto__Ide { get; set; }
        public DateTime DataInicio { get; set; }
        public DateTime DataFim { get; set; }
        public string Descricao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
        
        public DateTime DataAlteracao { get; set; }

        public HistoricoDescricaoProduto()
        {
            Ide = Produto__Ide = Guid.Empty;
            DataFim = DataInicio = DataAlteracao = Util.Tool.getDefaultDateTime();
            Descricao = string.Empty;
            Status = Util.Extensions.EnumExtension.toInt(Util.Enumerators.Registro.Status.NORMAL);
            SaveWeb = false;
            
        }
        /// <summary>
        /// A DataFim equal to Tool's default date shows as empty text. Any other value is formatted
        /// by DateTime.ToString in the current culture.
        /// </summary>
        public string DataFimString => DataFim.Equals(Util.Tool.getDefaultDateTime()) ? "" : DataFim.ToString();
    }
}
