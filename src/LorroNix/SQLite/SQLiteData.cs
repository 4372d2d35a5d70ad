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

        #endregion

        /// <summary>
        /// This is the Constructor of the Class
        /// </summary>
        /// <param name="strPath">The path to where the SQLite File is.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SQLiteData(String strPath)
        {
        }

        #region Alert Calls
        /// <summary>
        /// Selects All Alerts
        /// </summary>
        /// <returns>An SQLite DataReader Object</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SQLiteDataReader SelectAllAlerts(bool blUser)
        {
            return null;
        }

        /// <summary>
        /// Removes All of the Alerts from the Alerts Table
        /// </summary>
        /// <returns>Number of rows affected as an Int</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int DeleteAllAlerts(bool blUser)
        {
            return 0;
        }

        /// <summary>
        /// Removes All of the Alerts from the Alerts Table By Type
        /// </summary>
        /// <returns>Number of rows affected as an Int</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int DeleteAlertsByType(int nType, bool blUser)
        {
            return 0;
        }

        /// <summary>
        /// Inserts Multiple Alert Records to the database
        /// </summary>
        /// <param name="stringRecords">A string array of comma seperated records</param>
        /// <returns>An int of the number of rows affected</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int BulkInsertAlerts(String[] stringRecords, bool blUser)
        {
            return 0;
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
            return 0;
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
            return 0;
        }

        /// <summary>
        /// This retrieves the Database Version of the Database
        /// </summary>
        /// <param name="strSerialNumber">The device serial number</param>
        /// <returns>An SQLiteDataReader object loaded with the record for that device</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SQLiteDataReader GetDBVersion(String strSerialNumber)
        {
            return null;
        }

        /// <summary>
        /// This retrieves the Database Type of the Database
        /// </summary>
        /// <param name="strSerialNumber">The device serial number</param>
        /// <returns>An SQLiteDataReader object loaded with the record for that device</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SQLiteDataReader GetDBType(String strSerialNumber)
        {
            return null;
        }

        /// <summary>
        /// This creates a encrypted version of the database in case the Pocket Pc makes some
        /// changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProtectSQLiteFile(Boolean blDecrypt)
        {
        }

        /// <summary>
        /// This is just a utility routine to close the SQLite connection and free up 
        /// memory and resources in the Process
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Close()
        {
        }

    }
}
