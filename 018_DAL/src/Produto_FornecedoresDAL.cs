/*
 * Repository for Produto_Fornecedores with Produto_FornecedoresDR, using only the inherited
 * DbRepository members.
 */
using DALCore.Databases;
using Entity;
using DAL.DataRecords;

namespace DAL
{
    public class Produto_FornecedoresDAL : DbRepository<Produto_Fornecedores, Produto_FornecedoresDR>
    {
    }
}
