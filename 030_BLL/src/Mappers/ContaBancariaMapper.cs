/*
 * AutoMapper profile mapping bank-account entities to the input model, and view models back to
 * entities, purely by matching member names.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
  public class ContaBancariaMapper : Profile
  {
    public ContaBancariaMapper()
    {
      CreateMap<ContaBancaria, ContaBancariaWebInputModel>();
      CreateMap<ContaBancariaWebViewModel, ContaBancaria>();
    }
  }
}
