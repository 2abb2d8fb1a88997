using ApiGalnoVia.InputModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class MesaMapper : Profile
    {
        public MesaMapper()
        {
            // The sector id is SetorIde locally and Setor__Ide on the web view model; the change
            // date is renamed too.
            CreateMap<ApiGalnoVia.ViewModel.MesaWebViewModel, Mesa>()
                .ForMember(mesa => mesa.Data_Alteracao, //o campo de destino
                    mapper => mapper.MapFrom(mesaViewModel => mesaViewModel.DataAlteracao))
                .ForMember(mesa => mesa.SetorIde, //o campo de destino
                    mapper => mapper.MapFrom(mesaViewModel => mesaViewModel.Setor__Ide)); //o campo origem

            // Renames mirror the incoming map so a table keeps its sector and change date across a
            // round trip.
            CreateMap<Mesa, MesaWebInputModel>()
                .ForMember(mesaInputModel => mesaInputModel.DataAlteracao, //o campo de destino
                    mapper => mapper.MapFrom(mesa => mesa.Data_Alteracao))
                .ForMember(mesaInputModel => mesaInputModel.Setor__Ide, //o campo de destino
                    mapper => mapper.MapFrom(mesa => mesa.SetorIde)); //o campo origem
        }
    }
}
