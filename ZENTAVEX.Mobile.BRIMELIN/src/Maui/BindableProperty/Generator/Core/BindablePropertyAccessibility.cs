/*
 * Names accessibility levels, declared from Undefined, the default zero value, through Private up
 * to Public.
 */
using System.Diagnostics.CodeAnalysis;

namespace Maui.BindableProperty.Generator.Core;

[SuppressMessage("Minor Bug", "S2344:Enumeration type names should not have \"Flags\" or \"Enum\" suffixes", Justification = "<Pending>")]
public enum BindablePropertyAccessibility {
    Undefined,
    Private,
    ProtectedAndInternal,
    Protected,
    Internal,
    ProtectedOrInternal,
    Public,
}
