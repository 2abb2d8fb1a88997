/*
 * AutoMapper profile that copies a ClasseImpostoOperacao into ClasseImpostoOperacaoDFe by matching
 * member names.
 */
using AutoMapper;
using DFe.Entity;
using Entity;

namespace BLL.ImpostoBLL.Mappers
{
    public class ClasseImpostoOperacaoMapper : Profile
    {
        public ClasseImpostoOperacaoMapper()
        {
            CreateMap<ClasseImpostoOperacao, ClasseImpostoOperacaoDFe>();
        }
    }
}
