/*
 * Two response types: one lists print-area output configs, the other lists table wrappers plus a
 * single selected table; every constructor starts its list empty, and the error constructors also
 * record an error text.
 */
using Entity;
using System;
using System.Collections.Generic;

namespace ApiWs.Responses
{
    public class AreaImpressaoResponseWS : BaseResponseWS
    {
        public List<Entity.Configs.AreaImpressaoSaidaConfig> AreasImpressao { get; set; }

        public AreaImpressaoResponseWS(Guid token)
        {
            AreasImpressao = new List<Entity.Configs.AreaImpressaoSaidaConfig>();
            Token = token;
        }

        /// <summary>
        /// Same as the token constructor, plus the error text.
        /// </summary>
        public AreaImpressaoResponseWS(Guid token, string error)
        {
            AreasImpressao = new List<Entity.Configs.AreaImpressaoSaidaConfig>();
            Token = token;
            Error = error;
        }
    }

    public class MesaResponseWS : BaseResponseWS
    {
        public List<MesaWrapper> Mesas { get; set; }
        /// <summary>
        /// Mesa stays null from both constructors; only Mesas is created.
        /// </summary>
        public MesaWrapper Mesa { get; set; }

        public MesaResponseWS(Guid token)
        {
            Mesas = new List<MesaWrapper>();
            Token = token;
        }

        public MesaResponseWS(Guid token, string error)
        {
            Token = token;
            Error = error;
            Mesas = new List<MesaWrapper>();
        }
    }
}
