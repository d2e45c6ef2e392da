/*
 * Switches the input language through Windows Forms, picking the first installed layout whose name
 * contains the requested text, and reads back the current layout name.
 */
using System.Linq;
using System.Windows.Forms;

namespace DalneTo.Model
{
    public class InputNormalOpr:IInputOpr
    {
        #region Implementation of IInputOpr

        public void SetInput(string name)
        {
            // A blank name falls back to 五笔. A name that matches no layout leaves the current
            // language unchanged.
            if (name.Trim().Length==0)
            {
                name = "五笔";
            }
            foreach (var iL in InputLanguage.InstalledInputLanguages.Cast<InputLanguage>().Where(iL => iL.LayoutName.Contains(name))) 
            { 
                InputLanguage.CurrentInputLanguage = iL;
                break;
            }
        }

        public string GetInputLang()
        {
            return InputLanguage.CurrentInputLanguage.LayoutName;
        }

        #endregion
    }
}
