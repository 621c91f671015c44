/*
 * Runs SQL statements against a local SQL Express database file through one shared static
 * connection and one static command. setCnn must run first to create the connections. Each public
 * method then calls Conect_Open to build a fresh command bound to cnn with the caller's parameters
 * and open the connection, sets the command text, executes it, and finally calls Conect_Close.
 * Because the connection and command are static, calls must not overlap, since opening cnn while
 * it is already open throws.
 */
using System;
using System.Data.SqlClient;

namespace AppManageWork
{
    class clsConnect
    {
  
        /// <summary>
        /// The database path comes from the application base directory, so the mdf file must sit in
        /// a db folder beside the executable.
        /// </summary>
        public static string cnnStr = "Data Source=.\\SQLEXPRESS;"
                                                                                       + "AttachDbFilename="
                                                                                       + System.AppDomain.CurrentDomain.BaseDirectory
                                                                                       + "db\\dbMngWork.mdf;"
                                                                                       + "Integrated Security=True;"
                                                                                       + "User Instance=True";
        public static SqlConnection cnnPb;//bazaga ulanish
        public static SqlConnection cnn;
        private static SqlCommand Command;             
    
        /// <summary>
        /// Must be called before any query method, otherwise cnn is null and Conect_Open fails.
        /// </summary>
        public static void setCnn()
        {
           cnnPb = new SqlConnection(cnnStr);
            cnn = new SqlConnection(cnnStr);
        }
        private static void Conect_Open(SqlParameter[] Values)//bazaga ulanish usuli
        {
           
            Command = new SqlCommand();
            Command.Connection = cnn;
            Command.Parameters.AddRange(Values);
            // Open is called before the callers enter their try blocks, so if it throws,
            // Conect_Close never runs for that call.
            cnn.Open();
        }

        public static void clsDirection(string Parametr, params SqlParameter[] Values)
        {
            Conect_Open(Values);
            try
            {
                Command.CommandText = Parametr;
                Command.ExecuteNonQuery();
            }
            finally
            {
                Conect_Close();
            }
        }
        public static void clsSql(string Parametr, string Table, string Mode, string Condation, params SqlParameter[] Values)
        {
            Conect_Open(Values);
            try
            {
                // Mode is matched case-insensitively, and an unknown mode executes nothing but
                // still closes the connection. For example, "Update" with Table "T", Parametr
                // "Name=@n" and Condation "Id=@id" runs "Update T Set Name=@n Where Id=@id".
                switch (Mode.ToLower())
                {
                    case "insert":
                        // Parametr must list a value for every column in table order.
                        Command.CommandText = "Insert Into " + Table + " Values( " + Parametr + " )"; 
                        Command.ExecuteNonQuery();
                        break;
                    case "update":
                        Command.CommandText = "Update " + Table + " Set " + Parametr + " Where " + Condation;
                        Command.ExecuteNonQuery();
                        break;
                    case "delete":
                        Command.CommandText = "Delete From " + Table + " Where " + Condation;
                        Command.ExecuteNonQuery();
                        break;
                    case "other":
                        Command.CommandText = Parametr;
                        Command.ExecuteNonQuery();
                        break;
                }
            }
            finally
            {
                Conect_Close();
            }
        }
        public static string clsReader(string Parametr, string Table, string Condation, params SqlParameter[] Values)
        {
            string tempMemo;
            Conect_Open(Values);
            try
            {
                Command.CommandText = "Select " + Parametr + " From " + Table + " Where " + Condation;
                SqlDataReader myReader = Command.ExecuteReader();
                try
                {
                    // Only the first column of the first row is read, and if there is no row or
                    // the read fails, the method returns "nothing" instead of throwing.
                    myReader.Read();
                    tempMemo = myReader[0].ToString();
                }
                catch
                {
                    tempMemo = "nothing";
                }
                myReader.Close();
            }
            finally
            {
                Conect_Close();
            }
            return tempMemo;
        }
        public static string clsInstruction(string Parametr, string Table, string Condation, params SqlParameter[] Values)
        {
            string tempMemo;
            Conect_Open(Values);
            Command.CommandText = "Select " + Parametr + " From " + Table + " Where " + Condation;
            try
            {
                // ExecuteScalar returns null when no row matches, so ToString throws and the
                // result becomes "0". A failing query also returns "0", which lets Conect_Close
                // always be reached.
                tempMemo = Command.ExecuteScalar().ToString();
            }
            catch
            {
                tempMemo = "0";
            }
            Conect_Close();
            return tempMemo;
        }

        public static void Conect_Close()
        {
            cnn.Close();
            // Clearing Command means the next Conect_Open always builds a new command with an
            // empty parameter list.
            Command = null;
        }

 
    }
}
