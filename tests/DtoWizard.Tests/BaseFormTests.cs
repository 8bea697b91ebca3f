using DtoWizard.App_Code;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Xunit;

namespace DtoWizard.Tests
{
    [Collection("StandIn")]
    public class BaseFormTests
    {
        private readonly StandIn standIn;
        private readonly BaseForm form;

        public BaseFormTests(StandIn standIn)
        {
            this.standIn = standIn;
            form = new BaseForm { ConnexionString = standIn.ConnectionString };
        }

        [Fact]
        public void GetTables_GivesUserTablesSortedByName()
        {
            // Only user tables come back, with Clients ahead of Commandes.
            Assert.Equal(new[] { "Clients", "Commandes" }, form.GetTables().Rows.Cast<DataRow>().Select(r => (string)r["name"]));
        }

        [Fact]
        public void GetChamps_GivesColumnsAsSqlServerReportsThem()
        {
            DataRow[] rows = form.GetChamps("Clients").Rows.Cast<DataRow>().ToArray();
            DataRow nom = rows.Single(r => (string)r["COLUMN_NAME"] == "Nom");
            DataRow naissance = rows.Single(r => (string)r["COLUMN_NAME"] == "DateNaissance");

            Assert.Equal(7, rows.Length);
            // For nvarchar(50) the stub casts the text after the bracket to an integer, which
            // gives 50. Datetime has no bracket, so its length is DBNull. A NOT NULL column reads
            // NO.
            Assert.Equal(new object[] { "Nom", "nvarchar", 50, "NO" }, nom.ItemArray);
            Assert.Equal(new object[] { "DateNaissance", "datetime", DBNull.Value, "YES" }, naissance.ItemArray);
        }

        [Fact]
        public void GetForeignKey_GivesReferencedTableAndColumn()
        {
            DataRow key = form.GetForeignKey("Commandes").Rows.Cast<DataRow>().Single();
            // Commandes has exactly one foreign key, and it points to Clients.Id.
            Assert.Equal(new object[] { "Clients", "Id" }, key.ItemArray);
        }

        [Fact]
        public void GetBases_WithoutTheModelDll_GivesDatabasesSortedByName()
        {
            // The stub names its database after demo.sql, so demo sorts before master.
            Assert.Equal(new[] { "demo", "master" }, form.GetBases().Rows.Cast<DataRow>().Select(r => (string)r["name"]));
        }

        [Fact]
        public void GetDataSet_RejectedSql_ThrowsTheServerError()
        {
            // SQLite's error for the unknown table comes back as a server error, which SqlClient
            // raises as a SqlException carrying the table name.
            Assert.Contains("TableInconnue", Assert.Throws<SqlException>(() => new Connexion(standIn.ConnectionString).getDataSet("select name from TableInconnue")).Message);
        }
    }
}
