using ApiGalnoVia.InputModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    /// <summary>
    /// Upload of the financial summary: the members have the same names on both sides.
    /// </summary>
    public class ResumoFinanceiroMapper : Profile
    {
        public ResumoFinanceiroMapper()
        {
            CreateMap<ResumoFinanceiro, ResumoFinanceiroWebInputModel>();
        }
    }
}
