/*
 * Builds one shared AutoMapper instance from both profiles the first time Initialize runs. Later
 * calls reuse it. Every map skips source members whose value is null, so mapping onto an existing
 * object keeps the destination's values for those members.
 */
using AutoMapper;

namespace BLL.ClubCotacao.Mappers
{
    internal class BaseClubCotacaoMapper
    {
        public static AutoMapper.IMapper mappers;

        public static void Initialize()
        {
            if (mappers == null)
            {
                MapperConfiguration cfg = new MapperConfiguration(i =>
                {
                    i.ForAllMaps((obj, configuration) =>
                    {
                        configuration.ForAllMembers(opts => opts.Condition((objSource, objDest, property) => property != null));
                    });

                    i.AddProfile<HeaderClubCotacaoMapper>();
                    i.AddProfile<PedidoClubCotacaoMapper>();
                });

                mappers = new Mapper(cfg);
            }
        }
    }
}
