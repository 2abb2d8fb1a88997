/*
 * Imports product records from a delimited text file into the product catalogue, and keeps the
 * column-to-field mapping that drives the import. setCaracters stores the two separator
 * characters. importProdutoDataTable then reads and splits the file into the static allLines and
 * builds the preview table and the header names. importProdutoGridAddColuna and
 * importProdutoGridHeaderTemplateConfig put a field picker on each preview column, which
 * fillCampoPadrao or fillCampoSalvo can preselect. importProdutoTransaction then walks allLines,
 * mapping each line onto a Produto, saving it and posting stock counts. All of these share static
 * fields, so they must run in that order on one import at a time.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Configs;
using Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// Holds no instance state: every step reads or writes the static fields below, so two imports
    /// running at once would overwrite each other's file, mapping and separators.
    /// </summary>
    public static class ProdutoImportCsvBLL
    {
        /// <summary>
        /// Reassigned by importProdutoPopularCombobox for each entry it builds, so after that call
        /// it holds the last entry added.
        /// </summary>
        private static ProdutoImportWrapper importWrapper = new ProdutoImportWrapper();

        /// <summary>
        /// Split cells of every file line, set by importProdutoDataTable. It is a deferred LINQ
        /// query, so the split runs again each time it is enumerated, using strCaracter as it
        /// stands at that moment. importProdutoTransaction may replace it with a query that skips a
        /// header line.
        /// </summary>
        public static IEnumerable<string[]> allLines = new List<string[]>();

        /// <summary>
        /// Preview column names "coluna0", "coluna1", and so on, one per cell of the first file
        /// line; importProdutoGridAddColuna creates one grid column per entry.
        /// </summary>
        public static List<string> header = new List<string>();

        /// <summary>
        /// Cell separator. It must be exactly one character, because it is passed to char.Parse,
        /// which throws FormatException for any other length.
        /// </summary>
        public static string strCaracter = string.Empty;
        /// <summary>
        /// Separator between several additional codes inside one cell, also parsed with char.Parse.
        /// setCaracters rejects it when empty or equal to strCaracter.
        /// </summary>
        private static string strCaracterCodigoAdicional = string.Empty;


        /// <summary>
        /// Line count taken before any header line is skipped, so the "de N" in the progress status
        /// includes a header line if there was one.
        /// </summary>
        public static int totalLinhas = 0;

        /// <summary>
        /// Parallel lists set by importProdutoTransaction: campos[i] is the field text chosen for
        /// the preview column named colunas[i]. colunas needs at least as many entries as campos,
        /// or getIndexCampo indexes past its end.
        /// </summary>
        public static List<string> campos = new List<string>();
        public static List<string> colunas = new List<string>();

        /// <summary>
        /// Gives the position in a split file line of the cell mapped to nomeCampo, or -1 when no
        /// column is mapped to it. The column name is turned into a number through filterChar and
        /// toInt; that number is used directly as an index into the line, so it has to match the
        /// position used when the "coluna{i}" names were built.
        /// </summary>
        public static int getIndexCampo(string nomeCampo)
        {
            int index = -1;
            if (campos.Any())
            {

                // The loop does not stop at a match, so if one field is mapped to two columns, the
                // later column wins.
                for (int i = 0; i < campos.Count; i++)
                {
                    int idxColuna = colunas[i].filterChar().toInt();

                    if (campos[i].Equals(nomeCampo))
                        index = idxColuna;
                }

                return index;

            }

            // Raised only when no mapping exists at all, which stops importProdutoTransaction
            // before any line is read.
            throw new ExceptionFP("Selecione os campos antes de importar.");
        }

        /// <summary>
        /// Runs the import over allLines. Each line is matched by its internal code, and only the
        /// fields whose columns are mapped and present on that line are filled. The product is then
        /// saved and stock counts are posted. A failure on one line is recorded in erros and the
        /// loop moves on to the next line. status is passed by reference, so the caller's variable
        /// follows each step.
        /// </summary>
        public static void importProdutoTransaction(IProgress<int> progress, ref string status, ref List<string> erros, List<string> camposSelecionados, List<string> colunasSelecionadas, List<TabelaPreco> tabelasPrecos, List<Filial> filiaisSelecionadas)
        {
            // These must be set before any getIndexCampo call below, because getIndexCampo reads
            // only the static lists.
            campos = camposSelecionados;
            colunas = colunasSelecionadas;

            List<ClasseImposto> classesImpostos = new List<ClasseImposto>();

            // Each index is -1 when its field is unmapped. Every assignment below checks both the
            // index and the line length, so a short line simply leaves the later fields untouched.
            int idxCodInterno = getIndexCampo(ProdutoImportCampos.COD_INTERNO.toStringDescription());
            int idxDescricao = getIndexCampo(ProdutoImportCampos.DESCRICAO.toStringDescription());
            int idxTipo = getIndexCampo(ProdutoImportCampos.TIPO.toStringDescription());
            int idxEan = getIndexCampo(ProdutoImportCampos.CODBARRAS.toStringDescription());
            int idxClasseImposto = getIndexCampo(ProdutoImportCampos.CLASSE_IMPOSTO.toStringDescription());
            int idxNcm = getIndexCampo(ProdutoImportCampos.NCM.toStringDescription());
            int idxCest = getIndexCampo(ProdutoImportCampos.CEST.toStringDescription());
            int idxUnidade = getIndexCampo(ProdutoImportCampos.UNIDADE.toStringDescription());
            int idxCodFabricante1 = getIndexCampo(ProdutoImportCampos.COD_FABRICANTE1.toStringDescription());
            int idxCodFabricante2 = getIndexCampo(ProdutoImportCampos.COD_FABRICANTE2.toStringDescription());
            int idxCodAdicional = getIndexCampo(ProdutoImportCampos.COD_ADICIONAIS.toStringDescription());
            int idxClasse = getIndexCampo(ProdutoImportCampos.CLASSE.toStringDescription());
            int idxSubClasse = getIndexCampo(ProdutoImportCampos.SUBCLASSE.toStringDescription());
            int idxMarca = getIndexCampo(ProdutoImportCampos.MARCA.toStringDescription());
            int idxFamilia = getIndexCampo(ProdutoImportCampos.FAMILIA.toStringDescription());
            int idxGrupo = getIndexCampo(ProdutoImportCampos.GRUPO.toStringDescription());
            int idxLocalizacao = getIndexCampo(ProdutoImportCampos.LOCALIZACAO.toStringDescription());
            int idxBalanca = getIndexCampo(ProdutoImportCampos.EXPORTAR_BALANCA.toStringDescription());
            int idxFracionado = getIndexCampo(ProdutoImportCampos.FRACIONADO.toStringDescription());
            int idxQtdDecimal = getIndexCampo(ProdutoImportCampos.QTD_DECIMAIS.toStringDescription());
            int idxInativo = getIndexCampo(ProdutoImportCampos.INATIVO.toStringDescription());
            int idxComplemento = getIndexCampo(ProdutoImportCampos.COMPLEMENTO.toStringDescription());
            int idxUtilizaMaisDecimal = getIndexCampo(ProdutoImportCampos.UTILIZA_MAIS2_CASAS_DECIMAIS.toStringDescription());
            int idxPrecoDecimal = getIndexCampo(ProdutoImportCampos.PRECO_DECIMAL.toStringDescription());
            int idxDepartamento = getIndexCampo(ProdutoImportCampos.DEPARTAMENTO.toStringDescription());
            int idxOrigemMercadoria = getIndexCampo(ProdutoImportCampos.ORIGEM_MERCADORIA.toStringDescription());
            int idxMedAbc = getIndexCampo(ProdutoImportCampos.MEDABC.toStringDescription());
            int idxMedNegPos = getIndexCampo(ProdutoImportCampos.MEDNEGPOS.toStringDescription());
            int idxMedCodigoAnvisa = getIndexCampo(ProdutoImportCampos.MEDCODIGOANVISA.toStringDescription());
            int idxMedPrincipioAtivo = getIndexCampo(ProdutoImportCampos.MEDPRINCIPIOATIVO.toStringDescription());
            int idxMedPrecoMaximoConsumidor = getIndexCampo(ProdutoImportCampos.MEDPRECOMAXIMOCONSUMIDOR.toStringDescription());
            int idxFator = getIndexCampo(ProdutoImportCampos.FATOR.toStringDescription());
            int idxFatorUnidade = getIndexCampo(ProdutoImportCampos.FATOR_UNIDADE.toStringDescription());
            int idxObs = getIndexCampo(ProdutoImportCampos.OBSERVACAO.toStringDescription());

            // Treats the first line as a header and drops it when any of its cells equals the
            // internal-code field text or "cod", ignoring case and accents.
            foreach (var item in allLines.First())
            {
                if (item.equalsIgnoreCaseAccents(ProdutoImportCampos.COD_INTERNO.toStringDescription()) || item.equalsIgnoreCaseAccents("cod"))
                {
                    allLines = allLines.Skip(1);
                    break;
                }
            }

            status = "Processando...";
            progress.Report(1);

            int atualizaLinha = 1;
            // Tax classes are loaded once for the whole run, and only when that column is mapped.
            if (idxClasseImposto.isGreaterThanEqualToZero())
                classesImpostos = ClasseImpostoBLL.listAll(false);

            // atualizaLinha counts data lines from 1 after any header skip, and the error messages
            // use that number.
            foreach (var line in allLines)
            {
                try
                {
                    status = $"Importando linha {atualizaLinha} de {totalLinhas}.";
                    // Without a mapped internal-code column, nothing can be matched: one message
                    // is added and the break ends the whole run rather than repeating the message
                    // for every line.
                    if (idxCodInterno.isGreaterThanEqualToZero())
                    {
                        string code = line[idxCodInterno];
                        // The lookup result is treated as a new product when its Codigo is empty;
                        // such a product then gets a generated Ide and the file's code before any
                        // field is filled.
                        Produto obj = ProdutoBLL.get(code);
                        ProdutoBLL.fillForEdit(obj);

                        if (obj.Codigo.isEmpty())
                        {
                            obj.Ide = obj.Ide.genGuidIfEmpty();
                            obj.Codigo = code;
                        }

                        if (line.Length > idxDescricao && idxDescricao.isGreaterThanEqualToZero())
                            obj.Nome = line[idxDescricao].formatMaxLenght(120);

                        // Takes the first character of the cell and keeps it only if it is a
                        // defined Produto.TIPO value other than Matriz; any other text, including
                        // Matriz, becomes Kit.
                        if (line.Length > idxTipo && idxTipo.isGreaterThanEqualToZero())
                            obj.Tipo = line[idxTipo].formatMaxLenght(1).isDefinedBy<Produto.TIPO>() && !line[idxTipo].formatMaxLenght(1).Equals(Produto.TIPO.Matriz.toStringDescription()) ? line[idxTipo].formatMaxLenght(1) : Produto.TIPO.Kit.toStringDescription();

                        // Matches the cell's integer against the loaded tax-class codes; an
                        // unknown code leaves the product with an empty new ClasseImposto.
                        if (line.Length > idxClasseImposto && idxClasseImposto.isGreaterThanEqualToZero())
                            obj.ClasseImposto = classesImpostos.Where(i => i.Codigo.Equals(line[idxClasseImposto].toInt())).FirstOrDefault() ?? new ClasseImposto();

                        if (line.Length > idxNcm && idxNcm.isGreaterThanEqualToZero())
                            obj.NCM = line[idxNcm].formatMaxLenght(10);

                        if (line.Length > idxCest && idxCest.isGreaterThanEqualToZero())
                        {
                            string codCest = line[idxCest].formatMaxLenght(50);
                            // A blank cell leaves the current CEST link in place. An unknown code
                            // is registered through CestBLL before the product stores its Ide.
                            if (codCest.isNotEmpty())
                            {
                                Cest cest = CestBLL.get(codCest);
                                if (cest.Codigo.isEmpty())
                                {
                                    cest.Codigo = codCest;
                                    cest.NCM = obj.NCM;
                                    cest.NCM = codCest;
                                    CestBLL.SaveAndValidPermissao(cest);
                                }
                                obj.CEST = cest.Ide;
                            }
                        }

                        if (line.Length > idxUnidade && idxUnidade.isGreaterThanEqualToZero())
                            obj.Unidade = UnidadeMedidaBLL.checkPossibilidadesUNs(line[idxUnidade]);

                        // Price columns are found by texts built from each table's name, "Tabela
                        // {Nome}" and "Lucro tabela {Nome}", so the chosen field text must match
                        // these exactly.
                        if (tabelasPrecos.isNotEmpty())
                        {
                            foreach (TabelaPreco tabela in tabelasPrecos)
                            {
                                int idxTabelaPreco = getIndexCampo($"Tabela {tabela.Nome}");
                                int idxTabelaPrecoMargem = getIndexCampo($"Lucro tabela {tabela.Nome}");

                                if (line.Length > idxTabelaPreco)
                                {
                                    // Reuses the product's existing price row for this table so
                                    // that the row is updated in place; a new row is appended only
                                    // when no active price for the table exists.
                                    ProdutoPreco produtoPreco = obj.Precos.FirstOrDefault(i => i.TabelaPreco.Ide.Equals(tabela.Ide)) ?? new ProdutoPreco() { };
                                    produtoPreco.Preco = line[idxTabelaPreco].toDecimal();
                                    produtoPreco.TabelaPreco = tabela;
                                    produtoPreco.Produto__Codigo = obj.Codigo;
                                    produtoPreco.Produto__Ide = obj.Ide;
                                    produtoPreco.PrecoAlterado = true;

                                    if (!obj.PrecosOnlyAtivo.Any(i => i.TabelaPreco.Ide.Equals(tabela.Ide)))
                                        obj.Precos.Add(produtoPreco);

                                    // A margin is read only for tables that are not cost tables.
                                    if (!tabela.Custo && idxTabelaPrecoMargem.isGreaterThanEqualToZero() && line.Length > idxTabelaPrecoMargem)
                                        produtoPreco.Margem = line[idxTabelaPrecoMargem].toDecimal();


                                    // When an active price belongs to a table based on this one,
                                    // the derived prices are recalculated from the value just
                                    // imported.
                                    if (obj.PrecosOnlyAtivo.Any(i => i.TabelaPreco.TabelaBase__Ide.Equals(produtoPreco.TabelaPreco.Ide)))
                                        ProdutoPrecoBLL.recalculeTabelaCalculadaForProduto(obj.PrecosOnlyAtivo.ToList(), obj);
                                }
                            }
                        }

                        if (line.Length > idxCodFabricante1 && idxCodFabricante1.isGreaterThanEqualToZero())
                            obj.Codigo_Fabricante1 = line[idxCodFabricante1].formatMaxLenght(30);

                        if (line.Length > idxCodFabricante2 && idxCodFabricante2.isGreaterThanEqualToZero())
                            obj.Codigo_Fabricante2 = line[idxCodFabricante2].formatMaxLenght(30);

                        if (line.Length > idxCodAdicional && idxCodAdicional.isGreaterThanEqualToZero())
                        {
                            // Splits the cell on strCaracterCodigoAdicional and trims each part.
                            // Empty parts and codes the product already has as active are dropped,
                            // so importing "A;B" twice adds A and B only once.
                            List<string> codAdicional = line[idxCodAdicional].Split(char.Parse(strCaracterCodigoAdicional)).Where(i => !obj.CodigoAdicionalOnlyAtivo.Select(j => j.CodigoAdicional).Contains(i.Trim()) && i.Trim().isNotEmpty()).ToList();
                            if (codAdicional.Any())
                                obj.CodigoAdicional.AddRange(codAdicional.Select(i => new ProdutoCodigoAdicional(obj.Ide, i.Trim())));
                        }

                        if (line.Length > idxClasse && idxClasse.isGreaterThanEqualToZero())
                        {
                            string valClasse = line[idxClasse].formatMaxLenght(30);
                            if (valClasse.isNotEmpty())
                            {
                                Classe objClasse;
                                // A positive integer is looked up by code; any other text is
                                // looked up by name. A name that is not found is created with the
                                // next free code and saved, but only when isNotMatchNumber holds
                                // for it. For example, "12" finds class 12, while "Bebidas" is
                                // found by name or created. The four blocks below follow the same
                                // pattern.
                                if (valClasse.toInt().isGreaterThanZero())
                                    objClasse = ClasseBLL.get(valClasse.toInt());
                                else
                                {
                                    objClasse = ClasseBLL.get(valClasse);
                                    if (objClasse.Codigo.isZero() && valClasse.isNotMatchNumber())
                                    {
                                        objClasse.Codigo = ClasseBLL.nextCodigo();
                                        objClasse.Nome = valClasse;

                                        ClasseBLL.save(objClasse);
                                    }
                                }
                                obj.objClasse = objClasse;
                            }
                        }

                        if (line.Length > idxSubClasse && idxSubClasse.isGreaterThanEqualToZero())
                        {
                            string valSubClasse = line[idxSubClasse].formatMaxLenght(30);
                            if (valSubClasse.isNotEmpty())
                            {
                                Subclasse objSubClasse;
                                if (valSubClasse.toInt().isGreaterThanZero())
                                    objSubClasse = SubclasseBLL.get(valSubClasse.toInt());
                                else
                                {
                                    objSubClasse = SubclasseBLL.get(valSubClasse);
                                    if (objSubClasse.Codigo.isZero() && valSubClasse.isNotMatchNumber())
                                    {
                                        objSubClasse.Codigo = SubclasseBLL.nextCodigo();
                                        objSubClasse.Nome = valSubClasse;
                                        SubclasseBLL.save(objSubClasse);
                                    }
                                }
                                obj.objSubclasse = objSubClasse;
                            }
                        }

                        if (line.Length > idxMarca && idxMarca.isGreaterThanEqualToZero())
                        {
                            string valCor = line[idxMarca].formatMaxLenght(50);
                            if (valCor.isNotEmpty())
                            {
                                Marca objMarca;
                                if (valCor.toInt().isGreaterThanZero())
                                    objMarca = MarcaBLL.get(valCor.toInt());
                                else
                                {
                                    objMarca = MarcaBLL.get(valCor);
                                    if (objMarca.Codigo.isZero() && valCor.isNotMatchNumber())
                                    {
                                        objMarca.Codigo = MarcaBLL.nextCodigo();
                                        objMarca.Nome = valCor;
                                        MarcaBLL.save(objMarca);
                                    }
                                }
                                obj.objMarca = objMarca;
                            }
                        }

                        if (line.Length > idxFamilia && idxFamilia.isGreaterThanEqualToZero())
                        {
                            string valTamanho = line[idxFamilia].formatMaxLenght(30);
                            if (valTamanho.isNotEmpty())
                            {
                                Familia objFamilia;
                                if (valTamanho.toInt().isGreaterThanZero())
                                    objFamilia = FamiliaBLL.get(valTamanho.toInt());
                                else
                                {
                                    objFamilia = FamiliaBLL.get(valTamanho);
                                    if (objFamilia.Codigo.isZero() && valTamanho.isNotMatchNumber())
                                    {
                                        objFamilia.Codigo = FamiliaBLL.nextCodigo();
                                        objFamilia.Nome = valTamanho;
                                        FamiliaBLL.save(objFamilia);
                                    }
                                }
                                obj.objFamilia = objFamilia;
                            }
                        }

                        if (line.Length > idxGrupo && idxGrupo.isGreaterThanEqualToZero())
                        {
                            string valGrupo = line[idxGrupo].formatMaxLenght(30);
                            if (valGrupo.isNotEmpty())
                            {
                                Grupo objGrupo;
                                if (valGrupo.toInt().isGreaterThanZero())
                                    objGrupo = GrupoBLL.get(valGrupo.toInt());
                                else
                                {
                                    objGrupo = GrupoBLL.get(valGrupo);
                                    if (objGrupo.Codigo.isZero() && valGrupo.isNotMatchNumber())
                                    {
                                        objGrupo.Codigo = GrupoBLL.nextCodigo();
                                        objGrupo.Nome = valGrupo;
                                        GrupoBLL.save(objGrupo);
                                    }
                                }
                                obj.objGrupo = objGrupo;
                            }
                        }

                        if (line.Length > idxLocalizacao && idxLocalizacao.isGreaterThanEqualToZero())
                            obj.Localizacao = line[idxLocalizacao].formatMaxLenght(15);

                        // These flag columns are read as integers: any nonzero value, such as "1",
                        // sets the flag, and "0" clears it.
                        if (line.Length > idxBalanca && idxBalanca.isGreaterThanEqualToZero())
                            obj.Exportar_Balanca = line[idxBalanca].toInt().isNotZero();

                        if (line.Length > idxFracionado && idxFracionado.isGreaterThanEqualToZero())
                            obj.Fracionado = line[idxFracionado].toInt().isNotZero();

                        if (line.Length > idxQtdDecimal && idxQtdDecimal.isGreaterThanEqualToZero())
                            obj.Qtde_Decimal = line[idxQtdDecimal].toInt();

                        if (line.Length > idxInativo && idxInativo.isGreaterThanEqualToZero())
                            obj.Inativo = line[idxInativo].toInt().isNotZero();

                        if (line.Length > idxComplemento && idxComplemento.isGreaterThanEqualToZero())
                            obj.Complemento = line[idxComplemento].toInt().isNotZero();

                        if (line.Length > idxUtilizaMaisDecimal && idxUtilizaMaisDecimal.isGreaterThanZero())
                            obj.Utiliza_Mais_De_2_Casas_Decimais = line[idxUtilizaMaisDecimal].toInt().isNotZero();

                        if (line.Length > idxPrecoDecimal && idxPrecoDecimal.isGreaterThanEqualToZero())
                            obj.Preco_Decimal = line[idxPrecoDecimal].toInt();

                        if (line.Length > idxDepartamento && idxDepartamento.isGreaterThanEqualToZero())
                            obj.Departamento = line[idxDepartamento].toInt();

                        if (line.Length > idxOrigemMercadoria && idxOrigemMercadoria.isGreaterThanEqualToZero())
                            obj.Origem_Mercadoria = line[idxOrigemMercadoria].toInt();

                        if (line.Length > idxEan && idxEan.isGreaterThanEqualToZero())
                            obj.Codigo_EAN = line[idxEan].formatMaxLenght(20);

                        if (line.Length > idxMedAbc && idxMedAbc.isGreaterThanEqualToZero())
                            obj.MedAbc = line[idxMedAbc].formatMaxLenght(9);

                        if (line.Length > idxMedNegPos && idxMedNegPos.isGreaterThanEqualToZero())
                            obj.MedNegPos = line[idxMedNegPos].formatMaxLenght(3);

                        if (line.Length > idxMedCodigoAnvisa && idxMedCodigoAnvisa.isGreaterThanEqualToZero())
                            obj.MedCodigoAnvisa = line[idxMedCodigoAnvisa].formatMaxLenght(3);

                        if (line.Length > idxMedPrincipioAtivo && idxMedPrincipioAtivo.isGreaterThanEqualToZero())
                            obj.MedPrincipioAtivo = line[idxMedPrincipioAtivo].formatMaxLenght(130);

                        if (line.Length > idxMedPrecoMaximoConsumidor && idxMedPrecoMaximoConsumidor.isGreaterThanEqualToZero())
                            obj.MedPrecoMaximoConsumidor = line[idxMedPrecoMaximoConsumidor].toDecimal();

                        if (line.Length > idxFator && idxFator.isGreaterThanEqualToZero())
                            obj.Fator = line[idxFator].toDecimal();

                        // Requires a positive Fator, which may have come from the cell just read
                        // above, so this must stay after the Fator assignment.
                        if (line.Length > idxFatorUnidade && idxFatorUnidade.isGreaterThanEqualToZero() && obj.Fator.isGreaterThanZero())
                            obj.Fator_Unidade = UnidadeMedidaBLL.checkPossibilidadesUNs(line[idxFatorUnidade]);

                        if (line.Length > idxObs && idxObs.isGreaterThanEqualToZero())
                            obj.Obs = line[idxObs];


                        // The product is saved before the stock step because the counts below
                        // refer to it.
                        ProdutoBLL.saveTransaction(obj, false, false, false, false);

                        // For each selected branch, the quantity comes from the "Estoque filial
                        // {Codigo}" column, or is zero when the line is too short for it.
                        if (filiaisSelecionadas.Any())
                        {
                            Movimento movimento = new Movimento();
                            foreach (Filial filial in filiaisSelecionadas)
                            {
                                int idxEstoqueFilial = getIndexCampo($"Estoque filial {filial.Codigo}");
                                decimal estoque = line.Length > idxEstoqueFilial ? line[idxEstoqueFilial].toDecimal() : decimal.Zero;

                                // A partial count is created and made effective only when the
                                // branch has no stock record for the product or its current
                                // quantity differs, so unchanged quantities post nothing.
                                if (Estoque_AtualBLL.valNotExists(filial.Codigo, obj) || estoque != Estoque_AtualBLL.getEstoque__Qtde(filial.Codigo, obj))
                                {
                                    movimento = MovimentoBLL.newContagem(filial, Movimento.TIPO_CONTAGEM.PARCIAL.toChar().ToString());
                                    MovimentoBLL.addInventoryItem(movimento, obj, estoque, Movimento.TIPO_ATUALIZACAO_ITEM.ADICIONAR);
                                    Movimento_ProdutoBLL.listByMovimentoForContagem(movimento.Ide);
                                    MovimentoBLL.efetivarContagemTransaction(movimento);
                                }
                            }
                        }
                    }
                    else
                    {
                        erros.Add("Código do produto é obrigatorio para realizar a importação dos dados.");
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // The exception text is recorded with the data-line number, and the loop goes
                    // on with the next line.
                    erros.Add($"Linha {atualizaLinha}: {ex.getExceptionMessage()}");
                }
                // Reports 10 after every line, whether it succeeded or not; 100 is reported only
                // when the run ends without errors.
                progress.Report(10);
                atualizaLinha++;
            }

            // A single failed line marks the whole run as failed, even though the other lines were
            // saved.
            if (erros.Any())
                status = "Erro na importação dos dados.";
            else
            {
                status = "Importação concluída.";
                progress.Report(100);
            }
        }

        /// <summary>
        /// Loads the file, splits it into allLines, records totalLinhas and header, and returns a
        /// preview table with one text column per cell of the first line. setCaracters must already
        /// have run, because the split uses strCaracter.
        /// </summary>
        public static DataTable importProdutoDataTable(string caminhoArquivo)
        {
            Tool.validImportManual(caminhoArquivo);

            DataTable dataTable = new DataTable();

            // The split is deferred, so Count, First, Any and the row loop below each split the
            // lines again.
            allLines = Tool.downloadCsvOrCarregaArquivo(string.Empty, caminhoArquivo).Select(i => i.Split(char.Parse(strCaracter)));
            totalLinhas = allLines.Count();

            header.Clear();
            // The column count comes from the first line. An empty file makes First throw
            // InvalidOperationException.
            for (int i = 0; i < allLines.First().Count(); i++)
            {
                DataColumn column = new DataColumn();
                column.ColumnName = $"coluna{i}";
                dataTable.Columns.Add(column);
                header.Add(column.ColumnName);
            }

            int totalColunasPrimeiraLinha = allLines.First().Count();

            // Only lines with more cells than the first are rejected, and the reported number is
            // 1-based: if the third line is the first wider one, the message says 3. Shorter lines
            // are accepted, and the import later skips their missing fields.
            if (allLines.Any(i => i.Count() > totalColunasPrimeiraLinha))
                throw new ExceptionFP($"Arquivo contêm inconsistências nas colunas, verifique a linha: {(allLines.ToList().FindIndex(i => i.Count() > totalColunasPrimeiraLinha) + 1)}");

            foreach (string[] item in allLines)
            {
                DataRow dataRow = dataTable.NewRow();
                // Cells are assigned by position, so cell i goes to column "coluna{i}".
                dataRow.ItemArray = item;
                dataTable.Rows.Add(dataRow);
            }

            return dataTable;
        }


        /// <summary>
        /// Adds one grid column per header name, bound to the preview table column of the same
        /// name. Every column shares the one header template, so all headers show the same field
        /// picker.
        /// </summary>
        public static void importProdutoGridAddColuna(GridControl grid, DataTemplate template)
        {
            foreach (string item in header)
            {
                GridColumn column = new GridColumn()
                {
                    FieldName = item,
                    Tag = item,
                    HeaderTemplate = template,
                    Width = 140,
                };
                grid.Columns.Add(column);
            }
        }

        /// <summary>
        /// Builds a header template holding a ComboBoxEdit whose list is bound to the field
        /// choices, shows Item and returns Valor. The list is built once here and sorted by Item,
        /// so every header offers the same sorted choices.
        /// </summary>
        public static DataTemplate importProdutoGridHeaderTemplateConfig(List<Filial> filiais, List<TabelaPreco> tabelaPrecos)
        {
            Binding binding = new Binding();
            binding.Source = importProdutoPopularCombobox(filiais, tabelaPrecos).OrderBy(i => i.Item);

            FrameworkElementFactory factory = new FrameworkElementFactory(typeof(ComboBoxEdit));
            factory.SetValue(FrameworkElement.WidthProperty, 110.0);
            factory.SetBinding(DevExpress.Xpf.Editors.LookUpEditBase.ItemsSourceProperty, binding);
            factory.SetValue(DevExpress.Xpf.Editors.LookUpEditBase.DisplayMemberProperty, "Item");
            factory.SetValue(DevExpress.Xpf.Editors.LookUpEditBase.ValueMemberProperty, "Valor");

            DataTemplate dataTemplate = new DataTemplate();
            dataTemplate.VisualTree = factory;

            return dataTemplate;
        }

        /// <summary>
        /// Builds the picker entries: one per import field, then one per branch, then one per price
        /// table plus a margin entry for each table that is not a cost table.
        /// </summary>
        private static List<ProdutoImportWrapper> importProdutoPopularCombobox(List<Filial> filiais, List<TabelaPreco> tabelaPrecos)
        {
            List<ProdutoImportWrapper> importWrappers = new List<ProdutoImportWrapper>();

            // Each field once: the enum's alias names share their field's value.
            foreach (ProdutoImportCampos item in Enum.GetValues(typeof(ProdutoImportCampos)).Cast<ProdutoImportCampos>().Distinct())
            {
                // These four fields are left out of the list; fillCampoPadrao turns them into
                // texts built from a price table or branch instead.
                if (item.Equals(ProdutoImportCampos.PRECO_CUSTO) || item.Equals(ProdutoImportCampos.CUSTO_TABELA) || item.Equals(ProdutoImportCampos.ESTOQUE_FILIAL_1) || item.Equals(ProdutoImportCampos.LUCRO_TABELA_CUSTO))
                    continue;

                importWrapper = new ProdutoImportWrapper()
                {
                    Item = item.toStringDescription(),
                    Valor = item.toInt().ToString()
                };

                importWrappers.Add(importWrapper);
            }

            if (filiais.Any())
            {
                foreach (Filial item in filiais)
                {
                    // Branch entries carry only the branch and its code as text; Valor is left
                    // unset.
                    importWrapper = new ProdutoImportWrapper()
                    {
                        Filial = item,
                        Item = item.Codigo.ToString()
                    };
                    importWrappers.Add(importWrapper);
                }
            }


            if (tabelaPrecos.Any())
            {
                foreach (TabelaPreco item in tabelaPrecos)
                {
                    importWrapper = new ProdutoImportWrapper()
                    {
                        TabelaPreco = item,
                        Item = item.Nome
                    };

                    importWrappers.Add(importWrapper);

                    if (item.Custo)
                        continue;

                    // The margin entry's text matches the "Lucro tabela {Nome}" text that
                    // importProdutoTransaction looks up, and its Valor is "LTab" followed by the
                    // table's Id.
                    importWrapper = new ProdutoImportWrapper()
                    {
                        Item = $"Lucro tabela {item.Nome}",
                        Valor = $"LTab{item.Id}"
                    };
                    importWrappers.Add(importWrapper);
                }
            }

            return importWrappers;
        }

        /// <summary>
        /// Preselects the picker of the column at position index with the import field whose
        /// integer value equals index, so field values double as default column positions. If no
        /// field matches, the picker is left unchanged.
        /// </summary>
        public static void fillCampoPadrao(ComboBoxEdit cbe, int index, TabelaPreco custoPadrao, List<TabelaPreco> tabelaPrecos, List<Filial> filiais)
        {
            // Evaluated on every call, before any match is found, so tabelaPrecos must contain at
            // least one table that is not a cost table; otherwise FirstOrDefault yields null and
            // reading Nome throws.
            string tabelaPrecoDescription = $"Tabela {tabelaPrecos.FirstOrDefault(i => !i.Custo).Nome}";

            foreach (ProdutoImportCampos item in Enum.GetValues(typeof(ProdutoImportCampos)).Cast<System.Enum>().Distinct())
            {
                if (index.Equals(item.toInt()))
                {
                    // Since Distinct removes aliases sharing this value, skipping an empty
                    // description leaves the picker unchanged.
                    if (item.toStringDescription().isEmpty())
                        continue;

                    // The four special fields are shown as texts built from the default cost
                    // table, the first non-cost table, or the branch with code 1. That branch must
                    // be in filiais when that field is matched.
                    if (item.Equals(ProdutoImportCampos.PRECO_CUSTO))
                        cbe.SelectedText = $"Tabela {custoPadrao.Nome}";
                    else if (item.Equals(ProdutoImportCampos.CUSTO_TABELA))
                        cbe.SelectedText = tabelaPrecoDescription;
                    else if (item.Equals(ProdutoImportCampos.LUCRO_TABELA_CUSTO))
                        cbe.SelectedText = $"Lucro {tabelaPrecoDescription}";
                    else if (item.Equals(ProdutoImportCampos.ESTOQUE_FILIAL_1))
                        cbe.SelectedText = $"Estoque filial {filiais.FirstOrDefault(i => i.Codigo.Equals(1)).Codigo}";
                    else
                        cbe.SelectedText = item.toStringDescription();

                    break;
                }
            }
        }

        #region Save Config

        /// <summary>
        /// Saves the mapping by writing each column's chosen field text into the
        /// ProdutoImportConfig property whose name equals the column name, ignoring case and
        /// accents. Columns with no such property are dropped. An empty list still saves a freshly
        /// built config.
        /// </summary>
        public static void saveCampoSelecionado(List<string> colunasSelecionadas, List<string> camposSelecionados)
        {
            ProdutoImportConfig config = new ProdutoImportConfig();
            if (colunasSelecionadas.Any())
            {
                foreach (string coluna in colunasSelecionadas)
                {
                    // FindIndex returns the first position of the name, so if a column name were
                    // repeated, every copy would take the field chosen at the first one.
                    int idxColuna = colunasSelecionadas.FindIndex(i => i.Equals(coluna));
                    string idxCampo = camposSelecionados[idxColuna].ToString();

                    foreach (PropertyInfo propertyInfo in config.GetType().GetProperties())
                    {
                        if (coluna.equalsIgnoreCaseAccents(propertyInfo.Name))
                            propertyInfo.SetValue(config, idxCampo);
                    }
                }
            }

            Configs.ProdutoImportConfigBLL.save(config);
        }


        /// <summary>
        /// Restores one column's saved choice from the config property named like the column. The
        /// property value must not be null, because ToString is called on it.
        /// </summary>
        public static void fillCampoSalvo(ComboBoxEdit cbe, ProdutoImportConfig importProdutoConfig, string coluna)
        {
            foreach (PropertyInfo propertyInfo in importProdutoConfig.GetType().GetProperties())
            {
                if (coluna.equalsIgnoreCaseAccents(propertyInfo.Name))
                {
                    cbe.SelectedText = propertyInfo.GetValue(importProdutoConfig).ToString();
                    break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Reads both separators from the toolbar editors, treating a missing value as empty. It
        /// must run before importProdutoDataTable and before importing additional codes. The checks
        /// reject empty or identical separators, but not separators longer than one character,
        /// which fail later in char.Parse.
        /// </summary>
        public static void setCaracters(BarEditItem eiCaracterCampos, BarEditItem eiCaracterAdicionais)
        {
            strCaracter = eiCaracterCampos.EditValue == null ? string.Empty : eiCaracterCampos.EditValue.ToString();
            strCaracterCodigoAdicional = eiCaracterAdicionais.EditValue == null ? string.Empty : eiCaracterAdicionais.EditValue.ToString();

            if (strCaracter.isEmpty())
                throw new ExceptionFP("Informe o caracter usado para separar os campos.");

            if (strCaracterCodigoAdicional.isEmpty())
                throw new ExceptionFP("Informe o caracter usado para separar os códigos adicionais.");

            if (strCaracter.Equals(strCaracterCodigoAdicional))
                throw new ExceptionFP("Caracter de importação de produto e código não podem ser iguais");
        }

    }
}
