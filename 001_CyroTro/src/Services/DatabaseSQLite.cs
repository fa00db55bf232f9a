/*
 * Generic SQLite data access for one model type T, stored in DataBase.db3 under the local
 * application data folder. Constructing an instance opens the connection for T if none is open and
 * makes sure T's table exists. The other methods then read, insert, update or delete rows of T
 * through that connection, with rows keyed by IdSqlite.
 */
using CyroTro.Models;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace CyroTro.Services
{
    public class DatabaseSQLite<T> where T : IRMSBaseModel, new()
    {
        /// <summary>
        /// Static inside a generic class, so each closed type (DatabaseSQLite&lt;A&gt;,
        /// DatabaseSQLite&lt;B&gt;) holds its own connection to the same file. All instances for
        /// one T share that connection.
        /// </summary>
        private static SQLiteAsyncConnection _database;

        public DatabaseSQLite()
        {
            var databasePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DataBase.db3");

            if (_database == null)
            {
                _database = new SQLiteAsyncConnection(databasePath, storeDateTimeAsTicks: true);
            }
            // Runs on every construction and blocks until it finishes. CreateTableAsync leaves an
            // existing table in place.
            CreateTable();
        }

        /// <summary>
        /// After this, every method on existing instances for T fails on the null connection until
        /// a new instance is constructed.
        /// </summary>
        public async Task CloseConnection()
        {
            if (_database != null)
            {
                // Cleared before closing, so an instance made meanwhile opens its own connection.
                var database = _database;
                _database = null;
                await database.CloseAsync();
            }
        }

        public void CreateTable()
        {
            _database.CreateTableAsync<T>().Wait();
        }

        public async Task ClearTable()
        {
            await _database.DeleteAllAsync<T>();
        }

        public AsyncTableQuery<T> GetTable()
        {
            return _database.Table<T>();
        }

        public async Task<bool> Exists(Expression<Func<T, bool>> expr)
        {
            // FindAsync returns the first row matching expr or null. The result is therefore true
            // when at least one row matches.
            return (await _database.FindAsync<T>(expr) != null);
        }

        public async Task<T> GetFirst(Expression<Func<T, bool>> expr)
        {
            return await _database.FindAsync<T>(expr);
        }

        public AsyncTableQuery<T> GetAllItems(Expression<Func<T, bool>> expr)
        {
            return _database.Table<T>().Where(expr);
        }

        public AsyncTableQuery<T> GetAllItems()
        {
            return _database.Table<T>();
        }

        public Task<List<T>> GetToListAsync()
        {
            return _database.Table<T>().ToListAsync();
        }

        public Task<T> GetFirstOrDefaultAsync(int id)
        {
            // Looks up by IdSqlite and yields null (the default of T) when no row has that id.
            return _database.Table<T>().Where(i => i.IdSqlite == id).FirstOrDefaultAsync();
        }

        public Task<T> GetItemOrDefaultAsync(Expression<Func<T, bool>> expr)
        {
            return _database.Table<T>().Where(expr).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Any nonzero IdSqlite, negative ones included, is treated as an existing row, and zero
        /// inserts. Returns SQLite-net's row count.
        /// </summary>
        public Task<int> UpdateInsertAsync(T model)
        {
            if (model.IdSqlite != 0)
            {
                return _database.UpdateAsync(model);
            }
            else
            {
                return _database.InsertAsync(model);
            }
        }

        public Task<int> DeleteAsync(T model)
        {
            return _database.DeleteAsync(model);
        }

        public Task<int> InsertAsync(T model)
        {
            return _database.InsertAsync(model);
        }

        public Task<int> UpdateAsync(T model)
        {
            return _database.UpdateAsync(model);
        }

        /// <summary>
        /// Unlike UpdateInsertAsync, only a positive IdSqlite updates here; zero or a negative id
        /// inserts.
        /// </summary>
        public async Task<int> SaveAsync(T model)
        {
            if (model.IdSqlite > 0)
            {
                return await UpdateAsync(model);
            }
            else
            {
                return await InsertAsync(model);
            }
        }
    }
}
