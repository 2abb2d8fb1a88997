/*
 * Two one-way AutoMapper maps: Tamanho entity to TamanhoWebInputModel, and TamanhoWebViewModel
 * back to the entity, matched by name.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class TamanhoMapper : Profile
    {
        public TamanhoMapper()
        {
            CreateMap<Tamanho, TamanhoWebInputModel>(); 
            CreateMap<TamanhoWebViewModel, Tamanho>(); 
        }
    }
}
