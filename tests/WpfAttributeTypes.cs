using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;

namespace Trend.Tests
{
    /// <summary>
    /// Entity Framework reads every attribute of the program's assembly, and one of them, WPF's
    /// ThemeInfo, lives in PresentationFramework, which .NET on Linux does not have. The test host
    /// gets an assembly of that name holding only the attribute's two types, so that reading the
    /// attributes succeeds; every other WPF type still fails to load.
    /// </summary>
    static class WpfAttributeTypes
    {
        [ModuleInitializer]
        internal static void Register()
        {
            AssemblyLoadContext.Default.Resolving += (context, name) => name.Name == "PresentationFramework" ? Build(context) : null;
        }

        private static Assembly Build(AssemblyLoadContext context)
        {
            var builder = new PersistedAssemblyBuilder(new AssemblyName("PresentationFramework"), typeof(object).Assembly);
            ModuleBuilder module = builder.DefineDynamicModule("PresentationFramework");
            module.DefineEnum("System.Windows.ResourceDictionaryLocation", TypeAttributes.Public, typeof(int)).CreateType();
            module.DefineType("System.Windows.ThemeInfoAttribute", TypeAttributes.Public, typeof(Attribute)).CreateType();
            var image = new MemoryStream();
            builder.Save(image);
            image.Position = 0;
            return context.LoadFromStream(image);
        }
    }
}
