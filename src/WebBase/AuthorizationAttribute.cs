/*
 * Declares two marker filter attributes with no members, the first for classes or methods and the
 * second for methods only, for code that looks them up by type.
 */
using System;
using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.WebBase
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public class AuthorizationAttribute : FilterAttribute
    {
    }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class NotAuthorizationAttribute : FilterAttribute
    {
    }
}
