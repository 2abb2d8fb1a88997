/*
 * Serializable response holding a single CaixaAberto flag, false when the JSON omits it.
 */
using EntityDroid;
using System;

namespace ApiDroid.Responses {
    [Serializable]
    public class CaixaAbertoMenuAdminResponseDroid : BaseResponseDroid {
        public bool CaixaAberto { get; set; }
    }
}
