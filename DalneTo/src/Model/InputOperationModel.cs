/*
 * Reads the input method in use on the typing box, through the input switcher InputFactory
 * makes. The handle is the typing box's window.
 */
using System;

namespace DalneTo.Model
{
    public class InputOperationModel
    {
        public InputOperationModel(IntPtr handle)
        {
            Handle = handle;
            InputOpr = InputFactory.Instance.Create();
        }

        public IntPtr Handle { get; private set; }

        private IInputOpr InputOpr { get; set; }

        /// <summary>
        /// 当前输入法名称，取不到时为空
        /// </summary>
        public string GetInputLang()
        {
            try
            {
                return InputOpr.GetInputLang();
            }
            catch (Exception e)
            {
                LogModel.Instance.WriteLog(LogType.Error, e, "获取输入法失败");
                return "";
            }
        }
    }
}
