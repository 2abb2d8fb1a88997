using ApiGalnoVia.InputModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class IcmsUfsMapper : Profile
    {
        public IcmsUfsMapper()
        {
            // Only the change date is renamed; every other member must keep the same name on both
            // sides.
            CreateMap<ApiGalnoVia.ViewModel.IcmsUfsWebViewModel, ICMS_UFs>()
                .ForMember(icmsUfs => icmsUfs.Data_Alteracao, //o campo de destino
                    mapper => mapper.MapFrom(icmsUfsViewModel => icmsUfsViewModel.DataAlteracao)); //o campo origem

            // The change date goes back out under the name the web input model expects.
            CreateMap<ICMS_UFs, IcmsUfsWebInputModel>()
                .ForMember(icmsUfsInputModel => icmsUfsInputModel.DataAlteracao, //o campo de destino
                    mapper => mapper.MapFrom(icmsUfs => icmsUfs.Data_Alteracao)); //o campo origem
        }
    }
}
