using ApiImendes.Enums;
using System;
using System.Collections.Generic;

namespace ApiImendes.Responses
{
    /// <summary>
    /// Products whose taxation the service changed lately.
    /// </summary>
    public class AlteradosResponse
    {
        public CabecalhoResponse cabecalho { get; set; }
        public List<ProdutoAlteradoResponse> produto { get; set; }

        public AlteradosResponse()
        {
            cabecalho = new CabecalhoResponse();
            produto = new List<ProdutoAlteradoResponse>();
        }
    }

    public class ProdutoAlteradoResponse
    {
        public string codigo { get; set; }
        public string descricao { get; set; }
    }

    /// <summary>
    /// Products found by description (their service code in id).
    /// </summary>
    public class DescrProdutosResponse
    {
        public CabecalhoResponse cabecalho { get; set; }
        public DescrProdutos.Produto[] produto { get; set; }

        public DescrProdutosResponse()
        {
            cabecalho = new CabecalhoResponse();
            produto = new DescrProdutos.Produto[0];
        }
    }

    public class RemoveDevolvidosResponse
    {
        public CabecalhoResponse cabecalho { get; set; }
    }

    /// <summary>
    /// Reply of the version 3 login: the token for the calls that follow.
    /// </summary>
    public class LoginResponseV30
    {
        public string token { get; set; }
    }
}

namespace ApiImendes.Responses.DescrProdutos
{
    public class Produto
    {
        public int id { get; set; }
        public string descricao { get; set; }
        public string ncm { get; set; }
    }
}

namespace ApiImendes.Responses.HistoricoAcesso
{
    /// <summary>
    /// The branch's use of the service (detalhes) and the products it gave back (prodDevolvidos).
    /// </summary>
    public class HistoricoAcessoResponse
    {
        public CabecalhoResponse cabecalho { get; set; }
        public List<HistoricoAcessoDetalhe> detalhes { get; set; }
        public List<ProdutoDevolvido> prodDevolvidos { get; set; }

        public HistoricoAcessoResponse()
        {
            cabecalho = new CabecalhoResponse();
            detalhes = new List<HistoricoAcessoDetalhe>();
            prodDevolvidos = new List<ProdutoDevolvido>();
        }
    }

    public class HistoricoAcessoDetalhe
    {
        public DateTime data { get; set; }
        public string descricao { get; set; }
    }

    /// <summary>
    /// A product the service gave back, with the reason code.
    /// </summary>
    public class ProdutoDevolvido
    {
        public string id { get; set; }
        public string codigo { get; set; }
        public int motivo { get; set; }

        public MotivoDevolucaoType? MotivodevolucaoType() => Enum.IsDefined(typeof(MotivoDevolucaoType), motivo) ? (MotivoDevolucaoType)motivo : (MotivoDevolucaoType?)null;
    }
}
