/*
 * Validates, saves and loads certificate records that belong to a branch (filial). save fills in
 * the Ide and change date for local saves, runs isValid, then passes the record to CertificadoDAL.
 * get reads the branch's record and skips deleted ones. The validators throw ExceptionFP at the
 * first failed check.
 */
using DAL;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Documents;
using Util.Extensions;
using Util.Exceptions;
using Util.Enumerators;
using DAL.DataRecords;
using Entity;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Security.Cryptography;

namespace BLL
{
    public class CertificadoBLL
    {
        public static void isValid(Certificado certificado)
        {
            if (certificado.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");
            if (certificado.CertificadoFile.isEmpty())
                throw new ExceptionFP("Não foi possível carregar o arquivo.");
            if (certificado.Filial__Codigo.isZero())
                throw new ExceptionFP("Filial é obrigatório.");
        }

        /// <summary>
        /// validade is only checked for emptiness here. It is not parsed as a date.
        /// </summary>
        public static void isValidExport(Certificado certificado, string nome, string validade)
        {
            if (certificado.Ide.isEmpty())
                throw new ExceptionFP("Filial não contém certificado importado");
            if (certificado.CertificadoFile.isEmpty())
                throw new ExceptionFP("Não foi possível carregar o arquivo.");
            if (nome.isEmpty())
                throw new ExceptionFP("Nome é obrigatório");
            if (validade.isEmpty())
                throw new ExceptionFP("Data inválida.");
        }

        public static void isValidImport(string senha)
        {
            if (senha.isEmpty())
                throw new ExceptionFP("Necessário informar senha para importação");
        }

        public static void save(Certificado certificado)
        {
            // These fields are only stamped outside sync-bridge mode. Records that arrive through
            // the bridge keep the Ide, DataAlteracao and SaveWeb they came with.
            if (Entity.Login.get.isNotSyncBridge())
            {
                certificado.Ide = certificado.Ide.genGuidIfEmpty();
                certificado.DataAlteracao = DateTime.Now;
                certificado.SaveWeb = false;
            }

            // Validation runs after the Ide is generated, so a local save with an empty Ide
            // passes. A bridge save with an empty Ide throws.
            isValid(certificado);
            new CertificadoDAL().save(certificado);
        }

        public static Certificado get(int filialCodigo)
        {
            var db = new CertificadoDAL();
            // Each filter matches one parameter below. Status uses not-equal against Apagado, so
            // deleted rows never match.
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Filial__Codigo)+ @") AND
                           " + SqlFilter.notEqual<int>(() => db.tbl.Status);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, filialCodigo),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt())
            };

            var certificado = db.get();
            // An empty Ide means no live row matched. The caller then gets a blank certificate
            // already tied to filialCodigo.
            if (certificado.Ide.isEmpty())
                certificado = new Certificado(filialCodigo);

            return certificado;
        }
    }
}
