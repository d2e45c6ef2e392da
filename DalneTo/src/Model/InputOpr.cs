/*
 * Chooses between two input-method switchers. By default it uses the Windows Forms one. It uses
 * the Text Services Framework one when the current layout name contains 键盘 and the system is
 * Windows 8 or later. SetInput and GetInputLang make the same check, so writing and reading go
 * through the same switcher.
 */
using System;
using System.Windows.Forms;
using TSF;

namespace DalneTo.Model
{
    public class InputOpr:IInputOpr
    {
        public InputOpr()
        {
            New=new InputNewOpr();
            Normal=new InputNormalOpr();
            var version = Environment.OSVersion;
            var mayor = version.Version.Major;
            var minor = version.Version.Minor;
            // Windows 8 reports version 6.2, so the test passes for any major above 6, or for
            // major 6 with minor 2 or more. Version 6.1 gives false.
            IsWin8 = mayor > 6 || (mayor >= 6 && minor >= 2);

        }

        public bool IsWin8 { get; set; }

        public InputNewOpr New { get; set; }
        public InputNormalOpr Normal { get; set; }

        #region Implementation of IInputOpr

        public void SetInput(string name)
        {
            if (Normal.GetInputLang().IndexOf("键盘", StringComparison.Ordinal) > -1 && IsWin8)
            {
                var lang = New.GetInputLang();
                New.SetInput(name);
            }
            else
            {
                Normal.SetInput(name);
            }
        }

        public string GetInputLang()
        {
            var lang = Normal.GetInputLang();
            if (lang.IndexOf("键盘", StringComparison.Ordinal) > -1 && IsWin8)
            {
                return New.GetInputLang();    
            }
            return lang;
        }

        #endregion
    }
}
