/*
 * Two one-way AutoMapper maps: TabelaPreco entity to TabelaPrecoWebInputModel, and
 * TabelaPrecoWebViewModel back to the entity, matched by name.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class TabelaPrecoMapper : Profile
    {
        public TabelaPrecoMapper()
        {
            CreateMap<TabelaPreco, TabelaPrecoWebInputModel>(); 
            CreateMap<TabelaPrecoWebViewModel, TabelaPreco>(); 
        }
    }
}
