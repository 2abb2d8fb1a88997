/*
 * Data for the open-caixa screen: default caixa id, available caixas, and whether printing may be
 * unchecked; Caixas starts null.
 */
using Entity;
using System;
using System.Collections.Generic;

namespace ApiWs.Responses
{
    public class AbrirCaixaInitializeTelaResponseWs : BaseResponseWS
    {
        public Guid CaixaPadrao__Ide { get; set; }
        public Boolean PermitirDesmarcarImprimir { get; set; }
        public List<Caixa> Caixas { get; set; }

        public AbrirCaixaInitializeTelaResponseWs()
        { }
    }
}
