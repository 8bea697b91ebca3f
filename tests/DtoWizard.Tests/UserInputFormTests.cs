using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DtoWizard.Tests
{
    [Collection("StandIn")]
    public class UserInputFormTests : IDisposable
    {
        private static readonly string NL = Environment.NewLine;
        private readonly UserInputForm form;

        public UserInputFormTests(StandIn standIn)
        {
            form = new UserInputForm(standIn.SolutionDirectory, "Dto.cs");
            // The form is shown modeless, so the test can set its controls and click its buttons
            // on this same thread.
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        /// <summary>A control of the form by its designer name.</summary>
        public static T Find<T>(Form form, string name) where T : Control
        {
            // Find searches only the form's direct children, and Single throws when the name is
            // missing or repeated, so a renamed control fails here.
            return (T)form.Controls.Find(name, false).Single();
        }

        private static string[] Checked(CheckedListBox list)
        {
            // The list items are DataRowView rows, so checked columns are read through
            // COLUMN_NAME, in list order.
            return list.CheckedItems.Cast<DataRowView>().Select(r => (string)r["COLUMN_NAME"]).ToArray();
        }

        [Fact]
        public void Opening_PicksFirstTable_AndChoosingAnotherFillsAnew()
        {
            // Table Clients gives class Client and file name ClientDto.
            Assert.Equal("ClientDto", Find<TextBox>(form, "txtNomFichier").Text);
            Assert.Equal("Client", form.ClassName);
            Assert.Equal("Clients", form.TableName);
            // Of the seven Clients columns, only these four start checked, and the same four in
            // all three lists.
            foreach (string list in new[] { "clChamp", "clChampList", "clChampSelectList" })
                Assert.Equal(new[] { "Id", "Nom", "Actif", "Code" }, Checked(Find<CheckedListBox>(form, list)));

            // Choosing Commandes refills the lists, and its select-list defaults include ClientId,
            // the column referencing Clients.Id.
            Find<ComboBox>(form, "cbTables").SelectedIndex = 1;

            Assert.Equal("CommandeDto", Find<TextBox>(form, "txtNomFichier").Text);
            Assert.Equal("Commandes", form.TableName);
            Assert.Equal(new[] { "Id", "ClientId", "DateCommande" }, Checked(Find<CheckedListBox>(form, "clChampSelectList")));
        }

        [Fact]
        public void Add_BuildsAnnotatedPropertiesOfCheckedColumns()
        {
            CheckedListBox clChamp = Find<CheckedListBox>(form, "clChamp");
            clChamp.SetItemChecked(3, true); // DateNaissance
            clChamp.SetItemChecked(6, true); // Notes

            // Here button1 acts as Add, setting AddItem and building the three property texts.
            Find<Button>(form, "button1").PerformClick();

            Assert.True(form.AddItem);
            Assert.Equal("ClientDto", form.FileName);
            // Nom, an nvarchar(50) NOT NULL column, gives StringLength(50), Required and a plain
            // string. DateNaissance, a nullable datetime, gives a {0:d} DisplayFormat and
            // DateTime?. Each Display name is the file name, a dot, then the column.
            Assert.StartsWith("[Display(Name=\"ClientDto.Id\")]" + NL + "public int? Id{ get; set; }" + NL
                + "[StringLength(50)]" + NL + "[Required]" + NL + "[Display(Name=\"ClientDto.Nom\")]" + NL + "public string Nom{ get; set; }" + NL
                + "[DisplayFormat(ApplyFormatInEditMode = true, DataFormatString =\"{0:d}\")]" + NL
                + "[Display(Name=\"ClientDto.DateNaissance\")]" + NL + "public DateTime? DateNaissance{ get; set; }" + NL
                + "[Required]" + NL + "[Display(Name=\"ClientDto.Actif\")]" + NL + "public bool Actif{ get; set; }" + NL, form.GetSet);
            Assert.Contains("public Guid Code{ get; set; }", form.GetSet);
            Assert.EndsWith("public string? Notes{ get; set; }" + NL, form.GetSet);
            // Notes was checked only in clChamp, so it reaches GetSet but not GetSetList.
            Assert.DoesNotContain("Notes", form.GetSetList);
            Assert.Contains("public Guid Code{ get; set; }", form.GetSetSelectList);
        }

        [Fact]
        public void Add_GivesStringForCharacterTypes()
        {
            Find<ComboBox>(form, "cbTables").SelectedIndex = 1; // Commandes
            CheckedListBox clChamp = Find<CheckedListBox>(form, "clChamp");
            for (int x = 5; x < 8; x++)
                clChamp.SetItemChecked(x, true); // Reference varchar(20), Devise char(3), Etat nchar(1)

            Find<Button>(form, "button1").PerformClick();

            // Varchar, char and nchar all become string. The StringLength values 3 and 1 come from
            // the sizes in the column types, which the stub reports as maximum lengths.
            Assert.EndsWith("public string? Reference{ get; set; }" + NL + "[StringLength(3)]" + NL + "[Display(Name=\"CommandeDto.Devise\")]" + NL
                + "public string? Devise{ get; set; }" + NL + "[StringLength(1)]" + NL + "[Display(Name=\"CommandeDto.Etat\")]" + NL
                + "public string? Etat{ get; set; }" + NL, form.GetSet);
        }

        [Fact]
        public void HeaderLabel_UnchecksThenChecksEveryColumn()
        {
            // Label has no PerformClick, so the protected OnClick is invoked through reflection to
            // raise Click.
            MethodInfo onClick = typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance);
            CheckedListBox clChampList = Find<CheckedListBox>(form, "clChampList");

            // The first click unchecks every item of clChampList.
            onClick.Invoke(Find<Label>(form, "label9"), new object[] { EventArgs.Empty });
            Assert.Empty(clChampList.CheckedItems);

            onClick.Invoke(Find<Label>(form, "label9"), new object[] { EventArgs.Empty });
            Assert.Equal(clChampList.Items.Count, clChampList.CheckedItems.Count);
            // Label9 toggles only clChampList, so clChamp keeps its four default checks.
            Assert.Equal(4, Find<CheckedListBox>(form, "clChamp").CheckedItems.Count);
        }
    }
}
