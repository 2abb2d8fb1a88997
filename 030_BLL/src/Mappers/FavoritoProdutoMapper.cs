using ApiGalnoVia.InputModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    /// <summary>
    /// Upload of favourite products: the members have the same names on both sides.
    /// </summary>
    public class FavoritoProdutoMapper : Profile
    {
        public FavoritoProdutoMapper()
        {
            CreateMap<Favorito_Produto, FavoritoProdutoWebInputModel>();
        }
    }
}
