/*
 * Plain data carriers for a navigation entry: a left line given by brush key and width, left and
 * right text, height, tag, selection flag and hover icons, without change notification.
 */
using PrefabComponent.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;

namespace PrefabComponent.ViewModel
{
    public class NavigationLineModel
    {
        public string LineBrushKey { get; set; }

        public Double LineWidth { get; set; }
    }

    public class NavigationItemViewModel
    {
        public NavigationLineModel LeftLine { get; set; }

        public NavigationTextModel LeftContent { get; set; }

        public NavigationTextModel RightContent { get; set; }

        /// <summary>
        /// Defaults to 25 when not set.
        /// </summary>
        public Double Height { get; set; } = 25;

        public object Tag { get; set; }

        public Boolean IsSelected { get; set; }

        public List<NavigationIconModel> HoverIcons { get; set; }
    }
}
