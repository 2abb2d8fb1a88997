/*
 * Turns the current row of a SqlDataReader into a Filial entity by reading one column per
 * property, using an extension method that matches each property's type. fill maps the branch
 * columns alone. fillJoin first calls fill and then hands the same reader to CidadesDR.fill, so
 * the city columns in that row are attached as Cidades. Both methods override members of
 * DataRecord<Filial>, so code that works through that base type gets these mappings. The reader
 * must already be positioned on a row before either method is called; fill itself never calls
 * Read.
 */
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.Databases;
using Entity;

namespace DALCore.DataRecords
{
	public partial class FilialCoreDR : DataRecord<Filial>
	{
		/// <summary>
		/// Builds a new Filial on every call and copies the row into it. Nothing is kept between
		/// calls, so two calls on the same row give two separate objects.
		/// </summary>
		public override Filial fill(SqlDataReader dr)
		{
			// Identifiers passed to the dr extensions, such as Codigo and Nome, are members
			// reachable from this record class, not the entity's properties, even though they
			// share names. Each entity property on the left receives the converted value of the
			// column that identifier refers to.
			var i = new Filial();
                        // The converter on each line matches the property's type: toInt, toString,
                        // toBool, toDecimal, toShort, toDateTime or toGuid. A change to a
                        // property's type in Filial therefore means checking which extension is
                        // used on its line here.
                        i.Codigo = dr.toInt(Codigo);
                        i.Nome = dr.toString(Nome);
                        i.Sequencia = dr.toInt(Sequencia);
                        i.Fantasia = dr.toString(Fantasia);
                        i.Razao = dr.toString(Razao);
                        // Document numbers such as CNPJ and the state and municipal registrations
                        // are read with toString, not a numeric converter, so the entity holds
                        // them as text.
                        i.CNPJ = dr.toString(CNPJ);
                        i.Tipo_IE = dr.toString(Tipo_IE);
                        i.Inscricao_Estadual = dr.toString(Inscricao_Estadual);
                        i.Inscricao_Municipal = dr.toString(Inscricao_Municipal);
                        i.Integracao = dr.toInt(Integracao);
                        // All address parts are read as text, including the street number Num.
                        i.Endereco = dr.toString(Endereco);
                        i.Num = dr.toString(Num);
                        i.Comp = dr.toString(Comp);
                        i.Bairro = dr.toString(Bairro);
                        i.Cidade = dr.toString(Cidade);
                        i.UF = dr.toString(UF);
                        i.CEP = dr.toString(CEP);
                        i.Contato = dr.toString(Contato);
                        i.Telefone = dr.toString(Telefone);
                        // Liberacao_Data is converted with toBool despite its name, so the entity
                        // gets a flag here, not a date.
                        i.Liberacao_Data = dr.toBool(Liberacao_Data);
                        // Simples_Perc_Aprov, Juros, Multa and Desconto are read with toDecimal
                        // rather than an integer converter.
                        i.Simples_Perc_Aprov = dr.toDecimal(Simples_Perc_Aprov);
                        // Carencia is the only column read with toShort, so its property is a
                        // 16-bit value; every other whole-number column in this method uses toInt.
                        i.Carencia = dr.toShort(Carencia);
                        i.Juros = dr.toDecimal(Juros);
                        i.Multa = dr.toDecimal(Multa);
                        i.Desconto = dr.toDecimal(Desconto);
                        i.NFe_Cert_Nome = dr.toString(NFe_Cert_Nome);
                        i.NFe_Cert_Serie = dr.toString(NFe_Cert_Serie);
                        // NFe_Cert_Validade and DataAlteracao are the only two columns read with
                        // toDateTime.
                        i.NFe_Cert_Validade = dr.toDateTime(NFe_Cert_Validade);
                        // NFe, NFCe and MDFe each have their own series, model, number and
                        // environment columns, all read with toInt and kept apart on the entity.
                        i.NFe_Serie = dr.toInt(NFe_Serie);
                        i.NFe_Modelo = dr.toInt(NFe_Modelo);
                        i.NFe_Numero = dr.toInt(NFe_Numero);
                        i.NFe_Ambiente = dr.toInt(NFe_Ambiente);
                        i.NFCe_Serie = dr.toInt(NFCe_Serie);
                        i.NFCe_Modelo = dr.toInt(NFCe_Modelo);
                        i.NFCe_Numero = dr.toInt(NFCe_Numero);
                        i.NFCe_Ambiente = dr.toInt(NFCe_Ambiente);
                        i.NFCe_Cod_Seq = dr.toInt(NFCe_Cod_Seq);
                        i.NFCe_Token = dr.toString(NFCe_Token);
                        i.NFCe_Tam_QrCode = dr.toInt(NFCe_Tam_QrCode);
                        // PriorizarCodigo is read as text even though the columns around it are
                        // integer settings.
                        i.PriorizarCodigo = dr.toString(PriorizarCodigo);
                        i.NFCe_ModeloImpressao = dr.toInt(NFCe_ModeloImpressao);
                        i.Email = dr.toString(Email);
                        i.Contador_Nome = dr.toString(Contador_Nome);
                        i.Contador_Email = dr.toString(Contador_Email);
                        i.Contador_Email2 = dr.toString(Contador_Email2);
                        i.Senha_Bridge = dr.toString(Senha_Bridge);
                        i.DataAlteracao = dr.toDateTime(DataAlteracao);
                        i.Bot_Ativo = dr.toBool(Bot_Ativo);
                        i.Bot_Periodo = dr.toInt(Bot_Periodo);
                        i.Bot_Comportamento = dr.toInt(Bot_Comportamento);
                        i.Email_CC = dr.toString(Email_CC);
                        i.Contador_Email3 = dr.toString(Contador_Email3);
                        i.Contador_Email4 = dr.toString(Contador_Email4);
                        i.Calculo_Custo = dr.toInt(Calculo_Custo);
                        i.Ativar_TEF = dr.toBool(Ativar_TEF);
                        i.Caminho_TEF = dr.toString(Caminho_TEF);
                        i.Registro_Certificacao = dr.toString(Registro_Certificacao);
                        i.NFe_SSL = dr.toBool(NFe_SSL);
                        // The block from Nome_Contador to UF_Contador is a second, separate
                        // accountant identity and address set. It is distinct from Contador_Nome
                        // and the Contador_Email columns read earlier, and the two sets are filled
                        // independently.
                        i.Nome_Contador = dr.toString(Nome_Contador);
                        i.CPF_Contador = dr.toString(CPF_Contador);
                        i.CNPJ_Contador = dr.toString(CNPJ_Contador);
                        i.CRC_Contador = dr.toString(CRC_Contador);
                        i.CEP_Contador = dr.toString(CEP_Contador);
                        i.Endereco_Contador = dr.toString(Endereco_Contador);
                        i.Numero_Contador = dr.toString(Numero_Contador);
                        i.Complemento_Contador = dr.toString(Complemento_Contador);
                        i.Bairro_Contador = dr.toString(Bairro_Contador);
                        i.Telefone_Contador = dr.toString(Telefone_Contador);
                        i.Email_Contador = dr.toString(Email_Contador);
                        i.Cidade_Contador = dr.toString(Cidade_Contador);
                        i.UF_Contador = dr.toString(UF_Contador);
                        i.Fuso_Horario = dr.toInt(Fuso_Horario);
                        // NFeTSL12 and NFe_SSL are two separate bool columns; setting one on the
                        // entity does not affect the other.
                        i.NFeTSL12 = dr.toBool(NFeTSL12);
                        i.Ind_Atividade = dr.toInt(Ind_Atividade);
                        i.Ind_Perfil = dr.toInt(Ind_Perfil);
                        i.CodIncidenciaTrib = dr.toInt(CodIncidenciaTrib);
                        i.NaturezaPessoaJuridica = dr.toInt(NaturezaPessoaJuridica);
                        i.TipoContribuicaoApurada = dr.toInt(TipoContribuicaoApurada);
                        i.MDFe_Serie = dr.toInt(MDFe_Serie);
                        i.MDFe_Modelo = dr.toInt(MDFe_Modelo);
                        i.MDFe_Numero = dr.toInt(MDFe_Numero);
                        i.MDFe_Ambiente = dr.toInt(MDFe_Ambiente);
                        i.TipoEmitente = dr.toInt(TipoEmitente);
                        i.TipoTransportador = dr.toInt(TipoTransportador);
                        i.ModeloTEF = dr.toInt(ModeloTEF);
                        i.XmlBackupUrl = dr.toString(XmlBackupUrl);
                        i.XmlPathBackup = dr.toString(XmlPathBackup);
                        i.ForcarEnvioLink = dr.toBool(ForcarEnvioLink);
                        // The CFe group has a serie and a numero but no plain modelo column.
                        // Instead it has CFeModeloEquipamento, alongside separate text columns for
                        // the activation and binding codes.
                        i.CFeModeloEquipamento = dr.toInt(CFeModeloEquipamento);
                        i.CFeNumeroSessaoSat = dr.toInt(CFeNumeroSessaoSat);
                        i.CFeCodigoAtivacao = dr.toString(CFeCodigoAtivacao);
                        i.CFeNumero = dr.toInt(CFeNumero);
                        i.CFeSerie = dr.toInt(CFeSerie);
                        i.CFeCodigoVinculacaoSat = dr.toString(CFeCodigoVinculacaoSat);
                        i.CFeTamQrCode = dr.toInt(CFeTamQrCode);
                        i.CFeModeloImpressao = dr.toInt(CFeModeloImpressao);
                        // Among the Responsavel columns, ResponsavelTipo and ResponsavelIdCsrt are
                        // read as int, while ResponsavelCsrt and the contact fields are text.
                        i.ResponsavelTipo = dr.toInt(ResponsavelTipo);
                        i.ResponsavelCnpj = dr.toString(ResponsavelCnpj);
                        i.ResponsavelNome = dr.toString(ResponsavelNome);
                        i.ResponsavelEmail = dr.toString(ResponsavelEmail);
                        i.ResponsavelFone = dr.toString(ResponsavelFone);
                        i.ResponsavelIdCsrt = dr.toInt(ResponsavelIdCsrt);
                        i.ResponsavelCsrt = dr.toString(ResponsavelCsrt);
                        i.TimeoutEnvioNota = dr.toInt(TimeoutEnvioNota);
                        i.ModoEnvioNfe = dr.toInt(ModoEnvioNfe);
                        i.ModoEnvioMdfe = dr.toInt(ModoEnvioMdfe);
                        i.Ultimo_Codigo_OS = dr.toInt(Ultimo_Codigo_OS);
                        i.CfeVersaoLayout = dr.toString(CfeVersaoLayout);
                        i.CnpjSoftwareHouse = dr.toString(CnpjSoftwareHouse);
                        i.RegimeTributario = dr.toInt(RegimeTributario);
                        i.NfeUltimoNsu = dr.toInt(NfeUltimoNsu);
                        i.TokenConsultaClienteApi = dr.toString(TokenConsultaClienteApi);
                        // Four columns are read with toGuid: the three ending in __Ide plus one
                        // token column. They hold Guid references rather than integer codes.
                        i.LayoutImpressaoNfce__Ide = dr.toGuid(LayoutImpressaoNfce__Ide);
                        i.LayoutImpressaoCfe__Ide = dr.toGuid(LayoutImpressaoCfe__Ide);
                        i.TokenApiStock = dr.toString(TokenApiStock);
                        i.SincronizarMoedaCotacao = dr.toBool(SincronizarMoedaCotacao);
                        i.CompanyTokenMercos = dr.toGuid(CompanyTokenMercos);
                        i.LayoutImpressaoRecebivel__Ide = dr.toGuid(LayoutImpressaoRecebivel__Ide);
                        i.ValorMinimoDescontoVenda = dr.toDecimal(ValorMinimoDescontoVenda);
                        i.BotZiparArquivos = dr.toBool(BotZiparArquivos);
                        i.BotVerificaPendencias = dr.toInt(BotVerificaPendencias);
                        i.IdLocalScanntech = dr.toInt(IdLocalScanntech);
                        i.OperacaoMercos__Codigo = dr.toInt(OperacaoMercos__Codigo);
                        // The Nfse group mixes text and integer columns. For example, NfseRpsSerie
                        // is a string, while NfseSerie, read further down, is an int.
                        i.NfseUsuario = dr.toString(NfseUsuario);
                        i.NfseSenha = dr.toString(NfseSenha);
                        i.NfseIdCertificado = dr.toString(NfseIdCertificado);
                        i.NfseRpsSerie = dr.toString(NfseRpsSerie);
                        i.NfseRpsNumero = dr.toInt(NfseRpsNumero);
                        i.NfseRpsLote = dr.toInt(NfseRpsLote);
                        i.NfseTipoIntegracao = dr.toInt(NfseTipoIntegracao);
                        i.NfseTokenTerceiro = dr.toString(NfseTokenTerceiro);
                        i.Telefone2 = dr.toString(Telefone2);
                        i.EmailComercial = dr.toString(EmailComercial);
                        i.Site = dr.toString(Site);
                        i.AutorizadoDefaultDownloadXmlNfe = dr.toString(AutorizadoDefaultDownloadXmlNfe);
                        i.Inicializar = dr.toString(Inicializar);
                        i.TipoDataRelatorio = dr.toInt(TipoDataRelatorio);
                        i.AvisoDiasValidadeCertificado = dr.toInt(AvisoDiasValidadeCertificado);
                        i.RegimeEspecial = dr.toString(RegimeEspecial);
                        i.Cnae = dr.toString(Cnae);
                        i.Faixa = dr.toInt(Faixa);
                        i.AtivaContingenciaFSDA = dr.toBool(AtivaContingenciaFSDA);
                        i.SaveWeb = dr.toBool(SaveWeb);
                        // Status is read as an int and Inativo separately as a bool, so the entity
                        // carries both values with no link between them in this method.
                        i.Status = dr.toInt(Status);
                        i.LogAvancado = dr.toBool(LogAvancado);
                        i.EixoHorizontalGrade = dr.toInt(EixoHorizontalGrade);
                        i.Inativo = dr.toBool(Inativo);
                        i.SenhaTef = dr.toString(SenhaTef);
                        i.CresceVendasEmail = dr.toString(CresceVendasEmail);
                        i.CresceVendasToken = dr.toString(CresceVendasToken);
                        i.ShipayAccessKey = dr.toString(ShipayAccessKey);
                        i.ShipaySecretKey = dr.toString(ShipaySecretKey);
                        // DiaUtilSabado and DiaUtilDomingo are independent flags, one for each
                        // weekend day.
                        i.DiaUtilSabado = dr.toBool(DiaUtilSabado);
                        i.DiaUtilDomingo = dr.toBool(DiaUtilDomingo);
                        i.RegEspTrib = dr.toInt(RegEspTrib);
                        i.NfseAmbiente = dr.toInt(NfseAmbiente);
                        i.NfseSerie = dr.toInt(NfseSerie);
                        i.NfseNumero = dr.toInt(NfseNumero);
                        i.NfseDps = dr.toInt(NfseDps);
                        i.RegApTribSN = dr.toInt(RegApTribSN);
                        i.TokenApiPlacas = dr.toString(TokenApiPlacas);
			// fill never sets Cidades, so it suits queries whose rows carry only the branch
			// columns.
			return i;
		}

		/// <summary>
		/// Requires a reader whose current row carries both the branch columns and the columns
		/// CidadesDR reads, as a joined query would produce.
		/// </summary>
		public override Filial fillJoin(SqlDataReader dr)
		{
			// fill and CidadesDR.fill read from the same reader with no Read between them, so the
			// Filial and its city come from one row.
			var t = fill(dr);
			// Whatever CidadesDR.fill returns is assigned to Cidades on the entity that fill just
			// built.
			t.Cidades = CidadesDR.fill(dr);
			return t;
		}
	}
}
