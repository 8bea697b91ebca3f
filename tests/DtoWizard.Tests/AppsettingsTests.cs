/*
 * Checks that Appsettings.GetConnextionString finds a solution folder's connection string, and
 * gives an empty string when it cannot. The demo solution is read as shipped, both with and
 * without a trailing separator. The failing cases are temporary solutions from
 * StandIn.WriteSolution: one lists no project but web, and one has settings without the expected
 * entry.
 */
using System.IO;
using Xunit;

namespace DtoWizard.Tests
{
    public class AppsettingsTests
    {
        [Fact]
        public void GetConnextionString_DemoSolution_GivesDecryptedString()
        {
            string solution = Path.Combine(StandIn.Demo, "solution");
            Assert.Equal("Data Source=127.0.0.1,14330;Initial Catalog=Demo;User ID=sa;Password=demo;", Appsettings.GetConnextionString(solution + Path.DirectorySeparatorChar));
            Assert.Equal("Data Source=127.0.0.1,14330;Initial Catalog=Demo;User ID=sa;Password=demo;", Appsettings.GetConnextionString(solution));
        }

        [Fact]
        public void GetConnextionString_Failures_GiveEmptyString()
        {
            // The .sln lists only a web project, and the settings JSON is empty.
            string withoutApi = StandIn.WriteSolution("Project(\"{FAE04EC0}\") = \"web\", \"../web/web.csproj\", \"{1}\"", "{}");
            // This is the demo .sln, but ConnectionStrings holds only Autre, not the
            // DefaultConnectionString that StandIn writes.
            string withoutKey = StandIn.WriteSolution(File.ReadAllText(Path.Combine(StandIn.Demo, "solution", "Demo.sln")),
                "{ \"ConnectionStrings\": { \"Autre\": \"x\" } }");

            Assert.Equal("", Appsettings.GetConnextionString(withoutApi));
            Assert.Equal("", Appsettings.GetConnextionString(withoutKey));
        }
    }
}
