/*
 * ToolStrip preset to the system rendering style.
 */
using System.Windows.Forms;

namespace BraviFen
{
    /// <summary>
    /// Werkzeugleiste des Betrachters
    /// </summary>
    public class MyToolStrip : ToolStrip
    {
        public MyToolStrip()
        {
            RenderMode = ToolStripRenderMode.System;
        }
    }
}
