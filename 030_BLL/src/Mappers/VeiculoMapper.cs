/*
 * AutoMapper profile that converts Veiculo to VeiculoWebInputModel, and VeiculoWebViewModel back
 * to Veiculo. It pairs the underscored entity members with their PascalCase counterparts, and
 * every other member maps by an identical name.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    class VeiculoMapper : Profile
    {
        public VeiculoMapper()
        {
            // Only the four renamed members need ForMember; for example, Ano_Modelo feeds
            // AnoModelo and Placa_UF feeds PlacaUf.
            CreateMap<Veiculo, VeiculoWebInputModel>()
                .ForMember(veiculoInputModel => veiculoInputModel.AnoModelo, mapper => mapper.MapFrom(veiculo => veiculo.Ano_Modelo))
                .ForMember(veiculoInputModel => veiculoInputModel.AnoFabricacao, mapper => mapper.MapFrom(veiculo => veiculo.Ano_Fabricacao))
                .ForMember(veiculoInputModel => veiculoInputModel.DataAlteracao, mapper => mapper.MapFrom(veiculo => veiculo.Data_Alteracao))
                .ForMember(veiculoInputModel => veiculoInputModel.PlacaUf, mapper => mapper.MapFrom(veiculo => veiculo.Placa_UF));

            // The reverse map starts from VeiculoWebViewModel, not from the input model, and
            // repeats the same four pairings in the opposite direction.
            CreateMap<VeiculoWebViewModel, Veiculo>()
                .ForMember(veiculo => veiculo.Ano_Modelo, mapper => mapper.MapFrom(veiculoViewModel => veiculoViewModel.AnoModelo))
                .ForMember(veiculo => veiculo.Ano_Fabricacao, mapper => mapper.MapFrom(veiculoWebViewModel => veiculoWebViewModel.AnoFabricacao))
                .ForMember(veiculo => veiculo.Data_Alteracao, mapper => mapper.MapFrom(veiculoWebViewModel => veiculoWebViewModel.DataAlteracao))
                .ForMember(veiculo => veiculo.Placa_UF, mapper => mapper.MapFrom(veiculoWebViewModel => veiculoWebViewModel.PlacaUf));
        }
    }
}
