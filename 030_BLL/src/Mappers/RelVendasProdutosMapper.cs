/*
 * One-way AutoMapper map from the RelVendasProdutos entity to its web input model, matched by
 * member name.
 */
using ApiGalnoVia.InputModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class RelVendasProdutosMapper : Profile
    {
        public RelVendasProdutosMapper()
        {
            CreateMap<RelVendasProdutos, RelVendasProdutosWebInputModel>();
        }
    }
}
