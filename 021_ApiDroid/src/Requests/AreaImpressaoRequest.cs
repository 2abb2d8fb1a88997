/*
 * Request that sends a free-text kitchen message to a print area for a table and an employee.
 * fillMensagemCozinha sets all four fields in one call.
 */
using System;

namespace ApiDroid.Requests
{
    public class AreaImpressaoRequest : BaseEntity
    {
        public int NumeroMesa { get; set; }
        public Guid IdeArea { get; set; }
        public Guid IdeFuncionario { get; set; }

        public static AreaImpressaoRequest fillMensagemCozinha(string mensagem, int numeroMesa, Guid ide, Guid ideFuncionario) =>
            new AreaImpressaoRequest()
            {
                MensagemCozinha = mensagem,
                NumeroMesa = numeroMesa,
                IdeArea = ide,
                IdeFuncionario = ideFuncionario
            };

        /// <summary>
        /// Defaults to empty, so the message is never null when the object is built without the
        /// factory.
        /// </summary>
        public string MensagemCozinha { get; set; } = string.Empty;
    }
}
