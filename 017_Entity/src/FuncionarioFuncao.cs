/*
 * Serializable FuncionarioFuncao record whose constructor sets ids and code to zero, Nome,
 * CnpjSindicato and CodigoCbo to empty strings, the Guid to empty, the date to the Tool default
 * and the status to open.
 */
using System;
using Util;
using Util.Extensions;
using Util.Enumerators;

namespace Entity {
    [Serializable]
    public class FuncionarioFuncao {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public string CnpjSindicato { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public string CodigoCbo { get; set; }

        public FuncionarioFuncao() {
            Ide = Guid.Empty;
            Id = 0;
            Codigo = 0;
            Nome = string.Empty;
            CnpjSindicato = string.Empty;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Aberto.toInt();
            CodigoCbo = string.Empty;
        }
    }
}
