/*
 * AutoMapper profile with two one-way maps: ProdutoPromocao entity to
 * ProdutoPromocaoWebInputModel, and ProdutoPromocaoWebViewModel back to the entity, both matched
 * purely by member name.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class ProdutoPromocaoMapper : Profile
    {
        public ProdutoPromocaoMapper()
        {
            CreateMap<ProdutoPromocao, ProdutoPromocaoWebInputModel>(); 
            CreateMap<ProdutoPromocaoWebViewModel, ProdutoPromocao>(); 
        }
    }
}
