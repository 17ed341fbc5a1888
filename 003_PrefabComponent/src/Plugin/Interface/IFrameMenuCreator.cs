using System;
using System.Windows;
using System.Windows.Controls;

namespace PrefabComponent.Plugin.Interface
{
    /// <summary>
    /// The frame of the plug-in window: fills its context menus and holds the date link.
    /// </summary>
    public interface IFrameMenuCreator
    {
        event Action<bool> IsDateLinkChanged;

        void CreateFrameContextMenu(ContextMenu contextMenu);

        void CreateSubFrameContextMenu(ContextMenu contextMenu);

        void SetDateLink(bool isDateLink, Visibility dateVisibility);
    }
}
