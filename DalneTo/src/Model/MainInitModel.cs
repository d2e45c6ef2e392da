/*
 * Runs the program's startup sequence as a TyExcute<bool> task. Do starts the shortcut task,
 * touches the time service singleton, derives a machine key and fills in a default user icon path.
 * It then builds the local service over the SQLite database path and starts the asynchronous
 * database update. Completion is reported through RaiseAsynCompleted: true once the database
 * update finishes, or false with the caught exception if any step throws. A static Instance is
 * created when the type is first used, and Dispose releases the shortcut model before the base.
 */
using DalneTo.Base;
using DalneTo.EnvironmentModel;
using DalneTo.LocalService.Base;
using DalneTo.Data;
using DalneTo.Model.TimeService;
using System;

namespace DalneTo.Model
{
    /// <summary>
    /// 初始化
    /// </summary>
    public  class MainInitModel : TyExcute<bool>
    {
        /// <summary>
        /// 实例对象
        /// </summary>
        public static MainInitModel Instance { get; set; }

        /// <summary>
        /// 构造方法
        /// </summary>
        static MainInitModel()
        {
            Instance = new MainInitModel();
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public MainInitModel()
        {
            this.ShortcutsModel = new ShortcutsModel();
            // The database folder is the Data subfolder of GlobalModel's working path, so
            // GlobalModel.Instance must already be usable when this runs, including from the
            // static constructor.
            this.SqliteModel = new TySqliteModel(GlobalModel.Instance.WorkingPath + "\\Data");
        }


        #region 属性

        /// <summary>
        /// 当前目录路径
        /// </summary>
        public string CurrentPath { get; set; }

        /// <summary>
        /// 桌面快捷方式
        /// </summary>
        public ShortcutsModel ShortcutsModel { get; set; }

        /// <summary>
        /// 数据库
        /// </summary>
        public TySqliteModel SqliteModel { get; set; }

        /// <summary>
        /// 本地服务
        /// </summary>
        public LocalServiceModel LocalService { get; set; }

        /// <summary>
        /// 当前的MD5值
        /// </summary>
        public  string TyMd5Str = "3BC40D08213BE4107FB178707DFC09EF";


        #endregion

        /// <summary>
        /// 执行初始化的任务
        /// </summary>
        protected override void Do()
        {         
            // Any exception in the steps below ends the task with a false result instead of
            // propagating to the caller.
            try
            {
                //形成桌面快捷方式
                this.ShortcutsModel.Asyn();
                //开启时间服务
                var time = TimeService.TimeService.Instance;
                //获取机器码
                var mNum = HardWare.getMNum();

                var mValue = ToolModel.Instance.GetMd5Code(mNum);
                // If hashing yields null, empty or whitespace, the key falls back to the raw
                // machine number followed by "==Express"; for example, an empty hash turns mNum
                // "ABC" into "ABC==Express".
                FormInfo.MachineKey = string.IsNullOrWhiteSpace(mValue) ? mNum + "==Express" : mValue;
                if (string.IsNullOrWhiteSpace(GlobalModel.Instance.Config.UserIcoPath))
                {
                    // The default icon path is specific to each machine key, e.g.
                    // WorkingPath\Config\UserHead_<key>.png; a path that is already configured is
                    // kept.
                    GlobalModel.Instance.Config.UserIcoPath = GlobalModel.Instance.WorkingPath + "\\Config\\UserHead_" + FormInfo.MachineKey + ".png";
                }
                //形成本地服务（机器码已算出，CreateDatabase据此判断是否保留本地库）
                this.LocalService = new LocalServiceModel(this.SqliteModel.DataBasePath, TyMd5Str);

                // Success is raised only from the database update's completion, so this task
                // counts as finished only after that update ends.
                this.SqliteModel.AsynCompleted += (sender, args) =>
                    {
                        this.CommonState = CommonState.Completed;
                        this.RaiseAsynCompleted(new TyEventArgs<bool>(true, null));
                    };
                //开启数据库异步更新
                this.SqliteModel.Asyn();

            }
            catch (Exception ex)
            {
                // The exception is stored on the base before raising, so listeners can read it
                // from the event args or from Exception.
                base.Exception = ex;
                this.RaiseAsynCompleted(new TyEventArgs<bool>(false, this.Exception));
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public override void Dispose()
        {
            // The shortcut model is released first, then the base releases its own resources.
            this.ShortcutsModel.Dispose();
            base.Dispose();
        }

        
    }
}
