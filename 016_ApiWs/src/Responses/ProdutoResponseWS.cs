/*
 * Response with product search view models and a count for mobile sync; produtos stays null and
 * CountSyncForMobile 0 from both constructors.
 */
using Entity.Models.View.ProdutoViewModel;
using System;
using System.Collections.Generic;

namespace ApiWs.Responses
{
    public class ProdutoResponseWs : BaseResponseWS
    {
        public List<ProdutoDroidPesquisaViewModel> produtos;
        public int CountSyncForMobile;

        public ProdutoResponseWs(Guid token)
        {
            Token = token;
        }

        public ProdutoResponseWs(Guid token, String error)
        {
            Token = token;
            Error = error;
        }
    }
}
