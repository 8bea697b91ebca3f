/*
 * Wraps one SqlConnection per instance and returns query results as a DataSet, opening the
 * connection for each query and closing it afterwards, also when the fill fails.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DtoWizard
{
    public class Connexion
    {
        private SqlConnection _myConnexion = new SqlConnection();

        private string _sConnexion = "";

        public Connexion(string sConnexion)
        {
            this._sConnexion = sConnexion;
        }

        public void InitialiseConnection()
        {
            // Closing first lets the connection string be reassigned, which SqlConnection only
            // allows while closed.
            this._myConnexion.Close();
            this._myConnexion.ConnectionString = this._sConnexion;
            this._myConnexion.Open();
        }

        public void CloseConnection()
        {
            this._myConnexion.Close();
        }

        /// <summary>
        /// sFiltre and sTri are raw SQL text appended after the query: ("select name from t", "",
        /// "name") gives "select name from t ORDER BY  name". Empty or null parts are skipped.
        /// </summary>
        public DataSet loadAll(string sSql, string sFiltre, string sTri = "")
        {
            if (!string.IsNullOrEmpty(sFiltre))
                sSql = sSql+" WHERE " + sFiltre;
            if (!string.IsNullOrEmpty(sTri))
                sSql = sSql+" ORDER BY  " + sTri;
            return getDataSet(sSql);
        }

        public DataSet getDataSet(string sSql)
        {
            InitialiseConnection();
            try
            {
                SqlDataAdapter oDataSqlAdapter = new SqlDataAdapter(sSql, this._myConnexion);
                DataSet oDataSetModel = new DataSet();
                oDataSqlAdapter.Fill(oDataSetModel);
                CloseConnection();
                return oDataSetModel;
            }
            catch (Exception)
            {
                CloseConnection();
                throw;
            }

        }//Fonction de chargement d'un dataset à partir d'une chaine SQL

    }


}
