/*
 * Accessibility levels for a bindable property, with Undefined as the zero default.
 */
namespace Maui.BindableProperty.Generator.Core;

public enum BindablePropertyAccessibility
{
	Undefined = 0,
	Private,
	ProtectedAndInternal,
	Protected,
	Internal,
	ProtectedOrInternal,
	Public,
}
