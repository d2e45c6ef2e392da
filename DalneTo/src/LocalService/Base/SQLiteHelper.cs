/*
 * Concrete SQLite helper that passes a database file path and password to SQLiteHelperBase.
 */
namespace DalneTo.LocalService.Base
{
    /// <summary>
    ///     
    /// </summary>
    public class SQLiteHelper : SQLiteHelperBase
    {
        /// <summary>
        /// Static slot for one shared instance; it stays null until assigned.
        /// </summary>
        public static SQLiteHelper LocalService { get; set; }              
   
        /// <summary>
        ///     
        /// </summary>
        /// <param name="file"></param>
        public SQLiteHelper(string file, string pwd)
            : base(file, pwd)
        {
           
        }         
    }
}
