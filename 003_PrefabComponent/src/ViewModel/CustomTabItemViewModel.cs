/*
 * Holds the bindable state of one tab item: header text, an untyped tag, and upper and lower
 * corner marks, each exposed as a generated change-notifying property.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using System;

namespace PrefabComponent.ViewModel
{
    public partial class CustomTabItemViewModel : BaseViewModel
    {
        /// <summary>
        /// 标题内容
        /// </summary>
        [ObservableProperty]
        private String headerContent;


        /// <summary>
        /// Untyped payload carried with the tab; nothing in this class reads it.
        /// </summary>
        [ObservableProperty]
        private Object tag;

        /// <summary>
        /// 上角标
        /// </summary>
        [ObservableProperty]
        private String superScript;

        /// <summary>
        /// 下角标
        /// </summary>
        [ObservableProperty]
        private String subScript;



    }
}
