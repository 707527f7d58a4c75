using Renlaza.ASMS.Entities;
using Renlaza.ASMS.Exceptions;
using System;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using Renlaza.Common.Util;

namespace Renlaza.ASMS.Util
{
    /// <summary>
    /// Compilador de reglas
    /// </summary>
    public static class RuleCompiler
    {
        #region Atributos

        /// <summary>
        /// These names must match the source built in GetCode and GetMethodCode. CreateDelegate and
        /// Execute2 find the compiled class and methods only by these strings.
        /// </summary>
        private static string namespaceName = "Renlaza.ASMS.Compiled.Rules";
        private static string className = "CompiledClass";
        private static string evaluateMethod = "Evaluate";
        private static string executeMethod = "Execute";	
        private static string evaluateChangeMethod = "EvaluateChange";
        /// <summary>
        /// This cache is keyed by the Base64 text of the assembly bytes, so identical compiled
        /// rules load once per AppDomain. Loaded assemblies are never unloaded, and every distinct
        /// rule adds one entry.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Assembly> loadedAssemblies = new ConcurrentDictionary<string, Assembly>();

        #endregion Atributos

        #region Operaciones

        #region Public

        public static bool Evaluate<T>(byte[] code, T context, T oldContext)
        {
            Func<T, bool> el = CreateDelegate<T>(code, evaluateMethod);

            return el(context);
        }

        /// <summary>
        /// The generated Execute always ends with "return true", so its result carries nothing and
        /// is discarded.
        /// </summary>
        public static void Execute<T>(byte[] code, T context)
        {
            Func<T, bool> executeAction = CreateDelegate<T>(code, executeMethod);

            executeAction(context);
        }

        /// <summary>
        /// Unlike Execute, this loads the bytes on every call without the cache, so each call adds
        /// another assembly to the AppDomain. Because the call goes through MethodInfo.Invoke,
        /// exceptions from the rule arrive wrapped in TargetInvocationException.
        /// </summary>
        public static void Execute2<T>(byte[] code, T context)
        {
            Assembly dynamic_assembly = Assembly.Load(code);
            MethodInfo methodInfo = dynamic_assembly.GetType(namespaceName + "." + className).GetMethod(executeMethod);
            var parameters = new object[1] { context };
            methodInfo.Invoke(null, parameters);
        }

        /// <summary>
        /// The delegate type is built from the method's own signature. For example,
        /// Evaluate(ItemInfo context) yields Func&lt;ItemInfo, bool&gt;, so the caller need not
        /// know T. The result is not cached.
        /// </summary>
        public static Delegate CreateEvaluator(byte[] code)
        {
            Assembly dynamic_assembly = Assembly.Load(code);
            return CreateDelegate(dynamic_assembly, evaluateMethod);
        }

        /// <summary>
        /// Evalua si se cumple o no una regla
        /// </summary>
        /// <typeparam name="T">Tipo del objeto con el que se evalua la regla</typeparam>
        /// <param name="assembly">Assembly compilado con la condicion a evaluar</param>
        /// <param name="context">Objeto instanciado del tipo con el que se evaluar el criterio</param>
        /// <param name="oldContext">Objeto sin los cambios a comparar.</param>
        /// <returns>
        ///     True: Si todos las reglas se cumplen
        ///     False: Si alguna de las reglas no se cumplen
        /// </returns>
        public static bool Evaluate<T>(Assembly assembly, T context, T oldContext)
        {
            Func<T, bool> el = CreateDelegate<T>(assembly, evaluateMethod);

            return el(context);
        }
        public static byte[] Compile(string condition, Type type)
        {
            string code = GetCode(condition, type);

            return CompileCode(code, type);
        }

        public static byte[] CompileMethod(string method, Type type)
        {
            string code = GetMethodCode(method, type);

            return CompileCode(code, type);
        }

        public static byte[] Compile(string condition, string evaluationChanged, Type type)
        {
            string code = GetCode(condition, evaluationChanged, type);

            return CompileCode(code, type);
        }

        public static Assembly CompileToAssembly(string condition, Type type)
        {
            byte[] code = Compile(condition, type);

            return Assembly.Load(code);
        }

        public static Assembly CompileToAssembly(string condition, string evaluationChanged, Type type)
        {
            byte[] code = Compile(condition, evaluationChanged, type);

            return Assembly.Load(code);
        }

        #endregion Public
        #region Private

        /// <summary>
        /// Obtiene el codigo a compilar
        /// </summary>
        /// <param name="condition">Condición inicial simple</param>
        /// <param name="type">Tipo al que se le evaluará la condición</param>
        private static string GetCode(string condition, Type type)
        {
            // A blank condition compiles to a rule that always returns false instead of failing to
            // compile.
            if (string.IsNullOrWhiteSpace(condition))
                condition = "false";

            // The condition is pasted verbatim as a return expression. It must be a C# boolean
            // expression over a parameter named "context".
            string code = "" +
            @"
                using System;

                namespace " + namespaceName + @"
                {
                    public class " + className + @"
                    {
                        public static bool " + evaluateMethod + "(" + type.FullName + @" context)
                        {
                            return " + condition + @" ;
                        }
                    }
                }
            ";
            return code;
        }
        private static string GetMethodCode(string method, Type type)
        {
            // A blank body leaves Execute with only "return true". Otherwise the text must consist
            // of complete C# statements using "context".
            if (string.IsNullOrWhiteSpace(method))
                method = "";

            string code = "" +
          @"
                using System;

                namespace " + namespaceName + @"
                {
                    public class " + className + @"
                    {
                        public static bool " + executeMethod + "(" + type.FullName + @" context)
                        {
                            " + method + @"
                            return true;
                        }
                    }
                }
            ";
            return code;
        }
        /// <summary>
        /// Obtiene el codigo a compilar
        /// </summary>
        /// <param name="condition">Condición inicial simple</param>
        /// <param name="evaluationChanged">Validacion de eventos</param>
        /// <param name="type">Tipo al que se le evaluará la condición</param>
        private static string GetCode(string condition, string evaluationChanged, Type type)
        {
            // Unlike the single-condition overload, blanks get no default here. A null or empty
            // condition or evaluationChanged produces "return ;", which fails to compile and
            // surfaces as ConditionException.
            string code = "" +
            @"
                using System;

                namespace " + namespaceName + @"
                {
                    public class " + className + @"
                    {
                        public static bool " + evaluateMethod + "(" + type.FullName + @" context)
                        {
                            return " + condition + @" ;
                        }

                        public static bool " + evaluateChangeMethod + "(" + type.FullName + " context, " + type.FullName + @" oldContext)
                        {
                            return " + evaluationChanged + @" ;
                        }
                    }
                }
            ";
            return code;
        }

        /// <summary>
        /// Compila el codigo 
        /// </summary>
        /// <param name="code">Codigo</param>
        /// <param name="type">Indica el tipo que se quiere evaluar</param>
        private static byte[] CompileCode(string code, Type type)
        {
            string message = string.Empty;
            Microsoft.CSharp.CSharpCodeProvider provider = new Microsoft.CSharp.CSharpCodeProvider();
            CompilerParameters parms = new CompilerParameters();
            CompilerResults compilation;
            parms.GenerateExecutable = false;
            // The compiler writes the assembly to a temporary file. Its bytes are read back from
            // PathToAssembly, so callers get a byte[] they can store and pass to Assembly.Load
            // later.
            parms.GenerateInMemory = false;
            // The context type's own assembly is referenced so that type.FullName resolves in the
            // generated source.
            parms.ReferencedAssemblies.Add(type.Assembly.Location);
            // The other references are looked up next to the assembly that calls CompileCode. The
            // path is unescaped so that directories with spaces (%20 in the URI) resolve.
            Uri location = new Uri(Assembly.GetCallingAssembly().CodeBase);
            string directory = Uri.UnescapeDataString(Path.GetDirectoryName(location.AbsolutePath));

            foreach (AssemblyName reference in type.Assembly.GetReferencedAssemblies())
            {
                // Names starting with "System" or "mscorlib" are left for the compiler to find.
                // Every other reference must exist as "<name>.dll" in that directory, or
                // compilation fails.
                if (!reference.Name.StartsWith("System") && !reference.Name.StartsWith("mscorlib"))
                {
                    var assemblyReference = Path.Combine(directory, reference.Name + ".dll");
                    parms.ReferencedAssemblies.Add(assemblyReference);
                }
            }
            // Compila el codigo en un ensamblado
            compilation = provider.CompileAssemblyFromSource(parms, code);
            
            // Si hubo errores en la compilación los almacena en un string
            if (compilation.Errors.HasErrors)
            {
                // When there are errors, every entry in the collection is joined with "\n" into
                // the exception message, and that includes warnings.
                foreach (CompilerError error in compilation.Errors)
                {
                    message = message + error.ErrorText + "\n";
                }
                throw new ConditionException(message);
            }
            // Si la compilación fue un exito retorna los bytes del ensamblado generado
            return File.ReadAllBytes(compilation.PathToAssembly);
        }

        /// <summary>
        /// Obtiene el delegado a un metodo de un objeto, con un tipo de dato como entrada
        /// </summary>
        /// <typeparam name="T">Tipo de dato de entrada</typeparam>
        /// <param name="method">Objeto con el método que contiene el código a  llamar.</param>
        private static Func<T, bool> CreateDelegate<T>(MethodInfo method)
        {
            // Delegate.CreateDelegate throws if the generated method cannot bind to Func<T, bool>.
            // T must therefore be compatible with the type the rule was compiled for.
            return (Func<T, bool>)Delegate.CreateDelegate(typeof(Func<T, bool>), method);
        }

        private static Delegate CreateDelegate(MethodInfo method)
        {
            return method.CreateDelegate(System.Linq.Expressions.Expression.GetDelegateType(
                                  method.GetParameters().Select(parameter => parameter.ParameterType).Concat(
                                      new[] { method.ReturnType }).ToArray()));
        }

        /// <summary>
        /// Obtiene el delegado a un metodo de un objeto, con un tipo de dato como entrada
        /// </summary>
        /// <typeparam name="T">Tipo de dato de entrada</typeparam>
        /// <param name="assembly">Objeto con el código a ejecutar ya compilado.</param>
        /// <param name="methodName">Nombre del método que se desea ejecutar</param>
        private static Func<T, bool> CreateDelegate<T>(Assembly assembly, string methodName)
        {
            // If the class or method is not found, GetType or GetMethod returns null and the
            // following call throws.
            return CreateDelegate<T>(assembly.GetType(namespaceName + "." + className).GetMethod(methodName));
        }

        private static Delegate CreateDelegate(Assembly assembly, string methodName)
        {
            return CreateDelegate(assembly.GetType(namespaceName + "." + className).GetMethod(methodName));
        }

        /// <summary>
        /// Obtiene el delegado a un metodo de un objeto, con un tipo de dato como entrada
        /// </summary>
        /// <typeparam name="T">Tipo de dato de entrada</typeparam>
        /// <param name="code">Codigo resultado de ejecutar el metodo Compile</param>
        /// <param name="methodName">Nombre del método</param>
        private static Func<T, bool> CreateDelegate<T>(byte[] code, string methodName)
        {
            // Base64-encoding the whole assembly on every call costs time in proportion to its
            // size. GetOrAdd may run Assembly.Load more than once under a race, but only one
            // result is stored.
            Assembly dynamic_assembly = loadedAssemblies.GetOrAdd(Convert.ToBase64String(code), key => Assembly.Load(code));
           
            return CreateDelegate<T>(dynamic_assembly, methodName);
        }

        private static Delegate CreateDelegate(byte[] code, string methodName)
        {
            Assembly dynamic_assembly = Assembly.Load(code);

            return CreateDelegate(dynamic_assembly, methodName);
        }

        #endregion Private

        public static RuleContext GetContextId(RenlazaType? type)
        {
            // A null type, or one with no case below, falls back to ItemInfo.
            RuleContext result = RuleContext.ItemInfo;

            if (type != null)
            {
                switch (type)
			    {
				    case RenlazaType.Article:
                    {
                        result = RuleContext.ArticleInfo;
                        break;
                    }

                    // Ci and Packages share the CIInfo context.
                    case RenlazaType.Ci:
                    case RenlazaType.Packages:
                    {
                        result = RuleContext.CIInfo;
                        break;
                    }
                    case RenlazaType.Service:
                    {
                        result = RuleContext.ServiceInfo;
                        break;
                    }
                    case RenlazaType.Events:
                    {
                        result = RuleContext.EventInfo;
                        break;
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Returns a new default instance of the entity mapped to the type's context, loaded by DLL
        /// file name. It returns null for contexts without a mapping or when the type is not found
        /// in that DLL.
        /// </summary>
        public static object GetContext(RenlazaType? renlazaType)
        {
            RuleContext context = GetContextId(renlazaType);
            string item = null, fullyItemName = null;
            object instance = null;

            switch (context)
            {
                case RuleContext.ItemInfo:
                    item = "Renlaza.QUAMELIO.dll";
                    fullyItemName = "Renlaza.QUAMELIO.Entities.ItemInfo";
                    break;
                case RuleContext.ArticleInfo:
                    item = "Renlaza.ASS.dll";
                    fullyItemName = "Renlaza.ASS.Entities.ArticleInfo";
                    break;
                case RuleContext.CIInfo:
                    item = "Renlaza.CMDB.dll";
                    fullyItemName = "Renlaza.CMDB.Entities.CIInfo";
                    break;
                case RuleContext.ServiceInfo:
                    item = "Renlaza.QUAMELIO.dll";
                    fullyItemName = "Renlaza.QUAMELIO.Entities.ServiceInfo";
                    break;
                case RuleContext.EventInfo:
                    item = "Renlaza.QUAMELIO.dll";
                    fullyItemName = "Renlaza.QUAMELIO.Entities.EventInfo";
                    break;
		        case RuleContext.RulesAttributesAssignedToArea:
		            break;
		        case RuleContext.RuleAttributesAssignedToPerson:
		            break;
            }

            if (!string.IsNullOrEmpty(item) && !string.IsNullOrEmpty(fullyItemName))
            {
                Type varType = AssemblyLoader.Load(item).GetType(fullyItemName);

                if (varType != null)
                    instance = Activator.CreateInstance(varType);
            }

            return instance;
        }


        public static Type GetContextType(RenlazaType? type)
        {
            // When GetContext returns null, this line throws NullReferenceException.
            return GetContext(type).GetType();
        }
      
        #endregion Operaciones
    }
}
