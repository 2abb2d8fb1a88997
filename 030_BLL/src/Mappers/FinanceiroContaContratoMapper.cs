/*
 * Registers name-matched maps for FinanceiroContaContrato: entity to web input model, and web view
 * model back to the entity.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class FinanceiroContaContratoMapper : Profile
    {
        public FinanceiroContaContratoMapper()
        {
            CreateMap<FinanceiroContaContrato, FinanceiroContaContratoWebInputModel>();
            CreateMap<FinanceiroContaContratoWebViewModel, FinanceiroContaContrato>();
        }
    }
}
