/*
 * Holds the details of one practice text, where Priority and StrokeCount start at -1 to mean
 * unset. StrokeCount is computed from Aritle the first time it is read and then kept.
 */
using System;

namespace DalneTo.Model
{
    public class TypeInfoArgs
    {
        public String Id { get; set; }

        public String Aritle { get; set; }

        public String Title { get; set; }

        private int _priority = -1;
        public int Priority
        {
            get{return _priority;}
            set{_priority=value;}
        }
        public int LimitTimes { get; set; }

        public String Version { get; set; }

        public String Hash { get; set; }

        public int WordLength { get; set; }

        public double Difficulty { get; set; }

        private double _strokeCount = -1;
        public double StrokeCount
        {
            get 
            {
                // Because -1 marks "not yet computed", assigning -1 makes the next read compute it
                // again from Aritle.
                if (_strokeCount == -1)
                {
                    _strokeCount = GetGB2312StrokeCount.GetStrokeCountPer(Aritle);
                }
                return _strokeCount;
            }
            set { _strokeCount = value; }
        }
    }
}
