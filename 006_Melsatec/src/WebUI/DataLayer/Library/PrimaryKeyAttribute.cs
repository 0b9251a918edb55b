/*
 * Marks a key property. DataContext puts it in update WHERE clauses and, when IsIdentity is set,
 * leaves it out of inserts.
 */
using System;
using Melsatec.ORM;


namespace WebUI.DataLayer.Library
{
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class PrimaryKeyAttribute : Attribute
    {
        #region Fields

        private bool _isIdentity;
        #endregion

        #region Properties

        public bool IsIdentity
        {
            get { return _isIdentity; }
            set { _isIdentity = value; }
        }
        #endregion
    }
}
