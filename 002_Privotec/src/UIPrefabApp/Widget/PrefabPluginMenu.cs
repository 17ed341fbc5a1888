/*
 * Implements IFrameMenuCreator for the prefab widget; callers pass in context menus to fill and
 * date-link state to apply.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PrefabComponent.Plugin.Interface;

namespace UIPrefabApp.Widget
{
    class PrefabPluginMenu : IFrameMenuCreator
    {
        /// <summary>
        /// As a field-like event, it can be raised only from inside this class.
        /// </summary>
        public event Action<bool> IsDateLinkChanged;

        public void CreateFrameContextMenu(ContextMenu scontextMenu)
        {
         
        }

        public void CreateSubFrameContextMenu(ContextMenu contextMenu)
        {
          
        }



        public void SetDateLink(bool isDateLink, Visibility dateVisibility)
        {
           
        }

    }


}
