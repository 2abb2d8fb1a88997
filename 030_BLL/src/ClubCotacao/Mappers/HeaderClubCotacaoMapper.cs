/*
 * Declares the maps from the quotation input models to the request, store and product types sent
 * to the Club Cotacao API.
 */
using ApiClubCotacao.Entities;
using ApiClubCotacao.Requests;
using AutoMapper;
using Entity.Models.Input.ClubCotacaoInputModels;

namespace BLL.ClubCotacao.Mappers
{
    internal class HeaderClubCotacaoMapper : Profile
    {
        public HeaderClubCotacaoMapper()
        {
            CreateMap<HeaderCotacaoInputModel, CotacaoRequest>();
            CreateMap<StoreClubCotacaoInputModel, Store>();
            CreateMap<ProdutoCotacaoInputModel, ProdutoClubCotacao>();
        }
    }
}
