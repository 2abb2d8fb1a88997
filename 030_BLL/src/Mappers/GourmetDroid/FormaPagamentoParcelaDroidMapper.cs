/*
 * AutoMapper profile mapping FormaPagamentoParcelaDroidViewModel to FormaPagamentoParcela by name;
 * BaseGourmetDroidMapper registers it, and its condition skips null source members.
 */
using AutoMapper;
using BLL.Mappers.GourmetDroid;
using Entity;
using Entity.Models.View;
using Entity.Models.View.DroidViewModels;
using Util;

namespace BLL.Mappers.GourmetDroid
{
    public class FormaPagamentoParcelaDroidMapper : Profile
    {
        public FormaPagamentoParcelaDroidMapper()
        {
            CreateMap<FormaPagamentoParcelaDroidViewModel, FormaPagamentoParcela>();
        }
    }
}
