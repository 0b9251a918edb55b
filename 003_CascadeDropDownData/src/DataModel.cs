/*
 * Supplies in-memory lists for three levels of nested choices, each entry having a title and a
 * nullable key. The two lower-level lists are filtered by the keys of their parents. Every list
 * keeps its null-key entry, so a result is never empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CascadeDropDown.Data
{
    /// <summary>
    /// ID is nullable so that an entry can carry no key at all.
    /// </summary>
    public class BaseModel
    {
        /// <summary>
        /// title
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// key value
        /// </summary>
        public Int32? ID { get; set; }
    }
    public class Il : BaseModel
    {
    }
    public class Ilce : BaseModel
    {
        public Int32 IlID { get; set; }
    }
    public class Semt : BaseModel
    {
        public Int32 IlID { get; set; }
        public Int32 IlceID { get; set; }
    }

    public class AddressService
    {
        public List<Il> IlData()
        {
            return new List<Il>
                    {
                        new Il(){ Title="Seçiniz", ID=null },
                        new Il(){ Title="İstanbul", ID=34 },
                        new Il(){ Title="Bursa", ID=16 },
                    };
        }
        public List<Ilce> IlceData(Int32 ilID)
        {

            var entity = new List<Ilce>();

            entity.Add(new Ilce() { Title = "Seçiniz", ID = null });
            entity.Add(new Ilce() { Title = "Gültepe", ID = 1, IlID = 34 });
            entity.Add(new Ilce() { Title = "Nilüfer", ID = 2, IlID = 16 });

            // For example, ilID 16 yields the null-key entry plus ID 2, and an unmatched ilID
            // yields only the null-key entry.
            return (from p in entity where p.IlID == ilID || !p.ID.HasValue select p).ToList();

        }
        public List<Semt> SemtData(Int32 ilID, Int32 ilceID)
        {
            var entity = new List<Semt>();

            entity.Add(new Semt() { Title = "Seçiniz", ID = null });
            entity.Add(new Semt() { Title = "Talatpaşa", ID = 1, IlID = 34, IlceID = 1 });
            entity.Add(new Semt() { Title = "Nilüfer'de Bir Semt", ID = 2, IlID = 16, IlceID = 2 });

            // Both parent keys must match: (34, 1) yields the null-key entry plus ID 1, while (34,
            // 2) yields only the null-key entry.
            return (from p in entity where (p.IlID == ilID && p.IlceID == ilceID) || !p.ID.HasValue select p).ToList();

        }
    }


}
