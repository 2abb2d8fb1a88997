/*
 * Maps Filial_Foto to its web input model and from its web view model. Each direction pairs the
 * entity's Data_Alteracao with the models' DataAlteracao, while other members match by name.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class FilialFotoMapper : Profile
    {
        public FilialFotoMapper()
        {
            CreateMap<Filial_Foto, FilialFotoWebInputModel>().ForMember(filialFotoWebViewModel => filialFotoWebViewModel.DataAlteracao, mapper => mapper.MapFrom(filialFoto => filialFoto.Data_Alteracao));
            CreateMap<FilialFotoWebViewModel, Filial_Foto>().ForMember(filialFoto => filialFoto.Data_Alteracao, mapper => mapper.MapFrom(filialFotoWebViewModel => filialFotoWebViewModel.DataAlteracao));
        }
    }
}
