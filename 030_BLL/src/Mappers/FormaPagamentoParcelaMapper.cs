/*
 * Registers name-matched maps for FormaPagamentoParcela: entity to its web input model, and web
 * view model back to the entity.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class FormaPagamentoParcelaMapper : Profile
    {
        public FormaPagamentoParcelaMapper()
        {
            CreateMap<FormaPagamentoParcela, FormaPagamentoParcelaWebInputModel>();
            CreateMap<FormaPagamentoParcelaWebViewModel, FormaPagamentoParcela>();
        }
    }
}
