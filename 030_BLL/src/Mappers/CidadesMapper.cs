/*
 * AutoMapper profile that turns city entities into the web input model and turns the web view
 * model back into entities. Both maps rename the underscored entity columns (UF code, city code,
 * change date) to the camel-case model properties.
 */
using Entity;
using ApiGalnoVia.InputModel;
using AutoMapper;
using ApiGalnoVia.ViewModel;
namespace BLL.Mappers
{
  public class CidadesMapper : Profile
  {
    public CidadesMapper()
    {
      // Only these three members differ in name, so only they need ForMember; AutoMapper pairs
      // every other member by identical name.
      CreateMap<Cidades, CidadesWebInputModel>()
      .ForMember(cidadeInputModel => cidadeInputModel.CodigoUf, mapper => mapper.MapFrom(cidade => cidade.Cod_UF))
      .ForMember(cidadeInputModel => cidadeInputModel.CodigoCidade, mapper => mapper.MapFrom(cidade => cidade.Cod_Cidade))
      .ForMember(cidadeInputModel => cidadeInputModel.DataAlteracao, mapper => mapper.MapFrom(cidade => cidade.Data_Alteracao));
      CreateMap<CidadesWebViewModel, Cidades>()
      .ForMember(cidade => cidade.Cod_UF, mapper => mapper.MapFrom(cidadeInputModel => cidadeInputModel.CodigoUf))
      .ForMember(cidade => cidade.Cod_Cidade, mapper => mapper.MapFrom(cidadeInputModel => cidadeInputModel.CodigoCidade))
      .ForMember(cidade => cidade.Data_Alteracao, mapper => mapper.MapFrom(cidadeInputModel => cidadeInputModel.DataAlteracao));
    }
  }
}
