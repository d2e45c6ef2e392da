/*
 * Two data contracts: an article with title, text and hash, and a named configuration. The
 * configuration's InsertData and StartDuanhao are nullable, so "not set" stays distinct from zero
 * or a default date.
 */
using System;

namespace DalneTo.Interface
{
    public interface IArticle
    {
        string articleTitle { get; set; }

        string hashCode { get; set; }

        string article { get; set; }
    }

    public interface IArticleConfig
    {
        string ConfigName { get; set; }

        DateTime? InsertData { get; set; }

        int? StartDuanhao { get; set; }

        string Title { get; set; }
    }
}
