using System;
using System.Drawing;
using System.Windows.Forms;


namespace DalneTo.Extension
{
    public static class ClassExtension
    {
        /// <summary>
        /// 
        /// </summary>
        public static Icon Icon { get; set; }

        /// <summary>
        /// 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public static T Do<T>(this T t, Action<T> action)
        {
            action.Invoke(t);
            return t;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="form"></param>
        public static void SetIco(this Form form)
        {
            form.Icon = Icon;
        }
    }
}
