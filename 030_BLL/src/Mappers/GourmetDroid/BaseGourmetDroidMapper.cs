using AutoMapper;
using Entity;

namespace BLL.Mappers.GourmetDroid
{
    /// <summary>
    /// Holds one mapper for mobile-app data, built on first use, which skips null source members.
    /// </summary>
    class BaseGourmetDroidMapper
    {
        public static AutoMapper.IMapper mappers;

        public static void Initialize()
        {
            if (mappers == null)
            {
                MapperConfiguration config = new MapperConfiguration(i =>
                {
                    // The entity → view model maps are made on first use; a view model member the
                    // entity lacks (ContaBancariaDroidViewModel.Carteira) keeps its default.
                    i.ValidateInlineMaps = false;

                    //Condição para não mapear campos nulos

                    i.ForAllMaps(
                        (obj, configuration) =>
                        {
                            // Every member of every map gets the condition, so a null value in the
                            // app data leaves the destination value untouched.
                            configuration.ForAllMembers(
                            opts => opts.Condition((objSource, objDest, property) =>
                            {
                                // Only null is skipped; empty strings and zeros are still copied.
                                return property != null;
                            }));
                        }
                    );

                    // CLASSE MAPPER

                        //DROID
                    i.AddProfile<FormaPagamentoDroidMapper>();
                    i.AddProfile<FormaPagamentoParcelaDroidMapper>();
                    i.AddProfile<ContaBancariaDroidMapper>();
                    i.AddProfile<ContaBancariaCarteiraDroidMapper>();
                    i.AddProfile<AdministradoraCartaoDroidMapper>();
                    i.AddProfile<FilialDroidMapper>();
                });

                // Built once; profiles added after the first call are never registered.
                mappers = new AutoMapper.Mapper(config);
            }

        }
    }
}
