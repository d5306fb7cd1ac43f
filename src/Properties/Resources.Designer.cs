namespace 单机版扫雷.Properties
{
    /// <summary>
    /// 图片资源：挖雷工兵（旗帜）与标准地雷，取自 Resources.resx
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("单机版扫雷.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap 挖雷工兵
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("挖雷工兵"); }
        }

        internal static global::System.Drawing.Bitmap 标准地雷
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("标准地雷"); }
        }
    }
}
