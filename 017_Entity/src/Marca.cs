/*
 * Holds a brand record. The constructor starts it active, with an empty Ide, code 0 and Tool's
 * default date.
 */
using System;

namespace Entity
{
    [Serializable]
    public class Marca
    {
        public Guid Ide { get; set; 	}
        public int Codigo { get; set; 	}
        public string Nome { get; set; 	}
        public DateTime Data_Alteracao { get; set; 	}
        public int Status { get; set; 	}
        public bool SaveWeb { get; set; 	}

        public Marca()
        {
            Ide = Guid.Empty;
            Codigo = 0;
            Nome = string.Empty;
            Data_Alteracao = Util.Tool.getDefaultDateTime();
            Status = (int)Util.Enumerators.Registro.Status.Ativo;
            SaveWeb = false;
        }
    }
}
