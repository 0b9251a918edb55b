/*
 * Marks properties that DataContext leaves out of the insert, update, example and sort SQL it
 * builds.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;


namespace WebUI.Library
{
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
    public sealed class NonDbColumnAttribute : Attribute
    {
    }
}
