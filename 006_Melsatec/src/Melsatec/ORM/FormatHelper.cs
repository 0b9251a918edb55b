/*
 * Extension used by the mappers to normalize raw database values before they are stored on
 * entities or data rows.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using WebUI.Library;

namespace Melsatec.Orm
{
    public static class FormatHelper
    {
        public static object AssignValue(this object value, Type tip, bool convert = true, bool getDBNull = false)
        {
            if (value == null || value == DBNull.Value) return getDBNull ? value : null;
            else if (!convert) return value;
            else
            {
                Type tipim = Nullable.GetUnderlyingType(value.GetType()) ??
                                           value.GetType();
                if (new[] { typeof(double), typeof(float), typeof(decimal) }.Contains(tipim))
                {
                    // Double, float and decimal values are rounded to two places in the current
                    // culture and then converted to the target type, so 3.14159 becomes 3.14.
                    // Values of other types are returned as-is.
                    value = Convert.ChangeType((value as IFormattable).ToString("0.00", CultureInfo.CurrentCulture), Nullable.GetUnderlyingType(tip) ?? tip);
                }
                return value;
            }
        }
    }
}
