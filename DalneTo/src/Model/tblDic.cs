/*
 * A serializable record for one dictionary entry: a word with its code, an extra code, and
 * nullable status, no and custom values. Each property only stores and returns its private field,
 * with no checks, so null marks an unset value in the nullable ones.
 */
using System;

namespace DalneTo.Model
{
    [Serializable]
    public class tblDic
    {
        #region Private variables
        private int _id;
        private int? _status;
        private string _word;
        private string _code;
        private string _codeex;
        private int? _no;
        private int? _custom;
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every field at its language default: id is 0, and the strings and nullable ints
        /// are null.
        /// </summary>
        public tblDic()
        { }

        #endregion

        #region Public Properties

        public int id
        {
            set { _id = value; }
            get { return _id; }
        }
        public int? status
        {
            set { _status = value; }
            get { return _status; }
        }
        public string word
        {
            set { _word = value; }
            get { return _word; }
        }
        public string code
        {
            set { _code = value; }
            get { return _code; }
        }
        public string codeEx
        {
            set { _codeex = value; }
            get { return _codeex; }
        }
        public int? no
        {
            set { _no = value; }
            get { return _no; }
        }
        public int? custom
        {
            set { _custom = value; }
            get { return _custom; }
        }

        #endregion
    }
}
