using System;
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using static Util.Extensions.SqlDataReaderExtension;
using Entity;
using Entity.Sped.ViewModel;

namespace DAL.DataRecords {

    /// <summary>
    /// Data record da entidade de dom√≠nio: Cor&lt;br /&gt;
    /// Implementa o tratamento de persist√™ncia da entidade Cor no banco de dados, instruindo o DataHelper em suas
    /// opera√ß√µes de SELECT, INSERT, UPDATE e DELETE.
    /// &lt;p /&gt;
    /// Informa√ß√µes do banco de dados da entidade Cor.&lt;br /&gt;
    /// Tabela: &lt;b&gt;Cor&lt;/b&gt;&lt;br /&gt;
    /// Chave prim√°ria: &lt;b&gt;Codigo&lt;/b&gt;&lt;br /&gt;
    /// </summary>
    public class CorDR : CorCoreDR {
        #region Select para popular combos
        /// <summary>
        /// Utilizar o m√©todo: selectHasCombo ap√≥s istanciar
        /// Popula os campos utilizados no combo
        /// </summary>
        public void buildIndexForSelecaoGrade(SqlDataReader dr) {
            // Resolves every column of the base Cor record, so the combo query must select all
            // fields that fill reads or the index lookup has nothing to bind to.
            this.buildIndex(dr);
        }

        /// <summary>
        /// Utilizar o m√©todo: selectHasCombo ap√≥s istanciar
        /// Preenche a entidade Cor com o valor que ir√° popular o combobox
        /// </summary>
        public Cor fillForSelecaoGrade(SqlDataReader dr) {
            // Reuses the full fill, so the reader must be positioned on a row whose columns were
            // indexed by buildIndexForSelecaoGrade.
            return this.fill(dr);
        }
        #endregion

        #region M√©todos Gerados para Sped

        #region SELECT
        /// <summary>
        /// Only Nome is indexed here, so fillForSped reads just that column and selectForSped must
        /// produce it.
        /// </summary>
        public void buildIndexForSped(SqlDataReader dr) {
            Nome = SqlFunction.getIndex(() => Nome, dr);
        }

        /// <summary>
        /// Returns a Sped view model holding only the colour name, not a Cor entity.
        /// </summary>
        public CorSpedViewModel fillForSped(SqlDataReader dr) {
            CorSpedViewModel _cor = new CorSpedViewModel();
            _cor.Nome = dr.toString(Nome);
            return _cor;
        }

        public String selectForSped() {
            // Falls back to an empty field list when SqlField.get returns null, so callers
            // concatenate without a null check.
            return SqlField.get(() => Nome) ?? "";
        }
        #endregion

        #endregion
    }
}
