/*
 * Tracks, for one movement product, whether stock was effected or reversed, both locally and on
 * the bridge, as four separate flags. All flags start false, and Ide starts as Guid.Empty.
 */
using System;

namespace Entity.Models.Input.MovimentoProdutoInputModels
{
    [Serializable]
    public class MovimentoProdutoSyncBridgeViewModel
    {
        public Guid Ide { get; set; }
        public bool EfetivadoEstoque { get; set; }
        public bool EfetivadoEstoqueBridge { get; set; }
        public bool DesefetivadoEstoque { get; set; }
        public bool DesefetivadoEstoqueBridge { get; set; }

        public MovimentoProdutoSyncBridgeViewModel()
        {
            Ide = Guid.Empty;
            EfetivadoEstoqueBridge = EfetivadoEstoque = DesefetivadoEstoqueBridge = DesefetivadoEstoque = false;
        }
    }
}
