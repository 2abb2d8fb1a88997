/*
 * AutoMapper profile mapping Movimento_Produto to MovimentoProdutoDFe and back, so that calculated
 * values return by member name.
 */
using AutoMapper;
using DFe.Entity;
using Entity;


namespace BLL.ImpostoBLL.Mappers
{
    public class MovimentoProdutoMapper : Profile
    {
        public MovimentoProdutoMapper()
        {
            CreateMap<Movimento_Produto, MovimentoProdutoDFe>();
            CreateMap<MovimentoProdutoDFe, Movimento_Produto>();
        }
    }
}
