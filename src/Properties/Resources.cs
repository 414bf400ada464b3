/*
 * Loads the application icon from a resource embedded in the assembly.
 */
using System.Drawing;

namespace ESMon2018.Properties
{
    // リソース(アイコン)の取得
    internal class Resources
    {
        internal static Icon epmon128
        {
            // Every read builds a new Icon from a freshly opened resource stream.
            get { return new Icon(typeof(Resources).Assembly.GetManifestResourceStream("ESMon2018.Properties.epmon128.ico")); }
        }
    }
}
