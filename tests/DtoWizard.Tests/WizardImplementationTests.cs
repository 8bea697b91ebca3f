using Microsoft.VisualStudio.TemplateWizard;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DtoWizard.Tests
{
    [Collection("StandIn")]
    public class WizardImplementationTests
    {
        private static readonly string[] Files = { "class.cs", "classlist.cs", "classbase.cs" };
        private readonly StandIn standIn;

        public WizardImplementationTests(StandIn standIn)
        {
            this.standIn = standIn;
        }

        /// <summary>Runs the wizard as Visual Studio does; the open dialog is answered from a timer.</summary>
        private WizardImplementation Run(Dictionary<string, string> replacements, Action<UserInputForm> answer)
        {
            // This Windows Forms timer ticks on this thread's message loop, so it fires only while
            // RunStarted holds the dialog open. Polling every 100 ms covers the time before the
            // form becomes visible.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                UserInputForm form = Application.OpenForms.OfType<UserInputForm>().FirstOrDefault();
                if (form != null && form.Visible)
                {
                    // The timer is stopped before answering, so a later tick cannot act on the
                    // closing form again.
                    timer.Stop();
                    answer(form);
                }
            };
            timer.Start();
            WizardImplementation wizard = new WizardImplementation();
            wizard.RunStarted(null, replacements, WizardRunKind.AsNewItem, new object[0]);
            timer.Dispose();
            return wizard;
        }

        private WizardImplementation Run(params string[] uncheck)
        {
            return Run(Replacements(), form =>
            {
                foreach (string box in uncheck)
                    UserInputFormTests.Find<CheckBox>(form, box).Checked = false;
                UserInputFormTests.Find<Button>(form, "button1").PerformClick();
            });
        }

        private Dictionary<string, string> Replacements()
        {
            // These are the same keys the example Program passes, and $solutiondirectory$ keeps
            // its trailing separator.
            return new Dictionary<string, string>
            {
                { "$rootnamespace$", "Demo.Api.Dto" },
                { "$solutiondirectory$", standIn.SolutionDirectory },
                { "$rootname$", "Dto.cs" },
            };
        }

        [Fact]
        public void RunStarted_Add_FillsReplacements()
        {
            Dictionary<string, string> replacements = Replacements();
            Run(replacements, form => UserInputFormTests.Find<Button>(form, "button1").PerformClick());

            // Table Clients yields Client and the Dto, ListDto and BaseDto file names, all written
            // into the caller's dictionary.
            Assert.Equal("ClientDto", replacements["$FileName$"]);
            Assert.Equal("ClientListDto", replacements["$FileNameList$"]);
            Assert.Equal("ClientBaseDto", replacements["$FileNameBase$"]);
            Assert.Equal("Client", replacements["$ClassName$"]);
            Assert.Equal("Clients", replacements["$Table$"]);
            Assert.Contains("public string Nom{ get; set; }", replacements["$GetSet$"]);
            Assert.DoesNotContain("Email", replacements["$GetSetList$"]);
            Assert.Contains("public Guid Code{ get; set; }", replacements["$GetSetSelectList$"]);
            // From root namespace Demo.Api.Dto the wizard gives Demo.Api.Dal.Models, and the
            // parent namespace stays Demo.Api.Dto.
            Assert.Equal("Demo.Api.Dal.Models", replacements["$DalNameSpace$"]);
            Assert.Equal("Demo.Api.Dto", replacements["$parentnamespace$"]);

            // A two-part root namespace must still run and give the same file names.
            Dictionary<string, string> shortNamespace = Replacements();
            shortNamespace["$rootnamespace$"] = "Demo.Dto";
            Run(shortNamespace, form => UserInputFormTests.Find<Button>(form, "button1").PerformClick());
            Assert.Equal("ClientDto", shortNamespace["$FileName$"]);
            Assert.Equal("Demo.Dto", shortNamespace["$parentnamespace$"]);
        }

        [Fact]
        public void ShouldAddProjectItem_FollowsTheDialog()
        {
            WizardImplementation cancelled = Run(Replacements(), form => UserInputFormTests.Find<Button>(form, "button2").PerformClick());
            // Files are ordered class, classlist, classbase, and Cancel (button2) keeps none of
            // them.
            Assert.Equal(new[] { false, false, false }, Files.Select(cancelled.ShouldAddProjectItem));

            Assert.Equal(new[] { true, true, true }, Files.Select(Run().ShouldAddProjectItem));
            // Unchecking checkBox3 drops only classbase.cs, while unchecking checkBox1 drops
            // class.cs and classlist.cs together.
            Assert.Equal(new[] { true, true, false }, Files.Select(Run("checkBox3").ShouldAddProjectItem));
            Assert.Equal(new[] { false, false, true }, Files.Select(Run("checkBox1").ShouldAddProjectItem));
        }
    }
}
