/*
 * AutoMapper profile mapping bank-account movement entities to the input model, and view models
 * back to entities, purely by matching member names.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
  public class ContaBancariaMovMapper : Profile
  {
    public ContaBancariaMovMapper()
    {
      CreateMap<ContaBancariaMov, ContaBancariaMovWebInputModel>();
      CreateMap<ContaBancariaMovWebViewModel, ContaBancariaMov>();
    }
  }
}
