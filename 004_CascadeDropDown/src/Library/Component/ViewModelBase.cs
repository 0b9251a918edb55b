/*
 * A base for view models that registers, by property name, rules deciding whether each property
 * may be shown or edited, plus delegates that supply option lists. A subclass registers these in
 * PrepareBussiness. RunBussiness calls it and then clears every property whose set rule fails, and
 * ConfigureView later asks CanGet, CanSet and the sources for each control. Rules and sources are
 * delegates, so they are evaluated each time they are asked, against the model's values at that
 * moment.
 */
using CascadeDropDown.Library.Helpers;
using System;
using System.Collections.Generic;
using System.Web.UI;

namespace CascadeDropDown.Library.Component
{
    /// <summary>
    /// These are bit flags: All is Get | Set, that is, 2 | 4 = 6.
    /// </summary>
    public enum AllowFor
    {
        Get = 2,
        Set = 4,
        All = Get | Set
    }
    public abstract class ViewModelBase<TViewModel> where TViewModel : class, new()
    {
        public ViewModelBase()
        {
            // The tables start empty, so every property uses DefaultAccess until a rule names it.
            getSecurityTable = new Dictionary<string, Func<Boolean>>();
            setSecurityTable = new Dictionary<string, Func<bool>>();
            datasourceList = new Dictionary<string, Func<object>>();
        }

        private Dictionary<string, Func<Boolean>> getSecurityTable { get; set; }
        private Dictionary<string, Func<Boolean>> setSecurityTable { get; set; }
        private Dictionary<string, Func<object>> datasourceList { get; set; }

        protected abstract void PrepareBussiness();

        /// <summary>
        /// The source delegate runs on every call, so options are rebuilt from the current model
        /// state. An unknown name returns null.
        /// </summary>
        public object GetDatasourceFor(string propertyName)
        {
            if (datasourceList.ContainsKey(propertyName))
                return datasourceList[propertyName].Invoke();
            else
                return null;
        }

        /// <summary>
        /// Override CanGet DefaultAccess
        /// </summary>
        protected virtual Boolean DefaultAccess { get { return true; } }

        public bool CanGet(string propertyName)
        {
            if (getSecurityTable.ContainsKey(propertyName))
                return getSecurityTable[propertyName].Invoke();
            else
                return DefaultAccess;
        }

        public bool CanSet(string propertyName)
        {
            if (setSecurityTable.ContainsKey(propertyName))
                return setSecurityTable[propertyName].Invoke();
            else
                return DefaultAccess;
        }

        public void RunBussiness()
        {
            PrepareBussiness();
            // Only set rules are checked here. A property whose rule fails is reset to null
            // through its setter, and properties without a public setter are skipped.
            foreach (var item in setSecurityTable)
            {
                if (!item.Value.Invoke())
                {
                    var pi = this.GetType().GetProperty(item.Key);//Property
                    pi.DoIf(me => me.GetSetMethod() != null,
                    me => me.SetValue(this, null, null)
                    );
                }
            }
        }

        /// <summary>
        /// A later rule for the same name and direction replaces the earlier one.
        /// TProperty names the property's type for the reader; the rule itself does not use it.
        /// </summary>
        protected void CreateAccessRule<TProperty>(string propertyName, AllowFor allowment, Func<bool> allowMethod)
        {

            // All (6) passes both masks, so one delegate is added to both tables. Get (2) is added
            // only to the get table.
            if ((allowment & AllowFor.Get) > 0)
            {
                if (getSecurityTable.ContainsKey(propertyName))
                    getSecurityTable[propertyName] = allowMethod;
                else
                    getSecurityTable.Add(propertyName, allowMethod);
            }
            if ((allowment & AllowFor.Set) > 0)
            {
                if (setSecurityTable.ContainsKey(propertyName))
                    setSecurityTable[propertyName] = allowMethod;
                else
                    setSecurityTable.Add(propertyName, allowMethod);
            }
        }

        /// <summary>
        /// Unlike CreateAccessRule, adding a second source for the same name throws
        /// ArgumentException from Dictionary.Add.
        /// </summary>
        protected void AddDatasource(string propertyName, Func<object> data)
        {
            datasourceList.Add(propertyName, data);
        }

        public bool HasDataSourceFor(string propertyName)
        {
            return datasourceList.ContainsKey(propertyName);
        }
    }
}
