/*
 * Every public method makes its result holder, passes Execute a delegate that fills or computes it
 * from a ready MySqlCommand, and returns what the delegate produced. Execute opens a fresh
 * connection per call and builds one MySqlParameter per SqlParameter at the same index. It runs
 * the delegate and only then copies results back by index, so the two arrays must stay parallel.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using MySqlConnector;

namespace GaltaRel.DAL
{
    /// <summary>
    /// Runs the stored procedures the data layer names on the MariaDB database of the
    /// "GaltaRel" connection string. Each SqlParameter is passed by its name without "@", and
    /// every output value is copied back into the caller's SqlParameter.
    /// </summary>
    public class DBAccess
    {
        /// <summary>
        /// Read from configuration on every access; if there is no "GaltaRel" entry the indexer
        /// yields null and reading ConnectionString throws.
        /// </summary>
        private static string ConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings["GaltaRel"].ConnectionString; }
        }

        /// <summary>
        /// The array reference is never replaced, so outputs reach the caller through the Value of
        /// its elements.
        /// </summary>
        public DataTable GetDataTable(string ProcedureName, ref SqlParameter[] Parameters)
        {
            DataTable objData = new DataTable();
            Execute(ProcedureName, Parameters, cmd => new MySqlDataAdapter(cmd).Fill(objData));
            return objData;
        }

        public DataSet GetDataSet(string ProcedureName, ref SqlParameter[] Parameters)
        {
            DataSet objData = new DataSet();
            Execute(ProcedureName, Parameters, cmd => new MySqlDataAdapter(cmd).Fill(objData));
            return objData;
        }

        public object SP_ExecuteScalar(string ProcedureName, ref SqlParameter[] Parameters)
        {
            object output = null;
            Execute(ProcedureName, Parameters, cmd => output = cmd.ExecuteScalar());
            return output;
        }

        private static void Execute(string ProcedureName, SqlParameter[] Parameters, Action<MySqlCommand> run)
        {
            using (MySqlConnection con = new MySqlConnection(ConnectionString))
            using (MySqlCommand cmd = new MySqlCommand(ProcedureName, con))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                MySqlParameter[] myParameters = new MySqlParameter[Parameters.Length];
                for (int i = 0; i < Parameters.Length; i++)
                {
                    // For example "@Total" becomes "Total". A null Value, as on output parameters
                    // built from a name and SqlDbType, is sent as DBNull, and the SqlDbType is not
                    // carried over.
                    myParameters[i] = new MySqlParameter(Parameters[i].ParameterName.TrimStart('@'), Parameters[i].Value ?? DBNull.Value);
                    myParameters[i].Direction = Parameters[i].Direction;
                    cmd.Parameters.Add(myParameters[i]);
                }
                con.Open();
                run(cmd);
                for (int i = 0; i < Parameters.Length; i++)
                {
                    // Output, InputOutput and ReturnValue entries are all copied, while Input
                    // entries keep the value the caller set.
                    if (Parameters[i].Direction != ParameterDirection.Input)
                    {
                        Parameters[i].Value = myParameters[i].Value;
                    }
                }
            }
        }
    }
}
