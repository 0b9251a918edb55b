/*
 * Optional base class for entities. DataContext sets its IsSaving flag before building insert or
 * update SQL, and NonDbColumn keeps that flag out of the columns.
 */
using System.Data.Common;
using System.Data.SqlClient;
using WebUI.DataLayer.Library;
using WebUI.Library;

namespace Melsatec.Orm
{
    public class BaseEntity
    {
        #region Fields

        private bool _isSaving;
        #endregion

        #region Properties

        [NonDbColumn]
        public bool IsSaving
        {
            get { return _isSaving; }
            set { _isSaving = value; }
        }
        #endregion

        #region Methods


        #endregion
    }
}
