/*
 * Builds one line of printed text from settings saved to JSON under the JsonProperty names, plus
 * the runtime value 关连值, which is not saved. The caller must set 关连值 before calling ToString.
 * ToString then uses 值类型, 显示描述词 and 为空不显示 to decide the formatting.
 */
using Newtonsoft.Json;
using System;

namespace DalneTo.Data
{
    /// <summary>
    /// 打印类型类
    /// </summary>
    public class TypeType
    {
        /// <summary>
        /// 打印优先级
        /// </summary>
        [JsonProperty("Priority")]
        public int 优先级 { get; set; }
        
        /// <summary>
        /// 描述词
        /// </summary>
        [JsonProperty("Desc")]
        public string 描述词 { get; set; }

        /// <summary>
        /// 关连值
        /// </summary>
        [JsonIgnore]
        public object 关连值 { get; set; }

        /// <summary>
        /// 连接值，描述词与关连值之前的连词
        /// </summary>
        [JsonProperty("ConnStr")]
        public string 连接值 = "：";

        /// <summary>
        /// 值类型
        /// </summary>
        [JsonProperty("ValueType")]
        public 值类型 值类型 { get; set; }

        /// <summary>
        /// Defaults to false, so zero or empty values still print unless this is turned on.
        /// </summary>
        private bool _为空不显示 = false;
        /// <summary>
        /// 当值为"0"时不打印描述词及值
        /// </summary>
        [JsonProperty("IfEmptyDisable")]
        public bool 为空不显示
        {
            get { return _为空不显示; }
            set { _为空不显示 = value; }
        }

        private bool _显示 = true;
        /// <summary>
        /// true 显示 false 不显示
        /// </summary>
        [JsonProperty("Show")]
        public bool 显示
        {
            get { return _显示; }
            set { _显示 = value; }
        }
        
        
        /// <summary>
        /// When false, ToString prints neither the label nor the connector.
        /// </summary>
        private bool _显示描述词 = true;
        /// <summary>
        /// 显示描述词
        /// </summary>
        [JsonProperty("ShowDesc")]
        public bool 显示描述词
        {
            get { return _显示描述词; }
            set { _显示描述词 = value; }
        }


        /// <summary>
        /// JSON内属性字段
        /// </summary>
        [JsonProperty("DetailDesc")]
        public string DetailStr { get; set; }
        
        /// <summary>
        /// 打印文本
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            object obj = 关连值;
            string con_str = 连接值.Length > 0 ? 连接值 : "";
            string desc_str = 显示描述词 ? 描述词 : "" ;

            // Only 字符串 and 图片 put the connector after the label. A 双精度 line joins label and value
            // directly.
            switch (this.值类型)
            {
                case 值类型.双精度:
                    // The cast needs a boxed double. For example, 3.5 becomes "3.50".
                    obj = ((double)关连值).ToString("0.00");
                    break;
                case 值类型.字符串:
                case 值类型.图片:
                    if (显示描述词)
                    {
                        desc_str += con_str;
                    }
                        
                    break;
                default:
                    break;
            }


            // The zero/empty test reads the raw 关连值, not the formatted obj. A double 0 gives "0"
            // and is hidden when 为空不显示 is set, while 0.5 is kept.
            var ret = (((关连值.ToString() == "0" || 关连值.ToString() == "") && 为空不显示)) ? "" : (desc_str + obj);

            // A value that trims to empty always yields an empty result, whatever 为空不显示 says.
            // Otherwise the outer spaces are trimmed.
            ret = obj.ToString().Trim().Length == 0 ? "" : ret.Trim();

            return ret;
            
        }

        
    }
}
