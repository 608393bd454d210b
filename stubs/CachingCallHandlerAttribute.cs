// Stand-in for the policy injection library's caching attribute, which can't be had here: the
// attribute alone. Nothing creates the service through policy injection, so nothing is cached.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.PolicyInjection.CallHandlers
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Class)]
    public class CachingCallHandlerAttribute : Attribute
    {
        public CachingCallHandlerAttribute(int hours, int minutes, int seconds) { }
    }
}
