using System;
using System.Data.SQLite;
using System.Runtime.CompilerServices;

namespace LorroNix.SQLite
{
    /// <summary>
    /// This class is intended to be a local storage interface.
    /// </summary>
    internal class SQLiteData
    {
        #region SQLite_Columns

        /// <summary>
        /// Thirteen names, matching the thirteen ? placeholders in INSERT_INTO_ALERTS; adding or
        /// dropping a column means changing both.
        /// </summary>
        private const string ALERTS_COLUMNS = " skey,lat,longi,type,subtype,active,address,alert_value,alert_unit,dir,dir_range,range,user_type ";

        #endregion
        #region SQLite_Items

        /// <summary>
        /// Supplied alerts and the user's own alerts sit in two tables; these names are what fills
        /// {0} in the statements below.
        /// </summary>
        private const string DEFENDER_ALERTS = "Alerts";
        private const string USER_ALERTS = "AlertsUser";
        
        #endregion

        #region SQLite_Statements

        /// <summary>
        /// {0} is filled by string formatting, so only the table name constants above belong there;
        /// row values go through ? parameters.
        /// </summary>
        private const string SELECT_ALERTS = "Select * From {0};";
        /// <summary>
        /// No Where clause, so every row of the chosen table is removed.
        /// </summary>
        private const string DELETE_ALL_ALERTS = "Delete From {0};";
        /// <summary>
        /// The type value is bound to the ? parameter rather than written into the SQL text.
        /// </summary>
        private const string DELETE_TYPE_ALERTS = "Delete From {0} Where Type = ? ;";

        /// <summary>
        /// Without a column list the values bind in the table's own column order, so the table must
        /// have exactly thirteen columns in that order.
        /// </summary>
        private const string INSERT_INTO_ALERTS = "Insert Into {0} values(?,?,?,?,?,?,?,?,?,?,?,?,?);";

        private const string INSERT_DB_VERSION = "Insert Into DBVersion (serial_number, db_type, db_version) values(?,?,?);";
        private const string UPDATE_DB_VERSION = "Update DBVersion Set db_version = ? Where serial_number = ? And db_type = ?;";
        private const string SELECT_DB_VERSION = "Select db_version From DBVersion Where serial_number = ?;";
        private const string SELECT_DB_TYPE = "Select db_type From DBVersion Where serial_number = ?;";
        
        #endregion

        #region Private Variables

        /// <summary>
        /// This is the Connection to the SQLite Database file on the device
        /// </summary>
        private SQLiteConnection m_cSQLiteConn;

        /// <summary>
        /// This is a Command class for executing commands against the SQLite database
        /// </summary>
        private SQLiteCommand m_cCommand;

        /// <summary>
        /// The path of the SQLite file, and of its encrypted copy with ENCRYPTED_EXTENSION added.
        /// </summary>
        private String m_strPath;
        private const string ENCRYPTED_EXTENSION = ".enc";
        private const string PROTECT_PASSWORD = "SQLiteData";
        private const string ModuleName = "SQLiteData";

        #endregion

        /// <summary>
        /// This is the Constructor of the Class
        /// </summary>
        /// <param name="strPath">The path to where the SQLite File is.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SQLiteData(String strPath)
        {
            m_strPath = strPath;
            Open();
        }

        /// <summary>
        /// Opens the connection to the SQLite file and makes sure its tables exist.
        /// </summary>
        private void Open()
        {
            m_cSQLiteConn = new SQLiteConnection("Data Source=" + m_strPath);
            m_cSQLiteConn.Open();
            using (System.IO.StreamReader schema = new System.IO.StreamReader(typeof(SQLiteData).Assembly.GetManifestResourceStream("LorroNix.SQLite.Schema.sql")))
            {
                Command(schema.ReadToEnd()).ExecuteNonQuery();
            }
        }

        private static string AlertsTable(bool blUser)
        {
            return blUser ? USER_ALERTS : DEFENDER_ALERTS;
        }

        /// <summary>
        /// A command for the statement with its values bound to its ? parameters in order.
        /// </summary>
        private SQLiteCommand Command(String strStatement, params object[] values)
        {
            m_cCommand = new SQLiteCommand(strStatement, m_cSQLiteConn);
            foreach (object value in values)
                m_cCommand.Parameters.Add(new SQLiteParameter(null, value));
            return m_cCommand;
        }

        private static void HandleException(Exception e)
        {
            System.Diagnostics.Trace.WriteLine(ModuleName + ": " + e.Message, "Error");
        }

        #region Alert Calls
        /// <summary>
        /// Selects All Alerts
        /// </summary>
        /// <returns>An SQLite DataReader Object</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SQLiteDataReader SelectAllAlerts(bool blUser)
        {
            try
            {
                return Command(String.Format(SELECT_ALERTS, AlertsTable(blUser))).ExecuteReader();
            }
            catch (Exception e)
            {
                HandleException(e);
                return null;
            }
        }

        /// <summary>
        /// Removes All of the Alerts from the Alerts Table
        /// </summary>
        /// <returns>Number of rows affected as an Int</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int DeleteAllAlerts(bool blUser)
        {
            try
            {
                return Command(String.Format(DELETE_ALL_ALERTS, AlertsTable(blUser))).ExecuteNonQuery();
            }
            catch (Exception e)
            {
                HandleException(e);
                return 0;
            }
        }

        /// <summary>
        /// Removes All of the Alerts from the Alerts Table By Type
        /// </summary>
        /// <returns>Number of rows affected as an Int</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int DeleteAlertsByType(int nType, bool blUser)
        {
            try
            {
                return Command(String.Format(DELETE_TYPE_ALERTS, AlertsTable(blUser)), nType).ExecuteNonQuery();
            }
            catch (Exception e)
            {
                HandleException(e);
                return 0;
            }
        }

        /// <summary>
        /// Inserts Multiple Alert Records to the database
        /// </summary>
        /// <param name="stringRecords">A string array of comma seperated records</param>
        /// <returns>An int of the number of rows affected</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BulkInsertAlerts(String[] stringRecords, bool blUser)
        {
            int nRows = 0;
            int nColumns = ALERTS_COLUMNS.Split(',').Length;
            SQLiteTransaction cTransaction = m_cSQLiteConn.BeginTransaction();
            try
            {
                foreach (String strRecord in stringRecords)
                {
                    String[] values = strRecord.Split(',');
                    if (values.Length != nColumns)
                        throw new ArgumentException("An alert record needs " + nColumns + " values: " + strRecord);
                    nRows += Command(String.Format(INSERT_INTO_ALERTS, AlertsTable(blUser)), values).ExecuteNonQuery();
                }
                cTransaction.Commit();
                return nRows;
            }
            catch (Exception e)
            {
                cTransaction.Rollback();
                HandleException(e);
                return 0;
            }
        }
        #endregion
        /// <summary>
        /// Inserts an Entry into the device database for the version of the 
        /// database
        /// </summary>
        /// <param name="strSerialNumber">The serial Number of the device</param>
        /// <param name="strDBVersion">The version of the database</param>
        /// <param name="nDBType">The type of database</param>
        /// <returns>Int of Rows Affected</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SetDBVersionTable(String strSerialNumber, String strDBVersion, int nDBType)
        {
            try
            {
                return Command(INSERT_DB_VERSION, strSerialNumber, nDBType, strDBVersion).ExecuteNonQuery();
            }
            catch (Exception e)
            {
                HandleException(e);
                return 0;
            }
        }

        /// <summary>
        ///  Updates the version number of the database on the device
        /// </summary>
        /// <param name="strSerialNumber">The devices serial number</param>
        /// <param name="strDBVersion">The database version</param>
        /// <param name="nDBType">The database Type</param>
        /// <returns>An Int of rows affected</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int UpdateDBVersion(String strSerialNumber, String strDBVersion, int nDBType)
        {
            try
            {
                return Command(UPDATE_DB_VERSION, strDBVersion, strSerialNumber, nDBType).ExecuteNonQuery();
            }
            catch (Exception e)
            {
                HandleException(e);
                return 0;
            }
        }

        /// <summary>
        /// This retrieves the Database Version of the Database
        /// </summary>
        /// <param name="strSerialNumber">The device serial number</param>
        /// <returns>An SQLiteDataReader object loaded with the record for that device</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SQLiteDataReader GetDBVersion(String strSerialNumber)
        {
            try
            {
                return Command(SELECT_DB_VERSION, strSerialNumber).ExecuteReader();
            }
            catch (Exception e)
            {
                HandleException(e);
                return null;
            }
        }

        /// <summary>
        /// This retrieves the Database Type of the Database
        /// </summary>
        /// <param name="strSerialNumber">The device serial number</param>
        /// <returns>An SQLiteDataReader object loaded with the record for that device</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SQLiteDataReader GetDBType(String strSerialNumber)
        {
            try
            {
                return Command(SELECT_DB_TYPE, strSerialNumber).ExecuteReader();
            }
            catch (Exception e)
            {
                HandleException(e);
                return null;
            }
        }

        /// <summary>
        /// This creates a encrypted version of the database in case the Pocket Pc makes some
        /// changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProtectSQLiteFile(Boolean blDecrypt)
        {
            Detector_Tools.FileEncryption cEncryption = new Detector_Tools.FileEncryption();
            String strEncrypted = m_strPath + ENCRYPTED_EXTENSION;
            try
            {
                if (!blDecrypt)
                {
                    cEncryption.Encrypt(m_strPath, strEncrypted, PROTECT_PASSWORD);
                    return;
                }
                if (!System.IO.File.Exists(strEncrypted))
                    throw new System.IO.FileNotFoundException("No encrypted copy of the database.", strEncrypted);
                Close();
                byte[] data = new byte[new System.IO.FileInfo(strEncrypted).Length];
                int nLength = cEncryption.Decrypt(strEncrypted, ref data, data.Length, PROTECT_PASSWORD);
                if (nLength > 0)
                    System.IO.File.WriteAllBytes(m_strPath, data);
                Open();
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        /// <summary>
        /// This is just a utility routine to close the SQLite connection and free up 
        /// memory and resources in the Process
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Close()
        {
            if (m_cCommand != null)
                m_cCommand.Dispose();
            m_cSQLiteConn.Close();
        }

    }
}
