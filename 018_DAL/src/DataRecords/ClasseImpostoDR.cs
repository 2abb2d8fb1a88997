/*
 * Adds nothing to ClasseImpostoCoreDR; the base supplies all behaviour.
 */
namespace DAL.DataRecords {
    public class ClasseImpostoDR : DALCore.DataRecords.ClasseImpostoCoreDR {
    }
}
