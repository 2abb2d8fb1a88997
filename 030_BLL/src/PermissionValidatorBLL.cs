/*
 * Answers whether an employee's permission group holds a given kind of right (access, write,
 * delete, allow) on a permission key, in either a throwing or a boolean form, a negated form, and
 * an obligation form. Each check first settles the employee, then short-circuits on inactive and
 * superuser employees. Otherwise it fetches the group's stored Permissao for the key's code and
 * maps the requested kind through kindOf to one the key offers. It then reads the matching check
 * flag. Throwing variants build their message from getMessageErro and
 * concatMessageExceptionAndPermissao.
 */
using ConstantManager.Messages;

using Entity;
using Entity.Enumerators;

using System;

using Util.Exceptions;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    /// <summary>
    /// Every member is static and the class has no fields, so each call reads the login and fetches
    /// the permission record anew.
    /// </summary>
    public class PermissionValidatorBLL
    {
        public static bool valPermissao(Tela tela, PermissionValidatorEnumerators.TipoPermissionEnumerator type, Funcionario funcionario = null)
        {
            // With no employee given, the check runs against Login.get.copyUser.
            if(funcionario == null) funcionario = Login.get.copyUser;
            // An inactive employee is rejected before the superuser test, so even a superuser
            // fails here.
            if (funcionario.Inativo) throw new ExceptionFP("Funcionário informado está inativo");
            // Superusers return before any lookup, so the key's flags and stored permissions are
            // never consulted for them.
            if (funcionario.Permissao_Grupo.Superusuario)
                return true;

            // The lookup is keyed by the employee's group and the key's code, so every member of a
            // group gets the same answer.
            Permissao permissao = new Permissao();
            permissao.Grupo__Ide = funcionario.Permissao_Grupo.Ide;
            permissao.Permissao_Id = tela.Codigo;

            // The fetched record replaces the probe object; only its four check flags are used
            // below.
            permissao = PermissaoBLL.get(permissao);
            // Normalising first means that asking Gravar on a key offering only Acessar becomes
            // Acessar, so checkAccess decides.
            type = kindOf(tela, type);
            // Only the flag that matches the normalised kind is tested; any other set flag does
            // not grant it.
            if((type.Equals(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar) && permissao.checkAccess) ||
                (type.Equals(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar) && permissao.checkWrite) ||
                (type.Equals(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar) && permissao.checkDelete) ||
                (type.Equals(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) && permissao.checkAllow))
                return true;

            // Denial is signalled by exception, never by false. For example, code 57 with kind
            // Apagar gives "Permissão 57: " followed by CannotApagar.
            throw new ExceptionFP(concatMessageExceptionAndPermissao(getMessageErro(type), tela.Codigo));
        }
        /// <summary>
        /// The check without a kind asks Permitir, which kindOf reads as the key's own kind (Acessar
        /// for a window).
        /// </summary>
        public static bool valPermissaoBool(Tela tela, Funcionario funcionario = null) => funcionario == null ? valPermissaoBool(tela, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) : valPermissaoBool(tela, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, funcionario);
        /// <summary>
        /// Throwing check of the key's own kind, because Permitir falls back in kindOf to the key's
        /// kind when the key has no Permitir box.
        /// </summary>
        public static bool valPermissao(Tela tela, Funcionario funcionario = null) => valPermissao(tela, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, funcionario);
        /// <summary>
        /// Without an employee this falls back to Login.get.User, not the copyUser that
        /// valPermissao uses.
        /// </summary>
        public static bool valPermissaoNegativa(Tela tela, Funcionario funcionario = null) => valPermissaoNegativa(tela, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, funcionario ?? Login.get.User);
        /// <summary>
        /// A null employee is passed through, so the callee resolves it to Login.get.copyUser.
        /// </summary>
        public static bool valPermissaoNegativaBoolean(Tela tela, Funcionario funcionario = null) => valPermissaoNegativaBoolean(tela, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, funcionario);

        /// <summary>
        /// Inactive and superuser are read from Login.get.User, while the group id comes from
        /// Login.get.copyUser. An inactive user gets false rather than an exception.
        /// </summary>
        public static bool valPermissaoBool(Tela tela, PermissionValidatorEnumerators.TipoPermissionEnumerator type)
        {
            if (Login.get.User.Inativo) return false;
            if (Login.get.User.Permissao_Grupo.Superusuario)
                return true;

            Permissao permissao = new Permissao();
            permissao.Grupo__Ide = Login.get.copyUser.Permissao_Grupo.Ide;
            permissao.Permissao_Id = tela.Codigo;

            permissao = PermissaoBLL.get(permissao);
            type = kindOf(tela, type);
            switch (type)
            {
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar:
                    return permissao.checkAccess;
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar:
                    return permissao.checkWrite;
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar:
                    return permissao.checkDelete;
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir:
                    return permissao.checkAllow;
            }
            // Reached only for a kind that none of the four cases names, and that answer is true.
            return true;
        }
        /// <summary>
        /// Boolean inverse of the check: true when the group lacks the right.
        /// </summary>
        public static bool valPermissaoNegativaBoolean(Tela tela, PermissionValidatorEnumerators.TipoPermissionEnumerator type, Funcionario funcionario = null)
        {
            if (funcionario == null) funcionario = Login.get.copyUser;
            if (funcionario.Inativo) return false;
            // A superuser gets true here as in the positive checks, so for superusers the negated
            // and plain answers agree.
            if (funcionario.Permissao_Grupo.Superusuario)
                return true;

            Permissao permissao = new Permissao();
            permissao.Grupo__Ide = funcionario.Permissao_Grupo.Ide;
            permissao.Permissao_Id = tela.Codigo;

            permissao = PermissaoBLL.get(permissao);
            type = kindOf(tela, type);
            switch (type)
            {
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar:
                    return !permissao.checkAccess;
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar:
                    return !permissao.checkWrite;
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar:
                    return !permissao.checkDelete;
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir:
                    return !permissao.checkAllow;
            }
            return true;
        }
        /// <summary>
        /// func is dereferenced without a null check, so callers must pass an employee.
        /// </summary>
        public static bool valPermissaoBool(Tela tela, PermissionValidatorEnumerators.TipoPermissionEnumerator type, Funcionario func)
        {
            if (func.Inativo) return false;
            if (func.Permissao_Grupo.Superusuario)
                return true;

            Permissao permissao = new Permissao();
            permissao.Grupo__Ide = func.Permissao_Grupo.Ide;
            permissao.Permissao_Id = tela.Codigo;

            permissao = PermissaoBLL.get(permissao);
            type = kindOf(tela, type);
            switch (type)
            {
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar:
                    return permissao.checkAccess;
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar:
                    return permissao.checkWrite;
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar:
                    return permissao.checkDelete;
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir:
                    return permissao.checkAllow;
            }
            // Unlike the login-user overload, an unmatched kind yields false here.
            return false;
        }
        /// <summary>
        /// Uses Login.get.User as the employee.
        /// </summary>
        public static bool valPermissaoNegativa(Tela tela, PermissionValidatorEnumerators.TipoPermissionEnumerator type) => valPermissaoNegativa(tela, type, Login.get.User);
        /// <summary>
        /// Succeeds with true only when the group lacks the right. Holding it throws the same
        /// "cannot" message that getMessageErro gives for that kind.
        /// </summary>
        public static bool valPermissaoNegativa(Tela tela, PermissionValidatorEnumerators.TipoPermissionEnumerator type, Funcionario func)
        {
            // Inactivity throws here, as in valPermissao, rather than returning a value.
            if (func.Inativo) throw new ExceptionFP("Funcionário informado está inativo");
            if (func.Permissao_Grupo.Superusuario)
                return true;

            Permissao permissao = new Permissao();
            permissao.Grupo__Ide = func.Permissao_Grupo.Ide;
            permissao.Permissao_Id = tela.Codigo;

            permissao = PermissaoBLL.get(permissao);
            type = kindOf(tela, type);
            if ((type.Equals(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar) && !permissao.checkAccess) ||
                (type.Equals(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar) && !permissao.checkWrite) ||
                (type.Equals(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar) && !permissao.checkDelete) ||
                (type.Equals(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) && !permissao.checkAllow))
                return true;

            throw new ExceptionFP(concatMessageExceptionAndPermissao(getMessageErro(type), tela.Codigo));
        }




        /// <summary>
        /// Obligation form of the plain check. Its edge results are swapped: an inactive employee
        /// yields true and a superuser yields false, before any lookup.
        /// </summary>
        public static bool valPermissaoObrigatoriedadeBool(Tela tela, PermissionValidatorEnumerators.TipoPermissionEnumerator type, Funcionario funcionario = null)
        {
            // With no employee given, this falls back to Login.get.User.
            if (funcionario == null) funcionario = Login.get.User;
            if (funcionario.Inativo) return true;
            if (funcionario.Permissao_Grupo.Superusuario)
                return false;

            Permissao permissao = new Permissao();
            permissao.Grupo__Ide = funcionario.Permissao_Grupo.Ide;
            permissao.Permissao_Id = tela.Codigo;

            permissao = PermissaoBLL.get(permissao);
            type = kindOf(tela, type);
            switch (type)
            {
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar:
                    return permissao.checkAccess;
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar:
                    return permissao.checkWrite;
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar:
                    return permissao.checkDelete;
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir:
                    return permissao.checkAllow;
            }
            // An unmatched kind yields true.
            return true;
        }
        /// <summary>
        /// Negated obligation check. An inactive employee yields true, a superuser false, and
        /// otherwise the inverse of the flag for the normalised kind.
        /// </summary>
        public static bool valPermissaoNegativaObrigatoriedadeBool(Tela tela, PermissionValidatorEnumerators.TipoPermissionEnumerator type, Funcionario funcionario = null)
        {
            if (funcionario == null) funcionario = Login.get.User;
            if (funcionario.Inativo) return true;
            if (funcionario.Permissao_Grupo.Superusuario)
                return false;

            Permissao permissao = new Permissao();
            permissao.Grupo__Ide = funcionario.Permissao_Grupo.Ide;
            permissao.Permissao_Id = tela.Codigo;

            permissao = PermissaoBLL.get(permissao);
            type = kindOf(tela, type);
            switch (type)
            {
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar:
                    return !permissao.checkAccess;
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar:
                    return !permissao.checkWrite;
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar:
                    return !permissao.checkDelete;
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir:
                    return !permissao.checkAllow;
            }
            return true;
        }

        /// <summary>
        /// The kind a key offers (its Mostrar flags in the catalogue): the kind asked where the key
        /// offers it, else the key's own (Permitir for a single rule or a key without Acessar, Acessar
        /// for a window), so the kind-less overloads and the kinds callers name read a box the key has.
        /// </summary>
        static PermissionValidatorEnumerators.TipoPermissionEnumerator kindOf(Tela tela, PermissionValidatorEnumerators.TipoPermissionEnumerator type)
        {
            // Indexed by the kind's numeric value, so this order (Acessar, Gravar, Apagar,
            // Permitir) must follow the enum's numbering.
            bool[] mostra = { tela.MostrarAcessar, tela.MostrarGravar, tela.MostrarApagar, tela.MostrarPermitir };
            // The requested kind is kept only when it is in range and the key shows that box. For
            // example, Gravar on a key showing Acessar and Gravar stays Gravar.
            if ((int)type < mostra.Length && mostra[(int)type]) return type;
            // Otherwise the key's own kind is used. A key showing only Acessar turns Permitir into
            // Acessar, and a key showing nothing, or showing Permitir, yields Permitir.
            return tela.MostrarPermitir || !tela.MostrarAcessar ? PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir : PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar;
        }

        /// <summary>
        /// Maps a kind to its "cannot" message constant. With no argument the kind is Permitir.
        /// </summary>
        public static string getMessageErro(PermissionValidatorEnumerators.TipoPermissionEnumerator tipo = PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir)
        {
            switch (tipo)
            {
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar:
                    return PermissionValidatorMessageConstant.CannotAccess;
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar:
                    return PermissionValidatorMessageConstant.CannotGravar;
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar:
                    return PermissionValidatorMessageConstant.CannotApagar;
                case PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir:
                    return PermissionValidatorMessageConstant.CannotPermitir;
            }
            // Any kind outside the four cases gets an empty message, leaving only the code prefix
            // once concatenated.
            return string.Empty;
        }

        /// <summary>
        /// Prefixes the message with the permission code. For example, 12 and "X" give "Permissão
        /// 12: X".
        /// </summary>
        public static string concatMessageExceptionAndPermissao(string messageException, int codigoPermissao) => string.Format("Permissão {0}: {1}", codigoPermissao, messageException);

        /// <summary>
        /// The requirement flags of a Tela of the Permitir kind, the kind the callers that name no
        /// type check (the ones that do pass names of that same kind).
        /// </summary>
        public static bool valPermissaoNegativaObrigatoriedadeBool(Tela tela) =>
            valPermissaoNegativaObrigatoriedadeBool(tela, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

        /// <summary>
        /// Obligation check of the key's own kind. A null employee is resolved to Login.get.User by
        /// the callee.
        /// </summary>
        public static bool valPermissaoObrigatoriedadeBool(Tela tela, Funcionario funcionario = null) => valPermissaoObrigatoriedadeBool(tela, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, funcionario);
    }
}
