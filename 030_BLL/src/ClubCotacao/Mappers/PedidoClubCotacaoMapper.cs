/*
 * Declares maps from the Club Cotacao API's order responses and their nested provider, store,
 * item, product and integration types to view models. The maps are member-to-member, so nested
 * response objects are converted through their own maps here.
 */
using ApiClubCotacao.Entities;
using ApiClubCotacao.Responses;
using AutoMapper;
using Entity.Models.View.ClubCotacaoViewModels;

namespace BLL.ClubCotacao.Mappers
{
    public class PedidoClubCotacaoMapper : Profile
    {
        public PedidoClubCotacaoMapper()
        {
            CreateMap<DataHeaderPedido, DataHeaderClubCotacaoViewModel>();
            CreateMap<PedidoBaseResponse, PedidoClubCotacaoBaseViewModel>();
            CreateMap<HeaderPedidoClubResponse, HeaderPedidoClubCotacaoViewModel>();
            CreateMap<Provider, ProviderClubCotacaoViewModel>();
            CreateMap<Store, StoreClubCotacaoViewModel>();
            CreateMap<itemPedido, ItemPedidoClubCotacaoViewModel>();
            CreateMap<product, ProductClubCotacaoViewModel>();
            CreateMap<PedidoClubResponse, PedidoClubCotacaoViewModel>();
            CreateMap<Integrated, IntegratedClubCotacaoViewModel>();
        }
    }
}
