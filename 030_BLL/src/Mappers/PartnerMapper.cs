/*
 * Maps Partner entities to input models and view models back to entities. Two entity members have
 * underscored names, the change date and Bloquear_Boleto, and both are paired explicitly in each
 * direction so that both maps set them. All other members rely on AutoMapper's name matching.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class PartnerMapper : Profile
    {
        public PartnerMapper()
        {
            CreateMap<Partner, PartnerWebInputModel>()
                .ForMember(partnerInputModel => partnerInputModel.DataAlteracao, mapper => mapper.MapFrom(partner => partner.Data_Alteracao))
                .ForMember(partnerInputModel => partnerInputModel.BloquearBoleto, mapper => mapper.MapFrom(partner => partner.Bloquear_Boleto));

            CreateMap<PartnerWebViewModel, Partner>()
                .ForMember(partner => partner.Data_Alteracao, mapper => mapper.MapFrom(partnerViewModel => partnerViewModel.DataAlteracao))
                .ForMember(partner => partner.Bloquear_Boleto, mapper => mapper.MapFrom(partnerViewModel => partnerViewModel.BloquearBoleto));
        }
    }
}
