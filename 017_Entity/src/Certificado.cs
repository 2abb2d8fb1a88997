/*
 * Branch digital-certificate row holding the raw file bytes and its password, keyed by Ide with
 * the branch code as a column.
 */
namespace Entity {
    using System;
    using System.Data.Linq.Mapping;
    using Util;
    using Util.Commons.Attributes;
    using Util.Enumerators;

    using Util.Extensions;

    public class Certificado {

        [PrimaryKey]
        [TableField("ide")]
        public Guid Ide { get; set; }

        [TableField("status")]
        public int Status { get; set; }

        [TableField("data_alteracao")]
        public DateTime DataAlteracao { get; set; }

        [TableField("filial")]
        public int Filial__Codigo { get; set; }

        [TableField("certificado_file")]
        public Byte[] CertificadoFile { get; set; }

        [TableField("senha")]
        public String Senha { get; set; }

        public Boolean SaveWeb { get; set; }

        public Certificado()
            : base() {
            this.Ide = Guid.Empty;
            this.Status = (Int32)Registro.Status.Ativo;
            this.DataAlteracao = Tool.getDefaultDateTime();
            // Starts as an empty array, not null, so reading the length before a file is set does
            // not throw.
            this.CertificadoFile = new Byte[0];
            this.Senha = String.Empty;
            this.SaveWeb = false;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so all defaults are in place before the branch
        /// code is assigned.
        /// </summary>
        public Certificado(int filialCodigo)
            : this() {
            this.Filial__Codigo = filialCodigo;
        }

        /// <summary>
        /// Stores the caller's array reference as is, so later changes to that array also show
        /// here.
        /// </summary>
        public void setArquivoCertificado(Byte[] certificadoFile, String senha) {
            this.CertificadoFile = certificadoFile;
            this.Senha = senha;
        }
    }
}
