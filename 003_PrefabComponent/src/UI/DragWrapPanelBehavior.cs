using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace PrefabComponent.UI
{
    /// <summary>
    /// Reorders the children of a WrapPanel by drag: a child that is IDragMoveAble and dragable
    /// follows the pointer as its DragControl and takes the place of the child it passes over.
    /// </summary>
    public class DragWrapPanelBehavior
    {
        private WrapPanel _panel;
        private UIElement _dragged;
        private Point _start;
        private Popup _ghost;

        /// <summary>
        /// True once a drag has moved a child to another place.
        /// </summary>
        public bool IsChanged { get; private set; }

        public void Attach(WrapPanel panel)
        {
            _panel = panel;
            panel.PreviewMouseLeftButtonDown += OnMouseDown;
            panel.PreviewMouseMove += OnMouseMove;
            panel.PreviewMouseLeftButtonUp += (s, e) => EndDrag();
            panel.LostMouseCapture += (s, e) => EndDrag();
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            _start = e.GetPosition(_panel);
            _dragged = ChildAt(_start) is IDragMoveAble item && item.dragable ? (UIElement)item : null;
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_dragged == null || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            var point = e.GetPosition(_panel);
            if (_ghost == null)
            {
                // A drag starts only past the system's drag distance, so a plain click stays a click.
                if (Math.Abs(point.X - _start.X) < SystemParameters.MinimumHorizontalDragDistance
                    && Math.Abs(point.Y - _start.Y) < SystemParameters.MinimumVerticalDragDistance)
                {
                    return;
                }
                var control = ((IDragMoveAble)_dragged).DragControl;
                control.IsHitTestVisible = false;
                _ghost = new Popup { Child = control, PlacementTarget = _panel, Placement = PlacementMode.Relative, AllowsTransparency = true, IsOpen = true };
                _panel.CaptureMouse();
            }
            _ghost.HorizontalOffset = point.X;
            _ghost.VerticalOffset = point.Y;

            var target = ChildAt(point);
            if (target != null && target != _dragged)
            {
                var index = _panel.Children.IndexOf(target);
                _panel.Children.Remove(_dragged);
                _panel.Children.Insert(index, _dragged);
                IsChanged = true;
            }
        }

        private void EndDrag()
        {
            _dragged = null;
            if (_ghost != null)
            {
                _ghost.IsOpen = false;
                _ghost = null;
                _panel.ReleaseMouseCapture();
            }
        }

        private UIElement ChildAt(Point point)
        {
            return _panel.Children.Cast<UIElement>().FirstOrDefault(child =>
                new Rect(child.TranslatePoint(new Point(), _panel), child.RenderSize).Contains(point));
        }
    }
}
