/*
 * Record tying a Funcionario__Ide to a favourite report through both an int RelatorioId and a
 * CustomReport__Ide.
 */
using System;
using Util;
using Util.Extensions;
using Util.Enumerators;

namespace Entity {
    public class FuncionarioRelatorioFavorito {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid Funcionario__Ide { get; set; }
        public int RelatorioId { get; set; }
        public Guid CustomReport__Ide { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        public FuncionarioRelatorioFavorito() {
            // The chained assignment sets all three Guids to Guid.Empty, and Id and RelatorioId
            // are zeroed the same way below.
            Ide =
                Funcionario__Ide =
                CustomReport__Ide = Guid.Empty;
            Id = RelatorioId = 0;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Aberto.toInt();
        }
    }
}
