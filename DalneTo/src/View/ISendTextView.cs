/*
 * View for the sending window. It shows the current entity and its ArticleSendEnum state and
 * raises StopSendText.
 */
using System;
using DalneTo.Interface;

namespace DalneTo.View
{
    public enum SendTextEnum
    {
        StopSendText
    }

    public interface ISendTextView
    {
		event EventHandler<UIEventArgs<SendTextEnum>> UICommand;

		void SetEntity(IArticleEntity entity);

		void SetState(ArticleSendEnum state);
    }
}
