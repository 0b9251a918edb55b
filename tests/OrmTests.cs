/*
 * Runs against the shared "Database" fixture on PostgreSQL through Npgsql. The tests assume an
 * existing Kisi row 3 for Ali Çelik with phone 5550003. ConsoleClientTests parses the output that
 * the console client's run wrote. OrmTests goes through KisiService and DataContext<T>, and uses
 * the Saving and Flagged entity variants at the end to check which properties reach SQL.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using Melsatec.ConsoleClient.Model;
using Melsatec.ConsoleClient.Service;
using Melsatec.ORM;
using Melsatec.Orm;
using Npgsql;
using WebUI.DataLayer.Library;
using Xunit;

namespace Tests
{
    [Collection("Database")]
    public class ConsoleClientTests
    {
        private readonly ConsoleClientRun run;

        public ConsoleClientTests(ConsoleClientRun run)
        {
            this.run = run;
        }

        [Fact]
        public void MainInsertsPrintsPersonThreeAndListsEveryoneByName()
        {
            var lines = run.Output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            // The first line carries the new row's ID, which has to be above the existing IDs 1 to
            // 3.
            var id = Regex.Match(lines[0], "^Eklenen Kisi'nin ID'si: (\\d+)$").Groups[1].Value;
            Assert.True(int.Parse(id) > 3, lines[0]);
            Assert.Equal("ID'si 3 olan kişi 3 Ali Çelik 5550003 ", lines[1]);
            var listed = lines.Skip(2).Select(l => l.Split(' ')).ToList();
            // Lines split on spaces into ID, Ad, Soyad and TelNo. A null phone prints as nothing,
            // which leaves an empty fourth field.
            Assert.Contains(listed, p => p[0] == id && p[1] == "Deniz" && p[2] == "Yıldırım" && p[3] == "");
            var names = listed.Select(p => p[1]).ToList();
            // Names must already be in ordinal order.
            Assert.Equal(names.OrderBy(n => n, StringComparer.Ordinal), names);
        }
    }

    [Collection("Database")]
    public class OrmTests
    {
        private readonly KisiService service = new KisiService();

        private Kisi InsertPerson(string ad, string soyad, string telNo = null)
        {
            var kisi = new Kisi { Ad = ad, Soyad = soyad, TelNo = telNo };
            Assert.True(service.Insert(kisi));
            return kisi;
        }

        [Fact]
        public void InsertLeavesTheIdentityOutAndReadsTheNewKeyBack()
        {
            var kisi = InsertPerson("Zeynep", "Aydın");

            // Only KisiID is set, so only the key filters; null strings are left out of the match.
            var stored = service.SelectByExample(new Kisi { KisiID = kisi.KisiID }).Single();
            Assert.True(kisi.KisiID > 3);
            // TelNo was never given, so it reads back null and the joined text ends in a space.
            Assert.Equal("Zeynep Aydın ", stored.Ad + " " + stored.Soyad + " " + stored.TelNo);
        }

        [Fact]
        public void SelectByExampleMatchesEveryValueThatIsNotNullOrZero()
        {
            // Another Ali, so Ad alone would match it too; Soyad must also filter it out.
            InsertPerson("Ali", "Vural");

            var found = service.SelectByExample(new Kisi { Ad = "Ali", Soyad = "Çelik" });

            Assert.Contains(found, k => k.KisiID == 3);
            Assert.All(found, k => Assert.Equal("Ali Çelik", k.Ad + " " + k.Soyad));
        }

        [Fact]
        public void SelectByExampleLeavesAFalseFlagOut()
        {
            // Engelli is false and has no column, so the query only works if a false flag is left
            // out of the filter.
            var found = new DataContext<Flagged.Kisi>().GetByExample(new Flagged.Kisi { KisiID = 3 });

            Assert.Equal("Ali", found.Single().Ad);
        }

        [Fact]
        public void SelectAllOrdersByTheCheckedColumns()
        {
            var all = service.SelectAll();
            // Lower-case and bracketed names are accepted. The expected order is Ad descending by
            // ordinal comparison, then KisiID ascending.
            var sorted = service.SelectAll("ad DESC, [KisiID]");

            Assert.Equal(all.Count, sorted.Count);
            Assert.Equal(all.OrderByDescending(k => k.Ad, StringComparer.Ordinal).ThenBy(k => k.KisiID).Select(k => k.KisiID),
                sorted.Select(k => k.KisiID));
        }

        [Theory]
        [InlineData("Maas")]
        [InlineData("Ad sideways")]
        [InlineData("Ad ASC NULLS")]
        public void SelectAllRefusesABadOrder(string order)
        {
            // An unknown column, an unknown direction and an extra token each give an
            // ArgumentException, wrapped in a plain Exception.
            var ex = Assert.Throws<Exception>(() => service.SelectAll(order));

            Assert.IsType<ArgumentException>(ex.InnerException);
        }

        [Fact]
        public void UpdateSetsOnlyTheGivenColumnsOfTheKeyedRow()
        {
            var kisi = InsertPerson("Emre", "Koç", "5550101");

            // Ad and Soyad are null here and must not overwrite the stored values; only TelNo
            // changes.
            Assert.True(service.Update(new Kisi { KisiID = kisi.KisiID, TelNo = "5550102" }));

            var stored = service.SelectByExample(new Kisi { KisiID = kisi.KisiID }).Single();
            Assert.Equal("Emre Koç 5550102", stored.Ad + " " + stored.Soyad + " " + stored.TelNo);
        }

        [Fact]
        public void NonDbColumnNeverReachesTheSql()
        {
            var context = new DataContext<Saving.Kisi>();
            var kisi = new Saving.Kisi { Ad = "Selin", Soyad = "Er" };

            Assert.True(context.InsertEntity(kisi));
            // InsertEntity is expected to set IsSaving, yet it is no column, so neither INSERT nor
            // UPDATE may name it.
            Assert.True(kisi.IsSaving);
            kisi.TelNo = "5550103";
            Assert.True(context.UpdateEntity(kisi));

            Assert.Equal("5550103", context.GetByExample(kisi).Single().TelNo);
        }

        [Fact]
        public void MapEntityMatchesColumnsWithoutRegardToCase()
        {
            var context = new DataContext<Kisi>();

            var kisi = context.RunCommand(cmd =>
            {
                // Column aliases differ only in case from KisiID and Ad.
                cmd.CommandText = "SELECT 7 AS \"KISIID\", 'Can' AS \"ad\"";
                return context.MapEntity(cmd.ExecuteReader()).Single();
            });

            Assert.Equal("7 Can", kisi.KisiID + " " + kisi.Ad);
        }

        [Fact]
        public void MapToDataTableRoundsToTwoPlacesAndKeepsDbNull()
        {
            var context = new DataContext<Kisi>();

            var table = context.RunCommand(cmd =>
            {
                // Expected: 3.14159 rounds to 3.14 and 2.71828 to 2.72m, while "ham" is named as
                // excepted and stays 1.23456. The NULL stays DBNull.
                cmd.CommandText = "SELECT 3.14159::float8 AS oran, 2.71828::numeric AS tutar, 1.23456::float8 AS ham, NULL::text AS ad";
                return context.MapToDataTable(cmd.ExecuteReader(), "ham");
            });

            Assert.Equal(new object[] { 3.14, 2.72m, 1.23456, DBNull.Value }, table.Rows[0].ItemArray);
        }

        [Fact]
        public void AssignValueConvertsRoundedValuesToTheGivenType()
        {
            // 2.499 rounds to 2.50 and is converted to decimal 2.5m. DBNull gives null even for
            // int, and with convert false the value stays unrounded.
            Assert.Equal(2.5m, 2.499f.AssignValue(typeof(decimal)));
            Assert.Equal(3.14, 3.14159.AssignValue(typeof(double?)));
            Assert.Null(DBNull.Value.AssignValue(typeof(int)));
            Assert.Equal(1.23456, 1.23456.AssignValue(typeof(double), convert: false));
        }

        [Fact]
        public void QueryTextNamesTheEntityTable()
        {
            var context = new DataContext<Kisi>();

            Assert.Equal("Select KisiID,Ad From Kisi", context.GetSelectQry("KisiID", "Ad"));
            // The expected strings include the double spaces that the query builder emits.
            Assert.Equal("Select  *  From Kisi", context.GetSelectQry());
            Assert.Equal("Select distinct  top 5 Ad From Kisi", context.GetDistinctSelectQry(5, "Ad"));
            Assert.Equal("Select distinct  *  From Kisi", context.GetDistinctSelectQry(0));
        }

        [Fact]
        public void RunCommandOpensAndClosesAConnectionOnTheGivenString()
        {
            DbConnection used = null;

            // Application Name is added to the connection string and read back through
            // current_setting. The connection is expected to be closed once the call returns.
            var name = service.RunCommand(cmd =>
            {
                used = cmd.Connection;
                cmd.CommandText = "SELECT current_setting('application_name')";
                return cmd.ExecuteScalar();
            }, service.ConnectionString + ";Application Name=O7");

            Assert.Equal("O7", name);
            Assert.Equal(ConnectionState.Closed, used.State);
        }

        [Fact]
        public void RunCommandWrapsAFailure()
        {
            // The missing table Yok raises a PostgresException, which arrives wrapped in an
            // Exception with the message "DB Hatası".
            var ex = Assert.Throws<Exception>(() => service.RunCommand(cmd =>
            {
                cmd.CommandText = "SELECT * FROM Yok";
                return cmd.ExecuteScalar();
            }, service.ConnectionString));

            Assert.Equal("DB Hatası", ex.Message);
            Assert.IsType<PostgresException>(ex.InnerException);
        }
    }
}

namespace Tests.Saving
{
    /// <summary>
    /// The Kisi table seen through a BaseEntity, whose IsSaving is no column.
    /// </summary>
    public class Kisi : BaseEntity
    {
        /// <summary>
        /// The identity key is left out of the INSERT and read back after it.
        /// </summary>
        [PrimaryKey(IsIdentity = true)]
        public int KisiID { get; set; }
        public string Ad { get; set; }
        public string Soyad { get; set; }
        public string TelNo { get; set; }
    }
}

namespace Tests.Flagged
{
    /// <summary>
    /// The Kisi table with a flag it has no column for, so a filter on the flag fails.
    /// </summary>
    public class Kisi
    {
        public int KisiID { get; set; }
        public string Ad { get; set; }
        /// <summary>
        /// The table has no column for this flag.
        /// </summary>
        public bool Engelli { get; set; }
    }
}
