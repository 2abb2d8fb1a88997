/*
 * Declares AutoMapper rules for Carga_Tributaria: entity to CargaTributariaWebInputModel with
 * three renamed members, and CargaTributariaWebViewModel back to the entity.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class CargaTributariaMapper : Profile
    {
        public CargaTributariaMapper()
        {
            // Aliq_Nacional, Aliq_Importado and Data_Alteracao are paired by hand, and the other
            // members map by matching name.
            CreateMap<Carga_Tributaria, CargaTributariaWebInputModel>()
                .ForMember(produtoInputModel => produtoInputModel.AliqNacional, mapper => mapper
                    .MapFrom(produto => produto.Aliq_Nacional))
                .ForMember(produtoInputModel => produtoInputModel.AliqImportado, mapper => mapper
                    .MapFrom(produto => produto.Aliq_Importado))
                .ForMember(produtoInputModel => produtoInputModel.DataAlteracao, mapper => mapper
                    .MapFrom(produto => produto.Data_Alteracao));

            // With no ForMember here, only same-named members reach the entity.
            CreateMap<CargaTributariaWebViewModel, Carga_Tributaria>();
        }
    }
}
