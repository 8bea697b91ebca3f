/*
 * Dialog where the user picks a database table and, in three checked lists, the columns to emit as
 * properties for Dto, ListDto and BaseDto classes. Choosing a table loads its columns into all
 * three lists and pre-checks the non-nullable ones. The Add button turns each list's checked rows
 * into property text in GetSet, GetSetList and GetSetSelectList, sets FileName and AddItem, and
 * closes. The wizard reads these properties after the modal dialog returns; the check boxes and
 * header labels only change flags and check marks.
 */
using DtoWizard.App_Code;
using System;
using System.Data;
using System.Windows.Forms;

namespace DtoWizard
{
    public partial class UserInputForm : BaseForm
    {
        public UserInputForm(string sSolutionDirectory, string FileName)
            : base(sSolutionDirectory)
        {
            InitializeComponent();
            ChargerListeDeroulante();
            // The combo box's data binding selects the first table, so the file and class names
            // are filled before any user choice; with no tables SelectedItem is null and they
            // stay empty.
            DataRowView drvTable = (DataRowView)cbTables.SelectedItem;
            if (drvTable != null)
            {
                txtNomFichier.Text = FormatNomFichier(drvTable["name"].ToString());
                this.ClassName = FormatNomFichier(drvTable["name"].ToString()).Replace("Dto", "");
            }
        }

        private void ChargerListeDeroulante()
        {
            this.cbTables.DataSource = GetTables();
            this.cbTables.DisplayMember = "name";
        }

        private string ConstruireGetSet(DataRowView drv)
        {
            // Columns named id, in any case, are treated as nullable, so they get no [Required]
            // and a ? suffix.
            bool isNullable = (string)drv["IS_NULLABLE"] == "YES" || drv["COLUMN_NAME"].ToString().ToLower() == "id";
            bool isOffset = drv["DATA_TYPE"].ToString().ToLower().Contains("offset");
            bool isDateTime = drv["DATA_TYPE"].ToString().ToLower().Contains("datetime");
            string s = "";

            // The ToString test skips DBNull for non-character types, and the > 0 test skips -1,
            // which SQL Server reports for max lengths such as nvarchar(max).
            if (!string.IsNullOrEmpty(drv["CHARACTER_MAXIMUM_LENGTH"].ToString()) && (int)drv["CHARACTER_MAXIMUM_LENGTH"] > 0)
                s += string.Format("[StringLength({0})]" + Environment.NewLine, drv["CHARACTER_MAXIMUM_LENGTH"]);
            if (!isNullable)
                s += "[Required]" + Environment.NewLine;
            if (isDateTime)
                s += string.Format("[DisplayFormat(ApplyFormatInEditMode = true, DataFormatString =\"{{0:d}}\")]{0}", Environment.NewLine);

            // Example: column Nom, nvarchar, length 50, NOT NULL, with the file box holding
            // ClientDto, yields [StringLength(50)], [Required], [Display(Name="ClientDto.Nom")]
            // and public string Nom{ get; set; }, each followed by a newline.
            s += "[Display(Name=\"" + this.txtNomFichier.Text + "." + drv["COLUMN_NAME"].ToString() + "\")]" + Environment.NewLine;
            var sOffset = isOffset ? "Offset" : "";
            // Any type containing datetime, such as smalldatetime or datetime2, becomes DateTime,
            // or DateTimeOffset when it also contains offset; other types go through the
            // replacements below.
            var sType = isDateTime ? "DateTime" + sOffset : drv["DATA_TYPE"].ToString();
            // The replacements run in order on substrings, so "ntext" must be mapped before "text"
            // (likewise "nvarchar" before "varchar", "nchar" before "char") or it would become
            // "nstring". Types not listed, such as int, pass through unchanged.
            sType = sType.Replace("datetimeoffset", "DateTimeOffset")
                    .Replace("real", "float")
                    .Replace("varbinary", "string")
                    .Replace("nvarchar", "string")
                    .Replace("varchar", "string")
                    .Replace("nchar", "string")
                    .Replace("char", "string")
                    .Replace("datetime", "DateTime")
                    .Replace("ntext", "string")
                    .Replace("text", "string")
                    .Replace("bit", "bool")
                    .Replace("uniqueidentifier", "Guid");
            // Nullable columns get a ? on any mapped type, e.g. a nullable bit becomes bool? and a
            // nullable nvarchar becomes string?.
            var objNullable = isNullable ? "?" : "";

            s += "public " + sType + objNullable + " " + drv["COLUMN_NAME"].ToString() + "{ get; set; }" + Environment.NewLine;
            return s;
        }

        /// <summary>
        /// Appends each list's properties in turn, then marks the item to be added. An exception
        /// is shown, clears the partial text and leaves AddItem false and the dialog open.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                GenerateFicheContent();
                GenerateListContent();
                GenerateSelectListContent();
                // FileName is set only on success, so after Cancel or closing the window it stays
                // null, which the wizard tests for.
                this.FileName = txtNomFichier.Text;
                AddItem = true;
                Close();
            }
            catch (Exception ex)
            {
                GetSet = GetSetList = GetSetSelectList = "";
                MessageBox.Show(ex.Message);
            }
        }

        private void GenerateFicheContent()
        {
            // Appends rather than assigns, so the text builds on whatever GetSet held; checked
            // rows are processed in list order.
            foreach (var itemChecked in clChamp.CheckedItems)
            {
                DataRowView drvItemChecked = (DataRowView)itemChecked;

                GetSet = GetSet + ConstruireGetSet(drvItemChecked);
            }
        }

        private void GenerateListContent()
        {
            foreach (var itemChecked in clChampList.CheckedItems)
            {
                DataRowView drvItemChecked = (DataRowView)itemChecked;

                GetSetList = GetSetList + ConstruireGetSet(drvItemChecked);
            }
        }

        private void GenerateSelectListContent()
        {
            foreach (var itemChecked in clChampSelectList.CheckedItems)
            {
                DataRowView drvItemChecked = (DataRowView)itemChecked;

                GetSetSelectList = GetSetSelectList + ConstruireGetSet(drvItemChecked);
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            AddItem = false;
            this.Close();
        }

        /// <summary>
        /// Drops one trailing lowercase s and appends Dto: Clients gives ClientDto, Status gives
        /// StatuDto. Callers then remove Dto to get the class name, here Client.
        /// </summary>
        private string FormatNomFichier(string nameValue)
        {
            if (nameValue.EndsWith("s"))
            {
                nameValue = nameValue.Substring(0, nameValue.Length - 1);
            }
            return nameValue + "Dto";
        }

        private void cbTables_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataRowView drvTable = (DataRowView)cbTables.SelectedItem;
            txtNomFichier.Text = FormatNomFichier(drvTable["name"].ToString());
            // Replace removes every occurrence of Dto, not only the suffix.
            this.ClassName = FormatNomFichier(drvTable["name"].ToString()).Replace("Dto", "");
            // TableName is assigned only here, and the three lists are rebound on every change of
            // table, discarding checks made for the previous one.
            this.TableName = drvTable["name"].ToString();

            if (!string.IsNullOrEmpty(TableName))
            {
                DataTable dataTable = GetChamps(TableName);

                InitClChamp(dataTable);
                InitClChampList(dataTable);
                InitClChampSelectList(dataTable);
            }

        }

        private void InitClChamp(DataTable dt)
        {
            // The three lists share one DataTable as data source, but each keeps its own check
            // marks.
            clChamp.DataSource = dt;
            clChamp.DisplayMember = "COLUMN_NAME";
            for (int x = 0; x < clChamp.Items.Count; x++)
            {
                DataRowView drv = (DataRowView)clChamp.Items[x];
                bool isNullable = (string)drv["IS_NULLABLE"] == "YES";
                if (!isNullable)
                    clChamp.SetItemChecked(x, true);
                // Setting the flag on each pass leaves it true once any column exists, so the
                // first click on the Dto header unchecks every item; with no columns it keeps its
                // previous value.
                Checked = true;
            }
        }

        private void InitClChampList(DataTable dt)
        {
            clChampList.DataSource = dt;
            clChampList.DisplayMember = "COLUMN_NAME";
            for (int x = 0; x < clChampList.Items.Count; x++)
            {
                DataRowView drv = (DataRowView)clChampList.Items[x];
                bool isNullable = (string)drv["IS_NULLABLE"] == "YES";
                if (!isNullable)
                    clChampList.SetItemChecked(x, true);
                CheckedList = true;
            }
        }

        private void InitClChampSelectList(DataTable dt)
        {
            clChampSelectList.DataSource = dt;
            clChampSelectList.DisplayMember = "COLUMN_NAME";
            for (int x = 0; x < clChampSelectList.Items.Count; x++)
            {
                DataRowView drv = (DataRowView)clChampSelectList.Items[x];
                bool isNullable = (string)drv["IS_NULLABLE"] == "YES";
                if (!isNullable)
                    clChampSelectList.SetItemChecked(x, true);
                CheckedSelectList = true;
            }
        }

        private bool Checked { get; set; }

        private bool CheckedList { get; set; }

        private bool CheckedSelectList { get; set; }

        private void label6_Click(object sender, EventArgs e)
        {
            // Flips the flag first and applies it to every item, so successive clicks on the Dto
            // header alternate between checking and unchecking all columns, overriding the
            // pre-checked state.
            this.Checked = !this.Checked;
            for (int x = 0; x < clChamp.Items.Count; x++)
            {
                clChamp.SetItemChecked(x, Checked);
            }
        }

        private void label10_Click(object sender, EventArgs e)
        {
            // Same toggle for the BaseDto header and its list.
            this.CheckedSelectList = !this.CheckedSelectList;
            for (int x = 0; x < clChampSelectList.Items.Count; x++)
            {
                clChampSelectList.SetItemChecked(x, CheckedSelectList);
            }
        }


        private void label9_Click(object sender, EventArgs e)
        {
            // Same toggle for the ListDto header and its list.
            this.CheckedList = !this.CheckedList;
            for (int x = 0; x < clChampList.Items.Count; x++)
            {
                clChampList.SetItemChecked(x, CheckedList);
            }
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // This flag decides whether the wizard adds the list file and any file other than the
            // base one.
            AddFicheAndListe = ((CheckBox)sender).Checked;
        }

        private void checkBox3_CheckedChanged(object sender, EventArgs e)
        {
            // This flag decides whether the wizard adds the base file.
            AddSelectList = ((CheckBox)sender).Checked;
        }
    }
}
