using ApiGalnoVia.InputModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    /// <summary>
    /// Upload of the sales summary: the members have the same names on both sides.
    /// </summary>
    public class ResumoVendasMapper : Profile
    {
        public ResumoVendasMapper()
        {
            CreateMap<ResumoVendas, ResumoVendasWebInputModel>();
        }
    }
}
