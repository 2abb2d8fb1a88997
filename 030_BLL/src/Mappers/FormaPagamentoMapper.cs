/*
 * Name-matched maps for FormaPagamento: entity to its web input model, and web view model back to
 * entity.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class FormaPagamentoMapper : Profile
    {
        public FormaPagamentoMapper()
        {
            CreateMap<FormaPagamento, FormaPagamentoWebInputModel>();
            CreateMap<FormaPagamentoWebViewModel, FormaPagamento>();
        }
    }
}
