/*
 * The tables of the main database (one per model class in DalneTo.Model) and their creation on
 * the shared connection of SqlLiteHelper. Tables that exist are left as they are.
 */
using System.Collections.Generic;
using DalneTo.EnvironmentModel;

namespace SQLiteHelper
{
    /// <summary>
    /// 主数据库的表结构
    /// </summary>
    public static class SQLiteSchema
    {
        /// <summary>
        /// Maps each table name to the column definitions that CreateTables puts between the
        /// parentheses. The value must be valid SQLite column syntax, and both parts are pasted
        /// into the SQL unquoted.
        /// </summary>
        public static readonly Dictionary<string, string> Tables = new Dictionary<string, string>
        {
            {"_Score_Table", "id INTEGER PRIMARY KEY AUTOINCREMENT, typeDate DATETIME, speed REAL, jj REAL, mc REAL, hg INTEGER, cz INTEGER, " +
                             "typeWords INTEGER, typeCount INTEGER, js INTEGER, duanCount TEXT, title TEXT, hashCode TEXT, year INTEGER, month INTEGER, machineKey TEXT"},
            {"_Type_Category_List", "id INTEGER PRIMARY KEY AUTOINCREMENT, typeDate DATETIME, speed REAL, jj REAL, mc REAL, jz REAL, hg INTEGER, tg INTEGER, cz INTEGER, " +
                                    "typeWords INTEGER, typeCount INTEGER, js INTEGER, duanCount TEXT, title TEXT, hashCode TEXT, articletype INTEGER NOT NULL DEFAULT 0, machineKey TEXT"},
            {"_Type_Text", "hashCode TEXT PRIMARY KEY, insertDate DATETIME, typeText TEXT"},
            {"_Type_Collection_Article", "id INTEGER PRIMARY KEY AUTOINCREMENT, insertDate DATETIME, articleTitle TEXT, article TEXT, hashCode TEXT"},
            {"_Type_My_Article", "id INTEGER PRIMARY KEY AUTOINCREMENT, title TEXT, article TEXT, hashcode TEXT, insertDate DATETIME"},
            {"_Type_ArticleSingle_Info", "id INTEGER PRIMARY KEY AUTOINCREMENT, ConfigName TEXT, InsertData DATETIME, ArticleStyle INTEGER, ArticleStyleStart INTEGER, " +
                                         "ArticleStyleEnd INTEGER, TypeStyle INTEGER, PerCount INTEGER, PerCountStart INTEGER, PerCountEnd INTEGER, PerCountStyle INTEGER, StartDuanhao INTEGER"},
            {"_Type_Useful_Wrong", "words TEXT PRIMARY KEY, insertDate DATETIME, perTime REAL, times INTEGER"},
            {"_Dic_List", "id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, dbName TEXT, author TEXT, createTime DATETIME, status INTEGER"}
        };

        /// <summary>
        /// 建立缺少的表
        /// </summary>
        public static void CreateTables()
        {
            // An existing table keeps its old columns, so a column added to a value here does not
            // reach a database file that already has that table.
            foreach (var table in Tables)
            {
                // For example, the _Type_Text entry gives: create table if not exists _Type_Text
                // (hashCode TEXT PRIMARY KEY, insertDate DATETIME, typeText TEXT).
                using (var cmd = SqlLiteHelper.CreateCommand("create table if not exists " + table.Key + " (" + table.Value + ")"))
                {
                    // If a statement throws, the loop stops there, and the tables after it are not
                    // created in this call.
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
