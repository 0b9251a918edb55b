/*
 * Builds a select of the ID, first name and surname columns, appends ORDER BY Ad, then maps the
 * reader's rows to person objects.
 */
using System.Collections.Generic;
using WebUI.DataLayer.Library;
using Melsatec.ConsoleClient.Model;
using System.Data.Common;


namespace Melsatec.ConsoleClient.Service
{
    public class KisiService : BaseService<Kisi>
    {
        public List<Kisi> GetAllOrderByName()
        {
            return RunCommand(cmd =>
            {
                // TelNo is not among the selected columns.
                cmd.CommandText = dbContext.GetSelectQry("KisiID", "Ad", "Soyad") + " ORDER BY Ad";

                return dbContext.MapEntity(cmd.ExecuteReader());
            });
        }
    }
}
