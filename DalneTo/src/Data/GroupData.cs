/*
 * Holds grouping data for the file-selection window: a GroupData keeps a list of ListGroup
 * entries, each a name with an integer type, along with a Flag integer and a Now string.
 */
using System.Collections.Generic;
using System.IO.Compression;

namespace DalneTo.Data
{
    /// <summary>
    /// 文件选择窗体分组数据
    /// </summary>
   public class GroupData
   {
       /// <summary>
       /// 都有哪些组
       /// </summary>
       public List<ListGroup> GroupList { get; set; }
       public int Flag { get; set; }

       public string Now { get; set; }

   }

   /// <summary>
   /// 列表组名
   /// </summary>
   public class ListGroup
    {
        /// <summary>
       /// 组名
   /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public int Classname { get; set; }

    }

}
