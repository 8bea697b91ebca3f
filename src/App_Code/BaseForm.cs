/*
 * Base dialog for the code generator: it finds the SQL Server connection string from the
 * solution's settings, runs schema queries through Connexion, and carries the string properties
 * that a derived form fills and the template wizard reads back. Queries need the constructor that
 * takes a solution directory, because the parameterless one leaves ConnexionString null. Each
 * query method builds a fresh Connexion, stores it in db and returns the first table of the
 * resulting DataSet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Windows.Forms;
using DtoWizard;

namespace DtoWizard.App_Code
{
    public class BaseForm : Form
    {
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseForm
            // 
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Name = "BaseForm";
            this.ResumeLayout(false);

        }
        public string MonPrefixe { get; set; }
        public string MonSuffixe { get; set; }
        public string ConnexionString { get; set; }
        public string SolutionDirectory { get; set; }
        public string TableName { get; set; }

        public string FileName { get; set; }
        public string ClassName { get; set; }
        public string GetSet { get; set; } = "";
        public string Meta { get; set; } = "";

        public string GetSetList { get; set; } = "";
        public string MetaList { get; set; } = "";

        public string GetSetSelectList { get; set; } = "";
        public string MetaSelectList { get; set; } = "";
        public Connexion db { get; set; }

        public List<string> ListeConnexionString { get; set; }

        public List<string> ListeModeles { get; set; }

        public string Form { get; set; }
        public string ColumeBounds { get; set; }
        public string listLeftJoin { get; set; }
        public string listLinkedTable { get; set; }
        public string listLinkedTableToLower { get; set; }
        public string listBuilderAdd { get; set; }

        public string listSplitList { get; set; }
        public bool AddItem { get; set; }



        public BaseForm()
        { }

        /// <summary>
        /// Resolves the connection string at once. Appsettings returns an empty string when the
        /// settings file or key cannot be found, so a missing setting shows up only when a query
        /// opens its connection.
        /// </summary>
        public BaseForm(string sSolutionDirectory)
        {
            SolutionDirectory = sSolutionDirectory;
            setConnexionString();
        }

        private void setConnexionString()
        {
            ConnexionString = Appsettings.GetConnextionString(SolutionDirectory);
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. a'b
        /// becomes a''b; null becomes an empty string.
        /// </summary>
        private static string EchapperSql(string valeur)
        {
            return (valeur ?? "").Replace("'", "''");
        }

        public DataTable GetBases()
        {
            // Charger l'assemblage depuis le fichier DLL
            Assembly assembly = Assembly.GetExecutingAssembly();

            string output = string.Empty;
            try
            {
                string path = "D:\\Travail\\telvizo\\prod.telvizo.com\\src\\Lanroria\\Jalvoto.Lanroria.Dto\\bin\\Debug\\net6.0\\Jalvoto.Lanroria.Dto.dll";

                assembly = Assembly.LoadFrom(path);

            }
            catch (ReflectionTypeLoadException ex)
            {
                foreach (Exception ex_sub in ex.LoaderExceptions)
                {
                    output += "Erreur de chargement : " + ex_sub.Message;
                }
            }
            catch (Exception ex)
            {
                output += "Erreur de chargement : " + ex.Message;
            }



            //Chargement de la table
            string t = "Jalvoto.Core6.Reac.Generator.Models.Model";
            Type type = assembly.GetType(t);
            // When the load throws, assembly keeps the executing assembly and the loader messages
            // go into output; a type not found yields null, and the fallback empty array makes the
            // loop below run zero times.
            PropertyInfo[] propertyInfo = type?.GetProperties() ?? new PropertyInfo[0];

            //Construction des colonnes
            string text = "";
            foreach (PropertyInfo prop in propertyInfo)
            {
                text = text + prop.PropertyType.FullName + prop.Name;
            }

            //Construction de SQL

            db = new Connexion(ConnexionString + "Initial Catalog=master;");

            // Connects to the master catalog by appending it to the configured string, then lists
            // every database except one named database, sorted by name.
            DataSet dataSet = db.loadAll("select name from master.dbo.sysdatabases where name <> 'aco_log' order by name", "", "");



            return dataSet.Tables[0];



    }

        public DataTable GetTables()
        {
            db = new Connexion(ConnexionString);
            // xtype 'U' keeps user tables; loadAll appends ORDER BY name ASC because the sort is
            // passed as its third argument.
            DataSet dataSet = db.loadAll("select name from sysobjects where xtype = 'U' ", "", "name ASC");
            return dataSet.Tables[0];
        }

        public DataTable GetChamps(string sTable)
        {
            db = new Connexion(ConnexionString);
            // Returns one row per column with its name, SQL type, maximum character length (null
            // for non-character types) and nullability as YES or NO; UserInputForm reads these
            // four fields by name.
            DataSet dataSet = db.loadAll("select COLUMN_NAME, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, IS_NULLABLE from INFORMATION_SCHEMA.COLUMNS where table_name = '" + EchapperSql(sTable) + "'", "", "");
            return dataSet.Tables[0];

        }


        public DataTable GetForeignKey(string sTable)
        {
            db = new Connexion(ConnexionString);
            // For each foreign key declared on sTable, follows the referential constraint to the
            // unique or primary key it points at, so TABLE_NAME and COLUMN_NAME are the referenced
            // table and column, not the referencing ones.
            string sSql = @"select CCU.TABLE_NAME,CCU.COLUMN_NAME  from INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE AS CCU 
			INNER JOIN	INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS AS  RC ON CCU.CONSTRAINT_NAME = RC.UNIQUE_CONSTRAINT_NAME
			INNER JOIN  INFORMATION_SCHEMA.TABLE_CONSTRAINTS AS TC ON RC.CONSTRAINT_NAME = TC.CONSTRAINT_NAME
			WHERE  CONSTRAINT_TYPE = 'FOREIGN KEY'  AND TC.table_name = '" + EchapperSql(sTable) + "'";
            DataSet dataSet = db.loadAll(sSql, "", "");
            return dataSet.Tables[0];

        }
    }

}
