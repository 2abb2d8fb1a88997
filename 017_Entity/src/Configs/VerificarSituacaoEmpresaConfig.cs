/*
 * Holds whether the partner is blocked and when that was last checked. TELA and CONFIG are
 * constants, and a new instance starts unblocked with the default date.
 */
using System;
using Util;
using Util.Enumerators;

namespace Entity.Configs
{
    public class VerificarSituacaoEmpresaConfig
    {
        public const string TELA = "VERIFICAR_SITUACAO_EMPRESA";
        public const string CONFIG = "BLOQUEADO";

        public Boolean BloquearPartner { get; set; }
        public DateTime UltimaVerificacao { get; set; }

        public VerificarSituacaoEmpresaConfig()
        {
            BloquearPartner = false;
            UltimaVerificacao = Util.Tool.getDefaultDateTime();
        }
    }
}
