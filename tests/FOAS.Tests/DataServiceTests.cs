/*
 * Checks the data layer against a database of its own. It covers positional parameter binding and
 * the empty answer for a missing scalar. It covers batches joined by "!|~|", which hand back the
 * last new ID and keep nothing when one statement fails. It also covers the refusal of a select or
 * of ";"-joined statements, and how yes/no and date values are written and read back. The class
 * fixture rebuilds the database once before these tests run, so each run starts from the same
 * seeded rows.
 */
extern alias FOASAssembly;
using System;
using System.Data;
using System.IO;
using FOAS.CodeLibrary;
using Xunit;
using OleDbParameter = FOASAssembly::System.Data.OleDb.OleDbParameter;

namespace FOAS.Tests
{
    /// <summary>A database of its own, made by start.sh from App_Data's SQL, named by App.config.</summary>
    public sealed class DataServiceDatabase
    {
        public DataServiceDatabase()
        {
            // The database file sits beside the test assembly: CodeBase is a file URI and
            // LocalPath turns it into a plain path. File.Delete does nothing when the file is
            // absent, so a first run and a later run both rebuild from scratch.
            string db = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Site).Assembly.CodeBase).LocalPath), "foas-dataservice.db");
            File.Delete(db);
            // Each path is quoted so that a folder name with spaces reaches the script as one
            // argument.
            Site.Run("bash", "\"" + Path.Combine(Site.Root, "start.sh") + "\" makedb \"" + db + "\"");
        }
    }

    public class DataServiceTests : IClassFixture<DataServiceDatabase>
    {
        /// <summary>
        /// The unused parameter is what makes xUnit build the fixture, and so the database, before
        /// any test here runs.
        /// </summary>
        public DataServiceTests(DataServiceDatabase db) { }

        [Fact]
        public void GetDataTableBindsQuestionMarkParametersInOrder()
        {
            // OleDb fills each "?" in order and ignores the parameter names, so the first
            // parameter goes to Code and the second to the Like pattern; swapped, Code would be
            // compared with 'MM/%'.
            DataTable dt = dataService.GetDataTable("Select Name From SubTypes Where Code = ? And Name Like ?",
                new OleDbParameter("@Code", "DTFormat"), new OleDbParameter("@Name", "MM/%"));
            Assert.NotEmpty(dt.Rows);
            foreach (DataRow row in dt.Rows) Assert.StartsWith("MM/", row["Name"].ToString());
        }

        [Fact]
        public void GetScalarGivesEmptyTextForNoRow()
        {
            Assert.Equal("", dataService.GetScalar("Select Name From SubTypes Where Code = 'no such code'"));
        }

        [Fact]
        public void ExecCommandRunsABatchAndHandsBackTheNewRowID()
        {
            string id = "";
            // The ID of the second insert comes back through id, so the name read back for it is
            // "two", not "one".
            string error = dataService.ExecCommand("Insert into SubTypes(Code, Name, SortNo, IsActive) values('TBATCH', 'one', 1, True) !|~| "
                + "Insert into SubTypes(Code, Name, SortNo, IsActive) values('TBATCH', 'two', 2, True)", ref id);
            Assert.Equal("", error);
            Assert.Equal("two", dataService.GetScalar("Select Name From SubTypes Where ID = " + id));
            Assert.Equal("2", dataService.GetScalar("Select Count(*) From SubTypes Where Code = 'TBATCH'"));
        }

        [Fact]
        public void ExecCommandWritesNothingWhenOneStatementFails()
        {
            // The first insert is valid and the second names a table that does not exist.
            string error = dataService.ExecCommand("Insert into SubTypes(Code, Name, SortNo) values('TFAIL', 'one', 1) !|~| "
                + "Insert into NoSuchTable(Code) values('TFAIL')");
            Assert.NotEqual("", error);
            // A count of 0 shows the valid first insert was not kept once the second one failed.
            Assert.Equal("0", dataService.GetScalar("Select Count(*) From SubTypes Where Code = 'TFAIL'"));
        }

        [Fact]
        public void ExecCommandRefusesASelectAndSeveralStatementsInOne()
        {
            Assert.Equal("Invalid Command!", dataService.ExecCommand("Select * From SubTypes"));
            // Two statements joined by ";" instead of the batch separator are refused with an
            // error text.
            Assert.NotEqual("", dataService.ExecCommand("Update SubTypes Set SortNo = 1 Where ID = 0; Update SubTypes Set SortNo = 2 Where ID = 0"));
        }

        [Fact]
        public void YesNoSetWithTrueReadsBackAsBoolean()
        {
            // A yes/no column written with 1 is matched by "= True" and comes back as a boolean
            // true.
            Assert.Equal("", dataService.ExecCommand("Insert into SubTypes(Code, Name, SortNo, IsActive) values('TBOOL', 'yes', 1, 1)"));
            DataTable dt = dataService.GetDataTable("Select IsActive From SubTypes Where Code = 'TBOOL' And IsActive = True");
            Assert.Equal(true, dt.Rows[0]["IsActive"]);
        }

        [Fact]
        public void DatesWrittenAsConvertDtFormatGivesThemReadBackAndSortByDate()
        {
            // Both dates are written in the form "Mar 05, 2024 02:30 PM".
            string late = DateTime.Parse("Mar 05, 2024 02:30 PM").ToString("MMM dd, yyyy hh:mm tt");
            string early = DateTime.Parse("Dec 31, 2023 11:00 AM").ToString("MMM dd, yyyy hh:mm tt");
            Assert.Equal("", dataService.ExecCommand("Insert into Config(Category, Name, [Value], LastModifiedOn) values('TDATE', 'late', '', '" + late + "') !|~| "
                + "Insert into Config(Category, Name, [Value], LastModifiedOn) values('TDATE', 'early', '', '" + early + "')"));
            // The #12/01/2023# literal and the ordering treat LastModifiedOn as a date, so the
            // December entry comes first.
            DataTable dt = dataService.GetDataTable("Select Name, LastModifiedOn From Config Where Category = 'TDATE' And LastModifiedOn >= #12/01/2023# Order By LastModifiedOn");
            Assert.Equal("early", dt.Rows[0]["Name"]);
            Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 0), dt.Rows[1]["LastModifiedOn"]);
            // A failure comes back as the database's message text rather than as an exception.
            Assert.Equal("Data type mismatch in criteria expression.", dataService.ExecCommand("Insert into Config(Category, Name, [Value], LastModifiedOn) values('TDATE', 'bad', '', '" + FOASCommon.ERROR_STRING + "')"));
        }
    }
}
