/*
 * Data for a single typing round: its id, title, text, hash and MatchMode. DuanHao has only a
 * getter, so code that uses this interface cannot set it.
 */
using System;
using DalneTo.Data;

namespace DalneTo.Interface
{
    /// <summary>
    /// 打字数据接口，每一个单一的打字的数据
    /// </summary>
    public interface ITypeInfo
    {
        string Id { get; set; }

        string DuanHao { get; }           
        
        string Title { get; set; }

        string Text { get; set; }

        string HashCode { get; set; }

        MatchMode MatchMode {get;set;}  
    }
}
