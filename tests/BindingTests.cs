/*
 * Builds a Panel of My* controls, each tied by BindColumnName to a Person property, with the list
 * and the hidden field in a nested panel, and checks DataBindHelper's Bind, GetModel and ClearForm
 * against it. Since xUnit makes a new instance for each test, every test starts from fresh, empty
 * controls. Further tests cover MyDropDownList's setValue and getValue, ViewModelHelper.Run over
 * three address lists driven by AddressViewModel, and the access rules of a ViewModelBase
 * subclass.
 */
using System.Linq;
using System.Web.UI.WebControls;
using CascadeDropDown.Component;
using CascadeDropDown.Data;
using CascadeDropDown.Helpers;
using CascadeDropDown.Library.Component;
using Xunit;

namespace Tests
{
    public class BindingTests
    {
        public class Person
        {
            public string Ad { get; set; }
            public int? IlID { get; set; }
            public int KisiID { get; set; }
            /// <summary>
            /// Getter-only with a fixed value, so the test at 72 expects Bind to fill its box and
            /// disable it.
            /// </summary>
            public string Kod { get { return "K-7"; } }
        }

        private readonly Panel form = new Panel();
        private readonly MyTextBox ad = new MyTextBox { ID = "txtAd", BindColumnName = "Ad" };
        private readonly MyTextBox kod = new MyTextBox { ID = "txtKod", BindColumnName = "Kod" };
        private readonly MyDropDownList il = new MyDropDownList { ID = "ddlIl", BindColumnName = "IlID" };
        private readonly MyHidden kisiID = new MyHidden { ID = "hdnKisiID", BindColumnName = "KisiID" };

        /// <summary>
        /// A form of My* controls, the list and the hidden field in a nested panel.
        /// </summary>
        public BindingTests()
        {
            form.Controls.Add(ad);
            form.Controls.Add(kod);
            var inner = new Panel();
            // The empty-valued first item is what ClearForm is expected to fall back to, giving
            // SelectedValue "".
            il.Items.Add(new ListItem("Seçiniz", ""));
            il.Items.Add(new ListItem("İstanbul", "34"));
            inner.Controls.Add(il);
            inner.Controls.Add(kisiID);
            form.Controls.Add(inner);
        }

        [Fact]
        public void BindFillsNestedControlsAndDisablesReadOnlyOnes()
        {
            DataBindHelper.Bind(form, new Person { Ad = "Ali", IlID = 34, KisiID = 3 });

            Assert.Equal("Ali", ad.Text);
            Assert.True(ad.Enabled);
            Assert.Equal("K-7", kod.Text);
            Assert.False(kod.Enabled);
            Assert.Equal("34", il.SelectedValue);
            Assert.Equal("3", kisiID.Value);
        }

        [Fact]
        public void BindLeavesTheExceptedColumnsAtEveryDepth()
        {
            ad.Text = "Veli";

            // The excepted names are column names, not control IDs. KisiID sits in the inner
            // panel, so the exception has to apply below the top level too.
            DataBindHelper.Bind(form, new Person { Ad = "Ali", IlID = 34, KisiID = 3 }, "Ad", "KisiID");

            Assert.Equal("Veli", ad.Text);
            Assert.Equal("34", il.SelectedValue);
            // The hidden field starts empty and is skipped, so it keeps "".
            Assert.Equal("", kisiID.Value);
        }

        [Fact]
        public void GetModelConvertsTextAndLeavesEmptyValuesOut()
        {
            // Only the list holds a value. The empty text box leaves Ad null, the empty hidden
            // field leaves KisiID at 0, and "34" becomes the int? 34.
            il.SelectedValue = "34";

            var person = DataBindHelper.GetModel<Person>(form);

            Assert.Equal(34, person.IlID);
            Assert.Null(person.Ad);
            Assert.Equal(0, person.KisiID);
        }

        [Fact]
        public void ClearFormKeepsTheGivenControlsAtEveryDepth()
        {
            DataBindHelper.Bind(form, new Person { Ad = "Ali", IlID = 34, KisiID = 3 });

            // Unlike Bind, ClearForm takes control IDs ("hdnKisiID"), not column names.
            DataBindHelper.ClearForm(form, "hdnKisiID");

            Assert.Equal("", ad.Text);
            Assert.Equal("", il.SelectedValue);
            Assert.Equal("3", kisiID.Value);
        }

        [Fact]
        public void SetValueLeavesTheSelectionForAValueNotAmongTheItems()
        {
            // 16 is not among the items ("" and "34"), so the second call is expected to leave
            // "34" selected.
            il.setValue(34);

            il.setValue(16);

            Assert.Equal("34", il.getValue());
        }

        [Fact]
        public void RunShowsTheAddressListsAsTheirRulesAllow()
        {
            // Drops the constructor's controls for three lists whose IDs match AddressViewModel's
            // columns.
            form.Controls.Clear();
            foreach (var name in new[] { "IlID", "IlceID", "SemtID" })
                form.Controls.Add(new MyDropDownList { ID = name, BindColumnName = name, DataTextField = "Title", DataValueField = "ID" });
            var province = (MyDropDownList)form.Controls[0];
            var district = (MyDropDownList)form.Controls[1];

            // With nothing chosen, the province list gets "" then 34 and 16 and posts back on
            // change, while the district list stays hidden and disabled.
            ViewModelHelper.Run<AddressViewModel>(form);
            Assert.Equal(new[] { "", "34", "16" }, province.Items.Cast<ListItem>().Select(i => i.Value));
            Assert.True(province.AutoPostBack);
            Assert.False(district.Visible || district.Enabled);

            province.SelectedValue = "34";
            // The second Run must keep the chosen 34, show the district list with its Gültepe
            // item, and keep the third list hidden because no district is chosen.
            ViewModelHelper.Run<AddressViewModel>(form);
            Assert.Equal("34", province.SelectedValue);
            Assert.True(district.Visible && district.Enabled);
            Assert.Equal(new[] { "Seçiniz", "Gültepe" }, district.Items.Cast<ListItem>().Select(i => i.Text));
            Assert.False(form.Controls[2].Visible);
        }

        [Fact]
        public void RunBussinessNullsWhatItsRulesForbid()
        {
            var address = new AddressViewModel { IlceID = 1, SemtID = 1 };

            // No province is set, so the rules are expected to null both lower levels.
            address.RunBussiness();

            Assert.Null(address.IlceID);
            Assert.Null(address.SemtID);
        }

        /// <summary>
        /// Two rules on Ad; the later one covers All and depends on Open. Open has no rule of its
        /// own, so it falls back to DefaultAccess, which is false.
        /// </summary>
        public class Locked : ViewModelBase<Locked>
        {
            public bool Open { get; set; }
            public string Ad { get; set; }
            protected override bool DefaultAccess { get { return false; } }

            protected override void PrepareBussiness()
            {
                CreateAccessRule<string>("Ad", AllowFor.Get, () => false);
                CreateAccessRule<string>("Ad", AllowFor.All, () => Open);
            }
        }

        [Fact]
        public void AccessRulesReplaceEarlierOnesAndFallBackToDefaultAccess()
        {
            var model = new Locked { Open = true, Ad = "Ali" };

            model.RunBussiness();

            // With Open true, the later rule replaces the earlier Get-only false rule, so both
            // getting and setting Ad are allowed.
            Assert.True(model.CanGet("Ad") && model.CanSet("Ad"));
            Assert.False(model.CanGet("Open") || model.CanSet("Open"));
            Assert.Equal("Ali", model.Ad);
        }
    }
}
