/*
 * Builds a Unity InjectionConstructor for TItemType by mapping each parameter of its first public
 * constructor to the concrete context type, a resolution named after that context, or a plain
 * resolution by parameter type.
 */
using System;
using System.Collections.Generic;
using Renlaza.ASMS.Data.Context;
using Microsoft.Practices.Unity;

namespace Renlaza.ASMS.Util
{
    public class FactoryUtil
    {
        /// <summary>
        /// Metodo que retornaun contructor de tipo <see cref="InjectionConstructor" />
        /// </summary>
        /// <typeparam name="TContextType">tipo del contexto</typeparam>
        /// <typeparam name="TItemType">tipo de la interfaz o clase</typeparam>
        /// <returns>retorna un item de tipo <see cref="InjectionConstructor" /></returns>
        public static InjectionConstructor GeInjectionConstructor<TContextType, TItemType>()
            where TContextType : BaseContext
        {
            Type typeItem = typeof (TItemType);
            Type bseContext = typeof (BaseContext);
            Type pContext = typeof (TContextType);
            List<object> parameterData = new List<object>();
            // GetConstructors returns only public instance constructors, and only the first one is
            // used. If there are none, the array stays empty.
            var constructorInfos = typeItem.GetConstructors();
            if (constructorInfos.Length > 0)
            {
                var parametersInfos = constructorInfos[0].GetParameters();
                foreach (var item in parametersInfos)
                {
                    // A parameter typed BaseContext or any subclass receives the concrete
                    // TContextType.
                    if (item.ParameterType.IsSubclassOf(bseContext) || item.ParameterType == bseContext)
                    {
                        parameterData.Add(pContext);
                    }
                    else if (item.ParameterType.FullName.Contains("Renlaza.ASMS.Business.Rules") ||
                            item.ParameterType.FullName.Contains("Renlaza.ASMS.Data.Access") ||
                            item.ParameterType.FullName.Contains("Renlaza.ASMS.Interfaces"))
                    {
                        // Rule, data-access and interface parameters resolve the registration
                        // named after the context class. For example, with TContextType MyContext,
                        // they resolve the registration named "MyContext".
                        parameterData.Add(new ResolvedParameter(item.ParameterType, pContext.Name));
                    }
                    else
                    {
                        // Every other parameter resolves the default, unnamed registration of its
                        // own type.
                        parameterData.Add(new ResolvedParameter(item.ParameterType));
                    }
                }
            }
            return new InjectionConstructor(parameterData.ToArray());
        }
    }
}
