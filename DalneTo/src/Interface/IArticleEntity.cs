/*
 * Article state handed to ISendTextView.SetEntity and exposed as ITyArticleModel.CurrentEntity. It
 * keeps the full Text separate from CurrentText, next to the DuanHao and HasSend counters.
 */
using System;

namespace DalneTo.Interface
{
    public interface IArticleEntity
    {
        int DuanHao { get; set; }

        int HasSendCount { get; set; }

        int HasSendDuan { get; set; }

        string HashCode { get; set; }

        string Text { get; set; }

        string CurrentText { get; set; }

        string Title { get; set; }
    }
}
