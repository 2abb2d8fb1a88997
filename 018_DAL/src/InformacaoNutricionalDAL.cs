/*
 * Declares the InformacaoNutricional repository and an InformacaoNutricionalDR that takes
 * everything from InformacaoNutricionalCoreDR without change.
 */
using DALCore.Databases;
using DALCore.DataRecords;
using Entity;

namespace DAL
{
    public class InformacaoNutricionalDAL : DbRepository<InformacaoNutricional, InformacaoNutricionalDR>
    {
    }

    public class InformacaoNutricionalDR : InformacaoNutricionalCoreDR
    {
    }
}
