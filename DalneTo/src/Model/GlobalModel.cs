/*
 * The program's shared state. Instance is built on first use: it sets the log writer, loads the
 * settings, theme and record from the working folder's Config folder and creates the models every
 * form uses. Init, called by the main presenter, starts the command model and replaces nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DalneTo.Base;
using DalneTo.Data;
using DalneTo.Entity.RequestEntity;
using DalneTo.Interface;
using DalneTo.Model.JaldaTo;
using DalneTo.Model.Login;
using DalneTo.Model.SendArticleBusiness;
using DalneTo.Model.UpgradeBusiness;

namespace DalneTo.Model
{
    /// <summary>
    /// 全局数据
    /// </summary>
    public class GlobalModel
    {
        /// <summary>
        /// 实例对象
        /// </summary>
        public static GlobalModel Instance { get; set; }

        static GlobalModel()
        {
            Instance = new GlobalModel();
        }

        public GlobalModel()
        {
            WorkingPath = Application.StartupPath;
            if (LogModel.Instance == null)
            {
                LogModel.Instance = new LogModel(WorkingPath + "\\Log");
            }
            ConfigModel = new ConfigModel(this);
            Config = ConfigModel.ConfigLoad<Config>(ConfigType.FormInfo);
            Theme = ConfigModel.ConfigLoad<Theme>(ConfigType.Theme);
            Record = ConfigModel.ConfigLoad<Record>(ConfigType.Record);
            GroupData = new GroupData { GroupList = new List<ListGroup>() };
            JaldaTo = new JaldaToModel(new JaldaToConfig());
            TyUpgradeModel = new TyUpgradeModel();
            QQOperation = new QQOperation();
            CommandModel = new CommandModel();
        }

        /// <summary>
        /// 初始化：开启命令处理
        /// </summary>
        public void Init()
        {
            CommandModel.Asyn();
        }

        /// <summary>
        /// 工作目录，其下有Config、Data、Log目录
        /// </summary>
        public string WorkingPath { get; set; }

        public ConfigModel ConfigModel { get; private set; }

        public Config Config { get; private set; }

        public Theme Theme { get; private set; }

        public Record Record { get; private set; }

        /// <summary>
        /// 群组
        /// </summary>
        public GroupData GroupData { get; private set; }

        /// <summary>
        /// 群窗口操作
        /// </summary>
        public QQOperation QQOperation { get; private set; }

        public CommandModel CommandModel { get; private set; }

        /// <summary>
        /// 服务
        /// </summary>
        public JaldaToModel JaldaTo { get; private set; }

        public ITyUpgradeModel TyUpgradeModel { get; private set; }

        private SendArticleHisotry _sendArticleHisotry;
        /// <summary>
        /// 发文记录，首次使用时从工作目录读取
        /// </summary>
        public SendArticleHisotry SendArticleHisotry
        {
            get { return _sendArticleHisotry ?? (_sendArticleHisotry = new SendArticleHisotry()); }
        }

        private ITyArticleModel<IArticleConfig> _tyArticleModel;
        /// <summary>
        /// 当前发文
        /// </summary>
        public ITyArticleModel<IArticleConfig> TyArticleModel
        {
            get { return _tyArticleModel; }
            set
            {
                _tyArticleModel = value;
                var handler = ChangeTyArticleModel;
                if (handler != null) handler(this, new TyEventArgs<ITyArticleModel<IArticleConfig>>(value));
            }
        }
        public event EventHandler<TyEventArgs<ITyArticleModel<IArticleConfig>>> ChangeTyArticleModel;

        private ILoginModel<LoginEntity> _currentLoginModel;
        /// <summary>
        /// 当前登录
        /// </summary>
        public ILoginModel<LoginEntity> CurrentLoginModel
        {
            get { return _currentLoginModel; }
            set
            {
                _currentLoginModel = value;
                var handler = ChangeLoginModel;
                if (handler != null) handler(this, new TyEventArgs<ILoginModel<LoginEntity>>(value));
            }
        }
        public event EventHandler<TyEventArgs<ILoginModel<LoginEntity>>> ChangeLoginModel;

        /// <summary>
        /// 当前登录用户的Qid，未登录时为空
        /// </summary>
        public string CurrentQId
        {
            get { return CurrentLoginModel == null ? null : CurrentLoginModel.CurrentQId; }
        }
    }
}
