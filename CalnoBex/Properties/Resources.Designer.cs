namespace CalnoBex.Properties
{
    using System;

    /// <summary>
    /// 程序资源（跟打区页面、样式、脚本）
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("CalnoBex.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// jquery 3.0.0（npm 包 jquery@3.0.0 的 dist/jquery.min.js）
        /// </summary>
        internal static string jquery_3_0_0
        {
            get { return ResourceManager.GetString("jquery_3_0_0", resourceCulture); }
        }

        /// <summary>
        /// 跟打区页面，&lt;!--jq--&gt; 与 &lt;!--css--&gt; 处填入脚本和样式
        /// </summary>
        internal static string SeeArea
        {
            get { return ResourceManager.GetString("SeeArea", resourceCulture); }
        }

        /// <summary>
        /// 跟打区样式
        /// </summary>
        internal static string typo
        {
            get { return ResourceManager.GetString("typo", resourceCulture); }
        }
    }
}
