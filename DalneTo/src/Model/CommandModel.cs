/*
 * Started by GlobalModel.Init. Holds a named mutex for the life of the process so that only one
 * copy of the program runs: when another copy already holds it, AsynCompleted reports Error with
 * an exception, and the main presenter shows the message and closes.
 */
using System;
using System.Threading;
using DalneTo.Base;
using DalneTo.Data;

namespace DalneTo.Model
{
    /// <summary>
    /// 启动命令：程序只能运行一个
    /// </summary>
    public class CommandModel : TyExcute<CommonState>
    {
        private static Mutex _mutex;

        protected override void Do()
        {
            try
            {
                if (_mutex == null)
                {
                    bool createdNew;
                    var mutex = new Mutex(true, "DalneTo_" + FormInfo.ShortcutsName, out createdNew);
                    if (!createdNew)
                    {
                        mutex.Dispose();
                        throw new Exception(FormInfo.FormTitleAndVersion + "已经在运行！");
                    }
                    _mutex = mutex;
                }
                CommonState = CommonState.Success;
                RaiseAsynCompleted(new TyEventArgs<CommonState>(CommonState.Success));
            }
            catch (Exception ex)
            {
                Exception = ex;
                CommonState = CommonState.Error;
                RaiseAsynCompleted(new TyEventArgs<CommonState>(CommonState.Error, ex));
            }
        }
    }
}
