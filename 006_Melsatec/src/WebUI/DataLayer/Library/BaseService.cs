/*
 * Abstract base for data services over one entity type. Its select, insert and update operations
 * each delegate to one lazily created DataContext<T>. ConnectionString and ProviderName read
 * DefaultConnection on first use and are virtual, so a derived service can point its context
 * elsewhere. The DataObject attributes let design-time data source tooling discover these methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data.Common;
using System.Linq;
using Melsatec.ORM;

namespace WebUI.DataLayer.Library
{
    [DataObject]
    public abstract class BaseService<T>
        where T : class ,new()
    {
        #region Fields

        private DataContext<T> _dbContext = null;

        #endregion

        #region Properties

        private string _connectionString;

        public virtual string ConnectionString
        {
            get
            {
                // A null or empty value counts as unset, so the configuration is read again on
                // each access until it yields a non-empty string.
                if (string.IsNullOrEmpty(_connectionString))
                {
                    _connectionString = ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString;
                }
                return _connectionString;
            }
        }

        private string _providerName;

        public virtual string ProviderName
        {
            get
            {
                if (string.IsNullOrEmpty(_providerName))
                {
                    _providerName = ConfigurationManager.ConnectionStrings["DefaultConnection"].ProviderName;
                }
                return _providerName;
            }
        }

        protected DataContext<T> dbContext
        {
            get
            {                
                if (_dbContext == null)
                {
                    // The context is built once and keeps the connection values read at that
                    // moment. Its constructor still reads DefaultConnection before these values
                    // replace the defaults.
                    _dbContext = new DataContext<T>()
                    {
                        ConnectionString = ConnectionString,
                        ProviderName = ProviderName
                    };
                }
                return _dbContext;
            }
        }
        #endregion

        #region Constructors & Destructor

        #endregion

        #region Methods

        [DataObjectMethod(DataObjectMethodType.Select)]
        public virtual List<T> SelectAll()
        {
            return dbContext.GetAllData();
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public virtual List<T> SelectAll(string orderbyColumn)
        {
            // DataContext checks the sort text against the entity's property names; an unknown
            // column or direction throws.
            return dbContext.GetAllData(orderbyColumn);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public virtual List<T> SelectByExample(T example)
        {
            return dbContext.GetByExample(example);
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public virtual bool Insert(T entity)
        {
            return dbContext.InsertEntity(entity);
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public virtual bool Update(T entity)
        {
            // A result of false means no row matched the key values.
            return dbContext.UpdateEntity(entity);
        }

        /// <summary>
        /// Runs the command on the connection string given instead of this service's own.
        /// </summary>
        public TE RunCommand<TE>(Func<DbCommand, TE> dbExecute, string conStr)
        {
            return dbContext.RunCommand(dbExecute, conStr);
        }

        protected TE RunCommand<TE>(Func<DbCommand, TE> dbExecute)
        {
            // Passes this service's ConnectionString explicitly, which is the same value the
            // context was given.
            return dbContext.RunCommand(dbExecute, ConnectionString);
        }
        #endregion
    }
}
