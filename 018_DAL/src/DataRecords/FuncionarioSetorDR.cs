/*
 * Declares FuncionarioSetorDR, which adds nothing and takes all of its behaviour from
 * FuncionarioSetorCoreDR.
 */
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class FuncionarioSetorDR : FuncionarioSetorCoreDR
    {

    }
}
