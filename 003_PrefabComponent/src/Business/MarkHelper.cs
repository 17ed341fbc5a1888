/*
 * Static helper for the mark UI. It lazily fills a cache that maps number marks to path-figure
 * strings taken from application resources, and it holds the resource provider and window and send
 * delegates handed in by SetMarkConfig; those fields stay null until that call. It also maps color
 * indices to brush keys and builds flag visuals, where a Path parsed from a cached figure string
 * is layered with a Label inside a Grid.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PrefabComponent.Util;
using System.Windows.Shapes;
using System.Collections.Generic;
using Privotec.UI;
using Privotec.Context;
using Privotec.UI.Controls;

namespace PrefabComponent.Business
{
    public class MarkHelper
    {
        private static Dictionary<NumberMark, string> _dic = new Dictionary<NumberMark, string>();
        internal static IMarkResourceProvider ResourceProvider;
        public static NumberMark CancelNumberMark = new NumberMark(10);//10 为清除插旗的 旗子编号
        public static ColorMark CancelColorMark = new ColorMark(BrushKeys.Gray8);
        public static int CancelColorMarkIndex = 9;
        public static int CancelNumMarkIndex = 10;
        internal static Dictionary<NumberMark, string> NumDic
        {
            get
            {
                // The cache is refilled whenever it is empty, so if no resource is found the
                // lookup runs again on every access.
                if (!_dic.Any())
                {
                    // Resource keys are one-based: Value 0 looks up "DrawingGroup.Mark.Number1".
                    // If the mark manager interface is null, only the cancel mark gets an entry.
                    foreach (var numberMark in PrivotecContextHelper.PrivotecContext.GetInterface<IMarkManager>()?.ValidateNumberMarks ?? Enumerable.Empty<NumberMark>())
                        AddPathGeometry(numberMark,
                            string.Format("DrawingGroup.Mark.Number{0}", numberMark.Value + 1));
                    AddPathGeometry(CancelNumberMark, string.Format("DrawingGroup.Mark.Number{0}", CancelNumMarkIndex));
                }
                return _dic;
            }
        }

        private static void AddPathGeometry(NumberMark numberMark, string resourceKey)
        {
            // Marks whose key is missing or not a PathGeometry get no entry. The figures are
            // stored as path markup so that GetFlagPath can rebuild them with Geometry.Parse.
            if (Application.Current.TryFindResource(resourceKey) is PathGeometry geometry)
                _dic[numberMark] = geometry.Figures.ToString();
        }
        internal static string CreateMarkManageWindowConfig;

        internal static System.Func<System.Windows.FrameworkElement, PrivotecWindow> ShowMarkManagementFunc;
        public static System.Action<string> SendAction;
        public static void SetMarkConfig(
            IMarkResourceProvider resourceProvider,
            string createMarkManageWindowConfig,
            System.Func<FrameworkElement, PrivotecWindow> showContent,
            System.Action<string> sendAction)
        {
            MarkHelper.ShowMarkManagementFunc = showContent;
            MarkHelper.ResourceProvider = resourceProvider;
            MarkHelper.CreateMarkManageWindowConfig = createMarkManageWindowConfig;
            MarkHelper.SendAction = sendAction;
        }
        /// <summary>
        /// Indices 0 to 9 map to fixed brush keys. Index 9, the cancel color index, gives Gray7,
        /// and any other value, including negatives, falls back to Gray8, the cancel color mark's
        /// brush.
        /// </summary>
        internal static string check_number_color_list(int _index)
        {
            return _index switch
            {
                0 => BrushKeys.Red7,
                1 => BrushKeys.Orange7,
                2 => BrushKeys.Pink7,
                3 => BrushKeys.Blue7,
                4 => BrushKeys.Green7,
                5 => BrushKeys.Purple7,
                6 => BrushKeys.Gold7,
                7 => BrushKeys.Cyan7,
                8 => BrushKeys.DarkBlue7,
                9 => BrushKeys.Gray7,
                _ => BrushKeys.Gray8
            };
        }

        internal static Path GetFlagPath(string _Path)
        {
            Path Path_o = new Path
            {
                Name = "TextLine",
                Stretch = Stretch.None,
                StrokeThickness = 0,
                Data = Geometry.Parse(_Path)
            };
            // A resource reference keeps the fill tied to the Gray1 key, so it follows later
            // changes to that resource.
            Path_o.SetResourceReference(Shape.FillProperty, BrushKeys.Gray1);
            return Path_o;
        }
        internal static Grid GetFlagGrid(Label Text, Path _Path)
        {
            // The path is added first, so the label draws on top of the flag shape.
            return new Grid
            {
                Children = { _Path, Text }
            };
        }
        internal static Label CreateQuickLabel(object content, double height, Thickness th, HorizontalAlignment hor_type, VerticalAlignment ver_type)
        {
            var l = new Label
            {
                Content = content,
            };
            CreateLabel(ref l, height, th, hor_type, ver_type);
            return l;
        }

        internal static Label CreateResourceLabel(string resource_key, double height, Thickness th, HorizontalAlignment hor_type = HorizontalAlignment.Left, VerticalAlignment ver_type = VerticalAlignment.Center)
        {
            var l = new Label();
            l.SetContentKey(resource_key);

            CreateLabel(ref l, height, th, hor_type, ver_type);
            return l;
        }

        private static void CreateLabel(ref Label label, double height, Thickness th, HorizontalAlignment hor_type, VerticalAlignment ver_type)
        {
            // A height of zero or less leaves Height unset, so the label sizes to its content.
            if (height > 0)
                label.Height = height;
            label.Padding = th;
            label.HorizontalContentAlignment = hor_type;
            label.VerticalContentAlignment = ver_type;
        }
    }
}
