using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BLL.Configs;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Models.View.ProdutoViewModel;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The product register: lookups by any of the product's codes, the loads of the edit and
    /// movement screens, the codes and sort keys, and the saves (light: the row only; full: the
    /// row with its prices, additional codes, suppliers, commissions, related group and
    /// promotions, in one transaction).
    /// </summary>
    public partial class ProdutoBLL
    {
        #region Lookups

        /// <summary>
        /// The live product (not deleted) one of whose codes is the given one: the main code, the
        /// EAN, a manufacturer code or an additional code, in that order. An empty Produto when
        /// none has it.
        /// </summary>
        public static Produto getAllCodigoForMovimento_OnlyProduto(string codigo)
        {
            if (codigo.isEmpty()) return new Produto();

            Produto produto = getOnlyProduto(codigo);
            if (produto.Ide.isNotEmpty()) return produto;

            ProdutoDAL db = new ProdutoDAL();
            db.where = $@"({SqlFilter.equal(() => db.tbl.Codigo_EAN)} OR
                          {SqlFilter.equal(() => db.tbl.Codigo_Fabricante1)} OR
                          {SqlFilter.equal(() => db.tbl.Codigo_Fabricante2)}) AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_EAN), SqlDbType.VarChar, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_Fabricante1), SqlDbType.VarChar, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_Fabricante2), SqlDbType.VarChar, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            produto = db.get();
            if (produto.Ide.isNotEmpty()) return produto;

            ProdutoCodigoAdicionalDAL dbCodigo = new ProdutoCodigoAdicionalDAL();
            dbCodigo.where = $"{SqlFilter.equal(() => dbCodigo.tbl.CodigoAdicional)} AND {SqlFilter.notEqual(() => dbCodigo.tbl.Status)}";
            dbCodigo.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => dbCodigo.tbl.CodigoAdicional), SqlDbType.VarChar, codigo),
                SqlDbParameter.create(SqlFilter.get(() => dbCodigo.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            ProdutoCodigoAdicional adicional = dbCodigo.get();
            return adicional == null || adicional.Produto__Ide.isEmpty() ? new Produto() : getOnlyProduto(adicional.Produto__Ide) ?? new Produto();
        }

        /// <summary>
        /// The product found by any of its codes, filled for a movement; by a size/colour item's
        /// code or EAN, its product with that item selected.
        /// </summary>
        public static Produto getAllCodigoForMovimento(string codigo)
        {
            Produto produto = getAllCodigoForMovimento_OnlyProduto(codigo);
            if (produto.Ide.isEmpty() && codigo.isNotEmpty())
            {
                ProdutoGrade grade = ProdutoGradeBLL.get(codigo);
                if (grade.Ide.isEmpty()) grade = ProdutoGradeBLL.getByEanGrade(codigo);
                if (grade.Ide.isNotEmpty()) { produto = getOnlyProduto(grade.Produto__Ide); produto.SelectedGrade = grade; }
            }
            return produto.Ide.isEmpty() ? produto : fillForMovimento(produto);
        }

        /// <summary>
        /// The product a screen picks by a typed code (any of its codes), with its unit and tax
        /// class and its prices (the full load its callers read prices from); an empty Produto when none has it.
        /// </summary>
        public static Produto get(string codigo)
        {
            Produto produto = getAllCodigoForMovimento_OnlyProduto(codigo);
            if (produto.Ide.isNotEmpty())
            {
                fillUnidadeEClasseImposto(produto);
                produto.Precos = ProdutoPrecoBLL.list(produto.Ide);
            }
            return produto;
        }

        public static Produto get(Guid ide)
        {
            Produto produto = getOnlyProduto(ide) ?? new Produto();
            if (produto.Ide.isNotEmpty())
            {
                fillUnidadeEClasseImposto(produto);
                produto.Precos = ProdutoPrecoBLL.list(produto.Ide);
            }
            return produto;
        }

        /// <summary>
        /// The product of a grade, with that grade selected.
        /// </summary>
        public static Produto getByIdeGrade(Guid ideGrade)
        {
            ProdutoGrade grade = ProdutoGradeBLL.get(ideGrade);
            Produto produto = get(grade.Produto__Ide);
            produto.SelectedGrade = grade;
            return produto;
        }

        /// <summary>
        /// The Ide of the product with that main code (Guid.Empty when none).
        /// </summary>
        public static Guid getIdeProduto(Produto produto) => produto.Ide.isNotEmpty() ? produto.Ide : getIdeProduto(produto.Codigo);

        public static Guid getIdeProduto(string codigo) => (getOnlyProduto(codigo) ?? new Produto()).Ide;

        /// <summary>
        /// The product with its photos.
        /// </summary>
        public static Produto getWithFoto(Guid ide)
        {
            Produto produto = getOnlyProduto(ide) ?? new Produto();
            if (produto.Ide.isNotEmpty())
                produto.Fotos = FotoBLL.list(produto.Foto__RelacionadoIde);
            return produto;
        }

        public static List<Produto> listProdutosByIde(List<Guid> ides)
        {
            if (ides.isEmpty()) return new List<Produto>();
            ProdutoDAL db = new ProdutoDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ides);
            return db.list();
        }

        public static int countProdutoCadastrado() => countAllNaoApagados();

        public static int countAllNaoApagados()
        {
            ProdutoDAL db = new ProdutoDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()) };
            return db.count();
        }

        /// <summary>
        /// A page of the live products with their price in the branch's default cost table, by
        /// code.
        /// </summary>
        public static List<Produto> listAllJoinCustoPadrao(int take, int skip)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.select = $"{db.tbl.allFields()}, {db.tbl.ProdutoPrecoDR.allFields()}";
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoPrecoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ProdutoPrecoDR.Produto__Ide, db.tbl.TABLE_ALIAS)
                      + " AND " + SqlFilter.equal(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide)
                      + " WHERE " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, Login.get.TabelaPrecoCustoPadrao__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Codigo_Ordenacao);
            db.skip = skip;
            db.take = take;
            return db.listJoinCustoPadrao();
        }

        /// <summary>
        /// A page (of 1000, from the offset) of the live products, by code, for generating the
        /// stock rows.
        /// </summary>
        public static List<Produto> listToEstoque(int skip, int take = 1000)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()) };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Codigo_Ordenacao);
            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// The other live products of the product's related group (same Relacionado_Ide).
        /// </summary>
        public static List<Produto> listRelacionadosProdutos(Produto produto)
        {
            if (produto.Relacionado_Ide.isEmpty()) return new List<Produto>();
            ProdutoDAL db = new ProdutoDAL();
            db.where = $@"{SqlFilter.equal(() => db.tbl.Relacionado_Ide)} AND
                          {SqlFilter.notEqual(() => db.tbl.Ide)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Relacionado_Ide), SqlDbType.UniqueIdentifier, produto.Relacionado_Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, produto.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.list();
        }

        public static List<ProdutoRelacionadoViewModel> listRelacionados(Produto produto) =>
            listRelacionadosProdutos(produto).Select(i => new ProdutoRelacionadoViewModel { Codigo = i.Codigo, Ide = i.Ide, PrecoDecimal = i.Preco_Decimal }).ToList();

        /// <summary>
        /// The related products with their prices, for printing labels of the whole group.
        /// </summary>
        public static List<Produto> listRelacionadosForEtiquetas(Produto produto) => listRelacionadosComPrecos(produto);

        public static List<Produto> listRelacionadosComPrecos(Produto produto)
        {
            List<Produto> relacionados = listRelacionadosProdutos(produto);
            relacionados.ForEach(i => i.Precos = ProdutoPrecoBLL.list(i.Ide));
            return relacionados;
        }

        #endregion

        #region Fills

        /// <summary>
        /// The registers the product's row names by their key: units (sale, tax, factor), tax
        /// class, CEST, the classification levels, market classification, brand and print area.
        /// </summary>
        private static void fillUnidadeEClasseImposto(Produto produto)
        {
            if (produto.Unidade_Venda__Ide.isNotEmpty())
                produto.Unidade = UnidadeMedidaBLL.get(produto.Unidade_Venda__Ide) ?? produto.Unidade;
            if (produto.ClasseImposto__Ide.isNotEmpty())
                produto.ClasseImposto = ClasseImpostoBLL.get(produto.ClasseImposto__Ide) ?? produto.ClasseImposto;
            if (produto.UnidadeTributavel__Ide.isNotEmpty()) produto.UnidadeTributavel = UnidadeMedidaBLL.get(produto.UnidadeTributavel__Ide);
            if (produto.Fator_Unidade__Ide.isNotEmpty()) produto.Fator_Unidade = UnidadeMedidaBLL.get(produto.Fator_Unidade__Ide);
            if (produto.CEST.isNotEmpty()) produto.CESTobj = CestBLL.get(produto.CEST);
            if (produto.Classe.isNotZero()) produto.objClasse = ClasseBLL.get(produto.Classe);
            if (produto.Subclasse.isNotZero()) produto.objSubclasse = SubclasseBLL.get(produto.Subclasse);
            if (produto.Grupo.isNotZero()) produto.objGrupo = GrupoBLL.get(produto.Grupo);
            if (produto.Familia.isNotZero()) produto.objFamilia = FamiliaBLL.get(produto.Familia);
            if (produto.Classificacao_Mercadologica__Ide.isNotEmpty()) produto.Classificacao_Mercadologica = Classificacao_MercadologicaBLL.get(produto.Classificacao_Mercadologica__Ide);
            if (produto.Marca.isNotEmpty()) produto.objMarca = MarcaBLL.get(produto.Marca);
            if (produto.Area_Impressao__Ide.isNotEmpty()) produto.Area_Impressao = Area_ImpressaoBLL.get(produto.Area_Impressao__Ide);
        }

        /// <summary>
        /// What a movement line needs: the unit, the tax class, the prices (the standard cost as
        /// Custo1), the commission bands, and the price of the branch's default sale table as the
        /// selected price.
        /// </summary>
        public static Produto fillForMovimento(Produto produto)
        {
            if (produto == null || produto.Ide.isEmpty()) return produto;
            fillUnidadeEClasseImposto(produto);
            produto.Precos = ProdutoPrecoBLL.list(produto.Ide);
            produto.Custo1 = ProdutoPrecoBLL.getCustoPadrao(produto.Precos);
            produto.Comissoes = Produto_ComissaoBLL.listByIdesProduto(new List<Guid> { produto.Ide });
            Guid tabelaVenda = Login.get.TabelaPrecoConfig.TabelaPadraoVenda;
            ProdutoPreco preco = produto.Precos.FirstOrDefault(i => i.TabelaPreco__Ide.Equals(tabelaVenda));
            if (preco != null)
                produto.SelectedPreco = preco.getPreco();
            return produto;
        }

        /// <summary>
        /// Everything the product screen edits: unit, tax class, prices (a row per table the
        /// user may see), additional codes, suppliers, commissions, promotions, photos,
        /// validities, nutritional information and the related group.
        /// </summary>
        public static Produto fillForEdit(Produto produto)
        {
            if (produto == null || produto.Ide.isEmpty()) return produto;
            fillUnidadeEClasseImposto(produto);
            produto.Precos = ProdutoPrecoBLL.list(produto.Ide);
            addPrecosTabelasPermitidas(produto);
            produto.CodigoAdicional = ProdutoCodigoAdicionalBLL.list(produto.Ide);
            produto.Fornecedores = Produto_FornecedoresBLL.list(produto);
            produto.Comissoes = Produto_ComissaoBLL.listByIdesProduto(new List<Guid> { produto.Ide });
            produto.Promocao = ProdutoPromocaoBLL.listByProduto(produto.Ide);
            produto.Fotos = FotoBLL.list(produto.Foto__RelacionadoIde);
            produto.ProdutoValidade = ProdutoValidadeBLL.list(produto.Ide);
            produto.ProdutoImendes = ProdutoImendesBLL.getByProduto(produto.Ide) ?? produto.ProdutoImendes;
            if (produto.InformacaoNutricional__Ide.isNotEmpty())
                produto.InformacaoNutricional = InformacaoNutricionalBLL.get(produto.InformacaoNutricional__Ide) ?? produto.InformacaoNutricional;
            produto.Relacionados = listRelacionadosProdutos(produto);
            return produto;
        }

        /// <summary>
        /// What the restaurant screens need of a product: unit, prices and its additionals.
        /// </summary>
        public static Produto fillLightProdutoToGourmet(Produto produto)
        {
            if (produto.Ide.isEmpty()) return produto;
            fillUnidadeEClasseImposto(produto);
            produto.Precos = ProdutoPrecoBLL.list(produto.Ide);
            produto.Adicionais = AdicionalBLL.listJoinByProdutoCodigo(produto.Ide, Adicional.MODELO_ADICIONAL.ADICIONAL);
            return produto;
        }

        /// <summary>
        /// What a composition (insumo) line needs: unit and prices (the cost among them).
        /// </summary>
        public static Produto fillLightProdutoToInsumos(Produto produto)
        {
            if (produto.Ide.isEmpty()) return produto;
            fillUnidadeEClasseImposto(produto);
            produto.Precos = ProdutoPrecoBLL.list(produto.Ide);
            return produto;
        }

        #endregion

        #region Codes

        /// <summary>
        /// A product without a main code takes the next one; empty codes are empty strings, never
        /// null.
        /// </summary>
        public static void configInitCodigosSave(Produto produto)
        {
            produto.Codigo_Fabricante1 = produto.Codigo_Fabricante1 ?? string.Empty;
            produto.Codigo_Fabricante2 = produto.Codigo_Fabricante2 ?? string.Empty;
            produto.Codigo_EAN = produto.Codigo_EAN ?? string.Empty;
            if (produto.Codigo.isEmpty())
                produto.Codigo = nextCodigo().ToString();
        }

        /// <summary>
        /// The sort keys of the four codes, rebuilt from the codes as the entity builds them:
        /// leading zeros dropped, left-padded with '+' to 30 characters.
        /// </summary>
        public static void configInitCodigosOrdenacaoSave(Produto produto)
        {
            produto.Codigo_Ordenacao = (produto.Codigo ?? string.Empty).TrimStart('0').PadLeft(30, '+');
            produto.Codigo_Fabricante1_Ordenacao = (produto.Codigo_Fabricante1 ?? string.Empty).TrimStart('0').PadLeft(30, '+');
            produto.Codigo_Fabricante2_Ordenacao = (produto.Codigo_Fabricante2 ?? string.Empty).TrimStart('0').PadLeft(30, '+');
            produto.Codigo_EAN_Ordenacao = (produto.Codigo_EAN ?? string.Empty).TrimStart('0').PadLeft(30, '+');
        }

        public static long nextCodigo_Fabricante1() => nextCodigoNumerico(nameof(Produto.Codigo_Fabricante1));

        public static long nextCodigo_Fabricante2() => nextCodigoNumerico(nameof(Produto.Codigo_Fabricante2));

        private static long nextCodigoNumerico(string campo)
        {
            var db = new ProdutoDAL();
            if (campo.Equals(nameof(Produto.Codigo_Fabricante1)))
            {
                db.where = $"(({SqlFilter.tryParseBigInt(() => db.tbl.Codigo_Fabricante1)}) AND ({SqlFilter.notEqual(() => db.tbl.Status)}))";
                db.field = SqlFunction.tryParseBigInt(() => db.tbl.Codigo_Fabricante1) ?? "";
            }
            else
            {
                db.where = $"(({SqlFilter.tryParseBigInt(() => db.tbl.Codigo_Fabricante2)}) AND ({SqlFilter.notEqual(() => db.tbl.Status)}))";
                db.field = SqlFunction.tryParseBigInt(() => db.tbl.Codigo_Fabricante2) ?? "";
            }
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()) };
            return db.getLastLong() + 1;
        }

        /// <summary>
        /// An in-store EAN not yet used: prefix 2 (internal use), the next sequence after the
        /// highest internal EAN of that length, and the GTIN check digit. EAN-8 is 2 + 6 digits +
        /// check, EAN-13 is 2 + 11 digits + check.
        /// </summary>
        public static string nextCodigo_EAN(Produto.TIPO_CODIGO_EAN tipo)
        {
            int tamanho = tipo.Equals(Produto.TIPO_CODIGO_EAN.EAN13) ? 13 : 8;
            ProdutoDAL db = new ProdutoDAL();
            db.where = $"{SqlFilter.like(() => db.tbl.Codigo_EAN)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_EAN), SqlDbType.VarChar, "2" + new string('_', tamanho - 1)),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            long maior = db.list().Select(i => i.Codigo_EAN.Substring(1, tamanho - 2))
                           .Select(i => long.TryParse(i, out long n) ? n : 0).DefaultIfEmpty(0).Max();
            string semDigito = "2" + (maior + 1).ToString().PadLeft(tamanho - 2, '0');
            return semDigito + calcDigitoGtin(semDigito);
        }

        /// <summary>
        /// The GTIN check digit of the digits before it: weights 3 and 1 from the right.
        /// </summary>
        public static int calcDigitoGtin(string semDigito)
        {
            int soma = 0;
            for (int i = 0; i < semDigito.Length; i++)
            {
                int digito = semDigito[semDigito.Length - 1 - i] - '0';
                soma += digito * (i % 2 == 0 ? 3 : 1);
            }
            return (10 - soma % 10) % 10;
        }

        /// <summary>
        /// A GTIN (EAN-8, UPC-12, EAN-13 or GTIN-14) of digits only whose check digit holds.
        /// </summary>
        public static bool isValidEan(string ean)
        {
            if (ean.isEmpty() || !new[] { 8, 12, 13, 14 }.Contains(ean.Length) || !ean.All(char.IsDigit))
                return false;
            return calcDigitoGtin(ean.Substring(0, ean.Length - 1)) == ean[ean.Length - 1] - '0';
        }

        /// <summary>
        /// A valid GTIN registered in Brazil (GS1 prefix 789 or 790), the ones the SEFAZ GTIN
        /// lookup answers for.
        /// </summary>
        public static bool isValidGtinBrasilNFe(string ean)
        {
            if (!isValidEan(ean)) return false;
            string gtin13 = ean.PadLeft(14, '0').Substring(1);
            return gtin13.StartsWith("789") || gtin13.StartsWith("790");
        }

        #endregion

        #region Save

        /// <summary>
        /// The checks of a product save: code, name, sale unit and tax class; a code not used by
        /// another live product; with validarEan an EAN that is a valid GTIN (an invalid one is
        /// refused with bloquearEan, otherwise kept), and not another product's EAN.
        /// </summary>
        public static void isValid(Produto obj, bool validarEan, bool bloquearEan)
        {
            if (obj.Codigo.isEmpty()) throw new ExceptionFP("Código é obrigatório.");
            if (obj.Nome.isEmpty()) throw new ExceptionFP("Nome é obrigatório.");
            if (obj.Unidade_Venda__Ide.isEmpty()) throw new ExceptionFP("Unidade de venda é obrigatória.");
            if (obj.ClasseImposto__Ide.isEmpty()) throw new ExceptionFP("Classe de imposto é obrigatória.");

            Produto mesmoCodigo = getOnlyProduto(obj.Codigo) ?? new Produto();
            if (mesmoCodigo.Ide.isNotEmpty() && !mesmoCodigo.Ide.Equals(obj.Ide))
                throw new ExceptionFP("Código principal já cadastrado para outro produto.");

            if (validarEan && obj.Codigo_EAN.isNotEmpty())
            {
                if (!isValidEan(obj.Codigo_EAN) && bloquearEan)
                    throw new ExceptionFP("Código EAN inválido.");
                Produto mesmoEan = getAllCodigoForMovimento_OnlyProduto(obj.Codigo_EAN);
                if (mesmoEan.Ide.isNotEmpty() && !mesmoEan.Ide.Equals(obj.Ide))
                    throw new ExceptionFP($"Código EAN {obj.Codigo_EAN} já utilizado pelo produto {mesmoEan.Codigo} - {mesmoEan.Nome}.");
            }
        }

        /// <summary>
        /// Writes the product row only (no prices or other children), stamping the change as a
        /// local one.
        /// </summary>
        public static void saveLight(Produto obj)
        {
            obj.Ide = obj.Ide.genGuidIfEmpty();
            if (!Login.get.IsSyncBridge)
            {
                obj.Ultima_Alteracao = DateTime.Now;
                obj.SaveWeb = false;
            }
            new ProdutoDAL().save(obj);
        }

        /// <summary>
        /// Saves the product and its children in one transaction: with validarPermissao the
        /// user's right to record products is checked; the codes and sort keys are completed; a
        /// new product gets its Ide and registration date. With somenteProduto only the row is
        /// written; otherwise its nutrition facts (before the row, which points at them), prices,
        /// additional codes, suppliers, commissions, validities, photos (removed ones marked
        /// deleted), iMendes record, related group and promotions follow. A log line records the
        /// save.
        /// </summary>
        public static void saveTransaction(Produto obj, bool validarPermissao = false, bool validarEan = false, bool bloquearEan = false, bool somenteProduto = false)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                save(obj, validarPermissao, validarEan, bloquearEan, somenteProduto);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// The save of the product screen: a product with a composition must be manufactured or
        /// disaggregated; the user's right, the screen's EAN rules and, when the config asks for
        /// it, the description history of a renamed product.
        /// </summary>
        public static void saveForProdutoUITransaction(Produto obj, ProdutoConfig config)
        {
            config = config ?? ProdutoConfigBLL.get();
            try
            {
                DbHelper.instance.BeginTransaction();
                string nomeAnterior = obj.Ide.isEmpty() ? null : (getOnlyProduto(obj.Ide) ?? new Produto()).Nome;
                validProdutoFabricadoTemComposicao(obj);
                save(obj, true, config.ValidarEan, config.BloquearEan, false);
                if (config.GerarHistoricoDescricao && nomeAnterior.isNotEmpty() && !nomeAnterior.Equals(obj.Nome))
                    LogBLL.save(TipoPermissionEnumerator.Gravar, $"Descrição do produto {obj.Codigo} alterada de \"{nomeAnterior}\" para \"{obj.Nome}\"", Tela.Produto);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        private static void save(Produto obj, bool validarPermissao, bool validarEan, bool bloquearEan, bool somenteProduto)
        {
            if (validarPermissao && !Login.get.IsSyncBridge)
                PermissionValidatorBLL.valPermissao(Tela.Produto, TipoPermissionEnumerator.Gravar);

            configInitCodigosSave(obj);
            configInitCodigosOrdenacaoSave(obj);
            isValid(obj, validarEan, bloquearEan);

            bool novo = obj.Ide.isEmpty();
            obj.Ide = obj.Ide.genGuidIfEmpty();
            if (novo || obj.Data_Cadastro.isDefaultDate() || obj.Data_Cadastro == DateTime.MinValue)
                obj.Data_Cadastro = DateTime.Now;
            if (!somenteProduto)
                saveInformacaoNutricional(obj);
            saveLight(obj);

            if (!somenteProduto)
            {
                foreach (ProdutoPreco preco in obj.Precos ?? new List<ProdutoPreco>())
                {
                    preco.Produto__Ide = obj.Ide;
                    preco.Produto__Codigo = obj.Codigo;
                    ProdutoPrecoBLL.save(preco, obj);
                }
                foreach (ProdutoCodigoAdicional codigo in obj.CodigoAdicional ?? new List<ProdutoCodigoAdicional>())
                {
                    codigo.Produto__Ide = obj.Ide;
                    ProdutoCodigoAdicionalBLL.save(codigo);
                }
                foreach (Produto_Fornecedores fornecedor in obj.Fornecedores ?? new List<Produto_Fornecedores>())
                {
                    fornecedor.Produto__Ide = obj.Ide;
                    Produto_FornecedoresBLL.save(fornecedor);
                }
                foreach (Produto_Comissao comissao in obj.Comissoes ?? new List<Produto_Comissao>())
                {
                    comissao.Produto__Ide = obj.Ide;
                    Produto_ComissaoBLL.save(comissao);
                }
                foreach (ProdutoValidade validade in obj.ProdutoValidade ?? new List<ProdutoValidade>())
                {
                    validade.Produto__Ide = obj.Ide;
                    validade.Produto__Codigo = obj.Codigo;
                    ProdutoValidadeBLL.save(validade);
                }
                FotoBLL.save(obj);
                if (obj.ProdutoImendes.habilitadoParaSalvar() || obj.ProdutoImendes.Ide.isNotEmpty())
                {
                    obj.ProdutoImendes.Produto__Ide = obj.Ide;
                    ProdutoImendesBLL.save(obj.ProdutoImendes);
                }
                // The other members of the related group take the group's id.
                foreach (Produto relacionado in obj.Relacionados ?? new List<Produto>())
                {
                    if (relacionado.Ide.Equals(obj.Ide) || relacionado.Relacionado_Ide.Equals(obj.Relacionado_Ide)) continue;
                    relacionado.Relacionado_Ide = obj.Relacionado_Ide;
                    saveLight(relacionado);
                }
                ProdutoPromocaoBLL.saveByProduto(obj);
            }

            LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Produto.logGravou(obj.Codigo), Tela.Produto);
        }

        #endregion
    }
}
