/*
 * Builds SqlSugar clients for a local SQLite database file; each GetInstance call returns a new
 * client over the same connection string.
 */
using System;
using System.IO;
using SqlSugar;
using Microsoft.Data.Sqlite;

namespace Sqlite.Db
{
    public class DbClient
    {
        /// <summary>
        /// The file path is fixed from the working directory when DbClient is constructed, and
        /// ReadWriteCreate creates Sqlite.db there if absent.
        /// </summary>
        private readonly string _connStr = new SqliteConnectionStringBuilder
            {
                DataSource = Path.Combine(Environment.CurrentDirectory, "Sqlite.db"),
                Mode = SqliteOpenMode.ReadWriteCreate,
                
            }.ToString();
        
        private static SqlSugarClient client;

        public SqlSugarClient GetInstance()
        {
            try
            {
                return new SqlSugarClient(new ConnectionConfig()
                {
                    ConnectionString = _connStr,
                    DbType = DbType.Sqlite,
                    IsAutoCloseConnection = true,
                });
            }
            catch
            {
                throw;
            }
        }
    }
}
