using System.Windows.Media;

namespace Privotec.Table.Core.Rendering.Engine
{
    /// <summary>
    /// Base of what a renderer prepares in PreRender and draws in Render.
    /// </summary>
    public class CellRenderResult : IRenderResult
    {
        public string CellRenderName { get; set; }

        public string Tag { get; set; }

        /// <summary>
        /// The measured text of a text cell; null for cells drawn otherwise.
        /// </summary>
        public FormattedText FormattedText { get; set; }
    }
}
