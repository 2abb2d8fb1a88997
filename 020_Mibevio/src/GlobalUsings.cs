// The enumerator namespaces that the screens name by their last part (Enumerators.X, PermissionValidatorEnumerators.X), and the extension methods of Util that every screen calls.
global using Enumerators = Entity.Enumerators;
global using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;
global using Util.Extensions;
