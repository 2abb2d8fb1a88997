using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// A report layout kept in the database (the report file's bytes), used to print labels,
    /// invoices, carnês and DAVs; Tipo says which.
    /// </summary>
    [Serializable]
    public class EtiquetaReport
    {
        public enum TIPO
        {
            NONE = 0,
            TIPO_ETIQUETA = NONE,
            Principal = 1,
            Entrega = 2,
            NFe = 3,
            Carne = 4,
            CARNE_RAPIDO = Carne,
            DAV = 5,
            OS = 6,
            Produto = Principal
        }

        public Guid Ide { get; set; }
        public string Nome { get; set; }
        public int Tipo { get; set; }
        public byte[] Report { get; set; }
        public bool PreVisualizar { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        public EtiquetaReport()
        {
            Ide = Guid.Empty;
            Nome = string.Empty;
            Tipo = TIPO.NONE.toInt();
            PreVisualizar = false;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Ativo.toInt();
            SaveWeb = false;
        }

        // The printer, the DAV kind and the photo options of a label layout (columns of EtiquetaReport).
        public string Impressora { get; set; } = string.Empty;
        public int TipoDav { get; set; }
        public bool CarregarFotos { get; set; }
        public bool CarregarFotosDoProduto { get; set; }

        public bool isTipoNfe() => Tipo.Equals(TIPO.NFe.toInt());
        public bool isTipoCarne() => Tipo.Equals(TIPO.Carne.toInt());
        public bool isTipoEntrega() => Tipo.Equals(TIPO.Entrega.toInt());
        public bool isEtiqueta() => Tipo.Equals(TIPO.TIPO_ETIQUETA.toInt());
    }
}
