// The enumerator namespaces that the screens name by their last part (Enumerators.X, PermissionValidatorEnumerators.X).
global using Enumerators = Entity.Enumerators;
global using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;
