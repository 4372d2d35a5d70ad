/*
 * Runs SQLiteData against a fresh database file for each test. It covers bulk insert, select and
 * delete of alerts in two separate tables chosen by a bool, and version rows kept per serial
 * number. It also covers protecting the file into an encrypted copy and restoring it. Readers
 * returned by SQLiteData are drained into string lists by Rows, which disposes each reader.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using LorroNix.SQLite;
using Xunit;

namespace Tests
{
    public class SQLiteDataTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own file and starts
        /// empty.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetTempPath(), "alerts-" + Guid.NewGuid().ToString("N") + ".db");
        private readonly SQLiteData db;

        public SQLiteDataTests()
        {
            db = new SQLiteData(path);
        }

        /// <summary>
        /// xUnit calls Dispose after each test, which closes the database that test opened.
        /// </summary>
        public void Dispose()
        {
            db.Close();
        }

        /// <summary>
        /// Builds a 13-field alert line with the key first, the type fourth, the street seventh and
        /// 30 + key as the speed. Record(1, 2) gives "1,51.5,-0.12,2,0,1,Main
        /// Street,31,mph,90,45,300,0".
        /// </summary>
        private static string Record(int key, int type)
        {
            return key + ",51.5,-0.12," + type + ",0,1,Main Street," + (30 + key) + ",mph,90,45,300,0";
        }

        /// <summary>
        /// Reads one column of every row as a string and disposes the reader afterwards, so no
        /// reader is left open on the connection.
        /// </summary>
        private static List<string> Rows(SQLiteDataReader reader, int column)
        {
            List<string> rows = new List<string>();
            using (reader)
                while (reader.Read())
                    rows.Add(reader[column].ToString());
            return rows;
        }

        [Fact]
        public void AlertsAreInsertedSelectedAndDeletedByTypeThenAll()
        {
            // The bool picks one of two alert tables, and each insert returns the number of rows
            // it wrote.
            Assert.Equal(3, db.BulkInsertAlerts(new[] { Record(1, 2), Record(2, 3), Record(3, 2) }, false));
            Assert.Equal(2, db.BulkInsertAlerts(new[] { Record(7, 2), Record(8, 5) }, true));

            Assert.Equal(new[] { "1", "2", "3" }, Rows(db.SelectAllAlerts(false), 0));
            Assert.Equal(new[] { "7", "8" }, Rows(db.SelectAllAlerts(true), 0));
            Assert.Equal(new[] { "Main Street", "Main Street" }, Rows(db.SelectAllAlerts(true), 6));

            // Keys 1 and 3 are type 2 in the false table, so 2 rows go and only key 2 is left. Key
            // 7 in the true table is also type 2 but stays.
            Assert.Equal(2, db.DeleteAlertsByType(2, false));
            Assert.Equal(new[] { "2" }, Rows(db.SelectAllAlerts(false), 0));
            Assert.Equal(2, Rows(db.SelectAllAlerts(true), 0).Count);

            Assert.Equal(1, db.DeleteAllAlerts(false));
            Assert.Equal(2, db.DeleteAllAlerts(true));
            Assert.Empty(Rows(db.SelectAllAlerts(true), 0));
        }

        [Fact]
        public void AMalformedRecordInsertsNothing()
        {
            // The second line has only four fields, so the whole batch fails and returns 0. The
            // valid first record must not be left behind either.
            Assert.Equal(0, db.BulkInsertAlerts(new[] { Record(1, 2), "4,51.5,-0.12,2" }, false));
            Assert.Empty(Rows(db.SelectAllAlerts(false), 0));
        }

        [Fact]
        public void VersionsAreSetUpdatedAndReadForEachSerialNumber()
        {
            Assert.Equal(1, db.SetDBVersionTable("GV000001", "1.0", 2));
            Assert.Equal(1, db.SetDBVersionTable("GV000002", "3.4", 5));
            // A serial that already has a row gives 0.
            Assert.Equal(0, db.SetDBVersionTable("GV000001", "1.1", 2));

            Assert.Equal(1, db.UpdateDBVersion("GV000001", "1.2", 2));
            // The update matches on both serial and type, so type 4 finds no row for GV000001 and
            // its version stays 1.2.
            Assert.Equal(0, db.UpdateDBVersion("GV000001", "1.3", 4));

            Assert.Equal(new[] { "1.2" }, Rows(db.GetDBVersion("GV000001"), 0));
            Assert.Equal(new[] { "2" }, Rows(db.GetDBType("GV000001"), 0));
            Assert.Equal(new[] { "3.4" }, Rows(db.GetDBVersion("GV000002"), 0));
            Assert.Equal(new[] { "5" }, Rows(db.GetDBType("GV000002"), 0));
        }

        [Fact]
        public void TheFileIsProtectedThenRestoredWithItsRows()
        {
            db.BulkInsertAlerts(new[] { Record(1, 2), Record(2, 3) }, false);
            db.SetDBVersionTable("GV000001", "1.0", 2);
            // With false, an encrypted copy of the file is written beside it with ".enc" added,
            // and its bytes must differ from the plain file.
            db.ProtectSQLiteFile(false);
            Assert.NotEqual(File.ReadAllBytes(path), File.ReadAllBytes(path + ".enc"));

            db.DeleteAllAlerts(false);
            // With true, the file comes back from the copy, so the rows deleted just before
            // reappear.
            db.ProtectSQLiteFile(true);
            Assert.Equal(new[] { "1", "2" }, Rows(db.SelectAllAlerts(false), 0));

            db.Close();
            // Reopening from disk shows that the restored alerts and version rows were written to
            // the file itself.
            SQLiteData reopened = new SQLiteData(path);
            Assert.Equal(new[] { "1", "2" }, Rows(reopened.SelectAllAlerts(false), 0));
            Assert.Equal(new[] { "1.0" }, Rows(reopened.GetDBVersion("GV000001"), 0));
            reopened.Close();
        }
    }
}
