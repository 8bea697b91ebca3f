using SqlServerStub;
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DtoWizard.Tests
{
    /// <summary>
    /// The SQL Server stand-in on a free loopback port, with the demo schema, and a solution folder whose
    /// api settings hold its connection string in plain text.
    /// </summary>
    public sealed class StandIn
    {
        public static readonly string Demo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "demo");

        public readonly string ConnectionString;
        public readonly string SolutionDirectory;

        public StandIn()
        {
            TdsServer server = new TdsServer(0, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "demo.sql"));
            ConnectionString = "Data Source=127.0.0.1," + server.Port + ";Initial Catalog=Demo;User ID=sa;Password=demo;";
            SolutionDirectory = WriteSolution(File.ReadAllText(Path.Combine(Demo, "solution", "Demo.sln")),
                "{ \"ConnectionStrings\": { \"DefaultConnectionString\": \"" + ConnectionString + "\" } }");
        }

        /// <summary>Writes solution/Demo.sln and api/appsettings.Development.local.json; returns "…/solution/".</summary>
        public static string WriteSolution(string sln, string json)
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(root, "solution"));
            Directory.CreateDirectory(Path.Combine(root, "api"));
            File.WriteAllText(Path.Combine(root, "solution", "Demo.sln"), sln);
            File.WriteAllText(Path.Combine(root, "api", "appsettings.Development.local.json"), json);
            return Path.Combine(root, "solution") + Path.DirectorySeparatorChar;
        }
    }

    [CollectionDefinition("StandIn")]
    public class StandInCollection : ICollectionFixture<StandIn>
    {
    }
}
