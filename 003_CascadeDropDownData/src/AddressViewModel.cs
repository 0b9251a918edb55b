using CascadeDropDown.Library.Component;
using System;
using System.Linq;

namespace CascadeDropDown.Data
{
    public class AddressViewModel : ViewModelBase<AddressViewModel>
    {
        /// <summary>
        /// set the policy access
        /// </summary>
        protected override bool DefaultAccess { get { return true; } }
        /// <summary>
        /// ilID for probe
        /// </summary>
        public int? IlID { get; set; }
        /// <summary>
        /// ilceID for probe
        /// </summary>
        public int? IlceID { get; set; }
        /// <summary>
        /// semtID for probe
        /// </summary>
        public int? SemtID { get; set; }

        /// <summary>
        /// dataservice
        /// </summary>
        protected AddressService addressDataService = new AddressService();

        protected override void PrepareBussiness()
        {

            // IlceID only becomes accessible once a province is chosen, so its datasource below
            // never runs with IlID null.
            CreateAccessRule<Int32?>("IlceID", AllowFor.All, () => IlID.HasValue);
            // SemtID unlocks only after a district is chosen, which keeps IlceID.Value in the
            // SemtID datasource from being read while null.
            CreateAccessRule<Int32?>("SemtID", AllowFor.All, () => IlceID.HasValue);

            AddDatasource("IlID", () => addressDataService.IlData());
            // IlID.Value throws if no province is set; the access rule above is what prevents
            // that.
            AddDatasource("IlceID", () => addressDataService.IlceData(IlID.Value));
            AddDatasource("SemtID", () => addressDataService.SemtData(IlID.Value, IlceID.Value));

        }

    }
}
