/*
 * Generic reflection-based data access for one entity type: the type's name is used as the table
 * name and its public properties as the column names. Every public operation goes through
 * RunCommand, which opens a connection from the configured provider factory and hands the command
 * to a delegate. The delegate fills in SQL text and parameters through the Get...Qry helpers and
 * closes nothing itself. Readers are turned into entities by MapEntity inside that delegate, so
 * results are fully read before the connection closes. NonDbColumn marks properties left out of
 * generated SQL, and PrimaryKey marks the key used for WHERE clauses and identity write-back.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Text;
using Melsatec.Orm;
using WebUI.DataLayer.Library;
using WebUI.Library;

namespace Melsatec.ORM
{
    public class DataContext<TEntity>
    where TEntity : class, new()
    {
        #region Fields

        #endregion

        #region Properties

        /// <summary>
        /// The setters are internal so that BaseService can replace the configured values with its
        /// own when it creates the context.
        /// </summary>
        public string ConnectionString { get; internal set; }
        public string ProviderName { get; internal set; }

        public DataContext()
        {
            // Both values come from the DefaultConnection entry, and that entry must exist for
            // construction to succeed even when BaseService overwrites the values afterwards.
            ConnectionString = ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString;
            ProviderName = ConfigurationManager.ConnectionStrings["DefaultConnection"].ProviderName;
        }

        private DbProviderFactory dbProvider
        {
            get
            {
                // The factory is resolved from ProviderName on every access, so connections and
                // parameters follow the current provider name.
                return DbProviderFactories.GetFactory(ProviderName);
            }
        }

        private DbConnection CreateConnection(string conStr)
        {
            var con = dbProvider.CreateConnection();
            con.ConnectionString = conStr;            
            return con;
        }

        private DbParameter CreateParameter(string paramName, object value)
        {
            var p = dbProvider.CreateParameter();
            p.ParameterName = paramName;
            // Every caller in this class passes only non-null values, so no null-to-DBNull
            // handling happens here.
            p.Value = value;            
            return p;
        }
        #endregion

        #region Constructors & Destructor

        #endregion
        #region Methods
        public TE RunCommand<TE>(Func<DbCommand, TE> dbExecute)
        {
            return RunCommand(dbExecute, ConnectionString);
        }
        /// <summary>
        /// The delegate must finish reading any reader it opens before returning, because the
        /// finally block closes the connection straight afterwards.
        /// </summary>
        public TE RunCommand<TE>(Func<DbCommand, TE> dbExecute, string conStr)
        {
            DbConnection con = CreateConnection(conStr);                      
            DbCommand cm = con.CreateCommand();

            try
            {                        
                con.Open();

                return dbExecute(cm);
            }
            catch (Exception ex)
            {
                // Any failure, whether from opening the connection or from the delegate, is
                // rethrown as a plain Exception with the original kept as InnerException. Callers
                // must look at the inner exception to see the provider error.
                throw new Exception("DB Hatası", ex); //Genel bir hata fırlatıyoruz
            }
            finally
            {
                con.Close();                    
            }
        }

        public List<TEntity> GetByExample(TEntity entity)
        {
            return RunCommand(cmd =>
            {
                cmd.CommandText = GetByExampleQry(entity, cmd);
                return MapEntity(cmd.ExecuteReader());
            });
        }

        public List<TEntity> GetAllData(string orderByColumn = "", params string[] columnNames)
        {
            return RunCommand(cmd =>
            {
                // An empty orderByColumn adds no ORDER BY clause; any other value must pass
                // BuildOrderByClause. The columnNames are placed in the select list unchanged.
                cmd.CommandText = GetSelectQry(columnNames) + (orderByColumn == "" ? "" : " ORDER BY " + BuildOrderByClause(orderByColumn));
                return MapEntity(cmd.ExecuteReader());
            });
        }

        /// <summary>
        /// Turns a sort expression into a list of the entity's non-NonDbColumn property names. For
        /// example, "name desc, [Id]" becomes "Name DESC, Id".
        /// </summary>
        private static string BuildOrderByClause(string orderByColumn)
        {
            var columns = typeof(TEntity).GetProperties()
                .Where(p => !(p.GetCustomAttributes(typeof(NonDbColumnAttribute), false).Count() > 0))
                .Select(p => p.Name).ToList();
            var parts = new List<string>();
            foreach (var item in orderByColumn.Split(','))
            {
                var tokens = item.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                // Each comma-separated item must be a name, optionally followed by a direction. An
                // empty item, such as one left by a trailing comma, yields zero tokens and throws.
                if (tokens.Length < 1 || tokens.Length > 2)
                    throw new ArgumentException("Invalid sort expression.", "orderByColumn");
                var name = tokens[0].Trim('[', ']');
                var column = columns.FirstOrDefault(c => string.Equals(c, name, StringComparison.OrdinalIgnoreCase));
                if (column == null)
                    throw new ArgumentException("Unknown sort column: " + name, "orderByColumn");
                var direction = "";
                if (tokens.Length == 2)
                {
                    if (string.Equals(tokens[1], "ASC", StringComparison.OrdinalIgnoreCase))
                        direction = " ASC";
                    else if (string.Equals(tokens[1], "DESC", StringComparison.OrdinalIgnoreCase))
                        direction = " DESC";
                    else
                        throw new ArgumentException("Invalid sort direction.", "orderByColumn");
                }
                // The property's own casing is written out instead of the caller's text, so the
                // result holds only property names and the ASC or DESC keywords.
                parts.Add(column + direction);
            }
            return string.Join(", ", parts);
        }

        public bool UpdateEntity(TEntity entity)
        {
            // Returns true when at least one row was affected; if the key values match no row, the
            // result is false rather than an exception.
            return RunCommand(cmd => GetUpdateQry(entity, cmd).ExecuteNonQuery() > 0);
        }
        public bool InsertEntity(TEntity entity)
        {
            return RunCommand((cmd) =>
            {
                // ExecuteScalar returns the SCOPE_IDENTITY value that GetInsertQry appends to the
                // insert.
                var result = GetInsertQry(entity, cmd).ExecuteScalar();
                var idField =
                    entity.GetType().GetProperties().Where(
                        pInfo => pInfo.GetCustomAttributes(typeof(PrimaryKeyAttribute), false).Length > 0).
                        FirstOrDefault();
                if (idField != null)
                {
                    // Only an unset key (null, or 0 when read as int) is overwritten. The scalar
                    // is converted to the property's underlying type, so a returned 42 becomes int
                    // 42 for an int? Id.
                    if (idField.GetValue(entity, null) == null || (int)idField.GetValue(entity, null) == 0)
                        idField.SetValue(entity, Convert.ChangeType(result, Nullable.GetUnderlyingType(idField.PropertyType) ??
                                                              idField.PropertyType), null);
                }
                // Returns true whenever no exception was thrown.
                return true;
            });
        }
        #region Methods


        public DbCommand GetUpdateQry(TEntity entity, DbCommand cmd)
        {
            // The entity is flagged before reflection runs; IsSaving carries NonDbColumn, so it
            // never becomes a column.
            if (entity is BaseEntity)
                (entity as BaseEntity).IsSaving = true;

            var qryStr = new StringBuilder();
            qryStr.AppendFormat("Update {0} Set ", typeof(TEntity).Name);
            var whereStr = new StringBuilder(" WHERE ");
            // Only settable, non-NonDbColumn properties are used. Null values are skipped, so this
            // update never writes NULL and leaves those columns unchanged.
            foreach (PropertyInfo pInfo in typeof(TEntity).GetProperties().Where(p => p.GetSetMethod() != null && !(p.GetCustomAttributes(typeof(NonDbColumnAttribute), false).Count() > 0)))
            {
                object value = pInfo.GetValue(entity, null);

                // Non-null key values go into the WHERE clause joined by AND; every other non-null
                // value goes into SET.
                if (pInfo.GetCustomAttributes(typeof(PrimaryKeyAttribute), false).Count() <= 0 && value != null)
                {
                    qryStr.AppendFormat(" {0} = @{0} ,", pInfo.Name);
                    cmd.Parameters.Add(CreateParameter(pInfo.Name, value));
                }
                else if (value != null)
                {
                    whereStr.AppendFormat(" {0} = @{0} AND", pInfo.Name);                    
                    cmd.Parameters.Add(CreateParameter(pInfo.Name, value));
                }
            }

            string qry = qryStr.ToString();
            // The trailing comma and the trailing AND are cut here. This needs at least one
            // non-null non-key value and at least one non-null key value; otherwise LastIndexOf
            // returns -1 and Remove throws. Example: a key Id=5, Name="A" and a null Price give
            // "Update Product Set Name = @Name WHERE Id = @Id".
            qry = qry.Remove(qry.LastIndexOf(","), 1);
            string wherepart = whereStr.ToString();
            wherepart = wherepart.Remove(wherepart.LastIndexOf("AND"), 3);
            cmd.CommandText = qry + wherepart;


            return cmd;
        }

        //Ekleme işlemi yapan fonksiyonumuz.
        public DbCommand GetInsertQry(TEntity entity, DbCommand cmd)
        {
            if (entity is BaseEntity)
                (entity as BaseEntity).IsSaving = true;

            string qryfield = "";
            string qryvalue = "";
            // The column list leaves out NonDbColumn properties and keys marked IsIdentity, so the
            // database generates those values. Keys that are not identity keys are inserted like
            // any other column.
            foreach (PropertyInfo pInfo in typeof(TEntity).GetProperties().Where(p => p.GetSetMethod() != null && !(p.GetCustomAttributes(typeof(NonDbColumnAttribute), false).Count() > 0) && !((p.GetCustomAttributes(typeof(PrimaryKeyAttribute), false) as PrimaryKeyAttribute[]).ToList().Where(pr => pr.IsIdentity).Count() > 0)))
            {
                object value = pInfo.GetValue(entity, null);
                // Null values are left out of the column list entirely. At least one non-null
                // column is required, or the comma removal below throws.
                if (value != null)
                {
                    qryfield += string.Format("{0},", pInfo.Name);
                    qryvalue += string.Format(" @{0} ,", pInfo.Name);
                    cmd.Parameters.Add(CreateParameter(pInfo.Name, value));
                }
            }


            var sb = new StringBuilder();
            sb.AppendFormat("INSERT INTO {0} ({1}) VALUES ({2})", typeof(TEntity).Name, qryfield.Remove(qryfield.LastIndexOf(","), 1), qryvalue.Remove(qryvalue.LastIndexOf(","), 1));
            // SCOPE_IDENTITY returns the identity generated by this insert, which InsertEntity
            // then writes back to the entity.
            cmd.CommandText = sb.ToString() + "; SELECT SCOPE_IDENTITY();";
            return cmd;
        }

        public string GetSelectQry(params string[] columnNames)
        {
            var sb = new StringBuilder();
            sb.Append("Select ");
            // GetSelectQry("Id","Name") gives "Select Id,Name From Product"; with no names it
            // gives "Select * From Product".
            if (columnNames.Length > 0)
            {
                for (int i = 0; i < columnNames.Length; i++)
                {
                    sb.Append(columnNames[i]);
                    if (i != columnNames.Length - 1)
                        sb.Append(",");
                }
            }
            else
            {
                sb.Append(" * ");
            }
            sb.AppendFormat(" From {0}", typeof(TEntity).Name);
            return sb.ToString();
        }

        public string GetDistinctSelectQry(int MaxRow, params string[] columnNames)
        {
            var sb = new StringBuilder();
            sb.Append("Select distinct ");
            if(MaxRow > 0)
            {
                // A MaxRow of 0 or less adds no row limit. A MaxRow of 10 produces "Select
                // distinct top 10 ...".
                sb.Append(" top "+ MaxRow +" ");

            }
            if (columnNames.Length > 0)
            {
                for (int i = 0; i < columnNames.Length; i++)
                {
                    sb.Append(columnNames[i]);
                    if (i != columnNames.Length - 1)
                        sb.Append(",");
                }
            }
            else
            {
                sb.Append(" * ");
            }
            sb.AppendFormat(" From {0}", typeof(TEntity).Name);
            return sb.ToString();
        }
        private string GetByExampleQry(TEntity entity, DbCommand cmd)
        {
            var sb = new StringBuilder(GetSelectQry());
            sb.Append(" WHERE ");
            foreach (var pInfo in typeof(TEntity).GetProperties().Where(p => !(p.GetCustomAttributes(typeof(NonDbColumnAttribute), false).Count() > 0)))
            {
                var value = pInfo.GetValue(entity, null);
                // Null, any value whose text is "0", and false add no condition. As a result, an
                // example cannot filter on 0 or false. For instance, Name="A", Active=false, Id=0
                // yields only "( Name=@Name )".
                if (value != null && value.ToString() != "0" && !false.Equals(value))
                {
                    sb.AppendFormat("( {0}=@{0} ) AND ", pInfo.Name);
                    cmd.Parameters.Add(CreateParameter(pInfo.Name, value));
                }
            }
            var result = sb.ToString();
            // Remove(index) cuts the last AND and everything after it. With no conditions there is
            // no AND, LastIndexOf returns -1, and Remove throws.
            result = result.Remove(result.LastIndexOf("AND"));
            return result;
        }

        #endregion

        #region Mappers
        public List<TEntity> MapEntity(IDataReader dr, params string[] exceptColumns)
        {
            List<TEntity> entityList = new List<TEntity>();
            while (dr.Read())
            {
                TEntity entity = new TEntity();
                PropertyInfo[] pInfos = typeof(TEntity).GetProperties();

                foreach (PropertyInfo pInfo in pInfos)
                {
                    // Properties are matched case-insensitively against the first field of each
                    // schema row, and properties with no match keep their defaults. A name listed
                    // in exceptColumns (exact case) skips AssignValue's numeric conversion.
                    foreach (DataRow row in dr.GetSchemaTable().Rows)
                    {
                        if (row[0].ToString().ToLowerInvariant() == pInfo.Name.ToLowerInvariant())
                        {
                            pInfo.SetValue(entity,
                                dr[pInfo.Name].AssignValue((Nullable.GetUnderlyingType(pInfo.PropertyType) ??
                                                            pInfo.PropertyType), !exceptColumns.Contains(pInfo.Name)), null);
                        }
                    }

                }
                entityList.Add(entity);
            }
            return entityList;
        }

        public DataTable MapToDataTable(IDataReader sdr, params string[] exceptColumns)
        {
            DataTable dataTable = new DataTable();
            DataTable dtSchema = sdr.GetSchemaTable();
            for (int index = 0; index < dtSchema.Rows.Count; index++)
                dataTable.Columns.Add(new DataColumn((string)dtSchema.Rows[index]["ColumnName"], (Type)dtSchema.Rows[index]["DataType"]));

            while (sdr.Read())
            {
                DataRow dataRow = dataTable.NewRow();
                for (int index = 0; index < sdr.FieldCount; index++)
                    dataRow[index] = sdr.GetValue(index).AssignValue(dtSchema.Rows[index]["DataType"] as Type, convert: !exceptColumns.Contains(dtSchema.Rows[index]["ColumnName"]), getDBNull: true);

                dataTable.Rows.Add(dataRow);

            }


            return dataTable;
        }
        #endregion
        #endregion
    }
}
