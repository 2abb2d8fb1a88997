/*
 * Maps the ElneMex product input model onto the TelriBex product entity, matching members by
 * AutoMapper's default name convention.
 */
using ApiTelriBex.Entities;
using AutoMapper;
using Entity.Models.Input.ElneMexInputModels;

namespace BLL.TelriBex.Mappers
{
    internal class ProdutoElneMexMapper : Profile
    {
        public ProdutoElneMexMapper()
        {
            CreateMap<ProdutoElneMexInputModel, ProdutoElneMex>();
        }
    }
}
