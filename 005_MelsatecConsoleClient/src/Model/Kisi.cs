/*
 * Holds one person record: a numeric ID marked as an identity primary key, plus first name,
 * surname and phone number.
 */
using WebUI.DataLayer.Library;

namespace Melsatec.ConsoleClient.Model
{
    public class Kisi
    {
        [PrimaryKey(IsIdentity = true)]
        public int KisiID { get; set; }
        public string Ad { get; set; }
        public string Soyad { get; set; }
        public string TelNo { get; set; }

        public override string ToString()
        {
            // Joins the fields with spaces and leaves a trailing space.
            return KisiID.ToString() + " " + Ad + " " + Soyad + " " + TelNo + " ";
        }
    }
}
