using ApiGalnoVia.InputModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    /// <summary>
    /// Both directions rename the change date and the branch field; the branch is Filial locally
    /// and Filial__Codigo on the web models.
    /// </summary>
    internal class KeysMapper : Profile
    {
        public KeysMapper()
        {
            CreateMap<Keys, KeysWebInputModel>()
                .ForMember(keysInputModel => keysInputModel.DataAlteracao, //o campo de destino
                    mapper => mapper.MapFrom(keys => keys.Data_Alteracao)) //o campo origem
                .ForMember(keysInputModel => keysInputModel.Filial__Codigo, //o campo de destino
                    mapper => mapper.MapFrom(keys => keys.Filial)); //o campo origem

            // Mirrors the outgoing map, so a key sent and received back keeps its branch and
            // change date.
            CreateMap<ApiGalnoVia.ViewModel.KeysWebViewModel, Keys>()
                .ForMember(keys => keys.Data_Alteracao, //o campo de destino
                    mapper => mapper.MapFrom(keysViewModel => keysViewModel.DataAlteracao)) //o campo origem
                .ForMember(keys => keys.Filial, //o campo de destino
                    mapper => mapper.MapFrom(keysViewModel => keysViewModel.Filial__Codigo)); //o campo origem
        }
    }
}
