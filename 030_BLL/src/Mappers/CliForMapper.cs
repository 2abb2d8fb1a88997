/*
 * AutoMapper profile that maps client and supplier entities to the web input model and maps the
 * web view model back to entities. The ForMember calls rename underscored entity columns to
 * camel-case properties. One member is paired with a differently named field instead of being
 * renamed.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
  public class CliForMapper : Profile
  {
    public CliForMapper()
    {
      // The model's Celular comes from the entity's Fax column, so whatever is stored in Fax is
      // what callers see as the mobile number.
      CreateMap<Cli_For, CliForWebInputModel>()
      .ForMember(cliForInputModel => cliForInputModel.Celular, mapper => mapper.MapFrom(cliFor => cliFor.Fax))
      .ForMember(cliForInputModel => cliForInputModel.TipoIe, mapper => mapper.MapFrom(cliFor => cliFor.Tipo_IE))
      .ForMember(cliForInputModel => cliForInputModel.NaoMalaDireta, mapper => mapper.MapFrom(cliFor => cliFor.Nao_Mala_Direta))
      .ForMember(cliForInputModel => cliForInputModel.DescPercentual, mapper => mapper.MapFrom(cliFor => cliFor.Desc_Percentual))
      .ForMember(cliForInputModel => cliForInputModel.TabelaObrigatoria__Ide, mapper => mapper.MapFrom(cliFor => cliFor.Tabela_Obrigatoria__Ide))
      .ForMember(cliForInputModel => cliForInputModel.VendedorObrigatorio__Ide, mapper => mapper.MapFrom(cliFor => cliFor.Vendedor_Obrigatorio__Ide))
      .ForMember(cliForInputModel => cliForInputModel.DiaBase, mapper => mapper.MapFrom(cliFor => cliFor.Dia_Base));
      // Celular is written back into Fax to round-trip the field. Fewer members are renamed here
      // than in the outgoing map, so any other entity member is filled only when the view model
      // has a member with the same name.
      CreateMap<CliForWebViewModel, Cli_For>()
      .ForMember(cliFor => cliFor.Fax, mapper => mapper.MapFrom(cliForInputModel => cliForInputModel.Celular))
      .ForMember(cliFor => cliFor.Tipo_IE, mapper => mapper.MapFrom(cliForInputModel => cliForInputModel.TipoIE))
      .ForMember(cliForInputModel => cliForInputModel.Nao_Mala_Direta, mapper => mapper.MapFrom(cliFor => cliFor.NaoMalaDireta))
      .ForMember(cliFor => cliFor.Tabela_Obrigatoria__Ide, mapper => mapper.MapFrom(cliForInputModel => cliForInputModel.TabelaObrigatoria__Ide))
      .ForMember(cliFor => cliFor.Vendedor_Obrigatorio__Ide, mapper => mapper.MapFrom(cliForInputModel => cliForInputModel.VendedorObrigatorio__Ide));
    }
  }
}
