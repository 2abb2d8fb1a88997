/*
 * Pairs a target CFOP code with a list of operation identifiers.
 */
using System;
using System.Collections.Generic;

namespace Entity.Models.Input.CfopInputModels
{
    public class CfopOperacoesInputModel
    {
        public int CfopDestino { get; set; }
        public List<Guid> Operacoes { get; set; }
    }
}
