/*
 * AutoMapper profile with two one-way maps: ProdutoPreco entity to ProdutoPrecoWebInputModel, and
 * ProdutoPrecoWebViewModel back to the entity, both matched by member name.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class ProdutoPrecoMapper : Profile
    {
        public ProdutoPrecoMapper()
        {
            CreateMap<ProdutoPreco, ProdutoPrecoWebInputModel>(); 
            CreateMap<ProdutoPrecoWebViewModel, ProdutoPreco>(); 
        }
    }
}
