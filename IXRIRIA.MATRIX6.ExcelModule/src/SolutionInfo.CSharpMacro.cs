using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Reflection;
using IXRIRIA.MATRIX6.ExcelModule.Model;
using Microsoft.CSharp;

namespace IXRIRIA.MATRIX6.ExcelModule
{
    public static partial class SolutionInfo
    {
        /// <summary>
        /// Runs a book's C# macro after a dataset was read: the macro text is compiled in memory (against this
        /// add-in, System.Data and System.Core) and each of its public static methods that takes the
        /// DataSetAfterEventArgs is called with args. Compile errors are thrown.
        /// </summary>
        public static void EvalCSExcel(string code, DataSetAfterEventArgs args)
        {
            var options = new CompilerParameters { GenerateInMemory = true, GenerateExecutable = false };
            options.ReferencedAssemblies.Add("System.dll");
            options.ReferencedAssemblies.Add("System.Core.dll");
            options.ReferencedAssemblies.Add("System.Data.dll");
            options.ReferencedAssemblies.Add("System.Xml.dll");
            options.ReferencedAssemblies.Add(typeof(DataSetAfterEventArgs).Assembly.Location);
            using (var provider = new CSharpCodeProvider())
            {
                CompilerResults results = provider.CompileAssemblyFromSource(options, code);
                if (results.Errors.HasErrors)
                    throw new InvalidOperationException(string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>().Select(e => e.ToString())));
                foreach (MethodInfo method in results.CompiledAssembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static)))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == 1 && parameters[0].ParameterType == typeof(DataSetAfterEventArgs))
                        method.Invoke(null, new object[] { args });
                }
            }
        }
    }
}
