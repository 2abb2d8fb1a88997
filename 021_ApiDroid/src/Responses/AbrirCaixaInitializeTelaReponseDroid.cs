/*
 * Response with CaixaPadrao__Ide, a PermitirDesmarcarImprimir flag and a Caixas list; the list is
 * null when the JSON omits it.
 */
using EntityDroid;
using System;
using System.Collections.Generic;

namespace ApiDroid.Responses {
    public class AbrirCaixaInitializeTelaReponseDroid : BaseResponseDroid {

        public Guid CaixaPadrao__Ide { get; set; }
        public bool PermitirDesmarcarImprimir { get; set; }
        
        public List<CaixaDroid> Caixas { get; set; }
    }
}
