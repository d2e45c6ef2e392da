/*
 * TyStyle lists colour themes. It sets no explicit values, so each member's integer comes from its
 * declaration order.
 */
namespace DalneTo.Data
{
    public enum TyStyle
    {
        /// <summary>
        /// 高兴的蓝色
        /// </summary>
        HighBlue,
        /// <summary>
        /// 光荣的黄色
        /// </summary>
        HonorableYellow,
        /// <summary>
        /// 醒目的红色
        /// </summary>
        StrikingRed,
        /// <summary>
        /// 深红色
        /// </summary>
        DeepRed,
        /// <summary>
        /// 快乐的红色
        /// </summary>
        HappyRed,
        /// <summary>
        /// 活力的绿色
        /// </summary>
        LivelyGreen,
        /// <summary>
        /// 淡绿色
        /// </summary>
        LightGreen,
        /// <summary>
        /// 白底
        /// </summary>
        WhiteBackground
    }
}
