/*
 * Sets up AutoMapper maps between Configuracao and its web models; only the modification date
 * needs an explicit rename.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class ConfiguracaoMapper : Profile
    {
        public ConfiguracaoMapper()
        {
            // Data_Alteracao becomes DataAlteracao, and all other members pair by name.
            CreateMap<Configuracao, ConfiguracaoWebInputModel>()
                .ForMember(configuracaoWebViewModel => configuracaoWebViewModel.DataAlteracao, mapper => mapper
                    .MapFrom(configuracao => configuracao.Data_Alteracao));

            // The same rename is applied in reverse when the view model is written into the
            // entity.
            CreateMap<ConfiguracaoWebViewModel, Configuracao>()
                .ForMember(configuracao => configuracao.Data_Alteracao, mapper => mapper
                    .MapFrom(configuracaoWebViewModel => configuracaoWebViewModel.DataAlteracao));
        }
    }
}
