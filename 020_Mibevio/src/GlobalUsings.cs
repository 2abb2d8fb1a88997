// The enumerator namespaces that the screens name by their last part (Enumerators.X, AdicionalEnumerators.X, ...), and the extension methods of Util that every screen calls.
global using Enumerators = Entity.Enumerators;
global using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;
global using AdicionalEnumerators = Entity.Enumerators.AdicionalEnumerators;
global using CommonEnumerators = Entity.Enumerators.CommonEnumerators;
global using ConfiguracaoEnumerators = Entity.Enumerators.ConfiguracaoEnumerators;
global using GourmetEnumerators = Entity.Enumerators.GourmetEnumerators;
global using Util.Extensions;
