using ApiGalnoVia.InputModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    internal class MarcaMapper : Profile
    {
        public MarcaMapper()
        {
            // Data_Alteracao locally is DataAlteracao on the web; other members are matched by
            // name.
            CreateMap<Marca, MarcaWebInputModel>()
                .ForMember(marcaInputModel => marcaInputModel.DataAlteracao, //o campo de destino
                    mapper => mapper.MapFrom(marca => marca.Data_Alteracao)); //o campo origem

            // Reverse of the outgoing map, so the change date survives a round trip.
            CreateMap<ApiGalnoVia.ViewModel.MarcaWebViewModel, Marca>()
                .ForMember(marca => marca.Data_Alteracao, //o campo de destino
                    mapper => mapper.MapFrom(marcaViewModel => marcaViewModel.DataAlteracao)); //o campo origem
        }
    }
}
