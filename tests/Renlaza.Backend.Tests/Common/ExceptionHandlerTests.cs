/*
 * Checks HandleException under each policy. With rethrow set, DataAccess throws the same exception
 * object and LogAndWrap throws an ApplicationException wrapping it; without rethrow neither call
 * throws, so the caller carries on.
 */
using System;
using Renlaza.Common.Exceptions;
using Xunit;

namespace Renlaza.Backend.Tests.Common
{
    public class ExceptionHandlerTests
    {
        [Fact]
        public void Rethrow_KeepsTheOriginal_WrappingPoliciesWrapIt_AndWithoutRethrowTheCallerGoesOn()
        {
            var original = new InvalidOperationException("sin conexion");

            Assert.Same(original, Assert.Throws<InvalidOperationException>(() => ExceptionHandler.HandleException(original, PolicyType.DataAccess, true)));
            Assert.Same(original, Assert.Throws<ApplicationException>(() => ExceptionHandler.HandleException(original, PolicyType.LogAndWrap, true)).InnerException);
            ExceptionHandler.HandleException(original, PolicyType.LogAndWrap);
            ExceptionHandler.HandleException(original);
        }
    }
}
