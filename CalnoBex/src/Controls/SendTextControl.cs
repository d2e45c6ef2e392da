/*
 * A strip of five custom buttons that implements ISendTextView. The presenter pushes the article
 * title and the send state in through SetEntity and SetState. The control reports back only the
 * stop request, through the UICommand event. The previous and next paragraph buttons bypass that
 * event and step the shared GlobalModel article model directly; they do nothing when no article
 * model is loaded.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DalneTo.Interface;
using DalneTo.Model;
using DalneTo.View;

namespace CalnoBex.Controls
{
    public partial class SendTextControl : UserControl, ISendTextView
    {
        public SendTextControl()
        {
            this.InitializeComponent();

            // DoubleBuffered is non-public on Control, so it is switched on by reflection to cut
            // flicker when the buttons repaint.
            this.GetType().GetProperty("DoubleBuffered",
            BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(this, true, null);
        }


        #region IView 接口
        public event EventHandler<UIEventArgs<SendTextEnum>> UICommand;

        public void SetEntity(IArticleEntity entity)
        {
            this.UIThread(() =>
            {
                btnTitle.TextShow = entity.Title;
            });
        }

        public void SetState(ArticleSendEnum state)
        {
            this.UIThread(() =>
            {
                var str = "状态显示";
                var bgColor = Color.FromArgb(23, 156, 82);
                // Any state without a case keeps the default label and green. Doing changes only
                // the text, so it also stays green. For example, Pause shows 暂停发文 on Tomato.
                switch (state)
                {
                    case ArticleSendEnum.Doing:
                        str = "正在发文";
                        break;
                    case ArticleSendEnum.Wait:
                        str = "等待发文";
                        bgColor = Color.Yellow;
                        break;
                    case ArticleSendEnum.Pause:
                        str = "暂停发文";
                        bgColor = Color.Tomato;
                        break;
                    case ArticleSendEnum.Exit:
                        str = "退出发文";
                        bgColor = Color.Salmon;
                        break;
                }
                btnState.TextShow = str;
                btnState.ButtonBackColor = bgColor;
            });
        }

        #endregion



        protected virtual void OnUICommand(UIEventArgs<SendTextEnum> e)
        {
            // Copying the delegate first means a subscriber removed between the null check and the
            // call cannot cause a null reference.
            var handler = UICommand;
            if (handler != null) handler(this, e);
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            this.OnUICommand(new UIEventArgs<SendTextEnum> { CommandType = SendTextEnum.StopSendText });
        }

        private void mmButtonWin82_Click(object sender, EventArgs e)
        {
            if (GlobalModel.Instance.TyArticleModel != null)
            {
                GlobalModel.Instance.TyArticleModel.Next();
            }
        }

        private void mmButtonWin83_Click(object sender, EventArgs e)
        {
            if (GlobalModel.Instance.TyArticleModel != null)
            {
                GlobalModel.Instance.TyArticleModel.Pre();
            }
        }


    }
}
