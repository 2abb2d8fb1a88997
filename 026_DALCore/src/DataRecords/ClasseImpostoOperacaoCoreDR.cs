/*
 * Maps rows of the ClasseImpostoOperacao table to ClasseImpostoOperacao entities and back,
 * supplying the table-specific parts of a DataRecord. Each int field stands for one column in two
 * ways. The lambda around it lets the SqlField, SqlFilter and SqlFunction helpers build column
 * lists, placeholders and assignments. Its stored value is the reader position that buildIndex
 * looks up and fill then reads. Reading a row needs buildIndex, or buildIndexJoin, on the reader
 * before fill or fillJoin. Writing pairs getParameters with allInsert, allInsertValues,
 * allUpdateValues, PK and DataAlteracaoForSave, which must all name the same columns.
 */
namespace DALCore.DataRecords
{
    using Entity;
    using DALCore.Databases;
    using System.Data.SqlClient;
    using System;
    using System.Data;
    using Util.Extensions;
    using DALCore.Databases.SqlRecords;
    /// <summary>
    /// Apart from the fixed table name and alias, its only state is the column fields and the two
    /// nested records used for joins. A new instance has every column field at 0, the C# default
    /// for int, so until buildIndex runs, fill would pass 0 to every reader call. Each buildIndex
    /// call rewrites these fields, so one instance matches one reader layout at a time. Running
    /// buildIndex for a different query changes what every later fill on this instance reads.
    /// </summary>
    public class ClasseImpostoOperacaoCoreDR : DataRecord<ClasseImpostoOperacao>
    {
        /// <summary>
        /// Key column. PK compares it, getParameters binds it as UniqueIdentifier from obj.Ide, and
        /// fill reads it back with toGuid. The int here is never the key value itself, only where
        /// the Ide column sits in the current reader. It is also the first entry of every column
        /// list, so it anchors the positional pairing between allInsert and allInsertValues.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Read-only column from this record's side. It is listed by allFields, located by
        /// buildIndex and copied by fill, but it has no entry in getParameters, allInsert,
        /// allInsertValues or allUpdateValues. That is why the write lists hold 118 entries while
        /// the class declares 119 column fields. Whatever the entity carries in Id is not sent by
        /// this record.
        /// </summary>
        public int Id;
        /// <summary>
        /// One of three columns bound as UniqueIdentifier and read with toGuid; the others are Ide
        /// and Operacao__Ide. Changing its SqlDbType in getParameters without also changing the
        /// reader call in fill and the entity property type would break the round trip between save
        /// and load.
        /// </summary>
        public int ClasseImposto__Ide;
        /// <summary>
        /// Operacao__Codigo is an Int column written from obj.Operacao__Codigo and read with toInt.
        /// getParameters never reads obj.Operacao, so saving the entity writes this code and
        /// nothing held in the joined Operacao object. Nothing here compares the code with that
        /// object either.
        /// </summary>
        public int Operacao__Codigo;
        /// <summary>
        /// Same pattern for Cfop__Codigo: an Int column written from the entity's code only. The
        /// Cfop object that fillJoin attaches comes from separate joined columns, and getParameters
        /// never reads it.
        /// </summary>
        public int Cfop__Codigo;
        /// <summary>
        /// First of the VarChar columns read with toString; PisCofinsTipo and IpiCst follow the
        /// same pairing. Across the file, each SqlDbType in getParameters pairs with one reader
        /// call in fill: UniqueIdentifier with toGuid, Int with toInt, VarChar with toString,
        /// Decimal with toDecimal, Bit with toBool, and DateTime with toDateTime.
        /// </summary>
        public int IcmsCst;
        /// <summary>
        /// IcmsPerc through CofinsPercSt, except PisCofinsTipo, are Decimal columns bound with
        /// SqlDbType.Decimal and read with toDecimal. getParameters sets no precision or scale for
        /// them, so nothing in this record limits how many digits are sent.
        /// </summary>
        public int IcmsPerc;
        public int IcmsPercSt;
        public int IcmsBcstMva;
        public int PercCredIcms;
        public int PisCofinsTipo;
        public int PisPerc;
        public int PisPercSt;
        public int CofinsPerc;
        public int CofinsPercSt;
        public int IpiCst;
        public int IpiPerc;
        public int FcpPerc;
        public int FcpPercSt;
        public int FcpPercStRet;
        /// <summary>
        /// CodEnq is an Int column placed between two Decimal percentages. Each field's type sits
        /// on its own entry in getParameters and fill, so reordering entries is harmless as long as
        /// every list moves the same way.
        /// </summary>
        public int CodEnq;
        /// <summary>
        /// IcmsPercStRet is a Decimal column after CodEnq. FcpPercStRet above it and
        /// IcmsPercStRetUfDest further down are separate Decimal columns, each with its own entry
        /// in every list.
        /// </summary>
        public int IcmsPercStRet;
        /// <summary>
        /// TipoBC and TipoBcSt are Int columns, bound as SqlDbType.Int and read back with toInt.
        /// </summary>
        public int TipoBC;
        public int TipoBcSt;
        public int IcmsPercRedBc;
        public int IcmsPercRedBcSt;
        public int IcmsPercDeson;
        /// <summary>
        /// MotivoDesonerado is an Int column between the Decimal columns IcmsPercDeson and
        /// IcmsPercDiferido. Like every field here, it carries its SQL type on its own entry rather
        /// than taking it from its neighbours.
        /// </summary>
        public int MotivoDesonerado;
        public int IcmsPercDiferido;
        public int IcmsBcMva;
        public int IcmsPercStRetUfDest;
        /// <summary>
        /// DctfNatRecPIS and DctfNatRecCofins are VarChar columns, bound as SqlDbType.VarChar and
        /// read with toString.
        /// </summary>
        public int DctfNatRecPIS;
        public int DctfNatRecCofins;
        /// <summary>
        /// BcIcmsSomaFrete through DiminuirIcmsDesonerado form a run of seven Bit columns. Each is
        /// bound with SqlDbType.Bit and read with toBool, so each entity flag travels as a single
        /// bit.
        /// </summary>
        public int BcIcmsSomaFrete;
        public int BcIcmsSomaIpi;
        public int BcIcmsStSomaFrete;
        public int BcIcmsStSomaIpi;
        public int BcIpiSomaFrete;
        public int IcmsStSomaTotal;
        public int DiminuirIcmsDesonerado;
        /// <summary>
        /// IcmsEfetivoRedBc and IcmsEfetivoPerc are Decimal. ImpostoIntegraBc, the two
        /// DespesasAcessorias flags and FcpStCalculoDifBase after them go back to Bit with toBool.
        /// </summary>
        public int IcmsEfetivoRedBc;
        public int IcmsEfetivoPerc;
        public int ImpostoIntegraBc;
        public int BcIcmsSomaDespesasAcessorias;
        public int BcIcmsStSomaDespesasAcessorias;
        public int FcpStCalculoDifBase;
        /// <summary>
        /// Among the Iss columns, IssCst, IssExigibilidade and IssCodigoDeducao are Int; IssRetido
        /// is Bit; IssProcessoSuspensao and IssDeducao are VarChar. IssAliquota and the seven
        /// amounts from IssPis to IssOutras are Decimal.
        /// </summary>
        public int IssCst;
        public int IssExigibilidade;
        public int IssRetido;
        public int IssAliquota;
        public int IssProcessoSuspensao;
        public int IssCodigoDeducao;
        public int IssDeducao;
        public int IssPis;
        public int IssCofins;
        public int IssInss;
        public int IssIr;
        public int IssCsll;
        public int IssCpp;
        public int IssOutras;
        /// <summary>
        /// CalculoAutomaticoIssPerc is a Bit flag read with toBool. This record only stores it and
        /// computes nothing from it or from any other column: every value travels between entity
        /// and table exactly as given.
        /// </summary>
        public int CalculoAutomaticoIssPerc;
        /// <summary>
        /// DataAlteracao is the only DateTime column, bound with SqlDbType.DateTime and read with
        /// toDateTime. Besides being written like any other column, it is the field
        /// DataAlteracaoForSave builds its condition from, so the entity value passed to
        /// getParameters serves both roles.
        /// </summary>
        public int DataAlteracao;
        /// <summary>
        /// Status is an Int column bound and read like the other Int fields; nothing in this record
        /// filters on it.
        /// </summary>
        public int Status;
        /// <summary>
        /// IcmsStPercDesonerado and FcpDiferimentoPerc are Decimal, MotivoIcmsStDesonerado is Int,
        /// and InformarIcmsStDesonerado is Bit.
        /// </summary>
        public int IcmsStPercDesonerado;
        public int MotivoIcmsStDesonerado;
        public int InformarIcmsStDesonerado;
        public int FcpDiferimentoPerc;
        /// <summary>
        /// SomaPisSt, SomaCofinsSt, DeduzirIcmsPis, DeduzirIcmsCofins and SaveWeb are Bit columns
        /// read with toBool. The record stores whatever the entity holds and acts on none of them
        /// itself.
        /// </summary>
        public int SomaPisSt;
        public int SomaCofinsSt;
        public int DeduzirIcmsPis;
        public int DeduzirIcmsCofins;
        public int SaveWeb;
        /// <summary>
        /// The five fields from AdRemIcmsMonofasico to AdRemIcmsMonofasicoReducao are Decimal
        /// columns bound as SqlDbType.Decimal and read with toDecimal.
        /// </summary>
        public int AdRemIcmsMonofasico;
        public int PercentualDestinoAdRemIcmsMonofasicoRetencao;
        public int PercentualDiferimentoMonofasico;
        public int AdRemIcmsMonofasicoRetido;
        public int AdRemIcmsMonofasicoReducao;
        /// <summary>
        /// CreditoPresumidoCodigoBenef, CodigoBenefRbc and CodigoBenefUf are VarChar.
        /// CreditoPresumidoPerc, CsllPerc and IrrfPerc are Decimal.
        /// ComportamentoBaseCalculoCreditoPresumido is Int.
        /// </summary>
        public int CreditoPresumidoCodigoBenef;
        public int CreditoPresumidoPerc;
        public int CodigoBenefRbc;
        /// <summary>
        /// Operacao__Ide is the third UniqueIdentifier column, read with toGuid. It sits between
        /// CodigoBenefRbc and CodigoBenefUf in every list, not next to Operacao__Codigo. That
        /// position has to stay the same in allInsert and allInsertValues.
        /// </summary>
        public int Operacao__Ide;
        public int CodigoBenefUf;
        public int CsllPerc;
        public int IrrfPerc;
        public int ComportamentoBaseCalculoCreditoPresumido;
        /// <summary>
        /// CstIs, cClassTribIs, CstIbsCbs and cClassTribIbsCbs are VarChar codes read with
        /// toString. Every other field from pIs down to pCredPresCbs, except cCredPres, is Decimal.
        /// </summary>
        public int CstIs;
        public int cClassTribIs;
        public int pIs;
        public int pIsEspec;
        public int CstIbsCbs;
        public int cClassTribIbsCbs;
        public int pIbsUf;
        public int pDifIbsUf;
        public int pRedAliqIbsUf;
        public int pIbsMun;
        public int pDifIbsMun;
        public int pRedAliqIbsMun;
        public int pCbs;
        public int pDifCbs;
        public int pRedAliqCbs;
        public int adRemIbs;
        public int adRemCbs;
        public int adRemIbsReten;
        public int adRemCbsReten;
        public int adRemIbsRet;
        public int adRemCbsRet;
        public int pDifMonoIbs;
        public int pDifMonoCbs;
        /// <summary>
        /// cCredPres is the one VarChar among the Decimal fields around it, so it pairs with
        /// toString in fill rather than toDecimal.
        /// </summary>
        public int cCredPres;
        public int pCredPresIbs;
        public int pCredPresCbs;
        /// <summary>
        /// The field is spelled TribISSQN, while the entity property it fills and reads is
        /// TribIssqn. The helpers receive this field, not the property, so renaming the field to
        /// match the property changes what they are given in every list.
        /// </summary>
        public int TribISSQN;
        public int TpImunidade;
        public int TpRetIssqn;
        /// <summary>
        /// cIndOpIss and nBM are VarChar, tpSusp is Int, and pRedBCBM and vRedBCBM are Decimal.
        /// </summary>
        public int cIndOpIss;
        public int nBM;
        public int pRedBCBM;
        public int tpSusp;
        /// <summary>
        /// Last column in every list. Its entries in allInsert, allInsertValues, allUpdateValues
        /// and allFields carry no trailing comma, so a column added after it needs a comma on this
        /// entry too. A new column also needs entries in getParameters, fill and buildIndex;
        /// otherwise its data would be written without being read back, or read without being
        /// written.
        /// </summary>
        public int vRedBCBM;
        /// <summary>
        /// Bare table name. TABLE_ALIAS is kept separately and adds the alias.
        /// </summary>
        public override string TABLE_NAME { get; } = "ClasseImpostoOperacao";
        /// <summary>
        /// Gives the table the alias ClasseImpostoOperacaoCoreDR, the same text as the class name.
        /// buildIndex and allFields take their alias as an argument rather than reading this
        /// property, so callers supply matching text themselves when they want aliased lookups.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "ClasseImpostoOperacao AS ClasseImpostoOperacaoCoreDR";
        /// <summary>
        /// Key condition built by equalOnlyField on Ide. allUpdateValues uses the same helper for
        /// each assignment, so this condition and the Ide entry of allUpdateValues come out as the
        /// same text.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => this.Ide);
        /// <summary>
        /// Condition built by lessOnlyField on DataAlteracao and handed to the base class for
        /// saves. It is the only use of that helper here, and the only member built on a comparison
        /// other than the equal form used by PK and allUpdateValues.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => this.DataAlteracao);
        /// <summary>
        /// Builds one SqlParameter per written column, 118 in all, taking each value from the
        /// entity; Id has no parameter. Each parameter name comes from SqlFilter.get over the
        /// matching field, the same call allInsertValues uses for its placeholders, so placeholder
        /// text and parameter name are produced the same way. A placeholder without a parameter
        /// here, or a parameter without a placeholder, would leave the statement and its arguments
        /// out of step.
        /// </summary>
        public override SqlParameter[] getParameters(ClasseImpostoOperacao obj)
        {
            // Entries follow the allInsert order, but SqlClient matches parameters by name, so
            // their position only keeps the lists easy to compare. The SqlDbType on each entry
            // pairs with the reader call in fill for the same field. For example, IcmsPerc goes
            // out as Decimal and comes back through toDecimal, and IssRetido goes out as Bit and
            // comes back through toBool.
            SqlParameter[] parameters = new SqlParameter[] {
                SqlDbParameter.create(SqlFilter.get(() => this.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
                , SqlDbParameter.create(SqlFilter.get(() => this.ClasseImposto__Ide), SqlDbType.UniqueIdentifier, obj.ClasseImposto__Ide)
                , SqlDbParameter.create(SqlFilter.get(() => this.Operacao__Codigo), SqlDbType.Int, obj.Operacao__Codigo)
                , SqlDbParameter.create(SqlFilter.get(() => this.Cfop__Codigo), SqlDbType.Int, obj.Cfop__Codigo)
                , SqlDbParameter.create(SqlFilter.get(() => this.IcmsCst), SqlDbType.VarChar, obj.IcmsCst)
                , SqlDbParameter.create(SqlFilter.get(() => this.IcmsPerc), SqlDbType.Decimal, obj.IcmsPerc)
                , SqlDbParameter.create(SqlFilter.get(() => this.IcmsPercSt), SqlDbType.Decimal, obj.IcmsPercSt)
                , SqlDbParameter.create(SqlFilter.get(() => this.IcmsBcstMva), SqlDbType.Decimal, obj.IcmsBcstMva)
                , SqlDbParameter.create(SqlFilter.get(() => this.PercCredIcms), SqlDbType.Decimal, obj.PercCredIcms)
                , SqlDbParameter.create(SqlFilter.get(() => this.PisCofinsTipo), SqlDbType.VarChar, obj.PisCofinsTipo)
                , SqlDbParameter.create(SqlFilter.get(() => this.PisPerc), SqlDbType.Decimal, obj.PisPerc)
                , SqlDbParameter.create(SqlFilter.get(() => this.PisPercSt), SqlDbType.Decimal, obj.PisPercSt)
                , SqlDbParameter.create(SqlFilter.get(() => this.CofinsPerc), SqlDbType.Decimal, obj.CofinsPerc)
                , SqlDbParameter.create(SqlFilter.get(() => this.CofinsPercSt), SqlDbType.Decimal, obj.CofinsPercSt)
                , SqlDbParameter.create(SqlFilter.get(() => this.IpiCst), SqlDbType.VarChar, obj.IpiCst)
                , SqlDbParameter.create(SqlFilter.get(() => this.IpiPerc), SqlDbType.Decimal, obj.IpiPerc)
                , SqlDbParameter.create(SqlFilter.get(() => this.FcpPerc), SqlDbType.Decimal, obj.FcpPerc)
                , SqlDbParameter.create(SqlFilter.get(() => this.FcpPercSt), SqlDbType.Decimal, obj.FcpPercSt)
                , SqlDbParameter.create(SqlFilter.get(() => this.FcpPercStRet), SqlDbType.Decimal, obj.FcpPercStRet)
                , SqlDbParameter.create(SqlFilter.get(() => this.CodEnq), SqlDbType.Int, obj.CodEnq)
                , SqlDbParameter.create(SqlFilter.get(() => this.IcmsPercStRet), SqlDbType.Decimal, obj.IcmsPercStRet)
                , SqlDbParameter.create(SqlFilter.get(() => this.TipoBC), SqlDbType.Int, obj.TipoBC)
                , SqlDbParameter.create(SqlFilter.get(() => this.TipoBcSt), SqlDbType.Int, obj.TipoBcSt)
                , SqlDbParameter.create(SqlFilter.get(() => this.IcmsPercRedBc), SqlDbType.Decimal, obj.IcmsPercRedBc)
                , SqlDbParameter.create(SqlFilter.get(() => this.IcmsPercRedBcSt), SqlDbType.Decimal, obj.IcmsPercRedBcSt)
                , SqlDbParameter.create(SqlFilter.get(() => this.IcmsPercDeson), SqlDbType.Decimal, obj.IcmsPercDeson)
                , SqlDbParameter.create(SqlFilter.get(() => this.MotivoDesonerado), SqlDbType.Int, obj.MotivoDesonerado)
                , SqlDbParameter.create(SqlFilter.get(() => this.IcmsPercDiferido), SqlDbType.Decimal, obj.IcmsPercDiferido)
                , SqlDbParameter.create(SqlFilter.get(() => this.IcmsBcMva), SqlDbType.Decimal, obj.IcmsBcMva)
                , SqlDbParameter.create(SqlFilter.get(() => this.IcmsPercStRetUfDest), SqlDbType.Decimal, obj.IcmsPercStRetUfDest)
                , SqlDbParameter.create(SqlFilter.get(() => this.DctfNatRecPIS), SqlDbType.VarChar, obj.DctfNatRecPIS)
                , SqlDbParameter.create(SqlFilter.get(() => this.DctfNatRecCofins), SqlDbType.VarChar, obj.DctfNatRecCofins)
                , SqlDbParameter.create(SqlFilter.get(() => this.BcIcmsSomaFrete), SqlDbType.Bit, obj.BcIcmsSomaFrete)
                , SqlDbParameter.create(SqlFilter.get(() => this.BcIcmsSomaIpi), SqlDbType.Bit, obj.BcIcmsSomaIpi)
                , SqlDbParameter.create(SqlFilter.get(() => this.BcIcmsStSomaFrete), SqlDbType.Bit, obj.BcIcmsStSomaFrete)
                , SqlDbParameter.create(SqlFilter.get(() => this.BcIcmsStSomaIpi), SqlDbType.Bit, obj.BcIcmsStSomaIpi)
                , SqlDbParameter.create(SqlFilter.get(() => this.BcIpiSomaFrete), SqlDbType.Bit, obj.BcIpiSomaFrete)
                , SqlDbParameter.create(SqlFilter.get(() => this.IcmsStSomaTotal), SqlDbType.Bit, obj.IcmsStSomaTotal)
                , SqlDbParameter.create(SqlFilter.get(() => this.DiminuirIcmsDesonerado), SqlDbType.Bit, obj.DiminuirIcmsDesonerado)
                , SqlDbParameter.create(SqlFilter.get(() => this.IcmsEfetivoRedBc), SqlDbType.Decimal, obj.IcmsEfetivoRedBc)
                , SqlDbParameter.create(SqlFilter.get(() => this.IcmsEfetivoPerc), SqlDbType.Decimal, obj.IcmsEfetivoPerc)
                , SqlDbParameter.create(SqlFilter.get(() => this.ImpostoIntegraBc), SqlDbType.Bit, obj.ImpostoIntegraBc)
                , SqlDbParameter.create(SqlFilter.get(() => this.BcIcmsSomaDespesasAcessorias), SqlDbType.Bit, obj.BcIcmsSomaDespesasAcessorias)
                , SqlDbParameter.create(SqlFilter.get(() => this.BcIcmsStSomaDespesasAcessorias), SqlDbType.Bit, obj.BcIcmsStSomaDespesasAcessorias)
                , SqlDbParameter.create(SqlFilter.get(() => this.FcpStCalculoDifBase), SqlDbType.Bit, obj.FcpStCalculoDifBase)
                , SqlDbParameter.create(SqlFilter.get(() => this.IssCst), SqlDbType.Int, obj.IssCst)
                , SqlDbParameter.create(SqlFilter.get(() => this.IssExigibilidade), SqlDbType.Int, obj.IssExigibilidade)
                , SqlDbParameter.create(SqlFilter.get(() => this.IssRetido), SqlDbType.Bit, obj.IssRetido)
                , SqlDbParameter.create(SqlFilter.get(() => this.IssAliquota), SqlDbType.Decimal, obj.IssAliquota)
                , SqlDbParameter.create(SqlFilter.get(() => this.IssProcessoSuspensao), SqlDbType.VarChar, obj.IssProcessoSuspensao)
                , SqlDbParameter.create(SqlFilter.get(() => this.IssCodigoDeducao), SqlDbType.Int, obj.IssCodigoDeducao)
                , SqlDbParameter.create(SqlFilter.get(() => this.IssDeducao), SqlDbType.VarChar, obj.IssDeducao)
                , SqlDbParameter.create(SqlFilter.get(() => this.IssPis), SqlDbType.Decimal, obj.IssPis)
                , SqlDbParameter.create(SqlFilter.get(() => this.IssCofins), SqlDbType.Decimal, obj.IssCofins)
                , SqlDbParameter.create(SqlFilter.get(() => this.IssInss), SqlDbType.Decimal, obj.IssInss)
                , SqlDbParameter.create(SqlFilter.get(() => this.IssIr), SqlDbType.Decimal, obj.IssIr)
                , SqlDbParameter.create(SqlFilter.get(() => this.IssCsll), SqlDbType.Decimal, obj.IssCsll)
                , SqlDbParameter.create(SqlFilter.get(() => this.IssCpp), SqlDbType.Decimal, obj.IssCpp)
                , SqlDbParameter.create(SqlFilter.get(() => this.IssOutras), SqlDbType.Decimal, obj.IssOutras)
                , SqlDbParameter.create(SqlFilter.get(() => this.CalculoAutomaticoIssPerc), SqlDbType.Bit, obj.CalculoAutomaticoIssPerc)
                , SqlDbParameter.create(SqlFilter.get(() => this.DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao)
                , SqlDbParameter.create(SqlFilter.get(() => this.Status), SqlDbType.Int, obj.Status)
                , SqlDbParameter.create(SqlFilter.get(() => this.IcmsStPercDesonerado), SqlDbType.Decimal, obj.IcmsStPercDesonerado)
                , SqlDbParameter.create(SqlFilter.get(() => this.MotivoIcmsStDesonerado), SqlDbType.Int, obj.MotivoIcmsStDesonerado)
                , SqlDbParameter.create(SqlFilter.get(() => this.InformarIcmsStDesonerado), SqlDbType.Bit, obj.InformarIcmsStDesonerado)
                , SqlDbParameter.create(SqlFilter.get(() => this.FcpDiferimentoPerc), SqlDbType.Decimal, obj.FcpDiferimentoPerc)
                , SqlDbParameter.create(SqlFilter.get(() => this.SomaPisSt), SqlDbType.Bit, obj.SomaPisSt)
                , SqlDbParameter.create(SqlFilter.get(() => this.SomaCofinsSt), SqlDbType.Bit, obj.SomaCofinsSt)
                , SqlDbParameter.create(SqlFilter.get(() => this.DeduzirIcmsPis), SqlDbType.Bit, obj.DeduzirIcmsPis)
                , SqlDbParameter.create(SqlFilter.get(() => this.DeduzirIcmsCofins), SqlDbType.Bit, obj.DeduzirIcmsCofins)
                , SqlDbParameter.create(SqlFilter.get(() => this.SaveWeb), SqlDbType.Bit, obj.SaveWeb)
                , SqlDbParameter.create(SqlFilter.get(() => this.AdRemIcmsMonofasico), SqlDbType.Decimal, obj.AdRemIcmsMonofasico)
                , SqlDbParameter.create(SqlFilter.get(() => this.PercentualDestinoAdRemIcmsMonofasicoRetencao), SqlDbType.Decimal, obj.PercentualDestinoAdRemIcmsMonofasicoRetencao)
                , SqlDbParameter.create(SqlFilter.get(() => this.PercentualDiferimentoMonofasico), SqlDbType.Decimal, obj.PercentualDiferimentoMonofasico)
                , SqlDbParameter.create(SqlFilter.get(() => this.AdRemIcmsMonofasicoRetido), SqlDbType.Decimal, obj.AdRemIcmsMonofasicoRetido)
                , SqlDbParameter.create(SqlFilter.get(() => this.AdRemIcmsMonofasicoReducao), SqlDbType.Decimal, obj.AdRemIcmsMonofasicoReducao)
                , SqlDbParameter.create(SqlFilter.get(() => this.CreditoPresumidoCodigoBenef), SqlDbType.VarChar, obj.CreditoPresumidoCodigoBenef)
                , SqlDbParameter.create(SqlFilter.get(() => this.CreditoPresumidoPerc), SqlDbType.Decimal, obj.CreditoPresumidoPerc)
                , SqlDbParameter.create(SqlFilter.get(() => this.CodigoBenefRbc), SqlDbType.VarChar, obj.CodigoBenefRbc)
                , SqlDbParameter.create(SqlFilter.get(() => this.Operacao__Ide), SqlDbType.UniqueIdentifier, obj.Operacao__Ide)
                , SqlDbParameter.create(SqlFilter.get(() => this.CodigoBenefUf), SqlDbType.VarChar, obj.CodigoBenefUf)
                , SqlDbParameter.create(SqlFilter.get(() => this.CsllPerc), SqlDbType.Decimal, obj.CsllPerc)
                , SqlDbParameter.create(SqlFilter.get(() => this.IrrfPerc), SqlDbType.Decimal, obj.IrrfPerc)
                , SqlDbParameter.create(SqlFilter.get(() => this.ComportamentoBaseCalculoCreditoPresumido), SqlDbType.Int, obj.ComportamentoBaseCalculoCreditoPresumido)
                , SqlDbParameter.create(SqlFilter.get(() => this.CstIs), SqlDbType.VarChar, obj.CstIs)
                , SqlDbParameter.create(SqlFilter.get(() => this.cClassTribIs), SqlDbType.VarChar, obj.cClassTribIs)
                , SqlDbParameter.create(SqlFilter.get(() => this.pIs), SqlDbType.Decimal, obj.pIs)
                , SqlDbParameter.create(SqlFilter.get(() => this.pIsEspec), SqlDbType.Decimal, obj.pIsEspec)
                , SqlDbParameter.create(SqlFilter.get(() => this.CstIbsCbs), SqlDbType.VarChar, obj.CstIbsCbs)
                , SqlDbParameter.create(SqlFilter.get(() => this.cClassTribIbsCbs), SqlDbType.VarChar, obj.cClassTribIbsCbs)
                , SqlDbParameter.create(SqlFilter.get(() => this.pIbsUf), SqlDbType.Decimal, obj.pIbsUf)
                , SqlDbParameter.create(SqlFilter.get(() => this.pDifIbsUf), SqlDbType.Decimal, obj.pDifIbsUf)
                , SqlDbParameter.create(SqlFilter.get(() => this.pRedAliqIbsUf), SqlDbType.Decimal, obj.pRedAliqIbsUf)
                , SqlDbParameter.create(SqlFilter.get(() => this.pIbsMun), SqlDbType.Decimal, obj.pIbsMun)
                , SqlDbParameter.create(SqlFilter.get(() => this.pDifIbsMun), SqlDbType.Decimal, obj.pDifIbsMun)
                , SqlDbParameter.create(SqlFilter.get(() => this.pRedAliqIbsMun), SqlDbType.Decimal, obj.pRedAliqIbsMun)
                , SqlDbParameter.create(SqlFilter.get(() => this.pCbs), SqlDbType.Decimal, obj.pCbs)
                , SqlDbParameter.create(SqlFilter.get(() => this.pDifCbs), SqlDbType.Decimal, obj.pDifCbs)
                , SqlDbParameter.create(SqlFilter.get(() => this.pRedAliqCbs), SqlDbType.Decimal, obj.pRedAliqCbs)
                , SqlDbParameter.create(SqlFilter.get(() => this.adRemIbs), SqlDbType.Decimal, obj.adRemIbs)
                , SqlDbParameter.create(SqlFilter.get(() => this.adRemCbs), SqlDbType.Decimal, obj.adRemCbs)
                , SqlDbParameter.create(SqlFilter.get(() => this.adRemIbsReten), SqlDbType.Decimal, obj.adRemIbsReten)
                , SqlDbParameter.create(SqlFilter.get(() => this.adRemCbsReten), SqlDbType.Decimal, obj.adRemCbsReten)
                , SqlDbParameter.create(SqlFilter.get(() => this.adRemIbsRet), SqlDbType.Decimal, obj.adRemIbsRet)
                , SqlDbParameter.create(SqlFilter.get(() => this.adRemCbsRet), SqlDbType.Decimal, obj.adRemCbsRet)
                , SqlDbParameter.create(SqlFilter.get(() => this.pDifMonoIbs), SqlDbType.Decimal, obj.pDifMonoIbs)
                , SqlDbParameter.create(SqlFilter.get(() => this.pDifMonoCbs), SqlDbType.Decimal, obj.pDifMonoCbs)
                , SqlDbParameter.create(SqlFilter.get(() => this.cCredPres), SqlDbType.VarChar, obj.cCredPres)
                , SqlDbParameter.create(SqlFilter.get(() => this.pCredPresIbs), SqlDbType.Decimal, obj.pCredPresIbs)
                , SqlDbParameter.create(SqlFilter.get(() => this.pCredPresCbs), SqlDbType.Decimal, obj.pCredPresCbs)
                , SqlDbParameter.create(SqlFilter.get(() => this.TribISSQN), SqlDbType.Int, obj.TribIssqn)
                , SqlDbParameter.create(SqlFilter.get(() => this.TpImunidade), SqlDbType.Int, obj.TpImunidade)
                , SqlDbParameter.create(SqlFilter.get(() => this.TpRetIssqn), SqlDbType.Int, obj.TpRetIssqn)
                , SqlDbParameter.create(SqlFilter.get(() => this.cIndOpIss), SqlDbType.VarChar, obj.cIndOpIss)
                , SqlDbParameter.create(SqlFilter.get(() => this.nBM), SqlDbType.VarChar, obj.nBM)
                , SqlDbParameter.create(SqlFilter.get(() => this.pRedBCBM), SqlDbType.Decimal, obj.pRedBCBM)
                , SqlDbParameter.create(SqlFilter.get(() => this.tpSusp), SqlDbType.Int, obj.tpSusp)
                , SqlDbParameter.create(SqlFilter.get(() => this.vRedBCBM), SqlDbType.Decimal, obj.vRedBCBM)
            };
            // The array is new on each call and belongs to the caller from here.
            return parameters;
        }
        /// <summary>
        /// Nested record for the joined Operacao columns, created with this instance and used only
        /// by buildIndexJoin and fillJoin. It keeps its own column positions, so it must go through
        /// buildIndexJoin before fillJoin reads from it.
        /// </summary>
        public OperacaoCoreDR OperacaoDR = new OperacaoCoreDR();
        /// <summary>
        /// Same role for the joined Cfop columns. Both nested records are public, writable fields,
        /// so code outside can replace them; fillJoin uses whichever instance is present when it
        /// runs.
        /// </summary>
        public CfopCoreDR CFOPObjDR = new CfopCoreDR();
        /// <summary>
        /// Returns the column list for inserts: one onlyField entry per written column, 118 in all,
        /// with Id left out. Entries pair by position with allInsertValues, so the two must hold
        /// the same fields in the same order. Moving a line in only one of them would put values
        /// under the wrong columns.
        /// </summary>
        public override string allInsert()
        {
            // The verbatim interpolated string keeps its line breaks and indentation, which become
            // whitespace inside the SQL and do not change its meaning.
            return $@"
                    {SqlField.onlyField(()=> this.Ide)},
                    {SqlField.onlyField(()=> this.ClasseImposto__Ide)},
                    {SqlField.onlyField(()=> this.Operacao__Codigo)},
                    {SqlField.onlyField(()=> this.Cfop__Codigo)},
                    {SqlField.onlyField(()=> this.IcmsCst)},
                    {SqlField.onlyField(()=> this.IcmsPerc)},
                    {SqlField.onlyField(()=> this.IcmsPercSt)},
                    {SqlField.onlyField(()=> this.IcmsBcstMva)},
                    {SqlField.onlyField(()=> this.PercCredIcms)},
                    {SqlField.onlyField(()=> this.PisCofinsTipo)},
                    {SqlField.onlyField(()=> this.PisPerc)},
                    {SqlField.onlyField(()=> this.PisPercSt)},
                    {SqlField.onlyField(()=> this.CofinsPerc)},
                    {SqlField.onlyField(()=> this.CofinsPercSt)},
                    {SqlField.onlyField(()=> this.IpiCst)},
                    {SqlField.onlyField(()=> this.IpiPerc)},
                    {SqlField.onlyField(()=> this.FcpPerc)},
                    {SqlField.onlyField(()=> this.FcpPercSt)},
                    {SqlField.onlyField(()=> this.FcpPercStRet)},
                    {SqlField.onlyField(()=> this.CodEnq)},
                    {SqlField.onlyField(()=> this.IcmsPercStRet)},
                    {SqlField.onlyField(()=> this.TipoBC)},
                    {SqlField.onlyField(()=> this.TipoBcSt)},
                    {SqlField.onlyField(()=> this.IcmsPercRedBc)},
                    {SqlField.onlyField(()=> this.IcmsPercRedBcSt)},
                    {SqlField.onlyField(()=> this.IcmsPercDeson)},
                    {SqlField.onlyField(()=> this.MotivoDesonerado)},
                    {SqlField.onlyField(()=> this.IcmsPercDiferido)},
                    {SqlField.onlyField(()=> this.IcmsBcMva)},
                    {SqlField.onlyField(()=> this.IcmsPercStRetUfDest)},
                    {SqlField.onlyField(()=> this.DctfNatRecPIS)},
                    {SqlField.onlyField(()=> this.DctfNatRecCofins)},
                    {SqlField.onlyField(()=> this.BcIcmsSomaFrete)},
                    {SqlField.onlyField(()=> this.BcIcmsSomaIpi)},
                    {SqlField.onlyField(()=> this.BcIcmsStSomaFrete)},
                    {SqlField.onlyField(()=> this.BcIcmsStSomaIpi)},
                    {SqlField.onlyField(()=> this.BcIpiSomaFrete)},
                    {SqlField.onlyField(()=> this.IcmsStSomaTotal)},
                    {SqlField.onlyField(()=> this.DiminuirIcmsDesonerado)},
                    {SqlField.onlyField(()=> this.IcmsEfetivoRedBc)},
                    {SqlField.onlyField(()=> this.IcmsEfetivoPerc)},
                    {SqlField.onlyField(()=> this.ImpostoIntegraBc)},
                    {SqlField.onlyField(()=> this.BcIcmsSomaDespesasAcessorias)},
                    {SqlField.onlyField(()=> this.BcIcmsStSomaDespesasAcessorias)},
                    {SqlField.onlyField(()=> this.FcpStCalculoDifBase)},
                    {SqlField.onlyField(()=> this.IssCst)},
                    {SqlField.onlyField(()=> this.IssExigibilidade)},
                    {SqlField.onlyField(()=> this.IssRetido)},
                    {SqlField.onlyField(()=> this.IssAliquota)},
                    {SqlField.onlyField(()=> this.IssProcessoSuspensao)},
                    {SqlField.onlyField(()=> this.IssCodigoDeducao)},
                    {SqlField.onlyField(()=> this.IssDeducao)},
                    {SqlField.onlyField(()=> this.IssPis)},
                    {SqlField.onlyField(()=> this.IssCofins)},
                    {SqlField.onlyField(()=> this.IssInss)},
                    {SqlField.onlyField(()=> this.IssIr)},
                    {SqlField.onlyField(()=> this.IssCsll)},
                    {SqlField.onlyField(()=> this.IssCpp)},
                    {SqlField.onlyField(()=> this.IssOutras)},
                    {SqlField.onlyField(()=> this.CalculoAutomaticoIssPerc)},
                    {SqlField.onlyField(()=> this.DataAlteracao)},
                    {SqlField.onlyField(()=> this.Status)},
                    {SqlField.onlyField(()=> this.IcmsStPercDesonerado)},
                    {SqlField.onlyField(()=> this.MotivoIcmsStDesonerado)},
                    {SqlField.onlyField(()=> this.InformarIcmsStDesonerado)},
                    {SqlField.onlyField(()=> this.FcpDiferimentoPerc)},
                    {SqlField.onlyField(()=> this.SomaPisSt)},
                    {SqlField.onlyField(()=> this.SomaCofinsSt)},
                    {SqlField.onlyField(()=> this.DeduzirIcmsPis)},
                    {SqlField.onlyField(()=> this.DeduzirIcmsCofins)},
                    {SqlField.onlyField(()=> this.SaveWeb)},
                    {SqlField.onlyField(()=> this.AdRemIcmsMonofasico)},
                    {SqlField.onlyField(()=> this.PercentualDestinoAdRemIcmsMonofasicoRetencao)},
                    {SqlField.onlyField(()=> this.PercentualDiferimentoMonofasico)},
                    {SqlField.onlyField(()=> this.AdRemIcmsMonofasicoRetido)},
                    {SqlField.onlyField(()=> this.AdRemIcmsMonofasicoReducao)},
                    {SqlField.onlyField(()=> this.CreditoPresumidoCodigoBenef)},
                    {SqlField.onlyField(()=> this.CreditoPresumidoPerc)},
                    {SqlField.onlyField(()=> this.CodigoBenefRbc)},
                    {SqlField.onlyField(()=> this.Operacao__Ide)},
                    {SqlField.onlyField(()=> this.CodigoBenefUf)},
                    {SqlField.onlyField(()=> this.CsllPerc)},
                    {SqlField.onlyField(()=> this.IrrfPerc)},
                    {SqlField.onlyField(()=> this.ComportamentoBaseCalculoCreditoPresumido)},
                    {SqlField.onlyField(()=> this.CstIs)},
                    {SqlField.onlyField(()=> this.cClassTribIs)},
                    {SqlField.onlyField(()=> this.pIs)},
                    {SqlField.onlyField(()=> this.pIsEspec)},
                    {SqlField.onlyField(()=> this.CstIbsCbs)},
                    {SqlField.onlyField(()=> this.cClassTribIbsCbs)},
                    {SqlField.onlyField(()=> this.pIbsUf)},
                    {SqlField.onlyField(()=> this.pDifIbsUf)},
                    {SqlField.onlyField(()=> this.pRedAliqIbsUf)},
                    {SqlField.onlyField(()=> this.pIbsMun)},
                    {SqlField.onlyField(()=> this.pDifIbsMun)},
                    {SqlField.onlyField(()=> this.pRedAliqIbsMun)},
                    {SqlField.onlyField(()=> this.pCbs)},
                    {SqlField.onlyField(()=> this.pDifCbs)},
                    {SqlField.onlyField(()=> this.pRedAliqCbs)},
                    {SqlField.onlyField(()=> this.adRemIbs)},
                    {SqlField.onlyField(()=> this.adRemCbs)},
                    {SqlField.onlyField(()=> this.adRemIbsReten)},
                    {SqlField.onlyField(()=> this.adRemCbsReten)},
                    {SqlField.onlyField(()=> this.adRemIbsRet)},
                    {SqlField.onlyField(()=> this.adRemCbsRet)},
                    {SqlField.onlyField(()=> this.pDifMonoIbs)},
                    {SqlField.onlyField(()=> this.pDifMonoCbs)},
                    {SqlField.onlyField(()=> this.cCredPres)},
                    {SqlField.onlyField(()=> this.pCredPresIbs)},
                    {SqlField.onlyField(()=> this.pCredPresCbs)},
                    {SqlField.onlyField(()=> this.TribISSQN)},
                    {SqlField.onlyField(()=> this.TpImunidade)},
                    {SqlField.onlyField(()=> this.TpRetIssqn)},
                    {SqlField.onlyField(()=> this.cIndOpIss)},
                    {SqlField.onlyField(()=> this.nBM)},
                    {SqlField.onlyField(()=> this.pRedBCBM)},
                    {SqlField.onlyField(()=> this.tpSusp)},
                    {SqlField.onlyField(()=> this.vRedBCBM)}
                    ";
        }

        /// <summary>
        /// Returns the value placeholders matching allInsert, one SqlFilter.get entry per field in
        /// the same order. The method takes no entity, so this text cannot carry any entity value;
        /// values reach the database only through getParameters, whose parameter names come from
        /// the same SqlFilter.get calls.
        /// </summary>
        public override string allInsertValues()
        {
            // Example of the pairing: the sixth entry here is IcmsPerc. It is also the sixth
            // column of allInsert and the sixth parameter of getParameters, bound as Decimal. Ide,
            // ClasseImposto__Ide, Operacao__Codigo, Cfop__Codigo and IcmsCst fill the first five
            // places in all three.
            return $@"
                    {SqlFilter.get(()=> this.Ide)},
                    {SqlFilter.get(()=> this.ClasseImposto__Ide)},
                    {SqlFilter.get(()=> this.Operacao__Codigo)},
                    {SqlFilter.get(()=> this.Cfop__Codigo)},
                    {SqlFilter.get(()=> this.IcmsCst)},
                    {SqlFilter.get(()=> this.IcmsPerc)},
                    {SqlFilter.get(()=> this.IcmsPercSt)},
                    {SqlFilter.get(()=> this.IcmsBcstMva)},
                    {SqlFilter.get(()=> this.PercCredIcms)},
                    {SqlFilter.get(()=> this.PisCofinsTipo)},
                    {SqlFilter.get(()=> this.PisPerc)},
                    {SqlFilter.get(()=> this.PisPercSt)},
                    {SqlFilter.get(()=> this.CofinsPerc)},
                    {SqlFilter.get(()=> this.CofinsPercSt)},
                    {SqlFilter.get(()=> this.IpiCst)},
                    {SqlFilter.get(()=> this.IpiPerc)},
                    {SqlFilter.get(()=> this.FcpPerc)},
                    {SqlFilter.get(()=> this.FcpPercSt)},
                    {SqlFilter.get(()=> this.FcpPercStRet)},
                    {SqlFilter.get(()=> this.CodEnq)},
                    {SqlFilter.get(()=> this.IcmsPercStRet)},
                    {SqlFilter.get(()=> this.TipoBC)},
                    {SqlFilter.get(()=> this.TipoBcSt)},
                    {SqlFilter.get(()=> this.IcmsPercRedBc)},
                    {SqlFilter.get(()=> this.IcmsPercRedBcSt)},
                    {SqlFilter.get(()=> this.IcmsPercDeson)},
                    {SqlFilter.get(()=> this.MotivoDesonerado)},
                    {SqlFilter.get(()=> this.IcmsPercDiferido)},
                    {SqlFilter.get(()=> this.IcmsBcMva)},
                    {SqlFilter.get(()=> this.IcmsPercStRetUfDest)},
                    {SqlFilter.get(()=> this.DctfNatRecPIS)},
                    {SqlFilter.get(()=> this.DctfNatRecCofins)},
                    {SqlFilter.get(()=> this.BcIcmsSomaFrete)},
                    {SqlFilter.get(()=> this.BcIcmsSomaIpi)},
                    {SqlFilter.get(()=> this.BcIcmsStSomaFrete)},
                    {SqlFilter.get(()=> this.BcIcmsStSomaIpi)},
                    {SqlFilter.get(()=> this.BcIpiSomaFrete)},
                    {SqlFilter.get(()=> this.IcmsStSomaTotal)},
                    {SqlFilter.get(()=> this.DiminuirIcmsDesonerado)},
                    {SqlFilter.get(()=> this.IcmsEfetivoRedBc)},
                    {SqlFilter.get(()=> this.IcmsEfetivoPerc)},
                    {SqlFilter.get(()=> this.ImpostoIntegraBc)},
                    {SqlFilter.get(()=> this.BcIcmsSomaDespesasAcessorias)},
                    {SqlFilter.get(()=> this.BcIcmsStSomaDespesasAcessorias)},
                    {SqlFilter.get(()=> this.FcpStCalculoDifBase)},
                    {SqlFilter.get(()=> this.IssCst)},
                    {SqlFilter.get(()=> this.IssExigibilidade)},
                    {SqlFilter.get(()=> this.IssRetido)},
                    {SqlFilter.get(()=> this.IssAliquota)},
                    {SqlFilter.get(()=> this.IssProcessoSuspensao)},
                    {SqlFilter.get(()=> this.IssCodigoDeducao)},
                    {SqlFilter.get(()=> this.IssDeducao)},
                    {SqlFilter.get(()=> this.IssPis)},
                    {SqlFilter.get(()=> this.IssCofins)},
                    {SqlFilter.get(()=> this.IssInss)},
                    {SqlFilter.get(()=> this.IssIr)},
                    {SqlFilter.get(()=> this.IssCsll)},
                    {SqlFilter.get(()=> this.IssCpp)},
                    {SqlFilter.get(()=> this.IssOutras)},
                    {SqlFilter.get(()=> this.CalculoAutomaticoIssPerc)},
                    {SqlFilter.get(()=> this.DataAlteracao)},
                    {SqlFilter.get(()=> this.Status)},
                    {SqlFilter.get(()=> this.IcmsStPercDesonerado)},
                    {SqlFilter.get(()=> this.MotivoIcmsStDesonerado)},
                    {SqlFilter.get(()=> this.InformarIcmsStDesonerado)},
                    {SqlFilter.get(()=> this.FcpDiferimentoPerc)},
                    {SqlFilter.get(()=> this.SomaPisSt)},
                    {SqlFilter.get(()=> this.SomaCofinsSt)},
                    {SqlFilter.get(()=> this.DeduzirIcmsPis)},
                    {SqlFilter.get(()=> this.DeduzirIcmsCofins)},
                    {SqlFilter.get(()=> this.SaveWeb)},
                    {SqlFilter.get(()=> this.AdRemIcmsMonofasico)},
                    {SqlFilter.get(()=> this.PercentualDestinoAdRemIcmsMonofasicoRetencao)},
                    {SqlFilter.get(()=> this.PercentualDiferimentoMonofasico)},
                    {SqlFilter.get(()=> this.AdRemIcmsMonofasicoRetido)},
                    {SqlFilter.get(()=> this.AdRemIcmsMonofasicoReducao)},
                    {SqlFilter.get(()=> this.CreditoPresumidoCodigoBenef)},
                    {SqlFilter.get(()=> this.CreditoPresumidoPerc)},
                    {SqlFilter.get(()=> this.CodigoBenefRbc)},
                    {SqlFilter.get(()=> this.Operacao__Ide)},
                    {SqlFilter.get(()=> this.CodigoBenefUf)},
                    {SqlFilter.get(()=> this.CsllPerc)},
                    {SqlFilter.get(()=> this.IrrfPerc)},
                    {SqlFilter.get(()=> this.ComportamentoBaseCalculoCreditoPresumido)},
                    {SqlFilter.get(()=> this.CstIs)},
                    {SqlFilter.get(()=> this.cClassTribIs)},
                    {SqlFilter.get(()=> this.pIs)},
                    {SqlFilter.get(()=> this.pIsEspec)},
                    {SqlFilter.get(()=> this.CstIbsCbs)},
                    {SqlFilter.get(()=> this.cClassTribIbsCbs)},
                    {SqlFilter.get(()=> this.pIbsUf)},
                    {SqlFilter.get(()=> this.pDifIbsUf)},
                    {SqlFilter.get(()=> this.pRedAliqIbsUf)},
                    {SqlFilter.get(()=> this.pIbsMun)},
                    {SqlFilter.get(()=> this.pDifIbsMun)},
                    {SqlFilter.get(()=> this.pRedAliqIbsMun)},
                    {SqlFilter.get(()=> this.pCbs)},
                    {SqlFilter.get(()=> this.pDifCbs)},
                    {SqlFilter.get(()=> this.pRedAliqCbs)},
                    {SqlFilter.get(()=> this.adRemIbs)},
                    {SqlFilter.get(()=> this.adRemCbs)},
                    {SqlFilter.get(()=> this.adRemIbsReten)},
                    {SqlFilter.get(()=> this.adRemCbsReten)},
                    {SqlFilter.get(()=> this.adRemIbsRet)},
                    {SqlFilter.get(()=> this.adRemCbsRet)},
                    {SqlFilter.get(()=> this.pDifMonoIbs)},
                    {SqlFilter.get(()=> this.pDifMonoCbs)},
                    {SqlFilter.get(()=> this.cCredPres)},
                    {SqlFilter.get(()=> this.pCredPresIbs)},
                    {SqlFilter.get(()=> this.pCredPresCbs)},
                    {SqlFilter.get(()=> this.TribISSQN)},
                    {SqlFilter.get(()=> this.TpImunidade)},
                    {SqlFilter.get(()=> this.TpRetIssqn)},
                    {SqlFilter.get(()=> this.cIndOpIss)},
                    {SqlFilter.get(()=> this.nBM)},
                    {SqlFilter.get(()=> this.pRedBCBM)},
                    {SqlFilter.get(()=> this.tpSusp)},
                    {SqlFilter.get(()=> this.vRedBCBM)}
                    ";
        }

        /// <summary>
        /// Returns the assignment list for updates, one equalOnlyField entry per written column. It
        /// includes Ide, whose entry is the same text PK produces, and leaves out Id. An update
        /// therefore sets every column except Id from the parameters getParameters supplies.
        /// </summary>
        public override string allUpdateValues()
        {
            // As with the insert lists, the method takes no entity and each entry refers only to a
            // field, so this text holds no entity values.
            return $@"
                    {SqlFilter.equalOnlyField(()=> this.Ide)},
                    {SqlFilter.equalOnlyField(()=> this.ClasseImposto__Ide)},
                    {SqlFilter.equalOnlyField(()=> this.Operacao__Codigo)},
                    {SqlFilter.equalOnlyField(()=> this.Cfop__Codigo)},
                    {SqlFilter.equalOnlyField(()=> this.IcmsCst)},
                    {SqlFilter.equalOnlyField(()=> this.IcmsPerc)},
                    {SqlFilter.equalOnlyField(()=> this.IcmsPercSt)},
                    {SqlFilter.equalOnlyField(()=> this.IcmsBcstMva)},
                    {SqlFilter.equalOnlyField(()=> this.PercCredIcms)},
                    {SqlFilter.equalOnlyField(()=> this.PisCofinsTipo)},
                    {SqlFilter.equalOnlyField(()=> this.PisPerc)},
                    {SqlFilter.equalOnlyField(()=> this.PisPercSt)},
                    {SqlFilter.equalOnlyField(()=> this.CofinsPerc)},
                    {SqlFilter.equalOnlyField(()=> this.CofinsPercSt)},
                    {SqlFilter.equalOnlyField(()=> this.IpiCst)},
                    {SqlFilter.equalOnlyField(()=> this.IpiPerc)},
                    {SqlFilter.equalOnlyField(()=> this.FcpPerc)},
                    {SqlFilter.equalOnlyField(()=> this.FcpPercSt)},
                    {SqlFilter.equalOnlyField(()=> this.FcpPercStRet)},
                    {SqlFilter.equalOnlyField(()=> this.CodEnq)},
                    {SqlFilter.equalOnlyField(()=> this.IcmsPercStRet)},
                    {SqlFilter.equalOnlyField(()=> this.TipoBC)},
                    {SqlFilter.equalOnlyField(()=> this.TipoBcSt)},
                    {SqlFilter.equalOnlyField(()=> this.IcmsPercRedBc)},
                    {SqlFilter.equalOnlyField(()=> this.IcmsPercRedBcSt)},
                    {SqlFilter.equalOnlyField(()=> this.IcmsPercDeson)},
                    {SqlFilter.equalOnlyField(()=> this.MotivoDesonerado)},
                    {SqlFilter.equalOnlyField(()=> this.IcmsPercDiferido)},
                    {SqlFilter.equalOnlyField(()=> this.IcmsBcMva)},
                    {SqlFilter.equalOnlyField(()=> this.IcmsPercStRetUfDest)},
                    {SqlFilter.equalOnlyField(()=> this.DctfNatRecPIS)},
                    {SqlFilter.equalOnlyField(()=> this.DctfNatRecCofins)},
                    {SqlFilter.equalOnlyField(()=> this.BcIcmsSomaFrete)},
                    {SqlFilter.equalOnlyField(()=> this.BcIcmsSomaIpi)},
                    {SqlFilter.equalOnlyField(()=> this.BcIcmsStSomaFrete)},
                    {SqlFilter.equalOnlyField(()=> this.BcIcmsStSomaIpi)},
                    {SqlFilter.equalOnlyField(()=> this.BcIpiSomaFrete)},
                    {SqlFilter.equalOnlyField(()=> this.IcmsStSomaTotal)},
                    {SqlFilter.equalOnlyField(()=> this.DiminuirIcmsDesonerado)},
                    {SqlFilter.equalOnlyField(()=> this.IcmsEfetivoRedBc)},
                    {SqlFilter.equalOnlyField(()=> this.IcmsEfetivoPerc)},
                    {SqlFilter.equalOnlyField(()=> this.ImpostoIntegraBc)},
                    {SqlFilter.equalOnlyField(()=> this.BcIcmsSomaDespesasAcessorias)},
                    {SqlFilter.equalOnlyField(()=> this.BcIcmsStSomaDespesasAcessorias)},
                    {SqlFilter.equalOnlyField(()=> this.FcpStCalculoDifBase)},
                    {SqlFilter.equalOnlyField(()=> this.IssCst)},
                    {SqlFilter.equalOnlyField(()=> this.IssExigibilidade)},
                    {SqlFilter.equalOnlyField(()=> this.IssRetido)},
                    {SqlFilter.equalOnlyField(()=> this.IssAliquota)},
                    {SqlFilter.equalOnlyField(()=> this.IssProcessoSuspensao)},
                    {SqlFilter.equalOnlyField(()=> this.IssCodigoDeducao)},
                    {SqlFilter.equalOnlyField(()=> this.IssDeducao)},
                    {SqlFilter.equalOnlyField(()=> this.IssPis)},
                    {SqlFilter.equalOnlyField(()=> this.IssCofins)},
                    {SqlFilter.equalOnlyField(()=> this.IssInss)},
                    {SqlFilter.equalOnlyField(()=> this.IssIr)},
                    {SqlFilter.equalOnlyField(()=> this.IssCsll)},
                    {SqlFilter.equalOnlyField(()=> this.IssCpp)},
                    {SqlFilter.equalOnlyField(()=> this.IssOutras)},
                    {SqlFilter.equalOnlyField(()=> this.CalculoAutomaticoIssPerc)},
                    {SqlFilter.equalOnlyField(()=> this.DataAlteracao)},
                    {SqlFilter.equalOnlyField(()=> this.Status)},
                    {SqlFilter.equalOnlyField(()=> this.IcmsStPercDesonerado)},
                    {SqlFilter.equalOnlyField(()=> this.MotivoIcmsStDesonerado)},
                    {SqlFilter.equalOnlyField(()=> this.InformarIcmsStDesonerado)},
                    {SqlFilter.equalOnlyField(()=> this.FcpDiferimentoPerc)},
                    {SqlFilter.equalOnlyField(()=> this.SomaPisSt)},
                    {SqlFilter.equalOnlyField(()=> this.SomaCofinsSt)},
                    {SqlFilter.equalOnlyField(()=> this.DeduzirIcmsPis)},
                    {SqlFilter.equalOnlyField(()=> this.DeduzirIcmsCofins)},
                    {SqlFilter.equalOnlyField(()=> this.SaveWeb)},
                    {SqlFilter.equalOnlyField(()=> this.AdRemIcmsMonofasico)},
                    {SqlFilter.equalOnlyField(()=> this.PercentualDestinoAdRemIcmsMonofasicoRetencao)},
                    {SqlFilter.equalOnlyField(()=> this.PercentualDiferimentoMonofasico)},
                    {SqlFilter.equalOnlyField(()=> this.AdRemIcmsMonofasicoRetido)},
                    {SqlFilter.equalOnlyField(()=> this.AdRemIcmsMonofasicoReducao)},
                    {SqlFilter.equalOnlyField(()=> this.CreditoPresumidoCodigoBenef)},
                    {SqlFilter.equalOnlyField(()=> this.CreditoPresumidoPerc)},
                    {SqlFilter.equalOnlyField(()=> this.CodigoBenefRbc)},
                    {SqlFilter.equalOnlyField(()=> this.Operacao__Ide)},
                    {SqlFilter.equalOnlyField(()=> this.CodigoBenefUf)},
                    {SqlFilter.equalOnlyField(()=> this.CsllPerc)},
                    {SqlFilter.equalOnlyField(()=> this.IrrfPerc)},
                    {SqlFilter.equalOnlyField(()=> this.ComportamentoBaseCalculoCreditoPresumido)},
                    {SqlFilter.equalOnlyField(()=> this.CstIs)},
                    {SqlFilter.equalOnlyField(()=> this.cClassTribIs)},
                    {SqlFilter.equalOnlyField(()=> this.pIs)},
                    {SqlFilter.equalOnlyField(()=> this.pIsEspec)},
                    {SqlFilter.equalOnlyField(()=> this.CstIbsCbs)},
                    {SqlFilter.equalOnlyField(()=> this.cClassTribIbsCbs)},
                    {SqlFilter.equalOnlyField(()=> this.pIbsUf)},
                    {SqlFilter.equalOnlyField(()=> this.pDifIbsUf)},
                    {SqlFilter.equalOnlyField(()=> this.pRedAliqIbsUf)},
                    {SqlFilter.equalOnlyField(()=> this.pIbsMun)},
                    {SqlFilter.equalOnlyField(()=> this.pDifIbsMun)},
                    {SqlFilter.equalOnlyField(()=> this.pRedAliqIbsMun)},
                    {SqlFilter.equalOnlyField(()=> this.pCbs)},
                    {SqlFilter.equalOnlyField(()=> this.pDifCbs)},
                    {SqlFilter.equalOnlyField(()=> this.pRedAliqCbs)},
                    {SqlFilter.equalOnlyField(()=> this.adRemIbs)},
                    {SqlFilter.equalOnlyField(()=> this.adRemCbs)},
                    {SqlFilter.equalOnlyField(()=> this.adRemIbsReten)},
                    {SqlFilter.equalOnlyField(()=> this.adRemCbsReten)},
                    {SqlFilter.equalOnlyField(()=> this.adRemIbsRet)},
                    {SqlFilter.equalOnlyField(()=> this.adRemCbsRet)},
                    {SqlFilter.equalOnlyField(()=> this.pDifMonoIbs)},
                    {SqlFilter.equalOnlyField(()=> this.pDifMonoCbs)},
                    {SqlFilter.equalOnlyField(()=> this.cCredPres)},
                    {SqlFilter.equalOnlyField(()=> this.pCredPresIbs)},
                    {SqlFilter.equalOnlyField(()=> this.pCredPresCbs)},
                    {SqlFilter.equalOnlyField(()=> this.TribISSQN)},
                    {SqlFilter.equalOnlyField(()=> this.TpImunidade)},
                    {SqlFilter.equalOnlyField(()=> this.TpRetIssqn)},
                    {SqlFilter.equalOnlyField(()=> this.cIndOpIss)},
                    {SqlFilter.equalOnlyField(()=> this.nBM)},
                    {SqlFilter.equalOnlyField(()=> this.pRedBCBM)},
                    {SqlFilter.equalOnlyField(()=> this.tpSusp)},
                    {SqlFilter.equalOnlyField(()=> this.vRedBCBM)}
                    ";
        }

        /// <summary>
        /// Builds a new entity from the reader's current row, reading each column at the position
        /// buildIndex stored in the matching field. It reads 119 columns, including Id, and does
        /// not set the joined Operacao or Cfop objects; fillJoin adds those. The positions are used
        /// without any check here, so every column buildIndex located has to be present in the
        /// reader.
        /// </summary>
        public override ClasseImpostoOperacao fill(SqlDataReader dr)
        {
            // A new entity per call, so separate rows never share an object.
            ClasseImpostoOperacao obj = new ClasseImpostoOperacao();
            // Each line pairs an entity property with the reader call chosen by the column's SQL
            // type. How DBNull is handled is up to those extension methods, not to this code.
            obj.Ide = dr.toGuid(this.Ide);
            // Id is read here even though no write list includes it, so the loaded value comes
            // straight from the table.
            obj.Id = dr.toInt(this.Id);
            obj.ClasseImposto__Ide = dr.toGuid(this.ClasseImposto__Ide);
            obj.Operacao__Codigo = dr.toInt(this.Operacao__Codigo);
            obj.Cfop__Codigo = dr.toInt(this.Cfop__Codigo);
            obj.IcmsCst = dr.toString(this.IcmsCst);
            // A Decimal read: the IcmsPerc field holds the position buildIndex found, and
            // toDecimal returns the value at that position in the current row.
            obj.IcmsPerc = dr.toDecimal(this.IcmsPerc);
            obj.IcmsPercSt = dr.toDecimal(this.IcmsPercSt);
            obj.IcmsBcstMva = dr.toDecimal(this.IcmsBcstMva);
            obj.PercCredIcms = dr.toDecimal(this.PercCredIcms);
            obj.PisCofinsTipo = dr.toString(this.PisCofinsTipo);
            obj.PisPerc = dr.toDecimal(this.PisPerc);
            obj.PisPercSt = dr.toDecimal(this.PisPercSt);
            obj.CofinsPerc = dr.toDecimal(this.CofinsPerc);
            obj.CofinsPercSt = dr.toDecimal(this.CofinsPercSt);
            obj.IpiCst = dr.toString(this.IpiCst);
            obj.IpiPerc = dr.toDecimal(this.IpiPerc);
            obj.FcpPerc = dr.toDecimal(this.FcpPerc);
            obj.FcpPercSt = dr.toDecimal(this.FcpPercSt);
            obj.FcpPercStRet = dr.toDecimal(this.FcpPercStRet);
            obj.CodEnq = dr.toInt(this.CodEnq);
            obj.IcmsPercStRet = dr.toDecimal(this.IcmsPercStRet);
            obj.TipoBC = dr.toInt(this.TipoBC);
            obj.TipoBcSt = dr.toInt(this.TipoBcSt);
            obj.IcmsPercRedBc = dr.toDecimal(this.IcmsPercRedBc);
            obj.IcmsPercRedBcSt = dr.toDecimal(this.IcmsPercRedBcSt);
            obj.IcmsPercDeson = dr.toDecimal(this.IcmsPercDeson);
            obj.MotivoDesonerado = dr.toInt(this.MotivoDesonerado);
            obj.IcmsPercDiferido = dr.toDecimal(this.IcmsPercDiferido);
            obj.IcmsBcMva = dr.toDecimal(this.IcmsBcMva);
            obj.IcmsPercStRetUfDest = dr.toDecimal(this.IcmsPercStRetUfDest);
            obj.DctfNatRecPIS = dr.toString(this.DctfNatRecPIS);
            obj.DctfNatRecCofins = dr.toString(this.DctfNatRecCofins);
            // Bit columns come back through toBool, the partner of SqlDbType.Bit in getParameters.
            obj.BcIcmsSomaFrete = dr.toBool(this.BcIcmsSomaFrete);
            obj.BcIcmsSomaIpi = dr.toBool(this.BcIcmsSomaIpi);
            obj.BcIcmsStSomaFrete = dr.toBool(this.BcIcmsStSomaFrete);
            obj.BcIcmsStSomaIpi = dr.toBool(this.BcIcmsStSomaIpi);
            obj.BcIpiSomaFrete = dr.toBool(this.BcIpiSomaFrete);
            obj.IcmsStSomaTotal = dr.toBool(this.IcmsStSomaTotal);
            obj.DiminuirIcmsDesonerado = dr.toBool(this.DiminuirIcmsDesonerado);
            obj.IcmsEfetivoRedBc = dr.toDecimal(this.IcmsEfetivoRedBc);
            obj.IcmsEfetivoPerc = dr.toDecimal(this.IcmsEfetivoPerc);
            obj.ImpostoIntegraBc = dr.toBool(this.ImpostoIntegraBc);
            obj.BcIcmsSomaDespesasAcessorias = dr.toBool(this.BcIcmsSomaDespesasAcessorias);
            obj.BcIcmsStSomaDespesasAcessorias = dr.toBool(this.BcIcmsStSomaDespesasAcessorias);
            obj.FcpStCalculoDifBase = dr.toBool(this.FcpStCalculoDifBase);
            obj.IssCst = dr.toInt(this.IssCst);
            obj.IssExigibilidade = dr.toInt(this.IssExigibilidade);
            obj.IssRetido = dr.toBool(this.IssRetido);
            obj.IssAliquota = dr.toDecimal(this.IssAliquota);
            obj.IssProcessoSuspensao = dr.toString(this.IssProcessoSuspensao);
            obj.IssCodigoDeducao = dr.toInt(this.IssCodigoDeducao);
            obj.IssDeducao = dr.toString(this.IssDeducao);
            obj.IssPis = dr.toDecimal(this.IssPis);
            obj.IssCofins = dr.toDecimal(this.IssCofins);
            obj.IssInss = dr.toDecimal(this.IssInss);
            obj.IssIr = dr.toDecimal(this.IssIr);
            obj.IssCsll = dr.toDecimal(this.IssCsll);
            obj.IssCpp = dr.toDecimal(this.IssCpp);
            obj.IssOutras = dr.toDecimal(this.IssOutras);
            obj.CalculoAutomaticoIssPerc = dr.toBool(this.CalculoAutomaticoIssPerc);
            // The only toDateTime call, pairing with the DateTime binding of the same column in
            // getParameters. The loaded value is what the entity later sends back for
            // DataAlteracao, the field DataAlteracaoForSave is built on.
            obj.DataAlteracao = dr.toDateTime(this.DataAlteracao);
            obj.Status = dr.toInt(this.Status);
            obj.IcmsStPercDesonerado = dr.toDecimal(this.IcmsStPercDesonerado);
            obj.MotivoIcmsStDesonerado = dr.toInt(this.MotivoIcmsStDesonerado);
            obj.InformarIcmsStDesonerado = dr.toBool(this.InformarIcmsStDesonerado);
            obj.FcpDiferimentoPerc = dr.toDecimal(this.FcpDiferimentoPerc);
            obj.SomaPisSt = dr.toBool(this.SomaPisSt);
            obj.SomaCofinsSt = dr.toBool(this.SomaCofinsSt);
            obj.DeduzirIcmsPis = dr.toBool(this.DeduzirIcmsPis);
            obj.DeduzirIcmsCofins = dr.toBool(this.DeduzirIcmsCofins);
            obj.SaveWeb = dr.toBool(this.SaveWeb);
            obj.AdRemIcmsMonofasico = dr.toDecimal(this.AdRemIcmsMonofasico);
            obj.PercentualDestinoAdRemIcmsMonofasicoRetencao = dr.toDecimal(this.PercentualDestinoAdRemIcmsMonofasicoRetencao);
            obj.PercentualDiferimentoMonofasico = dr.toDecimal(this.PercentualDiferimentoMonofasico);
            obj.AdRemIcmsMonofasicoRetido = dr.toDecimal(this.AdRemIcmsMonofasicoRetido);
            obj.AdRemIcmsMonofasicoReducao = dr.toDecimal(this.AdRemIcmsMonofasicoReducao);
            obj.CreditoPresumidoCodigoBenef = dr.toString(this.CreditoPresumidoCodigoBenef);
            obj.CreditoPresumidoPerc = dr.toDecimal(this.CreditoPresumidoPerc);
            obj.CodigoBenefRbc = dr.toString(this.CodigoBenefRbc);
            // Read from this table's own column. fillJoin separately fills obj.Operacao from the
            // joined columns, and nothing compares the two.
            obj.Operacao__Ide = dr.toGuid(this.Operacao__Ide);
            obj.CodigoBenefUf = dr.toString(this.CodigoBenefUf);
            obj.CsllPerc = dr.toDecimal(this.CsllPerc);
            obj.IrrfPerc = dr.toDecimal(this.IrrfPerc);
            obj.ComportamentoBaseCalculoCreditoPresumido = dr.toInt(this.ComportamentoBaseCalculoCreditoPresumido);
            obj.CstIs = dr.toString(this.CstIs);
            obj.cClassTribIs = dr.toString(this.cClassTribIs);
            obj.pIs = dr.toDecimal(this.pIs);
            obj.pIsEspec = dr.toDecimal(this.pIsEspec);
            obj.CstIbsCbs = dr.toString(this.CstIbsCbs);
            obj.cClassTribIbsCbs = dr.toString(this.cClassTribIbsCbs);
            obj.pIbsUf = dr.toDecimal(this.pIbsUf);
            obj.pDifIbsUf = dr.toDecimal(this.pDifIbsUf);
            obj.pRedAliqIbsUf = dr.toDecimal(this.pRedAliqIbsUf);
            obj.pIbsMun = dr.toDecimal(this.pIbsMun);
            obj.pDifIbsMun = dr.toDecimal(this.pDifIbsMun);
            obj.pRedAliqIbsMun = dr.toDecimal(this.pRedAliqIbsMun);
            obj.pCbs = dr.toDecimal(this.pCbs);
            obj.pDifCbs = dr.toDecimal(this.pDifCbs);
            obj.pRedAliqCbs = dr.toDecimal(this.pRedAliqCbs);
            obj.adRemIbs = dr.toDecimal(this.adRemIbs);
            obj.adRemCbs = dr.toDecimal(this.adRemCbs);
            obj.adRemIbsReten = dr.toDecimal(this.adRemIbsReten);
            obj.adRemCbsReten = dr.toDecimal(this.adRemCbsReten);
            obj.adRemIbsRet = dr.toDecimal(this.adRemIbsRet);
            obj.adRemCbsRet = dr.toDecimal(this.adRemCbsRet);
            obj.pDifMonoIbs = dr.toDecimal(this.pDifMonoIbs);
            obj.pDifMonoCbs = dr.toDecimal(this.pDifMonoCbs);
            // cCredPres is read as a string, unlike the Decimal fields on both sides.
            obj.cCredPres = dr.toString(this.cCredPres);
            obj.pCredPresIbs = dr.toDecimal(this.pCredPresIbs);
            obj.pCredPresCbs = dr.toDecimal(this.pCredPresCbs);
            // The property name differs in case from the field TribISSQN: the field supplies the
            // position, and the entity property TribIssqn receives the value, matching
            // getParameters.
            obj.TribIssqn = dr.toInt(this.TribISSQN);
            obj.TpImunidade = dr.toInt(this.TpImunidade);
            obj.TpRetIssqn = dr.toInt(this.TpRetIssqn);
            obj.cIndOpIss = dr.toString(this.cIndOpIss);
            obj.nBM = dr.toString(this.nBM);
            obj.pRedBCBM = dr.toDecimal(this.pRedBCBM);
            obj.tpSusp = dr.toInt(this.tpSusp);
            obj.vRedBCBM = dr.toDecimal(this.vRedBCBM);
            // This method assigns neither Operacao nor Cfop on the returned entity.
            return obj;
        }

        /// <summary>
        /// Reads one joined row into an entity and its Operacao and Cfop objects. It depends on
        /// buildIndexJoin having run on the same reader, because the nested records read at the
        /// positions they stored then. After a plain buildIndex, the nested records still hold 0 or
        /// positions from an earlier reader.
        /// </summary>
        public override ClasseImpostoOperacao fillJoin(SqlDataReader dr)
        {
            // Own columns first, through the same fill used for unjoined reads, so both paths load
            // identical base data.
            ClasseImpostoOperacao obj = this.fill(dr);
            // Operacao comes from the same reader row through the nested record, at the positions
            // it recorded during buildIndexJoin.
            obj.Operacao = OperacaoDR.fill(dr);
            // Cfop is read from the same row through CFOPObjDR, at its own recorded positions.
            obj.Cfop = CFOPObjDR.fill(dr);
            // The entity now holds this table's columns plus the two joined objects.
            return obj;
        }


        /// <summary>
        /// Looks up and stores the reader position of each of the 119 columns, passing the optional
        /// alias so the helper can find aliased columns. It must run on a reader before fill reads
        /// from it, and again whenever the reader's columns change. The stored positions stay on
        /// the instance and are reused for every row. For example, after this runs, fill passes the
        /// number stored in the IcmsPerc field to toDecimal.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Each lambda gives getIndex the same field that receives the result, so each lookup
            // and its assignment always refer to the same member.
            this.Ide = SqlFunction.getIndex(()=> this.Ide, dr, alias);
            // Id is located like any other column; fill needs it even though no write list
            // includes it.
            this.Id = SqlFunction.getIndex(()=> this.Id, dr, alias);
            this.ClasseImposto__Ide = SqlFunction.getIndex(()=> this.ClasseImposto__Ide, dr, alias);
            this.Operacao__Codigo = SqlFunction.getIndex(()=> this.Operacao__Codigo, dr, alias);
            this.Cfop__Codigo = SqlFunction.getIndex(()=> this.Cfop__Codigo, dr, alias);
            this.IcmsCst = SqlFunction.getIndex(()=> this.IcmsCst, dr, alias);
            this.IcmsPerc = SqlFunction.getIndex(()=> this.IcmsPerc, dr, alias);
            this.IcmsPercSt = SqlFunction.getIndex(()=> this.IcmsPercSt, dr, alias);
            this.IcmsBcstMva = SqlFunction.getIndex(()=> this.IcmsBcstMva, dr, alias);
            this.PercCredIcms = SqlFunction.getIndex(()=> this.PercCredIcms, dr, alias);
            this.PisCofinsTipo = SqlFunction.getIndex(()=> this.PisCofinsTipo, dr, alias);
            this.PisPerc = SqlFunction.getIndex(()=> this.PisPerc, dr, alias);
            this.PisPercSt = SqlFunction.getIndex(()=> this.PisPercSt, dr, alias);
            this.CofinsPerc = SqlFunction.getIndex(()=> this.CofinsPerc, dr, alias);
            this.CofinsPercSt = SqlFunction.getIndex(()=> this.CofinsPercSt, dr, alias);
            this.IpiCst = SqlFunction.getIndex(()=> this.IpiCst, dr, alias);
            this.IpiPerc = SqlFunction.getIndex(()=> this.IpiPerc, dr, alias);
            this.FcpPerc = SqlFunction.getIndex(()=> this.FcpPerc, dr, alias);
            this.FcpPercSt = SqlFunction.getIndex(()=> this.FcpPercSt, dr, alias);
            this.FcpPercStRet = SqlFunction.getIndex(()=> this.FcpPercStRet, dr, alias);
            this.CodEnq = SqlFunction.getIndex(()=> this.CodEnq, dr, alias);
            this.IcmsPercStRet = SqlFunction.getIndex(()=> this.IcmsPercStRet, dr, alias);
            this.TipoBC = SqlFunction.getIndex(()=> this.TipoBC, dr, alias);
            this.TipoBcSt = SqlFunction.getIndex(()=> this.TipoBcSt, dr, alias);
            this.IcmsPercRedBc = SqlFunction.getIndex(()=> this.IcmsPercRedBc, dr, alias);
            this.IcmsPercRedBcSt = SqlFunction.getIndex(()=> this.IcmsPercRedBcSt, dr, alias);
            this.IcmsPercDeson = SqlFunction.getIndex(()=> this.IcmsPercDeson, dr, alias);
            this.MotivoDesonerado = SqlFunction.getIndex(()=> this.MotivoDesonerado, dr, alias);
            this.IcmsPercDiferido = SqlFunction.getIndex(()=> this.IcmsPercDiferido, dr, alias);
            this.IcmsBcMva = SqlFunction.getIndex(()=> this.IcmsBcMva, dr, alias);
            this.IcmsPercStRetUfDest = SqlFunction.getIndex(()=> this.IcmsPercStRetUfDest, dr, alias);
            this.DctfNatRecPIS = SqlFunction.getIndex(()=> this.DctfNatRecPIS, dr, alias);
            this.DctfNatRecCofins = SqlFunction.getIndex(()=> this.DctfNatRecCofins, dr, alias);
            this.BcIcmsSomaFrete = SqlFunction.getIndex(()=> this.BcIcmsSomaFrete, dr, alias);
            this.BcIcmsSomaIpi = SqlFunction.getIndex(()=> this.BcIcmsSomaIpi, dr, alias);
            this.BcIcmsStSomaFrete = SqlFunction.getIndex(()=> this.BcIcmsStSomaFrete, dr, alias);
            this.BcIcmsStSomaIpi = SqlFunction.getIndex(()=> this.BcIcmsStSomaIpi, dr, alias);
            this.BcIpiSomaFrete = SqlFunction.getIndex(()=> this.BcIpiSomaFrete, dr, alias);
            this.IcmsStSomaTotal = SqlFunction.getIndex(()=> this.IcmsStSomaTotal, dr, alias);
            this.DiminuirIcmsDesonerado = SqlFunction.getIndex(()=> this.DiminuirIcmsDesonerado, dr, alias);
            this.IcmsEfetivoRedBc = SqlFunction.getIndex(()=> this.IcmsEfetivoRedBc, dr, alias);
            this.IcmsEfetivoPerc = SqlFunction.getIndex(()=> this.IcmsEfetivoPerc, dr, alias);
            this.ImpostoIntegraBc = SqlFunction.getIndex(()=> this.ImpostoIntegraBc, dr, alias);
            this.BcIcmsSomaDespesasAcessorias = SqlFunction.getIndex(()=> this.BcIcmsSomaDespesasAcessorias, dr, alias);
            this.BcIcmsStSomaDespesasAcessorias = SqlFunction.getIndex(()=> this.BcIcmsStSomaDespesasAcessorias, dr, alias);
            this.FcpStCalculoDifBase = SqlFunction.getIndex(()=> this.FcpStCalculoDifBase, dr, alias);
            this.IssCst = SqlFunction.getIndex(()=> this.IssCst, dr, alias);
            this.IssExigibilidade = SqlFunction.getIndex(()=> this.IssExigibilidade, dr, alias);
            this.IssRetido = SqlFunction.getIndex(()=> this.IssRetido, dr, alias);
            this.IssAliquota = SqlFunction.getIndex(()=> this.IssAliquota, dr, alias);
            this.IssProcessoSuspensao = SqlFunction.getIndex(()=> this.IssProcessoSuspensao, dr, alias);
            this.IssCodigoDeducao = SqlFunction.getIndex(()=> this.IssCodigoDeducao, dr, alias);
            this.IssDeducao = SqlFunction.getIndex(()=> this.IssDeducao, dr, alias);
            this.IssPis = SqlFunction.getIndex(()=> this.IssPis, dr, alias);
            this.IssCofins = SqlFunction.getIndex(()=> this.IssCofins, dr, alias);
            this.IssInss = SqlFunction.getIndex(()=> this.IssInss, dr, alias);
            this.IssIr = SqlFunction.getIndex(()=> this.IssIr, dr, alias);
            this.IssCsll = SqlFunction.getIndex(()=> this.IssCsll, dr, alias);
            this.IssCpp = SqlFunction.getIndex(()=> this.IssCpp, dr, alias);
            this.IssOutras = SqlFunction.getIndex(()=> this.IssOutras, dr, alias);
            this.CalculoAutomaticoIssPerc = SqlFunction.getIndex(()=> this.CalculoAutomaticoIssPerc, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(()=> this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(()=> this.Status, dr, alias);
            this.IcmsStPercDesonerado = SqlFunction.getIndex(()=> this.IcmsStPercDesonerado, dr, alias);
            this.MotivoIcmsStDesonerado = SqlFunction.getIndex(()=> this.MotivoIcmsStDesonerado, dr, alias);
            this.InformarIcmsStDesonerado = SqlFunction.getIndex(()=> this.InformarIcmsStDesonerado, dr, alias);
            this.FcpDiferimentoPerc = SqlFunction.getIndex(()=> this.FcpDiferimentoPerc, dr, alias);
            this.SomaPisSt = SqlFunction.getIndex(()=> this.SomaPisSt, dr, alias);
            this.SomaCofinsSt = SqlFunction.getIndex(()=> this.SomaCofinsSt, dr, alias);
            this.DeduzirIcmsPis = SqlFunction.getIndex(()=> this.DeduzirIcmsPis, dr, alias);
            this.DeduzirIcmsCofins = SqlFunction.getIndex(()=> this.DeduzirIcmsCofins, dr, alias);
            this.SaveWeb = SqlFunction.getIndex(()=> this.SaveWeb, dr, alias);
            this.AdRemIcmsMonofasico = SqlFunction.getIndex(()=> this.AdRemIcmsMonofasico, dr, alias);
            this.PercentualDestinoAdRemIcmsMonofasicoRetencao = SqlFunction.getIndex(()=> this.PercentualDestinoAdRemIcmsMonofasicoRetencao, dr, alias);
            this.PercentualDiferimentoMonofasico = SqlFunction.getIndex(()=> this.PercentualDiferimentoMonofasico, dr, alias);
            this.AdRemIcmsMonofasicoRetido = SqlFunction.getIndex(()=> this.AdRemIcmsMonofasicoRetido, dr, alias);
            this.AdRemIcmsMonofasicoReducao = SqlFunction.getIndex(()=> this.AdRemIcmsMonofasicoReducao, dr, alias);
            this.CreditoPresumidoCodigoBenef = SqlFunction.getIndex(()=> this.CreditoPresumidoCodigoBenef, dr, alias);
            this.CreditoPresumidoPerc = SqlFunction.getIndex(()=> this.CreditoPresumidoPerc, dr, alias);
            this.CodigoBenefRbc = SqlFunction.getIndex(()=> this.CodigoBenefRbc, dr, alias);
            // Operacao__Ide is located in this table's columns using the given alias;
            // buildIndexJoin locates the joined Operacao columns separately and without an alias.
            this.Operacao__Ide = SqlFunction.getIndex(()=> this.Operacao__Ide, dr, alias);
            this.CodigoBenefUf = SqlFunction.getIndex(()=> this.CodigoBenefUf, dr, alias);
            this.CsllPerc = SqlFunction.getIndex(()=> this.CsllPerc, dr, alias);
            this.IrrfPerc = SqlFunction.getIndex(()=> this.IrrfPerc, dr, alias);
            this.ComportamentoBaseCalculoCreditoPresumido = SqlFunction.getIndex(()=> this.ComportamentoBaseCalculoCreditoPresumido, dr, alias);
            this.CstIs = SqlFunction.getIndex(()=> this.CstIs, dr, alias);
            this.cClassTribIs = SqlFunction.getIndex(()=> this.cClassTribIs, dr, alias);
            this.pIs = SqlFunction.getIndex(()=> this.pIs, dr, alias);
            this.pIsEspec = SqlFunction.getIndex(()=> this.pIsEspec, dr, alias);
            this.CstIbsCbs = SqlFunction.getIndex(()=> this.CstIbsCbs, dr, alias);
            this.cClassTribIbsCbs = SqlFunction.getIndex(()=> this.cClassTribIbsCbs, dr, alias);
            this.pIbsUf = SqlFunction.getIndex(()=> this.pIbsUf, dr, alias);
            this.pDifIbsUf = SqlFunction.getIndex(()=> this.pDifIbsUf, dr, alias);
            this.pRedAliqIbsUf = SqlFunction.getIndex(()=> this.pRedAliqIbsUf, dr, alias);
            this.pIbsMun = SqlFunction.getIndex(()=> this.pIbsMun, dr, alias);
            this.pDifIbsMun = SqlFunction.getIndex(()=> this.pDifIbsMun, dr, alias);
            this.pRedAliqIbsMun = SqlFunction.getIndex(()=> this.pRedAliqIbsMun, dr, alias);
            this.pCbs = SqlFunction.getIndex(()=> this.pCbs, dr, alias);
            this.pDifCbs = SqlFunction.getIndex(()=> this.pDifCbs, dr, alias);
            this.pRedAliqCbs = SqlFunction.getIndex(()=> this.pRedAliqCbs, dr, alias);
            this.adRemIbs = SqlFunction.getIndex(()=> this.adRemIbs, dr, alias);
            this.adRemCbs = SqlFunction.getIndex(()=> this.adRemCbs, dr, alias);
            this.adRemIbsReten = SqlFunction.getIndex(()=> this.adRemIbsReten, dr, alias);
            this.adRemCbsReten = SqlFunction.getIndex(()=> this.adRemCbsReten, dr, alias);
            this.adRemIbsRet = SqlFunction.getIndex(()=> this.adRemIbsRet, dr, alias);
            this.adRemCbsRet = SqlFunction.getIndex(()=> this.adRemCbsRet, dr, alias);
            this.pDifMonoIbs = SqlFunction.getIndex(()=> this.pDifMonoIbs, dr, alias);
            this.pDifMonoCbs = SqlFunction.getIndex(()=> this.pDifMonoCbs, dr, alias);
            this.cCredPres = SqlFunction.getIndex(()=> this.cCredPres, dr, alias);
            this.pCredPresIbs = SqlFunction.getIndex(()=> this.pCredPresIbs, dr, alias);
            this.pCredPresCbs = SqlFunction.getIndex(()=> this.pCredPresCbs, dr, alias);
            // The field TribISSQN is located here; fill then passes its position on to the entity
            // property TribIssqn.
            this.TribISSQN = SqlFunction.getIndex(()=> this.TribISSQN, dr, alias);
            this.TpImunidade = SqlFunction.getIndex(()=> this.TpImunidade, dr, alias);
            this.TpRetIssqn = SqlFunction.getIndex(()=> this.TpRetIssqn, dr, alias);
            this.cIndOpIss = SqlFunction.getIndex(()=> this.cIndOpIss, dr, alias);
            this.nBM = SqlFunction.getIndex(()=> this.nBM, dr, alias);
            this.pRedBCBM = SqlFunction.getIndex(()=> this.pRedBCBM, dr, alias);
            this.tpSusp = SqlFunction.getIndex(()=> this.tpSusp, dr, alias);
            // Last lookup. A column added to fill without a matching line here would be read at
            // position 0.
            this.vRedBCBM = SqlFunction.getIndex(()=> this.vRedBCBM, dr, alias);
        }
        /// <summary>
        /// Prepares a reader for fillJoin: first this table's positions with the given alias, then
        /// the Operacao and Cfop positions with no alias. Only this table's lookups use the alias
        /// argument; the joined records always search unaliased.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // Same lookup a plain read uses, so after this call both fill and fillJoin work on the
            // reader.
            buildIndex(dr, alias);
            // Passes null for the alias whatever alias this method received.
            OperacaoDR.buildIndex(dr, null);
            // Same for the Cfop record. Without this call, fillJoin would read Cfop at zero or
            // stale positions.
            CFOPObjDR.buildIndex(dr, null);
        }
        /// <summary>
        /// Returns the select list for this table: one SqlField.get entry per column with the
        /// optional alias applied, 119 entries including Id. buildIndex searches for the same
        /// fields, so every column fill reads is one this list selects. A column dropped here but
        /// kept in buildIndex would leave that lookup with nothing to find.
        /// </summary>
        public override string allFields(string alias = null)
        {
            // Field order here matches the field declarations and buildIndex. Because buildIndex
            // looks each column up by its field rather than assuming positions, this order only
            // decides where columns land in the result, not which field reads which column.
            return $@"
                {SqlField.get(()=> this.Ide, alias)},
                {SqlField.get(()=> this.Id, alias)},
                {SqlField.get(()=> this.ClasseImposto__Ide, alias)},
                {SqlField.get(()=> this.Operacao__Codigo, alias)},
                {SqlField.get(()=> this.Cfop__Codigo, alias)},
                {SqlField.get(()=> this.IcmsCst, alias)},
                {SqlField.get(()=> this.IcmsPerc, alias)},
                {SqlField.get(()=> this.IcmsPercSt, alias)},
                {SqlField.get(()=> this.IcmsBcstMva, alias)},
                {SqlField.get(()=> this.PercCredIcms, alias)},
                {SqlField.get(()=> this.PisCofinsTipo, alias)},
                {SqlField.get(()=> this.PisPerc, alias)},
                {SqlField.get(()=> this.PisPercSt, alias)},
                {SqlField.get(()=> this.CofinsPerc, alias)},
                {SqlField.get(()=> this.CofinsPercSt, alias)},
                {SqlField.get(()=> this.IpiCst, alias)},
                {SqlField.get(()=> this.IpiPerc, alias)},
                {SqlField.get(()=> this.FcpPerc, alias)},
                {SqlField.get(()=> this.FcpPercSt, alias)},
                {SqlField.get(()=> this.FcpPercStRet, alias)},
                {SqlField.get(()=> this.CodEnq, alias)},
                {SqlField.get(()=> this.IcmsPercStRet, alias)},
                {SqlField.get(()=> this.TipoBC, alias)},
                {SqlField.get(()=> this.TipoBcSt, alias)},
                {SqlField.get(()=> this.IcmsPercRedBc, alias)},
                {SqlField.get(()=> this.IcmsPercRedBcSt, alias)},
                {SqlField.get(()=> this.IcmsPercDeson, alias)},
                {SqlField.get(()=> this.MotivoDesonerado, alias)},
                {SqlField.get(()=> this.IcmsPercDiferido, alias)},
                {SqlField.get(()=> this.IcmsBcMva, alias)},
                {SqlField.get(()=> this.IcmsPercStRetUfDest, alias)},
                {SqlField.get(()=> this.DctfNatRecPIS, alias)},
                {SqlField.get(()=> this.DctfNatRecCofins, alias)},
                {SqlField.get(()=> this.BcIcmsSomaFrete, alias)},
                {SqlField.get(()=> this.BcIcmsSomaIpi, alias)},
                {SqlField.get(()=> this.BcIcmsStSomaFrete, alias)},
                {SqlField.get(()=> this.BcIcmsStSomaIpi, alias)},
                {SqlField.get(()=> this.BcIpiSomaFrete, alias)},
                {SqlField.get(()=> this.IcmsStSomaTotal, alias)},
                {SqlField.get(()=> this.DiminuirIcmsDesonerado, alias)},
                {SqlField.get(()=> this.IcmsEfetivoRedBc, alias)},
                {SqlField.get(()=> this.IcmsEfetivoPerc, alias)},
                {SqlField.get(()=> this.ImpostoIntegraBc, alias)},
                {SqlField.get(()=> this.BcIcmsSomaDespesasAcessorias, alias)},
                {SqlField.get(()=> this.BcIcmsStSomaDespesasAcessorias, alias)},
                {SqlField.get(()=> this.FcpStCalculoDifBase, alias)},
                {SqlField.get(()=> this.IssCst, alias)},
                {SqlField.get(()=> this.IssExigibilidade, alias)},
                {SqlField.get(()=> this.IssRetido, alias)},
                {SqlField.get(()=> this.IssAliquota, alias)},
                {SqlField.get(()=> this.IssProcessoSuspensao, alias)},
                {SqlField.get(()=> this.IssCodigoDeducao, alias)},
                {SqlField.get(()=> this.IssDeducao, alias)},
                {SqlField.get(()=> this.IssPis, alias)},
                {SqlField.get(()=> this.IssCofins, alias)},
                {SqlField.get(()=> this.IssInss, alias)},
                {SqlField.get(()=> this.IssIr, alias)},
                {SqlField.get(()=> this.IssCsll, alias)},
                {SqlField.get(()=> this.IssCpp, alias)},
                {SqlField.get(()=> this.IssOutras, alias)},
                {SqlField.get(()=> this.CalculoAutomaticoIssPerc, alias)},
                {SqlField.get(()=> this.DataAlteracao, alias)},
                {SqlField.get(()=> this.Status, alias)},
                {SqlField.get(()=> this.IcmsStPercDesonerado, alias)},
                {SqlField.get(()=> this.MotivoIcmsStDesonerado, alias)},
                {SqlField.get(()=> this.InformarIcmsStDesonerado, alias)},
                {SqlField.get(()=> this.FcpDiferimentoPerc, alias)},
                {SqlField.get(()=> this.SomaPisSt, alias)},
                {SqlField.get(()=> this.SomaCofinsSt, alias)},
                {SqlField.get(()=> this.DeduzirIcmsPis, alias)},
                {SqlField.get(()=> this.DeduzirIcmsCofins, alias)},
                {SqlField.get(()=> this.SaveWeb, alias)},
                {SqlField.get(()=> this.AdRemIcmsMonofasico, alias)},
                {SqlField.get(()=> this.PercentualDestinoAdRemIcmsMonofasicoRetencao, alias)},
                {SqlField.get(()=> this.PercentualDiferimentoMonofasico, alias)},
                {SqlField.get(()=> this.AdRemIcmsMonofasicoRetido, alias)},
                {SqlField.get(()=> this.AdRemIcmsMonofasicoReducao, alias)},
                {SqlField.get(()=> this.CreditoPresumidoCodigoBenef, alias)},
                {SqlField.get(()=> this.CreditoPresumidoPerc, alias)},
                {SqlField.get(()=> this.CodigoBenefRbc, alias)},
                {SqlField.get(()=> this.Operacao__Ide, alias)},
                {SqlField.get(()=> this.CodigoBenefUf, alias)},
                {SqlField.get(()=> this.CsllPerc, alias)},
                {SqlField.get(()=> this.IrrfPerc, alias)},
                {SqlField.get(()=> this.ComportamentoBaseCalculoCreditoPresumido, alias)},
                {SqlField.get(()=> this.CstIs, alias)},
                {SqlField.get(()=> this.cClassTribIs, alias)},
                {SqlField.get(()=> this.pIs, alias)},
                {SqlField.get(()=> this.pIsEspec, alias)},
                {SqlField.get(()=> this.CstIbsCbs, alias)},
                {SqlField.get(()=> this.cClassTribIbsCbs, alias)},
                {SqlField.get(()=> this.pIbsUf, alias)},
                {SqlField.get(()=> this.pDifIbsUf, alias)},
                {SqlField.get(()=> this.pRedAliqIbsUf, alias)},
                {SqlField.get(()=> this.pIbsMun, alias)},
                {SqlField.get(()=> this.pDifIbsMun, alias)},
                {SqlField.get(()=> this.pRedAliqIbsMun, alias)},
                {SqlField.get(()=> this.pCbs, alias)},
                {SqlField.get(()=> this.pDifCbs, alias)},
                {SqlField.get(()=> this.pRedAliqCbs, alias)},
                {SqlField.get(()=> this.adRemIbs, alias)},
                {SqlField.get(()=> this.adRemCbs, alias)},
                {SqlField.get(()=> this.adRemIbsReten, alias)},
                {SqlField.get(()=> this.adRemCbsReten, alias)},
                {SqlField.get(()=> this.adRemIbsRet, alias)},
                {SqlField.get(()=> this.adRemCbsRet, alias)},
                {SqlField.get(()=> this.pDifMonoIbs, alias)},
                {SqlField.get(()=> this.pDifMonoCbs, alias)},
                {SqlField.get(()=> this.cCredPres, alias)},
                {SqlField.get(()=> this.pCredPresIbs, alias)},
                {SqlField.get(()=> this.pCredPresCbs, alias)},
                {SqlField.get(()=> this.TribISSQN, alias)},
                {SqlField.get(()=> this.TpImunidade, alias)},
                {SqlField.get(()=> this.TpRetIssqn, alias)},
                {SqlField.get(()=> this.cIndOpIss, alias)},
                {SqlField.get(()=> this.nBM, alias)},
                {SqlField.get(()=> this.pRedBCBM, alias)},
                {SqlField.get(()=> this.tpSusp, alias)},
                {SqlField.get(()=> this.vRedBCBM, alias)}
                ";
        }

    }
}
