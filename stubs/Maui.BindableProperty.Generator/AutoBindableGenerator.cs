// Stand-in for Maui.BindableProperty.Generator (not served by NuGet here): for each field marked
// [AutoBindable] in a partial class it writes a bindable property XProperty and a property X.
using System.Linq;
using System.Text;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Maui.BindableProperty.Generator;

[Generator]
public class AutoBindableGenerator : IIncrementalGenerator
{
    const string AttributeName = "Maui.BindableProperty.Generator.Core.AutoBindableAttribute";

    const string AttributeSource = @"namespace Maui.BindableProperty.Generator.Core
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    internal sealed class AutoBindableAttribute : System.Attribute
    {
        public string DefaultBindingMode { get; set; }
    }
}
";

    public void Initialize(IncrementalGeneratorInitializationContext context)
    {
        context.RegisterPostInitializationOutput(c => c.AddSource("AutoBindableAttribute.g.cs", AttributeSource));

        var fields = context.SyntaxProvider.ForAttributeWithMetadataName(AttributeName,
            (node, _) => node is VariableDeclaratorSyntax,
            (ctx, _) => ctx);

        context.RegisterSourceOutput(fields, (spc, ctx) =>
        {
            var field = (IFieldSymbol)ctx.TargetSymbol;
            var declarator = (VariableDeclaratorSyntax)ctx.TargetNode;
            var type = field.ContainingType;
            var fieldType = field.Type.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat);
            var name = field.Name.TrimStart('_');
            var propertyName = char.ToUpperInvariant(name[0]) + name.Substring(1);
            // Only DefaultBindingMode is read, as a BindingMode member name such as "TwoWay", else
            // OneWay; the library's other attribute settings, like change handlers, are not
            // supported. Example: a field _count = 5 yields CountProperty, default 5, and Count.
            var mode = ctx.Attributes[0].NamedArguments.FirstOrDefault(a => a.Key == "DefaultBindingMode").Value.Value as string ?? "OneWay";
            var defaultValue = declarator.Initializer?.Value.ToString() ?? $"default({fieldType})";
            var usings = string.Join("\n", ctx.TargetNode.SyntaxTree.GetCompilationUnitRoot().Usings.Select(u => u.ToString()));
            var typeName = type.ToDisplayString(SymbolDisplayFormat.FullyQualifiedFormat);

            var source = new StringBuilder();
            source.AppendLine("#nullable disable").AppendLine(usings);
            if (!type.ContainingNamespace.IsGlobalNamespace)
                source.AppendLine($"namespace {type.ContainingNamespace.ToDisplayString()};");
            source.AppendLine($@"partial class {type.Name}
{{
    public static readonly global::Microsoft.Maui.Controls.BindableProperty {propertyName}Property =
        global::Microsoft.Maui.Controls.BindableProperty.Create(nameof({propertyName}), typeof({fieldType}), typeof({typeName}), {defaultValue}, global::Microsoft.Maui.Controls.BindingMode.{mode});

    public {fieldType} {propertyName}
    {{
        get => ({fieldType})GetValue({propertyName}Property);
        set => SetValue({propertyName}Property, value);
    }}
}}");
            spc.AddSource($"{typeName.Replace("global::", string.Empty)}.{propertyName}.g.cs", source.ToString());
        });
    }
}
