/*
 * Builds a single shared AutoMapper instance with the movement-item and tax-operation profiles,
 * for use by the tax calculation.
 */
using AutoMapper;

namespace BLL.ImpostoBLL.Mappers
{
    static class BaseImpostoMapper
    {
        /// <summary>
        /// Null until Initialize runs, so callers must call Initialize before using it.
        /// </summary>
        public static AutoMapper.IMapper mappers;

        /// <summary>
        /// Only the first call builds the configuration; later calls keep the existing mapper.
        /// </summary>
        public static void Initialize()
        {
            if (mappers == null)
            {
                MapperConfiguration config = new MapperConfiguration(i =>
                {
                    //  CLASSE MAPPER

                    //  DFE
                    i.AddProfile<MovimentoProdutoMapper>();
                    i.AddProfile<ClasseImpostoOperacaoMapper>();
                });

                mappers = config.CreateMapper();
            }

        }
    }
}
