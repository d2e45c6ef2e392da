/*
 * ConfigType names kinds of form configuration. It sets no explicit values, so each member's
 * integer comes from its declaration order. Inserting a member mid-list shifts every later value,
 * which matters wherever these numbers are saved.
 */
namespace DalneTo.Model
{
    /// <summary>
    /// 窗体配置类型
    /// </summary>
    public enum ConfigType
    {
        FormInfo, Theme, Record
    }
}
