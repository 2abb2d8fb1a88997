/*
 * Builds one shared AutoMapper instance on the first Initialize call, holding the ElneMex product
 * profile. Every map skips members whose source value is null, so the destination keeps its
 * current value for them.
 */
using AutoMapper;

namespace BLL.TelriBex.Mappers
{
    internal class BaseTelriBexMapper
    {
        public static IMapper mappers;

        public static void Initialize()
        {
            if (mappers == null)
            {
                var mapperConfiguration = new MapperConfiguration(i =>
                {
                    i.ForAllMaps((obj, configuration) =>
                        configuration.ForAllMembers(opts => opts.Condition((objSource, objDest, property) => property != null)));

                    i.AddProfile<ProdutoElneMexMapper>();
                });

                mappers = new Mapper(mapperConfiguration);
            }
        }
    }
}
