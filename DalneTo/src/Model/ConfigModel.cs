/*
 * Loads and saves the settings (Config), the theme and the typing record as JSON files in the
 * Config folder of the working folder, one file per ConfigType.
 */
using DalneTo.Data;

namespace DalneTo.Model
{
    /// <summary>
    /// 配置的读取与保存
    /// </summary>
    public class ConfigModel
    {
        private GlobalModel Global { get; set; }

        public ConfigModel(GlobalModel global)
        {
            Global = global;
        }

        /// <summary>
        /// 配置文件路径
        /// </summary>
        public string GetConfigPath(ConfigType type)
        {
            return Global.WorkingPath + "\\Config\\" + type + ".json";
        }

        /// <summary>
        /// 读取配置，文件不存在或损坏时为默认值
        /// </summary>
        public T ConfigLoad<T>(ConfigType type) where T : new()
        {
            T result = CommonHelper.LoadJson<T>(GetConfigPath(type));
            return result == null ? new T() : result;
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        public bool ConfigSave(ConfigType type)
        {
            switch (type)
            {
                case ConfigType.Theme:
                    return CommonHelper.SaveJson(GetConfigPath(type), Global.Theme);
                case ConfigType.Record:
                    return CommonHelper.SaveJson(GetConfigPath(type), Global.Record);
                default:
                    return CommonHelper.SaveJson(GetConfigPath(type), Global.Config);
            }
        }
    }
}
